/*
 * Computes file digests as hex strings and compares them with expected values.
 * CheckIfHashedFilesEqual calls GetHashKey, which gets an algorithm instance from
 * InitializeHashAlgorithm, streams the file through it, and returns the digest, or null on error.
 * The comparer turns a null digest or a mismatch into false and adds a line to the caller's log
 * buffer.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;


namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    public static class HashCheckUtility
    {
        /// <summary>
        /// Gets the hash key.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="algorithmType">Type of the algorithm.</param>
        public static string GetHashKey(string filePath, HashAlgorithmType algorithmType)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(filePath));
            Log.Detailed.Require(File.Exists(filePath));

            HashAlgorithm hashAlgorithm = InitializeHashAlgorithm(algorithmType);
            try
            {
                using (BufferedStream bs = new BufferedStream(File.OpenRead(filePath), 100000))
                {
                    // BitConverter writes bytes as upper-case hex pairs joined by dashes, and the
                    // dashes are removed. For example, bytes 0x0A and 0xFF become 0A-FF and then
                    // 0AFF, two characters per byte.
                    return BitConverter.ToString(hashAlgorithm.ComputeHash(bs)).Replace("-", string.Empty);
                }
            }
            catch (Exception ex)
            {
                // Open or read errors end here. An algorithm type that InitializeHashAlgorithm
                // doesn't handle yields null, and calling ComputeHash on it throws inside this
                // try, so that case also returns null.
                Log.Detailed.LogError(ex);
                return null;
            }
        }

        /// <summary>
        /// Checks if hashed files equal.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="algorithmType">Type of the algorithm.</param>
        /// <param name="fileHashToCompare">The file hash to compare.</param>
        /// <param name="logMessages">The log messages.</param>
        public static bool CheckIfHashedFilesEqual(string filePath, HashAlgorithmType algorithmType, string fileHashToCompare, ref StringBuilder logMessages)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(filePath));
            Log.Detailed.Require(!string.IsNullOrEmpty(fileHashToCompare));
            Log.Detailed.Require(File.Exists(filePath));

            string calculatedHash = GetHashKey(filePath, algorithmType);
            if (string.IsNullOrEmpty(calculatedHash))
            {
                logMessages.AppendLine("The calculated hash returns null.");
                return false;
            }
            // Case is ignored, so an expected hash written in lower case still matches the
            // upper-case digest.
            if (string.Compare(fileHashToCompare, calculatedHash, true) == 0)
                return true;

            // The message shows the file name without its folder or extension, next to both
            // hashes.
            logMessages.AppendLine(string.Format("The given hash of the file {0} is {1} and the calculated file hash is {2}.",
                Path.GetFileNameWithoutExtension(filePath), fileHashToCompare, calculatedHash));
            return false;
        }

        /// <summary>
        /// Initializes the hash algorithm.
        /// </summary>
        /// <param name="algorithmType">Type of the algorithm.</param>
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
            }
            // Reached for any enum value not listed above.
            return null;
        }
    }
}
