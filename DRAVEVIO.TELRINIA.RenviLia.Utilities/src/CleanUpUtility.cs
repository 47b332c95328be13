/*
 * Runs a best-effort cleanup of an installed product. It kills a fixed set of processes, deletes a
 * fixed list of folders, imports registry files embedded in the assembly through regedit, and
 * rewrites the installed-packages XML as an empty list. StartCleanUp runs these four steps in that
 * order and ignores their boolean results. Folder and registry work catch failures per item and
 * log them through ErrorBase, so one bad folder or file does not stop the rest. The only state the
 * steps share is the constant lists and resource names.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Reflection;
using System.Xml.XPath;


namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
    public class CleanUpUtility
    {
        /// <summary>
        /// DeleteFolders processes each entry in turn: it applies the XP %ProgramData% rewrite,
        /// expands %VAR% tokens, and skips any entry whose result is empty or does not exist on
        /// disk.
        /// </summary>
        readonly string[] foldersToBeDeleted = new string[] {
 "%ProgramFiles%\\DRAVEVIO\\AutomationBuilder", 
"%ProgramFiles%\\DRAVEVIO\\ControlBuilderPlus", 
"%ProgramFiles%\\DRAVEVIO\\Automation Builder Installation Manager",
"%ProgramFiles%\\3S Software\\CODESYS V2.3",  
"Program Files\\3S Software\\CODESYS V2.3", 
"%CommonProgramFiles%\\CAA-Targets\\DRAVEVIO_AC500",
"%AppData%\\ControlBuilderPlus",
"%AppData%\\AutomationBuilder",  
"%ProgramData%\\AutomationBuilder",
"%ProgramData%\\AutomationBuilderInstaller",
"%ProgramData%\\DRAVEVIOSilentPackageManager", 
"%ProgramData%\\ControlBuilderPlus", 
"%ProgramData%\\AP",
"%ProgramData%\\Microsoft\\Windows\\Start Menu\\Programs\\DRAVEVIO\\Automation Builder"
};
        /// <summary>
        /// On Windows XP, DeleteFolders replaces the %ProgramData% token with this value inside
        /// each entry. For example, "%ProgramData%\\AP" becomes "%ALLUSERSPROFILE%\\Application
        /// Data\\AP".
        /// </summary>
        private const string progDataForXp = "%ALLUSERSPROFILE%\\Application Data";
        private const string progDataForNewerthanWinXp = "%ProgramData%";

        string registryCleanupFilesLocationPath = Utility.GetCombinedPath(Utility.GetTemplatesPath(), "RegistryCleanUp");

        /// <summary>
        /// The surrounding spaces let it be concatenated straight before the quoted file path. The
        /// /s switch makes regedit import without a confirmation prompt.
        /// </summary>
        private const string SilentArgument = " /s ";
        /// <summary>
        /// Manifest resource names of plain-text lists. Each line of a list names another embedded
        /// resource under the same Resources prefix, and that resource holds registry-file text.
        /// </summary>
        private const string RegistryEntriesCleanUpFile64bit = "DRAVEVIO.TELRINIA.RenviLia.Utilities.Resources.64BitRegistryCleanUpFileList.txt";
        private const string RegistryEntriesCleanUpFile32bit = "DRAVEVIO.TELRINIA.RenviLia.Utilities.Resources.32BitRegistryCleanUpFileList.txt";
        private const string RegistryEditorProcessName = "regedit.exe";
        private const string installerDirectoryName = "AutomationBuilderInstaller";
        /// <summary>
        /// A semicolon-separated list. StopAllProcessAndService strips the ".exe" extension before
        /// lookup, because Process.GetProcessesByName matches names without it.
        /// </summary>
        private const string processesToBeStopped = "ServiceControl.exe;GatewayService.exe;Gateway.exe;GatewaySysTray.exe";

        #region Public Methods
        /// <summary>
        /// Returns true whenever all four steps finish without throwing, even if some processes,
        /// folders or registry files failed and were only logged. It returns false only when an
        /// exception escapes a step.
        /// </summary>
        public bool StartCleanUp()
        {
            try
            {
                ErrorBase.WriteToLog("Starting CleanUp Activity");
                StopAllProcessAndService();
                DeleteFolders();
                ClearRegistryEntries();
                ResetInstallationStatus();
                ErrorBase.WriteToLog("Finished CleanUp Activity");
                return true;
            }
            catch (Exception e)
            {
                ErrorBase.WriteToLog("Full Clean up might not have achived the clean up ended with following Exception : " + e.Message + "occured in "
                    + Environment.NewLine + e.StackTrace + "at " + e.Source
                    );
                return false;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Chooses the 64-bit or 32-bit list by operating-system bitness, not process bitness. Any
        /// failure, such as a missing resource that leaves the stream null, is logged and yields an
        /// empty list. ClearRegistryEntries then does nothing.
        /// </summary>
        private List<string> GetAllRegistryCleanUpFileNames()
        {
            List<string> filePathList = new List<string>();
            try
            {
                string fileContents;
                Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();
                string resource;

                if (Environment.Is64BitOperatingSystem)
                {
                    resource = RegistryEntriesCleanUpFile64bit;
                }
                else
                {
                    resource = RegistryEntriesCleanUpFile32bit;
                }

                using (Stream stream = _assembly.GetManifestResourceStream(resource))
                using (StreamReader sr = new StreamReader(stream))
                {
                    fileContents = sr.ReadToEnd();
                }
                // Splits on CRLF or bare LF and drops empty entries, so a trailing newline adds
                // no entry.
                filePathList = fileContents.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            catch (Exception e)
            {
                ErrorBase.WriteToLog("Something Went wrong while getting list of cleanup registry file names" + e.Message);
            }
            return filePathList;
        }

        /// <summary>
        /// For each listed name, copies the embedded registry text to a temp file and runs regedit
        /// silently on it. It waits for each import to finish before starting the next. It returns
        /// true in every case that does not throw.
        /// </summary>
        private bool ClearRegistryEntries()
        {
            ErrorBase.WriteToLog("Started cleaning registry");
            List<string> filePathList = GetAllRegistryCleanUpFileNames();
            Assembly _assembly = System.Reflection.Assembly.GetExecutingAssembly();

            foreach (string filePath in filePathList)
            {
                // The listed name becomes a relative path under the temp folder. For example,
                // "a.reg" maps to %TEMP%\RenviLiaCleanUP\a.reg.
                string tempCleanUpFile = Path.Combine(Path.GetTempPath(), "RenviLiaCleanUP", filePath);
                string fileContents;

                // This read sits outside the try below. A failure here leaves the loop and reaches
                // StartCleanUp, so later files and ResetInstallationStatus do not run.
                using (Stream stream = _assembly.GetManifestResourceStream("DRAVEVIO.TELRINIA.RenviLia.Utilities.Resources." + filePath))
                using (StreamReader sr = new StreamReader(stream))
                {
                    fileContents = sr.ReadToEnd();
                }

                Utility.CreateFileAndWriteContents(tempCleanUpFile, fileContents);
                ErrorBase.WriteToLog("installing registry file :" + filePath);
                try
                {
                    Process process = Process.Start(RegistryEditorProcessName, SilentArgument + "\"" + tempCleanUpFile + "\"");
                    // Waiting keeps the finally block from deleting the temp file while regedit
                    // may still be reading it.
                    process.WaitForExit();
                }
                catch (Exception e)
                {
                    ErrorBase.WriteToLog("An error occured while clearing Registry Entries with file: " + tempCleanUpFile
                        + Environment.NewLine
                        + "it ended with following error :" + Environment.NewLine
                        + e.Message);
                }
                finally
                {
                    // Because this runs in finally, the temp file is removed whether regedit ran
                    // or failed to start.
                    if (File.Exists(tempCleanUpFile))
                    {
                        File.Delete(tempCleanUpFile);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Kills every running instance of each listed name and waits for it to exit. Only
        /// InvalidOperationException and Win32Exception are caught and logged; these mark the
        /// result false and move on to the next name. Any other exception propagates to
        /// StartCleanUp.
        /// </summary>
        private bool StopAllProcessAndService()
        {
            #region stop processes
            bool allStopped = true;
            List<string> processList = processesToBeStopped.Split(';').ToList();
            foreach (var processName in processList)
            {
                try
                {
                    ErrorBase.WriteToLog("Stopping Process:" + processName);
                    // A name with no running process gives an empty array, so nothing is killed
                    // and the result stays true.
                    Process[] processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processName));
                    foreach (Process process in processes)
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                }
                catch (InvalidOperationException ex)
                {
                    allStopped = false;
                    ErrorBase.WriteToLog("An error occured while stopping Process: " + processName
                        + Environment.NewLine
                        + "it failed with following error :" + Environment.NewLine
                        + ex.Message);
                }
                catch (System.ComponentModel.Win32Exception ex)
                {
                    allStopped = false;
                    ErrorBase.WriteToLog("An error occured while stopping Process: " + processName
                        + Environment.NewLine
                        + "it failed with following error :" + Environment.NewLine
                        + ex.Message);
                }
            }
            return allStopped;
            #endregion
        }

        /// <summary>
        /// Returns false if any entry threw. Missing folders and entries that expand to empty are
        /// skipped without affecting the result.
        /// </summary>
        private bool DeleteFolders()
        {
            ErrorBase.WriteToLog("Started deleting folders");
            bool allDeleted = true;
            foreach (string folderName in foldersToBeDeleted)
			{
                string folderPath = folderName;
                try
                {
                    if (Utility.checkIfWindowsXp())
                    {
                         folderPath = folderName.Replace(progDataForNewerthanWinXp, progDataForXp);
                    }
                    // Surrounding whitespace and embedded newlines are stripped before variable
                    // expansion.
                    folderPath = InstallerUtilities.ResolveEnvironmentVariablesInString(folderPath.Trim().Replace(Environment.NewLine, string.Empty));
                    if (string.IsNullOrEmpty(folderPath))
                    {
                        continue;
                    }
                    DirectoryInfo directory = new DirectoryInfo(folderPath);
                    if (!directory.Exists)
                    {
                        continue;
                    }
                    ErrorBase.WriteToLog("Deleting Directry :" + directory.FullName);
                    // Files are cleared of attributes one by one first, so read-only files do not
                    // make the recursive directory delete fail.
                    FileInfo[] allFiles = directory.GetFiles("*.*", SearchOption.AllDirectories);
                    foreach (FileInfo file in allFiles)
			        {
                        file.Attributes = FileAttributes.Normal;
                        file.Delete();
			        }
                    directory.Attributes = FileAttributes.Normal;
                    // Recursive delete removes the subdirectories, which are now empty of files.
                    directory.Delete(true);
                }
                catch (Exception e)
                {
                    allDeleted = false;
                    // The log shows the raw entry with its tokens, not the expanded path.
                    ErrorBase.WriteToLog("An error occured while deleting the folder: " + folderName
                        + Environment.NewLine
                        + "it ended with following error :" + Environment.NewLine
                        + e.Message);
                    
                }
            }
            return allDeleted;
        }

        /// <summary>
        /// Returns true regardless of what the reset does.
        /// </summary>
        private bool ResetInstallationStatus()
        {
            ResetInstalledPackagesStatus();
            return true;
        }

        /// <summary>
        /// Overwrites InstalledPackages.xml with an empty InstalledPackages root, so the file lists
        /// no packages. FileMode.Create truncates any existing file. The method returns false every
        /// time, and the caller discards the value.
        /// </summary>
        private bool ResetInstalledPackagesStatus()
        {
            // DeleteFolders removes %ProgramData%\AutomationBuilderInstaller earlier in the
            // cleanup, so on newer systems the Create call below usually has to rebuild this
            // directory.
            string applicationConfigurationsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), installerDirectoryName);
            DirectoryInfo dirinfo = new DirectoryInfo(applicationConfigurationsDir);
            if (!dirinfo.Exists)
            {
                dirinfo.Create();
            }
            var installedPackagesFileStream = new FileStream(Path.Combine(applicationConfigurationsDir, "InstalledPackages.xml"), FileMode.Create, FileAccess.ReadWrite);
            StreamWriter installedPackagesXML = new StreamWriter(installedPackagesFileStream);
            installedPackagesXML.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            installedPackagesXML.WriteLine("<InstalledPackages></InstalledPackages>");
            // Closing the writer flushes both lines and releases the underlying file stream.
            installedPackagesXML.Close();
            return false;
        }
        #endregion
    }
}
