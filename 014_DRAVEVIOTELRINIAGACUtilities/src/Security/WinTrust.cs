using System;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Security
{
    /// <summary>
    /// Checks the Authenticode signature of a file: its hash, and that its certificate chains to a
    /// trusted root. On Windows through WinVerifyTrust; under Mono through Mono's Authenticode reader,
    /// which checks against Mono's trust store.
    /// </summary>
    internal static class WinTrust
    {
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
            public uint StructSize = (uint)Marshal.SizeOf(typeof(WinTrustFileInfo));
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
            public uint StateAction = 0;
            public IntPtr StateData = IntPtr.Zero;
            public IntPtr URLReference = IntPtr.Zero;
            public uint ProvFlags = 0;
            public uint UIContext = 0;
        }

        [DllImport("wintrust.dll", ExactSpelling = true, SetLastError = false, CharSet = CharSet.Unicode)]
        private static extern WinVerifyTrustResult WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, WinTrustData pWVTData);

        internal static WinVerifyTrustResult VerifySignature(string filePath)
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                return VerifySignatureMono(filePath);
            }

            WinTrustFileInfo fileInfo = new WinTrustFileInfo { FilePath = Marshal.StringToCoTaskMemAuto(filePath) };
            IntPtr fileInfoPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(WinTrustFileInfo)));
            try
            {
                Marshal.StructureToPtr(fileInfo, fileInfoPtr, false);
                WinTrustData data = new WinTrustData { FileInfoPtr = fileInfoPtr };
                return WinVerifyTrust(new IntPtr(-1), WINTRUST_ACTION_GENERIC_VERIFY_V2, data);
            }
            finally
            {
                Marshal.FreeCoTaskMem(fileInfoPtr);
                Marshal.FreeCoTaskMem(fileInfo.FilePath);
            }
        }

        /// <summary>
        /// Mono.Security's AuthenticodeDeformatter: Reason 0 trusted, 1 no signature, 2 hash mismatch
        /// (file changed), other values an untrusted or invalid certificate.
        /// </summary>
        private static WinVerifyTrustResult VerifySignatureMono(string filePath)
        {
            Type deformatterType = Type.GetType("Mono.Security.Authenticode.AuthenticodeDeformatter, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756", true);
            object deformatter = Activator.CreateInstance(deformatterType, filePath);
            bool trusted = (bool)deformatterType.GetMethod("IsTrusted").Invoke(deformatter, null);
            int reason = (int)deformatterType.GetProperty("Reason").GetValue(deformatter, null);
            if (trusted && reason == 0)
                return WinVerifyTrustResult.Success;
            switch (reason)
            {
                case 1: return WinVerifyTrustResult.FileNotSigned;
                case 2: return WinVerifyTrustResult.SignatureOrFileCorrupt;
                default: return WinVerifyTrustResult.UntrustedRoot;
            }
        }
    }
}
