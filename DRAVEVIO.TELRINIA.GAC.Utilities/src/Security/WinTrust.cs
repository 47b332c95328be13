/*
 * Verifies a file's Authenticode signature by copying its path and a file-info record into
 * unmanaged memory, pointing a WinTrustData record at them, and calling WinVerifyTrust. The raw
 * result code goes back to the caller, and both unmanaged allocations are released once the call
 * returns.
 */
using System;
using System.Runtime.InteropServices;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    /// <summary>
    /// Checks the Authenticode signature of a file: its hash, and that its certificate chains to a
    /// trusted root, through WinVerifyTrust.
    /// </summary>
    internal static class WinTrust
    {
        /// <summary>
        /// These are the HRESULTs WinVerifyTrust returns, read as unsigned values; a code not named
        /// here still comes through as its raw number.
        /// </summary>
        internal enum WinVerifyTrustResult : uint
        {
            Success = 0,
            ProviderUnknown = 0x800b0001,
            ActionUnknown = 0x800b0002,
            SubjectFormUnknown = 0x800b0003,
            SubjectNotTrusted = 0x800b0004,
            FileNotSigned = 0x800b0100,
            UntrustedRoot = 0x800b0109,
            SubjectExplicitlyDistrusted = 0x800b0111,
            SignatureOrFileCorrupt = 0x80096010,
        }

        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private class WinTrustFileInfo
        {
            /// <summary>
            /// The size is taken from the marshalled layout when the object is created, so it
            /// matches what the native call reads.
            /// </summary>
            public uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
            /// <summary>
            /// This is kept as a raw pointer so VerifySignature allocates and frees the string
            /// itself; hFile stays zero, so the file is found by its path.
            /// </summary>
            public IntPtr FilePath;
            public IntPtr hFile = IntPtr.Zero;
            public IntPtr pgKnownSubject = IntPtr.Zero;
        }

        [StructLayout(LayoutKind.Sequential)]
        private class WinTrustData
        {
            public uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustData));
            public IntPtr PolicyCallbackData = IntPtr.Zero;
            public IntPtr SIPClientData = IntPtr.Zero;
            public uint UIChoice = 2;              // WTD_UI_NONE
            public uint RevocationChecks = 0;      // WTD_REVOKE_NONE
            public uint UnionChoice = 1;           // WTD_CHOICE_FILE
            public IntPtr FileInfoPtr;
            /// <summary>
            /// A StateAction of zero keeps no state between calls, so no second call is made to
            /// release it.
            /// </summary>
            public uint StateAction = 0;
            public IntPtr StateData = IntPtr.Zero;
            public IntPtr URLReference = IntPtr.Zero;
            public uint ProvFlags = 0;
            public uint UIContext = 0;
        }

        [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern WinVerifyTrustResult WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, WinTrustData pWVTData);

        /// <summary>
        /// Returns the native result as is and never throws on an unsigned or untrusted file.
        /// </summary>
        internal static WinVerifyTrustResult VerifySignature(string filePath)
        {
            WinTrustFileInfo fileInfo = new WinTrustFileInfo { FilePath = Marshal.StringToCoTaskMemAuto(filePath) };
            IntPtr fileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            try
            {
                // The block is freshly allocated and holds nothing to release, hence false.
                Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
                WinTrustData data = new WinTrustData { FileInfoPtr = fileInfoPtr };
                // WinTrustData is a class, so it is passed to the native call as a pointer to its
                // marshalled copy.
                return WinVerifyTrust(new IntPtr(-1), WINTRUST_ACTION_GENERIC_VERIFY_V2, data);
            }
            finally
            {
                Marshal.FreeCoTaskMem(fileInfoPtr);
                Marshal.FreeCoTaskMem(fileInfo.FilePath);
            }
        }
    }
}
