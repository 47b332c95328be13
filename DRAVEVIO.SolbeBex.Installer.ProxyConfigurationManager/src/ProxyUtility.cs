/*
 * Asks WinHTTP which proxy to use for a destination URL, given the address of a PAC script.
 * GetProxyOptions builds the auto-proxy options. GetProxyUsingDnsMethod opens a WinHTTP session,
 * resolves the proxy and closes the session. It then returns the proxy string, or writes the Win32
 * error message to the console and returns null.
 */
using System;
using System.ComponentModel;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
    /// <summary>
    /// Proxy utility
    /// </summary>
    class ProxyUtility
    {
        /// <summary>
        /// Holds a handle for one call only: it is reset to IntPtr.Zero after closing, so every
        /// call opens a new session.
        /// </summary>
        private static IntPtr winHttpSession;
        private static bool isWinHttpSessionClosed;
        private const string userAgent = "Win32 Utility";

        /// <summary>
        /// Get proxy using dns method.
        /// </summary>
        /// <param name="destinationUrl">destination url</param>
        /// <param name="proxyAutoConfigFileUrl">proxy autoConfigFileUrl</param>
        /// <returns>proxy address</returns>
        public static string GetProxyUsingDnsMethod(string destinationUrl, string proxyAutoConfigFileUrl)
        {
            WinHttpNativeMethods.WINHTTP_PROXY_INFO proxyInfo = new WinHttpNativeMethods.WINHTTP_PROXY_INFO();
            WinHttpNativeMethods.WINHTTP_AUTOPROXY_OPTIONS options = GetProxyOptions(proxyAutoConfigFileUrl);
            if (winHttpSession == IntPtr.Zero)
            {
                winHttpSession = WinHttpNativeMethods.WinHttpOpen(userAgent, WinHttpNativeMethods.WINHTTP_ACCESS_TYPE_DEFAULT_PROXY, IntPtr.Zero, IntPtr.Zero, 0);
            }
            bool success = WinHttpNativeMethods.WinHttpGetProxyForUrl(winHttpSession, destinationUrl, ref options, ref proxyInfo);
            // The handle is closed before success is checked, so it is released whether or not the
            // lookup worked.
            isWinHttpSessionClosed = WinHttpNativeMethods.WinHttpCloseHandle(winHttpSession);
            winHttpSession = IntPtr.Zero;
            if (success)
            {
                // May hold several proxies separated by semicolons, which the caller splits and
                // tries one by one.
                return proxyInfo.lpszProxy;
            }
            string errorMsg = WinHttpNativeMethods.GetLastError().ToString();
            Win32Exception winEx = new Win32Exception(WinHttpNativeMethods.GetLastError());
            errorMsg = winEx != null ? winEx.Message : errorMsg;
            Console.WriteLine("Error: {0}", errorMsg);
            return null;

        }

        /// <summary>
        /// Get proxy options
        /// </summary>
        /// <param name="proxyAutoConfigFileUrl">proxy autoconfigfileUrl</param>
        /// <returns>proxy options</returns>
        private static WinHttpNativeMethods.WINHTTP_AUTOPROXY_OPTIONS GetProxyOptions(string proxyAutoConfigFileUrl)
        {
            // Only the PAC URL flag is set in dwFlags, so WinHTTP gets and runs the script at
            // proxyAutoConfigFileUrl to pick the proxy for the destination URL.
            return new WinHttpNativeMethods.WINHTTP_AUTOPROXY_OPTIONS
            {
                dwFlags = WinHttpNativeMethods.WINHTTP_AUTOPROXY_CONFIG_URL,
                dwAutoDetectFlags = WinHttpNativeMethods.WINHTTP_AUTO_DETECT_TYPE_DNS_A | WinHttpNativeMethods.WINHTTP_AUTO_DETECT_TYPE_DHCP,
                lpszAutoConfigUrl = proxyAutoConfigFileUrl
            };
        }
    }
}
