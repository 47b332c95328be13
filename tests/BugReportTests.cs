/*
 * Checks that both mail paths produce a mail with the right text and attachment. The constructor
 * points MAPIEX_OUTBOX at an "Outbox" folder inside a fresh temporary folder. Each test then sends
 * one report and reads back the single .eml file found there. xUnit builds a new instance for each
 * test, so every test gets its own outbox. Dispose clears the variable and deletes the folder.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// Mailed reports (026): the crash dialog's bug report (BugReport, through Simple MAPI) and the
    /// finish pages' failure report (Utility.OpenMailClientandAttachFiles, through MAPIEx). The mail
    /// stand-ins write each mail as an .eml file into the folder named by MAPIEX_OUTBOX.
    /// </summary>
    public class BugReportTests : IDisposable
    {
        /// <summary>
        /// A random name under the temp path, so each instance works in its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string outbox;

        public BugReportTests()
        {
            // Only the path is set here; the outbox itself is not created, so the mail code must
            // create it before TheMail can list it.
            outbox = Path.Combine(folder, "Outbox");
            Directory.CreateDirectory(folder);
            // Environment variables are process-wide, so the mail code in this process sees this
            // value until Dispose clears it.
            Environment.SetEnvironmentVariable("MAPIEX_OUTBOX", outbox);
        }

        public void Dispose()
        {
            // The variable is cleared before the folder is removed, so no later send in this
            // process targets a deleted folder.
            Environment.SetEnvironmentVariable("MAPIEX_OUTBOX", null);
            Directory.Delete(folder, true);
        }

        private string TheMail()
        {
            // Assert.Single fails on zero or on two or more .eml files, so each test must produce
            // exactly one mail.
            return File.ReadAllText(Assert.Single(Directory.GetFiles(outbox, "*.eml")));
        }

        [Fact]
        public void TheCrashReportIsMailedWithItsArchive()
        {
            string log = Path.Combine(folder, "Setup.log");
            File.WriteAllText(log, "log");
            using (BugReport report = new BugReport(new InvalidOperationException("crash")))
            {
                report.SetOptions("What I did", true, new[] { log });
                // A failed send shows a message box; the thread keeps the test from waiting on it.
                Thread thread = new Thread(report.Process) { IsBackground = true };
                // The apartment must be set before Start; SetApartmentState throws once the thread
                // is running.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // Join returns false if Process is still running after 60 seconds; because the
                // thread is a background thread, it cannot keep the test process alive.
                Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "The report was not sent.");
            }

            string mail = TheMail();
            // The typed text is checked as Base64 of its UTF-8 bytes, which is the form it takes
            // in the mail body.
            Assert.Contains(Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("What I did")), mail);
            // Element [1] is everything after the attachment's filename header and the blank line
            // that ends the headers, so it starts with the Base64 body.
            string attached = mail.Split(new[] { "filename=\"BugReport.zip\"\r\n\r\n" }, StringSplitOptions.None)[1];
            // The Base64 body runs up to the next MIME boundary line, which starts with "--". Only
            // that part is decoded and opened as a zip.
            using (var zip = new ZipArchive(new MemoryStream(Convert.FromBase64String(attached.Substring(0, attached.IndexOf("--"))))))
            using (var entry = new StreamReader(zip.GetEntry("Setup.log").Open()))
            {
                // The archive holds the log under its bare file name, with its original content.
                Assert.Equal("log", entry.ReadToEnd());
            }
        }

        [Fact]
        public void TheFailureReportIsMailedWithItsAttachment()
        {
            string report = Path.Combine(folder, "InstallerLogs.zip");
            File.WriteAllText(report, "logs");

            // This call returns a status instead of throwing, so success is checked through the
            // enum value.
            Assert.Equal(MailStatusEnum.MailStatusMessage.Success, Utility.OpenMailClientandAttachFiles("support@vendor.example", report));

            string mail = TheMail();
            Assert.Contains("To: support@vendor.example", mail);
            Assert.Contains("filename=\"InstallerLogs.zip\"", mail);
            // The 4-byte file encodes to 8 Base64 characters, short enough to appear unbroken in
            // the mail.
            Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(report)), mail);
        }
    }
}
