using DRAVEVIO.TELRINIA.GAC.Utilities;
using System;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class DownloadFileValidator
    {
        private FileData fileDownloadData;

        public DownloadFileValidator(FileData fileInfoData)
        {
            this.fileDownloadData = fileInfoData;
        }

        /// <summary>
        /// Verify if the downloaded file is correct
        /// </summary>
        /// <returns>True-if file passes hashsum/filesize check else False</returns>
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
        /// This method only checks for the Hash value to validate the integrity of file
        /// No file size check is done
        /// </summary>
        public bool ValidateOnlyHashOfDownloadedFile()
        {
            if (!string.IsNullOrEmpty(this.fileDownloadData.FileHashKey))
            {
                return CheckIfFileHashMatches();
            }
            else
            {
                return false;
            }
        }

        private bool CheckIfFileHashMatches()
        {
            return HashCheckUtility.CheckIfHashedFilesEqual(this.fileDownloadData.FilePathName, HashCheckUtility.HashAlgorithmType.MD5, this.fileDownloadData.FileHashKey);
        }

        private bool CheckIfFileSizesAreEqual()
        {
            if (this.fileDownloadData.FileDownloadedSize > 0 && this.fileDownloadData.FileActualSize > 0)
            {
                return this.fileDownloadData.FileDownloadedSize.Equals(this.fileDownloadData.FileActualSize);
            }
            return false;
        }
    }
}
