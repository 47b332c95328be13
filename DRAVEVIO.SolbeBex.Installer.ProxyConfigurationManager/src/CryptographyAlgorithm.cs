using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
    /// <summary>
    /// Class which performs encryption and decryption of login details
    /// </summary>
    public class CryptographyAlgorithm
    {
        #region Constants
        /// <summary>
        /// Length of the random salt fed to the key derivation, so 24 bytes are drawn per call.
        /// </summary>
        private const int SaltedByteSize = 24; // in bytes
        /// <summary>
        /// Key length in bytes: 16 bytes gives a 128-bit AES key.
        /// </summary>
        private const int HashByteSize = 16; // in bytes
        /// <summary>
        /// PBKDF2 iteration count passed to Rfc2898DeriveBytes.
        /// </summary>
        private const int Iterations = 1000;
        #endregion
        /// <summary>
        /// Shared by every call in the process. It is set by the first Encrypt and then reused, so
        /// anything encrypted in this process can be decrypted with it. It is null until Encrypt
        /// has run at least once.
        /// </summary>
        private static byte[] key;

        /// <summary>
        /// Method to encrypt string
        /// </summary>
        /// <param name="strToEncrypt">User entered string to encrypt</param>
        /// <returns>Encrypted byte array</returns>
        public static byte[] Encrypt(string strToEncrypt)
        {
            // Use Rfc2898DeriveBytes class to hash the input data for more security
            byte[] salt = new byte[SaltedByteSize];
            // A fresh random salt is drawn on every call. It only matters for the call that first
            // fills the key.
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(salt);
            }

            // The key is derived from the text being encrypted. Only the first string encrypted in
            // the process ends up fixing the key.
            Rfc2898DeriveBytes rfc2898DeriveBytes = new Rfc2898DeriveBytes(strToEncrypt, salt, Iterations);
           
            using (var aesAlg = new RijndaelManaged())
            {
                // Once the key is set, later calls keep it whatever their input is. This is what
                // lets user name, password and domain share one key.
                if (key == null)
                {
                    key = rfc2898DeriveBytes.GetBytes(HashByteSize);
                }
                aesAlg.Key = key;
                // A new IV is made for each call, so the same text encrypted twice gives different
                // bytes.
                aesAlg.GenerateIV();
                byte[] iv = aesAlg.IV;

                // Encrypt the userpassword to a byte stream, prefixed with its IV
                using (var encryptMem = new MemoryStream())
                {
                    // Output layout is the IV (16 bytes, one AES block) followed by the
                    // ciphertext. Decrypt reads the IV back from this prefix.
                    encryptMem.Write(iv, 0, iv.Length);
                    using (var cs = new CryptoStream(encryptMem, aesAlg.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                    {
                        // StreamWriter defaults to UTF-8 without a byte order mark, which matches
                        // the UTF8Encoding(false) used in Decrypt.
                        using (var sw = new StreamWriter(cs))
                        {
                            sw.Write(strToEncrypt);
                        }
                        // The writer and its CryptoStream are disposed before this line runs, so
                        // the final padded block is already in the MemoryStream. Example: a
                        // 5-character name gives 16 IV bytes plus 16 cipher bytes, 32 in all.
                        return encryptMem.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Method to decrypt a encrypted byte array
        /// </summary>
        /// <param name="encryptedBytes">Encrypted byte array</param>
        /// <returns>Decrypted string</returns>
        public static string Decrypt(byte[] encryptedBytes)
        {
            using (var aesAlg = new RijndaelManaged())
            {
                // The block size is 128 bits by default, so the IV is the first 16 bytes of the
                // input. An input shorter than that makes BlockCopy throw.
                int ivLength = aesAlg.BlockSize / 8;
                byte[] iv = new byte[ivLength];
                Buffer.BlockCopy(encryptedBytes, 0, iv, 0, ivLength);

                // Decrypt the User Password
                using (var decryptMem = new MemoryStream())
                using (var cs = new CryptoStream(decryptMem, aesAlg.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                {
                    // Everything after the IV prefix is ciphertext. A wrong key or damaged data
                    // fails when padding is removed, at Flush/Close.
                    cs.Write(encryptedBytes, ivLength, encryptedBytes.Length - ivLength);

                    //// The flush and dispose clean the CryptoStream up and put the last bits into the MemoryStream
                    cs.Flush();
                    // Close is needed so the final block is written out before the array is read.
                    // MemoryStream.ToArray still works after the stream is closed.
                    cs.Close();

                    // Matches the BOM-less UTF-8 that Encrypt writes.
                    var utf8 = new UTF8Encoding(false);
                    return utf8.GetString(decryptMem.ToArray());
                }
            }
        }

        /// <summary>
        /// Same steps as Decrypt, but the algorithm and streams are not wrapped in using blocks.
        /// </summary>
        public static string Decrypt1(byte[] encryptedBytes)
        {
            var aesAlg = new RijndaelManaged();
            int ivLength = aesAlg.BlockSize / 8;
            byte[] iv = new byte[ivLength];
            // Reads the same 16-byte IV prefix that Encrypt writes.
            Buffer.BlockCopy(encryptedBytes, 0, iv, 0, ivLength);
            // Decrypt the User Password
            var decryptMem = new MemoryStream();
            var cs = new CryptoStream(decryptMem, aesAlg.CreateDecryptor(key, iv), CryptoStreamMode.Write);
            cs.Write(encryptedBytes, ivLength, encryptedBytes.Length - ivLength);

            //// The flush and dispose clean the CryptoStream up and put the last bits into the MemoryStream
            cs.Flush();
            // Close flushes the final block. It has to run before ToArray.
            cs.Close();

            var utf8 = new UTF8Encoding(false);
            return utf8.GetString(decryptMem.ToArray());
        }
    }
}
