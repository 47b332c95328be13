namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Windows Installer and window functions this assembly calls.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// ShowWindow command that restores a minimised window.
        /// </summary>
        internal const int SW_RESTORE = 9;

        /// <summary>
        /// Return codes of the Windows Installer functions.
        /// </summary>
        internal enum MSI_ERROR
        {
            ERROR_SUCCESS = 0,
            ERROR_INVALID_PARAMETER = 87,
            ERROR_MORE_DATA = 234,
            ERROR_BAD_CONFIGURATION = 1610,
            ERROR_UNKNOWN_PROPERTY = 1608,
            ERROR_UNKNOWN_PRODUCT = 1605
        }

        /// <returns>An MSI_ERROR code; on ERROR_MORE_DATA the length holds the size needed.</returns>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MsiGetProductInfo(string product, string property, StringBuilder valueBuf, ref int len);

        [DllImport("user32.dll")]
        internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll")]
        internal static extern int EnableMenuItem(IntPtr hMenu, int uIDEnableItem, int uEnable);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool IsIconic(IntPtr hWnd);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
