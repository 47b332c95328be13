/*
 * Downloads one file over FTP into the folder FileDownloadScope, named after the last segment of
 * the link, and reports the outcome through the inherited completion event. The response stream is
 * copied to the file in chunks of up to 1,024,000 bytes, blocking on the worker model between
 * chunks while it is paused. Every failure is caught and turned into DownloadFailed with a
 * message, so the method does not throw to its caller.
 */
using System;
using System.IO;
using System.Net;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class FtpClientDownloader : DownloadManagerBase
    {
        #region Constructors
        public FtpClientDownloader(string fileDownloadLink, string fileDownloadScope)
        {
            FileDownloadLink = fileDownloadLink;
            FileDownloadScope = fileDownloadScope;
            FileInfoData = new FileData();
        }
        #endregion

        #region Download
        public void Download(BgWkrProgressModel downloadBgModel, string downloadedFileHashKey = null)
        {
            FtpWebRequest request = null;
            FtpWebResponse response = null;
            Stream stream = null;
            FileStream writeStream = null;
            Uri uri = null;
            try
            {
                string strFileName = Path.GetFileName(FileDownloadLink);
                FileInfoData.FileServerLink = FileDownloadLink;
                FileInfoData.FileHashKey = downloadedFileHashKey;
                
                Uri.TryCreate(FileDownloadLink, UriKind.RelativeOrAbsolute, out uri);
                request = (FtpWebRequest)WebRequest.Create(uri);

                // for proxy try and catch so that we are get the credentails.
                if (UserNetworkCredential != null)
                {
                    // Credentials are attached only when set.
                    NetworkCredential networkCredential = UserNetworkCredential;
                    request.Credentials = networkCredential;
                }
                

                response = (FtpWebResponse)request.GetResponse();
                stream = response.GetResponseStream();
                byte[] buffer = new byte[1024 * 1000];
                // FileMode.Create truncates any existing file, so an FTP download always starts
                // from byte 0; there is no resume as in HttpDownloader.
                using (writeStream = new FileStream(Path.Combine(FileDownloadScope, strFileName), FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    int iSize;
                    // This loop has no cancel check and raises no progress events; only pausing is
                    // honoured.
                    while ((iSize = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        //Wait if downloading is paused
                        if (downloadBgModel != null) { downloadBgModel.WaitOnWorkerThread(); }

                        writeStream.Write(buffer, 0, iSize);
                    }
                }

                // The status is set before DownloadCompleted because the event args read
                // FileDownloadStatus.
                this.FileDownloadStatus = DownloadStatus.DownloadCompleted;
                DownloadCompleted("Completed");
            }
            catch (System.TimeoutException tex)
            {
                // response is still null when GetResponse itself failed, so the status code falls
                // back to 0.
                FtpStatusCode statusCode = response != null ? response.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string sServerResponse = string.Format("Status of download response is {0}. ", tex.Message);
                string sStatusCode = string.Format("Status Code is {0}. ", statusCode);
                DownloadCompleted(sServerResponse + sStatusCode + tex.Message);
            }
            catch (WebException wex)
            {

                FtpStatusCode statusCode = response != null ? response.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string sServerResponse = string.Format("Status of download response is {0}. ", wex.Status);
                string sStatusCode = string.Format("Status Code is {0}. ", statusCode);
                DownloadCompleted(sServerResponse + sStatusCode + wex.Message);
            }
            catch (Exception ex)
            {
                FtpStatusCode statusCode = response != null ? response.StatusCode : 0;
                this.FileDownloadStatus = DownloadStatus.DownloadFailed;
                string sServerResponse = string.Format("Status of download response is {0}. ", ex.Message);
                string sStatusCode = string.Format("Status Code is {0}. ", statusCode);
                DownloadCompleted(sServerResponse + sStatusCode + ex.Message);
            }
            finally
            {
                // Closing the response also closes its stream; writeStream was already disposed by
                // the using block, so disposing it again releases nothing new.
                request = null;

                if (response != null)
                {
                    response.Close();
                    response = null;
                }

                if (stream != null)
                {
                    stream.Flush();
                    stream = null;
                }
                if (writeStream != null)
                {
                    writeStream.Dispose();
                    writeStream = null;
                }
            }

        }
        #endregion
    }
}
