/*
 * Decides whether a downloaded file is valid from the FileData given at construction. When an
 * expected hash is present, the file at FilePathName is hashed with SHA512 and compared with it.
 * Otherwise the recorded downloaded and actual sizes must match.
 */
using System;
using DRAVEVIO.TELRINIA.GAC.Utilities;

namespace DRAVEVIO.TELRINIA.DownloadManager
{
    public class DownloadFileValidator
    {
        private FileData fileDownloadData;

        public DownloadFileValidator(FileData fileInfoData)
        {
            fileDownloadData = fileInfoData;
        }

        /// <summary>
        /// A null or empty hash key falls back to the size check; a present key uses only the hash,
        /// never both.
        /// </summary>
        public bool ValidateDownloadedFile()
        {
            if (string.IsNullOrEmpty(fileDownloadData.FileHashKey))
            {
                return CheckIfFileSizesAreEqual();
            }
            else
            {
                return CheckIfFileHashMatches();
            }
        }

        public bool ValidateOnlyHashOfDownloadedFile()
        {
            // Returns false when no hash key is set rather than falling back to sizes.
            return !string.IsNullOrEmpty(fileDownloadData.FileHashKey) && CheckIfFileHashMatches();
        }

        private bool CheckIfFileHashMatches()
        {
            return HashCheckUtility.CheckIfHashedFilesEqual(fileDownloadData.FilePathName, HashCheckUtility.HashAlgorithmType.SHA512, fileDownloadData.FileHashKey);
        }

        private bool CheckIfFileSizesAreEqual()
        {
            // Either size being zero fails the check, so 0 and 0 gives false while 500 and 500
            // gives true.
            if (fileDownloadData.FileDownloadedSize != 0 && fileDownloadData.FileActualSize != 0)
            {
                return fileDownloadData.FileDownloadedSize.Equals(fileDownloadData.FileActualSize);
            }

            return false;
        }
    }
}
