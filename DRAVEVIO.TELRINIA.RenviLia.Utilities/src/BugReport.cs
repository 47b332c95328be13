using System;
using System.IO;
using System.Reflection;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using Microsoft.Win32;

using _3S.CoDeSys.PInvoke;
using DRAVEVIO.TELRINIA.RenviLia.Utilities.Properties;

using _3S.CoDeSys;
using _3S.CoDeSys.Compression;
using _3S.CoDeSys.Compression.Zip;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
	/// <summary>
	/// Base class for exceptions
	/// </summary>
	[Serializable]
	public class BaseException : Exception
	{
		#region Constructors
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public BaseException() {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public BaseException(string message) : base (message) {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public BaseException(string message, Exception innerException) : base (message, innerException) {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		protected BaseException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) : base (info, context) {}
		#endregion Constructors
	}

	/// <summary>
	/// Thrown if an error regarding the integrity of the installer occurs.
	/// </summary>
	[Serializable]
	public class IntegrityException: BaseException
	{
		#region Constructors
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public IntegrityException() {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public IntegrityException(string message) : base (message) {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public IntegrityException(string message, Exception innerException) : base (message, innerException) {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		protected IntegrityException(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) : base (info, context) {}
		#endregion Constructors
	}
	
	/// <summary>
	/// Thrown if an error regarding the integrity of the installer occurs.
	/// </summary>
	[Serializable]
	public class IntegrityException2: BaseException
	{
		#region Constructors
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public IntegrityException2() {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public IntegrityException2(string message) : base (message) {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		public IntegrityException2(string message, Exception innerException) : base (message, innerException) {}
		/// <summary>
		/// <see cref="Exception"/>
		/// </summary>
		protected IntegrityException2(System.Runtime.Serialization.SerializationInfo info,System.Runtime.Serialization.StreamingContext context) : base (info, context) {}
		#endregion Constructors
	}

	/// <summary>
	/// This class simplifies the task of sending bug report mails, either by saving the
	/// bug report archive to disk or by sending it as an e-mail with MAPI.
	/// </summary>
	public class BugReport : IDisposable
	{
		#region Private Fields
		/// <summary>
		/// The exception file and the versions file are stored here.
		/// Subsequently, both these files are copied into the bug report archive.
		/// </summary>
		private string _stExceptionFile;
		private string _stVersionsFile;
		private string _stUserDescription = string.Empty;
		private string[] _arCBPLogFiles = new string[] {};
		private const string SupportMail = "product.support@vendor.example";
		private bool _bSend;
		private bool _bDisposed;
		#endregion Private Fields

		#region Constructors
		/// <summary>
		/// Constructor <see cref="BugReport"/>, stores the files containing
		/// the exceptions data and the component version information to disk.
		/// </summary>
		public BugReport(Exception ex)
		{
			if (ex == null)
				throw new ArgumentNullException("ex");

			// Logging happens first so the exception is recorded even if writing the temporary
			// files below throws.
			Log.Summary.LogCritical(ex, System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.ToString(), System.Array.Empty<object>());

			this._stExceptionFile = BugReport.CreateExceptionFile(ex);
			this._stVersionsFile = BugReport.CreateEmptyVersionsFile();
		}
		#endregion Constructors
		#region Destructors
		/// <summary>
		/// Destructor <see cref="BugReport"/>, calls Dispose(false).
		/// </summary>
		~BugReport()
		{
			// Runs the same file deletion as Dispose(), so the temporary files are removed even
			// when Dispose() is never called. If the constructor threw, the paths are null;
			// File.Exists(null) returns false, so nothing is deleted.
			this.Dispose(false);
		}
		#endregion Destructors


		#region Public Methods, IDisposable
		/// <summary>
		/// Calls Dispose(true) as well as GC.SuppressFinalize(this)
		/// to finalize the file deletions.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion Public Methods, IDisposable

		#region Private Methods, IDisposable
		/// <summary>
		/// If called by Dispose(), the exception file and the versions file are deleted.
		/// </summary>
		private void Dispose(bool bDisposing)
		{
			// bDisposing is not consulted. Both the finalizer and Dispose() delete the files, and
			// this flag makes the second call a no-op.
			if (!this._bDisposed)
			{
				if (File.Exists(this._stExceptionFile)) File.Delete(this._stExceptionFile);
				if (File.Exists(this._stVersionsFile)) File.Delete(this._stVersionsFile);

				this._bDisposed = true;
			}
		}
		#endregion Private Methods, IDisposable

		#region Public Methods
		/// <summary>
		/// Sets the options of the bug report, the user description which may
		/// be attached to the mail, whether to send the e-mail with MAPI or
		/// to simply save the bug report archive (bSend), and the names
		/// of files which should also be included in the archive (for example
		/// a CBP log file).
		/// </summary>
		public void SetOptions(string stUserDescription, bool bSend, string[] arCBPLogFiles)
		{
			// An empty description is accepted and becomes the message body.
			if (stUserDescription == null) throw new ArgumentNullException("stUserDescription");
			this._stUserDescription = stUserDescription;
			this._bSend = bSend;
			// Entries are paths to extra files. Files that cannot be read are left out of the
			// archive when it is built.
			this._arCBPLogFiles = arCBPLogFiles;
		}

		/// <summary>
		/// Processes the bug report by sending it or by saving it.
		/// </summary>
		public void Process()
		{
			if (this._bSend)
			{
				try
				{
					this.SendTo("DRAVEVIO AG - Technical Support", SupportMail);
				}
				catch (Exception ex)
				{
					MessageBox.Show(
						ex.Message + Environment.NewLine + Resources.MailAPIFailedToInit +
						Environment.NewLine + SupportMail, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
					// Clearing _bSend makes the recursive call take the Save branch, so a failed
					// mail falls back to saving exactly once and cannot recurse further.
					this._bSend = false;
					Process();
				}
			}
			else
			{
				try
				{
					this.Save();
				}
				catch(Exception ex)
				{
					// A failed save is only reported to the user; there is no further fallback.
					MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}
		#endregion Public Methods

		#region Private Methods
		/// <summary>
		/// Creates the bug report archive and saves it to disk, after
		/// asking the user for the file name.
		/// </summary>
		private void Save()
		{
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.DefaultExt = ".zip";
			saveDialog.Filter = "Bugreport archives (*.zip)|*.zip|All files (*.*)|*.*";
			saveDialog.Title = "Save Bugreport";
			// If the dialog is cancelled, no archive is written and no message is shown.
			if (saveDialog.ShowDialog() == DialogResult.OK)
			{
				CreateBugReportArchive(saveDialog.FileName);
			}
		}

		/// <summary>
		/// Creates the bug report archive and sends it as an e-mail attachment.
		/// This method uses MAPI.
		/// </summary>
		private void SendTo(string stName, string stAddress)
		{
			// Create the bug report archive in a temporary file
			string stTempFileName = CreateBugReportArchive(Path.ChangeExtension(Path.GetTempFileName(), ".zip"));

			bool bMAPIInitialized = false;
			IntPtr pOriginator = IntPtr.Zero;
			IntPtr pRecipient = IntPtr.Zero;
			IntPtr pAttachment = IntPtr.Zero;
			IntPtr pMessage = IntPtr.Zero;

			try
			{
				// Initialize MAPI
				uint result = 0;
				MAPIINIT_0 lpMapInit = new MAPIINIT_0();
				lpMapInit.ulVersion = 0;
                lpMapInit.ulFlags = 1;
				IntPtr initbuff = Marshal.AllocHGlobal(Marshal.SizeOf(lpMapInit));
				Marshal.StructureToPtr(lpMapInit, initbuff, false);
				result = Mapi32.MAPIInitialize(initbuff);
				// The init structure is needed only for the duration of the call, so it is freed
				// at once.
				Marshal.FreeHGlobal(initbuff);
				initbuff = IntPtr.Zero;
				if (result != 0)
					throw new ApplicationException("Could not initialize the MAPI subsystem. (Reason: " + result.ToString() + ")");
				// This is set only after a successful MAPIInitialize, so MAPIUninitialize is
				// called only when initialization succeeded.
				bMAPIInitialized = true;
                
				// Initialize the originator
				MapiRecipDesc originator = new MapiRecipDesc();
				originator.ulRecipClass = Mapi32.MAPI_ORIG;  // This field is ignored

				pOriginator = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
				Marshal.StructureToPtr(originator, pOriginator, false);

				// Initialize the recipient
				MapiRecipDesc recipient = new MapiRecipDesc();

				recipient.ulRecipClass = Mapi32.MAPI_TO;
				recipient.lpszName = stName;
				// In Simple MAPI, the "SMTP:" prefix tells the mail client to use the string as an
				// SMTP address instead of resolving it as a display name.
				recipient.lpszAddress = "SMTP:" + stAddress;

				pRecipient = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
				Marshal.StructureToPtr(recipient, pRecipient, false);

				// Initialize the attachment
				MapiFileDesc attachment = new MapiFileDesc();

				attachment.nPosition = 0xFFFFFFFF;  // Any position
				attachment.lpszFileName = "BugReport.zip";  // Only used for display
				// This must run after the archive has been created, because the path has to exist
				// to be expanded. The mail client then receives the full long path rather than an
				// 8.3 short form.
				attachment.lpszPathName = GetLongPathName(stTempFileName);

				pAttachment = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
				Marshal.StructureToPtr(attachment, pAttachment, false);

				// Initialize the message
				MapiMessage message = new MapiMessage();
				message.lpszSubject = "Automation Builder Bug Report";
				message.lpszNoteText = this._stUserDescription;
				message.lpOriginator = pOriginator;
				// The counts must match the number of structures behind lpRecips and lpFiles,
				// which here is one each.
				message.nRecipCount = 1;
				message.lpRecips = pRecipient;
				message.nFileCount = 1;
				message.lpFiles = pAttachment;

				pMessage = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiMessage)));
				Marshal.StructureToPtr(message, pMessage, false);

				// Send the message
				result = Mapi32.MAPISendMail(0, 0, pMessage, Mapi32.MAPI_LOGON_UI | Mapi32.MAPI_DIALOG, 0);

				// A user abort is not an error, so cancelling the compose dialog does not trigger
				// the Save fallback.
				if (result != Mapi32.SUCCESS_SUCCESS && result != Mapi32.MAPI_E_USER_ABORT)
				{
					throw new ApplicationException("Could not send the mail using MAPI. (Reason: " + result.ToString() + ")");
				}
			}
			finally
			{
				// DestroyStructure frees the unmanaged string copies that StructureToPtr made for
				// the string fields, and FreeHGlobal then frees the block itself. Both are needed
				// for each pointer.
				if (pAttachment != IntPtr.Zero)
				{
					Marshal.DestroyStructure(pAttachment, typeof(MapiFileDesc));
					Marshal.FreeHGlobal(pAttachment);
				}

				if (pRecipient != IntPtr.Zero)
				{
					Marshal.DestroyStructure(pRecipient, typeof(MapiRecipDesc));
					Marshal.FreeHGlobal(pRecipient);
				}

				if (pOriginator != IntPtr.Zero)
				{
					Marshal.DestroyStructure(pOriginator, typeof(MapiRecipDesc));
					Marshal.FreeHGlobal(pOriginator);
				}
				// Destroying the message frees only its own strings. The originator, recipient and
				// attachment blocks it points to are released separately above.
				if (pMessage != IntPtr.Zero)
				{
					Marshal.DestroyStructure(pMessage, typeof(MapiMessage));
					Marshal.FreeHGlobal(pMessage);
				}

				if (bMAPIInitialized) Mapi32.MAPIUninitialize();

				// The temporary archive is deleted only after MAPISendMail has returned, because
				// the mail client reads the attachment during the call.
				if (File.Exists(stTempFileName)) File.Delete(stTempFileName);
			}
		}

		/// <summary>
		/// Creates the bug report archive at the given location.
		/// The returned string is equal the given string.
		/// </summary>
		private string CreateBugReportArchive(string stFileName)
		{
			string[] arShortCBPLogFiles = new string[_arCBPLogFiles.Length];
			for (int i = 0; i < _arCBPLogFiles.Length; i++)
			{
				arShortCBPLogFiles[i] = Path.GetFileName(_arCBPLogFiles[i]);
			}

			string[] arBugAndVersionInfoFiles = new string[] { this._stExceptionFile, this._stVersionsFile };
			// These are fixed entry names because the temporary files have generated .tmp names.
			// Their order must match arBugAndVersionInfoFiles.
			string[] arBugAndVersionInfoShortNames = new string[] { "Exception.txt", "Versions.txt" };

			// The long-name and short-name arrays are parallel: index i in one names the archive
			// entry for index i in the other. If two log files share a file name, they produce two
			// entries with the same name.
			string[] arBugReportLongNames = new string[arBugAndVersionInfoFiles.Length + _arCBPLogFiles.Length];
			arBugAndVersionInfoFiles.CopyTo(arBugReportLongNames, 0);
			_arCBPLogFiles.CopyTo(arBugReportLongNames, arBugAndVersionInfoFiles.Length);

			string[] arBugReportShortNames = new string[arBugAndVersionInfoShortNames.Length + arShortCBPLogFiles.Length];
			arBugAndVersionInfoShortNames.CopyTo(arBugReportShortNames, 0);
			arShortCBPLogFiles.CopyTo(arBugReportShortNames, arBugAndVersionInfoShortNames.Length);

			// An existing file at stFileName is overwritten because Zip opens it with
			// FileMode.Create.
			Zip(stFileName, arBugReportLongNames, arBugReportShortNames);

			return stFileName;
		}

		/// <summary>
		/// Creates a ZIP archive.
		/// </summary>
		private static void Zip(string zipFile, string[] files, string[] names)
		{
			using (FileStream fileStream = new FileStream(zipFile, FileMode.Create))
			{
				using (ZipOutputStream zipStream = new ZipOutputStream(fileStream))
				{
					// 9 is the highest compression level.
					zipStream.SetLevel(9);
					try
					{
						int i = 0;
						foreach (string fileName in files)
						{
							try
							{
								FileInfo fileInfo = new FileInfo(fileName);

								string fullfileName = fileInfo.FullName;
								string entryName;
								// If names is shorter than files, the remaining entries take the
								// file's own name.
								if (names.Length > i)
								{
									entryName = names[i];
								}
								else
								{
									entryName = Path.GetFileName(fullfileName);
								}

								//  WORKAROUND TO REMOVE 0x3F FROM EntryName byte ARRAY
								entryName = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(entryName));
								// Encoding.ASCII turns every non-ASCII character into '?', which
								// is not allowed in file names, so each '?' becomes '_'. For
								// example, "Prüf.log" becomes "Pr?f.log" and then "Pr_f.log". A
								// literal '?' in a name is replaced as well.
								entryName = entryName.Replace((char)0x3F, (char)0x5F);
								
								ZipEntry zipEntry = new ZipEntry(entryName);

								// Each entry keeps the source file's last write time rather than
								// the time the archive was made.
								zipEntry.DateTime = fileInfo.LastWriteTime;

								zipStream.PutNextEntry(zipEntry);
								byte[] data = ReadFile(fullfileName);
								int length = data.Length;

								zipStream.Write(data, 0, length);
							}
							catch (Exception)
							{
								//ignore missing files
							}
							// The increment sits outside the try, so a skipped file still consumes
							// its slot in names and later entries keep their correct names.
							i++;
						}
					}
					finally
					{
						// This is in finally so the central directory is written even if an
						// exception escapes the loop, which leaves a readable archive.
						zipStream.Finish();
						zipStream.Flush();
					}
				}
			}
		}

		/// <summary>
		/// Reads the given file into a byte-array.
		/// </summary>
		private static byte[] ReadFile(string path)
		{
			byte[] bytes = File.ReadAllBytes(path);
			return bytes;
		}

		/// <summary>
		/// Creates the exception file. The exception file
		/// holds all information gathered in this exception instance
		/// </summary>
		private static string CreateExceptionFile(Exception ex)
		{
			StreamWriter output = null;
			try
			{
				object[] aAssemblyTitleAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				string ProductName = string.Empty;
				// If the entry assembly has no AssemblyTitleAttribute, the product name stays
				// empty.
				if (aAssemblyTitleAttributes.Length >= 1)
					ProductName = ((AssemblyTitleAttribute)aAssemblyTitleAttributes[0]).Title;

				// GetTempFileName creates an empty file, and CreateText then overwrites it.
				string stExceptionFile = Path.GetTempFileName();
				output = File.CreateText(stExceptionFile);

				output.WriteLine("--------------------------------------------------------------------------------");
				output.WriteLine(" " + ProductName + " Exception File ");
				// ToLongDateString records the date only, not the time of day.
				output.WriteLine(" Created at: {0} ", DateTime.Now.ToLongDateString());
				output.WriteLine("--------------------------------------------------------------------------------");

				// The loop walks the InnerException chain from the outermost exception inward,
				// putting a separator after each one.
				while (ex != null)
				{
					output.Write(BugReport.GetExceptionInfo(ex));
					output.WriteLine("- - - - - - - - - -");
					ex = ex.InnerException;
				}

				return stExceptionFile;
			}
			finally
			{
				if (output != null)
					output.Close();
			}
		}

		/// <summary>
		/// Returns a string with all available information about the given
		/// exception.
		/// </summary>
		private static string GetExceptionInfo(Exception ex)
		{
			string stackTrace = string.Empty;
			// StackTrace is null for an exception that was never thrown.
			if (ex.StackTrace != null)
				stackTrace = "   " + ex.StackTrace.Trim();

			StringBuilder info = new StringBuilder();
			info.AppendFormat("Type:       {0}" + Environment.NewLine, ex.GetType().AssemblyQualifiedName);
			info.AppendFormat("Message:    {0}" + Environment.NewLine, ex.Message);
			info.AppendFormat("Source:     {0}" + Environment.NewLine, ex.Source);
			info.AppendFormat("Stack trace:" + Environment.NewLine + "{0}" + Environment.NewLine, stackTrace);
			
			return info.ToString();
		}

		/// <summary>
		/// Creates a file with information about the operating system and .NET versions.
		/// </summary>
		private static string CreateEmptyVersionsFile()
		{
			StreamWriter output = null;
			try
			{
				object[] aAssemblyTitleAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
				string ProductName = string.Empty;
				if (aAssemblyTitleAttributes.Length >= 1)
					ProductName = ((AssemblyTitleAttribute)aAssemblyTitleAttributes[0]).Title;

				string stVersionsFile = Path.GetTempFileName();
				output = File.CreateText(stVersionsFile);

				output.WriteLine("--------------------------------------------------------------------------------");
				output.WriteLine(ProductName + " Versions File ");
				output.WriteLine(" Created at: {0} ", DateTime.Now.ToLongDateString());
				output.WriteLine("--------------------------------------------------------------------------------");
				output.WriteLine(BugReport.TabbedOutput("Startup profile:", "unknown, ComponentManager not available"));
				output.WriteLine(BugReport.TabbedOutput(Resources.Export_Txt_OSVersion, Environment.OSVersion.ToString()));
				output.WriteLine(BugReport.TabbedOutput(Resources.Export_Txt_DotNetVersion, Environment.Version.ToString()));				
				output.WriteLine("- - - - - - - - - -");

				return stVersionsFile;
			}
			finally 
			{
				if (output != null)
					output.Close();
			}
		}

		/// <summary>
		/// Returns a formatted string.
		/// </summary>
		private static string TabbedOutput(string stLabel, string stValue)
		{
			StringBuilder sbOutput = new StringBuilder();
			sbOutput.Append(stLabel);
			sbOutput.Append(' ');

			// The label is padded with dots to 40 characters so the values line up. For example,
			// "Startup profile:" plus a space is 17 characters, so 23 dots are added and the value
			// starts at column 42. Labels of 40 characters or more get no dots.
			while (sbOutput.Length < 40)
			{
				sbOutput.Append('.');
			}

			sbOutput.Append(' ');
			sbOutput.Append(stValue);
			return sbOutput.ToString();
		}

		/// <summary>
		/// Returns the long path for the given short path.
		/// </summary>
		private static string GetLongPathName(string stShortPath)
		{
			// The buffer holds up to 1024 characters.
			StringBuilder sbPath = new StringBuilder(1024);
			Kernel32.GetLongPathName(stShortPath, sbPath, (uint)sbPath.Capacity);
			return sbPath.ToString();
		}

		#endregion Private Methods
	}
}
