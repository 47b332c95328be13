using System.IO;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using System.Threading.Tasks;
using System;
namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB.Model
{
    public class InstallerSetUpBackUpData
    {
        /// <summary>
        /// Indicates whether the current process restarted due to system restart during installation.
        /// This value will be true only when the setup is started during install resume scenario.
        /// </summary>
        public bool IsRunningOnRestart { get; set; }

        /// <summary>
        /// When not resuming, the copy runs on a background task, so the backup path is still unset
        /// or old when the summary line below logs it.
        /// </summary>
        public void PrepareSetUpBackUpForIntermediateInstall()
        {
            try
            {
                //When process is not running after the restart copy the temp data to another location to invoke in resume of installation.
                if (!IsRunningOnRestart)
                {
                    // The task is not awaited, so exceptions inside the copy never reach this
                    // catch and are handled inside the copy method itself.
                    Task.Factory.StartNew(() =>
                    {
                        CopySetUpBackForSystemRestart();
                    });
                }
                else
                {
                    //When process is running after restart no need to copy it is already coped in temp folder. We just need to pass the exe path copid during restart to make totall back up avilable.
                    InstallerDataMgr.Instance.SetUpTempBackupExePath = Utility.GetApplicationFullPath();
                }
                Log.Summary.LogInformation("Setup backup exe path for system restart: " + InstallerDataMgr.Instance.SetUpTempBackupExePath);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Exception during preparing back up of set up data in temp folder. {0}",ex.Message);
            }
        }
       
        /// <summary>
        /// Deleting setup data form temp folder when the installation is finished (successfuly or not). 
        /// The deletion cannot be done synchronously as when we are in the location we cannot delete it.
        /// </summary>
        public void DeleteSetUpDataWhenInstallFinished()
        {
            try
            {
                // Exceptions thrown inside the task are not caught here; only a failure to start
                // the task reaches this catch.
                Task.Factory.StartNew(() =>
                {
                    DeleteSetUpDataIfNotInvokedFromBackUpPath();
                });                
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Exception during deleting back up of set up data in temp folder. {0}", ex.Message);
            }
            
        }

        /// <summary>
        /// Deletes the whole directory holding the backup exe, recursively. An empty backup path
        /// gives a null directory and nothing is deleted.
        /// </summary>
        private void DeleteSetUpDataIfNotInvokedFromBackUpPath()
        {
            try
            {
                string exeDir = Path.GetDirectoryName(InstallerDataMgr.Instance.SetUpTempBackupExePath);
                if (exeDir != null && Directory.Exists(exeDir))
                {
                    Directory.Delete(exeDir, true);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Exception during deleting back up of set up data in temp folder. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Empty and not called anywhere in this class.
        /// </summary>
        private void DeleteSetUpAfterSystemRestart()
        {

        }

        /// <summary>
        /// Copies the whole setup folder into a new randomly named folder under the user temp path,
        /// so a resume after reboot has every file it needs.
        /// </summary>
        private void CopySetUpBackForSystemRestart()
        {
            try
            {
                string exeDir = Path.GetDirectoryName(Utility.GetApplicationFullPath());
                string tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                Directory.CreateDirectory(tempPath);

                var diExeDir = new DirectoryInfo(exeDir);
                diExeDir.GetDirectories();
                diExeDir.GetFiles();

                CopySetUpData(diExeDir.FullName, tempPath, true);

                //Prepare back up installer/et path
                string exeName = Path.GetFileName(Utility.GetApplicationFullPath());
                string exePath = Path.Combine(tempPath, exeName);

                // An empty path marks a failed copy, and delete then skips it because the
                // directory name is null.
                InstallerDataMgr.Instance.SetUpTempBackupExePath = (File.Exists(exePath)) ? exePath : string.Empty;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Exception during copying back up of set up data in temp folder. {0}", ex.Message);
            }
        }

        /// <summary>
        /// Copies files first and then recurses into subfolders. Subfolders are listed before the
        /// existence check, so a missing source throws rather than just being logged.
        /// </summary>
        private void CopySetUpData(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            // If the source directory does not exist, log it.
            if (!dir.Exists)
            {
                Log.Detailed.LogInformation("Source directory does not exist or could not be found: {0}", sourceDirName);
            }

            // If the destination directory does not exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the file contents of the directory to copy.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                // Create the path to the new copy of the file.
                string destFileName = Path.Combine(destDirName, file.Name);

                // The false flag is passed on to the retry helper.
                Utility.CopyFileWithRetry(file.FullName, destFileName,false);
            }

            // If copySubDirs is true, copy the subdirectories.
            if (copySubDirs)
            {

                foreach (DirectoryInfo subdir in dirs)
                {
                    // Create the subdirectory.
                    string subDirDestPath = Path.Combine(destDirName, subdir.Name);

                    // Copy the subdirectories.
                    CopySetUpData(subdir.FullName, subDirDestPath, copySubDirs);
                }
            }
        }
    }
}
