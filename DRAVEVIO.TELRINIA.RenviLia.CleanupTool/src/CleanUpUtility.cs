/*
 * Removes leftover processes, folders, files and registry keys listed in an XML cleanup
 * configuration. That configuration is embedded in the assembly, copied to a RenviLiaCleanUP
 * folder under the temp path and deserialized into CleanUpConfiguration. Either StartSilentCleanUp
 * or CleanupSelectedItem first loads it into the shared CleanUpConfigurationData field, then calls
 * the Clear methods, which pass work to helpers for processes, folders, files, .reg imports and
 * direct key deletion. Each helper logs and absorbs its own errors and reports a bool, which the
 * Clear methods fold into result flags held in instance fields. Those flags set the process exit
 * code and, on the interactive path, a message box listing the failed steps.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using System.Xml.Serialization;
using System.Linq;
using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;
using DRAVEVIO.TELRINIA.RenviLia.CleanupTool.Properties;

namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool
{
    /// <summary>
    /// Holds one loaded configuration and one set of result flags per instance; the flags start
    /// true and are never reset, so a second run on the same instance keeps any failure recorded by
    /// the first.
    /// </summary>
    public class CleanUpUtility
    {
        #region Private Members
        /// <summary>
        /// Each result flag starts true and is overwritten only when its step actually runs, so a
        /// skipped step (unchecked in the list, or absent from the configuration) counts as a
        /// success for both the exit code and the message.
        /// </summary>
        private bool _loadConfigurationSucceeded = true;
        private bool _cleanAutomationBuilderSucceeded = true;
        private bool _cleanPanelBuilderSucceeded = true;
        private bool _cleanDriveComposerSucceeded = true;
        /// <summary>
        /// Becomes false only when an exception escapes to the top-level catch of an entry method;
        /// it adds no line to the user message but still turns the result into a warning and exit
        /// code 1.
        /// </summary>
        private bool _uneventfulCleanUp = true;
        /// <summary>
        /// Set by LoadCleanUpConfiguration and null after a failed load; every helper reads the
        /// sections to clean from here, so it must be loaded before any Clear method runs.
        /// </summary>
        private CleanUpConfiguration CleanUpConfigurationData;
        /// <summary>
        /// Hive prefixes accepted at the start of a configured key path, each in a full form and a
        /// short form without underscores; OpenRegistryKey and DeleteRegistryKey strip the matching
        /// prefix and open the rest under the corresponding Registry root.
        /// </summary>
        private const string HKEY_LOCAL_MACHINE = "HKEY_LOCAL_MACHINE";
        private const string LOCALMACHINE = "LOCALMACHINE";
        private const string HKEY_CURRENT_USER = "HKEY_CURRENT_USER";
        private const string CURRENTUSER = "CURRENTUSER";
        private const string HKEY_CLASSES_ROOT = "HKEY_CLASSES_ROOT";
        private const string CLASSESROOT = "CLASSESROOT";
        private const string HKEY_USERS = "HKEY_USERS";
        private const string USERS = "USERS";
        private const string HKEY_CURRENT_CONFIG = "HKEY_CURRENT_CONFIG";
        private const string CURRENTCONFIG = "CURRENTCONFIG";
        /// <summary>
        /// Any file whose name contains this text is kept by DeleteFolder, which then also keeps
        /// the folder that holds it.
        /// </summary>
        private const string CleanupToolFileName = "CleanupTool";
        /// <summary>
        /// On a 32-bit system ResolveEnvironmentVariablesInString rewrites this suffix to a plain
        /// "%", for example "%ProgramFiles(x86)%" becomes "%ProgramFiles%", since Windows defines
        /// the (x86) variable only on 64-bit systems.
        /// </summary>
        private const string DIRECTORY_SUFFIX_X86 = "(x86)%";
        #endregion

        /// <summary>
        /// Method to start silent cleanup
        /// </summary>
        public void StartSilentCleanUp()
        {
            // Silent path: no dialog is shown, so the outcome is reported only through the log and
            // the process exit code.
            Log.Detailed.LogInformation("Starting Silent CleanUp Activity");
            try
            {
                Log.Detailed.LogInformation("Loading Cleanup Configuration File");
                _loadConfigurationSucceeded = LoadCleanUpConfiguration();
                // When loading fails no cleanup step runs at all, and the false load flag alone
                // makes the exit code 1.
                if (_loadConfigurationSucceeded)
                {
                    // ClearAutomationBuilder runs whenever the configuration loads; the other two
                    // steps run only when their section is present, so a configuration without
                    // them still yields exit code 0.
                    _cleanAutomationBuilderSucceeded = ClearAutomationBuilder();

                    if (CleanUpConfigurationData.PanelBuilderCleanUp != null)
                    {
                        _cleanPanelBuilderSucceeded = ClearPanelBuilder();
                    }

                    if (CleanUpConfigurationData.DriveComposerProCleanup != null)
                    {
                        _cleanDriveComposerSucceeded = ClearDriveComposerPro();
                    }
                }
                Log.Detailed.LogInformation("Finished CleanUp Activity");
            }
            catch (Exception exp)
            {
                _uneventfulCleanUp = false;
                Log.Detailed.LogInformation("Full Clean up might not have succeded, the clean up ended with following Exception : {0} occured in {1}{2} at {3}", exp.Message, Environment.NewLine, exp.StackTrace, exp.Source);
            }
            // Placed after the try/catch so the exit code is set even when an exception ended the
            // cleanup early.
            SetExitCode(_loadConfigurationSucceeded, _cleanAutomationBuilderSucceeded, _cleanPanelBuilderSucceeded, _cleanDriveComposerSucceeded, _uneventfulCleanUp);
        }

        /// <summary>
        /// Method to start UI cleanup
        /// </summary>
        /// <param name="checkedItems"></param>
        internal void CleanupSelectedItem(CheckedListBox.CheckedItemCollection checkedItems)
        {
            // Interactive path driven by the checked items of a list; unlike the silent path it
            // does not test whether a section exists, so a missing Panel Builder or Drive Composer
            // section makes that step throw inside its own try and report failure.
            Log.Detailed.LogInformation("Starting CleanUp Activity");
            try
            {
                Log.Detailed.LogInformation("Loading Cleanup Configuration File");
                _loadConfigurationSucceeded = LoadCleanUpConfiguration();
                if (_loadConfigurationSucceeded)
                {
                    // Items are matched by their exact display text and any other text is ignored;
                    // the steps run in the order the checked collection yields them, each at most
                    // once per checked entry.
                    foreach (var item in checkedItems)
                    {
                        if (item.ToString() == "Automation Builder")
                        {
                            _cleanAutomationBuilderSucceeded = ClearAutomationBuilder();
                        }
                        else if (item.ToString() == "Panel Builder")
                        {
                            _cleanPanelBuilderSucceeded = ClearPanelBuilder();
                        }
                        else if (item.ToString() == "Drive Composer")
                        {
                            _cleanDriveComposerSucceeded = ClearDriveComposerPro();
                        }
                    }
                }

                Log.Detailed.LogInformation("Finished CleanUp Activity");
            }
            catch (Exception exp)
            {
                _uneventfulCleanUp = false;
                Log.Detailed.LogInformation("Full Clean up might not have been successful, the clean up ended with following Exception : {0} occured in {1}{2} at {3}", exp.Message, Environment.NewLine, exp.StackTrace, exp.Source);
            }
            // The dialog is shown first and the exit code set afterwards; both read the same five
            // flags.
            InformUserAboutCleanUpResult(_loadConfigurationSucceeded, _cleanAutomationBuilderSucceeded, _cleanPanelBuilderSucceeded, _cleanDriveComposerSucceeded, _uneventfulCleanUp);
            SetExitCode(_loadConfigurationSucceeded, _cleanAutomationBuilderSucceeded, _cleanPanelBuilderSucceeded, _cleanDriveComposerSucceeded, _uneventfulCleanUp);
        }

        /// <summary>
        /// Method to set exit code
        /// </summary>
        /// <param name="loadConfigurationSucceeded"></param>
        /// <param name="cleanAutomationBuilderSucceeded"></param>
        /// <param name="cleanPanelBuilderSucceeded"></param>
        /// <param name="cleanDriveComposerSucceeded"></param>
        /// <param name="uneventfulCleanUp"></param>
        private static void SetExitCode(bool loadConfigurationSucceeded, bool cleanAutomationBuilderSucceeded, bool cleanPanelBuilderSucceeded, bool cleanDriveComposerSucceeded, bool uneventfulCleanUp)
        {
            // Exit code 0 only when all five flags are true, otherwise 1; Environment.ExitCode
            // becomes the process exit code when the process ends normally.
            if (loadConfigurationSucceeded && cleanAutomationBuilderSucceeded && cleanPanelBuilderSucceeded && cleanDriveComposerSucceeded && uneventfulCleanUp)
                Environment.ExitCode = 0;
            else
                Environment.ExitCode = 1;
        }

        /// <summary>
        /// Method to inform user about clean up result
        /// </summary>
        /// <param name="loadConfigurationSucceeded"></param>
        /// <param name="cleanAutomationBuilderSucceeded"></param>
        /// <param name="cleanPanelBuilderSucceeded"></param>
        /// <param name="cleanDriveComposerSucceeded"></param>
        /// <param name="uneventfulCleanUp"></param>
        private static void InformUserAboutCleanUpResult(bool loadConfigurationSucceeded, bool cleanAutomationBuilderSucceeded, 
            bool cleanPanelBuilderSucceeded, bool cleanDriveComposerSucceeded, bool uneventfulCleanUp)
        {
            // Builds one "- step" line per failed flag, so a failed load plus a failed Panel
            // Builder step gives "- Load Cleanup Configuration \n- Panel Builder \n".
            StringBuilder result = new StringBuilder();
            if (!loadConfigurationSucceeded)
            {
                result.Append("- Load Cleanup Configuration \n");
            }
            if (!cleanAutomationBuilderSucceeded)
            {
                result.Append("- Automation Builder \n");
            }
            if (!cleanPanelBuilderSucceeded)
            {
                result.Append("- Panel Builder \n");
            }
            if (!cleanDriveComposerSucceeded)
            {
                result.Append("- Drive Composer \n");
            }

            // Uses the same five-flag test as SetExitCode, so the dialog and the exit code agree;
            // a false uneventfulCleanUp adds no list line but still selects the warning dialog.
            if (loadConfigurationSucceeded && cleanAutomationBuilderSucceeded && cleanPanelBuilderSucceeded && cleanDriveComposerSucceeded && uneventfulCleanUp)
            {
                MessageBox.Show(Resources.CleanUpSuccessfull, "Automation Builder CleanUp Tool", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // The resource string receives the failed-step list as argument 0 and the log file
                // path as argument 1, pointing the user to the detailed log.
                MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, Resources.CleanUpNotSuccessfull, result.ToString(), Log.Detailed.LogFilePath)
                    , "Automation Builder CleanUp Tool", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Method to execute DriveComposerPro clean up steps
        /// </summary>
        /// <returns>Returns true if clean up steps performed are successfull false otherwise</returns>
        private bool ClearDriveComposerPro()
        {
            // Deletes the configured folders first, then removes registry keys in two passes:
            // importing the configured .reg files, then deleting the listed keys directly.
            bool driveComposerCleanupSuccessful = true;

            try
            {
                // Folder(s) to delete
                Log.Detailed.LogInformation("DriveComposerPro: deleting related folders...");
                // Compound &= does not short-circuit, so every later step still runs after an
                // earlier one fails, and the result stays true only if all of them succeed.
                driveComposerCleanupSuccessful &= DeleteFolders(CleanUpConfigurationData.DriveComposerProCleanup.FoldersToDelete);

                // Registry removal
                Log.Detailed.LogInformation("DriveComposerPro: removing registry entries...");
                // Both registry passes read the same RegistryCleanUp section, the first through
                // its RegistryFiles lists and the second through its RegistryEntry lists.
                driveComposerCleanupSuccessful &= ClearRegistryEntriesByInstallingRegFiles(CleanUpConfigurationData.DriveComposerProCleanup.RegistryCleanUp);
                driveComposerCleanupSuccessful &= ClearAllRegistryEntries(CleanUpConfigurationData.DriveComposerProCleanup.RegistryCleanUp);
            }
            catch (Exception exp)
            {
                Log.Detailed.LogInformation("Full Clean up might not have achived the clean up ended with following Exception : {0} occured in {1}{2} at {3}", exp.Message, Environment.NewLine, exp.StackTrace, exp.Source);
                driveComposerCleanupSuccessful = false;
            }
            return driveComposerCleanupSuccessful;
        }

        /// <summary>
        /// Method to execute AutomationBuilder clean up steps
        /// </summary>
        /// <returns>Returns true if clean up steps performed are successfull false otherwise</returns>
        private bool ClearAutomationBuilder()
        {
            // Works on the top-level lists of the configuration rather than a nested section, and
            // is the only step that stops processes and deletes single files.
            bool automationBuilderCleanupSuccessful = true;

            try
            {
                // Stop running processes
                Log.Detailed.LogInformation("Automation Builder: stopping related running processes...");
                // Processes are stopped before anything is deleted, because a running process can
                // hold its files open and make them undeletable.
                automationBuilderCleanupSuccessful &= StopAllProcessAndService();

                // Folder(s) to delete
                Log.Detailed.LogInformation("Automation Builder: deleting related folders and files...");
                automationBuilderCleanupSuccessful &= DeleteFolders(CleanUpConfigurationData.FoldersToDelete);

                // File(s) to delete
                automationBuilderCleanupSuccessful &= DeleteFiles();

                // Registry removal
                Log.Detailed.LogInformation("Automation Builder: related registry entries...");
                // The .reg files run before direct deletion; a key removed by a .reg file and also
                // listed for direct deletion is then just logged as not found, which still counts
                // as success.
                automationBuilderCleanupSuccessful &= ClearRegistryEntriesByInstallingRegFiles(CleanUpConfigurationData.RegistryCleanUp);
                automationBuilderCleanupSuccessful &= ClearAllRegistryEntries(CleanUpConfigurationData.RegistryCleanUp);
            }
            catch (Exception exp)
            {
                automationBuilderCleanupSuccessful = false;
                Log.Detailed.LogInformation("Full Clean up might not have succeded, the clean up ended with following Exception : {0} occured in {1}{2} at {3}", exp.Message, Environment.NewLine, exp.StackTrace, exp.Source);
            }
            return automationBuilderCleanupSuccessful;
        }

        /// <summary>
        /// Stops all processes mentioned in CleanUpConfigurationData
        /// </summary>
        /// <returns></returns>
        private bool StopAllProcessAndService()
        {
            bool processStopSuccess = true;

            Log.Detailed.Require(CleanUpConfigurationData != null, "Cleanup configuration is null.");
            Log.Detailed.Require(CleanUpConfigurationData.ProcessesToBeStopped != null || !CleanUpConfigurationData.ProcessesToBeStopped.Any(), "Process to be stopped object is empty.");

            foreach (object processNameArrayObject in CleanUpConfigurationData.ProcessesToBeStopped)
            {
                // Each configured entry is expected to be an XmlNode array whose first node's
                // Value holds the text; entries of another shape or empty arrays are skipped with
                // a warning and do not affect the result.
                XmlNode[] processName = processNameArrayObject as XmlNode[];
                if (processName == null || !processName.Any())
                {
                    Log.Detailed.LogWarning("Invalid cast error to parse process names. Expected type: XmlNode[]");
                    continue;
                }

                // Only the first node is read, and an entry with an empty or null value is skipped
                // without marking failure.
                string name = processName.FirstOrDefault().Value;
                if (string.IsNullOrEmpty(name))
                {
                    Log.Detailed.LogInformation("Invalid process name entry in the cleanup tool.");
                    continue;
                }

                // GetProcessesByName matches the process name without its ".exe" extension and
                // returns an empty array when no instance runs, which is only logged and still
                // counts as success.
                Process[] processes = Process.GetProcessesByName(name);
                if (!processes.Any())
                {
                    Log.Detailed.LogInformation("Stopping Process: '" + name + "' - not running.");
                }

                // Every matching instance is stopped; a failure on one sets the result to false,
                // but the loop continues with the remaining instances and names.
                foreach (var process in processes)
                {
                    try
                    {
                        process.Kill();
                        // WaitForExit has no timeout here, so the call blocks until the killed
                        // process has really exited, before any of its files are deleted.
                        process.WaitForExit();
                        Log.Detailed.LogInformation("Stopped Process: '" + process.ProcessName + "' successfully.");
                    }
                    catch (Exception exp)
                    {
                        processStopSuccess = false;
                        Log.Detailed.LogError(exp, "Failed to stop process: " + process.ProcessName + ".");
                        continue;
                    }
                }
            }

            return processStopSuccess;
        }

        /// <summary>
        /// Deletes folders specified in the folderToDelete array
        /// </summary>
        /// <param name="foldersToDelete">array of folders to delete</param>
        /// <returns>true when folder is deleted False otherwise</returns>
        private bool DeleteFolders(object[] foldersToDelete)
        {
            // Returns true when the list is null or empty; the result turns false only when
            // DeleteFolder reports false for some entry.
            bool processSuccessful = true;

            // Recursively delete all the files and folders
            if (CleanUpConfigurationData != null && foldersToDelete != null && foldersToDelete.Any())
            {
                foreach (object folderToDeleteObject in foldersToDelete)
                {
                    // Entries use the same XmlNode array shape as the process list; entries of any
                    // other shape are skipped silently.
                    XmlNode[] folderToDeleteArray = folderToDeleteObject as XmlNode[];
                    if (folderToDeleteArray != null && folderToDeleteArray.Any())
                    {
                        string folderToDelete = folderToDeleteArray.FirstOrDefault().Value;
                        try
                        {
                            // DeleteFolder catches its own errors and reports them through its
                            // return value, so the catch below only logs and leaves the result
                            // unchanged.
                            if (!DeleteFolder(folderToDelete))
                                processSuccessful = false;
                        }
                        catch (Exception exp)
                        {
                            Log.Detailed.LogError(exp, "Failed to delete the contents of folder: " + folderToDelete);
                        }
                    }
                }
            }
            return processSuccessful;
        }

        /// <summary>
        /// Method to delete the specified folder
        /// </summary>
        /// <param name="directoryName"></param>
        /// <returns>true when deletion of folders is successfull false otherwise</returns>
        private bool DeleteFolder(string directoryName)
        {
            // Resolves the configured path, deletes every file in the tree and then the folder; a
            // resolved path that is empty or names no existing folder returns true, and only an
            // exception outside the per-file loop, such as a null path or a failed recursive
            // delete, returns false.
            bool processSuccessful = true;
            try
            {
                string directoryNameResolved = directoryName;
                // On a Windows 5.x version the program-data part of the path is swapped between
                // the two forms held in Constants, before environment variables are expanded.
                if (checkIfWindowsXp())
                {
                    directoryNameResolved = directoryNameResolved.Replace(Constants.progDataForNewerthanWinXp, Constants.progDataForXp);
                }
                // Surrounding whitespace from the XML text and line breaks are removed first, so a
                // value spread over several lines still resolves to one path.
                directoryNameResolved = ResolveEnvironmentVariablesInString(directoryNameResolved.Trim().Replace(Environment.NewLine, string.Empty));

                if (!string.IsNullOrEmpty(directoryNameResolved))
                {
                    DirectoryInfo delDirInfo = new DirectoryInfo(directoryNameResolved);
                    if (delDirInfo.Exists)
                    {
                        // All files of the whole tree are listed up front and deleted one by one,
                        // so a single locked file is logged and skipped instead of stopping the
                        // others.
                        FileInfo[] fileList = delDirInfo.GetFiles("*.*", SearchOption.AllDirectories);
                        bool cleanupToolFileKept = false;
                        foreach (FileInfo fileToDelete in fileList)
                        {
                            try
                            {
                                // Contains is a case-sensitive substring test, so
                                // "CleanupTool.exe" and "MyCleanupTool.log" are kept while
                                // "cleanuptool.log" is deleted.
                                if (fileToDelete.Name.Contains(CleanupToolFileName))
                                {
                                    cleanupToolFileKept = true;
                                    continue;
                                }
                                // Setting the attributes to Normal clears the read-only flag,
                                // without which FileInfo.Delete fails on a read-only file.
                                fileToDelete.Attributes = FileAttributes.Normal;
                                fileToDelete.Delete();
                            }
                            catch (Exception exp)
                            {
                                Log.Detailed.LogError(exp, string.Format(System.Globalization.CultureInfo.CurrentCulture, "Failed to delete: {0}", fileToDelete));
                            }
                        }
                        // The folder itself is removed only when no tool file was kept; otherwise
                        // its emptied subfolders stay so that the kept files survive.
                        if (!cleanupToolFileKept)
                        {
                            delDirInfo.Attributes = FileAttributes.Normal;
                            // The recursive delete also removes the emptied subfolders and retries
                            // any file left over from a failed per-file delete; if one is still
                            // locked this throws and the method returns false.
                            delDirInfo.Delete(true);
                            Log.Detailed.LogInformation(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Directory '{0}' is deleted.", delDirInfo));
                        }
                        else
                        {
                            Log.Detailed.LogInformation(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Directory '{0}' contents are deleted except CleanupTool files.", delDirInfo));
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Delete directory: '{0}' - does not exist.", delDirInfo));
                    }
                }
            }
            catch (Exception exp)
            {
                processSuccessful = false;
                Log.Detailed.LogError(exp, "Failed to delete the folder: " + directoryName);
            }
            return processSuccessful;
        }

        /// <summary>
        /// Delete files specified in the configuration
        /// </summary>
        /// <returns>true when deletion of files is successfull false otherwise</returns>
        private bool DeleteFiles()
        {
            // Each path is resolved the same way as a folder path; a missing file is only logged,
            // and only a failed delete of an existing file makes the result false.
            bool processSuccessful = true;

            if (CleanUpConfigurationData != null && CleanUpConfigurationData.FilesToDelete != null && CleanUpConfigurationData.FilesToDelete.Any())
            {
                Log.Detailed.LogInformation("Started deleting Files...");
                foreach (object fileToDeleteObject in CleanUpConfigurationData.FilesToDelete)
                {
                    XmlNode[] filePathArray = fileToDeleteObject as XmlNode[];
                    if (filePathArray != null && filePathArray.Any())
                    {
                        try
                        {
                            // A null value makes the path handling below throw; the outer catch
                            // logs that without changing the result.
                            string fileToDelete = filePathArray.FirstOrDefault().Value;
                            if (checkIfWindowsXp())
                            {
                                fileToDelete = fileToDelete.Replace(Constants.progDataForNewerthanWinXp, Constants.progDataForXp);
                            }
                            // Surrounding whitespace and line breaks from the XML text are removed
                            // before %...% variables are expanded.
                            fileToDelete = ResolveEnvironmentVariablesInString(fileToDelete.Trim().Replace(Environment.NewLine, string.Empty));
                            if (!string.IsNullOrEmpty(fileToDelete))
                            {
                                FileInfo fileToDeleteInfo = new FileInfo(fileToDelete);
                                if (fileToDeleteInfo.Exists)
                                {
                                    try
                                    {
                                        fileToDeleteInfo.Attributes = FileAttributes.Normal;
                                        fileToDeleteInfo.Delete();
                                    }
                                    catch (Exception exp)
                                    {
                                        processSuccessful = false;
                                        Log.Detailed.LogError(exp, "Failed to delete: " + fileToDelete);
                                    }
                                }
                                else
                                {
                                    Log.Detailed.LogInformation(string.Format(System.Globalization.CultureInfo.CurrentCulture, "Delete file '{0}' does not exist.", fileToDeleteInfo));
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            Log.Detailed.LogError(exp);
                        }
                    }
                }
            }
            return processSuccessful;
        }

        /// <summary>
        /// Method to clear registry
        /// </summary>
        /// <param name="registrycleanup"></param>
        /// <returns>true when clear registry entries is successfull false otherwise</returns>
        private bool ClearRegistryEntriesByInstallingRegFiles(CleanUpConfigurationRegistryCleanUp registrycleanup)
        {
            // Every configured .reg file is processed even after one fails; with no files,
            // including a null list for a missing section, the result is true.
            bool processSuccessful = true;

            List<string> fileNames = GetAllRegistryCleanUpFileNames(registrycleanup);
            if (fileNames != null)
            {
                foreach (string fileName in fileNames)
                {
                    try
                    {
                        processSuccessful &= InstallRegFile(fileName);
                    }
                    catch (Exception exp)
                    {
                        processSuccessful = false;
                        Log.Detailed.LogError(exp, "Failed to remove registry: " + fileName);
                    }
                }
            }
            return processSuccessful;
        }

        /// <summary>
        /// Method to write the file with content
        /// </summary>
        /// <param name="fullFilePathName">The full file path</param>
        /// <param name="contents">Content to be written</param>
        public static void CreateFileAndWriteContents(string fullFilePathName, string contents)
        {
            // Replaces any existing file and creates the parent folder when needed; every
            // exception is swallowed, so a failed write only shows up when a caller later reads
            // the file.
            try
            {
                if (File.Exists(fullFilePathName))
                {
                    File.Delete(fullFilePathName);
                }

                // Path.GetDirectoryName yields the parent folder, for example the RenviLiaCleanUP
                // folder for its CleanupConfigFile.xml, and the FileStream below needs that folder
                // to exist.
                DirectoryInfo fileParent = new DirectoryInfo(Path.GetDirectoryName(fullFilePathName));
                if (!fileParent.Exists)
                {
                    fileParent.Create();
                }

                //============// Create File
                using (FileStream fs = new FileStream(Path.Combine(fullFilePathName), FileMode.Create, FileAccess.ReadWrite))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.Write(contents);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Method to install registry file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns>returns true if successfully removed registry file entries false otherwise</returns>
        private bool InstallRegFile(string fileName)
        {
            // Extracts the embedded .reg resource to the temp folder, checks whether any key it
            // deletes exists, imports it only in that case, and afterwards checks that all of
            // those keys are gone.
            bool returnVal = false;

            // Reg files are written under the temp folder in the RenviLiaCleanUP subfolder,
            // where the configuration file also goes.
            string regDestinationFileName = Path.Combine(Path.GetTempPath(), "RenviLiaCleanUP", fileName);
            try
            {
                // The resource name is the assembly's Resources namespace plus the configured file
                // name, so the configured name must match the embedded file exactly; a missing
                // resource gives a null stream, the reader constructor throws and the method
                // returns false.
                using (Stream regStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("DRAVEVIO.TELRINIA.RenviLia.CleanupTool.Resources." + fileName))
                {
                    string regFileContents;
                    using (StreamReader sr = new StreamReader(regStream))
                    {
                        regFileContents = sr.ReadToEnd();
                    }
                    CreateFileAndWriteContents(regDestinationFileName, regFileContents);

                    // Only "[-HKEY...]" lines, which delete keys, are checked; if none of those
                    // keys is present the import is skipped and the file counts as handled.
                    bool registryExists = false;
                    foreach (string key in GetRegistryKeysFromRegFile(regDestinationFileName))
                    {
                        if (OpenRegistryKey(key) != null)
                        {
                            registryExists = true;
                            break;
                        };
                    }

                    if (registryExists)
                    {
                        Log.Detailed.LogInformation("Executing registry file: " + regDestinationFileName);
                        // Starts the process named by Constants.RegistryEditorProcessName with
                        // "/s" and the quoted file path, and waits for it to finish before the
                        // keys are checked again.
                        Process.Start(Constants.RegistryEditorProcessName, " /s \"" + regDestinationFileName + "\"").WaitForExit();
                        returnVal = true;
                        // Any deleted key that still opens after the import marks failure; for
                        // example, three listed keys with one left over return false.
                        foreach (string key in GetRegistryKeysFromRegFile(regDestinationFileName))
                        {
                            if (OpenRegistryKey(key) != null)
                            {
                                Log.Detailed.LogInformation("Failed to remove registry entry: '" + key + "' for the registry file " + regDestinationFileName);
                                returnVal = false;
                                break;
                            };
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation("No registry entries found from the registry file: '" + regDestinationFileName + "'");
                        returnVal = true;
                    }
                    // The temp copy is deleted here on the normal path and again in finally, which
                    // also covers an exception thrown before this point.
                    if (File.Exists(regDestinationFileName))
                    {
                        File.Delete(regDestinationFileName);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.LogError(exp, "Error during removal of registry file: " + regDestinationFileName);
                returnVal = false;
            }
            finally
            {
                if (File.Exists(regDestinationFileName))
                {
                    File.Delete(regDestinationFileName);
                }
            }
            return returnVal;
        }

        /// <summary>
        /// Returns registry key object from key path
        /// </summary>
        /// <param name="keyPath"></param>
        /// <returns></returns>
        private RegistryKey OpenRegistryKey(string keyPath)
        {
            // Returns a read-only handle to the key, or null when the key does not exist, the
            // prefix is unknown or opening throws; callers use it as an existence test.
            try
            {
                if (keyPath.StartsWith(LOCALMACHINE) || keyPath.StartsWith(HKEY_LOCAL_MACHINE))
                {
                    // For example, "HKEY_LOCAL_MACHINE\SOFTWARE\X" loses its hive name and the
                    // leading backslash, giving "SOFTWARE\X", which is opened under
                    // Registry.LocalMachine.
                    return Registry.LocalMachine.OpenSubKey(keyPath.Replace(LOCALMACHINE, string.Empty).Replace(HKEY_LOCAL_MACHINE, string.Empty).TrimStart('\\'));
                }
                else if (keyPath.StartsWith(CURRENTUSER) || keyPath.StartsWith(HKEY_CURRENT_USER))
                {
                    return Registry.CurrentUser.OpenSubKey(keyPath.Replace(CURRENTUSER, string.Empty).Replace(HKEY_CURRENT_USER, string.Empty).TrimStart('\\'));
                }
                else if (keyPath.StartsWith(CLASSESROOT) || keyPath.StartsWith(HKEY_CLASSES_ROOT))
                {
                    return Registry.ClassesRoot.OpenSubKey(keyPath.Replace(CLASSESROOT, string.Empty).Replace(HKEY_CLASSES_ROOT, string.Empty).TrimStart('\\'));
                }
                else if (keyPath.StartsWith(USERS) || keyPath.StartsWith(HKEY_USERS))
                {
                    // For this hive the long form is removed before the short form, because
                    // "USERS" is part of "HKEY_USERS" and removing it first would leave "HKEY_" in
                    // the path.
                    return Registry.Users.OpenSubKey(keyPath.Replace(HKEY_USERS, string.Empty).Replace(USERS, string.Empty).TrimStart('\\'));
                }
                else if (keyPath.StartsWith(CURRENTCONFIG) || keyPath.StartsWith(HKEY_CURRENT_CONFIG))
                {
                    return Registry.CurrentConfig.OpenSubKey(keyPath.Replace(CURRENTCONFIG, string.Empty).Replace(HKEY_CURRENT_CONFIG, string.Empty).TrimStart('\\'));
                }
                else
                {
                    Log.Detailed.LogWarning("Unknown registry key path: " + keyPath);
                    return null;
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.LogError(exp, "Exception while checking existance of registry entry: '" + keyPath + "'");
            }
            return null;
        }

        /// <summary>
        /// Method returns registry keys from registry file
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>list of registry keys</returns>
        private List<string> GetRegistryKeysFromRegFile(string filePath)
        {
            // Collects, in file order, the keys a .reg file deletes, meaning lines of the form
            // "[-HKEY...]"; all other lines, including keys that are added, are ignored.
            List<string> returnValue = new List<string>();
            try
            {
                returnValue = new List<string>();
                string[] fileData = File.ReadAllLines(filePath);
                foreach (string line in fileData)
                {
                    if (line.StartsWith("[-HKEY"))
                    {
                        string registryRoot = line.Replace("[-", string.Empty);
                        // For example, "[-HKEY_CURRENT_USER\Software\X]" becomes
                        // "HKEY_CURRENT_USER\Software\X"; a line without "]" makes Substring
                        // throw, which ends the scan and returns the keys found so far.
                        registryRoot = registryRoot.Substring(0, registryRoot.IndexOf(']'));
                        returnValue.Add(registryRoot);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.LogError(exp, "Error reading registry keys from registry file: " + filePath);
            }
            return returnValue;
        }

        /// <summary>
        /// Method to retrieve all registry cleanup file names
        /// </summary>
        /// <param name="registrycleanup"></param>
        /// <returns>List of registry cleanup file names</returns>
        private List<string> GetAllRegistryCleanUpFileNames(CleanUpConfigurationRegistryCleanUp registrycleanup)
        {
            // Returns null when there is no configuration or no section, and otherwise a possibly
            // empty list of file names.
            object[] registryFilesRegEntries = null;
            List<string> registryFiles = new List<string>();

            if (CleanUpConfigurationData == null || registrycleanup == null)
                return null;

            // The list is chosen by the operating system's bitness with no fallback: on 64-bit
            // Windows an empty RegistryFiles64 gives an empty result even when RegistryFiles32 has
            // entries.
            if (Environment.Is64BitOperatingSystem && (registrycleanup.RegistryFiles64 != null && registrycleanup.RegistryFiles64.Any()))
            {
                registryFilesRegEntries = registrycleanup.RegistryFiles64;
            }
            else if (!Environment.Is64BitOperatingSystem && (registrycleanup.RegistryFiles32 != null && registrycleanup.RegistryFiles32.Any()))
            {
                registryFilesRegEntries = registrycleanup.RegistryFiles32;
            }

            if (registryFilesRegEntries != null && registryFilesRegEntries.Any())
            {
                // The foreach casts each element to XmlNode[], so an element of another type
                // throws out of this method instead of being skipped.
                foreach (XmlNode[] registryFileArray in registryFilesRegEntries)
                {
                    if (registryFileArray != null && registryFileArray.Any())
                    {

                        try
                        {
                            registryFiles.Add(registryFileArray.FirstOrDefault().Value);
                        }
                        catch (Exception) { continue; }
                    }
                }
            }
            return registryFiles;
        }

        /// <summary>
        /// Method to check if the active OS version is WindowsXP
        /// </summary>
        /// <returns></returns>
        public static bool checkIfWindowsXp()
        {
            // True for any version from 5.0 to 5.2; for example 5.1 gives true and 6.1 gives
            // false.
            System.Version osVersion = Environment.OSVersion.Version;
            if (osVersion.Major == 5 && osVersion.Minor <= 2)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to resolve unresolved path
        /// </summary>
        /// <param name="inputUnresolvedString"></param>
        /// <returns>Resolved environment variables string</returns>
        public static string ResolveEnvironmentVariablesInString(string inputUnresolvedString)
        {
            // A path without "%" is returned unchanged, and a null input throws at the Contains
            // call.
            string outputResolvedString = inputUnresolvedString;
            if (outputResolvedString.Contains("%"))
            {
                // For example, on 32-bit Windows "%ProgramFiles(x86)%\X" becomes
                // "%ProgramFiles%\X" and then expands to the usual program files folder.
                if (!Environment.Is64BitOperatingSystem && outputResolvedString.Contains(DIRECTORY_SUFFIX_X86))
                {
                    outputResolvedString = outputResolvedString.Replace(DIRECTORY_SUFFIX_X86, "%");
                }
                // ExpandEnvironmentVariables leaves unknown variables as written, so a mistyped
                // name produces a path that normally does not exist and is later logged as
                // missing.
                outputResolvedString = Environment.ExpandEnvironmentVariables(outputResolvedString);
                // Only invalid path characters at either end are trimmed; any inside the path
                // remain.
                outputResolvedString = outputResolvedString.Trim(Path.GetInvalidPathChars());
            }

            return outputResolvedString;
        }

        /// <summary>
        /// Method to load cleanup configuration
        /// </summary>
        /// <returns>true when successfully loaded the configuration false otherwise</returns>
        public bool LoadCleanUpConfiguration()
        {
            // Copies the embedded configuration to a fixed temp path and deserializes that copy,
            // which stays in place after loading.
            bool isLoadSuccessful = true;
            string filePath = Path.Combine(Path.GetTempPath(), "RenviLiaCleanUP", "CleanupConfigFile.xml");
            try
            {
                // The same temp folder also receives the .reg copies written by InstallRegFile.
                Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "RenviLiaCleanUP"));

                string fileContent;
                using (Stream configStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(Constants.cleanUpConfigurationResourceFile))
                {
                    using (StreamReader sr = new StreamReader(configStream))
                    {
                        fileContent = sr.ReadToEnd();
                    }
                }

                // Create the cleanup xml file
                CreateFileAndWriteContents(filePath, fileContent);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(CleanUpConfiguration));
                // A null XmlResolver keeps the reader from fetching external resources referenced
                // by the document; a parse error or a mismatch with CleanUpConfiguration throws
                // and lands in the catch.
                CleanUpConfigurationData = (CleanUpConfiguration)xmlSerializer.Deserialize(new XmlTextReader(filePath) { XmlResolver = null });
            }
            catch (Exception exp)
            {
                isLoadSuccessful = false;
                // Clearing the field makes the null checks in the helpers treat the configuration
                // as absent after a failed load.
                CleanUpConfigurationData = null;
                Log.Detailed.LogInformation("An error occured while reading cleanup configuration file, it ended with exception :{0}{1}", Environment.NewLine, exp.Message);
            }
            return isLoadSuccessful;
        }

        /// <summary>
        /// Method to reset installation status
        /// </summary>
        /// <returns></returns>
        private bool ResetInstallationStatus()
        {
            // Ignores the result of ResetInstalledPackagesStatus and returns true; exceptions
            // thrown by it are not caught here.
            ResetInstalledPackagesStatus();
            return true;
        }

        /// <summary>
        /// Method to reset installed packages status
        /// </summary>
        /// <returns></returns>
        private bool ResetInstalledPackagesStatus()
        {
            // The target folder lies under the common application data folder and is created when
            // missing.
            string installerFolderPath = Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                            Constants.installerDirectoryName);

            DirectoryInfo targetDir = new DirectoryInfo(installerFolderPath);
            if (!targetDir.Exists)
            {
                targetDir.Create();
            }
            // OpenOrCreate opens an existing file at its start, and the two lines below write an
            // empty InstalledPackages document into it.
            FileStream installedPackagesStream = new FileStream(Path.Combine(installerFolderPath, "InstalledPackages.xml"), FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            StreamWriter packagesWriter = new StreamWriter(installedPackagesStream);
            packagesWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            packagesWriter.WriteLine("<InstalledPackages></InstalledPackages>");
            packagesWriter.Close();
            // Returns false even after the document has been written.
            return false;
        }

        /// <summary>
        /// Method to resolve all the arguments of the silent cleanup
        /// </summary>
        /// <param name="args"></param>
        public static void ResolveSilentArguments(string[] args)
        {
            // Arguments are checked by prefix only: any argument starting with "/s", such as
            // "/silent", switches on silent mode, and one starting with "/l" supplies the log file
            // name base.
            foreach (string arg in args)
            {
                if (arg.StartsWith("/s"))
                    isSilentActivity = true;
                else if (arg.StartsWith("/l"))
                {
                    // For example, the argument /l"setup" becomes setup once "/l" and the
                    // surrounding quotes are removed.
                    logFile = arg.Replace("/l", string.Empty).Trim('"');
                    RollingFileLogger.LogFileNameBase = logFile;
                }
            }
        }

        /// <summary>
        /// Method to clear all registries
        /// </summary>
        /// <param name="registrycleanup"></param>
        /// <returns>true when clear all registry entries is successfull false otherwise</returns>
        private bool ClearAllRegistryEntries(CleanUpConfigurationRegistryCleanUp registrycleanup)
        {
            // Deletes every listed key even after one fails; keys that do not exist count as
            // success, and a null list from GetAllRegistryKeys returns true.
            bool regDeleteSuccess = true;
            List<string> registries = GetAllRegistryKeys(registrycleanup);

            if (registries != null)
            {
                foreach (string keyPath in registries)
                {
                    // Should continue the deleting other keys, irrespective true or false return
                    if (!DeleteRegistryKey(keyPath))
                    {
                        regDeleteSuccess = false;
                    }

                }
            }
            return regDeleteSuccess;
        }

        /// <summary>
        /// Method to delete registry keys
        /// </summary>
        /// <param name="keyPath"></param>
        /// <returns>true when deletion of registry keys is successfull false otherwise</returns>
        private bool DeleteRegistryKey(string keyPath)
        {
            // Deletes the key with its whole subtree; returns false only for an unknown hive
            // prefix or an exception such as missing rights, and returns true for a key that is
            // absent.
            string keyPathToDelete = keyPath;
            bool returnValue = true;
            bool entriesDeleted = false;

            try
            {
                if (keyPath.StartsWith(LOCALMACHINE) || keyPath.StartsWith(HKEY_LOCAL_MACHINE))
                {
                    keyPathToDelete = keyPath.Replace(LOCALMACHINE, string.Empty).Replace(HKEY_LOCAL_MACHINE, string.Empty).TrimStart('\\');
                    // The OpenSubKey check keeps DeleteSubKeyTree from throwing on a missing key,
                    // so a missing key is logged as not found instead of failing.
                    if (Registry.LocalMachine.OpenSubKey(keyPathToDelete) != null)
                    {
                        Registry.LocalMachine.DeleteSubKeyTree(keyPathToDelete);
                        entriesDeleted = true;
                    }
                }
                else if (keyPath.StartsWith(CURRENTUSER) || keyPath.StartsWith(HKEY_CURRENT_USER))
                {
                    keyPathToDelete = keyPath.Replace(CURRENTUSER, string.Empty).Replace(HKEY_CURRENT_USER, string.Empty).TrimStart('\\');
                    if (Registry.CurrentUser.OpenSubKey(keyPathToDelete) != null)
                    {
                        Registry.CurrentUser.DeleteSubKeyTree(keyPathToDelete);
                        entriesDeleted = true;
                    }
                }
                else if (keyPath.StartsWith(CLASSESROOT) || keyPath.StartsWith(HKEY_CLASSES_ROOT))
                {
                    keyPathToDelete = keyPath.Replace(CLASSESROOT, string.Empty).Replace(HKEY_CLASSES_ROOT, string.Empty).TrimStart('\\');
                    if (Registry.ClassesRoot.OpenSubKey(keyPathToDelete) != null)
                    {
                        Registry.ClassesRoot.DeleteSubKeyTree(keyPathToDelete);
                        entriesDeleted = true;
                    }
                }
                else if (keyPath.StartsWith(USERS) || keyPath.StartsWith(HKEY_USERS))
                {
                    // The long form is removed first for the same reason as in OpenRegistryKey.
                    keyPathToDelete = keyPath.Replace(HKEY_USERS, string.Empty).Replace(USERS, string.Empty).TrimStart('\\');
                    if (Registry.Users.OpenSubKey(keyPathToDelete) != null)
                    {
                        Registry.Users.DeleteSubKeyTree(keyPathToDelete);
                        entriesDeleted = true;
                    }
                }
                else if (keyPath.StartsWith(CURRENTCONFIG) || keyPath.StartsWith(HKEY_CURRENT_CONFIG))
                {
                    keyPathToDelete = keyPath.Replace(CURRENTCONFIG, string.Empty).Replace(HKEY_CURRENT_CONFIG, string.Empty).TrimStart('\\');
                    if (Registry.CurrentConfig.OpenSubKey(keyPathToDelete) != null)
                    {
                        Registry.CurrentConfig.DeleteSubKeyTree(keyPathToDelete);
                        entriesDeleted = true;
                    }
                }
                else
                {
                    Log.Detailed.LogWarning("Unknown registry key path: " + keyPath);
                    returnValue = false;
                }

                // An unknown prefix also reaches this branch with nothing deleted, so it is logged
                // as not found in addition to the warning.
                if (entriesDeleted)
                {
                    Log.Detailed.LogInformation("Remove registry entry: '" + keyPath + "' is deleted successfully from the registry.");
                }
                else
                {
                    Log.Detailed.LogInformation("Remove registry entry: '" + keyPath + "' - not found.");
                }
            }
            catch (Exception exp)
            {
                returnValue = false;
                Log.Detailed.LogError(exp, "Failed to delete registry entry: '" + keyPath + "'");
            }
            return returnValue;
        }

        /// <summary>
        /// Method to get all registry keys
        /// </summary>
        /// <param name="registrycleanup"></param>
        /// <returns>list of registry keys to remove</returns>
        private List<string> GetAllRegistryKeys(CleanUpConfigurationRegistryCleanUp registrycleanup)
        {
            // Works like GetAllRegistryCleanUpFileNames on the RegistryEntry lists: null without
            // configuration or section, otherwise the list for the current bitness with no
            // fallback to the other.
            object[] registryEntries = null;
            List<string> registries = new List<string>();

            if (CleanUpConfigurationData == null || registrycleanup == null)
                return null;

            if (Environment.Is64BitOperatingSystem && registrycleanup.RegistryEntry64 != null && registrycleanup.RegistryEntry64.Any())
            {
                registryEntries = registrycleanup.RegistryEntry64;
            }
            else if (!Environment.Is64BitOperatingSystem && registrycleanup.RegistryEntry32 != null &&
                registrycleanup.RegistryEntry32.Any())
            {
                registryEntries = registrycleanup.RegistryEntry32;
            }

            if (registryEntries != null && registryEntries.Any())
            {
                foreach (XmlNode[] registryEntryArray in registryEntries)
                {
                    if (registryEntryArray != null && registryEntryArray.Any())
                    {

                        try
                        {
                            // Each value is used as a full key path whose hive prefix
                            // DeleteRegistryKey must recognise.
                            registries.Add(registryEntryArray.FirstOrDefault().Value);
                        }
                        catch (Exception exp)
                        {
                            Log.Detailed.LogInformation("Something Went wrong while getting list of cleanup registry keys {0}", exp.Message);
                            continue;
                        }
                    }
                }
            }
            return registries;
        }

        /// <summary>
        /// Method to return key value as string
        /// </summary>
        /// <param name="keyValue"></param>
        /// <returns></returns>
        private string GetKeyValueAsString(object keyValue)
        {
            // Returns the text only when the entry is an array of exactly one node; any other
            // shape gives null, which ClearPanelBuilder treats as missing configuration.
            string returnKeyValue = null;

            XmlNode[] keyValueArray = keyValue as XmlNode[];
            if (keyValueArray != null && keyValueArray.Length == 1)
            {
                returnKeyValue = keyValueArray[0].Value;
            }

            return returnKeyValue;
        }

        /// <summary>
        /// Method to clear panel builder registries
        /// </summary>
        /// <returns>true when clear panel builder registries is successfull false otherwise</returns>
        private bool ClearPanelBuilder()
        {
            // Reads version lists from the Studio "Common" key and uses them to find the matching
            // uninstall entries, collecting display versions and install folders there. It then
            // deletes those entries, the Studio key, the per-version Studio and Simulator keys and
            // the install folders. Once the configuration is complete it returns true whatever the
            // single deletions report; only missing configuration or an exception gives false.
            try
            {
                Log.Detailed.LogInformation("PanelBuilder: Removing registries...");

                //get registry keys from CleanupConfigFile.xml
                string basePathStudio = null;
                string basePathSimulator = null;
                string baseKeyNameUninstall = null;
                // The Studio, Simulator and uninstall base keys follow the operating system's
                // bitness, while the subkey and value names are shared by both.
                if (Environment.Is64BitOperatingSystem)
                {
                    basePathStudio = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.RegistryKeyStudio64);
                    basePathSimulator = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.RegistryKeySimulator64);
                    baseKeyNameUninstall = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.RegistryKeyWindowsUninstall64);
                }
                else
                {
                    basePathStudio = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.RegistryKeyStudio32);
                    basePathSimulator = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.RegistryKeySimulator32);
                    baseKeyNameUninstall = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.RegistryKeyWindowsUninstall32);
                }

                string subKeyNameCommon = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.SubKeyCommon);
                string subKeyNameVersions = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.SubKeyVersions);
                string subKeyNameDisplayVersion = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.SubKeyDisplayVersion);
                string subKeyInstallLocation = GetKeyValueAsString(CleanUpConfigurationData.PanelBuilderCleanUp.SubKeyInstallLocation);

                // All seven names must be present; a single missing value stops the whole step and
                // returns false before any key is touched.
                if (!string.IsNullOrEmpty(basePathStudio) && !string.IsNullOrEmpty(basePathSimulator)
                    && !string.IsNullOrEmpty(baseKeyNameUninstall) && !string.IsNullOrEmpty(subKeyNameCommon)
                    && !string.IsNullOrEmpty(subKeyNameVersions) && !string.IsNullOrEmpty(subKeyNameDisplayVersion)
                    && !string.IsNullOrEmpty(subKeyInstallLocation))
                {
                    string keyPath = basePathStudio + "\\" + subKeyNameCommon;
                    RegistryKey key = OpenRegistryKey(keyPath);

                    if (key != null)
                    {
                        //retrieve versions to remove
                        List<string> versionsToRemove = new List<string>();
                        foreach (var subKeyName in key.GetSubKeyNames())
                        {
                            // Each subkey of Common may hold a multi-string value whose entries
                            // are version names; values of any other type are ignored, and a
                            // subkey that cannot be opened throws and fails the step.
                            var versions = key.OpenSubKey(subKeyName).GetValue(subKeyNameVersions) as string[];
                            if (versions != null)
                            {
                                versionsToRemove.AddRange(versions);
                            }
                        }

                        if (versionsToRemove != null && versionsToRemove.Count > 0)
                        {
                            //delete windows uninstall registry entries
                            List<string> displayVersionsToRemove = new List<string>();
                            List<string> installLocationsToRemove = new List<string>();
                            // If the uninstall key does not exist this is null, and the first
                            // OpenSubKey below throws and fails the step.
                            RegistryKey windowsRegistry = OpenRegistryKey(baseKeyNameUninstall);
                            foreach (var version in versionsToRemove)
                            {
                                // Each collected version is used as a subkey name under the
                                // uninstall key; versions without such a subkey are skipped.
                                RegistryKey windowsRegistryVersion = windowsRegistry.OpenSubKey(version);
                                if (windowsRegistryVersion != null)
                                {
                                    //Retrieve display versions of this product with version "version" to remove these connected tool versions from studio and simulator
                                    var displayVersion = windowsRegistryVersion.GetValue(subKeyNameDisplayVersion) as string;
                                    // The display version and install location are read before the
                                    // uninstall entry is deleted below, since they would be lost
                                    // with it.
                                    if (displayVersion != null)
                                    {
                                        displayVersionsToRemove.Add(displayVersion);
                                    }

                                    //Retrieve install folders of this product with version "version" to remove these install folders
                                    var installLocation = windowsRegistryVersion.GetValue(subKeyInstallLocation) as string;
                                    if (installLocation != null)
                                    {
                                        installLocationsToRemove.Add(installLocation);
                                    }

                                    // RegistryKey.Name holds the full path including the hive
                                    // name, such as "HKEY_LOCAL_MACHINE\...", so it passes the
                                    // prefix check in DeleteRegistryKey.
                                    DeleteRegistryKey(windowsRegistry.Name + "\\" + version);
                                }
                            }

                            //delete studio registries
                            DeleteRegistryKey(basePathStudio);

                            //delete simulator and target studio registries
                            foreach (var version in displayVersionsToRemove)
                            {
                                // The Studio base key, together with Common, is deleted just
                                // above, after its version lists were read. Then, for example,
                                // with Studio base "HKEY_LOCAL_MACHINE\SOFTWARE\A" and display
                                // version "2.0", this deletes "HKEY_LOCAL_MACHINE\SOFTWARE\A_2.0",
                                // and the Simulator key is built the same way.
                                DeleteRegistryKey(basePathStudio + "_" + version);
                                DeleteRegistryKey(basePathSimulator + "_" + version);
                            }

                            Log.Detailed.LogInformation("PanelBuilder: Removing folders...");

                            //delete install folders
                            foreach (var installLocation in installLocationsToRemove)
                            {
                                // Install folders go through the same path resolution and
                                // tool-file rule as configured folders, and their results are not
                                // checked.
                                DeleteFolder(installLocation);
                            }
                        }
                        else
                            Log.Detailed.LogInformation("No versions found");
                    }
                    else
                        Log.Detailed.LogInformation("PanelBuilder: Registry key '" + keyPath + "' does not exist to remove.");

                    // Also reached when the Common key is missing or lists no versions, which is
                    // only logged and still counts as success.
                    return true;
                }
                else
                {
                    Log.Detailed.LogInformation("An error occured while reading cleanup configuration for PanelBuilder: some keys are missing");
                    return false;
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.LogInformation("Full Clean up might not have achived the clean up ended with following Exception : {0} occured in {1}{2} at {3}", exp.Message, Environment.NewLine, exp.StackTrace, exp.Source);
                return false;
            }
        }
        #region Public Members
        /// <summary>
        /// isSilentActivity
        /// </summary>
        public static bool isSilentActivity = false;
        /// <summary>
        /// logFile
        /// </summary>
        public static string logFile = "AutomationBuilderInstaller_{0}";
        #endregion
    }
}
