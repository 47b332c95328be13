// Stand-in for the MAPIEx mail library (NetMAPI, MAPIMessage): only the members its callers use.
// There is no mail client here: "sending" writes the message as an RFC 822 .eml file (MIME, with the
// attachments in base64) into the outbox folder, taken from the MAPIEX_OUTBOX environment variable,
// else <local application data>/MAPIEx/Outbox.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace MAPIEx
{
    /// <summary>A mail session: Init, Login, OpenMessageStore, OpenOutbox, Logout.</summary>
    public class NetMAPI
    {
        private static bool _initialized;

        /// <summary>Prepares the outbox folder; false when it cannot be created.</summary>
        public static bool Init()
        {
            try
            {
                Directory.CreateDirectory(OutboxFolder);
                _initialized = true;
            }
            catch (Exception)
            {
                _initialized = false;
            }

            return _initialized;
        }

        /// <summary>Folder the messages are written to.</summary>
        public static string OutboxFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("MAPIEX_OUTBOX");
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.Combine("MAPIEx", "Outbox"));
                }

                return folder;
            }
        }

        internal bool LoggedIn { get; private set; }

        internal bool OutboxOpen { get; private set; }

        public bool Login()
        {
            LoggedIn = _initialized;
            return LoggedIn;
        }

        /// <summary>The message store is the outbox folder's parent; it must exist.</summary>
        public bool OpenMessageStore()
        {
            return LoggedIn && Directory.Exists(Path.GetDirectoryName(OutboxFolder));
        }

        public bool OpenOutbox()
        {
            OutboxOpen = LoggedIn && Directory.Exists(OutboxFolder);
            return OutboxOpen;
        }

        public void Logout()
        {
            OutboxOpen = false;
            LoggedIn = false;
        }
    }

    /// <summary>A message built in the outbox and written there as an .eml file by Send.</summary>
    public class MAPIMessage : IDisposable
    {
        private NetMAPI _mapi;
        private string _subject = string.Empty;
        private string _body = string.Empty;
        private readonly List<string> _recipients = new List<string>();
        private readonly List<KeyValuePair<string, string>> _attachments = new List<KeyValuePair<string, string>>();

        /// <summary>Creates the message in the open outbox of the session.</summary>
        public bool Create(NetMAPI mapi)
        {
            if (mapi == null || !mapi.OutboxOpen)
            {
                return false;
            }

            _mapi = mapi;
            return true;
        }

        public void SetSubject(string subject)
        {
            _subject = subject ?? string.Empty;
        }

        public void SetBody(string body)
        {
            _body = body ?? string.Empty;
        }

        /// <summary>Adds a recipient address; an "SMTP:" prefix is dropped.</summary>
        public bool AddRecipient(string address)
        {
            if (string.IsNullOrEmpty(address))
            {
                return false;
            }

            if (address.StartsWith("SMTP:", StringComparison.OrdinalIgnoreCase))
            {
                address = address.Substring(5);
            }

            _recipients.Add(address);
            return true;
        }

        /// <summary>Attaches a file under its own name.</summary>
        public bool AddAttachment(string path)
        {
            return AddAttachment(path, Path.GetFileName(path));
        }

        /// <summary>Attaches a file under the given name; the file must exist.</summary>
        public bool AddAttachment(string path, string name)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }

            _attachments.Add(new KeyValuePair<string, string>(path, string.IsNullOrEmpty(name) ? Path.GetFileName(path) : name));
            return true;
        }

        /// <summary>Writes the message into the outbox; false without a session, a recipient or on a write error.</summary>
        public bool Send()
        {
            if (_mapi == null || !_mapi.OutboxOpen || _recipients.Count == 0)
            {
                return false;
            }

            try
            {
                string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
                StringBuilder mail = new StringBuilder();
                mail.Append("To: ").Append(string.Join(", ", _recipients.ToArray())).Append("\r\n");
                mail.Append("Subject: ").Append(EncodeHeader(_subject)).Append("\r\n");
                mail.Append("Date: ").Append(DateTime.Now.ToString("r")).Append("\r\n");
                mail.Append("MIME-Version: 1.0\r\n");
                mail.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");
                mail.Append("--").Append(boundary).Append("\r\n");
                mail.Append("Content-Type: text/plain; charset=utf-8\r\n");
                mail.Append("Content-Transfer-Encoding: base64\r\n\r\n");
                mail.Append(Base64Lines(Encoding.UTF8.GetBytes(_body)));
                foreach (KeyValuePair<string, string> attachment in _attachments)
                {
                    mail.Append("--").Append(boundary).Append("\r\n");
                    mail.Append("Content-Type: application/octet-stream; name=\"").Append(attachment.Value).Append("\"\r\n");
                    mail.Append("Content-Transfer-Encoding: base64\r\n");
                    mail.Append("Content-Disposition: attachment; filename=\"").Append(attachment.Value).Append("\"\r\n\r\n");
                    mail.Append(Base64Lines(File.ReadAllBytes(attachment.Key)));
                }

                mail.Append("--").Append(boundary).Append("--\r\n");
                string file = Path.Combine(NetMAPI.OutboxFolder, DateTime.Now.ToString("yyyyMMdd_HHmmss_") + Guid.NewGuid().ToString("N").Substring(0, 8) + ".eml");
                File.WriteAllText(file, mail.ToString(), Encoding.ASCII);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Dispose()
        {
            _mapi = null;
        }

        private static string EncodeHeader(string text)
        {
            foreach (char c in text)
            {
                if (c > 127)
                {
                    return "=?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(text)) + "?=";
                }
            }

            return text;
        }

        private static string Base64Lines(byte[] data)
        {
            string base64 = Convert.ToBase64String(data);
            StringBuilder lines = new StringBuilder();
            for (int i = 0; i < base64.Length; i += 76)
            {
                lines.Append(base64, i, Math.Min(76, base64.Length - i)).Append("\r\n");
            }

            return lines.ToString();
        }
    }
}
