/*
 * Carries the outcome of a download to event handlers: bytes received, expected size, a message
 * and the final status, fixed by the constructor since the setters are private.
 */
using System;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class DownloadCompleteEventArgs : EventArgs
    {
        #region Public properties

        public UInt64 DownloadedSize { get; private set; }
        public UInt64 ActualSize { get; private set; }
        public string Message { get; private set; }
        public DownloadStatus Status { get; private set; }

        #endregion Public properties

        #region Constructor

        public DownloadCompleteEventArgs(UInt64 downloadedSize, UInt64 actualSize, string message, DownloadStatus status)
        {
            this.DownloadedSize = downloadedSize;
            this.ActualSize = actualSize;
            this.Message = message;
            this.Status = status;
        }
        #endregion
    }
}
