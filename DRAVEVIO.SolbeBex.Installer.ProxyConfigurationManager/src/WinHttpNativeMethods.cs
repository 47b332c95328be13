/*
 * Declares the WinHTTP and kernel32 entry points, plus the structures and flag values that
 * ProxyUtility passes to them. The structures are laid out sequentially with Unicode strings so
 * that each field lines up with the native layout. ProxyUtility fills WINHTTP_AUTOPROXY_OPTIONS
 * and passes it by reference to WinHttpGetProxyForUrl, using a session from WinHttpOpen. It then
 * reads the answer back from WINHTTP_PROXY_INFO.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
	public class WinHttpNativeMethods
    {
        public WinHttpNativeMethods()
        {
        }

		#region WinHTTP Get Proxy For URL Structures and Constants

        /// <summary>
        /// Field order and sizes must not change: the native function reads this block by position,
        /// and the reserved pointer and integer keep the later fields at their offsets.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINHTTP_AUTOPROXY_OPTIONS
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint dwFlags;

            [MarshalAs(UnmanagedType.U4)]
            public uint dwAutoDetectFlags;

            public string lpszAutoConfigUrl;

            private IntPtr lpvReserved;

            [MarshalAs(UnmanagedType.U4)]
            public int dwReserved;

            /// <summary>
            /// A C# bool field is marshalled as a four-byte Win32 BOOL by default, matching the
            /// native field size.
            /// </summary>
            public bool fAutoLoginIfChallenged;
        }

        public const uint WINHTTP_ACCESS_TYPE_DEFAULT_PROXY = 0;
        public const uint WINHTTP_ACCESS_TYPE_NO_PROXY = 1;
        public const uint WINHTTP_ACCESS_TYPE_NAMED_PROXY = 3;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WINHTTP_PROXY_INFO
        {
            [MarshalAs(UnmanagedType.U4)]
            public uint dwAccessType;

            /// <summary>
            /// Filled in on return from WinHttpGetProxyForUrl; the marshaller turns the native
            /// string pointer into a managed string.
            /// </summary>
            public string lpszProxy;

            public string lpszProxyBypass;
        }

		/// <summary>
		///  Use WPAD
		/// </summary>
        public const uint WINHTTP_AUTOPROXY_AUTO_DETECT = 0x00000001;

		/// <summary>
		///  Use PAC URL
		/// </summary>
        public const uint WINHTTP_AUTOPROXY_CONFIG_URL = 0x00000002;
        public const uint WINHTTP_AUTOPROXY_RUN_INPROCESS = 0x00010000;
        public const uint WINHTTP_AUTOPROXY_RUN_OUTPROCESS_ONLY = 0x00020000;

		/// <summary>
		/// Use DHCP
		/// </summary>
        public const uint WINHTTP_AUTO_DETECT_TYPE_DHCP = 0x00000001;

		/// <summary>
		/// Use DNS
		/// </summary>
        public const int WINHTTP_AUTO_DETECT_TYPE_DNS_A = 0x00000002;

        /// <summary>
        /// SetLastError = true makes the runtime keep the thread's Win32 error code right after the
        /// call, so later runtime work cannot overwrite it.
        /// </summary>
        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool WinHttpGetProxyForUrl(IntPtr hSession, string lpcwszUrl,
            ref WINHTTP_AUTOPROXY_OPTIONS pAutoProxyOptions, ref WINHTTP_PROXY_INFO pProxyInfo);

        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool WinHttpGetProxyForUrlEx(IntPtr hResolver, string pcwszUrl,
            ref WINHTTP_AUTOPROXY_OPTIONS pAutoProxyOptions, ref uint pContext);

        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool WinHttpGetDefaultProxyConfiguration(ref WINHTTP_PROXY_INFO pProxyInfo);
		#endregion

		#region WinHTTP Session Functions
        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern IntPtr WinHttpOpen(string pwszUserAgent, uint dwAccessType, IntPtr pwszProxyName, IntPtr pwszProxyBypass, uint dwFlags);
		
        [DllImport("winhttp.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool WinHttpCloseHandle(IntPtr hInternet);
		#endregion

		#region Error Handling Functions
        [DllImport("kernel32.dll")]
        public static extern int GetLastError();
		#endregion
    }
}
