/*
 * Gathers diagnostics for one exception into a zip archive and either mails it through the Windows
 * Simple MAPI client or saves it where the user chooses. The constructor logs the exception and at
 * once writes two temporary text files: the chain of exception details, and a short environment
 * report. SetOptions may then replace the defaults (empty description, save mode, no extra log
 * files) before Process builds the archive from those two files plus the log files. A failed send
 * falls back to the save path, and Dispose deletes the two temporary files, so it should be called
 * only after Process has finished with them.
 */
namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;
    using System.IO;
    using DRAVEVIO.SolbeBex.Installer.Logging;
    using System.Text;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    using _3S.CoDeSys.PInvoke;
    using System.Reflection;
    using _3S.CoDeSys.Compression.Zip;


	/// <summary>
	/// Summary description for BugReport
	/// </summary>
    public class BugReport : IDisposable
	{
        /// <summary>
        /// String for support mail.
        /// </summary>
        private const string SupportMail = "support@vendor.example";

        /// <summary>
        /// Description.
        /// </summary>
        private string _stUserDescription = string.Empty;

        /// <summary>
        /// Exception file.
        /// </summary>
        private string _stExceptionFile;

        /// <summary>
        /// Version file.
        /// </summary>
        private string _stVersionsFile;

        /// <summary>
        /// Arry of CBP log file paths.
        /// </summary>
        private string[] _arCBPLogFiles = new string[0];

        /// <summary>
        /// Send mail(true) or save to file(false).
        /// </summary>
        private bool _bSend = false;

        /// <summary>
        /// Has CleanUp been called.
        /// </summary>
        private bool _bDisposed = false;

        /// <summary>
        /// Initializes a new instance of the BugReport class.
        /// </summary>
        /// <param name="ex">CBPException to report.</param>
        public BugReport(Exception ex)
        {
            // The null check comes before logging and file creation, so a null argument leaves no
            // temporary files behind.
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            // The declaring type's name is passed as the log source, so the critical entry is
            // tagged with this class rather than with the caller.
            Log.Summary.LogCritical(ex, MethodBase.GetCurrentMethod().DeclaringType.ToString());

            // Both files are written here rather than in Process, so the archive shows the
            // exception as it was when the report was created.
            this._stExceptionFile = BugReport.CreateExceptionFile(ex);
            this._stVersionsFile = BugReport.CreateEmptyVersionsFile();
        }

        /// <summary>
        /// Finaliser
        /// </summary>
        ~BugReport()
        {
            // The finaliser path also deletes the temporary files, so they are removed even when
            // Dispose is never called explicitly.
            this.Dispose(false);
        }

        /// <summary>
        /// Overridden from IDispose.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // Finalisation is suppressed only after the files are gone, so the cleanup never runs
            // a second time from the finaliser.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up.
        /// </summary>
        /// <param name="bDisposing">Disposing.</param>
        private void Dispose(bool bDisposing)
        {
            // The flag makes repeated calls harmless: the files are deleted on the first call and
            // later calls do nothing.
            if (!this._bDisposed)
            {
                // The existence checks let cleanup go on quietly when a file has already been
                // removed by someone else.
                if (File.Exists(this._stExceptionFile))
                {
                    File.Delete(this._stExceptionFile);
                }

                if (File.Exists(this._stVersionsFile))
                {
                    File.Delete(this._stVersionsFile);
                }

                this._bDisposed = true;
            }
        }

        /// <summary>
        /// Sets the user options.
        /// </summary>
        /// <param name="stUserDescription">User Description.</param>
        /// <param name="bSend">True to send, false to save.</param>
        /// <param name="arCBPLogFiles">Array of CBP log file paths.</param>
        public void SetOptions(string stUserDescription, bool bSend, string[] arCBPLogFiles)
        {
            // Only the description is checked here, because it becomes the mail body text; the
            // other two arguments are stored as given.
            if (stUserDescription == null)
            {
                throw new ArgumentNullException("stUserDescription");
            }

            this._stUserDescription = stUserDescription;
            this._bSend = bSend;
            // The array is kept by reference, so changes the caller makes to it before Process
            // show up in the archive.
            this._arCBPLogFiles = arCBPLogFiles;
        }

        /// <summary>
        /// Sends or saves the bug report.
        /// </summary>
        public void Process()
        {
            // A send failure is handled by switching to save mode and running Process again, so
            // the user can still keep the archive after the error message.
            if (this._bSend)
            {                
                try
                {
                    this.SendTo("DRAVEVIO Oy. - Technical Support", SupportMail);
                }
                catch (Exception e)
                {
                    // The message adds the support address to the error text, so the user can send
                    // the archive by hand after saving it.
                    MessageBox.Show(e.Message + Environment.NewLine + DRAVEVIO.SolbeBex.Installer.Utilities.Properties.Resources.MailAPIFailedToInit + Environment.NewLine + SupportMail, "Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Clearing the flag first means the recursive call takes the save branch, so
                    // this recursion is at most one level deep.
                    this._bSend = false;
                    this.Process();
                }
            }
            else
            {
                try
                {
                    // Save errors are only shown to the user and not rethrown, so Process itself
                    // does not throw once the save path is reached.
                    this.Save();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Save the file to a user selected destination.
        /// </summary>
        private void Save()
        {
            SaveFileDialog sfdSave = new SaveFileDialog();
            sfdSave.DefaultExt = ".zip";
            sfdSave.Filter = "Bugreport archives (*.zip)|*.zip|All files (*.*)|*.*";
            sfdSave.Title = "Save Bugreport";
            // If the dialog is cancelled, no archive is written and the report is simply dropped.
            if (sfdSave.ShowDialog() == DialogResult.OK)
            {
                this.CreateBugReportArchive(sfdSave.FileName);
            }
        }

        /// <summary>
        /// Sends the content as a local email.
        /// </summary>
        /// <param name="stName">Name of the primary recipient.</param>
        /// <param name="stAddress">Email address of the primary recipient.</param>
        private void SendTo(string stName, string stAddress)
        {
            // Create bugreport archive.
            string stArchiveName = this.CreateBugReportArchive(Path.ChangeExtension(Path.GetTempFileName(), ".zip"));

            // Every pointer starts at zero and the init flag starts false, so the finally block
            // frees and uninitialises only what was actually set up before a failure.
            bool bMapiInitialized = false;
            IntPtr phOriginatorPtr = IntPtr.Zero;
            IntPtr phRecipientsPtr = IntPtr.Zero;
            IntPtr phFilesPtr = IntPtr.Zero;
            IntPtr phMessagePtr = IntPtr.Zero;
            
            try
            {
                uint nResult = 0;
                // INIT SUBSYSTEM.
                MAPIINIT_0 MapiInit = new MAPIINIT_0();
                MapiInit.ulVersion = 0;
                MapiInit.ulFlags = 1;
                
                // The init structure only has to live for the duration of the MAPIInitialize call,
                // so it is freed straight after that call returns.
                IntPtr pMapiInitPtr = Marshal.AllocHGlobal(Marshal.SizeOf(MapiInit));
                Marshal.StructureToPtr(MapiInit, pMapiInitPtr, false);                
                nResult = Mapi32.MAPIInitialize(pMapiInitPtr);
                Marshal.FreeHGlobal(pMapiInitPtr);
                pMapiInitPtr = IntPtr.Zero;

                // A non-zero result throws before the flag is set, so the finally block does not
                // call MAPIUninitialize for a subsystem that never started.
                if (nResult != 0)
                {
                    throw new ApplicationException(string.Format("Could not initialize the MAPI subsystem. (Reason: {0})", nResult));
                }

                bMapiInitialized = true;

                // ORIGINATOR DETAILS.
                MapiRecipDesc phOriginator = new MapiRecipDesc();
                phOriginator.ulRecipClass = 0;                
                // Each descriptor is copied into its own unmanaged block because the message
                // structure refers to it by pointer rather than holding it inline.
                phOriginatorPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
                Marshal.StructureToPtr(phOriginator, phOriginatorPtr, false);

                // RECIPIENT.
                MapiRecipDesc phRecipients = new MapiRecipDesc();
                phRecipients.ulRecipClass = 1;
                phRecipients.lpszName = stName;
                // The address is sent with an SMTP prefix added to it, for example "SMTP:"
                // followed by the support address.
                phRecipients.lpszAddress = "SMTP:" + stAddress;
                phRecipientsPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
                Marshal.StructureToPtr(phRecipients, phRecipientsPtr, false);

                // FILE TO ATTACH.                    
                MapiFileDesc phFile = new MapiFileDesc();
                phFile.nPosition = 0xFFFFFFFF;
                phFile.lpszFileName = "BugReport.zip";
                // The temporary archive path is turned into its long form before it is handed to
                // the mail client as the attachment source; the attachment name the recipient sees
                // is fixed separately.
                phFile.lpszPathName = BugReport.GetLongPathName(stArchiveName);                
                phFilesPtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
                Marshal.StructureToPtr(phFile, phFilesPtr, false);                

                // MESSAGE.
                MapiMessage phMessage = new MapiMessage();
                phMessage.lpszSubject = "Drive Application Builder Bug Report";
                phMessage.lpszNoteText = this._stUserDescription;
                // The message holds only pointers to the originator, recipient and file blocks, so
                // those blocks must stay allocated until the send call returns, which is why they
                // are freed only in the finally block.
                phMessage.lpOriginator = phOriginatorPtr;
                // The counts must match the single recipient and single file structure pointed to
                // here, because the mail client reads that many entries from each pointer.
                phMessage.nRecipCount = 1;
                phMessage.lpRecips = phRecipientsPtr;
                phMessage.nFileCount = 1;
                phMessage.lpFiles = phFilesPtr;                
                phMessagePtr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiMessage)));
                Marshal.StructureToPtr(phMessage, phMessagePtr, false);

                // SEND A MAIL USING MAPI (logon UI and dialog).
                nResult = Mapi32.MAPISendMail(0, 0, phMessagePtr, 9, 0);

                // CHECK FOR ERRORS.
                if (nResult != 0 && nResult != 1)
                {
                    // A result of 1 is accepted as well as 0, so that outcome does not raise an
                    // error and the fallback to saving is not triggered.
                    throw new ApplicationException(string.Format("Could not send the mail using MAPI. (Reason: {0})", nResult));
                }
            }
            finally
            {
                // CLEAN UP THE UNMANAGED MEMORY.
                if (phFilesPtr != IntPtr.Zero)
                {
                    // DestroyStructure frees the unmanaged strings that StructureToPtr allocated
                    // inside the structure; FreeHGlobal then releases the block itself.
                    Marshal.DestroyStructure(phFilesPtr, typeof(MapiFileDesc));
                    Marshal.FreeHGlobal(phFilesPtr);
                }
                if (phRecipientsPtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(phRecipientsPtr, typeof(MapiRecipDesc));
                    Marshal.FreeHGlobal(phRecipientsPtr);
                }
                if (phOriginatorPtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(phOriginatorPtr, typeof(MapiRecipDesc));
                    Marshal.FreeHGlobal(phOriginatorPtr);
                }
                if (phMessagePtr != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(phMessagePtr, typeof(MapiMessage));
                    Marshal.FreeHGlobal(phMessagePtr);
                }

                // UNINITIALIZE MAPI.
                if (bMapiInitialized)
                {
                    Mapi32.MAPIUninitialize();
                }

                // DELETE TEMP FILE.
                if (File.Exists(stArchiveName))
                {
                    // The archive exists only to be attached, so it is deleted whether the send
                    // succeeded or threw.
                    File.Delete(stArchiveName);
                }
            }
        }

        /// <summary>
        /// Creates the bug report archive.
        /// </summary>
        /// <param name="stFileName">File name.</param>
        /// <returns>File name as given.</returns>
        private string CreateBugReportArchive(string stFileName)
        {
            // Log files are stored in the archive under their bare file names, so a file at
            // C:\logs\run.log becomes the entry run.log.
            string[] arNames = new string[this._arCBPLogFiles.Length];
            for (int i = 0; i < this._arCBPLogFiles.Length; i++)
            {
                arNames[i] = System.IO.Path.GetFileName(this._arCBPLogFiles[i]);
            }

            // The fixed files always come first under the names Exception.txt and Versions.txt,
            // followed by the log files in the order given; with two logs the archive gets four
            // entries.
            string[] arFiles = new string[] { this._stExceptionFile, this._stVersionsFile };
            string[] arFileNames = new string[] { "Exception.txt", "Versions.txt" };
            string[] arAllFiles = new string[arFiles.Length + this._arCBPLogFiles.Length];
            arFiles.CopyTo(arAllFiles, 0);
            this._arCBPLogFiles.CopyTo(arAllFiles, arFiles.Length);
            string[] arAllFileNames = new string[arFileNames.Length + arNames.Length];
            arFileNames.CopyTo(arAllFileNames, 0);
            arNames.CopyTo(arAllFileNames, arFileNames.Length);
            
            // The file and name arrays are built to the same length and order, so Zip pairs each
            // path with the name at the same index.
            BugReport.Zip(stFileName, arAllFiles, arAllFileNames);
            
            return stFileName;
        }

        /// <summary>
        /// Creates a zip.
        /// </summary>
        /// <param name="zipFile">Zip file to create.</param>
        /// <param name="files">Files added to zip.</param>
        /// <param name="names">Names of files added to zip.</param>
        private static void Zip(string zipFile, string[] files, string[] names)
        {
            // FileMode.Create replaces any existing file at the chosen path instead of failing.
            using (FileStream fileStream = new FileStream(zipFile, FileMode.Create))
            {
                using (ZipOutputStream zipStream = new ZipOutputStream(fileStream))
                {
                    zipStream.SetLevel(9);
                    try
                    {
                        // The index pairs each file with its entry name and is advanced even when
                        // a file fails, so later files keep their correct names.
                        int i = 0;

                        foreach (string filePath in files)
                        
                        {
                            // An exception for any one file is caught inside the loop, so the
                            // remaining files are still added to the archive.
                            try
                            {                                
                                FileInfo fileInfo = new FileInfo(filePath);

                                string entryName = fileInfo.FullName;
                                // When fewer names than files are given, the entry falls back to
                                // the file's own name without its folder.
                                if (names.Length > i)
                                {
                                    entryName = names[i];
                                }
                                else
                                {
                                    entryName = Path.GetFileName(entryName);
                                }

                                // Making ASCII name.
                                entryName = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(entryName));
                                // Characters that ASCII cannot represent come back from the round
                                // trip as '?', which is then turned into '_'; for example
                                // "Größe.log" becomes "Gr__e.log".
                                entryName = entryName.Replace('?', '_');

                                // Get entry.
                                ZipEntry zipEntry = new ZipEntry(entryName);
                                // The entry keeps the source file's last write time rather than
                                // the time the archive is made.
                                zipEntry.DateTime = fileInfo.LastWriteTime;

                                // Writing zipData.
                                zipStream.PutNextEntry(zipEntry);
                                byte[] zipData = ReadFile(fileInfo.FullName);
                                int nLength = zipData.Length;
                                zipStream.Write(zipData, 0, nLength);
                            }
                            catch (Exception)
                            {
                            }

                            i++;
                        }                        
                    }
                    finally
                    {
                        // Finishing and flushing sit in a finally block so the archive is
                        // completed even if an exception escapes the loop.
                        zipStream.Finish();
                        zipStream.Flush();
                    }
                }
            }
        }

        /// <summary>
        /// Reads the whole file.
        /// </summary>
        /// <param name="path">Path to read.</param>
        /// <returns>Array of bytes.</returns>
        private static byte[] ReadFile(string path)
        {
            return System.IO.File.ReadAllBytes(path);
        }

        /// <summary>
        /// Creates a new exception log file.
        /// </summary>
        /// <param name="ex">The exception to log.</param>
        /// <returns>Name of the exception log file.</returns>
        private static string CreateExceptionFile(Exception ex)
        {
            StreamWriter swWriter = null;
            try
            {
                // The product name comes from the entry assembly's title attribute and stays empty
                // when no title is declared.
                object[] myAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                string productName = string.Empty;
                if (myAttributes.Length >= 1)
                {
                    productName = ((AssemblyTitleAttribute)myAttributes[0]).Title;
                }

                string stPath = Path.GetTempFileName();                
                swWriter = File.CreateText(stPath);
                swWriter.WriteLine("--------------------------------------------------------------------------------");
                swWriter.WriteLine(" " + productName + " Exception File ");
                // ToLongDateString records only the date, not the time of day.
                swWriter.WriteLine(" Created at: {0} ", DateTime.Now.ToLongDateString());
                swWriter.WriteLine("--------------------------------------------------------------------------------");
                // The loop walks the InnerException chain from the outermost exception inward; an
                // exception wrapping one other produces two blocks, each followed by the dashed
                // separator.
                while (ex != null)
                {
                    swWriter.Write(BugReport.GetExceptionInfo(ex));
                    swWriter.WriteLine("- - - - - - - - - -");
                    ex = ex.InnerException;
                }

                // The writer is closed in the finally block before the path reaches the caller, so
                // the file is fully written when the archive reads it.
                return stPath;
            }
            finally
            {
                if (swWriter != null)
                {
                    swWriter.Close();
                }
            }
        }

        /// <summary>
        /// Gets the exception title and message information for a single exception.
        /// </summary>
        /// <param name="ex">Exception to get info for.</param>
        /// <returns>Title and message.</returns>
        private static string GetExceptionInfo(Exception ex)
        {
            string stTrace = string.Empty;
            // StackTrace is null for an exception that was never thrown, in which case the trace
            // section is left blank.
            if (ex.StackTrace != null)
            {
                stTrace = "   " + ex.StackTrace.Trim();
            }

            StringBuilder sbStackTrace = new StringBuilder();
            // The assembly-qualified type name records the assembly the exception type came from,
            // not just its short name.
            sbStackTrace.AppendFormat("Type:       {0}" + Environment.NewLine, ex.GetType().AssemblyQualifiedName);
            sbStackTrace.AppendFormat("Message:    {0}" + Environment.NewLine, ex.Message);
            sbStackTrace.AppendFormat("Source:     {0}" + Environment.NewLine, ex.Source);
            sbStackTrace.AppendFormat("Stack trace:" + Environment.NewLine + "{0}" + Environment.NewLine, stTrace);
            return sbStackTrace.ToString();
        }

        /// <summary>
        /// Creates a versions file for CBP.
        /// </summary>
        /// <returns>Versions file path.</returns>
        private static string CreateEmptyVersionsFile()
        {
            StreamWriter swWriter = null;
            try
            {
                // The same title lookup as the exception file is repeated so both headers name the
                // same product.
                object[] myAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
                string productName = string.Empty;
                if (myAttributes.Length >= 1)
                {
                    productName = ((AssemblyTitleAttribute)myAttributes[0]).Title;
                }

                string path = Path.GetTempFileName();
                swWriter = File.CreateText(path);
                swWriter.WriteLine("--------------------------------------------------------------------------------");
                swWriter.WriteLine(productName + " Versions File ");
                swWriter.WriteLine(" Created at: {0} ", DateTime.Now.ToLongDateString());
                swWriter.WriteLine("--------------------------------------------------------------------------------");
                // The startup profile is always written as unknown, because this file is produced
                // without any profile information.
                swWriter.WriteLine(BugReport.TabbedOutput("Startup profile:", "unknown, ComponentManager not available"));

                // Each line pairs a resource label with a runtime value, padded by TabbedOutput so
                // the values line up in one column.
                swWriter.WriteLine(BugReport.TabbedOutput(DRAVEVIO.SolbeBex.Installer.Utilities.Properties.Resources.Export_Txt_OSVersion, Environment.OSVersion.ToString()));
                swWriter.WriteLine(BugReport.TabbedOutput(DRAVEVIO.SolbeBex.Installer.Utilities.Properties.Resources.Export_Txt_DotNetVersion, Environment.Version.ToString()));
                swWriter.WriteLine("- - - - - - - - - -");
                return path;
            }
            finally
            {
                if (swWriter != null)
                {
                    swWriter.Close();
                }
            }
        }

        /// <summary>
        /// Gets a tabbed string.
        /// </summary>
        /// <param name="stLabel">Label, padded with dots.</param>
        /// <param name="stValue">Value written after the dots.</param>
        /// <returns>Tabbed string.</returns>
        private static string TabbedOutput(string stLabel, string stValue)
        {
            StringBuilder sbOutput = new StringBuilder();
            sbOutput.Append(stLabel);
            sbOutput.Append(' ');
            // Dots pad the label and its space up to 40 characters; "OS:" plus a space is 4
            // characters, so 36 dots follow, and a label of 39 or more characters gets none.
            while (sbOutput.Length < 40)
            {
                sbOutput.Append('.');
            }

            // The value always starts after one more space, so padded values begin at column 42
            // unless the label overflows.
            sbOutput.Append(' ');
            sbOutput.Append(stValue);
            return sbOutput.ToString();
        }

        /// <summary>
        /// Expands a path to its long form using a 1024-character buffer; the native return value
        /// is not checked, so whatever text the buffer holds afterwards is returned.
        /// </summary>
        private static string GetLongPathName(string stShortPath)
        {
            StringBuilder sbPath = new StringBuilder(1024);
            _3S.CoDeSys.PInvoke.Kernel32.GetLongPathName(stShortPath, sbPath, (uint)sbPath.Capacity);
            return sbPath.ToString();
        }
    }
}
