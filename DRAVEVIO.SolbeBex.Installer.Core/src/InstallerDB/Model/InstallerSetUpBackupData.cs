/*
 * Copies the folder of the running setup executable into a fresh folder under the temp path, so
 * the setup can be started again from there after a system restart, and later deletes that folder.
 * The shared InstallerDataMgr.Instance.SetUpTempBackupExePath ties the steps together. The copy
 * step fills it on a first run, the running process fills it on restart, and the delete step
 * removes the directory that contains it. Copy and delete both run on background tasks, and each
 * task method catches and logs its own exceptions, so callers are not blocked by that work and do
 * not see its failures.
 */
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using System;
using System.IO;
using System.Threading.Tasks;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.Model
{
	public class InstallerSetUpBackUpData
	{
		public bool IsRunningOnRestart { get; set; }

		/// <summary>
		/// Called to prepare a backup of the currently running set up that later can 
		/// be used to uninstall the DABxppInstaller.
		/// </summary>
		public void PrepareSetUpBackUpForIntermediateInstall()
		{
			try
			{
				// On a first run the copy goes to a background task that sets the backup path when
				// it finishes; on restart the setup is already running from its copy, so its own
				// path is recorded instead.
				if (!IsRunningOnRestart)
				{
					Task.Factory.StartNew(() => { CopySetUpBackForSystemRestart(); });
				}
				else
				{
					InstallerDataMgr.Instance.SetUpTempBackupExePath = Utilities.Utility.GetApplicationFullPath();
				}

				// Because the copy is asynchronous, the value logged here on a first run may not
				// yet be the new backup path.
				Log.Summary.LogInformation("Setup backup exe path for system restart: " + InstallerDataMgr.Instance.SetUpTempBackupExePath);
			}
			catch (Exception e)
			{
				Log.Detailed.LogInformation("Exception during preparing back up of set up data in temp folder. {0}", e.Message);
			}
		}

		public void DeleteSetUpDataWhenInstallFinished()
		{
			try
			{
				// Only a failure to start the task reaches this catch; errors during deletion are
				// logged inside the task method.
				Task.Factory.StartNew(() => { DeleteSetUpDataIfNotInvokedFromBackUpPath(); });
			}
			catch (Exception e)
			{
				Log.Detailed.LogInformation("Exception during deleting back up of set up data in temp folder. {0}", e.Message);
			}
		}

		private void DeleteSetUpDataIfNotInvokedFromBackUpPath()
		{
			try
			{
				string dirToDelete = Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath);
				if (dirToDelete != null && Directory.Exists(dirToDelete))
				{
					// The recursive delete removes the whole folder that holds the recorded exe,
					// along with every copied subfolder.
					Directory.Delete(dirToDelete, true);
				}
			}
			catch (Exception e)
			{
				Log.Detailed.LogInformation("Exception during deleting back up of set up data in temp folder. {0}", e.Message);
			}
		}

		private void DeleteSetUpAfterSystemRestart()
		{
		}

		private void CopySetUpBackForSystemRestart()
		{
			try
			{
				string curSetupPath = Path.GetDirectoryName(Utilities.Utility.GetApplicationFullPath());

				// A random name gives each run its own folder, so files from an earlier backup are
				// not mixed into this one.
				string backUpTempDirPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
				Directory.CreateDirectory(backUpTempDirPath);

				DirectoryInfo diSetUp = new DirectoryInfo(curSetupPath);
				diSetUp.GetDirectories();
				diSetUp.GetFiles();
				CopySetUpData(diSetUp.FullName, backUpTempDirPath, true);

				string exeFileToRun = Path.GetFileName(Utilities.Utility.GetApplicationFullPath());

				string exePath = Path.Combine(backUpTempDirPath, exeFileToRun);
				// Left empty when the expected exe is not present in the copied folder.
				InstallerDataMgr.Instance.SetUpTempBackupExePath = File.Exists(exePath) ? exePath : string.Empty;
			}
			catch (Exception e)
			{
				Log.Detailed.LogInformation("Exception during copying back up of set up data in temp folder. {0}", e.Message);
			}
		}

		private void CopySetUpData(string sourceDirName, string destDirName, bool copySubDirs)
		{
			// Get the subdirectories for the specified directory 
			DirectoryInfo dir = new DirectoryInfo(sourceDirName);
			DirectoryInfo[] dirs = dir.GetDirectories();
			if (!dir.Exists)
			{
				Log.Detailed.LogInformation("Source directory does not exist or could not be found: {0}", sourceDirName);

			}
			// If the destination directory doesn't exist, create it. 
			if (!Directory.Exists(destDirName))
			{
				Directory.CreateDirectory(destDirName);
			}

			// Get the files in the directory and copy them to the new location. 
			FileInfo[] files = dir.GetFiles();
			foreach (FileInfo file in files)
			{
				string destFileName = Path.Combine(destDirName, file.Name);
				Utility.CopyFileWithRetry(file.FullName, destFileName, false);
			}
			if (copySubDirs)
			{
				// If copying subdirectories, copy them and their contents to new location. 
				foreach (DirectoryInfo subdir in dirs)
				{
					string subDirDestPath = Path.Combine(destDirName, subdir.Name);
					// Recursion keeps the folder layout; with copySubDirs true, setup\lang\de.dll
					// ends up as <temp folder>\lang\de.dll.
					CopySetUpData(subdir.FullName, subDirDestPath, copySubDirs);
				}
			}
		}
	}
}
