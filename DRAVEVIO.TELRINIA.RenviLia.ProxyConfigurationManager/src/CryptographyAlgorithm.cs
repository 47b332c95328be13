/*
 * Encrypts a string to AES bytes and decrypts them back, using one key and IV held in static
 * fields for the life of the process. The first Encrypt call derives a 16-byte key with PBKDF2
 * from the input text and a random 24-byte salt, and picks a random IV. Every later Encrypt call
 * and both decrypt methods reuse that pair. Encrypt must therefore run before either decrypt
 * method, and output can only be read back in the same process that produced it.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
    public class CryptographyAlgorithm
    {
        const int SaltedByteSize = 24;
        /// <summary>
        /// Key length taken from PBKDF2; 16 bytes gives a 128-bit AES key.
        /// </summary>
        const int HashByteSize = 16;
        const int Iterations = 1000;

        /// <summary>
        /// Set together with iv on the first Encrypt call and never cleared. Decrypt and Decrypt1
        /// read both fields, so they stay null until Encrypt has run.
        /// </summary>
        static byte[] key = null;
        static byte[] iv = null;

        /// <summary>
        /// It encrypts the incoming string
        /// </summary>
        /// <param name="strToEncrypt"></param>
        /// <returns></returns>
        public static byte[] Encrypt(string strToEncrypt)
        {
            byte[] salt = new byte[SaltedByteSize];

            using (RNGCryptoServiceProvider cryptoRNG = new RNGCryptoServiceProvider())
            {
                cryptoRNG.GetBytes(salt);
            }

            Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(strToEncrypt, salt, Iterations);

            using (RijndaelManaged myRijndael = new RijndaelManaged())
            {
                // Only the first call fills the shared key and IV. Later calls skip this and
                // encrypt with the stored pair, so all output decrypts with one key.
                if (key==null && iv==null)
                {
                    key = pbkdf2.GetBytes(HashByteSize);
                    myRijndael.Key = key;
                    myRijndael.GenerateIV();
                    iv = myRijndael.IV;
                }

                // Create a memory stream and a CryptoStream.
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms,
                        myRijndael.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                    {
                        // StreamWriter encodes as UTF-8 without a byte order mark, which matches
                        // the UTF8Encoding(false) used when decrypting.
                        using (StreamWriter writer = new StreamWriter(cs))
                        {
                            writer.Write(strToEncrypt); //We need to write this to enctypt the value 
                        }

                        // Disposing the writer closed the CryptoStream, which wrote the final
                        // padded block, so the array holds the whole ciphertext. With the default
                        // PKCS7 padding, a 5-byte text gives 16 bytes and a 16-byte text gives 32.
                        return ms.ToArray();
                    }

                }

            }

        }

        /// <summary>
        /// Decrypts the Encrypted value
        /// </summary>
        /// <param name="encryptedBytes"></param>
        /// <returns></returns>
        public static string Decrypt(byte [] encryptedBytes)
        {
            using (RijndaelManaged myRijndael = new RijndaelManaged())
            {
                //Taking input from ms
                using (MemoryStream ms = new MemoryStream()) 
                {                    
                    // In write mode the plaintext lands in ms. Close writes the last block and
                    // strips the padding, and it can throw if the bytes were not made with the
                    // same key and IV.
                    using (CryptoStream cs = new CryptoStream(ms, myRijndael.CreateDecryptor(key, iv), CryptoStreamMode.Write))
                    {
                        cs.Write(encryptedBytes, 0, encryptedBytes.Length);
                        cs.Flush();
                        cs.Close();
                    }
                    return new UTF8Encoding(false).GetString(ms.ToArray());
                }

            }

        }
        /// <summary>
        /// Decrypts the Encrypted byte
        /// </summary>
        /// <param name="encryptedBytes"></param>
        /// <returns></returns>
        public static string Decrypt1(byte[] encryptedBytes)
        {
            RijndaelManaged myRijndael = new RijndaelManaged();
            MemoryStream ms = new MemoryStream();
            
            // Same steps as Decrypt without using blocks. Close on the CryptoStream still finishes
            // the final block before ms is read.
            CryptoStream cs = new CryptoStream(ms, myRijndael.CreateDecryptor(key, iv), CryptoStreamMode.Write);
            cs.Write(encryptedBytes, 0, encryptedBytes.Length);
            cs.Flush();
            cs.Close();
    
            return new UTF8Encoding(false).GetString(ms.ToArray());
        }
    }
}
