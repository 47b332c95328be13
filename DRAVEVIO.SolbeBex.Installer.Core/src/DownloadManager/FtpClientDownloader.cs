/*
 * Fetches one file from an FTP link into the FileDownloadScope folder, logging in with user name
 * and password bytes decoded as UTF-8. Download stores the link and hash key in FileInfoData,
 * opens the server response and copies it in chunks of about a megabyte to a local file named
 * after the link's last segment. The worker model can pause the copy between chunks. Exceptions
 * inside the try are not rethrown: each outcome sets FileDownloadStatus and then calls
 * DownloadCompleted with a message.
 */
namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    using System;
    using System.IO;
    using System.Net;
    using System.Text;
    using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

    /// <summary>
    /// There is no resume, hash check or cancel check here; the hash key is only recorded in
    /// FileInfoData.
    /// </summary>
    public class FtpClientDownloader : DownloadManagerBase
    {
        public DownloadStatus FileDownloadStatus { get; set; }

        public FileData FileInfoData { get; set; }

        public FtpClientDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            FileDownloadLink = fileDownloadLink;
            FileDownloadScope = fileDownloadScope;
            // Created here because Download writes into it before making any request.
            FileInfoData = new FileData();
        }

        public void Download(BgWkrProgressModel downloadBgModel, byte[] byteUsername, byte[] byteUserPwd, string downloadedFileHashKey = null)
        {
            FtpWebRequest ftpRequest = null;
            FtpWebResponse ftpResponse = null;
            Stream stream = null;
            FileStream targetFile = null;
            Uri serverUri = null;

            try
            {
                // Only null is rejected; an empty array passes and becomes an empty credential
                // string.
                ErrorBase.Require(!(byteUsername == null), "Username to access component download link is empty!");
                ErrorBase.Require(!(byteUserPwd == null), "Password to access component download link is empty!");

                string fileName = Path.GetFileName(this.FileDownloadLink);
                string targetFileName = string.Empty;
                this.FileInfoData.FileServerLink = this.FileDownloadLink;
                this.FileInfoData.FileHashKey = downloadedFileHashKey;

                // The result is ignored. A link that does not parse leaves serverUri null, so
                // WebRequest.Create throws and the general catch reports the failure. A non-FTP
                // scheme fails the cast below in the same way.
                Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out serverUri);

                // Instantiate FTP web request using server link
                ftpRequest = (FtpWebRequest)WebRequest.Create(serverUri);

                // Configure User network credentials and connection to the Web server
                ftpRequest.Credentials = new NetworkCredential(Encoding.UTF8.GetString(byteUsername), Encoding.UTF8.GetString(byteUserPwd));

                // Get the response stream from the FTP server
                ftpResponse = (FtpWebResponse)ftpRequest.GetResponse();
                // GetResponse sends the request, which is a file download by default for
                // FtpWebRequest.
                stream = ftpResponse.GetResponseStream();

                int cacheBufferSize = 1024; //1kb
                // 1024 * 1000 gives 1,024,000 bytes per read, a little under 1 MiB.
                cacheBufferSize = cacheBufferSize * 1000;
                int bytesRead;
                byte[] buffer = new byte[cacheBufferSize];

                // Create local target file to save the downloaded file to
                targetFileName = Path.Combine(this.FileDownloadScope, fileName);
                // FileMode.Create truncates any existing file, so an earlier partial copy is
                // discarded. The folder is not created here, so a missing scope folder ends in the
                // general catch.
                targetFile = new FileStream(targetFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);

                // Read returns 0 only at end of stream. Each chunk is written in full, and no
                // progress event is raised.
                while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    if (downloadBgModel != null)
                    {
                        downloadBgModel.WaitOnWorkerThread();
                    }

                    targetFile.Write(buffer, 0, bytesRead);
                }

                // The status is set before DownloadCompleted so handlers that read it see the
                // final value.
                this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
                this.DownloadCompleted("Completed");
            }
            catch (TimeoutException exception)
            {
                // Without a response the status code is a cast 0. The exception message appears
                // twice in the text.
                FtpStatusCode statusCode = (ftpResponse != null) ? ftpResponse.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string exceptionDesc = string.Format("Status of download response is {0}. ", exception.Message);
                string exceptionCode = string.Format("Status Code is {0}. ", statusCode);
                this.DownloadCompleted(exceptionDesc + exceptionCode + exception.Message);
            }
            catch (WebException exception)
            {
                // If GetResponse threw, ftpResponse is still null, so the code is 0; the server
                // code inside exception.Response is not read.
                FtpStatusCode statusCode = (ftpResponse != null) ? ftpResponse.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string exceptionDesc = string.Format("Status of download response is {0}. ", exception.Status);
                string exceptionCode = string.Format("Status Code is {0}. ", statusCode);
                this.DownloadCompleted(exceptionDesc + exceptionCode + exception.Message);
            }
            catch (Exception exception)
            {
                FtpStatusCode statusCode = (ftpResponse != null) ? ftpResponse.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string exceptionDesc = string.Format("Status of download response is {0}. ", exception.Message);
                string exceptionCode = string.Format("Status Code is {0}. ", statusCode);
                this.DownloadCompleted(exceptionDesc + exceptionCode + exception.Message);
            }
            finally
            {
                ftpRequest = null;

                if (ftpResponse != null)
                {
                    ftpResponse.Close();
                    ftpResponse = null;
                }

                if (stream != null)
                {
                    stream.Flush();
                    stream = null;
                }

                // Flushing before Dispose keeps the bytes already written, so a failed run leaves
                // its partial file on disk.
                if (targetFile != null)
                {
                    targetFile.Flush();
                    targetFile.Dispose();
                    targetFile = null;
                }
            }
        }
    }
}
