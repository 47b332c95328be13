/*
 * Event data for a download in progress, holding the bytes received so far and the total expected,
 * both unsigned.
 */
using System;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    public class DownloadProgressChangedEventArgs : EventArgs
    {
        public uint ReceivedSize { get; private set; }
        public uint TotalSize { get; private set; }

        public DownloadProgressChangedEventArgs(uint receivedSize, uint totalSize)
        {
            this.ReceivedSize = receivedSize;
            this.TotalSize = totalSize;
        }
    }
}
