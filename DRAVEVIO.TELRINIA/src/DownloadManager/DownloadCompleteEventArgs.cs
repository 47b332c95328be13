/*
 * Packages a download's result for event handlers: received and expected byte counts, a message
 * and a status, all fixed by the constructor.
 */
using System;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class DownloadCompleteEventArgs : EventArgs
    {
        public ulong DownloadedSize { get; private set; }
        public ulong ActualSize { get; private set; }
        public string Message { get; private set; }
        public DownloadStatus Status { get; private set; }

        /// <summary>
        /// Stores each argument as given, without checking that the two sizes agree.
        /// </summary>
        public DownloadCompleteEventArgs(ulong downloadedSize, ulong actualSize, string message, DownloadStatus status)
        {
            this.DownloadedSize = downloadedSize;
            this.ActualSize = actualSize;
            this.Message = message;
            this.Status = status;
        }

    }
}
