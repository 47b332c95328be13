/*
 * Downloads one file over FTP into a local folder. Download opens the request with optional
 * credentials and streams the response into a file named after the link's last segment. It then
 * sets the status on the base class and calls DownloadCompleted with a message. Failures are
 * caught and marked as failed, with a message that includes the FTP status code; none are
 * rethrown.
 */
using System;
using System.IO;
using System.Net;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class FtpClientDownloader : DownloadManagerBase
    {
        #region Constructor

        public FtpClientDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            FileDownloadLink = fileDownloadLink; //ftp//URL

            FileDownloadScope = fileDownloadScope;

            FileInfoData = new FileData();
        }

        #endregion

        #region Public Function

        /// <summary>
        /// downloadedFileHashKey is only stored on FileInfoData for later validation; the transfer
        /// itself compares no hash.
        /// </summary>
        public void Download(BgWkrProgressModel downloadBgModel, string downloadedFileHashKey = null)
        {
            FtpWebRequest requestFtpFileDownload = null;

            FtpWebResponse ftpWebResponse = null;

            Stream responseStream = null;

            FileStream fileStream = null;

            try
            {
                // The local name is the link's last path segment, so a link ending in /dir/a.zip
                // is saved as a.zip inside FileDownloadScope.
                string fileName = Path.GetFileName(FileDownloadLink);

                FileInfoData.FileServerLink = FileDownloadLink;

                FileInfoData.FileHashKey = downloadedFileHashKey;

                Uri uri;

                // If parsing fails, uri stays null and Create throws; a non-FTP link makes the
                // cast throw. Both land in the general catch.
                Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);

                requestFtpFileDownload = (FtpWebRequest)WebRequest.Create(uri);

                if (UserNetworkCredential != null)
                {
                    var networkCredentials = UserNetworkCredential;

                    requestFtpFileDownload.Credentials = networkCredentials;
                }

                ftpWebResponse = (FtpWebResponse)requestFtpFileDownload.GetResponse();//Establishin FTP connection.
                responseStream = ftpWebResponse.GetResponseStream();

                // Each read takes up to 1,024,000 bytes, and only bytesRead bytes are written, so
                // a short last chunk is not padded.
                byte[] buffer = new byte[1024 * 1000];

                int bytesRead;

                // FileMode.Create truncates any existing file of that name, and
                // FileShare.ReadWrite lets others open it while it is being written.
                using (fileStream = new FileStream(Path.Combine(FileDownloadScope, fileName), FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    while ((bytesRead = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        if (downloadBgModel != null)
                        {
                            // Runs once per chunk before the write, so no more data is written
                            // until it returns.
                            downloadBgModel.WaitOnWorkerThread();
                        }

                        fileStream.Write(buffer, 0, bytesRead);
                    }
                }

                // Set only after the using block has closed the file, so completion is reported
                // once all bytes are written.
                FileDownloadStatus = DownloadStatus.DownloadCompleted;

                DownloadCompleted("Completed");
            }
            catch (TimeoutException tex)
            {
                // If GetResponse itself failed, the response is null and the reported code is 0.
                FtpStatusCode statusCode = ftpWebResponse?.StatusCode ?? 0;

                FileDownloadStatus = DownloadStatus.DownloadFailed;

                var exceptionDesc = $"Status of download response is {tex.Message}. ";

                var exceptionCode = $"Status Code is {statusCode}. ";

                DownloadCompleted(exceptionDesc + exceptionCode + tex.Message);
            }
            catch (WebException wex)
            {
                FtpStatusCode statusCode = ftpWebResponse?.StatusCode ?? 0;

                FileDownloadStatus = DownloadStatus.DownloadFailed;

                var exceptionDesc = $"Status of download response is {wex.Status}. ";

                var exceptionCode = $"Status Code is {statusCode}. ";

                DownloadCompleted(exceptionDesc + exceptionCode + wex.Message);
            }
            catch (Exception ex)
            {
                FtpStatusCode statusCode = ftpWebResponse?.StatusCode ?? 0;

                FileDownloadStatus = DownloadStatus.DownloadFailed;

                var exceptionDesc = $"Status of download response is {ex.Message}. ";

                var exceptionCode = $"Status Code is {statusCode}. ";

                DownloadCompleted(exceptionDesc + exceptionCode + ex.Message);
            }
            finally
            {
                requestFtpFileDownload = null;

                if (ftpWebResponse != null)
                {
                    ftpWebResponse.Close();
                    ftpWebResponse = null;
                }

                if (responseStream != null)
                {
                    responseStream.Flush();
                    responseStream = null;
                }

                // On normal exit the using block has already disposed the stream, and a second
                // Dispose has no effect.
                if (fileStream != null)
                {
                    fileStream.Dispose();
                    fileStream = null;
                }
            }
        }

        #endregion
    }
}
