using System.Collections.Specialized;
using System.Configuration;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;
using MAPIEx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;

using NativeMethodsInstaller;
using System.Diagnostics;
using System.Xml.Linq;
using System.IO.Compression;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.DRenviLia.Utilities
{
    /// <summary>
    /// Provides utility functionalities of the application.
    /// </summary>
    public static class Utility
    {
        #region Constants

        /// <summary>
        /// disable the windows close button
        /// </summary>
        private const int SC_CLOSE = 0xF060;

        /// <summary> 
        /// Disables the menu item. 
        /// </summary>
        private const int MF_GRAYED = 0x00000001;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the main thread UI culture.
        /// </summary>
        /// <value>The main thread UI culture.</value>
        public static CultureInfo MainThreadUICulture { get; set; }

        #endregion        

        /// <summary>
        /// Named event used to detect a running instance of the application.
        /// </summary>
        private static EventWaitHandle appInstanceCheckEvent;

        #region Static Fields

        [Obsolete]
        public static string LogFilePath = string.Empty;

        /// <summary>
        /// Num Of Backup Log Files to store
        /// </summary>
        private const int NumOfLogBackUpFilesAllowed = 10;

        /// <summary>
        /// This string holds Application logDirectory directory path
        /// </summary>
        private static string logDirectory;

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the Documentation path.
        /// </summary>
        /// <returns>Documentation Path.</returns>
        public static string GetDocPath() 
        { 
            // GetCombinedPath requires both parts to be non-empty. "_doc" sits next to the
            // executable.
            return GetCombinedPath(GetApplicationDirPath(), "_doc");
        }
        /// <summary>
        /// Application Logs are available just in one Folder
        /// </summary>
        /// <returns></returns>
        public static string GetAppLogDirectory()
        {
            // The log directory is resolved once and cached. Later changes in LogFileManager are
            // not seen after the first non-empty result.
            if (string.IsNullOrEmpty(logDirectory))
            {
                logDirectory = LogFileManager.GetLogDirectory();
            }

            return logDirectory;
        }

        /// <summary>
        /// Gets the full path with the environment variables expanded.
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns>Application Data Path.</returns>
        public static string GetExpandedEnvVarPath(string filePath)
        {
            // Expansion runs only when a '%' is present. An unknown variable stays as literal
            // text, which GetFullPath then resolves against the current directory.
            string expandedPath = string.IsNullOrEmpty(filePath) ? string.Empty : 
                                  !filePath.Contains("%") ? filePath :
                                  Environment.ExpandEnvironmentVariables(filePath);

            if (string.IsNullOrEmpty(expandedPath))
            {
                return string.Empty;
            }

            // A relative result is made absolute against the process's current directory.
            // Characters that are invalid in a path throw here.
            return Path.GetFullPath(expandedPath);
        }

        /// <summary>
        /// This method checks whether the Windows OS platform is Windows XP or Windows Server 2003
        /// </summary>
        public static bool checkIfWindowsXp()
        { 
            // Check the version info
            Version version = Environment.OSVersion.Version;
            // Major 5 covers XP (5.1) and Server 2003 / XP x64 (5.2). It also includes 5.0, which
            // this check counts too.
            if (version.Major == 5 && (version.Minor <= 2))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Create a Registry file and save the contents
        /// </summary>
        /// <param name="fullFilePathName">Full path of the Registry File</param>
        /// <param name="contents">Content of the Registry File</param>
        public static void CreateFileAndWriteContents(string fullFilePathName, string contents)
        {
            try
            {
                // delete the output file if it exists
                if (File.Exists(fullFilePathName))
                {
                    Utility.DeleteFileWithRetry(fullFilePathName, true);
                }
                Log.Detailed.LogInformation("Creating file :{0}", fullFilePathName);

                // GetDirectoryName returns null for a root path, and the DirectoryInfo constructor
                // then throws. That exception is also logged and swallowed.
                DirectoryInfo info = new DirectoryInfo(Path.GetDirectoryName(fullFilePathName));
                if (!info.Exists)
                {
                    // create the directory and all its parent directories if it does not exist
                    info.Create(); 
                }

                // FileShare.Read lets other processes read the file while it is being written. The
                // StreamWriter uses UTF-8 without a byte order mark.
                using (FileStream fileStream = OpenNewFileStreamWithRetry(Path.Combine(fullFilePathName),
                                                                            FileMode.Create,
                                                                            FileAccess.ReadWrite,
                                                                            FileShare.Read))
                {
                    using (StreamWriter writer = new StreamWriter(fileStream))
                    {
                        writer.Write(contents);
                    }
                }
            }
            catch(Exception ex)
            {
                Log.Detailed.LogInformation("There was an error while creating temparary registry file and ended with error :{0}", ex.Message);
            }
        }

        /// <summary>
        /// Opens the mail client and attach files.
        /// </summary>
        /// <param name="emailId">The email id.</param>
        /// <param name="fileAttachment">The file attachment.</param>
        /// <returns>MailStatusMessage.</returns>
        public static MailStatusEnum.MailStatusMessage OpenMailClientandAttachFiles(string emailId, string fileAttachment)
        {
            MailStatusEnum.MailStatusMessage mailStatus = MailStatusEnum.MailStatusMessage.None;

            try
            {
                // Init must succeed before a session is created. Each later failure stage maps to
                // its own status value, so the caller can tell where sending stopped.
                if (NetMAPI.Init())
                {
                    // The wait cursor is reset only on a successful send. On every other path it
                    // stays until the UI resets it.
                    Cursor.Current = Cursors.WaitCursor;
                    // Declare variables for NetMAPI wrapper class to send mail.
                    NetMAPI mapiEx = new NetMAPI();
                    if (mapiEx.Login())
                    {
                        if (mapiEx.OpenMessageStore() && mapiEx.OpenOutbox())
                        {
                            MAPIMessage mapiMsg = new MAPIMessage();
                            if (mapiMsg.Create(mapiEx, MAPIMessage.Importance.NormalImportance))
                            {
                                // Add text to subject field.
                                mapiMsg.SetSubject(string.Format("{0} Installation Failure Report", InstallerProductResources.ToolName));

                                // Add text to body field from the configuration file.
                                string bodyText = Utility.GetValueFromAppSettings(Constants.ConfigKey_BodyEmail);
                                mapiMsg.SetBody(bodyText);

                                // Add Recipient address.
                                mapiMsg.AddRecipient(emailId, MAPIMessage.RecipientType.To);

                                // Add Attachment.
                                mapiMsg.AddAttachment(fileAttachment);

                                // Send the mail.
                                if (mapiMsg.Send())
                                {
                                    // mail sending suceeds
                                    Cursor.Current = Cursors.Default;
                                    mailStatus = MailStatusEnum.MailStatusMessage.Success;
                                }
                                else
                                {
                                    // mail sending fails
                                    mailStatus = MailStatusEnum.MailStatusMessage.Failed;
                                }

                                // The message is disposed before Logout, inside the session that
                                // created it.
                                mapiMsg.Dispose();
                            }
                            else
                            {
                                // Message creation failed
                                mailStatus = MailStatusEnum.MailStatusMessage.MessageCreateFailed;
                            }

                            mapiEx.Logout();
                        }
                        else
                        {
                            // OpenMailBoxes failed
                            mailStatus = MailStatusEnum.MailStatusMessage.MailBoxOpenFailed;
                        }
                    }
                    else
                    {
                        // logon failed
                        mailStatus = MailStatusEnum.MailStatusMessage.LoginFailed;
                    }
                }
                else
                {
                    // MAPI initialization failed
                    mailStatus = MailStatusEnum.MailStatusMessage.InitializationFailed;
                }
            }
            catch(Exception ex)
            {
                mailStatus = MailStatusEnum.MailStatusMessage.Failed;
                Log.Detailed.LogInformation("There was an error while sending mail",ex.Message);
            }

            return mailStatus;
        }

        /// <summary>
        /// Gets the value from app settings.
        /// </summary>
        /// <param name="appSettingKey">The app setting key.</param>
        /// <returns>Value.</returns>
        public static string GetValueFromAppSettings(string appSettingKey)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(appSettingKey));
            string appSetting = string.Empty;            

            // The configuration is reopened on every call, so edits to the exe config are picked
            // up without a restart.
            System.Configuration.Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            if (configuration != null &&
                configuration.AppSettings.Settings != null &&
                configuration.AppSettings.Settings.AllKeys != null &&
                configuration.AppSettings.Settings.AllKeys.Contains(appSettingKey))
            {
                appSetting = configuration.AppSettings.Settings[appSettingKey].Value;
            }

            return appSetting;
        }


        /// <summary>
        /// Gives the list of strings present under the section specified.
        /// </summary>
        /// <returns>List of Domain Names</returns>
        public static List<string> GetConfigSection(string sectionName)
        {
            List<string> sectionValues = new List<string>();
            // Get the object of ConfigurationSettings using the configuration manager
            NameValueCollection configSettings = ConfigurationManager.GetSection(sectionName) as NameValueCollection;
            if (configSettings != null)
            {
                // Enumerating a NameValueCollection yields its keys. Only the values are
                // collected, in section order, and a section that is missing or of another type
                // gives an empty list.
                foreach (string key in configSettings)
                {
                    sectionValues.Add(configSettings[key]);
                }
            }
            return sectionValues;
        }

        /// <summary>
        /// Gets the option description directory.
        /// </summary>
        /// <returns>Option Description Directory.</returns>
        public static string GetOptionDescriptionDirectory()
        {
            string optionDescDir = Path.Combine(Application.StartupPath, "OptionDescriptions");
            // The "OptionDescriptions" folder is preferred. "Options" is used only when the newer
            // folder is absent, and the method never checks whether "Options" itself exists.
            if (!Directory.Exists(optionDescDir))
            {
                // Backward compatibility if the option description folder name is "Options"
                // This is required when a higher version and latest installer builds are there as the bakward/forward compatibilty to install higher versions of AB
                optionDescDir = Path.Combine(Application.StartupPath, "Options");
            }

            return optionDescDir;
        }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <returns>Application Name.</returns>
        public static string GetApplicationName()
        {
            // Underscores in the executable name become spaces. For example, "Setup_Tool.exe"
            // gives "Setup Tool", which is used as the dialog caption.
            return Utility.GetFileNameWithoutExtension(Utility.GetApplicationFullPath()).Replace('_', ' ');
        }

        /// <summary>
        /// Gets the name of the product.
        /// </summary>
        /// <returns>Product Name.</returns>
        public static string GetAppProductName()
        {
            return InstallerProductResources.ProductName;
        }

        /// <summary>
        /// Gets the product version.
        /// </summary>
        /// <returns>Product Version.</returns>
        public static string GetAppProductVersion(bool getOnlyMajorMinor = false)
        {
            string productVersion = Application.ProductVersion;
            if (getOnlyMajorMinor)
            {
                // Application.ProductVersion must parse as a Version. A string with text suffixes
                // throws here.
                Version ver = new Version(productVersion);
                productVersion = string.Format("{0}.{1}", ver.Major, ver.Minor);
            }
            return productVersion;
        }

        /// <summary>
        /// Gets the Product version having Major with 0 on decimal as it is being used ny mutliple product like SBIC.
        /// </summary>
        /// <returns></returns>
        public static string GetAppProductMajorVersion()
        {
            // The executing assembly is used here, not the entry assembly. The result is always
            // "N.0", for example "3.0" for version 3.2.1.
            return string.Format("{0}.0", Assembly.GetExecutingAssembly().GetName().Version.Major.ToString());
        }

        /// <summary>
        /// To replace product version information in file path if present
        /// </summary>
        /// <returns>update file path if applicable; otherwise actual path</returns>
        public static string GetFilePathWithMajorVersion(string filePath)
        {
            // The path is treated as a format string with {0} as the placeholder. A literal '{' or
            // '}' in the path makes string.Format throw.
            return string.IsNullOrEmpty(filePath) ? filePath : string.Format(filePath, GetAppProductMajorVersion());
        }

        /// <summary>
        /// Determines whether the specified reg key has been written.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns><c>true</c> if the specified reg key has been written; otherwise, <c>false</c>.</returns>
        public static bool isExistsRegKey(string key)
        {
            try
            {
                // The opened key is used only for the null test and is not closed here. HKLM is
                // opened through the default registry view of the process.
                if (Registry.LocalMachine.OpenSubKey(key) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (ArgumentException)
            {
                Log.Detailed.LogInformation("Specified registry entry does not exists");
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                Log.Detailed.LogInformation("Specified registry entry does not exists");
                return false;
            }
        }

        /// <summary>
        /// Gets the product build number.
        /// </summary>
        /// <returns>Product Build Number.</returns>
        public static string GetAppBuildNumber()
        {
            // The build component comes from the entry assembly. It is -1 when the version has
            // only two parts.
            return Assembly.GetEntryAssembly().GetName().Version.Build.ToString(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Gets the application main form.
        /// </summary>
        /// <returns>Main form containing the controls.</returns>
        public static Form GetApplicationMainForm()
        {
            // OpenForms[0] is the first form still open, which is not necessarily the form passed
            // to Application.Run.
            if (Application.OpenForms.Count == 0)
            {
                return null;
            }

            return Application.OpenForms[0];
        }

        /// <summary>
        /// Starts the writing to log file.
        /// </summary>
        public static void StartWritingToLogFileIM()
        {
            StringBuilder sbLogInfo = new StringBuilder();
            try
            {
                sbLogInfo.Append(Environment.NewLine);
                sbLogInfo.Append(new string('*', 100));
                sbLogInfo.Append(Environment.NewLine);
                sbLogInfo.Append("Product Name: " + Utility.GetAppProductName());
                sbLogInfo.Append(Environment.NewLine);
                string productKey = GetValueFromAppSettings(Constants.ConfigKey_ImProductKey);
                sbLogInfo.Append("Product Version: " + InstallerUtilities.GetInstalledProductVersion(productKey));
                sbLogInfo.Append(Environment.NewLine);
                // The tool's version is looked up by its fixed product code, not read from
                // configuration.
                sbLogInfo.Append(string.Format("{0} Version: ", InstallerProductResources.ToolName) + InstallerUtilities.GetInstalledProductVersion("{39B46923-A213-49EE-AD16-8E546BA78967}"));
                sbLogInfo.Append(Environment.NewLine);
                sbLogInfo.Append("Date of Event: " + DateTime.Now.ToString());
                sbLogInfo.Append(Environment.NewLine);
                string currentOS = OperatingSystemUtility.GetOperatingSystemName();
                string osEdition = OperatingSystemUtility.Edition;
                sbLogInfo.Append("Windows Edition : " + currentOS + " " + osEdition);
                sbLogInfo.Append(Environment.NewLine);
                string osVersion = Environment.OSVersion.ToString();
                sbLogInfo.Append("OS version: " + osVersion);
                sbLogInfo.Append(Environment.NewLine);
                string buildNo = Environment.Is64BitOperatingSystem ? "64-bit Operating System" : "32-bit Operating System";
                sbLogInfo.Append("System Type: " + buildNo);
                sbLogInfo.Append(Environment.NewLine);
                string dotNetVersion = Environment.Version.ToString();
                sbLogInfo.Append(".NET version: " + dotNetVersion);
                sbLogInfo.Append(Environment.NewLine);
                string userRole = OperatingSystemUtility.GetUserCurrentRole();
                sbLogInfo.Append("User Role: " + userRole.ToString());
                sbLogInfo.Append(Environment.NewLine);
            }
            catch
            {
                // do nothing
            }
            sbLogInfo.Append(new string('*', 100));
            Log.Summary.LogInformation(sbLogInfo.ToString());
            Log.Detailed.LogInformation(sbLogInfo.ToString());
        }

        /// <summary>
        /// Starts the writing to log file.
        /// </summary>
        public static void StartWritingToLogFile()
        {
            StringBuilder sbLogInfo = new StringBuilder();
            sbLogInfo.Append(Environment.NewLine);
            sbLogInfo.Append(new string('*', 100));
            sbLogInfo.Append(Environment.NewLine);
            sbLogInfo.Append("Product Name: " + Utility.GetAppProductName());
            sbLogInfo.Append(Environment.NewLine);
            sbLogInfo.Append("Product Version: " + Utility.GetAppProductVersion());
            sbLogInfo.Append(Environment.NewLine);
            sbLogInfo.Append("Previously Installed Version: " + GetABInstalledVersion());
            sbLogInfo.Append(Environment.NewLine);
            sbLogInfo.Append("Date of Event: " + DateTime.Now.ToString());
            sbLogInfo.Append(Environment.NewLine);
            // Only the OS and user lines are guarded. A failure in the product or version lines
            // above propagates to the caller.
            try
            {
                string currentOS = OperatingSystemUtility.GetOperatingSystemName();
                string osEdition = OperatingSystemUtility.Edition;
                sbLogInfo.Append("Windows Edition : " + currentOS + " " + osEdition);
                sbLogInfo.Append(Environment.NewLine);
                string osVersion = Environment.OSVersion.ToString();
                sbLogInfo.Append("OS version: " + osVersion);
                sbLogInfo.Append(Environment.NewLine);
                string buildNo = Environment.Is64BitOperatingSystem ? "64-bit Operating System" : "32-bit Operating System";
                sbLogInfo.Append("System Type: " + buildNo);
                sbLogInfo.Append(Environment.NewLine);
                string dotNetVersion = Environment.Version.ToString();
                sbLogInfo.Append(".NET version: " + dotNetVersion);
                sbLogInfo.Append(Environment.NewLine);
                string userRole = OperatingSystemUtility.GetUserCurrentRole();
                sbLogInfo.Append("User Role: " + userRole.ToString());
                sbLogInfo.Append(Environment.NewLine);
            }
            catch { }
            sbLogInfo.Append(new string('*', 100));
            Log.Summary.LogInformation(sbLogInfo.ToString());
            Log.Detailed.LogInformation(sbLogInfo.ToString());
        }

        /// <summary>
        /// Gets the app root directory.
        /// </summary>
        /// <returns>Application Root directory.</returns>
        public static string GetAppRootDirectory()
        {
            // This is the drive root of the executable, such as "C:\", or a UNC share root.
            return Path.GetPathRoot(GetApplicationFullPath());
        }

        public static string GetSystemAppDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// Get ApplicationFullPath
        /// </summary>
        /// <returns>Application Full Path</returns>
        public static string GetApplicationFullPath()
        {
            return Application.ExecutablePath;
        }

        /// <summary>
        /// Get ApplicationDirPath
        /// </summary>
        /// <returns>Application Directory Path</returns>
        public static string GetApplicationDirPath()
        {
            return GetDirectoryPath(GetApplicationFullPath());
        }

        /// <summary>
        /// Gets the combined path for the specified parent path and child path.
        /// </summary>
        /// <param name="parentPath">The parent path.</param>
        /// <param name="childPath">The child path.</param>
        /// <returns>Combined Path.</returns>
        public static string GetCombinedPath(string parentPath, string childPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(parentPath));
            Log.Detailed.Require(!string.IsNullOrEmpty(childPath));

            // If childPath is rooted, Path.Combine returns childPath unchanged and drops
            // parentPath.
            return Path.Combine(parentPath, childPath);
        }

        /// <summary>
        /// Gets the combined path for the specified paths.
        /// </summary>
        /// <param name="paths">The paths.</param>
        /// <returns>Combined Path.</returns>
        public static string GetCombinedPath(string[] paths)
        {
            Log.Detailed.Require(paths != null && paths.Length > 0);

            return Path.Combine(paths);
        }

        /// <summary>
        /// Gets the folder without the file name
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        public static string GetDirectoryPath(string fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetDirectoryName(fileFullPath);
        }

        /// <summary>
        /// Gets the file name without extension
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        public static string GetFileNameWithoutExtension(string fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetFileNameWithoutExtension(fileFullPath);
        }

        /// <summary>
        /// Gets the file name with extension
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        public static string GetFileName(string fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetFileName(fileFullPath);
        }

        /// <summary>
        /// Gets the file extension
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        public static string GetFileExtension(string fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return Path.GetExtension(fileFullPath);
        }

        /// <summary>
        /// Checks the is directory exists.
        /// </summary>
        /// <param name="dirPath">The dir path.</param>
        /// <returns><c>true</c> if the directory available; otherwise, <c>false</c>.</returns>
        public static bool IsDirectoryExists(string dirPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(dirPath));

            return Directory.Exists(dirPath);
        }

        /// <summary>
        /// Checks the is file exists.
        /// </summary>
        /// <param name="fileFullPath">The file full path.</param>
        /// <returns><c>true</c> if the file available; otherwise, <c>false</c>.</returns>
        public static bool IsFileExists(string fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));

            return File.Exists(fileFullPath);
        }

        /// <summary>
        /// Creates the directory.
        /// </summary>
        /// <param name="dirPath">The dir path.</param>
        public static void CreateDirectory(string dirPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(dirPath));

            if (!IsDirectoryExists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// Renames the existing file.
        /// </summary>
        /// <param name="srcFileFullPath">The SRC file full path.</param>
        /// <param name="dstFileNameWithoutExt">The DST file name without ext.</param>
        public static bool RenameExistingFile(string srcFileFullPath, string dstFileNameWithoutExt, bool isOverWrite = false)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(srcFileFullPath));
            Log.Detailed.Require(!string.IsNullOrEmpty(dstFileNameWithoutExt));

            bool isRenamed = false;

            try
            {
                if (IsFileExists(srcFileFullPath))
                {
                    // The destination keeps the source folder and extension and changes only the
                    // base name. For example, C:\x\a.log with "a_old" gives C:\x\a_old.log.
                    string dstFilePath = GetCombinedPath(GetDirectoryPath(srcFileFullPath), dstFileNameWithoutExt + GetFileExtension(srcFileFullPath));

                    // The copy runs first, then the source is deleted. If the copy fails, the
                    // source is kept and false is returned.
                    CopyFileWithRetry(srcFileFullPath, dstFilePath, isOverWrite);
                    DeleteFileWithRetry(srcFileFullPath, true);
                    isRenamed = true;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception, "\t " + exception.Message);
                isRenamed = false;
            }

            return isRenamed;
        }

        /// <summary>
        /// Deletes the existing file.
        /// </summary>
        /// <returns></returns>
        public static bool DeleteExistingFile(string fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));

            bool isDeleted = false;

            try
            {
                if (IsFileExists(fileFullPath))
                {
                    DeleteFileWithRetry(fileFullPath, true);
                    isDeleted = true;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception, "\t " + exception.Message);
                isDeleted = false;
            }

            return isDeleted;
        }

        public static void DeleteFolder(string folderPath, bool isRecursive = true)
        {
            try
            {
                // A missing folder is skipped silently. With isRecursive false, Directory.Delete
                // fails on a folder that is not empty, and that exception is handled below.
                if (IsDirectoryExists(folderPath))
                {
                    Directory.Delete(folderPath,isRecursive);
                    Log.Summary.LogInformation("Deleting the folder: " + folderPath + " is successful...!");
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.HandleException(exception, true);
            }
        }

        /// <summary>
        /// Moves the existing file.
        /// </summary>
        /// <param name="sourceFilePath">Source File Path to be moved</param>
        /// <param name="destinationFilePath">Destination File Path where the File to be moved</param>
        /// <returns></returns>
        public static bool MoveExistingFile(string sourceFilePath, string destinationFilePath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(sourceFilePath));
            Log.Detailed.Require(!string.IsNullOrEmpty(destinationFilePath));

            bool isMoved = false;

            try
            {
                if (IsFileExists(sourceFilePath))
                {
                    // File.Move fails when the destination already exists. The exception is logged
                    // and false is returned.
                    File.Move(sourceFilePath, destinationFilePath);
                    isMoved = true;
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception, "\t " + exception.Message);
                isMoved = false;
            }

            return isMoved;
        }

        /// <summary>
        /// Displays the message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult DisplayMessage(string message, IWin32Window parent)
        {
            return DisplayMessage(message, GetApplicationName(), parent);
        }

        /// <summary>
        /// Displays the message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult DisplayMessage(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent,
                                   message,
                                   caption,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Information);
        }

        /// <summary>
        /// To ask Abort / Retry / Ignore Confirmation to the user
        /// </summary>
        /// <param name="message">Message to be displayed to the User</param>
        /// <returns>DialogResult based on User Selection</returns>
        public static DialogResult AskAbortRetryIgnoreConfirmation(string message)
        {
            return MessageBox.Show(message,
                                   Utility.GetApplicationName(),
                                   MessageBoxButtons.AbortRetryIgnore,
                                   MessageBoxIcon.Warning);
        }
       

        /// <summary>
        /// Asks the ok cancel confirmation.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult AskOkCancelConfirmation(string message, IWin32Window parent)
        {
            return AskOkCancelConfirmation(message, GetApplicationName(), parent);
        }

        /// <summary>
        /// Asks the ok cancel confirmation.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult AskOkCancelConfirmation(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent,
                                   message,
                                   caption,
                                   MessageBoxButtons.OKCancel,
                                   MessageBoxIcon.Question);
        }

        /// <summary>
        /// Asks the yes no confirmation.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult AskYesNoConfirmation(string message, IWin32Window parent)
        {
            return AskYesNoConfirmation(message, GetApplicationName(), parent);
        }

        /// <summary>
        /// Asks the yes no confirmation.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult AskYesNoConfirmation(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent,
                                   message,
                                   caption,
                                   MessageBoxButtons.YesNo,
                                   MessageBoxIcon.Question);
        }

        /// <summary>
        /// Shows the error dialog.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult ShowErrorDialog(string message, IWin32Window parent)
        {
            return ShowErrorDialog(message, GetApplicationName(), parent);
        }

        /// <summary>
        /// Shows the error dialog.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult ShowErrorDialog(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent,
                                   message,
                                   caption,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows the fatal error dialog.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult ShowFatalErrorDialog(string message, IWin32Window parent)
        {
            return ShowFatalErrorDialog(message, GetApplicationName() + " : Fatal Error", parent);
        }

        /// <summary>
        /// Shows the fatal error dialog.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult ShowFatalErrorDialog(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent,
                                   message,
                                   caption,
                                   MessageBoxButtons.AbortRetryIgnore,
                                   MessageBoxIcon.Error);
        }

        /// <summary>
        /// Shows the warning dialog.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="parent">The parent.</param>
        /// <returns>Dialog Result.</returns>
        public static DialogResult ShowWarningDialog(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent,
                                   message,
                                   caption,
                                   MessageBoxButtons.OK,
                                   MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Shows the name of the popup message using the Tooltip based on the input.
        /// </summary>
        /// <param name="ctrlToShow">The control to show.</param>
        /// <param name="toolTipLocation">The tool tip location.</param>
        /// <param name="popupText">The popup text.</param>
        /// <param name="showBalloon">To show or Hide Error Message.</param>
        public static void ShowPopupMessage(Control ctrlToShow, Point toolTipLocation, string popupText, bool showBalloon)
        {
            Log.Detailed.Require(ctrlToShow != null);
            Log.Detailed.Require(true);

            if (showBalloon)
            {
                // The tooltip is disposed together with the control it is shown on.
                ToolTip toolTip = new ToolTip();
                ctrlToShow.Disposed += (sender, e) => toolTip.Dispose();
                {
                    Log.Detailed.Require(toolTip != null);

                    toolTip.RemoveAll();

                    toolTip.IsBalloon = true;
                    toolTip.SetToolTip(ctrlToShow.Parent,
                                               string.Empty);

                    toolTip.ToolTipIcon = ToolTipIcon.Warning;

                    // Both Show calls use this 2000 ms delay as the display duration.
                    toolTip.AutoPopDelay = 2000;
                    StringBuilder toolTipText = new StringBuilder();
                    toolTipText.Append(popupText);

                    // The tooltip is deactivated and shown once, then activated and shown again.
                    // The second Show, made while Active is true, is the call that displays the
                    // balloon.
                    toolTip.Active = false;
                    toolTip.Show(toolTipText.ToString(),
                                         ctrlToShow,
                                         toolTipLocation,
                                         toolTip.AutoPopDelay);
                    toolTip.Active = true;
                    toolTip.Show(toolTipText.ToString(),
                                         ctrlToShow,
                                         toolTipLocation,
                                         toolTip.AutoPopDelay);
                }
            }
        }

        /// <summary>
        /// Converts string  to equivlent enum value (even if specifed enum value(string) doesn't exists this will not throw exception.
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="value"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static TEnum ConvertToEnumValue<TEnum>(string value, TEnum defaultValue)
        {
            TEnum enumValue = defaultValue;
            try
            {
                // The third argument makes the parse ignore case, so "retry" and "Retry" map to
                // the same member. Any failure, including a null value or an unknown name, leaves
                // the default in place.
                enumValue = (TEnum)Enum.Parse(typeof(TEnum), value, true); //3rd param (true)- to ignore the case
            }
            catch
            {
                //silently resturn the default value if exception happens
            }

            return enumValue;
        }

        /// <summary>
        /// To Check whether the Automation Builder is ALREADY Installed, if installed alert user with a message to stop this installer process
        /// </summary>
        /// <returns>True if Ab is installed; false if AB is not installed </returns>
        public static bool CheckIfABInstalled()
        {
            string[] regKeyRequiredToInstall;
            if (Environment.Is64BitOperatingSystem)
            {
                // On a 64-bit OS a separate key list is read. GetFilePathWithMajorVersion puts
                // "N.0" into any {0} placeholder; for example, a major version of 3 gives
                // "...\3.0\...".
                regKeyRequiredToInstall = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries64)).Split(';');
                // Only the first ';'-separated entry is probed. If the setting is missing, Split
                // returns one empty string, so Any() is still true and that empty key is passed to
                // isExistsRegKey.
                return regKeyRequiredToInstall.Any() && Utility.isExistsRegKey(regKeyRequiredToInstall[0]);
            }
            regKeyRequiredToInstall = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)).Split(';');
            return regKeyRequiredToInstall.Any() && Utility.isExistsRegKey(regKeyRequiredToInstall[0]);
        }

        /// <summary>
        /// To Check whether the Current ComPackage Processor (CBP) is ALREADY Installed, if installed alert user with a message to stop this installer process
        /// </summary>
        /// <returns>True if CBP is installed; false if CBP is not installed </returns>
        public static bool CheckIfCBPInstalled()
        {
            Version installedCBPVersion;
            // TryParse leaves the version null when the lookup returns nothing parseable. A null
            // version is the only "not installed" signal here.
            Version.TryParse(InstallerUtilities.GetInstalledProductVersion("{6224CD4D-84DA-4519-974C-18EA7E3D7533}"), out installedCBPVersion);
            return installedCBPVersion != null;
        }

        /// <summary>
        /// Gets the Enum value of an Enum with Description attribute given
        /// </summary>
        /// <typeparam name="TEnum"></typeparam>
        /// <param name="description"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public static TEnum GetEnumValueFrom<TEnum>(string description, TEnum defaultValue)
        {
            TEnum enumValue = defaultValue;
            try
            {
                // Members are compared by their EnumDescriptionAttribute text using ordinal,
                // case-sensitive Equals. The first member in declaration order wins when two
                // members share a description.
                foreach (TEnum value in (from value in Enum.GetValues(typeof(TEnum)).Cast<object>()
                                         where GetEnumDescriptionFrom((Enum)value).Equals(description)
                                         select value))
                {
                    enumValue = value;
                    break;
                }
            }
            catch
            {
                //silently resturn the default value if exception happens
            }

            return enumValue;
        }

        /// <summary>
        /// Gets the description from the enum
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescriptionFrom(Enum value)
        {
            string description = null;
            // The attribute is looked up on the field named by value.ToString(). A combined flags
            // value or an undefined number has no such field.
            var attribArray = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(EnumDescriptionAttribute), false) as EnumDescriptionAttribute[];
            if (attribArray.Length > 0)
            {
                description = attribArray[0].Description;
            }
            else
            {
                Log.Detailed.Require(false, "The given enum value does not have DescriptionAttribute!");
            }

            return description;
        }

        /// <summary>
        /// Deserializes from XML.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlFilePath">The XML file path.</param>
        /// <param name="xmlRdrSettings">The XML RDR settings.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public static T DeserializeFromXml<T>(string xmlFilePath, XmlReaderSettings xmlRdrSettings = null, T result = null) where T : class
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFilePath));
            XmlSerializer deSerializer = new XmlSerializer(typeof(T));
            // Without settings, XmlReader.Create uses the default settings. The result parameter
            // is not used.
            using (XmlReader reader = xmlRdrSettings == null ?
                                      XmlReader.Create(xmlFilePath) :
                                      XmlReader.Create(xmlFilePath, xmlRdrSettings))
            {
                return (T)deSerializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Serializes to XML.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj">The obj.</param>
        /// <param name="xmlFilePath">The XML file path.</param>
        /// <param name="xmlWriterSettings">The XML writer settings.</param>
        public static void SerializeToXml<T>(T obj, string xmlFilePath, XmlWriterSettings xmlWriterSettings = null) where T : class
        {
            Log.Detailed.Require(obj != null);
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFilePath));

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (XmlWriter writer = xmlWriterSettings == null ?
                                      XmlWriter.Create(xmlFilePath) :
                                      XmlWriter.Create(xmlFilePath, xmlWriterSettings))
            {
                serializer.Serialize(writer, obj);
            }
        }

        /// <summary>
        /// Writes the XSL transformed XML file.
        /// </summary>
        /// <param name="xslFileFullPath">The XSL file full path.</param>
        /// <param name="inputXmlFileFullPath">The input XML file full path.</param>
        /// <param name="outputXmlFileFullPath">The output XML file full path.</param>
        public static void WriteXslTransformedXmlFile(string xslFileFullPath, string inputXmlFileFullPath, string outputXmlFileFullPath)
        {
            XslCompiledTransform xslCompiledTransform = new XslCompiledTransform();
            xslCompiledTransform.Load(xslFileFullPath);
            xslCompiledTransform.Transform(inputXmlFileFullPath, outputXmlFileFullPath);
        }

        /// <summary>
        /// Remove the components from the combined xml if the components are present in both.xml and removed.xml
        /// </summary>
        /// <param name="optionTreeXmlData">XML name</param>
        /// <param name="componentsToUninstall">Name of the xml</param>
        /// <returns>XML document in string for passing to the custom action</returns>
        public static string RemoveCommonComponentsInstalled(string optionTreeXmlData, string componentsToUninstall)
        {
            XmlDocument removedXmlDocument = new XmlDocument();
            // Setting XmlResolver to null stops external entities and DTDs from being fetched
            // while the XML is parsed.
            removedXmlDocument.XmlResolver = null;
            removedXmlDocument.LoadXml(componentsToUninstall);
            
            XmlNodeList nodeList = removedXmlDocument.SelectNodes(".//Component//@id");
            removedXmlDocument.LoadXml(componentsToUninstall);

            foreach (XmlNode node in nodeList)
            {

                XmlDocument optionsTreeXmlDocument = new XmlDocument();
                optionsTreeXmlDocument.XmlResolver = null;
                optionsTreeXmlDocument.LoadXml(optionTreeXmlData);
                
                // The component id is inserted directly into the XPath. An id that contains an
                // apostrophe breaks the query and throws.
                XmlNode optionsTreeNode = optionsTreeXmlDocument.SelectSingleNode("//Component[@id='" + node.Value + "']");
                if (optionsTreeNode != null)
                {
                    string componentId = optionsTreeNode.Attributes["id"].Value;
                    XmlNode removedTreeNode = removedXmlDocument.SelectSingleNode("//Component[@id='" + componentId + "']");
                    if (removedTreeNode != null)
                    {
                        removedTreeNode.ParentNode.RemoveChild(removedTreeNode);
                    }
                }
            }

            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
            removedXmlDocument.WriteTo(xmlTextWriter);

            return stringWriter.ToString();
        }

        /// <summary>
        /// To get the XSL transformed output data
        /// </summary>
        /// <param name="inputXmlData"></param>
        /// <param name="xslFileFullPath"></param>
        /// <returns></returns>
        public static string GetXslTransformedOutputData(string inputXmlData, string xslFileFullPath)
        {
            string outputData;
            XPathDocument xPathDoc;
            using (StringReader strBuilder = new StringReader(inputXmlData))
            {
                // DTDs are ignored and no resolver is used, so the input string cannot pull in
                // external content.
                using (XmlReader xmlReader = XmlReader.Create(strBuilder, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    // Creating an XPathNavigator object.
                    xPathDoc = new XPathDocument(xmlReader);
                }
            }

            XslCompiledTransform xslCompiledTransform = new XslCompiledTransform();
            xslCompiledTransform.Load(xslFileFullPath);
            using (var strWriter = new StringWriter())
            {
                // The stylesheet is loaded from a file path with the default settings, which
                // disable script and the document() function.
                xslCompiledTransform.Transform(xPathDoc, null, strWriter);
                outputData = strWriter.ToString();
            }

            return outputData;
        }

        /// <summary>
        /// This Application is compulsory to be Run as an Administrator, Else exit
        /// </summary>
        public static bool IsUserAcceptedAdminPrivileges(bool isCmdLineMode)
        {
            // Membership is checked against the current token. Under UAC, an unelevated
            // administrator is not in the Administrator role and fails this check.
            bool isRunAsAdmin = (new WindowsPrincipal(WindowsIdentity.GetCurrent())).IsInRole(WindowsBuiltInRole.Administrator);
            if (!isRunAsAdmin)
            {
                if (isCmdLineMode)
                {
                    // In command-line mode the message is written to the console and also shown as
                    // a dialog.
                    Console.WriteLine("You need Administrator Privileges on this system to use this application.");
                    Utility.ShowErrorDialog("You need Administrator Privileges on this system to use this application.", null);
                    return isRunAsAdmin;
                }
                Utility.ShowErrorDialog("You need Administrator Privileges on this system to use this application.", null);
            }
            return isRunAsAdmin;
        }

        /// <summary>
        /// To do inter process communication. Allow only one instance of application to be running
        /// in UM profiles.
        /// </summary>
        /// <param name="errorMessageToDisplay">string to be displayed if the application has another instance
        /// with same service profiles</param>
        /// <returns>If application is running returns false else returns true</returns>
        public static bool IsAppFirstInstance(string errorMessageToDisplay)
        {
            bool eventCreated = false;

            try
            {
                // The per-user named event is checked first, using the current user name. Only if
                // it cannot be opened does the method fall back to the global event name below.
                appInstanceCheckEvent = EventWaitHandle.OpenExisting(Environment.UserName);
                Log.Detailed.LogCriticalWithoutException("An instance of the application is already running!-[{0}]",
                                                         Environment.UserName);
            }

            catch (WaitHandleCannotBeOpenedException)
            {
                Log.Detailed.LogInformation("No previous Drive Application Builder " +
                    "installer/maintainance tool instance exist!. With the " +
                    "named event: {0}", Environment.UserName);
            }
            
            // The field stays null only when the per-user open threw
            // WaitHandleCannotBeOpenedException. In that case the global event is tried next.
            if (appInstanceCheckEvent == null)
            {
                try
                {
                    appInstanceCheckEvent = EventWaitHandle.OpenExisting(Constants.ABGlobalEventHandleInstanceName);
                    Log.Detailed.LogCriticalWithoutException("An instance of the application is already running!-[{0}]",
                                                             Constants.ABGlobalEventHandleInstanceName);
                }

                catch (WaitHandleCannotBeOpenedException)
                {
                    Log.Detailed.LogInformation("No previous Drive Application Builder " +
                        "installer/maintainance tool instance exist!. With the " +
                        "named event: {0}", Constants.ABGlobalEventHandleInstanceName);

                }
            }

            // The event is created only when neither the per-user nor the global event exists.
            // When an existing handle was opened, eventCreated stays false and the method reports
            // another running instance.
            if (appInstanceCheckEvent == null)
            {
                try
                {
                    // The event is manual-reset and non-signalled. It exists only to mark that an
                    // instance is present, so no thread ever waits on it. The handle is kept in
                    // the static field so the name stays alive until DisposeEventWaitHandle
                    // releases it.
                    appInstanceCheckEvent = new EventWaitHandle(false,
                                                            EventResetMode.ManualReset,
                                                            Constants.ABGlobalEventHandleInstanceName,
                                                            out eventCreated);
                }
                catch (Exception exception)
                {
                    Log.Detailed.LogCritical(exception, "Unable to create the named event {0} " +
                        "due to exception {1} ", Constants.ABGlobalEventHandleInstanceName, exception);
                }
            }

            // False covers three cases: an existing event was opened, creation threw, or the name
            // already existed when the constructor ran. In every one of these the user sees the
            // error dialog and the caller should not continue.
            if(!eventCreated)
            {
                Log.Detailed.LogInformation(errorMessageToDisplay);
                Utility.ShowErrorDialog(errorMessageToDisplay, null);
            }
            return eventCreated;
        }

        /// <summary>
        /// Method to show an error message if the application has another instance running with same set of Service profiles.
        /// </summary>
        /// <returns>returns true if application has another instance else false</returns>
        public static bool IsAppAlreadyRunning()
        {
            try
            {
                // The same two names, in the same order, as IsAppFirstInstance. Here the method
                // only probes and never creates the event, so it does not claim the instance slot.
                appInstanceCheckEvent = EventWaitHandle.OpenExisting(Environment.UserName);
                
            }

            catch (WaitHandleCannotBeOpenedException)
            {
            }

            if (appInstanceCheckEvent == null)
            {
                try
                {
                    appInstanceCheckEvent = EventWaitHandle.OpenExisting(Constants.ABGlobalEventHandleInstanceName);
                }

                catch (WaitHandleCannotBeOpenedException)
                {
                }
            }

            // True when either name could be opened. The opened handle stays in the static field
            // until DisposeEventWaitHandle is called.
            return appInstanceCheckEvent != null;
        }

        /// <summary>
        /// For getting License version from htmlDocument
        /// </summary>
        /// <param name="htmlDocPath"></param>
        /// <returns></returns>
        public static string GetLicenseDescVersion(string htmlDocPath)
        {
            var webBrowser = new WebBrowser();
            webBrowser.Navigate(htmlDocPath);
            // DoEvents is pumped until the page is fully loaded. There is no timeout, so a page
            // that never completes keeps the loop running.
            while (webBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                System.Windows.Forms.Application.DoEvents();
            }

            var doc = webBrowser.Document;
            HtmlElement version = null;

            if (doc != null)
            {
                // Only the exact names "version" and "Version" match. The first such meta element
                // wins.
                version = doc.GetElementsByTagName("meta").OfType<HtmlElement>().ToList()
                    .FirstOrDefault(metaElement => metaElement.GetAttribute("name").Equals("version")
                    || metaElement.GetAttribute("name").Equals("Version"));
            }

            return version == null ? string.Empty : version.GetAttribute("content");
        }

        /// <summary>
        /// Queries the XPath string from XML.
        /// </summary>
        /// <param name="xmlFileName">Name of the XML file.</param>
        /// <returns></returns>
        public static string StringQueryXpathFromXml(string xmlFileName)
        {
            try
            {
                XElement rootTag = XElement.Load(xmlFileName);
                XNamespace ns = Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET;

                XElement abVersionNode = (from versionNode in rootTag.Elements(ns + "AutomationBuilderVersions").Elements(ns + "AutomationBuilderVersion")
                                          where versionNode.Element(ns + "Version").Value.Contains(RegistryUtility.GetValueFromLocalMachine("ProductVersion"))
                                          select versionNode).Last();

                XElement readValue = (from nodeComponent in abVersionNode.Elements(ns + "InstallerData").Elements(ns + "Component")
                                      where nodeComponent.Element(ns + "ID").Value.Contains("A1FC4087-766A-4EE4-9CFE-71F0EF065CE3")
                                      select nodeComponent).Last();
                return readValue != null ? readValue.Element(ns + "Version").Value.ToString().Trim() : string.Empty;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error occured while Querying Xpath{0}{1}", Environment.NewLine, ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// For getting the Release version from XML
        /// </summary>
        /// <param name="xmlFileName"></param>
        /// <returns></returns>
        public static string GetreleasedVersion(string xmlFileName)
        {
            try
            {
                XElement rootTag = XElement.Load(xmlFileName);
                XNamespace ns = Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET;

                // Only direct child "Version" elements of the root in the description namespace
                // are read. The first one wins.
                XElement readValue = (from versionNode in rootTag.Elements(ns + "Version")
                                      select versionNode).FirstOrDefault();

                return readValue != null ? readValue.Value.ToString().Trim() : string.Empty;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error occured while Querying Xpath{0}{1}", Environment.NewLine, ex.Message);
                return string.Empty;
            }

        }

        public static bool CleanRegistry()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                return CleanRegistrykey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries64)));
            }
            else
            {
                return CleanRegistrykey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)));
            }
        }

        private static bool CleanRegistrykey(string registrykeys)
        {
            // Keys are deleted in list order and the method stops at the first failure. Keys
            // already deleted stay deleted.
            foreach (string key in registrykeys.Split(';'))
            {
                // An empty entry, such as from a trailing ';' or an unset setting, makes the
                // method return false at that point. Earlier keys have already been removed by
                // then.
                if (!String.IsNullOrEmpty(key))
                {
                    Log.Detailed.LogInformation("Cleaning registry key :{0}", key);

                    // DeleteSubKeyTree is called with throwOnMissingSubKey false, so a key that is
                    // already absent still counts as success (0).
                    if (Utility.DeleteRegKeyLocalMachine(key) != 0)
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
        public static string GetAppRootPath()
        {
            // This gives the same folder as GetApplicationDirPath, reached through
            // Directory.GetParent.
            return Directory.GetParent(Path.GetFullPath(Application.ExecutablePath)).FullName;
        }

        /// <summary>
        /// Writes to RunOnce registry.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public static void WriteToHKCURunOnceRegistry(string name, string value)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value));

            // When the RunOnce key cannot be opened, the value is silently not written.
            RegistryKey runOnceKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\RunOnce", true);
            if (runOnceKey == null)
            {
                return;
            }

            // RunOnce entries run once at the next logon of this user and are then removed.
            runOnceKey.SetValue(name, value);
        }

        /// <summary>
        /// saves the workflow type  WorkflowType(0/1) in  HKCU CustomregisterKeys
        /// </summary>
        /// <param name="value"></param>
        public static void SaveWorkflowTypeInRegistry(int value)
        {
            string valueName = "Workflow";
            RegistryKey workflowRegKey;
            // CreateSubKey opens or creates the key under HKCU with write access, so the value is
            // written even on the first run.
            workflowRegKey = Registry.CurrentUser.CreateSubKey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer)));
            workflowRegKey.SetValue(valueName, value, RegistryValueKind.DWord);

            workflowRegKey.Close();
        }
        
        /// <summary>
        /// gets the workflow from the HKCU Custom register keys.
        /// </summary>
        /// <returns>workflow type (0/1)</returns>
        public static int GetWorkflowTypeFromRegistry()
        {
            string valueName = "Workflow";
            RegistryKey workflowRegKey;
            workflowRegKey = Registry.CurrentUser.OpenSubKey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer)), true);
            if (workflowRegKey == null)
            {
                return -1;
            }
            // The unboxing cast requires a REG_DWORD value. SaveWorkflowTypeInRegistry writes it
            // that way. -1 means the key or the workflow value is missing.
            int ret = (int)workflowRegKey.GetValue(valueName, -1);

            workflowRegKey.Close();

            return ret;

        }

        /// <summary>
        /// Deletes the workflow from the Registry.
        /// </summary>
        public static void DeleteWorkflowTypeFromRegistry()
        {
            string valueName = "Workflow";
            RegistryKey workflowRegKey;
            // This reads the same setting key as Save/Get,
            // ConfigKey_CustomRegistryEntries_Installer.
            workflowRegKey = Registry.CurrentUser.OpenSubKey(Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer)), true);
            if (workflowRegKey == null)
            {
                return;
            }

            // A missing "Workflow" value under that key is ignored.
            workflowRegKey.DeleteValue(valueName, false);
           

        }

        /// <summary>
        /// Deletes the local machine REG_KEY
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static int DeleteRegKeyLocalMachine(string key)
        {
            try
            {
                // A null or empty key would make DeleteSubKeyTree target the HKLM root. The guard
                // turns it into a -1 result instead.
                if (String.IsNullOrEmpty(key))
                {
                    Log.Detailed.LogInformation("Error while removing reg key as the key is null.");
                    return -1;
                }

                // Only ArgumentException and UnauthorizedAccessException are mapped to -1. Other
                // exceptions, such as SecurityException, propagate to the caller.
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }

            catch (ArgumentException argumentException)
            {
                Log.Detailed.LogInformation("Error while removing reg key as the key is invalid or deleted.{0}", argumentException.Message);
                return -1;
            }
            catch (UnauthorizedAccessException unauthorizedAccessException)
            {
                Log.Detailed.LogInformation("Error while removing reg key as user is unautorised to modify registry .{0}", unauthorizedAccessException.Message);
                return -1;
            }

            return 0;
        }

        /// <summary>
        /// Enables the win close button.
        /// </summary>
        /// <param name="frmHdl">The FRM HDL.</param>
        /// <param name="isEnable">if set to <c>true</c> [is enable].</param>
        public static void EnableWinCloseButton(IntPtr frmHdl, bool isEnable)
        {
            // enable or disable the close control box on the Sign In form
            NativeMethods.EnableMenuItem(NativeMethods.GetSystemMenu(frmHdl, isEnable), SC_CLOSE, MF_GRAYED);
        }

        /// <summary>
        /// Checks if any instance of Codesys or Automation Builder or Package Manager or silent Package Manager is running.
        /// </summary>
        /// <returns></returns>
        public static bool IsInstanceRunning()
        {
            try
            {
                List<string> appProcessNameList = GetConfigSection(Constants.ConfigKey_ApplicationProcessNames);

                foreach (string appProcessName in appProcessNameList)
                {
                    // Process names are given without the ".exe" extension. A match on any
                    // configured name counts, whatever the executable's path.
                    Process[] currentlyRunningProcesses = Process.GetProcessesByName(appProcessName);
                    if (currentlyRunningProcesses != null)
                    {
                        if (currentlyRunningProcesses.Any())
                        {
                            return true;
                        }
                    }
                }
                
                return false;
            }
            catch (Exception ex)
            {
                // A failed check is treated as "nothing running", so installation is not blocked
                // by the check itself.
                Log.Detailed.LogWarning("Some problem while checking for running instance. " + ex.Message);
                return false;
            }
        }

        public static bool CheckIfPackageManagerInstanceRunning()
        {
            List<Process> processList = new List<Process>();
            bool hasPackageMgrRunning = false;
            bool hasSilentPackageMgrRunning = false;

            try
            {
                Process[] currentlyRunningProcesses = Process.GetProcessesByName("PackageManager");
                string packageMgrExePath = InstallerUtilities.GetCodesysPackageManagerExePath();

                // current user specific Package Manager path
                processList = currentlyRunningProcesses.ToList().FindAll(processObj => (!string.IsNullOrEmpty(processObj.MainModule.FileName)) &&
                                                                                        processObj.MainModule.FileName.Equals(packageMgrExePath));
                if (processList.Count > 0)
                {
                    hasPackageMgrRunning = true;
                    foreach (Process process in processList)
                    {
                        Log.Detailed.LogInformation("Package Manager is running with PID {0}", process.Id.ToString());
                    }
                }

                currentlyRunningProcesses = Process.GetProcessesByName(Constants.ProcessName_DRAVEVIOSilentPackageManager);
                string silentPackageMgrExePath = InstallerUtilities.GetSilentPackageManagerExePath();

                // current user specific Silent Package Manager path
                processList = currentlyRunningProcesses.ToList().FindAll(processObj => (!string.IsNullOrEmpty(processObj.MainModule.FileName)) &&
                                                                                        processObj.MainModule.FileName.Equals(silentPackageMgrExePath));
                if (processList.Count > 0)
                {
                    hasSilentPackageMgrRunning = true;
                    foreach (Process process in processList)
                    {
                        Log.Detailed.LogInformation("Silent Package Manager is running with PID {0}", process.Id.ToString());
                    }
                }

                // True if either the Package Manager or the Silent Package Manager match was
                // found. Both PID lists are logged before the method returns.
                return (hasPackageMgrRunning || hasSilentPackageMgrRunning);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Copys the file with retry.
        /// </summary>
        /// <param name="fileSourcePath">The file source path.</param>
        /// <param name="fileDestinationPath">The file destination path.</param>
        public static void CopyFileWithRetry(string fileSourcePath, string fileDestinationPath, bool overwrite)
        {
            // With the second argument true, a copy that still fails after the configured retries
            // throws to the caller.
            RetryHelper.DoWithRetry(
             () => File.Copy(fileSourcePath, fileDestinationPath, overwrite), true);
        }

        /// <summary>
        /// Opens the file for read with retry.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public static FileStream OpenFileForReadWithRetry(string filePath)
        {
            FileStream stream = null;
            // The stream is assigned inside the retried lambda. After success it holds the last
            // opened stream, and the caller owns it and must dispose it.
            RetryHelper.DoWithRetry(
             () => stream = File.OpenRead(filePath), true);

            return stream;
        }

        /// <summary>
        /// Creates the file with retry.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <returns></returns>
        public static FileStream CreateFileWithRetry(string filePath)
        {
            FileStream stream = null;
            RetryHelper.DoWithRetry(
             () => stream = File.Create(filePath), true);

            return stream;
        }

        /// <summary>
        /// Creates the file with retry.
        /// </summary>
        /// <param name="fileinfo ">The file path.</param>
        /// <returns></returns>
        public static FileStream CreateFileWithRetry(FileInfo fileinfo)
        {
            FileStream stream = null;
            RetryHelper.DoWithRetry(
             () => stream = fileinfo.Create(), true);

            return stream;
        }

        /// <summary>
        /// Deletes the file with retry.
        /// </summary>
        /// <param name="filePathToDelete">The file path to delete.</param>
        /// <param name="throwExceptionOnFailure">if set to <c>true</c> [throw exception on failure].</param>
        public static void DeleteFileWithRetry(string filePathToDelete, bool throwExceptionOnFailure)
        {
            RetryHelper.DoWithRetry(
                () => { File.SetAttributes(filePathToDelete, FileAttributes.Normal); File.Delete(filePathToDelete); }, throwExceptionOnFailure);
        }

        /// <summary>
        /// Deletes the file with retry.
        /// </summary>
        /// <param name="fileInfo">The file path to delete.</param>
        /// <param name="throwExceptionOnFailure">if set to <c>true</c> [throw exception on failure].</param>
        public static void DeleteFileWithRetry(FileInfo fileInfo, bool throwExceptionOnFailure)
        {
            RetryHelper.DoWithRetry(
                () => { fileInfo.Attributes = FileAttributes.Normal; fileInfo.Refresh(); fileInfo.Delete(); }, throwExceptionOnFailure);
        }

        /// <summary>
        /// Deletes the directory and files with retry.
        /// </summary>
        /// <param name="directory">The directory.</param>
        /// <param name="throwExceptionOnFailure">if set to <c>true</c> [throw exception on failure].</param>
        /// <returns></returns>
        public static bool DeleteDirectoryAndFilesWithRetry(DirectoryInfo directory, bool throwExceptionOnFailure)
        {
            bool ret = true;
            try
            {
                // Subdirectories are processed first, depth-first, using the same throw setting.
                // Their results are not checked, so a nested failure does not change this call's
                // return value.
                foreach (DirectoryInfo newDirectory in directory.GetDirectories())
                {
                    Utility.DeleteDirectoryAndFilesWithRetry(newDirectory, throwExceptionOnFailure);
                }

                // The search is recursive, so files left behind by the nested calls are listed
                // again. The Exists check below skips those that are gone.
                var files = directory.GetFiles("*.*", SearchOption.AllDirectories);
                if (files.Count() > 0)
                {
                    foreach (FileInfo file in files)
                    {
                        if (file.Exists)
                        {
                            DeleteFileWithRetry(file, throwExceptionOnFailure);
                        }
                    }
                    RetryHelper.DoWithRetry(() => directory.Delete(), throwExceptionOnFailure);
                }
                else
                {
                    RetryHelper.DoWithRetry(() => directory.Delete(), throwExceptionOnFailure);
                }
            }
            catch (Exception)
            {
                // Any exception, including one that DeleteFileWithRetry throws when
                // throwExceptionOnFailure is true, turns into a false result here.
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Creates the directory with retry.
        /// </summary>
        /// <param name="directoryPath">The directory path.</param>
        public static DirectoryInfo CreateDirectoryWithRetry(string directoryPath)
        {
            DirectoryInfo directoryInfo = null;
            RetryHelper.DoWithRetry(
                () => directoryInfo = Directory.CreateDirectory(directoryPath), true);

            return directoryInfo;
        }

        /// <summary>
        /// Opens the package with retry.
        /// </summary>
        /// <param name="packagefilePath">The packagefile path.</param>
        /// <param name="fileMode">The file mode.</param>
        /// <param name="fileAccess">The file access.</param>
        /// <param name="fileShare">The file share.</param>
        public static Package OpenPackageWithRetry(string packagefilePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            Package abPackage = null;

            // The package is assigned inside the retried lambda. The caller owns the Package and
            // must close it.
            RetryHelper.DoWithRetry(
                    () => abPackage = Package.Open(packagefilePath, fileMode, fileAccess, fileShare), true);
            return abPackage;
        }

        /// <summary>
        /// Opens the new file stream with retry.
        /// </summary>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="fileMode">The file mode.</param>
        /// <param name="fileAccess">The file access.</param>
        /// <param name="fileShare">The file share.</param>
        /// <returns></returns>
        public static FileStream OpenNewFileStreamWithRetry(string localFilePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            FileStream fileStream = null;

            // The caller owns the returned stream. If all retries fail, the exception propagates
            // because the second argument is true.
            RetryHelper.DoWithRetry(
                    () => fileStream = new FileStream(localFilePath, fileMode, fileAccess, fileShare), true);
            return fileStream;
        }

        /// <summary>
        /// Gets the delay between failed file operations from the config file.
        /// </summary>
        /// <returns></returns>
        public static int GetDelayBetweenFailedFileOperations()
        {
            int delay;
            // A missing or non-numeric setting falls back to 3000 ms. The value is read from the
            // exe configuration on every call.
            if (!int.TryParse(GetValueFromAppSettings(Constants.ConfigKey_DelayBetweenFailedFileOperations), out delay))
            {
                delay = 3 * 1000;//default delay
            }
            return delay;
        }

        /// <summary>
        /// Gets the allowed no of retires for failed file operations.
        /// </summary>
        /// <returns></returns>
        public static int GetAllowedNoOfRetiresForFailedFileOperations()
        {
            int noOfRetries;
            // A missing or non-numeric setting falls back to 3 retries.
            if (!int.TryParse(GetValueFromAppSettings(Constants.ConfigKey_NoOfAllowedRetryForFileOperations), out noOfRetries))
            {
                noOfRetries = 3;
            }
            return noOfRetries;
        }

        /// <summary>
        /// Checks if the gateway is running.
        /// </summary>
        /// <returns>--true  if gateway is running.</returns>
        ///          --false if gateway is running.
        public static bool CheckIfGatewayInstanceRunning()
        {

            Process[] currentlyRunningProcesses = Process.GetProcessesByName("Gateway");

            // current user specific Package Manager path
            try
            {
                string gatewayExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "Gateway.exe");

                // The path comparison ignores case, unlike the Package Manager check. A
                // Gateway.exe outside the system folder does not count.
                List<Process> processList = currentlyRunningProcesses.ToList().FindAll(processObj => (!string.IsNullOrEmpty(processObj.MainModule.FileName)) &&
                                                                             processObj.MainModule.FileName.Equals(gatewayExePath, StringComparison.CurrentCultureIgnoreCase));
                return processList.Count > 0;
            }
            catch{ return false; }
        }

        /// <summary>
        /// Checks if the OPCConfig is running.
        /// </summary>
        /// <returns>--true  if OPCConfig is running.</returns>
        ///          --false if OPCConfig is running.
        public static bool CheckIfOPCConfigInstanceRunning()
        {

            Process[] currentlyRunningProcesses = Process.GetProcessesByName("OPCConfig");

            // current user specific Package Manager path
            try
            {
                // The expected OPCConfig.exe location is a fixed path under the 32-bit Program
                // Files folder.
                string opcExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"3S Software\CoDeSysOPC\OPCConfig.exe");

                List<Process> processList = currentlyRunningProcesses.ToList().FindAll(processObj => (!string.IsNullOrEmpty(processObj.MainModule.FileName)) &&
                                                                             processObj.MainModule.FileName.Equals(opcExePath, StringComparison.CurrentCultureIgnoreCase));
                return processList.Count > 0;
            }
            catch { return false; }

        }

        /// <summary>
        /// Checks if Codesys instance is running.
        /// </summary>
        /// <returns></returns>
        public static bool CheckIfCodeSysInstanceRunning()
        {
            Process[] currentlyRunningProcesses = Process.GetProcessesByName("Codesys");
            try
            {
                // The expected Codesys.exe location is a fixed path under the 32-bit Program Files
                // folder. A process with the same name elsewhere is ignored.
                string codesysExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"3S Software\CoDeSys V2.3\Codesys.exe");
                List<Process> processList = currentlyRunningProcesses.ToList().FindAll(processObj => (!string.IsNullOrEmpty(processObj.MainModule.FileName)) &&
                                                                             processObj.MainModule.FileName.Equals(codesysExePath, StringComparison.CurrentCultureIgnoreCase));
                return processList.Count > 0;
            }
            catch{ return false; }
        }

        /// <summary>
        /// Shows Abort Retry Ignore dialog if Codesys or Automation Builder or Package Manager or Silent Package Manager is running
        /// </summary>
        /// <param name="msg">msg to be passed</param>
        /// <returns>bool based on AbortRetryIgnore result</returns>
        public static bool ShowMsgIfInstanceIsRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            bool isInstanceRunning = IsInstanceRunning();
            if (isInstanceRunning)
            {
                DialogResult result = AskAbortRetryIgnoreConfirmation(msg);

                switch (result)
                {
                        // Call this method again. 
                    case DialogResult.Retry:
                        // Retry re-runs the whole check, which may show the dialog again. The
                        // nested call's outcome becomes this call's outcome, so recursion depth
                        // grows with every Retry the user presses.
                        return (isUserAbortedCurrentInstallation = ShowMsgIfInstanceIsRunning(msg, out isUserAbortedCurrentInstallation));

                        // Say that we want to ignore this error. 
                    case DialogResult.Ignore:
                        // Ignore lets installation continue while the program is still running.
                        return (isUserAbortedCurrentInstallation = false);

                        // ABORT
                    case DialogResult.Abort:
                        return (isUserAbortedCurrentInstallation = true);
                }
            }

            // Any other dialog result, such as closing the box, and the case where nothing is
            // running, both report "not aborted".
            return (isUserAbortedCurrentInstallation = false);
        }

        /// <summary>
        /// shows the dialog message if Package mgr instance is running
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isUserAbortedCurrentInstallation"></param>
        /// <returns></returns>
        public static bool ShowMsgIfPackageMgrInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation, bool includeSilentPackageManager = false)
        {
            bool packageMgrRunning = CheckIfPackageManagerInstanceRunning();
            if (packageMgrRunning)
            {
                DialogResult result = AskAbortRetryIgnoreConfirmation(msg);

                switch (result)
                {
                        // Call this method again. 
                    case DialogResult.Retry:
                        // The recursive call does not pass includeSilentPackageManager. That flag
                        // is not read anywhere in this method;
                        // CheckIfPackageManagerInstanceRunning always checks both executables.
                        return (isUserAbortedCurrentInstallation = ShowMsgIfPackageMgrInstanceRunning(msg, out isUserAbortedCurrentInstallation));

                        // Say that we want to ignore this error. 
                    case DialogResult.Ignore:
                        return (isUserAbortedCurrentInstallation = false);

                        // ABORT
                    case DialogResult.Abort:
                        return (isUserAbortedCurrentInstallation = true);
                }
            }
            return (isUserAbortedCurrentInstallation = false);
        }

        /// <summary>
        /// shows the dilaog message if codesys instance is running
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isUserAbortedCurrentInstallation"></param>
        /// <returns></returns>
        public static bool ShowMsgIfCodeSysInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            if (Utility.CheckIfCodeSysInstanceRunning())
            {
                DialogResult result = Utility.AskAbortRetryIgnoreConfirmation(msg);

                switch (result)
                {
                        // Call this method again. 
                    case DialogResult.Retry:
                        return (isUserAbortedCurrentInstallation = Utility.ShowMsgIfCodeSysInstanceRunning(msg, out isUserAbortedCurrentInstallation));

                        // Say that we want to ignore this error. 
                    case DialogResult.Ignore:
                        return (isUserAbortedCurrentInstallation = false);

                        // ABORT
                    case DialogResult.Abort:
                        return (isUserAbortedCurrentInstallation = true);
                }
            }
            return (isUserAbortedCurrentInstallation = false);
        }

        /// <summary>
        /// shows the dilaog message if gateway instance is running
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isUserAbortedCurrentInstallation"></param>
        /// <returns></returns>
        public static bool ShowMsgIfGatewayInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            if (Utility.CheckIfGatewayInstanceRunning())
            {
                DialogResult result = Utility.AskAbortRetryIgnoreConfirmation(msg);

                switch (result)
                {
                        // Call this method again. 
                    case DialogResult.Retry:
                        return (isUserAbortedCurrentInstallation = Utility.ShowMsgIfGatewayInstanceRunning(msg, out isUserAbortedCurrentInstallation));

                        // Say that we want to ignore this error. 
                    case DialogResult.Ignore:
                        return (isUserAbortedCurrentInstallation = false);

                        // ABORT
                    case DialogResult.Abort:
                        return (isUserAbortedCurrentInstallation = true);

                }
            }

            return (isUserAbortedCurrentInstallation = false);
        }

        /// <summary>
        /// Shows the user confirmation message.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="isYesResult">if set to <c>true</c> [is yes result].</param>
        /// <returns></returns>
        public static bool ShowUserConfirmationMessage(string msg, out bool isYesResult)
        {
            // Both answers return true; only isYesResult reports the choice.
            var result = MessageBox.Show(msg, GetAppProductName(),
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Warning);

            if (result == DialogResult.Yes)
            {
                isYesResult = true;
                return true;
            }

            isYesResult = false;
            return true;
        }

        /// <summary>
        /// Asks the yes no confirmation.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="isYesResult">if set to <c>true</c> [is yes result].</param>
        /// <returns></returns>
        public static bool AskYesNoConfirmation(string msg, out bool isYesResult)
        {
            var result = MessageBox.Show(msg, GetAppProductName(),
                                         MessageBoxButtons.YesNo,
                                         MessageBoxIcon.Question);

            if (result == DialogResult.Yes)
            {
                isYesResult = true;
                return true;
            }

            isYesResult = false;
            return true;
        }

        /// <summary>
        /// Asks the yes no cancel confirmation.
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <param name="isYesResult">if set to <c>true</c> [is yes result].</param>
        /// <param name="isCancelled">if set to <c>true</c> [is cancelled].</param>
        /// <returns></returns>
        public static void AskYesNoCancelConfirmation(string msg, out bool isYesResult, out bool isCancelled)
        {
            isCancelled = false;
            DialogResult result = MessageBox.Show(msg, GetAppProductName(),
                                                  MessageBoxButtons.YesNoCancel,
                                                  MessageBoxIcon.Question);
            // Closing the dialog with the title-bar button returns Cancel, so it sets isCancelled.
            if (result == DialogResult.Yes)
            {
                isYesResult = true;
                return;
            }

            if (result == DialogResult.Cancel)
            {
                isYesResult = false;
                isCancelled = true;
                return;
            }

            isYesResult = false;
        }

        /// <summary>
        /// shows the dialog if opcconfig instance is running
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="isUserAbortedCurrentInstallation"></param>
        /// <returns></returns>
        public static bool ShowMsgIfOPCConfigInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            if (Utility.CheckIfOPCConfigInstanceRunning())
            {
                DialogResult result = Utility.AskAbortRetryIgnoreConfirmation(msg);

                switch (result)
                {
                        // Call this method again. 
                    case DialogResult.Retry:
                        return (isUserAbortedCurrentInstallation = Utility.ShowMsgIfOPCConfigInstanceRunning(msg, out isUserAbortedCurrentInstallation));

                        // Say that we want to ignore this error. 
                    case DialogResult.Ignore:
                        return (isUserAbortedCurrentInstallation = false);

                        // ABORT
                    case DialogResult.Abort:
                        return (isUserAbortedCurrentInstallation = true);

                }
            }

            return (isUserAbortedCurrentInstallation = false);
        }

        /// <summary>
        /// Update the License Accepted reg key
        /// </summary>
        /// <param name="isSetUpInstalled"></param>
        public static void UpdateLicenseAcceptRegKey(bool isSetUpInstalled)
        {
            try
            {
                // The stored value is compared with "1" or "0" as a string. It is written only
                // when it differs, and acceptance is logged only on a change to "1".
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
        /// Checks if component is CBP.
        /// </summary>
        /// <param name="compId">The comp id.</param>
        /// <param name="setUpProductKey">The set up product key.</param>
        /// <returns></returns>
        public static bool CheckIfComponentIsCBP(Guid compId, string setUpProductKey)
        {
            Log.Detailed.Require(true);
            // The GUID is compared in upper case without braces, matching the "D" format that
            // Guid.ToString returns.
            return compId.ToString().ToUpper().Equals("9C0BB46F-B721-4FF2-A751-C77FC85501E5") &&
                   InstallerUtilities.ProductKey.Equals(setUpProductKey);
        }

        /// <summary>
        /// Brings running application to front.
        /// </summary>
        /// <param name="exeProcess">The exe process.</param>
        public static void BringRunningAppToFront(Process exeProcess)
        {
            Log.Detailed.Require(exeProcess != null);
            // MainWindowHandle is zero when the process has no visible main window, and the native
            // calls then have no window to act on.
            IntPtr hWnd = exeProcess.MainWindowHandle;

            // A minimized window is restored first, because SetForegroundWindow alone does not
            // un-minimize it.
            if (NativeMethods.IsIconic(hWnd))
            {
                // Restore it from minimized state
                NativeMethods.ShowWindow(hWnd, NativeMethods.SW_RESTORE);
            }

            NativeMethods.SetForegroundWindow(hWnd);
        }

        /// <summary>
        /// Gets the previously installed version of AB from registry key.
        /// </summary>
        /// <returns></returns>
        private static string GetABInstalledVersion()
        {
            string strABProdVer = RegistryUtility.GetValueFromLocalMachine("ProductVersion");
            string strABInstalledBuild = RegistryUtility.GetValueFromLocalMachine("Build");

            Version abProdVer = null;
            int abInstalledBuild = 0;

            Version.TryParse(strABProdVer, out abProdVer);
            int.TryParse(strABInstalledBuild, out abInstalledBuild);

            if (abProdVer != null)
            {
                var ver = new Version(abProdVer.Major, abProdVer.Minor, abProdVer.Build, abInstalledBuild);
                if (ver == null)
                {
                    return string.Empty;
                }
                return ver.ToString();
            }
            // When ProductVersion cannot be parsed, the raw registry string, possibly null, is
            // returned unchanged.
            return strABProdVer;
        }

        /// <summary>
        /// Returns the free disk space available on drive C:\
        /// </summary>
        /// <returns></returns>
        public static long AvailableCdriveSpaceToUser()
        {
            // Always drive C, whatever drive the application or target folder is on.
            DriveInfo cDrive = new DriveInfo("c");
            return cDrive.AvailableFreeSpace;
        }
        
        /// <summary>
        /// Returns the amount of disk space avaialble in largest size possible
        /// </summary>
        /// <returns></returns>
        public static String FormatByteSize(double bytes)
        {
            try
            {
                string[] sizes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };
                int place = 0;
                // At least one division always happens, so the result is never labelled "bytes".
                // For example, 1536 gives 1.5 KB, and 5,368,709,120 divides three times to give
                // 5.0 GB.
                do
                {
                    bytes = bytes / 1024;
                    place++;
                } while (bytes > 1024);

                // The loop stops once the value is 1024 or less in the current unit. "{0:0.0}"
                // keeps one decimal place, rounded by the current culture's formatting.
                return string.Format("{0:0.0} {1}", bytes, sizes[place]);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }
            // Reached only when formatting throws. The value has already been divided at least
            // once at that point.
            return bytes.ToString() + " bytes.";
        }

        public static void CopyDirectoryWithRetry(string sourceDirectoryName, string destinationDirectoryName, bool overwrite)
        {
            RetryHelper.DoWithRetry(
            () => Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(sourceDirectoryName, destinationDirectoryName, overwrite), true);  
        }

        /// <summary>
        /// Rounds the value off.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="noOfDecimalValuesToReturn">The no of decimal values to return.</param>
        /// <returns></returns>
        private static double RoundOfValue(double value, int noOfDecimalValuesToReturn)
        {
            // AwayFromZero rounds 2.5 to 3 and -2.5 to -3, rather than rounding to even.
            return Math.Round(value, noOfDecimalValuesToReturn, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Disposes the named event used to detect a running instance of the application.
        /// </summary>
        public static void DisposeEventWaitHandle()
        {
            // The field is reset to null after disposal. This keeps the null checks in the
            // instance-detection methods meaningful if they run again.
            if (appInstanceCheckEvent != null)
            {
                appInstanceCheckEvent.Dispose();
                appInstanceCheckEvent = null;
            }
        }

        /// <summary>
        /// Read value from manifest XML data and return the release XML downlaod location to be used for checking the updates
        /// </summary>
        /// <param name="filePath">Manifest XML file</param>
        /// <returns>version of the release</returns>
        public static string GetReleaseXMLDownloadLink(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty; 
            }
            try
            {
                XElement manifestFile = XElement.Load(filePath);
                // Only the first "ReleaseInfoFile" child in the description namespace is read. An
                // empty or missing element gives an empty string.
                XElement version = (from releaseInfoNode in manifestFile.Elements(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "ReleaseInfoFile")
                                    select releaseInfoNode).FirstOrDefault();

                return version != null && !string.IsNullOrEmpty(version.Value) ? version.Value.ToString().Trim() : string.Empty;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogWarning("Error in loading/ parsing file : " + filePath, ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// To get the option set description .xml files in which additional option file contains dependency on them
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetOptionSetDescFilesForAdditionalOptionDesc(string packageDirectory)
        {
            try
            {
                //1. In TPK all the .xml files are stored at root so no need of recursive search
                //2. In .ac package path is passed so need of recursive search
                return !IsDirectoryExists(packageDirectory) ? null
                                                            : Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception exception)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, exception.Message);
                // The exception is logged twice, once as information and once through
                // HandleException, before null is returned.
                Log.Detailed.HandleException(exception);
                return null;
            }
        }


        #endregion
    }
}
