namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.IO.Packaging;
    using System.Linq;
    using System.Security;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;

    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Logging;
    using DRAVEVIO.TELRINIA.Installer.ProductResources;
    using _3S.CoDeSys.PInvoke;
    using System.Runtime.InteropServices;
    using DRAVEVIO.TELRINIA.GAC.Utilities;
    using Microsoft.VisualBasic.Devices;
    using System.Collections.Specialized;
    using Microsoft.VisualBasic.FileIO;
    using DRAVEVIO.TELRINIA.RenviLia.Utilities.Properties;

    #endregion Using Directives

    /// <summary>Defines the Utility type</summary>
    public static class Utility
    {
        #region Private Fields

        /// <summary>
        /// registry value name holding the workflow type
        /// </summary>
        private const string WorkflowRegistryKey = "Workflow";

        private const string RunOnce_RegistryKeyPath = "Software\\Microsoft\\Windows\\CurrentVersion\\RunOnce";

        /// <summary>Close Menu Item  </summary>
        private const int SC_CLOSE = 0xF060;

        /// <summary> To Disable the close option </summary>
        private const int MF_GRAYED = 0x00000001; //// Disables the menu item and makes it unavailable.

        /// <summary> application instance check  </summary>
        private static EventWaitHandle appInstanceCheckEvent;

        /// <summary>
        /// Static Log file directory variable
        /// </summary>
        private static string logDirectory;
        /// <summary>
        /// No of log File backup files allowed
        /// </summary>
        private const int NumOfLogBackUpFilesAllowed = 10;

        #endregion Private Fields

        #region Public Methods
        /// <summary> Get Path of Documentation </summary>
        /// <returns>The path to the document directory</returns>
        public static String GetDocPath()
        {
            return Utility.GetCombinedPath(Utility.GetApplicationDirPath(), "_doc");
        }

        /// <summary>
        /// Is there a write operation in progress to log file
        /// </summary>
        static bool WritingToLogFile
        {
            get;
            set;
        }

        /// <summary>
        /// Get Directory path for RenviLia process logs
        /// </summary>
        /// <returns>The directory path for RenviLia logs</returns>
        public static string GetAppLogDirectory()
        {
            if (string.IsNullOrEmpty(logDirectory))
            {
                // The directory is cached after the first call that returns a non-empty value. An
                // empty result is asked for again on every call.
                logDirectory = LogFileManager.GetLogDirectory();
            }
            return logDirectory;
        }

        /// <summary>
        /// This function replaces the environment variables in a string with the value of those variables, return full path
        /// </summary>
        public static string GetExpandedEnvVarPath(string filePath)
        {
            // Environment variables are expanded only when the path contains '%'. GetFullPath then
            // resolves a relative result against the current working directory.
            string expandedEnvVarPath = string.IsNullOrEmpty(filePath) ? string.Empty : !filePath.Contains("%") ? filePath : System.Environment.ExpandEnvironmentVariables(filePath);
            if (string.IsNullOrEmpty(expandedEnvVarPath)) { return string.Empty; }
            //// Remove the ambiguity when String contains the same path twice with Root (:\\)prepended only to one of them.
            //// Full Path is in the form of C:\abcpathtoapp\myapplication.xml
            return System.IO.Path.GetFullPath(expandedEnvVarPath);
        }
        /// <summary> Check if OS is Windows XP. </summary>
        /// <returns>True if Operation System is Windows XP or else False</returns>
        public static Boolean checkIfWindowsXp()
        {
            Version OSVersion = Environment.OSVersion.Version;
            // Major 5 with minor 0 to 2 covers the NT 5.x releases. Without an application
            // manifest, Environment.OSVersion on newer Windows may report a lower version than the
            // real one.
            if (OSVersion.Major == 5 && OSVersion.Minor <= 2) //// major =5,minor<=2 for Windows 2000, Windows XP and Windows Server 2003
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// This method will delete an existing file and create it again with updated Contents.
        /// </summary>
        public static void CreateFileAndWriteContents(string fullFilePathName, string contents)
        {
            try
            {
                if (System.IO.File.Exists(fullFilePathName))
                {
                    // The old file is deleted first. A delete that fails after its retries throws,
                    // and the catch below then skips writing new contents.
                    Utility.DeleteFileWithRetry(fullFilePathName, true);
                }
                Log.Detailed.LogInformation("Creating file :{0}", fullFilePathName);
                DirectoryInfo directory = new DirectoryInfo(Path.GetDirectoryName(fullFilePathName));
                if (!directory.Exists)
                {
                    directory.Create();
                }
                // FileMode.Create truncates any file that is still there. FileShare.Read lets
                // other processes read while this write is in progress.
                using (FileStream stream = OpenNewFileStreamWithRetry(Path.Combine(fullFilePathName), FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                using (StreamWriter writer = new StreamWriter(stream))
                {
                    writer.Write(contents);
                }
          
            }
            catch (Exception ex)
            {
                // Every failure is only logged, so the caller is never told that the file was not
                // written.
                Log.Detailed.LogInformation("There was an error while creating temparary registry file and ended with error :{0}", ex.Message);
            }

        }

        /// <summary>
        /// Opens the application with a recepient address and attaching the required file.
        /// </summary>
        public static void OpenMailClientandAttachFiles(string emailId, string fileAttachment)
        {
            bool bMapiInitialized = false;
            IntPtr sender = IntPtr.Zero;
            IntPtr recipient = IntPtr.Zero;
            IntPtr fileAttachments = IntPtr.Zero;
            IntPtr pmessage = IntPtr.Zero;

            try
            {
                uint result = 0;

                // MAPI Initialisation
                MAPIINIT_0 mapiSession = new MAPIINIT_0();
                mapiSession.ulVersion = (uint)0;
                mapiSession.ulFlags = (uint)MAPIINIT_0.MAPIINIT_FLAGS.MAPI_MULTITHREAD_NOTIFICATIONS;
                int size = Marshal.SizeOf(mapiSession);
                IntPtr pinit = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(mapiSession, pinit, false);
                // The init struct is copied to unmanaged memory and freed right after
                // MAPIInitialize, which only reads it during the call.
                result = Mapi32.MAPIInitialize(pinit);
                Marshal.FreeHGlobal(pinit);
                pinit = IntPtr.Zero;

                if (result != (uint)MapiReturnCode.SUCCESS_SUCCESS)
                {
                    throw new ApplicationException(String.Format("Could not initialize the MAPI subsystem. (Reason: {0})", result));
                }
                // From this point MAPIUninitialize must run in finally, even when sending fails.
                // It is skipped only when initialize itself failed.
                bMapiInitialized = true;

                // Set Sender
                MapiRecipDesc from = new MapiRecipDesc();
                from.ulRecipClass = 0;
                sender = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
                Marshal.StructureToPtr(from, sender, false);

                // Set Recipient
                MapiRecipDesc to = new MapiRecipDesc();
                to.ulRecipClass = (UInt32)MapiRecipDesc.RECIPIENTCLASSENUM.MAPI_TO;
                to.lpszName = "Auomation Builder Support";
                to.lpszAddress = "SMTP:" + emailId;
                recipient = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiRecipDesc)));
                Marshal.StructureToPtr(to, recipient, false);

                // Attach a file
                MapiFileDesc attachment = new MapiFileDesc();
                // 0xFFFFFFFF tells Simple MAPI not to place the attachment inside the note text.
                attachment.nPosition = 0xFFFFFFFF;
                attachment.lpszFileName = Path.GetFileName(fileAttachment);
                attachment.lpszPathName = Path.GetFullPath(fileAttachment);
                fileAttachments = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiFileDesc)));
                Marshal.StructureToPtr(attachment, fileAttachments, false);

                // Set Content of Message
                MapiMessage message = new MapiMessage();
                message.lpszSubject = String.Format("{0} Installation Failure Report", InstallerProductResources.ToolName);
                message.lpszNoteText = string.Empty;
                message.lpOriginator = sender;
                message.nRecipCount = 1;
                message.lpRecips = recipient;
                message.nFileCount = 1;
                message.lpFiles = fileAttachments;
                pmessage = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(MapiMessage)));
                Marshal.StructureToPtr(message, pmessage, false);

                // Send Mail
                result = Mapi32.MAPISendMail(UIntPtr.Zero, (uint)0, pmessage, (uint)(
                MAPI_FLAGS.MAPI_LOGON_UI | MAPI_FLAGS.MAPI_DIALOG), 0);
                if ((result != (uint)MapiReturnCode.SUCCESS_SUCCESS)
                    && (result != (uint)MapiReturnCode.MAPI_USER_ABORT))
                {
                    throw new ApplicationException(String.Format("Could not send the mail using MAPI. (Reason: {0})", result));
                }
            }
            finally
            {
                // Cleanup after Send
                if (fileAttachments != IntPtr.Zero)
                {
                    // DestroyStructure frees the strings that StructureToPtr allocated for the
                    // struct's string fields. FreeHGlobal then frees the block itself.
                    Marshal.DestroyStructure(fileAttachments, typeof(MapiFileDesc));
                    Marshal.FreeHGlobal(fileAttachments);
                }

                if (recipient != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(recipient, typeof(MapiRecipDesc));
                    Marshal.FreeHGlobal(recipient);
                }
                if (sender != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(sender, typeof(MapiRecipDesc));
                    Marshal.FreeHGlobal(sender);
                }
                if (pmessage != IntPtr.Zero)
                {
                    Marshal.DestroyStructure(pmessage, typeof(MapiMessage));
                    Marshal.FreeHGlobal(pmessage);
                }

                if (bMapiInitialized == true)
                {
                    Mapi32.MAPIUninitialize();
                }

            }
        }

        /// <summary>
        /// Returns the value for matching setting key, else empty string
        /// </summary>
        public static string GetValueFromAppSettings(string appSettingKey)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(appSettingKey));
            String valueFromConfig = string.Empty;

            // Open the assembly’s configuration file using OpenExeConfiguration.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // Only a key actually present in the settings is read, so a missing key returns ""
            // instead of throwing.
            if ((config != null) && (config.AppSettings.Settings != null) && (config.AppSettings.Settings.AllKeys != null) && config.AppSettings.Settings.AllKeys.Contains(appSettingKey))
            {
                valueFromConfig = config.AppSettings.Settings[appSettingKey].Value;
            }
            return valueFromConfig;
        }

        /// <summary>
        /// Returns the configuration section for given key from config file 
        /// </summary>
        public static List<String> GetConfigSection(String sectionName)
        {
            List<String> sectionValues = new List<string>();
            NameValueCollection section = ConfigurationManager.GetSection(sectionName) as NameValueCollection;
            if (section != null)
            {

                // Enumerating a NameValueCollection yields its keys. The list holds the value for
                // each key, in config order.
                foreach (String item in section)
                {
                    sectionValues.Add(section[item]);
                }
            }

            return sectionValues;
        }

        /// <summary>Gets the application name with out product settings.</summary>
        public static String GetApplicationName()
        {
            return GetFileNameWithoutExtension(Utility.GetApplicationFullPath()).Replace('_', ' ');
        }

        /// <summary> Gets the application name from configuration file </summary>
        /// <returns>The name of the Application from the configuration file</returns>
        public static String GetApplicationNameFromConfigFile()
        {
            return GetValueFromAppSettings(Constants.ConfigKey_ApplicationName);
        }

        /// <summary>
        /// Gethe Product name
        /// </summary>
        public static String GetAppProductName()
        {
            return InstallerProductResources.ProductName;
        }

        /// <summary>
        /// Gets the product version of the current running application.
        /// </summary>
        /// <param name="getOnlyMajorMinor">
        /// A value indicating whether to get MajorMinor or not.
        /// </param>
        public static String GetAppProductVersion(bool getOnlyMajorMinor = false)
        {
            //// should not be applied on anything else other than installation manager
            string productVersion = Application.ProductVersion;
            if (getOnlyMajorMinor)
            {
                Version version = new Version(productVersion);
                productVersion = string.Format("{0}.{1}", version.Major.ToString(), version.Minor.ToString());
            }
            return productVersion;
        }

        /// <summary>
        /// Find the existance of registry key in registry 
        /// </summary>
        /// <param name="key">Registry Entry to be checked for existance</param>
        /// <returns>Existance </returns>
        public static Boolean isExistsRegKey(String key)
        {
            try
            {
                if (Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key) != null)
                    return true;
                else
                    return false;
            }
            catch (ArgumentException AEx) //// When parameter 'name' is either null or a zero-length string.
            {
                Log.Detailed.LogInformation("Specified registry entry does not exists");
                return false;
            }
            catch (UnauthorizedAccessException UEx)
            {
                Log.Detailed.LogInformation("Specified registry entry does not exists");
                return false;
            }
        }

        /// <summary>
        /// Gets the application build number.
        /// </summary>
        public static String GetAppBuildNumber()
        {
            String buildNumber = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.Build.ToString(System.Globalization.CultureInfo.CurrentUICulture);
            return buildNumber;
        }

        /// <summary>Gets the application's main window.</summary>
        public static Form GetApplicationMainForm()
        {

            // OpenForms[0] is the form opened first among those still open. That need not be the
            // window currently active.
            if (Application.OpenForms.Count == 0)
            {
                return null;
            }

            //// return the first form in the list
            return Application.OpenForms[0];
        }

        /// <summary>
        /// Method to start write application minimal info to the  applicatoin log file.
        /// Only Product name and installer type.
        /// </summary>
        public static void StartWritingToLogFileIM()
        {
            WritingToLogFile = true;

            var detailedInfo = new StringBuilder();
            try
            {
                detailedInfo.Append(Environment.NewLine);
                detailedInfo.Append(new String('*', 100));
                detailedInfo.Append(Environment.NewLine);
                detailedInfo.Append("Product Name: " + Utility.GetAppProductName() + " / Installation Manager");
                detailedInfo.Append(Environment.NewLine);
                String strInstalledVersionProductKey = GetValueFromAppSettings(Constants.ConfigKey_ImProductKey);
                detailedInfo.Append("Product Version: " + InstallerUtilities.GetInstalledProductVersion(strInstalledVersionProductKey));
                detailedInfo.Append(Environment.NewLine);
                detailedInfo.Append(String.Format("{0} Version: ",InstallerProductResources.ToolName) + InstallerUtilities.GetInstalledProductVersion(InstallerUtilities.ProductKey));
                detailedInfo.Append(Environment.NewLine);
                detailedInfo.Append("Date of Event: " + DateTime.Now.ToString());
                detailedInfo.Append(Environment.NewLine);

                String windowsEdition = OperatingSystemUtility.GetOperatingSystemName();
                String windowsSP = OperatingSystemUtility.Edition;
                detailedInfo.Append("Windows Edition : " + windowsEdition + " " + windowsSP);
                detailedInfo.Append(Environment.NewLine);

                /// Get the operating system version.
                String osVersionString = Environment.OSVersion.ToString();
                detailedInfo.Append("OS version: " + osVersionString);
                detailedInfo.Append(Environment.NewLine);
                String operatingSystemType = (Environment.Is64BitOperatingSystem) ? "64-bit Operating System" : "32-bit Operating System";
                detailedInfo.Append("System Type: " + operatingSystemType);
                detailedInfo.Append(Environment.NewLine);

                /// Get the .NET Framework version.
                String netFrameworkVersion = Environment.Version.ToString();
                detailedInfo.Append(".NET version: " + netFrameworkVersion);
                detailedInfo.Append(Environment.NewLine);

                string currentUserRole = OperatingSystemUtility.GetUserCurrentRole();
                detailedInfo.Append("User Role: " + currentUserRole.ToString());
                detailedInfo.Append(Environment.NewLine);
            }
            catch { }
            detailedInfo.Append(new String('*', 100));

            Log.Summary.LogInformation(detailedInfo.ToString());
        }
        
        /// <summary>
        /// Method to start write the application into to the  applicatoin log file containg, Install Wizard information.
        /// </summary>
        public static void StartWritingToLogFile()
        {
            WritingToLogFile = true;

            var detailedInfo = new StringBuilder();
            detailedInfo.Append(Environment.NewLine);
            detailedInfo.Append(new String('*', 100));
            detailedInfo.Append(Environment.NewLine);
            detailedInfo.Append("Product Name: " + Utility.GetAppProductName() + " / Setup");
            detailedInfo.Append(Environment.NewLine);
            detailedInfo.Append("Product Version: " + Utility.GetAppProductVersion(false));
            detailedInfo.Append(Environment.NewLine);
            detailedInfo.Append("Previously Installed Version: " + Utility.GetABInstalledVersion());
            detailedInfo.Append(Environment.NewLine);
            detailedInfo.Append("Date of Event: " + DateTime.Now.ToString());
            detailedInfo.Append(Environment.NewLine);
            try
            {
                String windowsEdition = OperatingSystemUtility.GetOperatingSystemName();
                String windowsSP = OperatingSystemUtility.Edition;
                detailedInfo.Append("Windows Edition : " + windowsEdition + " " + windowsSP);
                detailedInfo.Append(Environment.NewLine);

                /// Get the operating system version.
                String osVersionString = Environment.OSVersion.ToString();
                detailedInfo.Append("OS version: " + osVersionString);
                detailedInfo.Append(Environment.NewLine);

                String operatingSystemType = (Environment.Is64BitOperatingSystem) ? "64-bit Operating System" : "32-bit Operating System";
                detailedInfo.Append("System Type: " + operatingSystemType);
                detailedInfo.Append(Environment.NewLine);

                /// Get the .NET Framework version.
                String netFrameworkVersion = Environment.Version.ToString();
                detailedInfo.Append(".NET version: " + netFrameworkVersion);
                detailedInfo.Append(Environment.NewLine);

                string currentUserRole = OperatingSystemUtility.GetUserCurrentRole();
                detailedInfo.Append("User Role: " + currentUserRole.ToString());
                detailedInfo.Append(Environment.NewLine);
            }
            catch { }
            detailedInfo.Append(new String('*', 100));

            Log.Summary.LogInformation(detailedInfo.ToString());
        }

        /// <summary>
        /// Method to end the write to application log file 
        /// </summary>
        public static void StopWritingToLogFile(String reason)
        {
            // The closing banner is written only after a matching start call, and only once,
            // because the flag is cleared right away.
            if (WritingToLogFile)
            {
                WritingToLogFile = false;

                var detailedInfo = new StringBuilder();
                detailedInfo.Append(Environment.NewLine);
                detailedInfo.Append(new String('*', 100));
                detailedInfo.Append(Environment.NewLine);
                detailedInfo.Append(reason);
                detailedInfo.Append(Environment.NewLine);
                detailedInfo.Append(new String('*', 100));
                Log.Summary.LogInformation(detailedInfo.ToString());
            }
        }

        /// <summary> Gets the application full path. </summary> 
        public static String GetApplicationFullPath()
        {
            return Application.ExecutablePath;
        }
        /// <summary> Gets the application directory path. </summary>
        public static String GetApplicationDirPath()
        {
            return Utility.GetDirectoryPath(Utility.GetApplicationFullPath());
        }

        /// <summary>
        /// Function returns root directory of the folder containing Main executable
        /// </summary>
        public static String GetAppRootDirectory()
        {
            // The root of the executable's path, for example "C:\".
            return Path.GetPathRoot(GetApplicationFullPath());
        }

        /// <summary> Gets the system's app data path. </summary>
        public static String GetSystemAppDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary> Combines the parent and child paths. </summary>
        public static String GetCombinedPath(String parentPath, String childPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(parentPath));
            Log.Detailed.Require(!string.IsNullOrEmpty(childPath));
            return Path.Combine(parentPath, childPath);
        }

        /// <summary> Combines the given paths. </summary>
        public static String GetCombinedPath(String[] paths)
        {
            Log.Detailed.Require((paths != null) && (paths.Length > 0));
            return Path.Combine(paths);
        }

        /// <summary> Gets the full path of the directory. </summary>
        public static String GetDirectoryPath(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetDirectoryName(fileFullPath);
        }

        /// <summary> Gets the name of the file without extension. </summary>
        public static String GetFileNameWithoutExtension(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetFileNameWithoutExtension(fileFullPath);
        }

        /// <summary> Gets the name of the file </summary>
        public static String GetFileName(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetFileName(fileFullPath);
        }

        /// <summary> Gets the file extension. </summary>
        public static String GetFileExtension(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetExtension(fileFullPath);
        }

        /// <summary> stores the previous culture of the main thread</summary>
        public static CultureInfo MainThreadUICulture { get; set; }

        /// <summary> Determines whether the specified directory exists.</summary>
        public static Boolean IsDirectoryExists(String dirPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(dirPath));
            return Directory.Exists(dirPath);
        }

        /// <summary> Determines whether the specified file exists.</summary>
        public static Boolean IsFileExists(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return File.Exists(fileFullPath);
        }

        /// <summary> Creates all directories specified by the path</summary>
        public static void CreateDirectory(String dirPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(dirPath));
            if (!IsDirectoryExists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary> Renames the existing file.</summary>
        public static bool RenameExistingFile(String srcFileFullPath, String dstFileNameWithoutExt, bool isOverWrite = false)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(srcFileFullPath));
            Log.Detailed.Require(!string.IsNullOrEmpty(dstFileNameWithoutExt));
            Boolean isSuccessful = false;
            try
            {
                if (Utility.IsFileExists(srcFileFullPath))
                {
                    string strDstPath = Utility.GetCombinedPath(Utility.GetDirectoryPath(srcFileFullPath), dstFileNameWithoutExt + Utility.GetFileExtension(srcFileFullPath));
                    CopyFileWithRetry(srcFileFullPath, strDstPath, isOverWrite);
                    DeleteFileWithRetry(srcFileFullPath, true);
                    isSuccessful = true;
                }
            }
            catch (Exception excp)
            {
                Log.Detailed.LogError(excp);
            }

            return isSuccessful;
        }

        /// <summary> Deletes the existing/specified file. </summary>
        public static bool DeleteExistingFile(String fileFullPath)
        {
            //// No need to show exception if file path is empty/ file dont exist.
            if (string.IsNullOrEmpty(fileFullPath)) { return true; }
            try
            {
                if (Utility.IsFileExists(fileFullPath)) { DeleteFileWithRetry(fileFullPath, true); }
                if (!System.IO.File.Exists(fileFullPath)) { return true; }
            }
            catch (Exception excp)
            {
                Log.Detailed.LogError(excp);
            }
            return false;
        }

        /// <summary> Deletes the folder, recursively deleting all sub directories and files. </summary>
        public static void DeleteFolder(String folderPath, bool isRecursive = true)
        {
            try
            {
                if (Utility.IsDirectoryExists(folderPath))
                {
                    Directory.Delete(folderPath, isRecursive);
                    Log.Detailed.LogInformation("Deleting the folder: " + folderPath + " is successful...!");
                }
            }
            catch (Exception excp)
            {
                Log.Detailed.LogError(excp, "Deleting the folder: " + folderPath + " NOT is successful...!"); 
            }
        }

        /// <summary>
        /// This function moves a existing file from one directory to another directory.
        /// If destination file does not exist then, this function creates a new file.
        /// </summary>
        /// <param name="sourceFilePath">fullpath of the source file</param>
        /// <param name="destinationFilePath">fullpath of the destination file</param>
        public static bool MoveExistingFile(String sourceFilePath, String destinationFilePath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(sourceFilePath));
            Log.Detailed.Require(!string.IsNullOrEmpty(destinationFilePath));
            Boolean isSuccessful = false;

            try
            {
                if (Utility.IsFileExists(sourceFilePath))
                {
                    File.Move(sourceFilePath, destinationFilePath);
                    isSuccessful = true;
                }
            }
            catch (Exception excp)
            {
                Log.Detailed.LogError(excp);
            }
            return isSuccessful;
        }

        /// <summary>Displays a message-box including the application short name.</summary>
        public static DialogResult DisplayMessage(String message, IWin32Window parent)
        {
            return Utility.DisplayMessage(message, Utility.GetApplicationName(), parent);
        }

        /// <summary>Displays a message-box.</summary>
        public static DialogResult DisplayMessage(String message, String caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));
            return MessageBox.Show(parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Displays an Abort/Retry/Ignore message-box including the application short name.
        /// </summary>
        /// <param name="message">message to display</param>
        public static DialogResult AskAbortRetryIgnoreConfirmation(String message)
        {
            return MessageBox.Show(message, Utility.GetApplicationName(), MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Displays an OK/Cancel message-box including the application short name.
        /// </summary>
        public static DialogResult AskOkCancelConfirmation(String message, IWin32Window parent)
        {
            return Utility.AskOkCancelConfirmation(message, Utility.GetApplicationName(), parent);
        }

        /// <summary>
        /// Displays an OK/Cancel message-box.
        /// </summary>
        public static DialogResult AskOkCancelConfirmation(String message, String caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));
            return MessageBox.Show(parent, message, caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Displays a Yes/No message-box including the application short name.
        /// </summary>
        public static DialogResult AskYesNoConfirmation(String message, IWin32Window parent)
        {
            return Utility.AskYesNoConfirmation(message, Utility.GetApplicationName(), parent);
        }

        /// <summary>
        /// Displays a Yes/No message-box.
        /// </summary>
        public static DialogResult AskYesNoConfirmation(String message, String caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));
            return MessageBox.Show(parent, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary> Displays an error message box including the application short name.</summary>
        public static DialogResult ShowErrorDialog(String message, IWin32Window parent)
        {
            return Utility.ShowErrorDialog(message, Utility.GetApplicationName(), parent);
        }

        /// <summary> Displays an error message box. </summary>
        public static DialogResult ShowErrorDialog(String message, String caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));
            return MessageBox.Show(parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>Displays an fatal error message box including the application short name.</summary>
        public static DialogResult ShowFatalErrorDialog(String message, IWin32Window parent)
        {
            return Utility.ShowFatalErrorDialog(message, (Utility.GetApplicationName() + " : Fatal Error"), parent);
        }

        /// <summary>Displays a fatal error message box.</summary>
        public static DialogResult ShowFatalErrorDialog(String message, String caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));
            return MessageBox.Show(parent, message, caption, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
        }

        /// <summary>Displays a warning message box.</summary>
        public static DialogResult ShowWarningDialog(String message, String caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));
            return MessageBox.Show(parent, message, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Pops up a balloon containing the message specified
        /// </summary>
        /// <param name="ctrlToShow">the control on top of which the balloon to be shown</param>
        /// <param name="toolTipLocation">the location relative to the control at which the tooltip is shown</param>
        /// <param name="popupText">Text to show</param>
        /// <param name="showBalloon">Show ballon or popup</param>
        public static void ShowPopupMessage(Control ctrlToShow, Point toolTipLocation, String popupText, Boolean showBalloon)
        {
            Log.Detailed.Require(ctrlToShow != null);
            Log.Detailed.Require(true);
            if (showBalloon)
            {
                ToolTip toolTip = new ToolTip();
                {
                    Log.Detailed.Require(toolTip != null);
                    toolTip.RemoveAll();
                    toolTip.IsBalloon = true;
                    // Setting empty tooltip text on the parent clears any tooltip it already had.
                    toolTip.SetToolTip(ctrlToShow.Parent, string.Empty);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    toolTip.AutoPopDelay = 2000;
                    StringBuilder toolTipText = new StringBuilder();
                    toolTipText.Append(popupText);
                    // Showing the tooltip while inactive and then again while active is the order
                    // used here to get the balloon to appear on the first attempt. The ToolTip is
                    // disposed by a timer once AutoPopDelay has run out.
                    toolTip.Active = false;
                    toolTip.Show(toolTipText.ToString(), ctrlToShow, toolTipLocation, toolTip.AutoPopDelay);
                    toolTip.Active = true;
                    toolTip.Show(toolTipText.ToString(), ctrlToShow, toolTipLocation, toolTip.AutoPopDelay);
                    System.Windows.Forms.Timer disposeTimer = new System.Windows.Forms.Timer();
                    disposeTimer.Interval = toolTip.AutoPopDelay;
                    disposeTimer.Tick += (s, e) => { disposeTimer.Stop(); disposeTimer.Dispose(); toolTip.Dispose(); };
                    disposeTimer.Start();
                }
            }
        }

        /// <summary>
        /// from a given value (string) , returns the corresponding enum value if exists.
        /// else returns the given default value.
        /// </summary>
        public static TEnum ConvertToEnumValue<TEnum>(String value, TEnum defaultValue)
        {
            TEnum enumValueConverted = defaultValue;
            try
            {
                // Parsing ignores case and also accepts numeric strings. A null or unknown value
                // returns defaultValue.
                enumValueConverted = (TEnum)Enum.Parse(typeof(TEnum), value, true);
            }
            catch { }
            return enumValueConverted;
        }

        /// <summary> Check if Automation Builder is already installed </summary> 
        /// <returns>Return true if AB is installed or false if it is new install</returns>
        public static bool CheckIfABInstalled()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                string[] registryValue = GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries64).Split(';');
                // Split never returns an empty array, so Any() is always true. An empty setting is
                // passed on as "", which isExistsRegKey reports as not installed. Only the first
                // ';'-separated key is checked.
                return registryValue.Any() && isExistsRegKey(registryValue[0]);
            }
            else
            {
                string[] registryValue = GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries).Split(';');
                return registryValue.Any() && isExistsRegKey(registryValue[0]);
            }
        }

        /// <summary> Check if CODESYS Professional is already installed </summary> 
        /// <returns>Return true if CBP is installed or false if it is not installed</returns>
        public static bool CheckIfCBPInstalled()
        {
            Version cbpCurrVersion;
            // If the product is not installed or the version string cannot be parsed, TryParse
            // leaves null, and the result is false.
            Version.TryParse(InstallerUtilities.GetInstalledProductVersion("{6224CD4D-84DA-4519-974C-18EA7E3D7533}"), out cbpCurrVersion);
            return (cbpCurrVersion != null) ? true : false;
        }

        /// <summary>
        /// Gets the associated enum value from the 'EnumDescription' attribute value from the specified enum value.
        /// </summary>
        public static TEnum GetEnumValueFrom<TEnum>(String description, TEnum defaultValue)
        {
            TEnum enumValueConverted = defaultValue;
            try
            {
                // The first enum member whose description matches exactly is used. A member with
                // no description attribute raises through Require, and this catch turns that into
                // defaultValue.
                foreach (var itemValue in Enum.GetValues(typeof(TEnum)).Cast<Object>().Where(value => Utility.GetEnumDescriptionFrom((Enum)value).Equals(description)))
                {
                    enumValueConverted = (TEnum)itemValue;
                    break;
                }
            }
            catch { }
            return enumValueConverted;
        }

        /// <summary>
        /// Gets the 'Description' attribute value from the specified enum value.
        /// </summary>
        public static String GetEnumDescriptionFrom(Enum value)
        {
            String description = null;

            // Get the enum's type, field info for the given value.
            // Check if the value has the EnumDescription attribute.
            EnumDescriptionAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(EnumDescriptionAttribute), false) as EnumDescriptionAttribute[];
            if (attributes.Length > 0)
            {
                description = attributes[0].Description;
            }
            else
            {
                //// Enum does not have attribute
                Log.Detailed.Require(false, "The given enum value does not have DescriptionAttribute!");
            }
            return description;
        }

        /// <summary> Deserialize from the xml file. </summary> 
        /// <param name="xmlFilePath">The XML.</param>
        public static T DeserializeFromXml<T>(String xmlFilePath, XmlReaderSettings xmlRdrSettings = null, T result = null)
            where T : class
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFilePath));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (XmlReader xmlReader = (xmlRdrSettings == null) ? XmlReader.Create(xmlFilePath) : XmlReader.Create(xmlFilePath, xmlRdrSettings))
            {
                return (T)xmlSerializer.Deserialize(xmlReader);
            }
        }
        
        /// <summary> Serialize the given type object to the xml file. </summary>
        /// <param name="obj">Object to serialize</param>
        /// <param name="xmlFilePath">Full path of the xml file</param>
        public static void SerializeToXml<T>(T obj, String xmlFilePath, XmlWriterSettings xmlWriterSettings = null)
            where T : class
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFilePath));
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            using (XmlWriter xmlWriter = (xmlWriterSettings == null) ? XmlWriter.Create(xmlFilePath) : XmlWriter.Create(xmlFilePath, xmlWriterSettings))
            {
                xmlSerializer.Serialize(xmlWriter, obj);
            }
        }

        /// <summary> Eliminate already installed packages from package selection </summary> 
        /// <param name="optionTreeXmlData">option tree</param>
        /// <returns>New tree without already installed package</returns>
        public static string RemoveCommonComponentsInstalled(String optionTreeXmlData, string componentsToUninstall)
        {
            XmlDocument result = new XmlDocument();
            result.LoadXml(componentsToUninstall);

            // The ids are collected before any removal, so removing nodes does not change the list
            // being iterated.
            XmlNodeList componentIds = result.SelectNodes(".//Component//@id");
            result.LoadXml(componentsToUninstall);
            foreach (XmlNode item in componentIds)
            {
                XmlDocument componentsSelection = new XmlDocument();
                // The option tree is parsed again on every pass. Ids are put into the XPath
                // without escaping, so an id containing a quote breaks the query.
                componentsSelection.LoadXml(optionTreeXmlData);
                var componentFound = componentsSelection.SelectSingleNode("//Component[@id='" + item.Value + "']");
                if (componentFound != null)
                {
                    string componentId = componentFound.Attributes["id"].Value;
                    // Components that appear in the option tree are removed from the uninstall
                    // list. The result keeps only those not offered there.
                    var nodeToRemove = result.SelectSingleNode("//Component[@id='" + componentId + "']");
                    if (nodeToRemove != null)
                    {
                        if (nodeToRemove.ParentNode != null)
                            nodeToRemove.ParentNode.RemoveChild(nodeToRemove);
                    }
                }
            }

            // prepare output 
            StringWriter stringwriter = new StringWriter();
            XmlTextWriter writer = new XmlTextWriter(stringwriter);
            result.WriteTo(writer);

            return stringwriter.ToString();
        }

        /// <summary> Execute xslt trnaformation on XML data </summary> 
        /// <param name="xslFileFullPath">Full file path of xsl file</param>
        /// <param name="inputXmlFileFullPath">Full path of the input xml file</param>
        /// <param name="outputXmlFileFullPath">Full path of the destination xml file</param>
        public static void WriteXslTransformedXmlFile(String xslFileFullPath, String inputXmlFileFullPath, String outputXmlFileFullPath)
        {
            XslCompiledTransform xslTransform = new XslCompiledTransform();
            xslTransform.Load(xslFileFullPath);
            xslTransform.Transform(inputXmlFileFullPath, outputXmlFileFullPath);
        }


        /// <summary> Execute xslt trnaformation on XML data </summary> 
        /// <param name="xslFileFullPath">Full file path of xsl file</param>
        /// <param name="inputXmlData">Input data to be converted to xml</param>
        /// <returns>Transformed xml data</returns>
        public static string GetXslTransformedOutputData(String inputXmlData, String xslFileFullPath)
        {
            string result;
            XPathDocument xmlDoc;
            using (StringReader stringReader = new StringReader(inputXmlData))
            {
                xmlDoc = new XPathDocument(stringReader);
            }
            XslCompiledTransform xslTransform = new XslCompiledTransform();
            xslTransform.Load(xslFileFullPath);
            using (var strWriter = new StringWriter())
            {
                xslTransform.Transform(xmlDoc, null, strWriter);
                result = strWriter.ToString();
            }
            return result;
        }

        /// <summary>
        /// Check if the current application has elevated privilege (admin) 
        /// </summary>
        public static Boolean IsUserAcceptedAdminPrivileges(bool isCmdLineMode)
        {
            /// Check the current token value.
            var currentProcessPrincipal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            var isValidAdmin = currentProcessPrincipal.IsInRole(WindowsBuiltInRole.Administrator);
            if (!isValidAdmin)
            {
                Log.Summary.LogInformation("You need Administrator Privileges on this system to use this application.");
                if (!isCmdLineMode)
                {
                    ShowErrorDialog(Resources.RequiredAdminPrivilege, null);
                }
            }
            return isValidAdmin;
        }

        /// <summary>
        /// Check if the application instance is unique
        /// </summary>
        /// <returns>true: if this is the first instance; 
        /// false: if another instance is already running.</returns>
        public static Boolean IsAppFirstInstance(bool isSilent = false)
        {
            bool createdNew = false;
            try
            {
                // 1. Return false when an instance of the application is already running with same operating system user.  
                appInstanceCheckEvent = EventWaitHandle.OpenExisting(Environment.UserName);
                Log.Detailed.LogCriticalWithoutException("An instance of the application is already running!-[{0}]", Environment.UserName);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // Above exception states that the named event does not exist, hence we can conclude running an installer instance is not running
                Log.Detailed.LogInformation("No previous Automation Builder installer/maintainance tool instance exist!. With the named event: {0}", Environment.UserName);
            }


            //create a global handle when previous user-local handle is not created.
            if (appInstanceCheckEvent == null)
            {//  2.  Return false when an instance of the application is already running from any of the user sessions. 
                try
                {
                    // The second lookup uses the shared global name, to catch an instance started
                    // from any other user session.
                    appInstanceCheckEvent = EventWaitHandle.OpenExisting(Constants.ABGlobalEventHandleInstanceName);
                    Log.Detailed.LogCriticalWithoutException("An instance of the application is already running!-[{0}]", Constants.ABGlobalEventHandleInstanceName);
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    // Above exception states that the named event does not exist, hence we can conclude running an installer instance is not running
                    Log.Detailed.LogInformation("No previous Automation Builder installer/maintainance tool instance exist!. With the named event: {0}", Constants.ABGlobalEventHandleInstanceName);
                }
            }

            if (appInstanceCheckEvent == null)
            {
                try
                {
                    // A ManualReset event is created under the global name, so later instances
                    // find it through OpenExisting. createdNew is true only when this call created
                    // the event. If the event already existed, or either OpenExisting above
                    // succeeded, createdNew stays false and the method reports another instance.
                    appInstanceCheckEvent = new EventWaitHandle(false, EventResetMode.ManualReset, Constants.ABGlobalEventHandleInstanceName, out createdNew);
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogCritical(ex, "Unable to create the named event {0} due to exception {1} ", Constants.ABGlobalEventHandleInstanceName, ex);
                }
            }
            if (!createdNew)
            {
                Log.Detailed.LogErrorWithoutException(RenviLia.Utilities.Properties.Resources.AB_Instance_Already_Running);
                if (!isSilent)
                {
                    Utility.ShowErrorDialog(RenviLia.Utilities.Properties.Resources.AB_Instance_Already_Running, null);
                }
            }

            return createdNew;
        }

        /// <summary>
        /// Gets the License description version from LD .html file
        /// </summary>
        /// <param name="htmlDocPath">htmlDoc</param>
        public static string GetLicenseDescVersion(string htmlDocPath)
        {
            WebBrowser htmlBrowser = new WebBrowser();
            htmlBrowser.Navigate(htmlDocPath);
            // Waiting for navigation pumps the message loop, so UI events, including re-entrant
            // clicks, run while this waits. It never returns if the page never loads.
            while (htmlBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
            }
            HtmlDocument doc = htmlBrowser.Document;
            HtmlElement metaDiv = null;

            if (doc != null)
            {
                metaDiv = (from HtmlElement element in doc.GetElementsByTagName("meta").OfType<HtmlElement>().ToList()
                           where
                           element.GetAttribute("name").Equals("version") ||
                           element.GetAttribute("name").Equals("Version")
                           select element).FirstOrDefault();
            }

            if (metaDiv != null)
            {
                return metaDiv.GetAttribute("content");
            }

            return String.Empty;
        }

        /// <summary>
        /// Gets the associated version of A&B build release from the specified xml file
        /// </summary>
        /// <param name="xmlFileName">Full path of the xml file</param>
        public static string StringQueryXpathFromXml(string xmlFileName)
        {
            String releasedVersion = String.Empty;
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFileName), "File path is empty.");
            Log.Detailed.Require(File.Exists(xmlFileName), "File: " + xmlFileName + " does not exist.!");
            //// Load Document into xml document
            //// Does the current version of AB specified in registry match with read version from Release Directory
            
            try
            {
                XElement rootNodes = XElement.Load(xmlFileName);
                XNamespace ns = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet";
                //// get the version
                var node = (from versionNode in rootNodes.Elements(ns + "AutomationBuilderVersions").Elements(ns + "AutomationBuilderVersion")
                            where versionNode.Element(ns + "Version").Value.Contains(RegistryUtility.GetValueFromLocalMachine("ProductVersion"))
                            select versionNode).Last();

                //// Filter out path only for AB Installer
                var result = (from componentNode in node.Elements(ns + "InstallerData").Elements(ns + "Component")
                              where componentNode.Element(ns + "ID").Value.Contains("8E9286B3-2118-450D-9193-4246109EE192")
                              select componentNode).Last();

                //// Read the version of the installer component
                if (result != null)
                {
                    releasedVersion = result.Element(ns + "Version").Value.Trim();
                }
                return releasedVersion;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error occured while Querying Xpath{0}{1}", Environment.NewLine, ex.Message);
                return releasedVersion;
            }
        }

        /// <summary>
        /// Gets the associated version of A&B build release from the specified xml file
        /// </summary>
        /// <param name="xmlFileName">Full path of the xml file</param>
        public static string GetreleasedVersion(string xmlFileName)
        {
            String releasedVersion = String.Empty;
            try
            {
                XElement rootNodes = XElement.Load(xmlFileName);
                XNamespace ns = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet";
                //// get the version node from the root.
                var result = (from versionNode in rootNodes.Elements(ns + "Version")
                              select versionNode).FirstOrDefault();

                if (result != null)
                {
                    return result.Value.Trim();
                }

                return String.Empty;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error occured while Querying Xpath{0}{1}", Environment.NewLine, ex.Message);
                return String.Empty;
            }
        }

        /// <summary> Clean registry entries if exists on cleanup </summary>
        /// <returns> true -> Cleanup success </returns>
        public static bool CleanRegistry()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                return CleanRegistrykey(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries64));
            }
            else
            {
                return CleanRegistrykey(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries));
            }

        }

        /// <summary> Function to clean registry key </summary>
        /// <param name="registrykeys">string of registry keys</param>
        /// <returns>True if clean up is successfull </returns>
        private static bool CleanRegistrykey(string registrykeys)
        {
            // An empty value from the settings splits into one empty entry. A trailing ';' also
            // leaves an empty last entry. Either one makes the cleanup return false, but only
            // after the earlier keys have already been deleted.
            String[] registrykeyTocleanUp = registrykeys.Split(';');
            foreach (String registryKeyValue in registrykeyTocleanUp)
            {
                if (!string.IsNullOrEmpty(registryKeyValue))
                {
                    Log.Detailed.LogInformation("Cleaning registry key :{0}", registryKeyValue);
                    // DeleteSubKeyTree is called with throwOnMissingSubKey false, so a key that is
                    // already gone counts as success. The loop stops at the first key whose delete
                    // fails, and later keys are left in place.
                    if (DeleteRegKeyLocalMachine(registryKeyValue) != 0)
                    {
                        return false;
                    }
                }
                else
                {
                    Log.Detailed.LogInformation("null string found in list of registry keys to be deleted , aborting action. Clean up will be started");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Get the path of the Application
        /// </summary>
        public static string GetAppRootPath()
        {
            return Directory.GetParent(Path.GetFullPath(Application.ExecutablePath)).FullName;
        }

        /// <summary>
        /// function to write hkey_current_user registry
        /// </summary>
        public static void WriteToHKCURunOnceRegistry(string name, string data)
        {
            Log.Detailed.Require((!string.IsNullOrEmpty(name)) && (!string.IsNullOrEmpty(data)));
            Boolean isWritten = false;
            // The second argument opens the key writable. If the RunOnce key does not exist,
            // nothing is written, and only the failure line below is logged.
            Microsoft.Win32.RegistryKey hkcuRunOnceRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RunOnce_RegistryKeyPath,true);
            if (hkcuRunOnceRegistryKey != null)
            {
                hkcuRunOnceRegistryKey.SetValue(name, data);
                hkcuRunOnceRegistryKey.Close();
                // The key is reopened read-only after the write so the value can be read back as a
                // check. Success is logged only when the stored value is found.
                hkcuRunOnceRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RunOnce_RegistryKeyPath);
                if (hkcuRunOnceRegistryKey.GetValueNames().Contains(name))
                {
                    Object testObj = hkcuRunOnceRegistryKey.GetValue(name);
                    if (testObj != null)
                    {
                        Log.Detailed.LogInformation("Successfully written HKEY_CURRENT_USER run once entry at " + hkcuRunOnceRegistryKey.Name + " => Name: " + name + ", Data: " + testObj.ToString());
                        isWritten = true;
                    }
                }
                hkcuRunOnceRegistryKey.Close();
            }
            if (!isWritten)
            {
                Log.Detailed.LogErrorWithoutException("Failed to write HKEY_CURRENT_USER run once entry.");
            }
        }

        /// <summary>
        /// function to delete hkey_current_user registry
        /// </summary>
        public static void DeleteHKCURunOnceRegistry(string name)
        {
            try
            {
                Log.Detailed.Require(!String.IsNullOrEmpty(name));
                Microsoft.Win32.RegistryKey hkcuRunOnceRegistryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RunOnce_RegistryKeyPath, true);
                if (hkcuRunOnceRegistryKey != null)
                {
                    if (hkcuRunOnceRegistryKey.GetValueNames().Contains(name))
                    {
                        Object testObj = hkcuRunOnceRegistryKey.GetValue(name);
                        if (testObj != null)
                        {
                            hkcuRunOnceRegistryKey.DeleteValue(name);
                            Log.Detailed.LogInformation(hkcuRunOnceRegistryKey.Name + "\\" + name + " registry entry is deleted.");
                        }
                    }
                    else
                    {
                        Log.Detailed.LogInformation(hkcuRunOnceRegistryKey.Name + "\\" + name + " registry entry does not exist.");
                    }
                    hkcuRunOnceRegistryKey.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Failed to delete HKCURunOnceRegistry for " + name + ".");
            }
        }

        /// <summary>
        /// Save workflow type in HKCU registry
        /// </summary>
        /// <param name="value">workflow type</param>
        public static void SaveWorkflowTypeInRegistry(int value)
        {
            // CreateSubKey opens the key when it exists and creates it when it does not, so the
            // first save needs no separate create step.
            Microsoft.Win32.RegistryKey workflowRegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer));
            workflowRegKey.SetValue(WorkflowRegistryKey, value, Microsoft.Win32.RegistryValueKind.DWord);
            workflowRegKey.Close();
        }

        /// <summary>
        /// Returns workflow type from registry for installation manager
        /// </summary>
        public static int GetWorkflowTypeFromRegistry()
        {
            Microsoft.Win32.RegistryKey workflowRegKey;
            workflowRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer), true);
            if (workflowRegKey == null)
                return -1;

            // The registry stores this as a DWord, so it comes back as int. If the key exists
            // without the value, GetValue returns the default -1.
            int workflowType = (int)workflowRegKey.GetValue(WorkflowRegistryKey, -1);
            workflowRegKey.Close();
            return workflowType;
        }

        /// <summary>
        /// Deletes a registry key entry with the workflow type
        /// </summary>
        public static void DeleteWorkflowTypeFromRegistry()
        {
            Microsoft.Win32.RegistryKey workflowRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer), true);
            if (workflowRegKey == null) return;
            // Passing false means a value that is already missing does not throw.
            workflowRegKey.DeleteValue(WorkflowRegistryKey, false);
            workflowRegKey.Close();
        }

        /// <summary>
        /// Delete a registry key
        /// </summary>
        /// <param name="key">key to be deleted CAPS</param>
        public static int DeleteRegKeyLocalMachine(string key)
        {
            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    Log.Detailed.LogInformation("Error while removing reg key as the key is null.");
                    // The method returns -1 on failure and 0 on success. CleanRegistrykey treats
                    // any non-zero value as failure.
                    return -1;
                }
                else
                {
                    Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(key, false);
                }
            }
            catch (ArgumentException ex)
            {
                Log.Detailed.LogInformation("Error while removing reg key as the key is invalid or deleted.{0}", ex.Message);
                return -1;
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Detailed.LogInformation("Error while removing reg key as user is unautorised to modify registry .{0}", ex.Message);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Disables the X button on the window frame (top right)
        /// </summary>
        /// <param name="frmHdl">Window Handle</param>        
        /// <param name="isEnable">true to enables the property</param> 
        public static void EnableWinCloseButton(IntPtr frmHdl, bool isEnable)
        {
            //// Reverting the system menu restores the close item; otherwise it is grayed out.
            IntPtr WinSysMenuHandle = NativeMethods.GetSystemMenu(frmHdl, isEnable);
            // GetSystemMenu with a true revert flag restores the default system menu. The item is
            // grayed in both cases, so for isEnable the re-enabling relies on that restore.
            NativeMethods.EnableMenuItem(WinSysMenuHandle, SC_CLOSE, MF_GRAYED);
        }

        /// <summary> Check if the current application instance is running </summary>
        public static Boolean IsInstanceRunning()
        {
            try
            {
                //// Get all process names to check for running instance
                List<string> appProcessNameList = GetConfigSection(Constants.ConfigKey_ApplicationProcessNames);
               
                if (appProcessNameList != null)
                {
                    foreach (string processName in appProcessNameList)
                    {
                        Process[] instanceProcesses = Process.GetProcessesByName(processName);
                        //// if any process present then return true
                        if ((instanceProcesses != null) && instanceProcesses.Any())
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogWarning("Some problem while checking for running instance. " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns a true if the package manager is already running
        /// </summary>
        public static bool CheckIfPackageManagerInstanceRunning()
        {
            try
            {
                List<System.Diagnostics.Process> objListProcess = new List<System.Diagnostics.Process>();
                bool isPackageManagerRunning = false;
                bool isSilentPackageManagerRunning = false;

                Process[] packageManagerProcesses = System.Diagnostics.Process.GetProcessesByName("PackageManager");
                string packageMgrExePath = InstallerUtilities.GetCodesysPackageManagerExePath();

                //// Check whether Package Manager is running
                objListProcess = packageManagerProcesses.ToList().FindAll(delegate(System.Diagnostics.Process processObj)
                {
                    // MainModule throws for processes this process cannot inspect, such as
                    // elevated or 64-bit processes seen from 32-bit. That exception ends the whole
                    // check, and the method returns false.
                    return !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(packageMgrExePath);
                });
                if (objListProcess.Count > 0)
                {
                    isPackageManagerRunning = true;
                    foreach (Process item in objListProcess)
                    {
                        Log.Detailed.LogInformation("Package Manager is running with PID {0}", item.Id.ToString());
                    }
                }

                //// Check whether Silent Package Manager is running
                packageManagerProcesses = System.Diagnostics.Process.GetProcessesByName(Constants.ProcessName_DRAVEVIOSilentPackageManager);
                string silentPackageMgrExePath = InstallerUtilities.GetSilentPackageManagerExePath();

                objListProcess = packageManagerProcesses.ToList().FindAll(delegate(System.Diagnostics.Process processObj)
                {
                    return !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(silentPackageMgrExePath);
                });
                if (objListProcess.Count > 0)
                {
                    isSilentPackageManagerRunning = true;
                    foreach (Process item in objListProcess)
                    {
                        Log.Detailed.LogInformation("Silent Package Manager is running with PID {0}", item.Id.ToString());
                    }
                }

                //// Check all the processname associated
                return isPackageManagerRunning || isSilentPackageManagerRunning;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Wrapper to FileSystem.CopyFile to introduce retry mechanism. Will throw exceptions if failed to copy file beyond the max retry attempts
        /// </summary>
        /// <param name="fileSourcePath">Full path of the source file</param>
        /// <param name="fileDestinationPath">Full path of the destination file</param>
        /// <param name="overwrite">true if the destination file can be overwritten; otherwise, false</param>
        public static void CopyFileWithRetry(string fileSourcePath, string fileDestinationPath, bool overwrite)
        {
            // Retry count and delay presumably come from
            // GetAllowedNoOfRetiresForFailedFileOperations and
            // GetDelayBetweenFailedFileOperations.
            RetryHelper.DoWithRetry(() => File.Copy(fileSourcePath, fileDestinationPath, overwrite));
        }

        /// <summary>
        /// Wrapper to FileStream.Open to open a file for read introduce retry mechanism. Will throw exceptions if failed to open file beyond the max retry attempts
        /// </summary>
        /// <param name="filePath">full path of the file to open</param>
        /// <returns>Opened file stream object</returns>
        public static FileStream OpenFileForReadWithRetry(string filePath)
        {
            FileStream file = null;
            // The stream is assigned inside the retried lambda, so the caller receives the stream
            // from the attempt that succeeded. The caller owns it and must dispose it.
            RetryHelper.DoWithRetry(() => file = File.OpenRead(filePath));
            return file;
        }

        /// <summary>
        /// Wrapper to FileStream.Open to open a new file introduce retry mechanism. Will throw exceptions if failed to open file beyond the max retry attempts
        /// </summary>
        /// <param name="filePath">full path of the file to open</param>
        /// <returns>Opened file stream object</returns>
        public static FileStream CreateFileWithRetry(string filePath)
        {
            FileStream file = null;
            RetryHelper.DoWithRetry(() => file = File.Create(filePath));
            return file;
        }

        /// <summary>
        /// Wrapper to FileStream.Open to open a new file introduce retry mechanism. Will throw exceptions if failed to open file beyond the max retry attempts
        /// </summary>
        /// <param name="fileinfo">file to create</param>
        /// <returns>Opened file stream object</returns>
        public static FileStream CreateFileWithRetry(FileInfo fileinfo)
        {
            FileStream file = null;
            RetryHelper.DoWithRetry(() => file = fileinfo.Create());
            return file;
        }


        /// <summary>
        /// Wrapper to File.Delete to delete a file with retry.
        /// </summary>
        /// <param name="filePathToDelete">Path to the file to be deleted</param>
        /// <param name="throwExceptionOnFailure">True to throw when delete operation fails in all retry, false otherwise</param>
        public static void DeleteFileWithRetry(string filePathToDelete, bool throwExceptionOnFailure)
        {
            // The attributes are reset to Normal first, because File.Delete refuses read-only
            // files. Both steps are retried together.
            RetryHelper.DoWithRetry(() => { File.SetAttributes(filePathToDelete, FileAttributes.Normal); File.Delete(filePathToDelete); }, throwExceptionOnFailure);
        }

        /// <summary>
        /// Wrapper to FileInfo.Delete to delete a file with retry.
        /// </summary>
        /// <param name="fileInfo">Fileinfo class instance which needs to be deleted</param>
        /// <param name="throwExceptionOnFailure">True to throw when delete operation fails in all retry, false otherwise</param>
        public static void DeleteFileWithRetry(FileInfo fileInfo, bool throwExceptionOnFailure)
        {
            // Refresh discards cached state after the attribute change, so Delete acts on the
            // current file state.
            RetryHelper.DoWithRetry(() => { fileInfo.Attributes = FileAttributes.Normal; fileInfo.Refresh(); fileInfo.Delete(); }, throwExceptionOnFailure);
        }


        /// <summary>
        /// Deletes the files of a directory and its sub directories with retry; an empty directory is deleted itself.
        /// </summary>
        /// <param name="directory">directory to be deleted</param>
        /// <param name="throwExceptionOnFailure">True to throw when delete operation fails in all retry, false otherwise</param>
        /// <returns>false if an error occurred, true otherwise</returns>
        public static Boolean DeleteDirectoryAndFilesWithRetry(DirectoryInfo directory, bool throwExceptionOnFailure)
        {
            bool isOperationSuccessful = true;
            try
            {
                foreach (DirectoryInfo childDirectory in directory.GetDirectories())
                {
                    DeleteDirectoryAndFilesWithRetry(childDirectory, throwExceptionOnFailure);
                }

                // The child directories have already been handled by the recursion above. This
                // search still covers all levels, so any files left in them are attempted again
                // here.
                FileInfo[] files = directory.GetFiles("*.*", System.IO.SearchOption.AllDirectories);
                if (files.Count() > 0)
                {
                    //// Delete all the files recusively in the directory. No need to delete directory as its done outside of the loop
                    foreach (var file in files)
                    {
                        if (file.Exists)
                            DeleteFileWithRetry(file, throwExceptionOnFailure);
                    }
                }
                else
                {
                    // The directory itself is removed only when no file was found anywhere beneath
                    // it. A folder that held files therefore stays, empty, after this call. Its
                    // parent also stays, because the parent's own file search ran before this
                    // level's files were deleted, not after.
                    RetryHelper.DoWithRetry(() => { directory.Delete(); }, throwExceptionOnFailure);
                }
            }
            catch (Exception ex)
            {
                // Failures from child recursion are not collected. Only an exception thrown at
                // this level makes the result false, and only when throwExceptionOnFailure lets
                // the retry helper throw.
                isOperationSuccessful = false;
            }
            return isOperationSuccessful;
        }

        /// <summary>
        /// Wrapper to  Directory.CreateDirectory to create directories with retry.
        /// </summary>
        /// <param name="directoryPath">directory path to be created</param>
        /// <returns>directoryInfo Object</returns>
        public static DirectoryInfo CreateDirectoryWithRetry(string directoryPath)
        {
            DirectoryInfo directoryInfo = null;
            RetryHelper.DoWithRetry(() => directoryInfo = Directory.CreateDirectory(directoryPath));
            return directoryInfo;
        }       

        /// <summary>
        /// Wrapper to Package.Open to open a package with retry.
        /// </summary>
        /// <param name="packagefilePath">path of the package file</param>
        /// <returns>opened package</returns>
        public static Package OpenPackageWithRetry(string packagefilePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            Package package = null;
            RetryHelper.DoWithRetry(() => package = Package.Open(packagefilePath, fileMode, fileAccess, fileShare));
            return package;
        }

        /// <summary>
        /// Wrapper to FileStream constructor to open a file stream with retry.
        /// </summary>
        /// <param name="localFilePath">path of the file to open</param>
        /// <returns>opened file stream</returns>
        public static FileStream OpenNewFileStreamWithRetry(string localFilePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            FileStream fileStream = null;
            RetryHelper.DoWithRetry(() => fileStream = new FileStream(localFilePath, fileMode, fileAccess, fileShare));
            return fileStream;
        }

        /// <summary> Get value of retry delay between failed file operations </summary>
        /// <returns>integer value</returns>
        public static int GetDelayBetweenFailedFileOperations()
        {
            int delayBetweenFailedFileOperationsInMilliSecs = 3000; // Default Value
            // TryParse sets the out value to 0 on failure, so the default has to be assigned
            // again. A missing or non-numeric setting gives 3000 ms. A parsable negative value is
            // kept as it is.
            if (!int.TryParse(GetValueFromAppSettings(Constants.ConfigKey_DelayBetweenFailedFileOperations), out delayBetweenFailedFileOperationsInMilliSecs))
            {
                delayBetweenFailedFileOperationsInMilliSecs = 3000;
            }
            return delayBetweenFailedFileOperationsInMilliSecs;
        }

        /// <summary> 
        /// Get number of retries allowed for a failed operation
        /// </summary>
        /// <returns>integer value</returns>
        public static int GetAllowedNoOfRetiresForFailedFileOperations()
        {
            int allowedNoOfRetriesForFailedFileOperations = 3; // Default Value
            // A missing or non-numeric setting gives 3 retries, and a configured 0 is kept as 0.
            if (!int.TryParse(GetValueFromAppSettings(Constants.ConfigKey_NoOfAllowedRetryForFileOperations), out allowedNoOfRetriesForFailedFileOperations))
            {
                allowedNoOfRetriesForFailedFileOperations = 3;
            }
            return allowedNoOfRetriesForFailedFileOperations;
        }

        /// <summary>
        /// Check if the current  application instance is running 
        /// </summary>
        /// <returns>boolean</returns>
        public static Boolean CheckIfGatewayInstanceRunning()
        {
            Process[] instanceProcesses = System.Diagnostics.Process.GetProcessesByName("Gateway");
            try
            {
                String gatewayExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "Gateway.exe");
                return instanceProcesses.ToList().FindAll(delegate(System.Diagnostics.Process processObj)
                {
                    // The path comparison ignores case, because file system paths on Windows are
                    // case-insensitive.
                    return !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(gatewayExePath, StringComparison.CurrentCultureIgnoreCase);
                }).Count() > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the current  application instance is running 
        /// </summary>
        /// <returns>boolean</returns>
        public static Boolean CheckIfOPCConfigInstanceRunning()
        {
            Process[] instanceProcesses = System.Diagnostics.Process.GetProcessesByName("OPCConfig");
            try
            {
                String opcConfigExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"3S Software\CoDeSysOPC\OPCConfig.exe");
                return instanceProcesses.ToList().FindAll(delegate(System.Diagnostics.Process processObj)
                {
                    return !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(opcConfigExePath, StringComparison.CurrentCultureIgnoreCase);
                }).Count() > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the current  application instance is running 
        /// </summary>
        /// <returns>boolean</returns>
        public static Boolean CheckIfCodeSysInstanceRunning()
        {
            Process[] instanceProcesses = System.Diagnostics.Process.GetProcessesByName("Codesys");
            try
            {
                String codesysExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"3S Software\CoDeSys V2.3\Codesys.exe");
                return instanceProcesses.ToList().FindAll(delegate(System.Diagnostics.Process processObj)
                {
                    return !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(codesysExePath, StringComparison.CurrentCultureIgnoreCase);
                }).Count() > 0;
            }
            catch
            {
                return false;
            }

        }

        /// <summary> 
        ///Show Abort message to User if instances running
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isUserAbortedCurrentInstallation">bool variable to indicate if the
        /// current installation should be aborted by the User</param>
        /// <returns>boolean</returns>
        public static Boolean ShowMsgIfInstanceIsRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            if (IsInstanceRunning())
            {
                DialogResult result = AskAbortRetryIgnoreConfirmation(msg);
                // The Retry answer recurses into this same method, so each Retry re-checks the
                // processes and shows the prompt again. The out value comes from the innermost
                // call, where the user finally chose Abort or Ignore, or where nothing was running
                // any more. Abort yields true, Ignore yields false.
                var userResponse = (result == DialogResult.Ignore) ? false :((result == DialogResult.Abort) ? true : ShowMsgIfInstanceIsRunning(msg, out isUserAbortedCurrentInstallation));
                isUserAbortedCurrentInstallation = userResponse;
                return userResponse;
            }
            return isUserAbortedCurrentInstallation = false;

        }

        /// <summary> 
        /// Show Abort message to User if Package manager  is running
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isUserAbortedCurrentInstallation">bool variable to indicate if the
        /// current installation should be aborted by the User</param>
        /// <returns>boolean</returns>
        public static Boolean ShowMsgIfPackageMgrInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation, bool includeSilentPackageManager = false)
        {
            if (CheckIfPackageManagerInstanceRunning())
            {
                DialogResult result = AskAbortRetryIgnoreConfirmation(msg);
                // The recursive call does not pass includeSilentPackageManager, but the check here
                // never reads that flag. CheckIfPackageManagerInstanceRunning always looks for
                // both the normal and the silent package manager.
                var userResponse = (result == DialogResult.Ignore) ? false : ((result == DialogResult.Abort) ? true : ShowMsgIfPackageMgrInstanceRunning(msg, out isUserAbortedCurrentInstallation));
                isUserAbortedCurrentInstallation = userResponse;
                return userResponse;
            }
            return isUserAbortedCurrentInstallation = false;
        }

        /// <summary> 
        /// Show Abort message to User if codesys instance is running 
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isUserAbortedCurrentInstallation">bool variable to indicate if the
        /// current installation should be aborted by the User</param>
        /// <returns>boolean</returns>
        public static Boolean ShowMsgIfCodeSysInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            if (CheckIfCodeSysInstanceRunning())
            {
                DialogResult result = AskAbortRetryIgnoreConfirmation(msg);
                var userResponse = (result == DialogResult.Ignore) ? false : ((result == DialogResult.Abort) ? true : ShowMsgIfCodeSysInstanceRunning(msg, out isUserAbortedCurrentInstallation));
                isUserAbortedCurrentInstallation = userResponse;
                return userResponse;
            }
            return isUserAbortedCurrentInstallation = false;

        }

        /// <summary> 
        /// Show Abort message If gataway instance is Running
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isUserAbortedCurrentInstallation">bool variable to indicate if the
        /// current installation should be aborted by the User</param>
        /// <returns>boolean</returns>
        public static Boolean ShowMsgIfGatewayInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            if (CheckIfGatewayInstanceRunning())
            {
                DialogResult result = AskAbortRetryIgnoreConfirmation(msg);
                var userResponse = (result == DialogResult.Ignore) ? false : ((result == DialogResult.Abort) ? true : ShowMsgIfGatewayInstanceRunning(msg, out isUserAbortedCurrentInstallation));
                isUserAbortedCurrentInstallation = userResponse;
                return userResponse;
            }
            return isUserAbortedCurrentInstallation = false;

        }

        /// <summary>
        ///Asks the user for confirmation and returns the response
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isYesResult">true if the user has selected yes</param>
        /// <returns>always true</returns>
        public static Boolean ShowUserConfirmationMessage(string msg, out bool isYesResult)
        {
            if (MessageBox.Show(msg, Utility.GetAppProductName(), 
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
                //! Yes
                isYesResult = true;
                return true;
            }
            // Both answers return true. Only isYesResult tells them apart.
            isYesResult = false;
            return true;
        }

        /// <summary>
        ///Asks the user for confirmation and returns the response
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isYesResult">true if the user has selected yes</param>
        /// <returns>always true</returns>
        public static Boolean AskYesNoConfirmation(string msg, out bool isYesResult)
        {
            if (MessageBox.Show(msg, Utility.GetAppProductName() ,
                 MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                //! Yes
                isYesResult = true;
                return true;
            }
            isYesResult = false;
            return true;
        }

        /// <summary>
        ///Asks the user for confirmation and returns the response
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isYesResult">true if the user has selected yes</param>
        /// <param name="isCancelled">true if the user has cancelled</param>
        public static void AskYesNoCancelConfirmation(string msg, out bool isYesResult, out bool isCancelled)
        {
            //Initalize the isCanceledOut bool
            isCancelled = false;
            DialogResult userResponse = MessageBox.Show(msg, Utility.GetAppProductName(),
                 MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (userResponse == DialogResult.Yes)
            {
                //! Yes
                isYesResult = true;
                return;
            }
            if (userResponse == DialogResult.Cancel)
            {
                //! Return false, with isCancel set to true for calling funtion to abort.
                isYesResult = false;
                isCancelled = true;
                return;
            }
            // Closing the dialog any other way counts as No without cancel. With YesNoCancel
            // buttons, the close box returns Cancel.
            isYesResult = false;
        }

        /// <summary> 
        /// Show Abort message If OPCConfig instance is Running
        /// </summary>
        /// <param name="msg">message to display</param>
        /// <param name="isUserAbortedCurrentInstallation">bool variable to indicate if the
        /// current installation should be aborted by the User</param>
        /// <returns>boolean</returns>
        public static Boolean ShowMsgIfOPCConfigInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            if (CheckIfOPCConfigInstanceRunning())
            {
                DialogResult result = AskAbortRetryIgnoreConfirmation(msg);
                var userResponse = (result == DialogResult.Ignore) ? false : ((result == DialogResult.Abort) ? true : ShowMsgIfOPCConfigInstanceRunning(msg, out isUserAbortedCurrentInstallation));
                isUserAbortedCurrentInstallation = userResponse;
                return userResponse;

            }
            return isUserAbortedCurrentInstallation = false;

        }

        /// <summary> 
        /// Updates the License accepted registry key after installation or cancel of installation
        /// </summary>
        /// <param name="isSetUpInstalled"> indicates the state of installation</param>
        public static void UpdateLicenseAcceptRegKey(Boolean isSetUpInstalled)
        {
            try
            {
                // Assumes GetValue never returns null. A null result throws, and the catch only
                // logs a warning.
                if (!RegistryUtility.Instance.GetValue("IsLicenseAccepted").Equals(isSetUpInstalled ? "1" : "0"))
                {
                    RegistryUtility.Instance.AddSubkeyValue("IsLicenseAccepted", isSetUpInstalled ? "1" : "0");
                    if (isSetUpInstalled)
                    {
                        Log.Detailed.LogInformation("License is accepted on the user account of this system for the given License Description version.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogWarning("\t Failed to update License accepted value in registry key. {0}", ex.Message);

            }
        }


        /// <summary>
        /// Check if the given component is a CODESYS Professional Component and if the setup product key matches the installer product key.
        /// </summary>
        /// <param name="compId">Id of the component</param>
        /// <param name="setUpProductKey">Product key of the Setup</param>
        /// <returns>True, if the component matches CBP. False, If it doesn't.</returns>
        public static Boolean CheckIfComponentIsCBP(Guid compId, string setUpProductKey)
        {
            Log.Detailed.Require(true);

            return
                (compId == new Guid("{30C7B5FE-BB4F-42F8-BF52-72749E010855}") ||
                    compId == new Guid("{7D3B9445-EBC6-43C9-8F00-1356BDC25D61}")) &&
                    InstallerUtilities.ProductKey.Equals(setUpProductKey);
        }

        /// <summary>
        /// Bring an already running application instance to front
        /// </summary>
        /// <param name="exeProcess">Application process to bring to front</param>
        public static void BringRunningAppToFront(Process exeProcess)
        {
            Log.Detailed.Require(exeProcess != null);
            IntPtr handle = exeProcess.MainWindowHandle;
            // A minimized window is restored first, because SetForegroundWindow alone leaves it
            // minimized.
            if (NativeMethods.IsIconic(handle))
            {
                NativeMethods.ShowWindow(handle, ShowWindowEnum.ShowRestore);
            }

            NativeMethods.SetForegroundWindow(handle);

        }
        /// <summary>
        /// Gets current installed version of AB (assemlies differentiated by build number)
        /// </summary>
        public static string GetABInstalledVersion()
        {
            string productVersion = RegistryUtility.GetValueFromLocalMachine("ProductVersion");
            string buildNumber = RegistryUtility.GetValueFromLocalMachine("Build");
            Version _productVersion = null;
            int _buildNumber = 0;
            Version.TryParse(productVersion, out _productVersion);
            int.TryParse(buildNumber, out _buildNumber);
            // A Version parsed from only two parts has Build = -1, which is taken as 0 below.
            if (_productVersion != null)
            {
                Version installedVersion = new Version(_productVersion.Major, _productVersion.Minor, Math.Max(_productVersion.Build, 0), _buildNumber);
                return (installedVersion != null) ? installedVersion.ToString() : string.Empty;
            }
            // If ProductVersion cannot be parsed, the raw registry string is returned unchanged,
            // which may be empty.
            return productVersion;

        }

        /// <summary>
        /// Gets the free space available to the user on the given drive (default drive c).
        /// </summary>
        /// <param name="drive">Name of the drive</param>
        /// <returns>available free space in bytes</returns>
        public static long AvailableDriveSpaceToUser(string drive = null)
        {
            DriveInfo driveInfo = null;
            if (string.IsNullOrEmpty(drive))
            {
                // With no drive given, drive C is used, whether or not it is the install drive.
                driveInfo = new DriveInfo("c");
            }
            else
            {
                driveInfo = new DriveInfo(drive);
            }
            return driveInfo.AvailableFreeSpace;
        }

        /// <summary>
        ///  Gets the drive name for the path
        /// </summary>
        /// <param name="path">Path</param>
        /// <returns>drive name</returns>
        public static string GetDriveInfo(string path)
        {
            String driveName = Path.GetPathRoot(path);
            // Example: "C:\Temp" becomes "C". A UNC root or a path without a root passes through
            // unchanged.
            driveName = driveName.Replace(":\\", "");
            return driveName;
        }

        /// <summary>
        /// Convert filesize in bytes to given format
        /// </summary>
        /// <param name="bytes">size in bytes</param>
        public static string FormatByteSize(double bytes)
        {
            try
            {
                string[] sizes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
                int index = 0;
                do
                {
                    // The loop always divides at least once, so values under 1024 come out in KB,
                    // never in "bytes". Example: 500 gives "0.5 KB", and 1048576 gives "1024.0 KB"
                    // because the loop stops when the value is no longer greater than 1024. A
                    // value past the table raises IndexOutOfRangeException, which is logged, and
                    // the raw byte count is returned instead.
                    bytes /= 1024;
                    index++;
                } while (bytes > 1024);
                return string.Format("{0:0.0} {1}", bytes, sizes[index]);
            }
            catch (Exception excp)
            {
                Log.Detailed.LogInformation(excp.Message);
            }
            // This line is reached only when formatting threw. bytes has already been divided by
            // that point, so the number shown is no longer the original byte count.
            return bytes.ToString() + " bytes.";
        }

        /// <summary>
        ///  Wrapper to FileSystem.CopyDirectory to introduce retry mechanism. Will throw exceptions if failed to copy beyond the max retry attempts
        /// User case: For copy of offline packages from source directory to destination directory
        /// </summary>
        /// <param name="sourceDirectoryName">source directory</param>
        /// <param name="destinationDirectoryName">destination directory</param>
        /// <param name="overwrite">true to overwrite existing files</param>
        public static void CopyDirectoryWithRetry(string sourceDirectoryName, string destinationDirectoryName, bool overwrite)
        {
            // With true passed here, a copy that still fails after all retries throws to the
            // caller.
            RetryHelper.DoWithRetry(() => FileSystem.CopyDirectory(sourceDirectoryName, destinationDirectoryName, overwrite), true);
        }

        /// <summary>
        /// Get the rounded off value fow a given number of decimal values
        /// </summary>
        /// <param name="value">double value</param>
        /// <param name="noOfDecimalValuesToReturn">number of decimal values required on the double value</param>
        private static Double RoundOfValue(Double value, int noOfDecimalValuesToReturn)
        {
            return Math.Round(value, noOfDecimalValuesToReturn, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Disposes the AB installer process named EventWaitHandle
        /// </summary>
        public static void DisposeEventWaitHandle()
        {
            if (appInstanceCheckEvent != null)
            {
                // This releases this process's handle to the named event. Once every handle is
                // closed, the name disappears and the next IsAppFirstInstance call can create it
                // again.
                appInstanceCheckEvent.Dispose();
                appInstanceCheckEvent = null;
            }
        }

        /// <summary>
        /// To Get the release xml download link from descriptorXml.
        /// </summary>
        /// <param name="filePath">path of the descriptor xml file</param>
        public static string GetReleaseXMLDownloadLink(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) { return string.Empty; }
            try
            {
                XElement rootNodes = XElement.Load(filePath);
                XNamespace xmlNameSpace = Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET;
                //// get the release info file node.
                var result = (from releaseInfoNode in rootNodes.Elements(xmlNameSpace + "ReleaseInfoFile")
                              select releaseInfoNode).FirstOrDefault();

                if ((result != null) && !string.IsNullOrEmpty(result.Value))
                {
                    return result.Value.Trim();
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogWarning("Error in loading/ parsing file : " + filePath, ex.Message);
            }
            return String.Empty;
        }

        public static string ExtractedPackagesPath = string.Empty;
        public static bool EnableInstallSizeCalculation = false;

        /// <summary>
        /// Path of the log file
        /// </summary>
        [Obsolete]
        public static string LogFilePath = string.Empty;

        /// <summary>
        /// Prompt user for safe deletion of folder, This needs to be called only when user selects a folder using browse
        /// Will prompt user to warn if the folder is or acotains any A&B components 
        /// </summary>        
        /// <param name="selectedPath">Selected folder</param>
        /// <param name="titleMessage">Title of the prompt message to be shown</param>
        /// <returns>true if a usable folder was selected, false if the user cancelled the selection or an error occurred</returns>
        public static bool TryToGetEmptySelectedFolder(String titleMessage, out string selectedPath)
    {
        bool Result = false;
        using (FolderBrowserDialog browseCopyPath = new FolderBrowserDialog())
        {
            browseCopyPath.Description = titleMessage;
            ////Initialize these to default values to avoid compiler errors when assigning to out variable
            selectedPath = String.Empty;
            try
            {
                // The dialog is shown again after every rejected selection. The loop ends only
                // when the user cancels, selects an empty folder, or accepts clearing a non-empty
                // one.
                while (browseCopyPath.ShowDialog() == DialogResult.OK)
                {
                    //// No selection
                    if (String.IsNullOrEmpty(browseCopyPath.SelectedPath))
                    {
                        MessageBox.Show(Resources.Error_Msg_CopyPathNull, Utility.GetApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        Log.Detailed.LogInformation(Resources.Error_Msg_CopyPathNull);
                    }
                    // Directory does not exist
                    else if (!Directory.Exists(browseCopyPath.SelectedPath))
                    {
                        string message = string.Format(Resources.Error_Msg_DirDoesNotExist, browseCopyPath.SelectedPath);
                        Log.Detailed.LogInformation(Resources.Error_Msg_DirDoesNotExist);
                        MessageBox.Show(message, Utility.GetApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else if (Utility.IsDirectoryEmpty(browseCopyPath.SelectedPath))
                    {
                        Result = true;                            
                        selectedPath = browseCopyPath.SelectedPath;
                        break;
                    }
                    else
                    {
                        Log.Detailed.LogInformation(String.Format("the selected folder {0} is not empty. Please select another folder.", browseCopyPath.SelectedPath));
                        String errorTitle = Resources.Error_Msg_DirNotEmpty;                          
                        
                        if ((MessageBox.Show(string.Format(errorTitle, browseCopyPath.SelectedPath), Utility.GetApplicationName(),
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error)) == DialogResult.Yes)
                        {
                            try
                            {
                                // This clears only the launcher executable and the setup folder
                                // from a previous offline download. Other content stays, yet the
                                // folder is still accepted.
                                if (Utility.IsPreviousOfflineFoldersDeleted(browseCopyPath.SelectedPath))
                                {
                                    Result = true;                                        
                                    selectedPath = browseCopyPath.SelectedPath;
                                    break;
                                }
                            }
                            catch (Exception ex)
                            {
                                Log.Detailed.LogError(ex);
                                // A failed delete shows this message and then returns to the
                                // folder dialog for another choice. The Yes/No answer here is not
                                // used.
                                MessageBox.Show(string.Format(Resources.DeletePrevOfflineSetupFilesFailedMessage, browseCopyPath.SelectedPath), Utility.GetApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Error);
                            }
                        }
                    }
                }
                if (!Result)
                {
                    Log.Detailed.LogInformation("User cancelled selecting folder during offline download");
                }
            }
            catch (Exception ex)
            {
                Result = false;
                Log.Detailed.LogWarning(String.Format("{0}", ex.ToString()));
            }            
        }
        return Result;
    }

    private static bool IsPreviousOfflineFoldersDeleted(String offlineSelectedPath)
    {
        bool isFolderDirDeleted = false;

        try
        {
            string Launcher_Exe_SourcePath = Path.Combine(offlineSelectedPath, "start_menu.exe");
            String Setup_Folder_SourcePath = Path.Combine(offlineSelectedPath, "AutomationBuilderSetup");
            String Old_Setup_Folder_SourcePath = Path.Combine(offlineSelectedPath, "Setup");

            if (File.Exists(Launcher_Exe_SourcePath))
            {
                Log.Detailed.LogInformation("Trying to delete file: " + Launcher_Exe_SourcePath);
                Utility.DeleteFileWithRetry(Launcher_Exe_SourcePath, true);
            }

            if (Directory.Exists(Setup_Folder_SourcePath))
            {
                Log.Detailed.LogInformation("Trying to delete folder: " + Setup_Folder_SourcePath);
                Utility.DeleteFolder(Setup_Folder_SourcePath);
            }
            else if (Directory.Exists(Old_Setup_Folder_SourcePath))
            {
                Log.Detailed.LogInformation("Trying to delete folder: " + Old_Setup_Folder_SourcePath);
                Utility.DeleteFolder(Old_Setup_Folder_SourcePath);
            }
            isFolderDirDeleted = true;         
                
        }
        catch (Exception ex)
        {
            // Rethrowing with "throw ex" resets the stack trace. The caller catches this and
            // shows the delete-failure message.
            throw ex;
        }
        return isFolderDirDeleted;
    }


    /// <summary>
    /// Check if the currently selected directory is empty.
    /// </summary>
    /// <param name="path">selected target directory path</param>        
    /// <returns>true if the target directory is empty</returns>
    private static bool IsDirectoryEmpty(string path)
    {
        // This enumerates only until the first entry is found, so a large folder is not listed in
        // full just to prove it is non-empty.
        return !Directory.EnumerateFileSystemEntries(path).Any();
    }

    /// <summary>
    /// Check if use policy allows for anonymous user data collection ( user must enable data collection to trigger data collection)
    /// + user filled feedback
    /// + user has not disabled data collection
    /// + Also if the Application is signed and a verified certificate (to prevent malicious application that does not ask for user feedback) 
    /// </summary>
    /// <param name="isEnable"> true if enable, false if disabled</param>
    /// <returns>true if user has not disabled data collection else returns false</returns>
    public static bool IsReadyForAnonymousUserDataCollection(bool isEnable)
    {
        Boolean result = false;

        //Application Signed: Valid certificate; allow user to disable anonymous data collection
        if (VerifySign.VerifyApplicationCertificate() == VerifySign.ApplicationCertificateVerification.Verified) { result = isEnable; }//Release build signed

        //Release certificates known but the application is not verified
        else if (VerifySign.CurrentReleaseCertificate != null || (VerifySign.ExpiredReleaseCertificates != null && VerifySign.ExpiredReleaseCertificates.Count > 0)) { result = true; } //Release build but expired/revoked certificate
        else { result = false; } // Debug

        return result;
    }

        /// <summary>
        /// Claculates the download speed
        /// </summary>
        /// <param name="downloadSize">downloaded size in bytes</param>
        /// <param name="downloadTime">download time in milliseconds</param>
        /// <returns>download speed in MB per second</returns>
        public static double CalculateDownloadSpeed(double downloadSize, double downloadTime)
        {
            /// To Avoid the exception while diving by zero. This case happens, when user removes the internet connection.
            if (downloadTime == 0)
            {
                // A zero duration is treated as one second, so the division below never divides by
                // zero.
                downloadTime = 1000;
            }
            /// To Convert download time in miliseconds to seconds.
            downloadTime = (downloadTime / 1000);

            /// To Calculate download speed.
            /// 1 MB = 1024 Byte * 1024 Byte = 1048576 Bytes
            return Math.Round((downloadSize /(1048576 * downloadTime)), 2);
        }

        /// <summary>
        /// To get the total physical RAM on current machine.
        /// </summary>
        public static string GetAvailableRAM()
        {
            ComputerInfo computerInfo = new ComputerInfo();
            //// TotalPhysicalMemory/1073741824 = TotalPhysicalMemory/1024 Byte * 1024 Byte * 1024 Byte
            return Math.Round((double)(computerInfo.TotalPhysicalMemory / (1073741824)), 2) + " GB";
        }

        /// <summary>
        /// To finish the running process
        /// </summary>
        /// <param name="processName">Process Name to be killed</param>
        /// <param name="fileName">File name associated to the process</param>
        public static void KillProcessIfRunning(string processName, string fileName = "")
        {

            List<System.Diagnostics.Process> processList = System.Diagnostics.Process.GetProcessesByName(processName).ToList();
            if (processList.Any())
            {
                string fileFullPath = fileName;

                //Expanded env variable need for the funciton "IsFileExists" to work
                if (fileFullPath.Contains('%'))
                {
                    fileFullPath = System.Environment.ExpandEnvironmentVariables(fileFullPath);
                }

                ///Check if the file exists
                if (!String.IsNullOrEmpty(fileFullPath) && File.Exists(fileFullPath))
                {
                    // The process list is narrowed to the given executable only when that file
                    // exists. Otherwise every process with the name is killed.
                    processList = processList.FindAll(delegate(System.Diagnostics.Process processObj)
                    {
                        return !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(fileFullPath);
                    });
                }

                //Kill the process
                if (processList.Any())
                {
                    foreach (Process item in processList)
                    {
                        try
                        {
                            item.Kill();
                            Log.Detailed.LogInformation(string.Format("Killed the process '{0}', running with PID {1}", processName, item.Id));
                        }
                        catch(Exception ex)
                        {
                            Log.Detailed.LogError(ex, string.Format("Failed to kill the process '{0}', running with PID {1}", processName, item.Id));
                            // The first failed kill rethrows, so processes later in the list are
                            // left running.
                            throw ex;
                        }

                    }
                }                
                
            }
        }
       
        #endregion Public Methods
    }
}
