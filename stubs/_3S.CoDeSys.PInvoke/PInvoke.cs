// Stand-in for the vendor's P/Invoke library (namespace _3S.CoDeSys.PInvoke): only the members its
// callers use. Simple MAPI (MAPIInitialize, MAPISendMail, MAPIUninitialize) takes the same marshalled
// structures as mapi32.dll and hands the message to the MAPIEx stand-in, which writes it as an .eml
// file into its outbox folder. GetLongPathName gives the full path through System.IO.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using MAPIEx;

namespace _3S.CoDeSys.PInvoke
{
    /// <summary>MAPIINIT_0: version and flags passed to MAPIInitialize.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MAPIINIT_0
    {
        public uint ulVersion;
        public uint ulFlags;
    }

    /// <summary>Simple MAPI recipient (class 0 originator, 1 to, 2 cc, 3 bcc).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class MapiRecipDesc
    {
        public uint ulReserved;
        public uint ulRecipClass;
        public string lpszName;
        public string lpszAddress;
        public uint ulEIDSize;
        public IntPtr lpEntryID;
    }

    /// <summary>Simple MAPI attachment.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class MapiFileDesc
    {
        public uint ulReserved;
        public uint flFlags;
        public uint nPosition;
        public string lpszPathName;
        public string lpszFileName;
        public IntPtr lpFileType;
    }

    /// <summary>Simple MAPI message.</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public class MapiMessage
    {
        public uint ulReserved;
        public string lpszSubject;
        public string lpszNoteText;
        public string lpszMessageType;
        public string lpszDateReceived;
        public string lpszConversationID;
        public uint flFlags;
        public IntPtr lpOriginator;
        public uint nRecipCount;
        public IntPtr lpRecips;
        public uint nFileCount;
        public IntPtr lpFiles;
    }

    /// <summary>Simple MAPI calls. Results: 0 success, 1 user abort, 2 failure, 11 attachment not found, 15 unknown recipient.</summary>
    public static class Mapi32
    {
        private const uint SUCCESS_SUCCESS = 0;
        private const uint MAPI_E_FAILURE = 2;
        private const uint MAPI_E_ATTACHMENT_NOT_FOUND = 11;
        private const uint MAPI_E_UNKNOWN_RECIPIENT = 15;

        private static bool _initialized;

        public static uint MAPIInitialize(IntPtr lpMapiInit)
        {
            _initialized = NetMAPI.Init();
            return _initialized ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
        }

        public static void MAPIUninitialize()
        {
            _initialized = false;
        }

        /// <summary>Reads the marshalled message and writes it to the outbox; the attachments are read during the call.</summary>
        public static uint MAPISendMail(uint lhSession, uint ulUIParam, IntPtr lpMessage, uint flFlags, uint ulReserved)
        {
            if (!_initialized || lpMessage == IntPtr.Zero)
            {
                return MAPI_E_FAILURE;
            }

            MapiMessage message = (MapiMessage)Marshal.PtrToStructure(lpMessage, typeof(MapiMessage));
            NetMAPI mapi = new NetMAPI();
            if (!mapi.Login() || !mapi.OpenMessageStore() || !mapi.OpenOutbox())
            {
                return MAPI_E_FAILURE;
            }

            try
            {
                using (MAPIMessage msg = new MAPIMessage())
                {
                    if (!msg.Create(mapi))
                    {
                        return MAPI_E_FAILURE;
                    }

                    msg.SetSubject(message.lpszSubject);
                    msg.SetBody(message.lpszNoteText);
                    int recipSize = Marshal.SizeOf(typeof(MapiRecipDesc));
                    for (int i = 0; i < message.nRecipCount; i++)
                    {
                        MapiRecipDesc recip = (MapiRecipDesc)Marshal.PtrToStructure(new IntPtr(message.lpRecips.ToInt64() + i * recipSize), typeof(MapiRecipDesc));
                        if (!msg.AddRecipient(string.IsNullOrEmpty(recip.lpszAddress) ? recip.lpszName : recip.lpszAddress))
                        {
                            return MAPI_E_UNKNOWN_RECIPIENT;
                        }
                    }

                    int fileSize = Marshal.SizeOf(typeof(MapiFileDesc));
                    for (int i = 0; i < message.nFileCount; i++)
                    {
                        MapiFileDesc file = (MapiFileDesc)Marshal.PtrToStructure(new IntPtr(message.lpFiles.ToInt64() + i * fileSize), typeof(MapiFileDesc));
                        if (!msg.AddAttachment(file.lpszPathName, file.lpszFileName))
                        {
                            return MAPI_E_ATTACHMENT_NOT_FOUND;
                        }
                    }

                    return msg.Send() ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
                }
            }
            finally
            {
                mapi.Logout();
            }
        }
    }

    /// <summary>Kernel32 calls.</summary>
    public static class Kernel32
    {
        /// <summary>Writes the full path of a file into the buffer; returns its length, 0 on failure, or the needed size when the buffer is too small.</summary>
        public static uint GetLongPathName(string lpszShortPath, StringBuilder lpszLongPath, uint cchBuffer)
        {
            string longPath;
            try
            {
                longPath = Path.GetFullPath(lpszShortPath);
                if (!File.Exists(longPath) && !Directory.Exists(longPath))
                {
                    return 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }

            if (longPath.Length + 1 > cchBuffer)
            {
                return (uint)longPath.Length + 1;
            }

            lpszLongPath.Length = 0;
            lpszLongPath.Append(longPath);
            return (uint)longPath.Length;
        }
    }
}
