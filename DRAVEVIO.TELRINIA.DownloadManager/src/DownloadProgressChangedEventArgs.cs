/*
 * Carries one progress report to event handlers: bytes received so far and the total expected. For
 * example, 250 of 1000 means a quarter is done.
 */
using System;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        #region Public properties

        public UInt64 ReceivedSize { get; private set; }
        public UInt64 TotalSize { get; private set; }

        #endregion Public properties

        #region Constructor

        public DownloadProgressChangedEventArgs(UInt64 receivedSize, UInt64 totalSize)
        {
            this.ReceivedSize = receivedSize;
            this.TotalSize = totalSize;
        }
        #endregion
    }
}
