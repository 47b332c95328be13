/*
 * Computes a file's digest with a selected hash algorithm as a hex string and compares it with an
 * expected hash. CheckIfHashedFilesEqual calls GetHashKey, which gets its algorithm from
 * InitializeHashAlgorithm. A failed computation gives null, which the comparison reports as
 * unequal.
 */
namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public static class HashCheckUtility
    {
        public static string GetHashKey(string filePath, HashAlgorithmType algorithmType)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(filePath));
            Log.Detailed.Require(File.Exists(filePath));

            var hashAlgorithm = InitializeHashAlgorithm(algorithmType);

            try
            {
                // The file is read through a 100000-byte buffer.
                using (var bufferedStream = new BufferedStream(File.OpenRead(filePath), 100000))
                {
                    // BitConverter.ToString gives "AB-01" for the bytes 0xAB, 0x01, so removing
                    // the dashes leaves uppercase hex such as "AB01".
                    return BitConverter.ToString(hashAlgorithm.ComputeHash(bufferedStream)).Replace("-", string.Empty);
                }
            }
            catch (Exception exc)
            {
                // Any read or hashing error is logged and turned into null instead of being thrown
                // to the caller.
                Log.Detailed.LogError(exc);
                return null;
            }
        }

        public static bool CheckIfHashedFilesEqual(string filePath, HashAlgorithmType algorithmType, string fileHashToCompare, StringBuilder logMessages = null)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(filePath));
            Log.Detailed.Require(!string.IsNullOrEmpty(fileHashToCompare));
            Log.Detailed.Require(File.Exists(filePath));


            var computedHashKey = GetHashKey(filePath, algorithmType);

            if (string.IsNullOrEmpty(computedHashKey))
            {
                logMessages?.AppendLine("The calculated hash returns null.");
                return false;
            }

            // The comparison ignores case, so an expected "ab01" matches the computed "AB01".
            if (string.Compare(fileHashToCompare, computedHashKey, true) == 0)
            {
                return true;
            }
            else
            {
                logMessages?.AppendLine(
                    "The given hash of the file " + Path.GetFileNameWithoutExtension(filePath) + " is " +
                    fileHashToCompare + " and the calculated file hash is " + computedHashKey + ".");
                return false;
            }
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
                    {
                        return new RIPEMD160Managed();
                    }
                default:
                    // An unlisted algorithm type gives null, so ComputeHash in GetHashKey fails
                    // inside its try and the hash comes back as null.
                    return null;
            }
        }
    }
}
