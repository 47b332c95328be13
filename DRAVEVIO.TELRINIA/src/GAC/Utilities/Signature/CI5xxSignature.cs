/*
 * Checks a firmware image against a signature by hashing the firmware with SHA-256 and passing the
 * hash and the signature to a native validation function as unmanaged buffers. The file-path
 * overload reads both files whole and hands the bytes to the byte-array overload. Each call
 * overwrites the static Error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Cryptography;
using DRAVEVIO.TELRINIA.GAC.Utilities.Properties;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Signature
{
    public class CI5xxSignature
    {
        const String DllPath = "DRAVEVIO.Signature.dll";

        public static String Error { get; internal set; }

        [DllImport(DllPath, CallingConvention = CallingConvention.StdCall, EntryPoint = "CI5xx_ValidateFirmware")]
        static extern byte DllCall_CI5xx_ValidateFW(IntPtr pMessage_hash, IntPtr pSignature);

        static IntPtr ByteArray2IntPtr(byte[] data)
        {
            // Allocates element size times length, so the 32-byte SHA-256 hash gets 32 bytes; an
            // empty array throws on data[0], which Validate's catch turns into false.
            IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(
                Marshal.SizeOf(data[0]) * data.Length);
            Marshal.Copy(data, 0, ptr, data.Length);
            return ptr;
        }

        static byte[] SHA256Hash(byte[] data) { return SHA256.Create().ComputeHash(data); }

        public static Boolean Validate(String FwFilePath, String SigFilePath)
        {
            byte[] fw = File.ReadAllBytes(FwFilePath);
            byte[] sig = File.ReadAllBytes(SigFilePath);
            return Validate(fw, sig);
        }

        public static Boolean Validate(byte[] data, byte[] sig)
        {
            try
            {
                Directory.GetCurrentDirectory();
                // we need to hash the data using SHA256
                IntPtr hash = ByteArray2IntPtr(SHA256Hash(data));

                // Copy the signature to the unmanaged memory

                IntPtr signature = ByteArray2IntPtr(sig);

                // Call the validation
                byte ret = DllCall_CI5xx_ValidateFW(hash, signature);

                // Release the unmanaged memory
                Marshal.FreeHGlobal(hash);
                Marshal.FreeHGlobal(signature);

                // Only a native return of 1 counts as valid; any other byte sets the resource
                // message and returns false.
                Error = ret == 1 ? null : Resources.SignatureValidationFailed;

                return ret == 1;
            }
            catch (System.Exception ex)
            {
                Error = ex.Message.ToString();
                return false;
            }
            
        }
    }
}
