/*
 * Immutable event data reporting a finished download: the received and expected byte counts, a
 * message and the final status.
 */
using System;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    public class DownloadCompleteEventArgs : EventArgs
    {
        public uint DownloadedSize { get; private set; }
        public uint ActualSize { get; private set; }
        public string Message { get; private set; }
        public DownloadStatus Status { get; private set; }

        /// <summary>
        /// Values are stored unchecked, so nothing ties the downloaded size to the actual size.
        /// </summary>
        public DownloadCompleteEventArgs(uint downloadedSize, uint actualSize, string message, DownloadStatus status)
        {
            this.DownloadedSize = downloadedSize;
            this.ActualSize = actualSize;
            this.Message = message;
            this.Status = status;
        }
    }
}
