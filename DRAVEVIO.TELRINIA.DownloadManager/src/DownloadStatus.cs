/*
 * Outcome codes for a download; the downloaders store one in FileDownloadStatus before calling
 * DownloadCompleted, such as AlreadyDownloaded, InvalidDownload or DownloadCanceled.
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
