using System;
using System.IO;
using System.Security.Cryptography;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    public static class HashCheckUtility
    {
        public enum HashAlgorithmType { SHA1, SHA256, SHA384, SHA512, MD5, RIPEMD160 };

        /// <summary>
        /// Calculates the hash on the supplied file and returns the hash key.
        /// </summary>
        /// <param name="filePath">Path of the file. Must not be null or empty</param>
        /// <param name="algorithmType">Type of algorithm which is to be used to compute the hash</param>
        /// <returns></returns>
        public static string GetHashKey(string filePath, HashAlgorithmType algorithmType)
        {
            Log.GacUtilities.Require(!string.IsNullOrEmpty(filePath));
            Log.GacUtilities.Require(File.Exists(filePath), $"Path {filePath} does not exists");
            HashAlgorithm hashAlgorithm = InitializeHashAlgorithm(algorithmType);
            using (BufferedStream bs = new BufferedStream(File.OpenRead(filePath), 100000))
            {
                return BitConverter.ToString(hashAlgorithm.ComputeHash(bs)).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Compares whether the calculated hash key is matching the supplied encrypted hash key.
        /// </summary>
        /// <param name="filePath">File path. Must not be null or empty.</param>
        /// <param name="algorithmType">Type of algorithm which is to be used to compute the hash</param>
        /// <param name="fileHashToCompare">Supplied encrypted hash key. Must not be null or empty</param>
        /// <returns></returns>
        public static bool CheckIfHashedFilesEqual(string filePath, HashAlgorithmType algorithmType, string fileHashToCompare)
        {
            Log.GacUtilities.Require(!string.IsNullOrEmpty(filePath), "The file path is null " + filePath);
            Log.GacUtilities.LogInformation("The file path is {0}", filePath);
            Log.GacUtilities.Require(!string.IsNullOrEmpty(fileHashToCompare), "filehash to compare is empty");
            Log.GacUtilities.Require(File.Exists(filePath));
            string fileHash = GetHashKey(filePath, algorithmType);
            if (string.IsNullOrEmpty(fileHash))
                return false;
            if (String.Compare(fileHash, fileHashToCompare, true) == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Compares whether the calculated hash key is matching the supplied encrypted hash key.
        /// </summary>
        /// <param name="directoryPath">Directory path. Must not be null or empty.</param>
        /// <param name="algorithmType">Type of algorithm which is to be used to compute the hash</param>
        /// <param name="directoryHashToCompare">Supplied encrypted hash key. Must not be null or empty</param>
        /// <returns></returns>
        private static bool CheckIfHashedFoldersEqual(string directoryPath, HashAlgorithmType algorithmType, string directoryHashToCompare)
        {
            Log.GacUtilities.Require(!string.IsNullOrEmpty(directoryPath));
            Log.GacUtilities.Require(!string.IsNullOrEmpty(directoryHashToCompare));
            Log.GacUtilities.Require(Directory.Exists(directoryPath));
            string directoryHash = GetHashKey(directoryPath, algorithmType);
            if (string.IsNullOrEmpty(directoryHash))
                return false;
            if (String.Compare(directoryHash, directoryHashToCompare, true) == 0)
                return true;
            return false;
        }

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
    }
}
