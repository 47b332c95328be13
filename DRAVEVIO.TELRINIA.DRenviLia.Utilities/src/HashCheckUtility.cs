namespace DRAVEVIO.TELRINIA.DRenviLia.Utilities
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Security.Cryptography;

    /// <summary>
    /// HashCheckUtility is a utility class, which is used to just check the hash validity of the specified file
    /// </summary>
    public static class HashCheckUtility
    {
        /// <summary>
        /// The function, which returns the hash key for the input file.
        /// </summary>
        /// <param name="filePath">Complete file path</param>
        /// <param name="algorithmType">Algorithm type</param>
        /// <returns>Te hash key generated for the file</returns>
        public static string GetHashKey(string filePath, HashAlgorithmType algorithmType)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(filePath));
            Log.Detailed.Require(File.Exists(filePath), string.Format(CultureInfo.InvariantCulture, "Path {0} does not exists", filePath));
            HashAlgorithm hashAlgorithm = InitializeHashAlgorithm(algorithmType);

            // The 100000-byte buffer lets ComputeHash read the file in large chunks. The using
            // block closes the file handle even if hashing throws.
            using (BufferedStream bs = new BufferedStream(File.OpenRead(filePath), 100000))
            {
                // BitConverter writes each byte as two uppercase hex digits joined by dashes, e.g.
                // {0x0A, 0xFF} gives "0A-FF". Removing the dashes leaves "0AFF", so a SHA256
                // digest of 32 bytes becomes 64 characters.
                return BitConverter.ToString(hashAlgorithm.ComputeHash(bs)).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// This function is used to compare the hash of the file and the passed hash. 
        /// If they are eqaul, we return true else false.
        /// </summary>
        /// <param name="filePath">File path for the file</param>
        /// <param name="algorithmType">Algorithm type</param>
        /// <param name="fileHashToCompare">File hash to compare</param>
        /// <returns>Boolean based on if hash matched or not.</returns>
        public static bool CheckIfHashedFilesEqual(string filePath, HashAlgorithmType algorithmType, string fileHashToCompare)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(filePath), "The file path is null " + filePath);
            Log.Detailed.LogInformation("The file path is {0}", filePath);
            Log.Detailed.Require(!string.IsNullOrEmpty(fileHashToCompare), "filehash to compare is empty");
            Log.Detailed.Require(File.Exists(filePath));
            string hashKey = GetHashKey(filePath, algorithmType);

            if (string.IsNullOrEmpty(hashKey))
            {
                return false;
            }
            else if (string.Compare(hashKey, fileHashToCompare, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This function is used to compare the hash of the directory path and the passed. 
        /// If they are equal then return true else false.
        /// </summary>
        /// <param name="directoryPath">Directory Full Path</param>
        /// <param name="algorithmType">Algorithm type</param>
        /// <param name="directoryHashToCompare">Directory Hash</param>
        /// <returns>Based on if the hash matched or not</returns>
        private static bool CheckIfHashedFoldersEqual(string directoryPath, HashAlgorithmType algorithmType, string directoryHashToCompare)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(directoryPath));
            Log.Detailed.Require(!string.IsNullOrEmpty(directoryHashToCompare));
            Log.Detailed.Require(Directory.Exists(directoryPath));
            // This passes the directory path to the same routine that hashes single files.
            string hashKey = GetHashKey(directoryPath, algorithmType);

            if (string.IsNullOrEmpty(hashKey))
            {
                return false;
            }
            else if (string.Compare(hashKey, directoryHashToCompare, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This function, is used to initialize the input hash algorithm based on the parameter.
        /// </summary>
        /// <param name="algorithmType">Algorithm type whose algorithm object needs to be initialized.</param>
        /// <returns>Hash Algorithm object of the HashAlgorithm</returns>
        private static HashAlgorithm InitializeHashAlgorithm(HashAlgorithmType algorithmType)
        {
            // A new algorithm object is created on every call, so no hashing state is carried over
            // from one file to the next.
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
                // Any value not listed above yields null, so GetHashKey gets no algorithm object
                // for it.
                default:
                    return null;
            }
        }
    }
}
