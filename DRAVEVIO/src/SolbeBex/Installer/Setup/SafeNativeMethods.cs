using System.Runtime.InteropServices;
using System.Security;

namespace DRAVEVIO.SolbeBex.Installer.Setup
{
    /// <summary> Class, which provides methods to get access to kernel32 dll methods. </summary>
    [SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary> Declare externally implemented Win32 method, that attaches the calling
        /// process to console. </summary>
        ///
        /// <param name="pid">  The pid. </param>
        ///
        /// <returns>   true if it succeeds, false if it fails. </returns>

        [DllImport("kernel32.dll")]
        public static extern bool AttachConsole(int pid);

        /// <summary> Declare externally implemented Win32 method, that allocate a new console
        /// for the calling process. </summary>
        ///
        /// <returns>   true if it succeeds, false if it fails. </returns>

        [DllImport("kernel32.dll")]
        public static extern bool AllocConsole();

        /// <summary> Declare externally implemented Win32 method, that detaches the calling
        /// process from its console. </summary>
        ///
        /// <returns>   true if it succeeds, false if it fails. </returns>

        [DllImport("kernel32.dll")]
        public static extern bool FreeConsole();
    }
}
