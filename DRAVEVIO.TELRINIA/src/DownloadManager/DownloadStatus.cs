/*
 * Lists the outcomes a download can report: already downloaded, started, resumed, completed,
 * failed or canceled, proxy or server authentication needs, and protocol errors.
 */
namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public enum DownloadStatus
    {
        None,
        AlreadyDownloaded,
        DownloadStarted,
        DownloadResumed,
        DownloadCompleted,
        DownloadFailed,
        DownloadCanceled,
        ProxyConfigurationRequired,
        ProxyAuthenticationRequired,
        ServerAuthenticationRequired,
        ProtocolError,
        Unknown,
        InvalidDownload
    }
}
