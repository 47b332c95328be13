/*
 * Computes a file's digest with a chosen hash algorithm as an uppercase hex string and compares
 * it, ignoring case, with an expected hash, logging any mismatch. GetHashKey streams the file
 * through a buffered reader and reports failures through ErrorBase; CheckIfHashedFilesEqual calls
 * it and treats a null or empty result as no match.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    public static class HashCheckUtility
    {
        public static string GetHashKey(string filePath, HashAlgorithmType algorithmType)
        {
            ErrorBase.Require(!String.IsNullOrEmpty(filePath));
            ErrorBase.Require(File.Exists(filePath));
            // For an enum value not listed in InitializeHashAlgorithm this is null, so ComputeHash
            // throws inside the try and the method returns null.
            HashAlgorithm hashAlgorithm = InitializeHashAlgorithm(algorithmType);
            try
            {
                // The file is opened read-only behind a 100000-byte buffer and closed by the using
                // block, even when hashing throws.
                using (BufferedStream bs = new BufferedStream(File.OpenRead(filePath), 100000))
                {
                    var hashBytes = hashAlgorithm.ComputeHash(bs);
                    // BitConverter gives dash-separated uppercase pairs, so bytes 0x0A and 0xFF
                    // become "0A-FF" and then "0AFF".
                    return BitConverter.ToString(hashBytes).Replace("-", String.Empty);
                }
            }
            catch (Exception e)
            {
                ErrorBase.HandleException(e);
                return null;
            }
        }

        public static bool CheckIfHashedFilesEqual(string filePath, HashAlgorithmType algorithmType, string fileHashToCompare)
        {
            ErrorBase.Require(!String.IsNullOrEmpty(filePath));
            ErrorBase.Require(!String.IsNullOrEmpty(fileHashToCompare));
            ErrorBase.Require(File.Exists(filePath));

            string hashKey = GetHashKey(filePath, algorithmType);
            if (String.IsNullOrEmpty(hashKey))
            {
                ErrorBase.WriteToLog("The calculated hash returns null.");
                return false;
            }
            // The compare ignores case, so an expected hash written as "0aff" matches the computed
            // "0AFF".
            if (String.Compare(fileHashToCompare, hashKey, true) == 0)
            {
                return true;
            }
            ErrorBase.WriteToLog(String.Format("The given hash of the file {0} is {1} and the calculated file hash is {2}.", Path.GetFileNameWithoutExtension(filePath), fileHashToCompare, hashKey));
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
