/*
 * Validates a firmware image against a separate signature file through a native library. The image
 * is hashed with SHA-256 in managed code, the hash and signature are copied to unmanaged memory,
 * and the native CI5xx_ValidateFirmware export makes the decision. Callers get a bool, and the
 * reason for a failure is kept in the static Error property, which every call overwrites.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Signature
{
    public class CI5xxSignature
    {
        public static String Error { get; internal set; }

        private const String DllPath = "DRAVEVIO.Signature.dll";

        [DllImport(DllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "CI5xx_ValidateFirmware")]
        static extern Byte DllCall_CI5xx_ValidateFW(IntPtr pMessage_hash, IntPtr pSignature);

        static IntPtr ByteArray2IntPtr(Byte[] data)
        {
            // The block size is the element size times the length. An empty array throws on
            // data[0], which Validate catches.
            IntPtr pData = Marshal.AllocHGlobal(Marshal.SizeOf(data[0]) * data.Length);
            Marshal.Copy(data, 0, pData, data.Length);
            return pData;
        }

        static byte[] SHA256Hash(byte[] data)
        {
            var sha = SHA256.Create();
            return sha.ComputeHash(data);
        }

        public static bool Validate(string FwFilePath, string SigFilePath)
        {
            Byte[] fw_bytes = File.ReadAllBytes(FwFilePath);
            Byte[] sig_bytes = File.ReadAllBytes(SigFilePath);
            return Validate(fw_bytes, sig_bytes);
        }

        public static bool Validate(Byte[] data, Byte[] sig)
        {
            try
            {
                var hash = SHA256Hash(data);
                IntPtr pHash = ByteArray2IntPtr(hash);
                IntPtr pSignature = ByteArray2IntPtr(sig);

                Byte result = DllCall_CI5xx_ValidateFW(pHash, pSignature);
                Marshal.FreeHGlobal(pHash);
                Marshal.FreeHGlobal(pSignature);

                // Only a return byte of 1 counts as valid. Any other value sets Error to the
                // resource failure text.
                if (result == 1)
                    Error = null;
                else
                    Error = DRAVEVIO.TELRINIA.GAC.Utilities.Properties.Resources.SignatureValidationFailed;

                return (result == 1) ? true : false;

            }
            catch (Exception ex)
            {
                Error = ex.Message.ToString();
                return false;
            }
        }

    }
}
