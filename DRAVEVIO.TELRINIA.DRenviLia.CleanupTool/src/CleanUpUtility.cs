/*
 * Removes what an installed application leaves behind on a machine. It reads a cleanup
 * configuration embedded in the assembly, stops the processes it names and deletes the folders and
 * files it lists. It then imports embedded .reg files, deletes the registry keys it lists and sets
 * the process exit code. StartCleanUp drives the run, and LoadCleanUpConfiguration fills the
 * shared CleanUpConfigurationData field that each later step reads. File paths pass through
 * checkIfWindowsXp and ResolveEnvironmentVariablesInString before use, and registry paths are
 * split into a hive and a subkey by matching root-name prefixes. ResolveSilentArguments has to run
 * before StartCleanUp, because the static silent flag and log name it sets are read during the
 * run.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.CleanupTool
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;

    using DRAVEVIO.TELRINIA.DRenviLia.CleanupTool.Properties;
    using DRAVEVIO.TELRINIA.DRenviLia.Logging;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

    using Microsoft.Win32;

    /// <summary>
    /// CleanUpUtility class
    /// </summary>
    public class CleanUpUtility
    {
        /// <summary>
        /// Set only by LoadCleanUpConfiguration from the deserialized XML. It stays null if that
        /// load fails, and StartCleanUp then runs none of the cleanup steps.
        /// </summary>
        private CleanUpConfiguration CleanUpConfigurationData; //holds object whole of clean up configuration data

        /// <summary>
        /// HKEY_LOCAL_MACHINE, Registry root constant.
        /// </summary>
        private const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";

        /// <summary>
        /// LOCALMACHINE, Registry root constant.
        /// </summary>
        private const string LOCALMACHINE = "LOCALMACHINE";

        /// <summary>
        /// HKEY_CURRENT_USER, Registry root constant.
        /// </summary>
        private const string HKEY_CURRENT_USER = "HKEY_CURRENT_USER";

        /// <summary>
        /// CURRENTUSER Registry root constant.
        /// </summary>
        private const string CURRENTUSER = "CURRENTUSER";

        /// <summary>
        /// HKEY_CLASSES_ROOT, Registry root constant.
        /// </summary>
        private const string HKEY_CLASSES_ROOT = "HKEY_CLASSES_ROOT";

        /// <summary>
        /// CLASSESROOT, Registry root constant.
        /// </summary>
        private const string CLASSESROOT = "CLASSESROOT";

        /// <summary>
        /// HKEY_USERS Registry root constant.
        /// </summary>
        private const string HKEY_USERS = "HKEY_USERS";

        /// <summary>
        /// USERS, Registry root constant.
        /// </summary>
        private const string USERS = "USERS";

        /// <summary>
        /// HKEY_CURRENT_CONFIG, Registry root constant.
        /// </summary>
        private const string HKEY_CURRENT_CONFIG = "HKEY_CURRENT_CONFIG";

        /// <summary>
        /// CURRENTCONFIG, Registry root constant.
        /// </summary>
        private const string CURRENTCONFIG = "CURRENTCONFIG";

        /// <summary>
        /// Used to hold status of silent mode
        /// </summary>
        public static bool isSilentActivity = false;

        /// <summary>
        /// Default log name base with a {0} placeholder. ResolveSilentArguments replaces it whole
        /// with the value of the /l argument and passes the same value to RollingFileLogger.
        /// </summary>
        public static string logFile = "DriveApplicationBuilderInstaller_{0}";

        /// <summary>
        /// Performs all clean up activity
        /// </summary>
        /// <returns>true</returns>
        public bool StartCleanUp()
        {
            try
            {
                // The exit code starts at -1, so a run the user cancels at the prompt ends with
                // -1, which is distinct from the 0 and 1 set after the steps.
                Environment.ExitCode = -1;
                // In silent mode the confirmation prompt and every result message box are skipped.
                // The flag is set by ResolveSilentArguments.
                if (isSilentActivity == false)
                {
                    if (MessageBox.Show(Resources.CleanUpWarning, "Drive Application Builder", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                    {
                        // Answering No returns true without loading the configuration or changing
                        // anything on the machine.
                        return true;
                    }
                }

                bool status = true;
                Log.Summary.LogInformation("Starting CleanUp Activity");
                Log.Detailed.LogInformation("Loading Cleanup Configuration File");
                // A failed load returns false here, so the run reports failure with exit code 1
                // even though no cleanup step runs.
                status = this.LoadCleanUpConfiguration();
                Log.Detailed.LogInformation("Loaded Cleanup Configuration File");
                if (this.CleanUpConfigurationData != null)
                {
                    // Processes are stopped before folders and files are deleted, because a file
                    // held open by a running process usually cannot be deleted.
                    Log.Detailed.LogInformation("Do Stop all running processes activity");
                    // Each step is combined into status, so a failure in any step decides the
                    // exit code.
                    status &= this.StopAllProcessAndService();
                    Log.Detailed.LogInformation("Do Delete all folders activity");
                    // The &= operator on bools evaluates its right side every time, so later steps
                    // still run after an earlier one has failed.
                    status &= this.DeleteFolders();
                    Log.Detailed.LogInformation("Do Delete all files activity");
                    status &= this.DeleteFiles();
                    Log.Detailed.LogInformation("Do Clean registry activity activity");
                    // The embedded .reg files are imported first, and then ClearAllRegistryEntries
                    // deletes the individual keys listed in the configuration.
                    status &= this.ClearRegistryEntriesByInstallingRegFiles();
                    status &= this.ClearAllRegistryEntries();
                }
                   
                Log.Summary.LogInformation("Finished CleanUp Activity");
                if (status == true)
                {
                    // Exit code 0 means every step succeeded; 1 means a step failed or an
                    // exception escaped.
                    Environment.ExitCode = 0;
                    if (isSilentActivity == false)
                    {
                        MessageBox.Show(Resources.CleanUpSuccessfull, "Drive Application Builder", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                    return true;
                }
                else
                {
                    if (isSilentActivity == false)
                    {
                        MessageBox.Show(Resources.CleanUpNotSuccessfull, "Drive Application Builder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    Environment.ExitCode = 1;
                    return false;
                }
            }
            catch (Exception exception)
            {
                // Any exception that a step lets escape ends up here and gives exit code 1.
                // Examples are a process error type that StopAllProcessAndService does not catch,
                // or a version that GetApplicationMajorVersion cannot parse.
                Log.Detailed.LogInformation("Full Clean up might not have achived the clean up ended with following Exception : {0} occured in {1}{2} at {3}", exception.Message, System.Environment.NewLine, exception.StackTrace, exception.Source);
                if (isSilentActivity == false)
                {
                    MessageBox.Show(Resources.CleanUpNotSuccessfull, "Drive Application Builder", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                Environment.ExitCode = 1;
                return false;
            }
        }

        /// <summary>
        /// Stop all running processes
        /// </summary>
        /// <returns>true</returns>
        private bool StopAllProcessAndService()
        {
            Process[] allProcessRunning = Process.GetProcesses(); ////get all running processes

            // A missing configuration or a missing ProcessesToBeStopped list counts as success.
            if (this.CleanUpConfigurationData == null || this.CleanUpConfigurationData.ProcessesToBeStopped == null)
            {
                return true;
            }

            if (this.CleanUpConfigurationData.ProcessesToBeStopped.Any())
            {
                bool status = true;
                foreach (object xmlNode in this.CleanUpConfigurationData.ProcessesToBeStopped)
                {
                    // XmlSerializer turns each object-typed element into an XmlNode[] of its child
                    // nodes. The first node's Value is used as the process name. Items that are
                    // not XmlNode[], or that are empty, are skipped.
                    XmlNode[] processName = xmlNode as XmlNode[];
                    if (processName != null && processName.Any())
                    {
                        try
                        {
                            // GetProcessesByName matches the bare process name with no path or
                            // extension. When nothing is running under that name it returns an
                            // empty array, which leaves status unchanged.
                            Process[] runningProcess = Process.GetProcessesByName(processName.FirstOrDefault().Value);
                            foreach (var process in runningProcess)
                            {
                                Log.Detailed.LogInformation("Stopping Process: {0}", process.ProcessName);
                                process.Kill();
                                // Waiting after Kill makes sure the process has ended before the
                                // folder and file deletions start.
                                process.WaitForExit();
                            }
                        }
                        catch (InvalidOperationException exception)
                        {
                            // A failure skips the remaining processes of this name but not the
                            // other names in the list, and marks the whole step as failed.
                            status = false;
                            Log.Detailed.LogInformation("An error occured while stopping Process: {0}{1}it failed with following error :{2}{3}", processName.FirstOrDefault().Value, Environment.NewLine, Environment.NewLine, exception.Message);
                        }
                        catch (Win32Exception exception)
                        {
                            status = false;
                            Log.Detailed.LogInformation("An error occured while stopping Process: {0}{1}it failed with following error :{2}{3}", processName.FirstOrDefault().Value, Environment.NewLine, Environment.NewLine, exception.Message);
                        }
                        catch (NotSupportedException exception)
                        {
                            status = false;
                            Log.Detailed.LogInformation("An error occured while stopping Process: {0}{1}it failed with following error : {2}{3}", processName.FirstOrDefault().Value, Environment.NewLine, Environment.NewLine, exception.Message);
                        }
                    }
                }

                return status;
            }

            return false;
        }

        /// <summary>
        /// Deletes all folders based on configuration xml file
        /// </summary>
        /// <returns>true if succeede</returns>
        private bool DeleteFolders()
        {
            // A missing configuration or a missing FoldersToDelete list counts as success.
            if (this.CleanUpConfigurationData == null || this.CleanUpConfigurationData.FoldersToDelete == null)
            {
                return true;
            }

            if (this.CleanUpConfigurationData.FoldersToDelete.Any())
            {
                Log.Detailed.LogInformation("Started deleting folders");
                bool status = true;
                foreach (object xmlNode in this.CleanUpConfigurationData.FoldersToDelete)
                {
                    // Entries have the same XmlNode[] shape as the process list, and the first
                    // node's Value holds the directory path.
                    XmlNode[] folderToDeleteArray = xmlNode as XmlNode[];
                    if (folderToDeleteArray != null && folderToDeleteArray.Any())
                    {
                        try
                        {
                            string directoryPath = folderToDeleteArray.FirstOrDefault().Value;
                            // On version 5.x systems, the path text in
                            // Constants.progDataForNewerthanWinXp is replaced by
                            // Constants.progDataForXp before any variables are expanded.
                            if (CleanUpUtility.checkIfWindowsXp())
                            {
                                directoryPath = directoryPath.Replace(Constants.progDataForNewerthanWinXp, Constants.progDataForXp);
                            }

                            // Line breaks inside the element text and any surrounding whitespace
                            // are removed before %variables% are expanded. A path that ends up
                            // empty is skipped without error.
                            directoryPath = CleanUpUtility.ResolveEnvironmentVariablesInString(directoryPath.Trim().Replace(Environment.NewLine, string.Empty));
                            if (!string.IsNullOrEmpty(directoryPath))
                            {
                                Log.Detailed.LogInformation("Now deleting Directory {0}", directoryPath);
                                DirectoryInfo directory = new DirectoryInfo(directoryPath);
                                // A directory that does not exist is not treated as an error.
                                if (directory.Exists)
                                {
                                    // Each file in the whole tree is set to Normal and deleted
                                    // first, because a recursive delete fails on read-only files.
                                    // This also logs every file that is removed.
                                    foreach (FileInfo file in new DirectoryInfo(directoryPath).GetFiles("*.*", SearchOption.AllDirectories))
                                    {
                                        Log.Detailed.LogInformation("Deleting file {0}", file.FullName);
                                        file.Attributes = FileAttributes.Normal;
                                        file.Delete();
                                    }

                                    // The directory's own attributes are cleared, and then
                                    // Delete(true) removes the subdirectories that remain.
                                    directory.Attributes = FileAttributes.Normal;
                                    directory.Delete(true); ////deletes everything inside directorypath 
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // A bad entry marks the step as failed, but the loop goes on with the
                            // next folder.
                            status = false;
                            Log.Detailed.LogInformation("An error occured while deleting the folder: {0}{1}it ended with following error : {2}{3}", folderToDeleteArray.FirstOrDefault().Value, Environment.NewLine, Environment.NewLine, exception.Message);
                        }
                    }
                }

                return status;
            }

            // An empty FoldersToDelete list counts as success.
            return true;
        }

        /// <summary>
        /// Deletes all files based on configuration xml file
        /// </summary>
        /// <returns>true if succeed</returns>
        private bool DeleteFiles()
        {
            // A missing configuration or a missing FilesToDelete list counts as success.
            if (this.CleanUpConfigurationData == null || this.CleanUpConfigurationData.FilesToDelete == null)
            {
                return true;
            }

            Log.Detailed.LogInformation("File Found to delete");
            if (this.CleanUpConfigurationData.FilesToDelete.Any())
            {
                Log.Detailed.LogInformation("Started deleting Files");
                bool status = true;
                foreach (object xmlNode in this.CleanUpConfigurationData.FilesToDelete)
                {
                    XmlNode[] filePathArray = xmlNode as XmlNode[];
                    if (filePathArray != null && filePathArray.Any())
                    {
                        try
                        {
                            string filePath = filePathArray.FirstOrDefault().Value;
                            if (CleanUpUtility.checkIfWindowsXp())
                            {
                                filePath = filePath.Replace(Constants.progDataForNewerthanWinXp, Constants.progDataForXp);
                            }

                            // Paths get the same treatment as in DeleteFolders: trimmed, line
                            // breaks removed and environment variables expanded. An empty result
                            // is skipped.
                            filePath = CleanUpUtility.ResolveEnvironmentVariablesInString(filePath.Trim().Replace(Environment.NewLine, string.Empty));
                            if (!string.IsNullOrEmpty(filePath))
                            {
                                FileInfo file = new FileInfo(filePath);
                                // A file that does not exist is skipped without being counted as a
                                // failure.
                                if (file.Exists)
                                {
                                    Log.Detailed.LogInformation("Deleting file {0}", file.FullName);
                                    // The attributes are reset first, so a read-only file can
                                    // still be deleted.
                                    file.Attributes = FileAttributes.Normal;
                                    file.Delete();
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            // A failed file marks the step as failed, and the loop continues with
                            // the next entry.
                            status = false;
                            Log.Detailed.LogInformation("An error occured while deleting the folder: {0}{1}it ended with following error : {2}{3}", filePathArray.FirstOrDefault().Value, Environment.NewLine, Environment.NewLine, exception.Message);
                        }
                    }
                }

                return status;
            }

            return true;
        }

        /// <summary>
        /// Helper method to install reg file to MSI
        /// </summary>
        /// <returns>true if succeed or false in case of failure</returns>
        private bool ClearRegistryEntriesByInstallingRegFiles()
        {
            Log.Detailed.LogInformation("Started cleaning registry");
            bool status = true;
            // A null result means there is no configuration or no RegistryCleanUp section. The
            // loop is then skipped and status stays true.
            List<string> registryFileNames = this.GetAllRegistryCleanUpFileNames();
            if (registryFileNames != null)
            {
                foreach (string registryFileName in registryFileNames)
                {
                    try
                    {
                        // InstallRegFile writes the embedded file to the temp folder, imports it
                        // and checks that the keys it deletes are gone.
                        status = this.InstallRegFile(registryFileName);
                    }
                    catch (Exception exception)
                    {
                        status = false;
                        Log.Detailed.LogInformation("An error occured while clearing Registry Entries with file: {0}{1}it ended with following error :{2}{3}", registryFileName, Environment.NewLine, Environment.NewLine, exception.Message);
                    }
                }
            }

            return status;
        }

        /// <summary>
        /// Creates file and writes contents in it
        /// </summary>
        /// <param name="fullFilePathName">fullFilePathName</param>
        /// <param name="contents">contents</param>
        public static void CreateFileAndWriteContents(string fullFilePathName, string contents)
        {
            // Every exception is swallowed here, so a caller learns of a failure only when it
            // later tries to read the file.
            try
            {
                if (File.Exists(fullFilePathName))
                {
                    // An existing file is deleted first, and FileMode.Create below also truncates
                    // any file it finds.
                    File.Delete(fullFilePathName);
                }

                //// making sure directory exists or not
                DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(fullFilePathName));
                // The missing parent directory chain is created, so the FileStream below can open
                // the path.
                if (!directoryInfo.Exists)
                {
                    directoryInfo.Create();
                }

                // Path.Combine with a single argument returns that path unchanged.
                using (FileStream fileStream = new FileStream(Path.Combine(fullFilePathName), FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream))
                    {
                        streamWriter.Write(contents);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Installs reg file
        /// </summary>
        /// <param name="fileName">reg file name</param>
        /// <returns>boll value</returns>
        private bool InstallRegFile(string fileName)
        {
            // Returns true only if the import ran without an exception and none of the keys the
            // file deletes can still be opened.
            bool status = false;
            // The temp copy goes into the same RenviLiaCleanUP temp folder that
            // LoadCleanUpConfiguration uses.
            string regFilePath = Path.Combine(Path.GetTempPath(), "RenviLiaCleanUP", fileName);
            try
            {
                string regFileContents;
                Assembly calledAssembly = Assembly.GetExecutingAssembly();
                // The resource name is the Resources namespace prefix plus fileName, so each
                // configured name must match an embedded resource exactly. If none matches, the
                // stream is null, the StreamReader constructor throws, and the catch returns
                // false.
                using (Stream stream = calledAssembly.GetManifestResourceStream("DRAVEVIO.TELRINIA.DRenviLia.CleanupTool.Resources." + fileName))
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        regFileContents = streamReader.ReadToEnd();
                    }
                }

                CreateFileAndWriteContents(regFilePath, regFileContents);
                Log.Detailed.LogInformation("installing registry file : {0}", regFilePath);
                // Starts the process named by Constants.RegistryEditorProcessName with /s and the
                // quoted temp path, then waits for it to exit before the registry is checked.
                Process.Start(Constants.RegistryEditorProcessName, " /s \"" + regFilePath + "\"").WaitForExit();

                //// checking if all keys have been deleted
                Log.Detailed.LogInformation("Checking if all keys in reg file is really deleted  from registry:");
                status = true;
                // The keys to verify are read from the [-...] deletion headers of the same file.
                List<string> allKeys = this.GetRegistryKeysFromRegFile(regFilePath);
                foreach (string keyPath in allKeys)
                {
                    // If a key can still be opened, the import left it in place. One such key is
                    // enough to fail.
                    RegistryKey keyHandle = this.OpenRegistryKey(keyPath);
                    if (keyHandle != null)
                    {
                        status = false;
                        break;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("An error occured while clearing Registry Entries with file: {0}{1}it ended with following error :{2}{3}", regFilePath, Environment.NewLine, Environment.NewLine, exception.Message);
                status = false;
            }
            finally
            {
                // The temp copy is removed whether the import succeeded or not.
                if (File.Exists(regFilePath))
                {
                    File.Delete(regFilePath);
                }
            }

            return status;
        }

        /// <summary>
        /// Opens registry key based on keypath string
        /// </summary>
        /// <param name="keyPath">input keypath</param>
        /// <returns>return null or RegistryKey object based on key opened are not</returns>
        private RegistryKey OpenRegistryKey(string keyPath)
        {
            // The root name, in long or short form, picks the hive. The rest of the path, with
            // leading backslashes trimmed, is opened read-only under that hive. For example,
            // HKEY_CURRENT_USER\Software\X opens Software\X under Registry.CurrentUser. OpenSubKey
            // returns null for a missing key, and an unknown root also returns null, so both read
            // as deleted to InstallRegFile.
            if (keyPath.StartsWith(CleanUpUtility.LOCALMACHINE) || keyPath.StartsWith(CleanUpUtility.HKEY_LOCAL_MACHINE))
            {
                string subKeyRelativePath = keyPath.Replace(CleanUpUtility.LOCALMACHINE, string.Empty).Replace(CleanUpUtility.HKEY_LOCAL_MACHINE, string.Empty).TrimStart(new[] { '\\' });
                return Registry.LocalMachine.OpenSubKey(subKeyRelativePath);
            }
            else if (keyPath.StartsWith(CleanUpUtility.CURRENTUSER) || keyPath.StartsWith(CleanUpUtility.HKEY_CURRENT_USER))
            {
                string subKeyRelativePath = keyPath.Replace(CleanUpUtility.CURRENTUSER, string.Empty).Replace(CleanUpUtility.HKEY_CURRENT_USER, string.Empty).TrimStart(new[] { '\\' });
                return Registry.CurrentUser.OpenSubKey(subKeyRelativePath);
            }
            else if (keyPath.StartsWith(CleanUpUtility.CLASSESROOT) || keyPath.StartsWith(CleanUpUtility.HKEY_CLASSES_ROOT))
            {
                string subKeyRelativePath = keyPath.Replace(CleanUpUtility.CLASSESROOT, string.Empty).Replace(CleanUpUtility.HKEY_CLASSES_ROOT, string.Empty).TrimStart(new[] { '\\' });
                return Registry.ClassesRoot.OpenSubKey(subKeyRelativePath);
            }
            else if (keyPath.StartsWith(CleanUpUtility.USERS) || keyPath.StartsWith(CleanUpUtility.HKEY_USERS))
            {
                // HKEY_USERS is removed before USERS because USERS is contained in it. In the
                // other order, HKEY_USERS\S would become HKEY_\S.
                string subKeyRelativePath = keyPath.Replace(CleanUpUtility.HKEY_USERS, string.Empty).Replace(CleanUpUtility.USERS, string.Empty).TrimStart(new[] { '\\' });
                return Registry.Users.OpenSubKey(subKeyRelativePath);
            }
            else if (keyPath.StartsWith(CleanUpUtility.CURRENTCONFIG) || keyPath.StartsWith(CleanUpUtility.HKEY_CURRENT_CONFIG))
            {
                string subKeyRelativePath = keyPath.Replace(CleanUpUtility.CURRENTCONFIG, string.Empty).Replace(CleanUpUtility.HKEY_CURRENT_CONFIG, string.Empty).TrimStart(new[] { '\\' });
                return Registry.CurrentConfig.OpenSubKey(subKeyRelativePath);
            }

            return null;
        }

        /// <summary>
        /// Helper method to get register keys from reg file
        /// </summary>
        /// <param name="filePath">path of .reg file</param>
        /// <returns>list containning all regiter info </returns>
        private List<string> GetRegistryKeysFromRegFile(string filePath)
        {
            // keys is created at the start of the try, so a read failure returns the keys parsed
            // so far, normally an empty list rather than null.
            List<string> keys = null;
            StreamReader streamReader = null;
            try
            {
                keys = new List<string>();
                streamReader = new StreamReader(filePath);
                // Splitting on "[-" cuts the text at each key-deletion header of a .reg file, and
                // the text before the first ']' in each piece is the key path. For example, the
                // line [-HKEY_CURRENT_USER\Software\X] gives the piece
                // "HKEY_CURRENT_USER\Software\X]" and the key HKEY_CURRENT_USER\Software\X. Any
                // piece without a ']' is dropped.
                string[] sections = streamReader.ReadToEnd().Split(new[] { "[-" }, StringSplitOptions.None);

                foreach (string section in sections)
                {
                    if (section.Contains(@"]"))
                    {
                        keys.Add(section.Substring(0, section.IndexOf(']')));
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("There was an error while geeting registry keys from regfile {0}", exception.Message);
            }
            finally
            {
                if (streamReader != null)
                {
                    streamReader.Close();
                }
            }

            return keys;
        }

        /// <summary>
        /// helper method to get reg file list based on bitness of OS
        /// </summary>
        /// <returns>string list </returns>
        private List<string> GetAllRegistryCleanUpFileNames()
        {
            object[] registryFiles = null;
            List<string> regFileNamesList = new List<string>();
            // Returns null, not an empty list, when the configuration or its RegistryCleanUp
            // section is absent.
            if (this.CleanUpConfigurationData == null || this.CleanUpConfigurationData.RegistryCleanUp == null)
            {
                return null;
            }

            // Only the list that matches the OS bitness is used. If that list is null or empty, no
            // file is chosen, even when the other list has entries.
            if (Environment.Is64BitOperatingSystem && this.CleanUpConfigurationData.RegistryCleanUp.RegistryFiles64 != null &&
                this.CleanUpConfigurationData.RegistryCleanUp.RegistryFiles64.Any())
            {
                registryFiles = this.CleanUpConfigurationData.RegistryCleanUp.RegistryFiles64;
            }
            else if (!Environment.Is64BitOperatingSystem && this.CleanUpConfigurationData.RegistryCleanUp.RegistryFiles32 != null && this.CleanUpConfigurationData.RegistryCleanUp.RegistryFiles32.Any())
            {
                registryFiles = this.CleanUpConfigurationData.RegistryCleanUp.RegistryFiles32;
            }

            if (registryFiles != null && registryFiles.Any())
            {
                // The foreach casts each item to XmlNode[]. The first node's Value is taken as the
                // resource file name unchanged; unlike registry key entries, it is not formatted
                // with the major version.
                foreach (XmlNode[] registryFileArray in registryFiles)
                {
                    if (registryFileArray != null && registryFileArray.Any())
                    {
                        try
                        {
                            regFileNamesList.Add(registryFileArray.FirstOrDefault().Value);
                        }
                        catch (Exception)
                        {
                            ////no need to log this
                        }
                    }
                }
            }

            return regFileNamesList;
        }

        /// <summary>
        /// helper methos to check if current os is Windows XP or not
        /// </summary>
        /// <returns>bool value</returns>
        public static bool checkIfWindowsXp()
        {
            // Version 5 with minor 0, 1 or 2 counts as a match; 4.x, and 6.0 and later, do not.
            Version osVersion = Environment.OSVersion.Version;
            if (osVersion.Major == 5 && osVersion.Minor <= 2)
            {
                ////this is because in windows XP enviorment variable for program data is used as AllUserProfile
                ////but in our clean up xml we use 'Program data' environment variable, to clean up 
                ////logic which use keyword 'ProgramData' will just replace it with 'ALLUSERSPROFILE' with 'Application Data'
                return true;
            }

            return false;
        }

        /// <summary>
        /// resolved none resolved strings
        /// </summary>
        /// <param name="inputUnresolvedString">inputUnresolvedString</param>
        /// <returns>string</returns>
        public static string ResolveEnvironmentVariablesInString(string inputUnresolvedString)
        {
            string returnString = inputUnresolvedString;
            // A string with no '%' is returned as it is, without trimming.
            if (returnString.Contains("%"))
            {
                ////checks if bit ness
                if (!Environment.Is64BitOperatingSystem)
                {
                    // On a 32-bit OS the variables are expanded as written. The characters listed
                    // by Path.GetInvalidPathChars are then trimmed from both ends.
                    returnString = Environment.ExpandEnvironmentVariables(returnString);
                    returnString = returnString.Trim(Path.GetInvalidPathChars());
                }
                else
                {
                    int lastPercentIndex = 0;
                    string changedString = string.Empty;
                    // Only the text up to and including the last '%' is compared,
                    // case-insensitively, against %CommonProgramFiles%, %ProgramFiles% and
                    // %System%. For example, %ProgramFiles%\App has its last '%' at index 13, so
                    // it becomes %ProgramFiles(x86)%\App before expansion. A string with two
                    // variables, such as %ProgramFiles%\%X%, does not match and is expanded
                    // unchanged.
                    lastPercentIndex = returnString.LastIndexOf("%");
                    string truncatedString = returnString.Substring(0, lastPercentIndex + 1);
                    if (string.Equals(truncatedString.Trim(System.IO.Path.GetInvalidPathChars()), "%CommonProgramFiles%", StringComparison.CurrentCultureIgnoreCase) || string.Equals(truncatedString.Trim(System.IO.Path.GetInvalidPathChars()), "%ProgramFiles%", StringComparison.CurrentCultureIgnoreCase) || string.Equals(truncatedString.Trim(System.IO.Path.GetInvalidPathChars()), "%System%", StringComparison.CurrentCultureIgnoreCase))
                    {
                        changedString = returnString.Substring(0, lastPercentIndex) + "(x86)" + "%" + returnString.Substring(lastPercentIndex + 1, returnString.Length - lastPercentIndex - 1);
                    }
                    else
                    {
                        changedString = returnString;
                    }

                    // ExpandEnvironmentVariables leaves any name it cannot resolve in place,
                    // together with its '%' signs.
                    returnString = Environment.ExpandEnvironmentVariables(changedString); ////this will expand specific variable
                    returnString = returnString.Trim(Path.GetInvalidPathChars());
                }
            }

            return returnString;
        }

        /// <summary>
        /// Loads whole XMl into Object
        /// </summary>
        /// <returns>bool</returns>
        public bool LoadCleanUpConfiguration()
        {
            // The configuration is written to a temp file in the RenviLiaCleanUP folder, which
            // InstallRegFile also uses, and is then deserialized from that file.
            string filePath = Path.Combine(Path.GetTempPath(), "RenviLiaCleanUP", "CleanupConfigFile.xml");
            string applicationMajorVersion = this.GetApplicationMajorVersion();
            try
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Path.GetTempPath(), "RenviLiaCleanUP"));
                string fileContent;
                Assembly calledAssembly = Assembly.GetExecutingAssembly();
                using (Stream stream = calledAssembly.GetManifestResourceStream(Constants.cleanUpConfigurationResourceFile))
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        // The embedded XML is used as a format string, and each {0} becomes the
                        // major version, for example 5.0. Any literal brace in it must be doubled,
                        // because a malformed string throws FormatException and the load returns
                        // false.
                        fileContent = string.Format(streamReader.ReadToEnd(), applicationMajorVersion);
                    }
                }

                // CreateFileAndWriteContents swallows its own errors, so a failed write only shows
                // up when the file is read below, and the catch then returns false.
                CleanUpUtility.CreateFileAndWriteContents(filePath, fileContent);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(CleanUpConfiguration));
                // Setting XmlResolver to null keeps the reader from resolving external resources
                // that the document references.
                this.CleanUpConfigurationData = (CleanUpConfiguration)xmlSerializer.Deserialize(new XmlTextReader(filePath) { XmlResolver = null });
                return true;
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("An error occured while reading cleanup configuration file, it ended with exception :{0}{1}", Environment.NewLine, exception.Message);
                return false;
            }
        }

        /// <summary>
        /// resets instllation statys
        /// </summary>
        /// <returns>bool</returns>
        private bool ResetInstallationStatus()
        {
            this.ResetInstalledPackagesStatus();
            return true;
        }

        /// <summary>
        /// Resets installed packages
        /// </summary>
        /// <returns></returns>
        private bool ResetInstalledPackagesStatus()
        {
            // The directory is the installer folder under the common application data folder,
            // passed through Utility.GetFilePathWithMajorVersion. It is created if it is missing.
            string installedPackageDirPath = Utility.GetFilePathWithMajorVersion(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Constants.installerDirectoryName));
            DirectoryInfo directory = new DirectoryInfo(installedPackageDirPath);
            if (!directory.Exists)
            {
                directory.Create();
            }

            // Writes an XML declaration and an empty InstalledPackages root element to
            // InstalledPackages.xml in that directory.
            StreamWriter writer = new StreamWriter(new FileStream(Path.Combine(installedPackageDirPath, "InstalledPackages.xml"), FileMode.OpenOrCreate, FileAccess.ReadWrite));
            writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            writer.WriteLine("<InstalledPackages></InstalledPackages>");
            writer.Close();
            return false;
        }

        public static void ResolveSilentArguments(string[] args)
        {
            // Arguments are matched by prefix, so any argument that begins with /s turns silent
            // mode on, and the last /l argument sets the log name.
            foreach (string arg in args)
            {
                if (arg.StartsWith("/s"))
                {
                    CleanUpUtility.isSilentActivity = true;
                }
                else if (arg.StartsWith("/l"))
                {
                    // Every occurrence of /l is removed and surrounding double quotes are trimmed.
                    // For example, /l"C:\logs\run.log" gives C:\logs\run.log.
                    CleanUpUtility.logFile = arg.Replace("/l", string.Empty).Trim(new char[]{'"'});
                    RollingFileLogger.LogFileNameBase = CleanUpUtility.logFile;
                }
            }
        }

        private bool ClearAllRegistryEntries()
        {
            Log.Detailed.LogInformation("Started cleaning registry keys ");
            bool status = true;
            // A null list means there is no configuration or no RegistryCleanUp section, and
            // status stays true.
            List<string> listRegKeys = this.GetAllRegistryKeys();
            if (listRegKeys != null)
            {
                foreach (string regKey in listRegKeys)
                {
                    try
                    {
                        if (regKey.StartsWith(CleanUpUtility.HKEY_LOCAL_MACHINE))
                        {
                            string subKeyRelativePath = regKey.Replace(CleanUpUtility.LOCALMACHINE, string.Empty).Replace(CleanUpUtility.HKEY_LOCAL_MACHINE, string.Empty).TrimStart(new[] { '\\' });
                            // Each key is opened first so that absent keys are skipped quietly,
                            // because DeleteSubKey throws for a missing key by default.
                            // DeleteSubKey also throws when the key still has subkeys, and the
                            // catch records that as a failure.
                            if (Registry.LocalMachine.OpenSubKey(subKeyRelativePath) != null)
                            {
                                Registry.LocalMachine.DeleteSubKey(subKeyRelativePath);
                            }
                        }
                        else if (regKey.StartsWith(CleanUpUtility.CURRENTUSER) || regKey.StartsWith(CleanUpUtility.HKEY_CURRENT_USER))
                        {
                            string subKeyRelativePath = regKey.Replace(CleanUpUtility.CURRENTUSER, string.Empty).Replace(CleanUpUtility.HKEY_CURRENT_USER, string.Empty).TrimStart(new[] { '\\' });
                            if (Registry.CurrentUser.OpenSubKey(subKeyRelativePath) != null)
                            {
                                Registry.CurrentUser.DeleteSubKey(subKeyRelativePath);
                            }
                        }
                        else if (regKey.StartsWith(CleanUpUtility.CLASSESROOT) || regKey.StartsWith(CleanUpUtility.HKEY_CLASSES_ROOT))
                        {
                            string subKeyRelativePath = regKey.Replace(CleanUpUtility.CLASSESROOT, string.Empty).Replace(CleanUpUtility.HKEY_CLASSES_ROOT, string.Empty).TrimStart(new[] { '\\' });
                            if (Registry.ClassesRoot.OpenSubKey(subKeyRelativePath) != null)
                            {
                                Registry.ClassesRoot.DeleteSubKey(subKeyRelativePath);
                            }
                        }
                        else if (regKey.StartsWith(CleanUpUtility.USERS) || regKey.StartsWith(CleanUpUtility.HKEY_USERS))
                        {
                            string subKeyRelativePath = regKey.Replace(CleanUpUtility.HKEY_USERS, string.Empty).Replace(CleanUpUtility.USERS, string.Empty).TrimStart(new[] { '\\' });
                            if (Registry.Users.OpenSubKey(subKeyRelativePath) != null)
                            {
                                Registry.Users.DeleteSubKey(subKeyRelativePath);
                            }
                        }
                        else if (regKey.StartsWith(CleanUpUtility.CURRENTCONFIG) || regKey.StartsWith(CleanUpUtility.HKEY_CURRENT_CONFIG))
                        {
                            string subKeyRelativePath = regKey.Replace(CleanUpUtility.CURRENTCONFIG, string.Empty).Replace(CleanUpUtility.HKEY_CURRENT_CONFIG, string.Empty).TrimStart(new[] { '\\' });
                            if (Registry.CurrentConfig.OpenSubKey(subKeyRelativePath) != null)
                            {
                                Registry.CurrentConfig.DeleteSubKey(subKeyRelativePath);
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        // A failed key is logged without its path, and the loop moves on to the
                        // next key.
                        status = false;
                        Log.Detailed.LogInformation("An error occured while clearing Registry Entries{0}it ended with following error :{1}{2}", Environment.NewLine, Environment.NewLine, exception.Message);
                    }
                }
            }

            return status;
        }

        private List<string> GetAllRegistryKeys()
        {
            object[] registryEntries = null;
            List<string> regEntriesList = new List<string>();
            string appMajorVersion = this.GetApplicationMajorVersion();
            if (this.CleanUpConfigurationData == null || this.CleanUpConfigurationData.RegistryCleanUp == null)
            {
                // Returns null, not an empty list, when the configuration or its RegistryCleanUp
                // section is absent.
                return null;
            }

            // Picks the 64-bit or the 32-bit entry list by OS bitness. If the matching list is
            // null or empty, the result is empty.
            if (Environment.Is64BitOperatingSystem && this.CleanUpConfigurationData.RegistryCleanUp.RegistryEntry64 != null && this.CleanUpConfigurationData.RegistryCleanUp.RegistryEntry64.Any())
            {
                registryEntries = this.CleanUpConfigurationData.RegistryCleanUp.RegistryEntry64;
            }
            else if (!Environment.Is64BitOperatingSystem && this.CleanUpConfigurationData.RegistryCleanUp.RegistryEntry32 != null && this.CleanUpConfigurationData.RegistryCleanUp.RegistryEntry32.Any())
            {
                registryEntries = this.CleanUpConfigurationData.RegistryCleanUp.RegistryEntry32;
            }

            if (registryEntries != null && registryEntries.Any())
            {
                foreach (XmlNode[] registryEntryArray in registryEntries)
                {
                    if (registryEntryArray != null && registryEntryArray.Any())
                    {
                        try
                        {
                            // Each entry is a format string. For example,
                            // HKEY_CURRENT_USER\Software\X\{0} with version 5.0 becomes
                            // HKEY_CURRENT_USER\Software\X\5.0. An entry with a malformed format
                            // is logged and dropped.
                            regEntriesList.Add(string.Format(registryEntryArray.FirstOrDefault().Value, appMajorVersion));
                        }
                        catch (Exception exception)
                        {
                            Log.Detailed.LogInformation("Something Went wrong while getting list of cleanup registry keys {0}", exception.Message);
                        }
                    }
                }
            }

            return regEntriesList;
        }

        private string GetApplicationMajorVersion()
        {
            // ProductVersion must parse as a Version with at least two parts, e.g. "5.2.1", which
            // gives "5.0"; otherwise this throws, before the try block in LoadCleanUpConfiguration.
            Version appVersion = new Version(Application.ProductVersion);
            return string.Format("{0}.0", appVersion.Major);
        }
    }
}
