/*
 * Works out how far a file download has got by comparing the byte count recorded in
 * FileDownloadData with the length the server reports for the remote file. A missing local file or
 * a recorded size of zero or less gives None without contacting the server. Any exception is
 * logged and turned into Unknown.
 */
using System;

using System.IO;

using System.Net;

using DRAVEVIO.TELRINIA.Common.Utilities.Logging;

using System.Diagnostics;

namespace DRAVEVIO.TELRINIA.RenviLia.DownloadManager
{
    public class DownloadFileVallidator
    {
        /// <summary>
        /// Supplies the recorded downloaded byte count that the server length is compared against.
        /// </summary>
        public FileData FileDownloadData { get; private set; }

        public DownloadStatus CheckIfFileDownloaded(string localFilePath, string serverFilePath)
        {
            bool fileExists = false;
            FileStream localFileStream = null;
            WebResponse webResponse = null;
            Stream responseStream = null;
            try
            {
                fileExists = File.Exists(localFilePath);
                if (fileExists == false)
                {
                    return DownloadStatus.None;
                }

                // If FileDownloadData is null, the exception is logged and Unknown is returned.
                // A recorded size of zero or less counts as not started, even when the local file
                // exists.
                if (this.FileDownloadData.FileDownloadedSize > 0)
                {
                    // check file size at server
                    HttpWebRequest webReq = (HttpWebRequest)(WebRequest.Create(new Uri(serverFilePath)));
                    // The request goes out here, so network errors land in the catch and give
                    // Unknown.
                    webResponse = webReq.GetResponse();
                    responseStream = webResponse.GetResponseStream();
                    var contentLength = webResponse.ContentLength;
                    // Equal sizes mean Completed, a smaller local count means Inprogress, and a
                    // larger one means Paused. For example, 500 recorded bytes against a length of
                    // 1000 gives Inprogress. A reported length of -1 (unknown) gives Paused, and a
                    // length beyond Int32 range throws and gives Unknown.
                    return Convert.ToInt32(contentLength) == this.FileDownloadData.FileDownloadedSize ? DownloadStatus.Completed : this.FileDownloadData.FileDownloadedSize < Convert.ToInt32(contentLength) ? DownloadStatus.Inprogress : this.FileDownloadData.FileDownloadedSize > Convert.ToInt32(contentLength) ? DownloadStatus.Paused : DownloadStatus.Paused;
                }
                else
                {
                    return DownloadStatus.None;
                }
            }
            catch (Exception ex)
            {
                var message = "Exception in checking if file already downloaded. " + "Api Name : CheckIfFileDownloaded() " + " Server File Path : " + serverFilePath + " LocalFilePath : " + localFilePath + " " + ex.Message;
                LogBuilder.Instance.Write(message, TraceEventType.Error);
            }
            finally
            {
                // Closing runs on every path, including the early returns.
                if (webResponse != null)
                {
                    webResponse.Close();
                }
                if (responseStream != null)
                {
                    responseStream.Close();
                }
                if (localFileStream != null)
                {
                    localFileStream.Close();
                }
            }
            // Only reached after the catch has logged an exception.
            return DownloadStatus.Unknown;
        }
    }
}
