/*
 * Names the proxy test modes: Manual, Auto, Login and None.
 */
using DRAVEVIO.TELRINIA.DRenviLia.DownloadManager.Properties;
using Microsoft.Win32;

public enum ProxyTestType
{
    Manual,
    Auto,
    Login,
    None
}
