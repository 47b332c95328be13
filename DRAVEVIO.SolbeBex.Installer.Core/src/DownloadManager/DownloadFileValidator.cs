/*
 * Decides whether a file described by one FileData record has already been downloaded and whether
 * it is intact. CheckIfFileDownloaded compares the recorded downloaded byte count with the
 * server's reported content length. ValidateDownloadedFile prefers a SHA1 hash comparison and
 * falls back to the recorded sizes when no hash is set. All checks read the FileData given to the
 * constructor, so its sizes and hash must be current before validating.
 */
using System;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;
using System.Net;

namespace DRAVEVIO.SolbeBex.Installer.DownloadManager
{
    public class DownloadFileValidator
    {
        private FileData fileDownloadData;

        public DownloadFileValidator(FileData fileInfoData)
        {
            this.fileDownloadData = fileInfoData;
        }

        /// <summary>
        /// Returns None when the local file is missing or no bytes are recorded; otherwise it
        /// classifies progress against the server, and any exception is logged and yields Unknown.
        /// </summary>
        public DownloadStatus CheckIfFileDownloaded(string localFilePath, string serverFilePath)
        {
            bool doesFileExists = false;
            FileStream file = null;
            WebResponse response = null;
            Stream stream = null;
            try
            {
                doesFileExists = File.Exists(localFilePath);
                if (!doesFileExists)
                {
                    return DownloadStatus.None;
                }

                int fileSize;

                // A recorded size of zero skips the network request and returns None, even though
                // the local file exists.
                if (this.fileDownloadData.FileDownloadedSize != default(uint) && this.fileDownloadData.FileDownloadedSize > default(uint))
                {
                    HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(new Uri(serverFilePath));
                    response = request.GetResponse();
                    stream = response.GetResponseStream();
                    // ContentLength is -1 when the server sends no length, so any recorded size
                    // then counts as too large; a length beyond int range throws here and ends in
                    // Unknown.
                    fileSize = Convert.ToInt32(response.ContentLength);

                    // Example: the server reports 1000 bytes; a recorded 1000 gives
                    // DownloadCompleted, 400 gives DownloadStarted and 1200 gives DownloadFailed.
                    if (fileSize == this.fileDownloadData.FileDownloadedSize)
                    {
                        return DownloadStatus.DownloadCompleted;
                    }
                    else if (this.fileDownloadData.FileDownloadedSize < fileSize)
                    {
                        return DownloadStatus.DownloadStarted;
                    }
                    else if (this.fileDownloadData.FileDownloadedSize > fileSize)
                    {
                        return DownloadStatus.DownloadFailed;
                    }
                    else
                    {
                        return DownloadStatus.DownloadFailed;
                    }
                }

                return DownloadStatus.None;

            }
            catch (Exception ex)
            {
                string exceptionMessage = "Exception in checking if file already downloaded. Api Name : CheckIfFileDownloaded()" +
                                          "  Server File Path : " + serverFilePath + " LocalFilePath : " + localFilePath + " " + ex.Message;
                Log.Detailed.LogInformation("{0}", exceptionMessage);
            }
            finally
            {
                // The response and stream are closed whether the check returned early or threw.
                if (response != null)
                {
                    response.Close();
                }
                if (stream != null)
                {
                    stream.Close();
                }
                if (file != null)
                {
                    file.Close();
                }
            }
            return DownloadStatus.Unknown;
        }

        /// <summary>
        /// A non-empty hash takes precedence, and size comparison is only the fallback.
        /// </summary>
        public bool ValidateDownloadedFile()
        {
            if (string.IsNullOrEmpty(this.fileDownloadData.FileHashKey))
            {
                return CheckIfFileSizesAreEqual();
            }
            else
            {
                return CheckIfFileHashMatches();
            }            
        }

        /// <summary>
        /// Without a hash this reports failure rather than falling back to sizes.
        /// </summary>
        public bool ValidateOnlyHashOfDownloadedFile()
        {
            if (string.IsNullOrEmpty(this.fileDownloadData.FileHashKey))
            {
                return false;
            }

            return CheckIfFileHashMatches();
        }

        private bool CheckIfFileHashMatches()
        {
            // Hashes the file at FilePathName, not the local path given to CheckIfFileDownloaded.
            return HashCheckUtility.CheckIfHashedFilesEqual(this.fileDownloadData.FilePathName, HashAlgorithmType.SHA1, this.fileDownloadData.FileHashKey);
        }

        private bool CheckIfFileSizesAreEqual()
        {
            // Zero on either side counts as unknown, so two zero sizes still fail.
            if (this.fileDownloadData.FileDownloadedSize != default(uint) && this.fileDownloadData.FileActualSize != default(uint))
            {
                return this.fileDownloadData.FileDownloadedSize.Equals(this.fileDownloadData.FileActualSize);
            }

            return false;
        }
    }
}
