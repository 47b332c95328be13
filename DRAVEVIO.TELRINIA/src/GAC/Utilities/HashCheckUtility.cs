using System;
using System.IO;
using System.Security.Cryptography;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Utility class for checking the file or directory using hashing algorithm.
    /// </summary>
    public static class HashCheckUtility
    {
        /// <summary>
        /// Enum representing supported hashing algorithms.
        /// </summary>
        public enum HashAlgorithmType : int
        {
            SHA1 = 0,
            SHA256 = 1,
            SHA384 = 2,
            SHA512 = 3,
            MD5 = 4,
            RIPEMD160 = 5,
        };

        #region Methods

        /// <summary>
        /// Public method for getting hash key from file or directory using hashing algorithm.
        /// </summary>
        /// <param name="filePath">File or directory which needs has key.</param>
        /// <param name="algorithmType">Hash algorith mto be used for generate hash key.</param>
        /// <returns>Hash key of the input.</returns>
        public static string GetHashKey(string filePath, HashAlgorithmType algorithmType)
        {
            Log.GacUtilities.Require(!string.IsNullOrEmpty(filePath));
            // Only files are accepted; a directory path fails this check.
            Log.GacUtilities.Require(System.IO.File.Exists(filePath), string.Format("Path {0} does not exists", filePath));

            // An undefined enum value gives null, and ComputeHash then throws.
            HashAlgorithm hasher = InitializeHashAlgorithm(algorithmType);
            
            // Read the file through a large buffer.
            using (BufferedStream fs = new BufferedStream(File.OpenRead(filePath), 100000))
            {
                // The result is uppercase hex without separators, for example "A1B2...".
                return BitConverter.ToString(hasher.ComputeHash(fs)).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Compares whether hash keys generated from the given file & hash string are equal.
        /// </summary>
        /// <param name="filePath">Path of the file.</param>
        /// <param name="algorithmType">The algorithm type to be used.</param>
        /// <param name="fileHashToCompare">The file hash to be compared with.</param>
        /// <returns>True if same, false otherwise.</returns>
        public static bool CheckIfHashedFilesEqual(string filePath, HashAlgorithmType algorithmType, string fileHashToCompare)
        {
            Log.GacUtilities.Require(!string.IsNullOrEmpty(filePath),"The file path is null "+filePath);
            Log.GacUtilities.LogInformation("The file path is {0}",filePath);
            Log.GacUtilities.Require(!string.IsNullOrEmpty(fileHashToCompare),"filehash to compare is empty");
            Log.GacUtilities.Require(System.IO.File.Exists(filePath));

            string hashKeyFromFile = GetHashKey(filePath, algorithmType);
            if (string.IsNullOrEmpty(hashKeyFromFile))
            {
                return false;
            }

            // The comparison ignores case, so lowercase expected hashes also match.
            if (string.Compare(hashKeyFromFile, fileHashToCompare, true) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares whether hash keys generated from the given directory & hash string are equal.
        /// </summary>
        /// <param name="directoryPath">Path of the directory</param>
        /// <param name="algorithmType">The hash algorithm type.</param>
        /// <param name="directoryHashToCompare">HashKey to be compared.</param>
        /// <returns>True if same, false otherwise.</returns>
        private static bool CheckIfHashedFoldersEqual(string directoryPath, HashAlgorithmType algorithmType, string directoryHashToCompare)
        {
            Log.GacUtilities.Require(!string.IsNullOrEmpty(directoryPath));
            Log.GacUtilities.Require(!string.IsNullOrEmpty(directoryHashToCompare));
            Log.GacUtilities.Require(System.IO.Directory.Exists(directoryPath));

            // GetHashKey requires an existing file, so a directory path fails its check and no
            // folder hash is computed.
            string hashKeyFromFile = GetHashKey(directoryPath, algorithmType);
            if(string.IsNullOrEmpty(hashKeyFromFile))
            {
                return false;
            }
            if (string.Compare(hashKeyFromFile, directoryHashToCompare, true) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Initializes hash algorithm.
        /// </summary>
        /// <param name="algorithmType">Type of hash algorithm.</param>
        /// <returns>Hash algorithm.</returns>
        private static HashAlgorithm InitializeHashAlgorithm(HashAlgorithmType algorithmType)
        {
            switch (algorithmType)
            {
                case HashAlgorithmType.SHA1:
                    return new SHA1CryptoServiceProvider();

                case HashAlgorithmType.SHA256:
                    return new SHA256Managed();

                case HashAlgorithmType.SHA384:
                    return new SHA384Managed();

                case HashAlgorithmType.SHA512:
                    return new SHA512Managed();

                case HashAlgorithmType.MD5:
                    return new MD5CryptoServiceProvider();

                case HashAlgorithmType.RIPEMD160:
                    return new RIPEMD160Managed();

                default:
                    return null;
            }
        }
        #endregion
    }
}
