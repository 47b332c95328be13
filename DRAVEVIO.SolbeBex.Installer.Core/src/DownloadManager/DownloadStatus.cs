/*
 * Lists the outcomes the downloaders store in FileDownloadStatus; the HTTP downloader sets six of
 * them, while the FTP downloader sets only DownloadCompleted and DownloadFailed.
 */
using System.Net.NetworkInformation;
using DRAVEVIO.SolbeBex.Installer.DownloadManager.Properties;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    /// <summary>
    /// Outcome of a download, read by callers after DownloadCompleted.
    /// </summary>
    public enum DownloadStatus
    {
        /// <summary>
        /// Value 0, so an unset status reads as None.
        /// </summary>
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
