namespace DRAVEVIO.TELRINIA.RenviLia.DownloadManager
{
    /// <summary>
    /// Type of download status returned by downloader engine.
    /// </summary>
    public enum DownloadStatus
    {
        None = 0,
        AlreadyDownloaded,
        PartiallyDownloaded,
        DownloadStarted,
        DownloadPaused,
        DownloadResumed,
        DownloadCompleted,
        DownloadFailed,
        DownloadCanceled,
        ProxyConfigurationRequired,
        ProxyAuthenticationRequired,
        Unknown
    }
}
