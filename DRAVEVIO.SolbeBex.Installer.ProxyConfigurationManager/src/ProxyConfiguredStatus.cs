namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
    /// <summary>
    /// Proxy configuration status
    /// </summary>
    public enum ProxyConfiguredStatus
    {
        /// <summary>
        /// Proxy configuration is passed
        /// </summary>
        Passed,

        /// <summary>
        /// Proxy configuration is failed
        /// </summary>
        Failed,

        /// <summary>
        /// No proxy settings are configured.
        /// </summary>
        NoProxyFound
    }
}
