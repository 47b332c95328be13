/*
 * Copies the running setup's folder tree into a new random folder under the temp path, so the
 * setup exe can be started again after a system restart. It records the copied exe path in
 * InstallerDataMgr.Instance.SetUpTempBackupExePath, and that shared path is later used to find the
 * folder to delete. PrepareSetUpBackUpForIntermediateInstall must therefore run before
 * DeleteSetUpDataWhenInstallFinished. Every public path catches exceptions and only logs their
 * message, so a failed backup or cleanup never stops the install.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using System;
using System.IO;
using System.Threading.Tasks;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
  public class InstallerSetUpBackUpData
  {
    public bool IsRunningOnRestart { get; set; }

    public void PrepareSetUpBackUpForIntermediateInstall()
    {
      try
      {
        // A copy is made unless this is a run after restart with a blank ExtractedPackagesPath; in
        // that one case the path from Utility.GetApplicationFullPath is stored as it is, with no
        // copy.
        if (!this.IsRunningOnRestart || !string.IsNullOrWhiteSpace(Utility.ExtractedPackagesPath))
          this.CopySetUpBackForSystemRestart();
        else
          InstallerDataMgr.Instance.SetUpTempBackupExePath = Utility.GetApplicationFullPath();
        Log.Detailed.LogInformation("Setup backup exe path for system restart: " + InstallerDataMgr.Instance.SetUpTempBackupExePath);
      }
      catch (Exception ex)
      {
        Log.Detailed.LogInformation("Exception during preparing back up of set up data in temp folder. {0}", new object[1]
        {
          ex.Message
        });
      }
    }

    public void DeleteSetUpDataWhenInstallFinished()
    {
      try
      {
        // Deletion runs on a thread-pool task and the method returns at once, so the catch below
        // only covers scheduling; errors inside the task are caught and logged by the called
        // method itself.
        Task.Factory.StartNew(() => this.DeleteSetUpDataIfNotInvokedFromBackUpPath());
      }
      catch (Exception ex)
      {
        Log.Detailed.LogInformation("Exception during deleting back up of set up data in temp folder. {0}", new object[1]
        {
          ex.Message
        });
      }
    }

    private void DeleteSetUpDataIfNotInvokedFromBackUpPath()
    {
      try
      {
        // The whole directory that holds the recorded exe is removed, with everything under it;
        // when the path yields no directory, or that directory is already gone, nothing happens.
        string directoryName = Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath);
        if (directoryName == null || !Directory.Exists(directoryName))
          return;
        Directory.Delete(directoryName, true);
      }
      catch (Exception ex)
      {
        Log.Detailed.LogInformation("Exception during deleting back up of set up data in temp folder. {0}", new object[1]
        {
          ex.Message
        });
      }
    }

    private void DeleteSetUpAfterSystemRestart()
    {
    }

    private void CopySetUpBackForSystemRestart()
    {
      try
      {
        string directoryName = Path.GetDirectoryName(Utility.GetApplicationFullPath());
        // Path.GetRandomFileName gives a fresh folder name for each backup, so earlier backups are
        // never overwritten.
        string backUpTempDirPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(backUpTempDirPath);
        DirectoryInfo directoryInfo = new DirectoryInfo(directoryName);
        directoryInfo.GetDirectories();
        directoryInfo.GetFiles();
        this.CopySetUpData(directoryInfo.FullName, backUpTempDirPath, true);
        // The backup exe keeps the running exe's file name inside the copy; if that file did not
        // arrive, an empty string is stored instead of a path that does not exist.
        string exePath = Path.Combine(backUpTempDirPath, Path.GetFileName(Utility.GetApplicationFullPath()));
        InstallerDataMgr.Instance.SetUpTempBackupExePath = File.Exists(exePath) ? exePath : string.Empty;
      }
      catch (Exception ex)
      {
        Log.Detailed.LogInformation("Exception during copying back up of set up data in temp folder. {0}", new object[1]
        {
          ex.Message
        });
      }
    }

    /// <summary>
    /// Recursive copy: it creates the destination if needed, copies each file of this level through
    /// Utility.CopyFileWithRetry, then descends into each subdirectory when copySubDirs is true. A
    /// missing source is only logged.
    /// </summary>
    private void CopySetUpData(string sourceDirName, string destDirName, bool copySubDirs)
    {
      DirectoryInfo directoryInfo = new DirectoryInfo(sourceDirName);
      DirectoryInfo[] directories = directoryInfo.GetDirectories();
      if (!directoryInfo.Exists)
        Log.Detailed.LogInformation("Source directory does not exist or could not be found: {0}", new object[1]
        {
          sourceDirName
        });
      if (!Directory.Exists(destDirName))
        Directory.CreateDirectory(destDirName);
      foreach (FileInfo file in directoryInfo.GetFiles())
      {
        string destFileName = Path.Combine(destDirName, file.Name);
        Utility.CopyFileWithRetry(file.FullName, destFileName, false);
      }
      if (!copySubDirs)
        return;
      foreach (DirectoryInfo subDir in directories)
      {
        string subDirDestPath = Path.Combine(destDirName, subDir.Name);
        this.CopySetUpData(subDir.FullName, subDirDestPath, copySubDirs);
      }
    }
  }
}
