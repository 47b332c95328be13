namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    #region Using Namespaces
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Configuration;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.IO.Packaging;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Management;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using System.Xml.XPath;
    using System.Xml.Xsl;
    using MAPIEx;
    using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
    using DRAVEVIO.SolbeBex.Installer.ProductResources;
    using DRAVEVIO.SolbeBex.Installer.Logging;
    using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;
    using DRAVEVIO.TELRINIA.GAC.Utilities.Retry;
    #endregion

    /// <summary>
    /// This class defines a set of helper functions for Drive Application Installer Project
    /// </summary>
    public static class Utility
    {
        #region Private Read Only Fields
        /// <summary>
        /// Close Button is Grayed
        /// </summary>
        private const Int32 SC_CLOSE = 0xF060;

        /// <summary>
        /// Menu Item Grayed
        /// </summary>
        private const Int32 MF_GRAYED = 0x00000001;

        /// <summary>
        /// Handles to determine if an instance of the app is already running
        /// </summary>
        private static EventWaitHandle appInstanceCheckEvent;

        /// <summary>
        /// This constant holds the number of allowed log backup files to be placed in the App's installer log folder
        /// </summary>
        private const int NumOfLogBackUpFilesAllowed = 10;
        #endregion

        #region Publication Constants

        /// <summary>
        /// Application Product Name.
        /// </summary>
        public static String ApplicationProductName;

        /// <summary>
        /// static variable to hold the log directory path
        /// </summary>
        private static string logDirectory;
        #endregion

        #region Publicly Accessible API's
        /// <summary>
        /// Gets the documentation path.
        /// </summary>
        /// <returns>Path</returns>
        public static String GetDocPath()
        {
            return GetCombinedPath(GetApplicationDirPath(), "_doc");
        }

        /// <summary>
        /// This API retrieves the App log directory  (%TEMP%/DRAVEVIO/Drives/DriveApplicationInstaller/Logs).
        /// If the directory does not exists , it creates the directory.
        /// App log directory is the TEMP folder.
        /// </summary>
        /// <returns>App log directory</returns>
        public static string GetAppLogDirectory()
        {
            // The directory is looked up once and cached in the static field for later calls.
            if (string.IsNullOrEmpty(Utility.logDirectory))
            {
                Utility.logDirectory = LogFileManager.GetLogDirectory();
            }

            Log.Detailed.LogInformation("Documents Path Check-" + Utility.logDirectory);

            return Utility.logDirectory;
        }

        /// <summary>
        /// This method accepts a file path that contains environment variable  and expands the environment variable
        /// and returns complete path
        /// If path doesnt contains environment variable  , this will returns normal path
        /// </summary>
        /// <param name="filePath">path with environment variable</param>
        /// <returns>
        /// Expanded path
        /// </returns>
        public static string GetExpandedEnvVarPath(string filePath)
        {
            // A null or empty input returns an empty string; only paths containing '%' are
            // expanded, and the result is always made absolute against the current directory.
            string expandedEnvVarPath = string.IsNullOrEmpty(filePath) ? string.Empty : filePath.Contains("%") ? System.Environment.ExpandEnvironmentVariables(filePath) : filePath;
           
            return string.IsNullOrEmpty(expandedEnvVarPath) ? string.Empty : Path.GetFullPath(expandedEnvVarPath);
        }

        /// <summary>
        /// This method returns if windows xp is the operating system
        /// </summary>
        /// <returns>
        /// returns true if running in Xp else false;
        /// </returns>
        public static bool checkIfWindowsXp()
        {
            Version systemVersion = Environment.OSVersion.Version;
            // Major version 5 with minor 0 to 2 covers the 5.x family, so any 5.x system reports
            // true here.
            if ((systemVersion.Major == 5) && (systemVersion.Minor <= 2))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This function deletes the existing file and creates a new file with given contents
        /// </summary>        
        /// <param name="fullFilePathName">The path of the file to be created</param>
        /// <param name="contents">The contents to be written</param>        
        public static void CreateFileAndWriteContents(string fullFilePathName, string contents)
        {
            try
            {
                // The old file is removed first; the delete throws on failure, and the catch below
                // then skips writing.
                if (File.Exists(fullFilePathName))
                {
                    // Delete the existing file
                    Utility.DeleteFileWithRetry(fullFilePathName, true);
                }

                Log.Detailed.LogInformation("Creating file :{0}", fullFilePathName);

                // Create the file                                 
                DirectoryInfo drInfo = new DirectoryInfo(Path.GetDirectoryName(fullFilePathName));
                // Missing parent folders are created so the stream open below does not fail on a
                // fresh path.
                if (!drInfo.Exists)
                {
                    drInfo.Create();
                }

                // Creating the file with corresponding data
                using (FileStream fileStream = Utility.OpenNewFileStreamWithRetry(Path.Combine(fullFilePathName), FileMode.Create, FileAccess.ReadWrite, FileShare.Read))
                {
                    using (StreamWriter streamWriter = new StreamWriter(fileStream))
                    {
                        streamWriter.Write(contents);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure is only logged, so callers cannot tell whether the file was
                // written.
                Log.Detailed.LogInformation("There was an error while creating temparary registry file and ended with error :{0}", ex.Message);
            }
        }

        /// <summary>
        /// Open outlook client and attach files.
        /// </summary>
        /// <param name="emailId">Recipient EmailID</param>
        /// <param name="fileAttachment">File to be attatched</param>
        /// <returns>mailsent status</returns>
        public static MailStatusEnum.MailStatusMessage OpenMailClientandAttachFiles(string emailId, string fileAttachment)
        {
            MailStatusEnum.MailStatusMessage mailSentStatus = MailStatusEnum.MailStatusMessage.None;
            try
            {
                // Each stage sets its own status so the caller can tell where the send stopped;
                // None is returned only if nothing ran.
                if (NetMAPI.Init())
                {
                    Cursor.Current = Cursors.WaitCursor;
                    NetMAPI mapi = new NetMAPI();
                    if (mapi.Login())
                    {
                        if (mapi.OpenMessageStore() && mapi.OpenOutbox())
                        {
                            MAPIMessage msg = new MAPIMessage();
                            if (msg.Create(mapi))
                            {
                                msg.SetSubject(String.Format("{0} Installation Failure Report", InstallerProductResources.ToolName));
                                string stringBodyEmail = GetValueFromAppSettings(Constants.ConfigKey_BodyEmail);
                                msg.SetBody(stringBodyEmail);
                                msg.AddRecipient(emailId);
                                msg.AddAttachment(fileAttachment);
                                if (msg.Send())
                                {
                                    // The wait cursor is reset only on a successful send; other
                                    // outcomes leave it as set above.
                                    Cursor.Current = Cursors.Default;
                                    mailSentStatus = MailStatusEnum.MailStatusMessage.Success;
                                }
                                else
                                {
                                    mailSentStatus = MailStatusEnum.MailStatusMessage.Failed;
                                }

                                msg.Dispose();
                            }
                            else
                            {
                                mailSentStatus = MailStatusEnum.MailStatusMessage.MessageCreateFailed;
                            }
                        }
                        else
                        {
                            mailSentStatus = MailStatusEnum.MailStatusMessage.MailBoxOpenFailed;
                        }

                        // Logout runs after both success and failure of the message store step
                        // once login succeeded.
                        mapi.Logout();
                    }
                    else
                    {
                        mailSentStatus = MailStatusEnum.MailStatusMessage.LoginFailed;
                    }
                }
                else
                {
                    mailSentStatus = MailStatusEnum.MailStatusMessage.InitializationFailed;
                }
            }
            catch (Exception exp)
            {
                // Any exception from the mail stack maps to Failed, the same value as a rejected
                // send.
                mailSentStatus = MailStatusEnum.MailStatusMessage.Failed;
                Log.Detailed.LogInformation("There was an error while sending mail", exp.Message);
            }

            return mailSentStatus;
        }

        /// <summary>
        /// Determines whether Outlook is installed.
        /// </summary>
        /// <returns>True if installed and false otherwise</returns>
        public static bool IsOutlookAvailable()
        {
            try
            {
                // A null type means no COM class is registered under that ProgID.
                if (System.Type.GetTypeFromProgID("Outlook.Application") == null)
                {
                    Log.Detailed.LogInformation("Outlook is not installed.");
                    return false;
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.LogInformation("There was an error while checking outlook availability:", exp.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// This method reads appsettings section of the application's configuration file for the key required and returns
        /// its value
        /// </summary>
        /// <param name="appSettingKey">Key that is required</param>
        /// <returns>Value for the corresponding key</returns>
        public static string GetValueFromAppSettings(string appSettingKey)
        {            
            Log.Detailed.Require(!string.IsNullOrEmpty(appSettingKey));

            string appSettingValue = string.Empty;

            NameValueCollection appSettings = ConfigurationManager.AppSettings;

            // With no app settings at all the value stays empty, unlike the missing-key case
            // above.
            if (appSettings.Count == 0)
            {
                Log.Detailed.LogInformation("AppSettings is empty.");
            }
            else
            {
                // A missing key yields the literal text "App setting key not found" rather than
                // null, so callers splitting or parsing the value see that text.
                appSettingValue = appSettings[appSettingKey] ?? "App setting key not found";
            }
          
            Log.Detailed.LogInformation(string.Format("App Setting Value is {0}", appSettingValue));

            return appSettingValue;
        }

        /// <summary>
        /// Gets the configuration section.
        /// </summary>
        /// <param name="sectionName">configuration section name</param>
        /// <returns>
        /// returns configuration section
        /// </returns>
        public static List<string> GetConfigSection(string sectionName)
        {
            List<string> sectionValues = new List<string>();
            NameValueCollection section = ConfigurationManager.GetSection(sectionName) as NameValueCollection;
            if (section != null)
            {
                // Enumerating a NameValueCollection yields its keys, so each key is looked up to
                // collect the values in key order.
                foreach (var item in section)
                {
                    sectionValues.Add(section[item.ToString()]);
                }
            }

            return sectionValues;
        }

        /// <summary>
        /// It returns the path of the OptionDescription directory if it exists otherwise It checks for the Options directory
        /// </summary>
        /// <returns></returns>
        public static string GetOptionDescriptionDirectory()
        {
            string localOptionDescriptionPath = Path.Combine(Application.StartupPath, "OptionDescriptions");
            if (!Directory.Exists(localOptionDescriptionPath))
            {
               // Falls back to "Options" without checking that it exists, so the returned path may
               // not exist either.
               localOptionDescriptionPath =System.IO.Path.Combine(Application.StartupPath, "Options");
            }
            return localOptionDescriptionPath;
        }

        /// <summary>
        /// It returns the product name from mni file
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationName()
        {
            // Underscores in the executable name become spaces, so "Drive_Tool.exe" gives "Drive
            // Tool".
            return GetFileNameWithoutExtension(GetApplicationFullPath()).Replace('_', ' ');
        }

        /// <summary>
        /// Gets the application product name.
        /// </summary>
        /// <returns></returns>
        public static string GetAppProductName()
        {
            return InstallerProductResources.ProductName;
        }

        /// <summary>
        /// Gets the application product version.
        /// </summary>
        /// <param name="getOnlyMajorMinor">if set to <c>true</c> [get only major minor].</param>
        /// <returns>Application Product Version</returns>
        public static string GetAppProductVersion(bool getOnlyMajorMinor = false)
        {
            string productVersion = Application.ProductVersion;

            if (getOnlyMajorMinor)
            {
                Version version = new Version(productVersion);
                productVersion = string.Format("{0}.{1}", version.Major, version.Minor);
            }

            return productVersion;
        }

        /// <summary>
        /// Gets the application product version: Major.0 (Assuming that the custom version number to be used by 
        /// installer will have Major.Minor.Build.Revision format. We need to extract Major version from given   format)
        /// </summary>
        public static string GetAppProductMajorVersion()
        {
            return string.Format("{0}.0", Assembly.GetExecutingAssembly().GetName().Version.Major.ToString());
        }

        /// <summary>
        /// This method replaces {0} with the solution's major version as per requirements of Drive Product Installer project.

        /// Note: Assuming that the custom version number to be used by Drive Product Installer tools will have 
        /// Major.Minor.Build.Revision format. We need to extract Major version from given format
        /// eg: 25.0, x:\Something{0}\Small.exe, will be translated into x:\Something25.0\Small.exe
        /// </summary>
        /// <param name="filePath">path without major version number</param>
        /// <returns>path with major version</returns>
        public static string GetFilePathWithMajorVersion(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                // The path is used as a format string, so any literal brace in it must be doubled
                // or the call throws.
                return string.Format(filePath, GetAppProductMajorVersion());
            }

            return filePath;
        }

        /// <summary>
        /// This method returns a boolean value associated with whether a Registry key is present in the LocalMachine or not.
        /// </summary>
        /// <param name="key">Registry Key</param>
        /// <returns>True or false</returns>
        public static bool isExistsRegKey(string key)
        {
            try
            {
                // A null result means the key is absent; the returned key handle is not closed
                // here.
                if (Registry.LocalMachine.OpenSubKey(key) != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (ArgumentException argException)
            {
                Log.Detailed.LogInformation("Specified registry entry does not exists");
                return false;
            }
            catch (UnauthorizedAccessException unauthException)
            {
                Log.Detailed.LogInformation("Specified registry entry does not exists");
                return false;
            }
        }

        /// <summary>
        /// Gets the application build number.
        /// </summary>
        /// <returns>App Build Number</returns>
        public static String GetAppBuildNumber()
        {
            return Assembly.GetEntryAssembly().GetName().Version.Build.ToString(CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Gets the application main form.
        /// </summary>
        /// <returns>Main Form</returns>
        public static Form GetApplicationMainForm()
        {
            // The first open form is taken as the main form; with no open forms the result is
            // null.
            if (Application.OpenForms.Count == 0)
            {
                return null;
            }

            return Application.OpenForms[0];
        }

        /// <summary>
        /// Start writing the product, OS and environment informations to the Log file for IM tool
        /// </summary>
        public static void StartWritingToLogFileIM()
        {
            StringBuilder sbLogInfo = new StringBuilder();
            // A failure part way through keeps what was gathered so far and still logs it between
            // the star lines below.
            try
            {
                sbLogInfo.Append(Environment.NewLine);
                sbLogInfo.Append(new String('*', 100));
                sbLogInfo.Append(Environment.NewLine);
                #region Write product Details            
                // product name
                sbLogInfo.Append("Product Name: " + GetAppProductName());
                sbLogInfo.Append(Environment.NewLine);

                //product version
                string TELRINIAProdGUID = Utility.GetValueFromAppSettings(Constants.ConfigKey_ImProductKey);
                // The product code for the version lookup comes from app settings, so a wrong key
                // gives a wrong or empty version.
                sbLogInfo.Append("Product Version: " + InstallerUtilities.GetInstalledProductVersion(TELRINIAProdGUID));
                sbLogInfo.Append(Environment.NewLine);

                // TELRINIAInstaller version
                sbLogInfo.Append(string.Format("{0} Version: ", InstallerProductResources.ToolName) + InstallerUtilities.GetInstalledProductVersion(InstallerUtilities.ABPLATFORMPRODUCTKEY));
                sbLogInfo.Append(Environment.NewLine);

                // Date of the Installation
                sbLogInfo.Append("Date of Event: " + DateTime.Now.ToString());
                sbLogInfo.Append(Environment.NewLine);
                #endregion
                #region Write OS Details
                // OS name / edition
                string OsName = OperatingSystemUtility.GetOperatingSystemName();
                string Edition = OperatingSystemUtility.Edition;
                sbLogInfo.Append("Windows Edition : " + OsName + " " + Edition);
                sbLogInfo.Append(Environment.NewLine);

                // OS version
                var osVersion = Environment.OSVersion.ToString();
                sbLogInfo.Append("OS version: " + osVersion);
                sbLogInfo.Append(Environment.NewLine);

                // OS Type
                var systemType = (Environment.Is64BitOperatingSystem == true) ? "64-bit Operating System" : "32-bit Operating System";
                sbLogInfo.Append("System Type: " + systemType);
                sbLogInfo.Append(Environment.NewLine);

                #endregion
                #region Write Environment variables

                // .NET version installed
                var netVersion = System.Environment.Version.ToString();
                sbLogInfo.Append(".NET version: " + netVersion);
                sbLogInfo.Append(Environment.NewLine);

                // Current logged in user role
                var userRole = OperatingSystemUtility.GetUserCurrentRole();
                sbLogInfo.Append("User Role: " + userRole.ToString());
                sbLogInfo.Append(Environment.NewLine);

                // regional setting
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                CultureInfo regionalInfo = Thread.CurrentThread.CurrentCulture;
                sbLogInfo.Append("Regional Settings: " + regionalInfo.DisplayName);
                sbLogInfo.Append(Environment.NewLine);

                // screen resolution
                sbLogInfo.Append("Screen Resolution: " + Screen.PrimaryScreen.Bounds.Width.ToString() + " x " + Screen.PrimaryScreen.Bounds.Height.ToString());
                sbLogInfo.Append(Environment.NewLine);

                //to get the total RAM memory in the machine
                string totalMemory = Utility.GetTotalRAM();
                sbLogInfo.Append("Total RAM Memory: " + totalMemory + " GB");
                sbLogInfo.Append(Environment.NewLine);

                //to get the available RAM memory in the machine
                string availableMemory = Utility.GetAvailableRAM();
                sbLogInfo.Append("Available RAM Memory: " + availableMemory + " GB");
                sbLogInfo.Append(Environment.NewLine);

                //CPU info
                string cpuInfo = Utility.GetCPUInfo();
                sbLogInfo.Append("CPU Info: " + cpuInfo);
                sbLogInfo.Append(Environment.NewLine);

                //COMMONAPPDATAFOLDER
                sbLogInfo.Append("COMMONAPPDATAFOLDER: " + Environment.GetEnvironmentVariable("COMMONAPPDATAFOLDER").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //CommonProgramFiles
                sbLogInfo.Append("CommonProgramFiles: " + Environment.GetEnvironmentVariable("CommonProgramFiles").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //CommonProgramFiles(x86)
                sbLogInfo.Append("CommonProgramFiles(x86): " + Environment.GetEnvironmentVariable("CommonProgramFiles(x86)").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //CommonProgramW6432
                sbLogInfo.Append("CommonProgramW6432: " + Environment.GetEnvironmentVariable("CommonProgramW6432").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //Program Data
                sbLogInfo.Append("Program Data: " + Environment.GetEnvironmentVariable("ProgramData").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //ProgramFiles
                sbLogInfo.Append("ProgramFiles: " + Environment.GetEnvironmentVariable("ProgramFiles").ToString());
                sbLogInfo.Append(Environment.NewLine);
                //ProgramFiles(x86)
                sbLogInfo.Append("ProgramFiles(x86): " + Environment.GetEnvironmentVariable("ProgramFiles(x86)").ToString());
                sbLogInfo.Append(Environment.NewLine);
                //ProgramW6432
                sbLogInfo.Append("ProgramW6432: " + Environment.GetEnvironmentVariable("ProgramW6432").ToString());
                sbLogInfo.Append(Environment.NewLine);
                //TEMP
                sbLogInfo.Append("TEMP: " + Environment.GetEnvironmentVariable("TEMP").ToString());
                sbLogInfo.Append(Environment.NewLine);

                #endregion

            }
            catch (Exception ex)
            {
                Log.Summary.LogInformation("Error in StartWritingToLogFile");

            }
            // The closing rule of 100 stars is written on both success and failure so the block is
            // always delimited.
            sbLogInfo.Append(new String('*', 100));
            Log.Summary.LogInformation(sbLogInfo.ToString());
        }

        /// <summary>
        /// Start writing the product, OS and environment informations to the Log file
        /// </summary>
        public static void StartWritingToLogFile()
        {
            StringBuilder sbLogInfo = new StringBuilder();

            sbLogInfo.Append(Environment.NewLine);
            sbLogInfo.Append(new String('*', 100));
            sbLogInfo.Append(Environment.NewLine);

            #region Write product Details
            // product name
            sbLogInfo.Append("Product Name: " + GetAppProductName());
            sbLogInfo.Append(Environment.NewLine);

            //product version
            sbLogInfo.Append("Product Version: " + GetAppProductVersion());
            sbLogInfo.Append(Environment.NewLine);

            // AB installed version
            sbLogInfo.Append("Previously Installed Version: " + GetABInstalledVersion());
            sbLogInfo.Append(Environment.NewLine);

            // Date of the Installation
            sbLogInfo.Append("Date of Event: " + DateTime.Now.ToString());
            sbLogInfo.Append(Environment.NewLine);
            #endregion

            // Only the OS and environment section is guarded; a failure stops at the first missing
            // value.
            try
            {
                #region Write OS Details
                // OS name / edition
                string OsName = OperatingSystemUtility.GetOperatingSystemName();
                string Edition = OperatingSystemUtility.Edition;
                sbLogInfo.Append("Windows Edition : " + OsName + " " + Edition);
                sbLogInfo.Append(Environment.NewLine);

                // OS version
                var osVersion = Environment.OSVersion.ToString();
                sbLogInfo.Append("OS version: " + osVersion);
                sbLogInfo.Append(Environment.NewLine);

                // OS Type
                var systemType = (Environment.Is64BitOperatingSystem == true) ? "64-bit Operating System" : "32-bit Operating System";
                sbLogInfo.Append("System Type: " + systemType);
                sbLogInfo.Append(Environment.NewLine);

                #endregion
                #region Write Environment variables

                // .NET version installed
                var netVersion = System.Environment.Version.ToString();
                sbLogInfo.Append(".NET version: " + netVersion);
                sbLogInfo.Append(Environment.NewLine);

                // Current logged in user role
                var userRole = OperatingSystemUtility.GetUserCurrentRole();
                sbLogInfo.Append("User Role: " + userRole.ToString());
                sbLogInfo.Append(Environment.NewLine);

                // regional setting
                Thread.CurrentThread.CurrentCulture.ClearCachedData();
                CultureInfo regionalInfo = Thread.CurrentThread.CurrentCulture;
                sbLogInfo.Append("Regional Settings: " + regionalInfo.DisplayName);
                sbLogInfo.Append(Environment.NewLine);

                // screen resolution
                sbLogInfo.Append("Screen Resolution: " + Screen.PrimaryScreen.Bounds.Width.ToString() + " x " + Screen.PrimaryScreen.Bounds.Height.ToString());
                sbLogInfo.Append(Environment.NewLine);

                //to get the total RAM memory in the machine
                string totalMemory = Utility.GetTotalRAM();
                sbLogInfo.Append("Total RAM Memory: " + totalMemory + " GB");
                sbLogInfo.Append(Environment.NewLine);

                //to get the available RAM memory in the machine
                string availableMemory = Utility.GetAvailableRAM();
                sbLogInfo.Append("Available RAM Memory: " + availableMemory + " GB");
                sbLogInfo.Append(Environment.NewLine);

                //CPU info
                string cpuInfo = Utility.GetCPUInfo();
                sbLogInfo.Append("CPU Info: " + cpuInfo);
                sbLogInfo.Append(Environment.NewLine);

                //COMMONAPPDATAFOLDER
                sbLogInfo.Append("COMMONAPPDATAFOLDER: " + Environment.GetEnvironmentVariable("COMMONAPPDATAFOLDER").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //CommonProgramFiles
                sbLogInfo.Append("CommonProgramFiles: " + Environment.GetEnvironmentVariable("CommonProgramFiles").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //CommonProgramFiles(x86)
                sbLogInfo.Append("CommonProgramFiles(x86): " + Environment.GetEnvironmentVariable("CommonProgramFiles(x86)").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //CommonProgramW6432
                sbLogInfo.Append("CommonProgramW6432: " + Environment.GetEnvironmentVariable("CommonProgramW6432").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //Program Data
                sbLogInfo.Append("Program Data: " + Environment.GetEnvironmentVariable("ProgramData").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //ProgramFiles
                sbLogInfo.Append("ProgramFiles: " + Environment.GetEnvironmentVariable("ProgramFiles").ToString());
                sbLogInfo.Append(Environment.NewLine);

                //ProgramFiles(x86)
                sbLogInfo.Append("ProgramFiles(x86): " + Environment.GetEnvironmentVariable("ProgramFiles(x86)").ToString());
                sbLogInfo.Append(Environment.NewLine);
                //ProgramW6432
                sbLogInfo.Append("ProgramW6432: " + Environment.GetEnvironmentVariable("ProgramW6432").ToString());
                sbLogInfo.Append(Environment.NewLine);
                //TEMP
                sbLogInfo.Append("TEMP: " + Environment.GetEnvironmentVariable("TEMP").ToString());
                sbLogInfo.Append(Environment.NewLine);

                #endregion
            }
            catch (Exception ex)
            {
                Log.Summary.LogInformation("Error in StartWritingToLogFile");
            }
            sbLogInfo.Append(new String('*', 100));

            Log.Summary.LogInformation(sbLogInfo.ToString());
        }

        /// <summary>
        /// For finding the total RAM memory available
        /// </summary>
        /// <returns>total RAM in GB</returns>
        public static string GetTotalRAM()
        {
            double bytes = 0;

            // Capacity values of all memory modules are summed as doubles to avoid integer
            // overflow.
            using (var searcher = new ManagementObjectSearcher("select * from Win32_PhysicalMemory"))
            {
                foreach (ManagementBaseObject result in searcher.Get())
                {
                    ManagementObject wmi = (ManagementObject)result;
                    bytes += Convert.ToDouble(wmi.GetPropertyValue("Capacity"));
                }
            }
            // Bytes are divided by 1073741824 (1024^3) without rounding, so 8589934592 gives "8".
            return (bytes / 1073741824).ToString(); //1GB = 1073741824 bytes
        }


        /// <summary>
        /// For finding the current available RAM memory
        /// </summary>
        /// <returns>availale RAM in GB</returns>
        public static string GetAvailableRAM()
        {
            double freephysicalmemory = 0;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
            {
                foreach (ManagementObject managementObject in searcher.Get())
                {
                    // FreePhysicalMemory is reported in kilobytes; the last operating system row
                    // wins.
                    freephysicalmemory = Convert.ToDouble(managementObject["FreePhysicalMemory"]);
                }
            }
            // Kilobytes over 1024 twice give gigabytes rounded to 2 places, so 4194304 KB gives 4.
            freephysicalmemory = Math.Round((freephysicalmemory / 1024) / 1024, 2); //retuns in GB
            return freephysicalmemory.ToString();
        }

        /// <summary>
        /// For finding the CPU details
        /// </summary>
        /// <returns>CPU information</returns>
        public static string GetCPUInfo()
        {
            string cpuinformation = "";
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_Processor"))
            {
                foreach (ManagementObject managementObject in searcher.Get())
                {
                    // With several processors the name of the last one is kept; a null name
                    // throws.
                    cpuinformation = managementObject["Name"].ToString();
                }
            }
            return cpuinformation;
        }

        /// <summary>
        /// It returns the application's full path
        /// </summary>
        /// <returns></returns>
        public static String GetApplicationFullPath()
        {
            return Application.ExecutablePath;
        }

        /// <summary>
        /// Gets the application dir path.
        /// </summary>
        /// <returns>App Files Directory</returns>
        public static String GetApplicationDirPath()
        {
            return GetDirectoryPath(GetApplicationFullPath());
        }

        /// <summary>
        /// Gets App Root Directory
        /// </summary>
        /// <returns></returns>
        public static string GetAppRootDirectory()
        {
            return Path.GetPathRoot(GetApplicationFullPath());
        }

        /// <summary>
        /// Gets the system app data path.
        /// </summary>
        /// <returns>System App Data Path</returns>
        public static String GetSystemAppDataPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        /// <summary>
        /// This method combines two paths into single valid path avoiding redundant unncessary directory seperators in among
        /// </summary>
        /// <param name="parentPath"> path to the folder</param>
        /// <param name="childPath"> subpath or folder to be appended to end of first path</param>
        /// <returns>Returns combined path with child path</returns>
        public static string GetCombinedPath(string parentPath, string childPath)
        {
            Log.Detailed.LogInformation("Parent Path-" + parentPath);
            Log.Detailed.LogInformation("Child Path-" + childPath);
            // The checks run after logging, so even rejected paths appear in the log.
            Log.Detailed.Require(!string.IsNullOrEmpty(parentPath));
            Log.Detailed.Require(!string.IsNullOrEmpty(childPath));

            return System.IO.Path.Combine(parentPath, childPath);
        }

        /// <summary>
        /// This method combines multiple paths into single valid path avoiding redundant unncessary directory seperators in among
        /// </summary>
        /// <param name="paths">Directory Path and subpaths collection</param>
        /// <returns>Returns combined path</returns>
        public static String GetCombinedPath(string[] paths)
        {
            Log.Detailed.Require(paths != null && paths.Length != 0);

            return System.IO.Path.Combine(paths);
        }

        /// <summary>
        /// Gets the directory path.
        /// </summary>
        /// <param name="fileFullPath">Full Path of File</param>
        /// <returns>Direcotry Path</returns>
        public static String GetDirectoryPath(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));

            return System.IO.Path.GetDirectoryName(fileFullPath);
        }

        /// <summary>
        /// Gets the file name without extension.
        /// </summary>
        /// <param name="fileFullPath">Full Path of File</param>
        /// <returns>File Name Without Extension</returns>
        public static String GetFileNameWithoutExtension(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));

            return System.IO.Path.GetFileNameWithoutExtension(fileFullPath);
        }

        /// <summary>
        /// Gets the file name.
        /// </summary>
        /// <param name="fileFullPath">Full Path of File</param>
        /// <returns>File Name</returns>
        public static String GetFileName(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));

            return System.IO.Path.GetFileName(fileFullPath);
        }

        /// <summary>
        /// Gets the file extension.
        /// </summary>
        /// <param name="fileFullPath">Full Path of File</param>
        /// <returns>File Extension</returns>
        public static String GetFileExtension(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            return System.IO.Path.GetExtension(fileFullPath);
        }

        /// <summary>
        /// Gets or sets the main thread UI culture.
        /// </summary>
        public static CultureInfo MainThreadUICulture { get; set; }

        /// <summary>
        /// This method verifies whether Directory Exists
        /// </summary>
        /// <param name="dirPath">absolute path of Directory</param>
        /// <returns></returns>
        public static bool IsDirectoryExists(string dirPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(dirPath));

            return Directory.Exists(dirPath);
        }

        /// <summary>
        /// This method verifies whether file exists
        /// </summary>
        /// <param name="fileFullPath">absolute path of file</param>
        /// <returns>It returns file's existence status</returns>
        public static bool IsFileExists(string fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));

            return System.IO.File.Exists(fileFullPath);
        }

        /// <summary>
        /// This method creates a directory if its doesn't already exist
        /// </summary>
        /// <param name="dirPath">directory to be created</param>
        public static void CreateDirectory(string dirPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(dirPath));

            if (!IsDirectoryExists(dirPath))
            {
                //if directory doesn't exist , create it
                Directory.CreateDirectory(dirPath);
            }
        }

        /// <summary>
        /// Rename existing file.
        /// </summary>
        /// <param name="srcFileFullPath">Source file full path</param>
        /// <param name="dstFileNameWithoutExt">Destination file name without extension</param>
        /// <param name="isOverWrite">if set to <c>true</c> [is over write].</param>
        /// <returns>true if renamed successfully ; else false</returns>
        /// <remarks>Here, destination file name will be placed in same folder as that of source file has</remarks>
        public static bool RenameExistingFile(String srcFileFullPath, String dstFileNameWithoutExt, bool isOverWrite = false)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(srcFileFullPath));
            Log.Detailed.Require(!string.IsNullOrEmpty(dstFileNameWithoutExt));

            bool isSuccessful = false;

            try
            {
                // A missing source returns false without logging anything.
                if (IsFileExists(srcFileFullPath))
                {
                    // The new name keeps the source extension and stays in the source folder, so
                    // "a.log" with "b" becomes "b.log".
                    var dstFileFullPath = GetCombinedPath(GetDirectoryPath(srcFileFullPath), dstFileNameWithoutExt + GetFileExtension(srcFileFullPath));
                    // Copy then delete replaces a move; if the copy throws, the source file is
                    // left untouched.
                    Utility.CopyFileWithRetry(srcFileFullPath, dstFileFullPath, isOverWrite);

                    // Delete the source file after copy is completed succesfully
                    DeleteFileWithRetry(srcFileFullPath, true);

                    isSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "\t " + ex.Message);
                isSuccessful = false;
            }

            return isSuccessful;
        }


        /// <summary>
        /// Delete existing file.
        /// </summary>
        /// <param name="fileFullPath">File Full Path</param>
        /// <returns>true if deleted successfully ; else false</returns>                
        public static bool DeleteExistingFile(String fileFullPath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(fileFullPath));
            bool isSuccessful = false;

            try
            {
                if (IsFileExists(fileFullPath))
                {
                    // Delete the file
                    DeleteFileWithRetry(fileFullPath, true);
                    isSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "\t " + ex.Message);
                isSuccessful = false;
            }

            return isSuccessful;
        }
        /// <summary>
        /// Delete existing folder.
        /// </summary>
        /// <param name="folderPath">Folder Full Path</param>
        /// <param name="isRecursive">if set to <c>true</c> subfolders and files are deleted too.</param>
        public static void DeleteFolder(String folderPath, bool isRecursive = true)
        {           
            try
            {
                // A missing folder is silently ignored.
                if (Utility.IsDirectoryExists(folderPath))
                {
                    // Delete the directory including subfolders/files if isRecursive is set to true
                    Directory.Delete(folderPath, isRecursive);    
                    
                    Log.Summary.LogInformation("Deleting the folder: " + folderPath + " is successful...!");
                }
            }
            catch (Exception e)
            {
                Log.Detailed.HandleException(e, true);
            }
            
        }

        /// <summary>
        /// Move existing file.
        /// </summary>
        /// <param name="sourceFilePath">Source file full path</param>
        /// <param name="destinationFilePath">Destination file full path</param>
        /// <returns>true if moved successfully ; else false</returns>
        public static bool MoveExistingFile(String sourceFilePath, String destinationFilePath)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(sourceFilePath));
            Log.Detailed.Require(!string.IsNullOrEmpty(destinationFilePath));

            bool isSuccessful = false;

            try
            {
                if (IsFileExists(sourceFilePath))
                {
                    // File.Move fails if the destination already exists; that case is logged and
                    // returns false.
                    System.IO.File.Move(sourceFilePath, destinationFilePath);
                    isSuccessful = true;
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "\t " + ex.Message);
                isSuccessful = false;
            }

            return isSuccessful;
        }

        /// <summary>
        /// This method displays the message in the dialog
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static void DisplayMessage(string message)
        {
            MessageBox.Show(message, GetApplicationName(),
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// This method displays the message in the dialog
        /// </summary>
        /// <param name="message"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult DisplayMessage(string message, IWin32Window parent)
        {
            return DisplayMessage(message, GetApplicationName(), parent);
        }


        /// <summary>
        /// This method displays the message in the dialog
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult DisplayMessage(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent, message, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// This method displays a message with Abort, Retry and Ignore buttons
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static DialogResult AskAbortRetryIgnoreConfirmation(string message)
        {
            return MessageBox.Show(message, GetApplicationName(),
                MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// This method displays a message with OK and Cancel buttons
        /// </summary>
        /// <param name="message"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult AskOkCancelConfirmation(string message, IWin32Window parent)
        {
            return AskOkCancelConfirmation(message, GetApplicationName(), parent);
        }

        /// <summary>
        /// This method displays a message with OK and Cancel buttons
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult AskOkCancelConfirmation(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent, message, caption,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// This method displays a message with Yes and No buttons
        /// </summary>
        /// <param name="message"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult AskYesNoConfirmation(string message, IWin32Window parent)
        {
            return AskYesNoConfirmation(message, GetApplicationName(), parent);
        }

        /// <summary>
        /// This method displays a message with Yes and No buttons
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult AskYesNoConfirmation(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent, message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }


        /// <summary>
        /// This method displays the error dialog to the user
        /// </summary>
        /// <param name="message"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult ShowErrorDialog(string message, IWin32Window parent)
        {
            return ShowErrorDialog(message, GetApplicationName(), parent);
        }

        /// <summary>
        /// This method displays the error dialog to the user
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult ShowErrorDialog(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent, message, caption,
                   MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// This method displays the fatal error dialog to the user
        /// </summary>
        /// <param name="message"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult ShowFatalErrorDialog(string message, IWin32Window parent)
        {
            return ShowFatalErrorDialog(message, GetApplicationName() + " : Fatal Error", parent);
        }

        /// <summary>
        /// This method displays the fatal error dialog to the user
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult ShowFatalErrorDialog(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent, message, caption,
                MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
        }

        /// <summary>
        /// This method displays the warning dialog to the user
        /// </summary>
        /// <param name="message"></param>
        /// <param name="caption"></param>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static DialogResult ShowWarningDialog(string message, string caption, IWin32Window parent)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(message));

            return MessageBox.Show(parent, message, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// This method displays the popup message with the given text
        /// </summary>
        /// <param name="ctrlToShow"></param>
        /// <param name="toolTipLocation"></param>
        /// <param name="popupText"></param>
        /// <param name="showBalloon"></param>
        public static void ShowPopupMessage(Control ctrlToShow, Point toolTipLocation, string popupText, bool showBalloon)
        {
            Log.Detailed.Require(ctrlToShow != null);
            // This check is always true and never fails.
            Log.Detailed.Require(true);

            //Show a popup balloon to specify the incorrect field input 
            if (showBalloon)
            {
                // The tooltip is disposed by a timer once its delay has run out.
                ToolTip toolTip = new ToolTip();
                {
                    Log.Detailed.Require(toolTip != null);

                    toolTip.RemoveAll();
                    toolTip.IsBalloon = true;
                    // An empty tip on the parent clears any tip already bound to it before the
                    // balloon is shown.
                    toolTip.SetToolTip(ctrlToShow.Parent, String.Empty);
                    toolTip.ToolTipIcon = ToolTipIcon.Warning;
                    // The balloon hides after 2000 ms.
                    toolTip.AutoPopDelay = 2000;

                    StringBuilder toolTipText = new StringBuilder();
                    toolTipText.Append(popupText);
                    // The balloon is shown once inactive and once active, which gets it to appear
                    // reliably on first display.
                    toolTip.Active = false;
                    toolTip.Show(toolTipText.ToString(), ctrlToShow, toolTipLocation,
                        toolTip.AutoPopDelay);
                    toolTip.Active = true;
                    toolTip.Show(toolTipText.ToString(), ctrlToShow, toolTipLocation,
                        toolTip.AutoPopDelay);
                    System.Windows.Forms.Timer disposeTimer = new System.Windows.Forms.Timer();
                    disposeTimer.Interval = toolTip.AutoPopDelay;
                    disposeTimer.Tick += (s, e) => { disposeTimer.Stop(); disposeTimer.Dispose(); toolTip.Dispose(); };
                    disposeTimer.Start();
                }
            }
        }

        /// <summary>
        /// This method converts the value to the corresponding enum value.
        /// </summary>
        /// <typeparam name="TEnum">Enum Type</typeparam>
        /// <param name="value"> Value that needs to be converted to enum value</param>
        /// <param name="defaultValue"> Default enum value to be returned if value cannot be mapped to enum value</param>
        /// <returns></returns>
        public static TEnum ConvertToEnumValue<TEnum>(string value, TEnum defaultValue)
        {
            TEnum enumValueConverted = defaultValue;

            try
            {
                //Convert value to Enum value
                enumValueConverted = (TEnum)Enum.Parse(typeof(TEnum), value, true);
            }
            catch
            { }

            return enumValueConverted;
        }

        /// <summary>
        /// This method checks whether the AB is already installed and returns True if present.        
        /// </summary>
        /// <returns>True or False</returns>
        public static bool CheckIfABInstalled()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                //used to read the registry and list the custom registry entries in AppSettings.
                string[] regkeyList = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries64)).Split(';');

                if (regkeyList.Any() && isExistsRegKey(regkeyList[0]))
                {
                    return true;
                }
            }
            else
            {
                //used to read the registry and list the custom registry entries in AppSettings.
                string[] regkeyList = Utility.GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)).Split(';');

                if (regkeyList.Any()&& isExistsRegKey(regkeyList[0]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method checks whether the Common Backup Process is already installed and returns True if present.        
        /// </summary>
        /// <returns>True or False</returns>
        public static bool CheckIfCBPInstalled()
        {
            Version cbpInstalledVersion;
            // A missing or unparsable version leaves the out value null, which means not
            // installed.
            Version.TryParse(InstallerUtilities.GetInstalledProductVersion(InstallerUtilities.CBP23OlderVersionProductKey), out cbpInstalledVersion);
            if (cbpInstalledVersion != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method converts the text to the corresponding enum value.
        /// </summary>
        /// <typeparam name="TEnum">Enum Type</typeparam>
        /// <param name="description"> description of an enum member</param>
        /// <param name="defaultValue"> Default enum value to be returned if value cannot be mapped to enum value</param>
        /// <returns></returns>
        public static TEnum GetEnumValueFrom<TEnum>(string description, TEnum defaultValue)
        {
            TEnum enumValueConverted = defaultValue;
            try
            {
                // The first enum member whose description matches exactly is taken; any member
                // without a description makes the lookup throw and the default is returned.
                foreach (var enumValue in Enum.GetValues(typeof(TEnum))
                                             .Cast<Object>()
                                             .Where(value => GetEnumDescriptionFrom((Enum)value).Equals(description)))
                {
                    enumValueConverted = (TEnum)enumValue;
                    break;
                }
            }
            catch { }

            return enumValueConverted;
        }

        /// <summary>
        /// Gets the enum description.
        /// </summary>
        /// <param name="value">enum value</param>
        /// <returns>description</returns>
        public static string GetEnumDescriptionFrom(Enum value)
        {
            string description = null;
            // Values that are not a named member, such as combined flags, have no field and cause
            // a null reference here.
            EnumDescriptionAttribute[] attributes = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(EnumDescriptionAttribute), false) as EnumDescriptionAttribute[];

            if (attributes.Length > 0)
            {
                description = attributes[0].Description;
            }
            else
            {

                Log.Detailed.Require(false, "The given enum value does not have DescriptionAttribute!");
            }

            return description;
        }

        /// <summary>
        /// This static method performs Xml File Deserialization
        /// </summary>
        /// <typeparam name="T">Data Type User Wants to Deserailize into</typeparam>
        /// <param name="xmlFilePath">Xml File Path</param>
        /// <param name="result">Object of Data type User Wants to Deserailize into</param>
        /// <param name="xmlRdrSettings">Xml Reader Settings</param>
        /// <returns>Data of Type User Wants to Deserailize into</returns>
        public static T DeserializeFromXml<T>(string xmlFilePath, XmlReaderSettings xmlRdrSettings = null, T result = null) where T : class
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFilePath));

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            // Settings, when given, control how the reader processes the file, such as DTD
            // handling.
            using (XmlReader xmlReader = xmlRdrSettings == null ? XmlReader.Create(xmlFilePath) : XmlReader.Create(xmlFilePath, xmlRdrSettings))
            {
                // The result parameter is never used; a new object is always returned.
                return (T)xmlSerializer.Deserialize(xmlReader);
            }
        }

        /// <summary>
        /// This static method performs Xml File Serialization
        /// </summary>
        /// <typeparam name="T">Data Type User Wants to Serailize</typeparam>
        /// <param name="obj">Object of Data type User Wants to Serailize</param>
        /// <param name="xmlFilePath">Xml File Path</param>
        /// <param name="xmlWriterSettings">Xml Writer Settings</param>
        public static void SerializeToXml<T>(T obj, string xmlFilePath, XmlWriterSettings xmlWriterSettings = null) where T : class
        {
            // This check is called with a null argument and does not validate the object being
            // serialised.
            Log.Detailed.Require((object)null);

            Log.Detailed.Require(!string.IsNullOrEmpty(xmlFilePath));

            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

            using (XmlWriter xmlWriter = xmlWriterSettings == null ? XmlWriter.Create(xmlFilePath) : XmlWriter.Create(xmlFilePath, xmlWriterSettings))
            {
                xmlSerializer.Serialize(xmlWriter, obj);
            }
        }

        /// <summary>
        /// Writes XSL Transformed Output Xml File.
        /// </summary>
        /// <param name="xslFileFullPath">XSL File Full Path</param>
        /// <param name="inputXmlFileFullPath">Input Xml File Full Path</param>
        /// <param name="outputXmlFileFullPath">Output Xml File Full Path</param>
        public static void WriteXslTransformedXmlFile(string xslFileFullPath, string inputXmlFileFullPath, string outputXmlFileFullPath)
        {
            XslCompiledTransform xslTransform = new XslCompiledTransform();

            xslTransform.Load(xslFileFullPath);
            xslTransform.Transform(inputXmlFileFullPath, outputXmlFileFullPath);
        }

        /// <summary>
        /// This function Removes the common components from the xml string
        /// data which are already installed on the systems
        /// </summary>
        /// <param name="optionTreeXmlData">The xml string which contains the common
        /// components to be removed</param>
        /// <param name="componentsToUninstall">the xml string from which the common
        /// components to be removed</param>
        /// <returns></returns>        
        public static string RemoveCommonComponentsInstalled(String optionTreeXmlData, String componentsToUninstall)
        {
            XmlDocument xmlComponentsToDocument = new XmlDocument();  //It will contain the xml string 
            //from which the common components to be removed
            xmlComponentsToDocument.XmlResolver = null;

            xmlComponentsToDocument.LoadXml(componentsToUninstall);
            // The id nodes are taken from the first load; the second load below replaces the
            // document, so removals apply to the new copy.
            XmlNodeList componentsToUninstallIdList = xmlComponentsToDocument.SelectNodes(".//Component//@id");

            xmlComponentsToDocument.LoadXml(componentsToUninstall);
            foreach (XmlNode idAttribute in componentsToUninstallIdList)                   //Iterates upto count of nodes in that xml string          
            {
                XmlDocument opDataXmlDocument = new XmlDocument(); //It will contain the xml string which contains the common
                //components to be removed
                opDataXmlDocument.XmlResolver = null;

                // The option tree is reparsed for every id even though it never changes inside the
                // loop.
                opDataXmlDocument.LoadXml(optionTreeXmlData);
                // Ids are put straight into the XPath, so an id containing a single quote breaks
                // the query.
                XmlNode xmlNode = opDataXmlDocument.SelectSingleNode("//Component[@id='" + idAttribute.Value + "']");
                if (xmlNode != null)            //If node with specified id is found in optionsList.xml
                {
                    string strValue = xmlNode.Attributes["id"].Value;
                    XmlNode xmlNodeComponentsToBeRemoved = xmlComponentsToDocument.SelectSingleNode("//Component[@id='" + strValue + "']");
                    if (xmlNodeComponentsToBeRemoved != null)
                    {
                        //Removes those common components from the xml string
                        xmlNodeComponentsToBeRemoved.ParentNode.RemoveChild(xmlNodeComponentsToBeRemoved);
                    }
                }
            }

            // The writer output carries no XML declaration because only the document nodes are
            // written.
            StringWriter strSchemaWriter = new StringWriter();
            var xmlStringWriter = new XmlTextWriter(strSchemaWriter);
            xmlComponentsToDocument.WriteTo(xmlStringWriter);

            return strSchemaWriter.ToString();
        }

        /// <summary>
        /// This function transforms the given xml data with the given xslt and returns the output as string
        /// </summary>
        /// <param name="inputXmlData">the xml data to be transformed</param>
        /// <param name="xslFileFullPath">the xslt file used for the transformation</param>
        /// <returns>the converted string</returns>
        public static string GetXslTransformedOutputData(String inputXmlData, String xslFileFullPath)
        {
            string resultString;

            XPathDocument xPathDoc;
            using (StringReader srPathDoc = new StringReader(inputXmlData))
            {
                xPathDoc = new XPathDocument(srPathDoc);
            }
            XslCompiledTransform xslTransform = new XslCompiledTransform();
            xslTransform.Load(xslFileFullPath);

            using (StringWriter stringWriter = new StringWriter())
            {
                xslTransform.Transform(xPathDoc, null, stringWriter);
                resultString = stringWriter.ToString();
            }

            return resultString;
        }

        /// <summary>
        /// This function checks if the user has Administrator Previleges of the application
        /// during install.
        /// </summary>
        /// <returns></returns>        
        public static bool IsUserAcceptedAdminPrivileges(bool isCmdLineMode)
        {
            // Without elevation an administrator's token usually reports false here.
            bool isAdmin = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            if (!isAdmin)
            {
                if (isCmdLineMode)
                {
                    // Command-line mode writes the message to the console and also shows the
                    // dialog.
                    Console.WriteLine("You need Administrator Privileges on this system to use this application.");
                    Utility.ShowErrorDialog("You need Administrator Privileges on this system to use this application.", null);
                    return isAdmin;
                }

                Utility.ShowErrorDialog("You need Administrator Privileges on this system to use this application.", null);
            }

            return isAdmin;
        }

        /// <summary>
        /// This function checks if the current instance of the app is the first instance
        /// during install.
        /// </summary>
        /// <param name="errorMessageToDisplay">message shown when another instance is running</param>
        /// <returns></returns>        
        public static bool IsAppFirstInstance(string errorMessageToDisplay)
        {
            Boolean bisAppFirstInstance = false;

            try
            {
                //try to open per user instance
                appInstanceCheckEvent = EventWaitHandle.OpenExisting(Environment.UserName);
                Log.Detailed.LogCriticalWithoutException("An instance of the application is already running!-[{0}]", Environment.UserName);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                Log.Detailed.LogInformation("No previous Drive Application Builder installer/maintainance tool instance exist!. With the named event: {0}", Environment.UserName);
            }

            // The static field may already hold a handle from an earlier call, which skips the
            // global check and creation.
            if (appInstanceCheckEvent == null)
            {
                try
                {
                    //try to open global instance
                    appInstanceCheckEvent = EventWaitHandle.OpenExisting(Constants.ABGlobalEventHandleInstanceName);
                    Log.Detailed.LogCriticalWithoutException("An instance of the application is already running!-[{0}]", Constants.ABGlobalEventHandleInstanceName);
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    Log.Detailed.LogInformation("No previous Drive Application Builder installer/maintainance tool instance exist!. With the named event: {0}", Constants.ABGlobalEventHandleInstanceName);
                }
            }

            if (appInstanceCheckEvent == null)
            {
                try
                {
                    // The out flag is true only if this call created the event; if the field was
                    // already set, it stays false.
                    appInstanceCheckEvent = new EventWaitHandle(false, EventResetMode.ManualReset, Constants.ABGlobalEventHandleInstanceName, out bisAppFirstInstance);
                }
                catch (Exception ex)
                {
                    Log.Detailed.LogCritical(ex, "Unable to create the named event {0} due to exception {1} ", Constants.ABGlobalEventHandleInstanceName, ex);
                }
            }

            // Any case except creating the event here counts as not being the first instance, and
            // the user sees the message.
            if (!bisAppFirstInstance)
            {
                Log.Detailed.LogInformation(errorMessageToDisplay);

                Utility.ShowErrorDialog(errorMessageToDisplay, null);
            }

            return bisAppFirstInstance;
        }

        /// <summary>
        /// This function checks whether the Drive Application Builder
        /// application is already running or not.
        /// </summary>        
        public static bool IsAppAlreadyRunning()
        {
            try
            {
                // The handle stays in the static field, so later checks treat the app as running
                // until it is disposed.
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

            return appInstanceCheckEvent != null;
        }

        /// <summary>
        /// Gets the license desc html doc version.
        /// </summary>
        /// <param name="htmlDocPath">HTML Doc Path</param>
        /// <returns>HTML version string</returns>
        public static string GetLicenseDescVersion(string htmlDocPath)
        {
            WebBrowser htmlBrowser = new WebBrowser();
            htmlBrowser.Navigate(htmlDocPath);

            // The loop pumps messages until the page loads; a page that never completes blocks
            // here forever.
            while (htmlBrowser.ReadyState != WebBrowserReadyState.Complete)
            {
                Application.DoEvents();
            }

            HtmlDocument licenseHTMLDoc = htmlBrowser.Document;

            HtmlElement version = null;
            if (licenseHTMLDoc != null)
            {
                // Only "version" and "Version" are matched, not other casings.
                version = licenseHTMLDoc.GetElementsByTagName("meta").OfType<HtmlElement>().ToList().FirstOrDefault(metaElement => metaElement.GetAttribute("name").Equals("version") || metaElement.GetAttribute("name").Equals("Version"));
            }

            return (version == null) ? String.Empty : version.GetAttribute("content");
        }

        /// <summary>
        /// This method reads the xml file and returns the version of the installer component
        /// listed for the installed product version.
        /// </summary>
        /// <param name="xmlFileName">xml file path</param>
        /// <returns>component version, or empty string if not found</returns>
        public static string StringQueryXpathFromXml(string xmlFileName)
        {
            string strQueryValue = string.Empty;            
            try
            {
                XElement xmlSchemaAsXmlDoc = XElement.Load(xmlFileName);
                XNamespace ns = "http://intranet.example/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet";

                // Last throws if no version entry matches the installed ProductVersion; the catch
                // then returns an empty string.
                XElement installerComponent = xmlSchemaAsXmlDoc.Elements(ns + "AutomationBuilderVersions").Elements(ns + "AutomationBuilderVersion")
                .Where(versionNode => versionNode.Element(ns + "Version").Value.Contains(RegistryUtility.GetValueFromLocalMachine("ProductVersion")))
                .Last()
                .Elements(ns + "InstallerData").Elements(ns + "Component").Where(componentNode => componentNode.Element(ns + "ID").Value
                .Contains(InstallerUtilities.InstallationManagerComponentId))
                 .Last();

                if (installerComponent != null)
                {
                    strQueryValue = installerComponent.Element(ns + "Version").Value.Trim();
                }
                return strQueryValue;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error occured while Querying Xpath{0}{1}", Environment.NewLine, ex.Message);
                return strQueryValue;
            }
        }

        /// <summary>
        /// This method reads the xml file and returns the released version reported in it.
        /// </summary>
        /// <param name="xmlFileName">xml file path</param>
        /// <returns>released version, or empty string if not found</returns>
        public static string GetreleasedVersion(string xmlFileName)
        {
            string strQueryValue = string.Empty;
            try
            {
                XElement xmlSchemaAsXmlDoc = XElement.Load(xmlFileName);
                XNamespace ns = "http://intranet.example/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet";

                // Only the first direct Version child of the root is read.
                XElement versionElement = xmlSchemaAsXmlDoc.Elements(ns + "Version")
               .Select(versionNode => versionNode)
                .FirstOrDefault();

                if (versionElement != null)
                {
                    strQueryValue = versionElement.Value.Trim();
                }

                return strQueryValue;
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Error occured while Querying Xpath{0}{1}", Environment.NewLine, ex.Message);
                return strQueryValue;
            }
        }

        /// <summary>
        /// Clean the registry
        /// </summary>
        /// <returns>True if registry cleaning is successful</returns>
        public static bool CleanRegistry()
        {
            if (Environment.Is64BitOperatingSystem)
            {
                return CleanRegistrykey(GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries64)));
            }
            else
            {
                return CleanRegistrykey(GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries)));
            }
        }

        /// <summary>
        /// Cleans the registrykey.
        /// </summary>
        /// <param name="registrykeys">The registrykeys.</param>
        /// <returns>true on sucess</returns>
        private static bool CleanRegistrykey(string registrykeys)
        {

            // A trailing semicolon gives an empty entry, which stops the clean-up and returns
            // false.
            string[] lstregKeys = registrykeys.Split(';');
            foreach (string key in lstregKeys)
            {

                if (!(string.IsNullOrEmpty(key)))
                {
                    Log.Detailed.LogInformation("Cleaning registry key :{0}", key);
                    // Any failing key stops the loop, so later keys are not deleted.
                    if (Utility.DeleteRegKeyLocalMachine(key) != 0)
                    {
                        // registry not cleared successfully.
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
        /// Gets the app root path.
        /// </summary>
        /// <returns>App root path</returns>
        public static string GetAppRootPath()
        {
            return Directory.GetParent(Path.GetFullPath(Application.ExecutablePath)).FullName;
        }

        /// <summary>
        /// Writes to HKCU RunOnce registry.
        /// </summary>
        /// <param name="name">Registry key</param>
        /// <param name="value">Registry value</param>
        public static void WriteToHKCURunOnceRegistry(string name, string value)
        {
            Log.Detailed.Require(!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value));

            // The RunOnce key is opened writable; a missing key makes this a no-op and the handle
            // is not closed.
            RegistryKey runKey = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\RunOnce", true);

            if (runKey == null)
            {
                return;
            }
            runKey.SetValue(name, value);

        }

        /// <summary>
        /// function to save the workflow type in the installer registry key
        /// </summary>
        /// <param name="value">
        /// single file compile or multi file compile
        /// </param>
        public static void SaveWorkflowTypeInRegistry(int value)
        {
            string name = "Workflow";
            RegistryKey workflowRegKey = Registry.CurrentUser.CreateSubKey(GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer)));
            // The value is stored as a DWORD under the current user's installer key, created if
            // absent.
            workflowRegKey.SetValue(name, value, RegistryValueKind.DWord);
            workflowRegKey.Close();
        }

        /// <summary>
        /// function to retrieve the workflow type from the installer registry key
        /// </summary>
        public static int GetWorkflowTypeFromRegistry()
        {
            string name = "Workflow";
            RegistryKey workflowRegKey = Registry.CurrentUser.OpenSubKey(GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer)), true);
            if (workflowRegKey == null)
            {
                return -1;
            }
            // A missing or non-DWORD value gives -1, the same as a missing key.
            object value = workflowRegKey.GetValue(name);
            workflowRegKey.Close();
            return value is int ? (int)value : -1;
        }

        /// <summary>
        /// function to delete the workflow type from the registry
        /// </summary>
        public static void DeleteWorkflowTypeFromRegistry()
        {
            string name = "Workflow";
            // This reads the same app setting key as the save and get methods.
            RegistryKey workflowRegKey = Registry.CurrentUser.OpenSubKey(GetFilePathWithMajorVersion(Utility.GetValueFromAppSettings(Constants.ConfigKey_CustomRegistryEntries_Installer)), true);

            if (workflowRegKey == null)
            {
                return;
            }
            // DeleteValue throws if the value does not exist.
            workflowRegKey.DeleteValue(name);
        }

        /// <summary>
        /// This function deletes the specified Registry key from the Local Machine
        /// </summary>
        /// <param name="key">Key that needs to be deleted</param>
        public static int DeleteRegKeyLocalMachine(string key)
        {
            try
            {
                if (false == string.IsNullOrEmpty(key))
                {
                    // A missing key is not an error because throwOnMissingSubKey is false.
                    Registry.LocalMachine.DeleteSubKeyTree(key, false);
                }
                else
                {
                    Log.Detailed.LogInformation("Error while removing reg key as the key is null.");
                    return -1;
                }
            }
            catch (ArgumentException argEx)
            {
                Log.Detailed.LogInformation("Error while removing reg key as the key is invalid or deleted.{0}", argEx.Message);
                return -1;
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Detailed.LogInformation("Error while removing reg key as user is unautorised to modify registry .{0}", ex.Message);
                return -1;
            }

            // Zero means success and -1 means failure; CleanRegistrykey relies on that.
            return 0;
        }


        /// <summary>
        /// Enables the win close button.
        /// </summary>
        /// <param name="frmHdl">The native frm hdl.</param>
        /// <param name="isEnable">if set to <c>true</c> [is enable].</param>
        public static void EnableWinCloseButton(IntPtr frmHdl, bool isEnable)
        {
            // The isEnable flag is passed as the revert flag of GetSystemMenu, and MF_GRAYED is
            // always applied.
            NativeMethods.EnableMenuItem(NativeMethods.GetSystemMenu(frmHdl, isEnable), SC_CLOSE, MF_GRAYED);
        }

        /// <summary>
        /// This function checks whether the Common Backup Process,Drive Application Builder
        /// application is already running or not. If running, It returns true 
        /// </summary>    
        /// <returns></returns>        
        public static bool IsInstanceRunning()
        {
            try
            {
                // Process names come from a config section; any one running returns true.
                foreach (var processName in GetConfigSection(Constants.ConfigKey_ApplicationProcessNames))
                {
                    //check if any of the tool is running
                    Process[] processRunning = Process.GetProcessesByName(processName);

                    if (processRunning != null && processRunning.Any())
                    {
                        return true;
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
        /// This function checks whether a PackageManager instance is already
        /// running or not. If running, It returns true 
        /// </summary>   
        /// <returns>True if running else false</returns>        
        public static bool CheckIfPackageManagerInstanceRunning()
        {
            List<Process> multiProcess = new List<Process>();
            bool isPackageManagerRunning = false;
            bool isSilentPackageManagerRunning = false;
            try
            {
                Process[] packageManagerProcesses = Process.GetProcessesByName("PackageManager");
                var packageMgrExePath = InstallerUtilities.GetCodesysPackageManagerExePath();
                // Reading MainModule can throw for other-bitness or protected processes, and the
                // catch returns false.
                multiProcess = packageManagerProcesses.ToList().FindAll(processObj => !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(packageMgrExePath));
                if (multiProcess.Count() > 0)
                {
                    isPackageManagerRunning = true;
                    foreach (var process in multiProcess)
                    {
                        Log.Detailed.LogInformation("Package Manager is running with PID {0}", process.Id.ToString());
                    }
                }

                Process[] silentPackageManagerProcesses = Process.GetProcessesByName(Constants.ProcessName_DRAVEVIOSilentPackageManager);
                var silentPackageMgrExePath = InstallerUtilities.GetSilentPackageManagerExePath();
                multiProcess = silentPackageManagerProcesses.ToList().FindAll(processObj => !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(silentPackageMgrExePath));
                if (multiProcess.Count() > 0)
                {
                    isSilentPackageManagerRunning = true;
                    foreach (var process in multiProcess)
                    {
                        Log.Detailed.LogInformation("Silent Package Manager is running with PID {0}", process.Id.ToString());
                    }
                }

                return isPackageManagerRunning ||isSilentPackageManagerRunning;
            }
            catch  
            {
                return false;
            }
           
        }

        /// <summary>
        /// This function copies the specified file to destination path
        /// </summary>    
        /// <param name="fileSourcePath">The path of the file to be copied</param>
        /// <param name="fileDestinationPath">The destination path to where file has to copied</param>
        /// <param name="overwrite">if set to <c>true</c> an existing destination file is overwritten</param>
        public static void CopyFileWithRetry(string fileSourcePath, string fileDestinationPath, Boolean overwrite)
        {
            RetryHelper.DoWithRetry(() =>
            {
                File.Copy(fileSourcePath, fileDestinationPath, overwrite);

            }, true);
        }


        public static FileStream OpenFileForReadWithRetry(string filePath)
        {
            FileStream fileStream = null;

            RetryHelper.DoWithRetry(() =>
            {
                // The stream is returned open; the caller owns and must dispose it.
                fileStream = File.OpenRead(filePath);

            }, true);
            return fileStream;
        }

        public static System.IO.FileStream CreateFileWithRetry(string filePath)
        {
            System.IO.FileStream fileStream = null;

            RetryHelper.DoWithRetry(() =>
            {
                fileStream = File.Create(filePath);

            }, true);
            return fileStream;
        }


        public static FileStream CreateFileWithRetry(FileInfo fileinfo)
        {
            FileStream fileStream = null;

            RetryHelper.DoWithRetry(() =>
            {
                fileStream = fileinfo.Create();

            }, true);
            return fileStream;
        }



        /// <summary>
        /// This function deletes the specified file
        /// </summary>
        /// <param name="filePathToDelete">absolute file path of the file to be deleted</param>
        public static void DeleteFileWithRetry(string filePathToDelete,bool throwExceptionOnFailure)
        {
            RetryHelper.DoWithRetry(() =>
            {
                // Read-only files are cleared first, because File.Delete fails on them.
                File.SetAttributes(filePathToDelete, FileAttributes.Normal);
                File.Delete(filePathToDelete);

            }, throwExceptionOnFailure);
        }

        /// <summary>
        /// This function deletes the specified file
        /// </summary>
        /// <param name="fileInfo">the file to be deleted</param>
        public static void DeleteFileWithRetry(FileInfo fileInfo, bool throwExceptionOnFailure)
        {
            RetryHelper.DoWithRetry(() =>
            {
                fileInfo.Attributes = FileAttributes.Normal;
                // Refresh reloads the state after the attribute change, before the delete.
                fileInfo.Refresh();
                fileInfo.Delete();

            }, throwExceptionOnFailure);
        }

        /// <summary>
        /// This function deletes the directory and all the files
        /// </summary>
        /// <param name="directory">the directory to be deleted</param>  
        /// <returns></returns>
        public static bool DeleteDirectoryAndFilesWithRetry(DirectoryInfo directory, bool throwExceptionOnFailure)
        {
            bool isOperationSuccessful = true;
            try
            {
                // Subfolders are handled first, recursively.
                foreach (var dir in directory.GetDirectories())
                {
                    DeleteDirectoryAndFilesWithRetry(dir, throwExceptionOnFailure);
                }


                // The GetFiles search is recursive, so nested files are also deleted here.
                var files = directory.GetFiles("*.*", SearchOption.AllDirectories);
                // The directory itself is deleted once its files have been removed.
                if (files.Count() > 0)
                {
                    foreach (var file in files)
                    {
                        if (file.Exists)
                        {
                            DeleteFileWithRetry(file, throwExceptionOnFailure);
                        }
                    }
                }

                RetryHelper.DoWithRetry(() =>
                {
                    directory.Delete();
                }, throwExceptionOnFailure);

            }
            catch (Exception)
            {
                isOperationSuccessful = false;
            }

            return isOperationSuccessful;
        }


        public static DirectoryInfo CreateDirectoryWithRetry(string directoryPath)
        {
            DirectoryInfo directoryInfo = null;
            RetryHelper.DoWithRetry(() =>
            {

                directoryInfo = Directory.CreateDirectory(directoryPath);

            }, true);

            return directoryInfo;
        }

        /// <summary>
        ///This Method Will open a packeage with retry
        /// </summary>
        /// <param name="packagefilePath"></param>
        /// <param name="fileMode"></param>
        /// <param name="fileAccess"></param>
        /// <param name="fileShare"></param>
        /// <returns></returns>
        public static Package OpenPackageWithRetry(string packagefilePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            Package package = null;

            RetryHelper.DoWithRetry(() =>
            {
                package = Package.Open(packagefilePath, fileMode, fileAccess, fileShare);
            }, true);
            return package;
        }

        public static FileStream OpenNewFileStreamWithRetry(string localFilePath, FileMode fileMode, FileAccess fileAccess, FileShare fileShare)
        {
            FileStream fileStream = null;
            RetryHelper.DoWithRetry(() =>
            {
                fileStream = new FileStream(localFilePath, fileMode, fileAccess, fileShare);
            }, true);

            return fileStream;
        }

        /// <summary>
        /// This method returns the delay Between two consecutive Retries for Failed FIle Operations from APP Settings
        /// </summary>
        /// <returns></returns>
        public static int GetDelayBetweenFailedFileOperations()
        {
            // TryParse sets the out value to 0 on failure, so the 3000 ms default is lost when the
            // setting is missing or invalid.
            int delayBetweenFailedFileOperationsInMilliSecs = 3000;
            int.TryParse(Utility.GetValueFromAppSettings(Constants.ConfigKey_DelayBetweenFailedFileOperations), out delayBetweenFailedFileOperationsInMilliSecs);
            return delayBetweenFailedFileOperationsInMilliSecs;
        }

        /// <summary>
        /// This mehod returns the Allowed Number of Retries for Failed File Operations
        /// </summary>
        /// <returns></returns>
        public static int GetAllowedNoOfRetiresForFailedFileOperations()
        {
            // As above, a missing setting gives 0 retries, not 3.
            int allowedNoOfRetriesForFailedFileOperations = 3;
            int.TryParse(Utility.GetValueFromAppSettings(Constants.ConfigKey_NoOfAllowedRetryForFileOperations), out allowedNoOfRetriesForFailedFileOperations);
            return allowedNoOfRetriesForFailedFileOperations;
        }

        /// <summary>
        /// This function checks whether an Gateway instance is already
        /// running or not. If running, It returns true 
        /// </summary>   
        /// <returns>True if running else false</returns>        
        public static bool CheckIfGatewayInstanceRunning()
        {
            Process[] processGatewayRunning = Process.GetProcessesByName("Gateway");
            try
            {
                var gatewayExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "Gateway.exe");                
                // Paths are compared ignoring case, since Windows paths are not case-sensitive.
                return processGatewayRunning.ToList().FindAll(processObj => !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(gatewayExePath, StringComparison.CurrentCultureIgnoreCase)).Count() > 0;                
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This function checks whether an OPCConfig instance is already
        /// running or not. If running, It returns true 
        /// </summary>   
        /// <returns>True if running else false</returns>        
        public static bool CheckIfOPCConfigInstanceRunning()
        {
            Process[] processOpcConfigRunning = Process.GetProcessesByName("OPCConfig");
            try
            {
                var opcConfigExePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "3S Software\\CoDeSysOPC\\OPCConfig.exe");
                return processOpcConfigRunning.ToList().FindAll(processObj => !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(opcConfigExePath, StringComparison.CurrentCultureIgnoreCase)).Count() > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// This function checks whether a CoDeSys instance is already
        /// running or not. If running, It returns true 
        /// </summary>   
        /// <returns>True if running else false</returns>        
        public static bool CheckIfCodeSysInstanceRunning()
        {
            Process[] processCodesysRunning = Process.GetProcessesByName("Codesys");
            try
            {
                var codesysPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "3S Software\\CoDeSys V2.3\\Codesys.exe");
                return processCodesysRunning.ToList().FindAll(processObj => !string.IsNullOrEmpty(processObj.MainModule.FileName) && processObj.MainModule.FileName.Equals(codesysPath, StringComparison.CurrentCultureIgnoreCase)).Count() > 0;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// This function displays warning message if TELRINIA or CBP or PMDBU instance is in running state 
        /// </summary>
        /// <returns></returns>
        public static bool ShowMsgIfInstanceIsRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            bool isInstanceRunning = Utility.IsInstanceRunning();
            if (isInstanceRunning)
            {
                // ask the user to opt for another action
                DialogResult userInputInstanceRunning = Utility.AskAbortRetryIgnoreConfirmation(msg);
                // Retry, or closing the dialog, shows the check again by recursion until Ignore or
                // Abort.
                switch (userInputInstanceRunning)
                {
                    case DialogResult.Ignore:
                        {
                            return isUserAbortedCurrentInstallation = false;
                        }
                    case DialogResult.Abort:
                        {
                            return isUserAbortedCurrentInstallation = true;
                        }
                    default:
                        {
                            return Utility.ShowMsgIfInstanceIsRunning(msg, out isUserAbortedCurrentInstallation);
                        }

                }
            }
            return isUserAbortedCurrentInstallation = false;
        }

        /// <summary>
        /// This function displays warning message if PMDBu instance is in running state 
        /// </summary>
        /// <returns></returns>
        public static bool ShowMsgIfPackageMgrInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation, bool includeSilentPackageManager = false)
        {
            bool isPackageMgrInstanceRunning = Utility.CheckIfPackageManagerInstanceRunning();
            if (isPackageMgrInstanceRunning)
            {
                // ask the user to opt for another action
                DialogResult userInputInstanceRunning = Utility.AskAbortRetryIgnoreConfirmation(msg);
                switch (userInputInstanceRunning)
                {
                    case DialogResult.Ignore:
                        {
                            return isUserAbortedCurrentInstallation = false;
                        }
                    case DialogResult.Abort:
                        {
                            return isUserAbortedCurrentInstallation = true;
                        }
                    default:
                        {
                            // The recursive call drops includeSilentPackageManager, which the
                            // method never uses anyway.
                            return Utility.ShowMsgIfPackageMgrInstanceRunning(msg, out isUserAbortedCurrentInstallation);
                        }

                }
            }
            return isUserAbortedCurrentInstallation = false;
        }
        /// <summary>
        /// This function displays warning message if codesys instance is in running state.
        /// </summary>
        /// <returns></returns>
        public static bool ShowMsgIfCodeSysInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            bool isCodeSysInstanceRunning = Utility.CheckIfCodeSysInstanceRunning();
            if (isCodeSysInstanceRunning)
            {
                // ask the user to opt for another action
                DialogResult userInputInstanceRunning = Utility.AskAbortRetryIgnoreConfirmation(msg);
                switch (userInputInstanceRunning)
                {
                    case DialogResult.Ignore:
                        {
                            return isUserAbortedCurrentInstallation = false;
                        }
                    case DialogResult.Abort:
                        {
                            return isUserAbortedCurrentInstallation = true;
                        }
                    default:
                        {
                            return Utility.ShowMsgIfCodeSysInstanceRunning(msg, out isUserAbortedCurrentInstallation);
                        }

                }
            }
            return isUserAbortedCurrentInstallation = false;
        }


        /// <summary>
        /// This function displays warning message if gateway instance is in running state.
        /// </summary>
        /// <returns></returns>
        public static bool ShowMsgIfGatewayInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            bool isGatewayInstanceRunning = Utility.CheckIfGatewayInstanceRunning();
            if (isGatewayInstanceRunning)
            {
                // ask the user to opt for another action
                DialogResult userInputInstanceRunning = Utility.AskAbortRetryIgnoreConfirmation(msg);
                switch (userInputInstanceRunning)
                {
                    case DialogResult.Ignore:
                        {
                            return isUserAbortedCurrentInstallation = false;
                        }
                    case DialogResult.Abort:
                        {
                            return isUserAbortedCurrentInstallation = true;
                        }
                    default:
                        {
                            return Utility.ShowMsgIfGatewayInstanceRunning(msg, out isUserAbortedCurrentInstallation);
                        }

                }
            }
            return isUserAbortedCurrentInstallation = false;
        }

        /// <summary>
        /// This function displays a warning message and takes user confirmation 
        /// </summary>
        /// <returns></returns>
        public static bool ShowUserConfirmationMessage(string msg, out bool isYesResult)
        {
            // ask the user to opt for another action
            DialogResult userConfirmation = MessageBox.Show(msg, Utility.GetAppProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (userConfirmation == DialogResult.Yes)
            {
                isYesResult = true;
                return true;
            }

            isYesResult = false;
            // The return value is always true; only the out flag reports the user's answer.
            return true;
        }

        /// <summary>
        /// This function displays yes\no message message and takes user confirmation 
        /// </summary>
        /// <returns></returns>
        public static bool AskYesNoConfirmation(string msg, out bool isYesResult)
        {
            // ask the user to opt for another action
            DialogResult userConfirmation = MessageBox.Show(msg, Utility.GetAppProductName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (userConfirmation == DialogResult.Yes)
            {
                isYesResult = true;
                return true;
            }

            isYesResult = false;
            return true;
        }


        public static void AskYesNoCancelConfirmation(string msg, out bool isYesResult, out bool isCancelled)
        {
            isCancelled = false;
            // ask the user to opt for another action
            DialogResult userConfirmation = MessageBox.Show(msg, GetAppProductName(), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);           
            // Yes returns true in the flag; No leaves it false.
            if (userConfirmation == DialogResult.Yes)
            {
                isYesResult = true;                
                return;
            }

            if (userConfirmation == DialogResult.Cancel)
            {
                isYesResult = false;
                isCancelled = true;
                return;
            }

            isYesResult = false;               
        }

        /// <summary>
        /// This function displays warning message if OPCConfig instance is in running state.
        /// </summary>
        /// <returns></returns>
        public static bool ShowMsgIfOPCConfigInstanceRunning(string msg, out bool isUserAbortedCurrentInstallation)
        {
            bool isInstanceRunning = Utility.CheckIfOPCConfigInstanceRunning();
            if (isInstanceRunning)
            {
                // ask the user to opt for another action
                DialogResult userInputInstanceRunning = Utility.AskAbortRetryIgnoreConfirmation(msg);
                switch (userInputInstanceRunning)
                {
                    case DialogResult.Ignore:
                        {
                            return isUserAbortedCurrentInstallation = false;
                        }
                    case DialogResult.Abort:
                        {
                            return isUserAbortedCurrentInstallation = true;
                        }
                    default:
                        {
                            return Utility.ShowMsgIfOPCConfigInstanceRunning(msg, out isUserAbortedCurrentInstallation);
                        }

                }
            }
            return isUserAbortedCurrentInstallation = false;
        }

        /// <summary>
        /// This method updates the registry to mark the License accepted by the user 
        /// on the user profile's registry key of current user.
        /// </summary>
        /// <param name="isSetUpInstalled">CustomSetup.SetupInstalled flag value added for readability</param>
        public static void UpdateLicenseAcceptRegKey(bool isSetUpInstalled)
        {
            try
            {
                // A null registry value would throw here, and the catch only logs a warning.
                if (!RegistryUtility.GetValue("IsLicenseAccepted").Equals(isSetUpInstalled ? "1" : "0"))
                {
                    RegistryUtility.AddSubkeyValue("IsLicenseAccepted", isSetUpInstalled ? "1" : "0");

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
        /// This method checks if the component Id passed is for CBP Start Up Packages and Predefined Libraries
        /// </summary>
        /// <param name="compId">Id of the Component</param>
        /// <param name="setUpProductKey"></param>
        /// <returns>True if the given component Id is of CBP, else False</returns>
        public static bool CheckIfComponentIsCBP(Guid compId, string setUpProductKey)
        {
            Log.Detailed.Require(true);
            // The CBP component id is matched in upper case, and only when the product key also
            // matches.
            return compId.ToString().ToUpper().Equals("9C0BB46F-B721-4FF2-A751-C77FC85501E5") && InstallerUtilities.ProductKey.Equals(setUpProductKey);
        }

        /// <summary>
        /// Bring the running app to the front.
        /// </summary>
        /// <param name="exeProcess">the application handle</param>
        public static void BringRunningAppToFront(Process exeProcess)
        {
            Log.Detailed.Require(exeProcess != null);

            IntPtr hdlExe = exeProcess.MainWindowHandle;

            // A minimised window is restored first, since bringing it forward does not restore it.
            if (NativeMethods.IsIconic(hdlExe))
            {
                NativeMethods.ShowWindow(hdlExe, NativeMethods.SW_RESTORE);
            }

            NativeMethods.SetForegroundWindow(hdlExe);
        }

        /// <summary>
        /// This method  gets the installed version of AB
        /// </summary>
        /// <returns></returns>
        private static String GetABInstalledVersion()
        {
            string InstalledVersion = RegistryUtility.GetValueFromLocalMachine("ProductVersion");
            string InstalledBuildNo = RegistryUtility.GetValueFromLocalMachine("Build");

            Version majorMinor = null;
            int build = 0;

            Version.TryParse(InstalledVersion, out majorMinor);
            // A version with only two parts has Build -1, which is taken as 0 below.
            Int32.TryParse(InstalledBuildNo, out build);

            if (majorMinor != null)
            {
                // Build comes from a separate value; a failed build parse gives 0, so "3.2.1" with
                // build "45" becomes 3.2.1.45.
                Version version = new Version(majorMinor.Major, majorMinor.Minor, Math.Max(majorMinor.Build, 0), build);
                return (null != version) ? version.ToString() : String.Empty;

            }
            else
            {
                return InstalledVersion;
            }
        }


        /// <summary>
        ///  For finding the total free space available in C drive
        /// </summary>
        /// <returns>total C drive available space in bytes</returns>
        public static long AvailableCdriveSpaceToUser()
        {
            // Only drive C is measured, whatever the install target is.
            DriveInfo info = new DriveInfo("c");
            return info.AvailableFreeSpace;
        }


        /// <summary>
        /// This method formats the number of bytes given to correct format of Mb Gb etc
        /// </summary>
        /// <param name="bytes">number of bytes</param>
        /// <returns>returns the value with correct format</returns>
        public static string FormatByteSize(double bytes)
        {
            try
            {
                string[] sizes = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB", "ZB", "YB" };


                // Adjust the format of the output based on the number of bytes
                int i = 0;
                // Dividing at least once means input under 1024 bytes is still shown in KB: 512
                // gives "0.5 KB".
                do
                {
                    // Divide the value by 1024
                    bytes /= 1024;

                    // Find the first constant that applies
                    i++;
                } while (bytes > 1024);


                // Round to 1 decimal place, then add the constant
                // to the value
                return string.Format("{0:0.0} {1}", bytes, sizes[i]);
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation(ex.Message);
            }

            return bytes.ToString() + " bytes.";
        }

        /// <summary>
        /// This function copies the directory and its contents to destination path, similar to xcopy command line utility
        /// Similar to File.Copy(), this method uses "Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory" exposed by framework.
        /// Either this or "Microsoft.VisualBasic.MyServices.FileSystemProxy.CopyDirectory" can be used
        /// </summary>    
        /// <param name="sourceDirectoryName">Source Directory Full Path</param>
        /// <param name="destinationDirectoryName">Destination Directory Full Path</param>        
        public static void CopyDirectoryWithRetry(string sourceDirectoryName, string destinationDirectoryName, Boolean overwrite)
        {
            RetryHelper.DoWithRetry(() =>
            {
				Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(sourceDirectoryName, destinationDirectoryName, overwrite);

            }, true);
        }

        /// <summary>
        /// This method rounds the value to the given number of decimal places
        /// </summary>   
        /// <returns>Rounded value</returns>  
        private static double RoundOfValue(double value, int noOfDecimalValuesToReturn)
        {
            return Math.Round(value, noOfDecimalValuesToReturn, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// Disposes the event wait handle.
        /// </summary>
        public static void DisposeEventWaitHandle()
        {
            if (appInstanceCheckEvent != null)
            {
                appInstanceCheckEvent.Dispose();
                // Clearing the field lets later instance checks start fresh.
                appInstanceCheckEvent = null;
            }
        }

        /// <summary>
        /// Gets the release XML download link.
        /// </summary>
        /// <param name="filePath">Local Release XML Full Path</param>
        /// <returns>Weblink if successfully otherwise returns String.Empty</returns>
        public static string GetReleaseXMLDownloadLink(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                return string.Empty;
            }

            try
            {
                XElement parsedLocalXmlDoc = XElement.Load(filePath);

                // The element name is joined to the stylesheet namespace; only the first match is
                // used.
                var localReleaseXmlDownloadNode = parsedLocalXmlDoc.Elements(Constants.DAEINSTALLER_DESCRIPTION_STYLESHEET + "ReleaseInfoFile")
                                                                    .Select(releaseInfoNode => releaseInfoNode)
                                                                      .FirstOrDefault();

                return localReleaseXmlDownloadNode != null && !string.IsNullOrEmpty(localReleaseXmlDownloadNode.Value) ? localReleaseXmlDownloadNode.Value.Trim() : string.Empty;

            }
            catch (Exception exp)
            {
                Log.Detailed.LogWarning("Error in loading/ parsing file : " + filePath, exp.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// This function will decide whethere the ODFA project is new or old,
        /// Old project we will search for additional option descriptions in step specific folder. first we will search for OptionSetDesc file so in the OOB package we will
        /// name additional option description for an option set as OptionSetDesc file name with extension ".AddnOptionSetDesc".
        /// By this we can decide whether the project is new or old.
        /// </summary>
        /// <param name="packageDirectory">Download folder of the option selections from step files</param>
        /// <returns>returns List of .AddnOptionSetDesc files if it is old project else returns null</returns>
        public static IList<string> GetOptionSetDescFilesForAdditionalOptionDesc(string packageDirectory)
        {
            try
            {
                // if package directory is not present then return null.
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // get all the  *.AddnOptionSetDesc files from download directory.
                return Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// Log file path.
        /// </summary>
        [Obsolete]
        public static string LogFilePath = string.Empty;
      #endregion
    }
   

}
