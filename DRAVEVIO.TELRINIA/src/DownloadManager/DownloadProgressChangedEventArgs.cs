/*
 * Immutable pair of byte counts sent with each progress event: bytes received so far, and the
 * expected total, which stays 0 when unknown.
 */
using System;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public ulong ReceivedSize
        {
            get;
            private set;
        }
        public ulong TotalSize
        {
            get;
            private set;
        }

        public DownloadProgressChangedEventArgs(ulong receivedSize, ulong totalSize)
        {
            this.ReceivedSize = receivedSize;
            this.TotalSize = totalSize;
        }
    }
}
