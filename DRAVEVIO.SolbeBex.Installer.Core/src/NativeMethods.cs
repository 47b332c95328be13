using System;
using System.Runtime.InteropServices;

namespace DRAVEVIO.SolbeBex.Installer.Core
{
    /// <summary>
    /// Windows functions this assembly calls: scheduling a backup folder for deletion at the next reboot.
    /// </summary>
    internal static class NativeMethods
    {
        [Flags]
        internal enum MoveFileFlags
        {
            MOVEFILE_REPLACE_EXISTING = 0x00000001,
            MOVEFILE_COPY_ALLOWED = 0x00000002,
            MOVEFILE_DELAY_UNTIL_REBOOT = 0x00000004,
            MOVEFILE_WRITE_THROUGH = 0x00000008
        }

        /// <summary>
        /// With a null new name and MOVEFILE_DELAY_UNTIL_REBOOT, the file or empty folder is deleted at the next reboot.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool MoveFileEx(string lpExistingFileName, string lpNewFileName, MoveFileFlags dwFlags);
    }
}
