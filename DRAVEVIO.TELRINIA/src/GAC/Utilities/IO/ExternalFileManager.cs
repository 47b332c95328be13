/*
 * Keeps a temporary working directory in sync with a zip blob that the platform adapter stores for
 * one object in one project. ExtractProjectDirectory unpacks the blob into the directory, records
 * a snapshot of per-file timestamps and hashes, and starts a watcher. Watcher events are compared
 * against that snapshot to mark the object dirty. ZipExternalDirectory packs the directory back
 * into a blob and adopts a fresh snapshot once the files stay unchanged across a pass. The
 * snapshot dictionaries, _zipHash and the _isInZip, _isInRefresh and _isInMarkObjectAsDirty flags
 * are shared by these paths. Only the primary project runs the watcher and the access-time timer.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using DRAVEVIO.TELRINIA.GAC.Utilities.Compression;
using System.Timers;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.IO
{
	[SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
	public abstract class ExternalFileManager : IExternalFileManager
	{

	
		#region Fields

		/// <summary>
		/// Static, so one MD5 instance hashes whole blobs for every instance of every subclass.
		/// </summary>
		protected static readonly MD5CryptoServiceProvider _crypt = new MD5CryptoServiceProvider();

		/// <summary>
		/// Holds -1 after the default constructor, meaning unset; the ProjectHandle setter accepts
		/// a value only while this is negative.
		/// </summary>
		private int _projectHandle;
		private Guid _objGuid;
		/// <summary>
		/// Snapshot keyed by lower-cased full path, holding the hash string from FileSystemUtil; a
		/// file whose hash could not be read has a timestamp entry but no hash entry.
		/// </summary>
		private Dictionary<string, string> _fileHashes = new Dictionary<string, string>();
		/// <summary>
		/// Snapshot of last-write times in UTC under the same lower-cased keys; a count of zero
		/// makes InitializeFileInfo rescan.
		/// </summary>
		private Dictionary<string, DateTime> _fileTimestamps = new Dictionary<string, DateTime>();
		private FileSystemWatcher _watcher;
		/// <summary>
		/// Hash of the blob last extracted or zipped; IsZipDirty compares the stored blob hash
		/// against it.
		/// </summary>
		private byte[] _zipHash;
		private const string PlatformAdapterGuid = "{3659B87B-46EF-4048-B8F2-322631821457}";
		private IExternalFileManagerPlatformAdapter _platformAdapter;
		/// <summary>
		/// Set before MarkObjectAsDirty is queued, so a burst of watcher events queues it only
		/// once.
		/// </summary>
		private bool _isInMarkObjectAsDirty;
		protected bool _isInRefresh;
		/// <summary>
		/// True while ZipExternalDirectory runs, so ExtractProjectDirectoryWhenZipDirty does not
		/// unpack over a directory being zipped.
		/// </summary>
		private bool _isInZip;
		#endregion Fields


		#region Properties

		public Guid ObjectGuid
		{
			get => _objGuid;
			// Set-once: after a non-empty guid is held, later assignments are ignored.
			set
			{
				if (_objGuid == Guid.Empty)
				{
					_objGuid = value;
				}
			}
		}

		public int ProjectHandle
		{
			get => _projectHandle;
			// Accepted only while the handle is still negative; the primary-project flag is then
			// recomputed against the new handle.
			set
			{
				if (_projectHandle < 0)
				{
					_projectHandle = value;
					SetIsPrimaryProject();
				}
			}
		}

		public bool IsPrimaryProject { get; set; }

		/// <summary>
		/// The getter creates the directory when absent, which is why the existence checks call
		/// GetTempDirectoryName directly.
		/// </summary>
		public string ProjectDirectory => GetTempPath();

		#endregion Properties


		/// <summary>
		/// An empty guid and handle -1 leave both property setters open for one later assignment.
		/// </summary>
		protected ExternalFileManager() : this(Guid.Empty, -1)
		{
		}
		
		protected ExternalFileManager(Guid objGuid, int projectHandle)
		{
			_objGuid = objGuid;
			_projectHandle = projectHandle;
			// ResolveType is a virtual call made from the base constructor, so it runs before the
			// subclass constructor body and cannot rely on fields that body sets.
			_platformAdapter = ResolveType<IExternalFileManagerPlatformAdapter>(new Guid(PlatformAdapterGuid));
			SetIsPrimaryProject();
		}


		#region Methods
		#region implement by sub class
		protected abstract T ResolveType<T>(Guid typeGuid);

		protected abstract string GetTempDirectoryName();

		protected abstract string[] GetDefaultExclusionFilter();

		protected abstract string IsProjectPathValid();

		protected abstract void CreateLableFile();
		#endregion implement by sub class

		#region ProjectDirectory
		private System.Timers.Timer _updateLastAccessTimeTimer;
		/// <summary>
		/// Touches the last-access time of every file under the directory, ignoring per-file
		/// failures. GetFiles returns paths that start with the searched directory, so for a rooted
		/// directory the Combine yields filePath unchanged.
		/// </summary>
		private void UpdateLastAccessTimeTimer_Elapsed(object sender, EventArgs e)
		{
			if (ProjectDirectoryExists())
			{
				foreach (string filePath in Directory.GetFiles(this.ProjectDirectory, "*.*", SearchOption.AllDirectories))
				{
					try
					{
						File.SetLastAccessTime(System.IO.Path.Combine(this.ProjectDirectory, filePath), DateTime.Now);
					}
					catch { }
				}
			}
		}

		public bool ProjectDirectoryExists()
		{
			return Directory.Exists(GetTempDirectoryName());
		}
		/// <summary>
		/// Returns true on the first entry found, whether file or subdirectory, and never creates
		/// the directory.
		/// </summary>
		public bool ProjectDirectoryExistsAndContainsFiles()
		{
			if (ProjectDirectoryExists())
			{
				foreach (string item in Directory.EnumerateFileSystemEntries(GetTempDirectoryName()))
				{
					return true;
				}
			}
			return false;
		}

		private string GetTempPath()
		{
			string temporaryDirectory = GetTempDirectoryName();
			if (!Directory.Exists(temporaryDirectory))
			{
				Directory.CreateDirectory(temporaryDirectory);
			}
			return temporaryDirectory;
		}
		#endregion ProjectDirectory

		#region FileSystemWatcher

		/// <summary>
		/// Does nothing for a non-primary project. A watcher pointing at a different directory
		/// (compared case-insensitively) is torn down and rebuilt. Any failure is rethrown as an
		/// ExternalException.
		/// </summary>
		public void StartFileSystemWatcher()
		{
			try
			{
				if (IsPrimaryProject)
				{
					if (_watcher != null && !_watcher.Path.Equals(this.ProjectDirectory, StringComparison.OrdinalIgnoreCase))
						StopFileSystemWatcher();

					if (_watcher == null)
					{
						if (!ProjectDirectoryExists())
						{
							// Passes false so that creating the directory does not call back into
							// this method.
							CreateOrReuseProjectDirectory(false);
						}
						_watcher = new FileSystemWatcher(ProjectDirectory);
						// Only content writes and file-name changes are reported; directory
						// renames and attribute changes are not.
						_watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.FileName;
						_watcher.Changed += new FileSystemEventHandler(WatcherOnChanged);
						_watcher.Created += new FileSystemEventHandler(WatcherOnChanged);
						_watcher.Deleted += new FileSystemEventHandler(WatcherOnChanged);

						// RenamedEventArgs derives from FileSystemEventArgs, so the same handler
						// serves renames.
						_watcher.Renamed += new RenamedEventHandler(WatcherOnChanged);
						_watcher.IncludeSubdirectories = true;
						_watcher.EnableRaisingEvents = true;
					}

					if (_updateLastAccessTimeTimer == null)
					{
						// Two days is 172,800,000 ms; AutoReset repeats the touch at that
						// interval.
						this._updateLastAccessTimeTimer = new System.Timers.Timer(TimeSpan.FromDays(2).TotalMilliseconds);
						this._updateLastAccessTimeTimer.AutoReset = true;
						this._updateLastAccessTimeTimer.Elapsed += UpdateLastAccessTimeTimer_Elapsed;
						this._updateLastAccessTimeTimer.Enabled = true;
					}
					// A system clock change runs the same access-time touch right away.
					SystemEvents.TimeChanged += UpdateLastAccessTimeTimer_Elapsed;
				}
			}
			catch (Exception ex)
			{
				throw new ExternalException(DRAVEVIO.TELRINIA.GAC.Utilities.Properties.Resources.ERROR_FileSystemWatcher, ex);
			}
		}

		/// <summary>
		/// Each part is torn down only if present, so calling this again does nothing further.
		/// </summary>
		public void StopFileSystemWatcher()
		{
			if (_watcher != null)
			{
				_watcher.EnableRaisingEvents = false;
				// Removal works with a new delegate instance because delegates compare equal by
				// target and method.
				_watcher.Changed -= new FileSystemEventHandler(WatcherOnChanged);
				_watcher.Created -= new FileSystemEventHandler(WatcherOnChanged);
				_watcher.Deleted -= new FileSystemEventHandler(WatcherOnChanged);
				_watcher.Renamed -= new RenamedEventHandler(WatcherOnChanged);
				_watcher.Dispose();
				_watcher = null;
			}

			if (this._updateLastAccessTimeTimer != null)
			{
				this._updateLastAccessTimeTimer.Stop();
				this._updateLastAccessTimeTimer.Elapsed -= UpdateLastAccessTimeTimer_Elapsed;
				this._updateLastAccessTimeTimer.Dispose();
				this._updateLastAccessTimeTimer = null;
			}
			SystemEvents.TimeChanged -= UpdateLastAccessTimeTimer_Elapsed;
		}

		/// <summary>
		/// FileSystemWatcher raises events on thread-pool threads; the adapter forwards handling to
		/// the primary thread.
		/// </summary>
		void WatcherOnChanged(object sender, FileSystemEventArgs e)
		{
				_platformAdapter.InvokeInPrimaryThread(new Action<object, FileSystemEventArgs>(HandleFileChanged), new object[] { sender, e }, true);
		}

		/// <summary>
		/// Raises FileChanged for every event, then marks the project and, if needed, the object
		/// dirty when the path differs from the snapshot.
		/// </summary>
		private void HandleFileChanged(object sender, FileSystemEventArgs e)
		{
			// The watcher may have been stopped between the event and this dispatch; such late
			// events are dropped.
			if (_watcher != null)
			{
				try
				{
					if (FileChanged != null)
					{
						FileChanged(this, e);
					}
					// Skips dirty marking when the platform no longer has this object.
					if (_platformAdapter.ExistsObject(_projectHandle, _objGuid))
					{
						if (IsDirtyFile(e.FullPath))
						{
							_platformAdapter.SetPrimaryProjectDirty();
							// The flag is set here, before queuing, so events that arrive before
							// MarkObjectAsDirty runs do not queue it again.
							if (!IsObjectDirty() && !this._isInMarkObjectAsDirty)
							{
								this._isInMarkObjectAsDirty = true;
								this._platformAdapter.InvokeInPrimaryThread(new Action(MarkObjectAsDirty), new object[] { }, true);
							}
						}
					}
				}
				catch (Exception ex)
				{
					_platformAdapter.LogException(ex);
					_platformAdapter.ShowErrorMessage(ex.Message);
				}
			}
		}
		#endregion FileSystemWatcher

		#region object status
		public event EventHandler<FileSystemEventArgs> FileChanged;
		/// <summary>
		/// Hook for subclasses; returning false stops MarkObjectAsDirty from setting the object
		/// dirty.
		/// </summary>
		protected virtual bool PrepareObjectModification() => true;

		/// <summary>
		/// These five hooks forward to the platform adapter with the current handle and guid.
		/// </summary>
		[Obsolete("Don't override this method, it is just a hook for CoDeSysCommunication since we must not change S-LegacyPlcNode at this time.")]
		protected virtual byte[] GetBlob()
		{
			return _platformAdapter.GetBlob(ProjectHandle, ObjectGuid);
		}

		[Obsolete("Don't override this method, it is just a hook for CoDeSysCommunication since we must not change S-LegacyPlcNode at this time.")]
		protected virtual byte[] GetBlobHash()
		{
			return _platformAdapter.GetBlobHash(ProjectHandle, ObjectGuid);
		}
		[Obsolete("Don't override this method, it is just a hook for CoDeSysCommunication since we must not change S-LegacyPlcNode at this time.")]
		protected virtual void SetBlobAndHash(object metaObject, byte[] blob, byte[] blobHash)
		{
			_platformAdapter.SetBlobAndHash(ProjectHandle, ObjectGuid, metaObject, blob, blobHash);
		}
		[Obsolete("Don't override this method, it is just a hook for CoDeSysCommunication since we must not change S-LegacyPlcNode at this time.")]
		protected virtual bool IsObjectDirty()
		{
			return _platformAdapter.IsObjectDirty(_projectHandle, _objGuid);
		}
		[Obsolete("Don't override this method, it is just a hook for CoDeSysCommunication since we must not change S-LegacyPlcNode at this time.")]
		protected virtual void SetObjectDirty()
		{
			_platformAdapter.SetObjectDirty(_projectHandle, _objGuid);
		}
		#endregion object status

		/// <summary>
		/// Scans only when the snapshot is empty; an empty directory leaves the count at zero, so
		/// each call rescans.
		/// </summary>
		public void InitializeFileInfo()
		{
			if (_fileTimestamps.Count == 0)
			{
				RefreshFileInfo();
			}
		}

		/// <summary>
		/// The try/finally resets _isInRefresh even when the scan throws.
		/// </summary>
		private void RefreshFileInfo()
		{
			try
			{
				_isInRefresh = true;
				if (ProjectDirectoryExists())
				{
					FillFileInfo(_fileHashes, _fileTimestamps);
				}
			}
			finally
			{
				_isInRefresh = false;
			}
		}

		/// <summary>
		/// Passing null for fileHashes records timestamps only, which is how IsDirty takes a cheap
		/// current listing. Both dictionaries are cleared first so that deleted files drop out.
		/// </summary>
		private void FillFileInfo(Dictionary<string, string> fileHashes, Dictionary<string, DateTime> fileTimestamps)
		{
			// clear the Hash and the FileTimestamps dictionaries
			// (re-create afterwars to get rid of deleted entries)
			if (fileHashes != null)
				fileHashes.Clear();
			fileTimestamps.Clear();

			string projectDirectory = ProjectDirectory;
			string[] files = Directory.GetFiles(projectDirectory, "*.*", SearchOption.AllDirectories);
			foreach (string path in files)
			{
				DateTime fileTimestamp = System.IO.File.GetLastWriteTimeUtc(System.IO.Path.Combine(projectDirectory, path));
				// Lower-casing the key makes later lookups case-insensitive, as long as callers
				// lower-case their paths too.
				fileTimestamps.Add(path.ToLower(), fileTimestamp);
				if (fileHashes != null)
				{
					try
					{
						fileHashes.Add(path.ToLower(), FileSystemUtil.GetFileHashString(path));
					}
					catch
					{
						/* do nothing. Obviously, we cannot open the file. we might re-try later. */
					}
				}
			}
		}

		/// <summary>
		/// An empty blob is never dirty. A blob with no recorded _zipHash is always dirty.
		/// Otherwise the stored hash, or an MD5 of the blob when none is stored, is compared byte
		/// by byte with _zipHash.
		/// </summary>
		public bool IsZipDirty()
		{
			byte[] blob = GetBlob();
			if (blob != null && blob.Length > 0)
			{
				if (_zipHash != null)
				{
					byte[] blobHash = GetBlobHash();
					if (blobHash == null || blobHash.Length == 0)
					{
						blobHash = _crypt.ComputeHash(blob);
					}
					return !_zipHash.SequenceEqual(blobHash);
				}
				else
				{
					return true;
				}
			}
			return false;
		}

		public bool IsZipEmpty()
		{
			byte[] blob = GetBlob();
			if (blob == null || blob.Length == 0)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// The public and private overloads all reach the four-argument IsDirty, filling in the
		/// default exclusion filter or the member snapshot.
		/// </summary>
		public bool IsDirty()
		{
			return IsDirty(GetDefaultExclusionFilter(), _fileTimestamps, _fileHashes);
		}

		private bool IsDirtyFile(string filePath)
		{
			return IsDirtyFile(GetDefaultExclusionFilter(), _fileTimestamps, _fileHashes, filePath);
		}

		public bool IsDirty(string[] exclusionFilter)
		{
			return IsDirty(exclusionFilter, _fileTimestamps, _fileHashes);
		}

		private bool IsDirty(Dictionary<string, DateTime> oldFileTimestamps, Dictionary<string, string> oldFileHashes)
		{
			return IsDirty(GetDefaultExclusionFilter(), oldFileTimestamps, oldFileHashes);
		}

		/// <summary>
		/// Compares a snapshot with the current disk state. First it compares non-excluded counts,
		/// then walks each old path: a vanished path, or a changed timestamp with no stored hash,
		/// is dirty. A changed timestamp with a differing rehash is also dirty. Example: old {a,b},
		/// new {a,c}: both counts are 2, but b is missing, so the result is true. Files added under
		/// new names are caught only through the count.
		/// </summary>
		private bool IsDirty(string[] exclusionFilter, Dictionary<string, DateTime> oldFileTimestamps, Dictionary<string, string> oldFileHashes)
		{
			if (ProjectDirectoryExists())
			{
				Dictionary<string, DateTime> newFileTimestamps = new Dictionary<string, DateTime>();
				FillFileInfo(null, newFileTimestamps);

				// now compare contents of "FileTimestamps" with old info; note that
				// no hashes need to be calculated here, since we are looking for changed
				// timestamps, only.
				if (CountWithoutExcluded(oldFileTimestamps.Keys, exclusionFilter) != CountWithoutExcluded(newFileTimestamps.Keys, exclusionFilter))
					return true;

				// A local MD5 instance hashes file streams here instead of the shared static one.
				MD5CryptoServiceProvider crypt = new MD5CryptoServiceProvider();

				foreach (string filePath in oldFileTimestamps.Keys)
				{
					if (IsExcluded(filePath, exclusionFilter))
					{
						// skip excluded files & extensions
					}
					else
					{
						if (!newFileTimestamps.ContainsKey(filePath))
						{
							// old file not found between the new fileNames -> the app has changed
							return true;
						}
						else
						{
							// new file compared to the one of the loop: -> check the last change timestamp
							if (oldFileTimestamps[filePath] != newFileTimestamps[filePath])
							{
								if (oldFileHashes.ContainsKey(filePath))
								{
									string oldFileHash = null;
									oldFileHash = oldFileHashes[filePath];
									// monitor hash now (some applications do not 
									// overwrite the file when content is written).
									// Caveat: applications which write the same content 
									// to files over and over will cause X-Tools to
									// assume that the app was not changed.
									string newFileHash = null;
									bool retry = true;
									int attempts = 0;
									// Up to 10 attempts, 100 ms apart, wait out a file that is
									// still locked. If every attempt fails, newFileHash stays
									// null, the Equals below is false, and the file counts as
									// changed.
									while (retry && attempts < 10)
									{
										try
										{
											using (FileStream fileStream = File.OpenRead(filePath))
											{
												newFileHash = BitConverter.ToString(crypt.ComputeHash(fileStream));
												retry = false;
											}
										}
										catch
										{
											retry = true;
											attempts++;
											Thread.Sleep(100);
										}
									}
									if (!oldFileHash.Equals(newFileHash))
									{
										// caveat: since the item is not saved to XML (and therefore, the app is marked
										// as dirty), nothing will happen on exiting/saving the CFC project. However, if
										// an app is modified externally and this project is saved at a later time, this
										// app will overwrite the current version!
										return true;
									}
								}
								else
								{ //Did not find old file hash in dictionary -> the app has changed
									return true;
								}
							}
						}
					}
				} // foreach oldFileName

				return false;
			}
			else
			{
				/* directory does not exist -> cannot be dirty */
				return false;
			}
		}

		/// <summary>
		/// Single-path check used by the watcher. Excluded paths and directories are never dirty. A
		/// path missing from either snapshot is dirty only if the file now exists, so deleting an
		/// unknown file is not dirty. A known file is dirty when its timestamp moved and its rehash
		/// differs; an unreadable file yields null, which differs from any stored hash.
		/// </summary>
		private bool IsDirtyFile(string[] exclusionFilter, Dictionary<string, DateTime> oldFileTimestamps, Dictionary<string, string> oldFileHashes, string filePath)
		{
			if (!ProjectDirectoryExists())
			{
				return false;
			}
			if (IsExcluded(filePath, exclusionFilter))
			{
				return false;
			}
			if (Directory.Exists(filePath))
			{
				return false;
			}
			string path = filePath.ToLower();
			if (!(oldFileTimestamps.ContainsKey(path) && oldFileHashes.ContainsKey(path)))
			{
				if (File.Exists(filePath))
					return true;
				return false;
			}

			DateTime oldFileTimeStamp = oldFileTimestamps[path];
			string oldFileHash = oldFileHashes[path];
			if (File.GetLastWriteTimeUtc(filePath) != oldFileTimeStamp)
			{
				string newFileHash = null;
				try
				{
					newFileHash = FileSystemUtil.GetFileHashString(filePath);
				}
				catch (Exception)
				{ }
				if (newFileHash != oldFileHash)
					return true;
			}
			return false;
		}

		protected virtual bool IsSpecialFileDirty(Dictionary<string, DateTime> newFileTimestamps, string fileName, out string foundFileName)
		{
			foundFileName = null;
			return true;
		}

		/// <summary>
		/// Suffix match ignoring case, so the filter ".bak" excludes "C:\x\a.BAK", and a whole file
		/// name also works as an entry.
		/// </summary>
		private bool IsExcluded(string fileName, IEnumerable<string> exclusionFilter)
		{
			foreach (string item in exclusionFilter)
			{
				if (fileName.EndsWith(item, StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
			return false;
		}

		private int CountWithoutExcluded(IEnumerable<string> fileNames, IEnumerable<string> exclusionFilter)
		{
			int count = 0;
			foreach (string fileName in fileNames)
			{
				if (!IsExcluded(fileName, exclusionFilter))
				{
					count++;
				}
			}
			return count;
		}

		public virtual void CreateOrReuseProjectDirectory()
		{
			CreateOrReuseProjectDirectory(true);
		}

		/// <summary>
		/// Returns the validation message without acting on it, creates the directory when absent,
		/// and optionally starts the watcher.
		/// </summary>
		public virtual void CreateOrReuseProjectDirectory(bool startFileSystemWatcher)
		{
			IsProjectPathValid();
			DirectoryInfo tempDir = new DirectoryInfo(ProjectDirectory);
			if (!tempDir.Exists)
			{
				tempDir.Create();
			}
			if (startFileSystemWatcher)
			{
				StartFileSystemWatcher();
			}
		}

		/// <summary>
		/// The watcher is stopped before deleting, so the deletions are not reported as changes;
		/// the result is FileSystemUtil's success flag.
		/// </summary>
		public bool DeleteProjectDirectory()
		{
			_platformAdapter.LogMessage("Delete project directory: " + _platformAdapter.GetName(ProjectHandle, ObjectGuid));
			StopFileSystemWatcher();
			return FileSystemUtil.DeleteDirectory(GetTempDirectoryName());
		}

		/// <summary>
		/// Throws a FileException when validation returns a message. A failed delete of an existing
		/// directory is shown to the user only if top-level files remain. The blob, if any, is
		/// unpacked, the snapshot is refreshed, and the label file is written. The watcher is
		/// started in both branches, and the result says whether a blob was unpacked.
		/// </summary>
		public bool ExtractProjectDirectory()
		{
			string errorMessage = IsProjectPathValid();
			if (errorMessage != null)
			{
				throw new FileException(errorMessage);
			}
			_platformAdapter.LogMessage("Extract project: " + _platformAdapter.GetName(ProjectHandle, ObjectGuid));
			try
			{
				if (ProjectDirectoryExists())
				{
					if (DeleteProjectDirectory() == false && Directory.GetFiles(ProjectDirectory).Length > 0)
						_platformAdapter.ShowErrorMessage(string.Format(DRAVEVIO.TELRINIA.GAC.Utilities.Properties.Resources.ERROR_DeleteDirectoryFailed, ProjectDirectory));
				}
			}
			catch (Exception ex)
			{
				_platformAdapter.LogException(ex, "Could not remove directory for project: " + ProjectDirectory);
			}

			byte[] blob = GetBlob();
			if (blob != null && blob.Length > 0)
			{
				// The parameterless overload also starts the watcher before unzipping.
				CreateOrReuseProjectDirectory();
				ZipUtil.UnzipDir(ProjectDirectory, blob, _platformAdapter.GetName(ProjectHandle, ObjectGuid));
				RefreshFileInfo();
				CreateLableFile();

				// The stored hash is preferred. When it is missing, only the primary project
				// computes one and writes the blob back with it; other projects keep _zipHash
				// null, so IsZipDirty reports dirty.
				_zipHash = GetBlobHash();
				if (_zipHash == null && IsPrimaryProject)
				{
					byte[] blobHash = _crypt.ComputeHash(blob);
					_zipHash = blobHash;
					SetBlobAndHash(null, blob, blobHash);
				}
				if (!IsPrimaryProject)
				{ //Workaround for Issue 109087, Fehlermeldungen in CSV Datei blockieren: Set all files to ReadOnly for CoDeSys
					// EnumerateFiles without a search option covers only the top directory, so
					// files in subdirectories stay writable.
					DirectoryInfo directoryInfoOfProject = new DirectoryInfo(this.ProjectDirectory);
					foreach (FileInfo fileInfo in directoryInfoOfProject.EnumerateFiles())
					{
						fileInfo.IsReadOnly = true;
					}
				}

				StartFileSystemWatcher();
				return true;
			}
			else
			{
				StartFileSystemWatcher();
				return false;
			}
		}

		/// <summary>
		/// While zipping, or when the directory is absent, nothing happens. A changed blob is
		/// re-extracted. An emptied blob wipes the directory and leaves a fresh, empty one with a
		/// rescanned snapshot.
		/// </summary>
		public void ExtractProjectDirectoryWhenZipDirty()
		{
			if (ProjectDirectoryExists() && !_isInZip)
			{
				if (IsZipDirty())
				{
					ExtractProjectDirectory();
				}
				else if (IsZipEmpty() && ProjectDirectoryExists())
				{
					DeleteProjectDirectory();
					CreateOrReuseProjectDirectory(true);
					RefreshFileInfo();
				}
			}
		}

		public void ZipExternalDirectory()
		{
			ZipExternalDirectory(null, GetDefaultExclusionFilter());
		}

		public void ZipExternalDirectory(object metaObject)
		{
			ZipExternalDirectory(metaObject, GetDefaultExclusionFilter());
		}

		public void ZipExternalDirectory(string[] exclusionFilter)
		{
			ZipExternalDirectory(null, exclusionFilter);
		}

		/// <summary>
		/// Each pass snapshots the files, zips the directory into memory, stores blob and hash,
		/// then rescans. Any file changed meanwhile makes the pass dirty, so it sleeps 100 ms and
		/// repeats, up to 10 passes. Only a clean pass adopts the snapshot and _zipHash. The blob
		/// is stored on every pass, including dirty ones.
		/// </summary>
		public void ZipExternalDirectory(object metaObject, string[] exclusionFilter)
		{
			try
			{
				this._isInZip = true;
				if (ProjectDirectoryExistsAndContainsFiles())
				{
					int numberOfTries = 0;
					int maxNumberOfTries = 10;


					bool isDirty = true;
					//the file copter sometimes changes a file since we read and hash it multiple times. 
					//to avoid this we hash the file again.

					do
					{
						numberOfTries++;

						Dictionary<string, string> fileHashesTemp = new Dictionary<string, string>();
						Dictionary<string, DateTime> fileTimestampsTemp = new Dictionary<string, DateTime>();

						FillFileInfo(fileHashesTemp, fileTimestampsTemp);

						byte[] blobHash = null;
						try
						{
							MemoryStream ms = new MemoryStream();
							ZipUtil.ZipDir(ProjectDirectory, ms, exclusionFilter);
							byte[] blob = ms.ToArray();
							blobHash = _crypt.ComputeHash(blob);
							SetBlobAndHash(metaObject, blob, blobHash);


							// Compares the pre-zip snapshot with the disk after zipping, catching
							// files written during the zip.
							isDirty = IsDirty(exclusionFilter, fileTimestampsTemp, fileHashesTemp);
						}
						catch (FileException ex)
						{ //Workaround for ID 99732, CoDeSys fails to open project
							// On passes 1 to 9 a FileException is logged and the pass counts as
							// dirty; on the tenth it is rethrown with the failing names.
							if (numberOfTries < maxNumberOfTries)
							{

								isDirty = true;
								_platformAdapter.LogException(ex);


							}
							else
							{
								string failedfilelist = String.Empty;
								// The keys of the inner exception's Exceptions map are joined into
								// the message; a null or empty map leaves the list blank.
								if (ex.Exceptions != null && ex.Exceptions.Count > 0)
								{
									failedfilelist = string.Join(", ", ex.Exceptions.Keys);
								}
								throw new FileException(String.Format(DRAVEVIO.TELRINIA.GAC.Utilities.Properties.Resources.ERROR_CreateZip, failedfilelist, _platformAdapter.GetName(ProjectHandle, ObjectGuid)), ex);
							}
						}

						if (isDirty)
						{
							Thread.Sleep(TimeSpan.FromMilliseconds(100));
						}
						else
						{

							_fileHashes = fileHashesTemp;
							_fileTimestamps = fileTimestampsTemp;
							_zipHash = blobHash;
							_platformAdapter.LogMessage("Zipped: " + _platformAdapter.GetName(ProjectHandle, ObjectGuid));
						}

					} while (numberOfTries < maxNumberOfTries & isDirty);
				}
				else
				{
					_platformAdapter.LogMessage("NOT zipped (directory does not exist): " + _platformAdapter.GetName(ProjectHandle, ObjectGuid));
				}
			}
			finally
			{
				this._isInZip = false;
			}

		}

		/// <summary>
		/// A negative handle leaves IsPrimaryProject as it is, so an unset project is never treated
		/// as primary.
		/// </summary>
		private void SetIsPrimaryProject()
		{
			if (_projectHandle >= 0)
			{
				IsPrimaryProject = this._projectHandle == this._platformAdapter.GetPrimaryProjectHandle();
			}
		}

		/// <summary>
		/// Runs on the primary thread after being queued by HandleFileChanged. It rechecks the
		/// dirty state, because it may have changed since queuing. The finally reopens the flag so
		/// that later changes can queue again.
		/// </summary>
		private void MarkObjectAsDirty()
		{
			try
			{
				_isInMarkObjectAsDirty = true;
				if (!IsObjectDirty())
				{
					if (PrepareObjectModification())
					{
						SetObjectDirty();
					}
				}
			}
			catch (Exception ex)
			{
				this._platformAdapter.LogException(ex);
				this._platformAdapter.ShowErrorMessage(ex.Message);
			}
			finally
			{
				_isInMarkObjectAsDirty = false;
			}
		}
		#endregion Methods
	} // class
}
