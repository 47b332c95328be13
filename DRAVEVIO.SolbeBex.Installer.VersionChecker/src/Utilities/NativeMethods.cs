using System.Runtime.InteropServices;
using System.Text;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    /// <summary>
    /// Windows Installer functions the version checker reads installed products with.
    /// </summary>
    internal static class NativeMethods
    {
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

        /// <returns>The product's INSTALLSTATE.</returns>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MsiQueryProductState(string product);

        /// <returns>An MSI_ERROR code; on ERROR_MORE_DATA the length holds the size needed.</returns>
        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MsiGetProductInfo(string product, string property, StringBuilder valueBuf, ref int len);
    }
}
