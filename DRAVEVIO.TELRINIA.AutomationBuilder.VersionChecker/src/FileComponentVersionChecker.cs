using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Version checker for File component
    /// </summary>
    internal class FileComponentVersionChecker : ComponentVersionChecker
    {
        /// <summary>
        /// Gets or sets the print log type, full/short
        /// </summary>
        private bool IsPrintFullLog { get; set; }

        /// <summary>
        /// Holds key file id and path as key value pair
        /// </summary>
        private readonly Dictionary<string, string> _keyFileIdPathColl;

        /// <summary>
        /// Holds the installed component version
        /// </summary>
        private Version _compInstalledVersion;

        /// <summary>
        /// Holds string version provided in the xml
        /// </summary>
        private readonly string _compXmlVersion;

        /// <summary>
        /// Holds the parsed version of version provided in the xml
        /// </summary>
        private Version _parsedVersion;

        /// <summary>
        /// Holds the installed date
        /// </summary>
        private readonly DateTime _date;

        private readonly string _compDescId;

        private readonly string _compName;
       
        /// <summary>
        /// Initializes a new instance of <see cref="FileComponentVersionChecker"/>
        /// </summary>
        /// <param name="keyFileCollection">Input key file collection</param>
        /// <param name="compVersion">Input component version</param>
        public FileComponentVersionChecker(Dictionary<string, string> keyFileCollection, string compVersion)
        {
            _keyFileIdPathColl = keyFileCollection;
            _compXmlVersion = compVersion;
        }

        public FileComponentVersionChecker(Dictionary<string, string> keyFileCollection, string compVersion, string compDescId, string compName) : this(keyFileCollection, compVersion)
        {
            _compDescId = compDescId;
            _compName = compName;
        }

        /// <summary>
        /// Gets the component installed version
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            get { return _compInstalledVersion; }
        }

        /// <summary>
        /// Gets the componet date
        /// </summary>
        public override DateTime ComponentInstalledDate
        {
            get { return _date; }
        }

        /// <summary>
        /// Checks if the current object is installed with matching version
        /// Default value is returned as NotInstalled
        /// </summary>
        /// <returns>If found - returns as installed else False</returns>
        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {

            // Only a null collection is rejected here; an empty one makes the component count as
            // installed.
            Log.Detailed.Require(_keyFileIdPathColl != null, "FileComponent: Key files list is empty to perform install check.");

            ComponentInstalledStatus installedStatus = ComponentInstalledStatus.NotInstalled;
            // Short logging by default; an exception switches to the full collected log.
            IsPrintFullLog = false;
            var logMsg = "FileComponent Name: " + _compName + ", Version: " + _compXmlVersion + ", Id " + _compDescId;
            StringBuilder logMessages = new StringBuilder();
            logMessages.AppendLine(logMsg);
            try
            {
                if (CheckIfComponentIsInstalled(_keyFileIdPathColl, ref logMessages) == ComponentInstalledStatus.Installed)
                {
                    installedStatus = ComponentInstalledStatus.Installed;
                    // The description version is reported as installed because matching hashes
                    // prove that version; it is null if that text does not parse.
                    _compInstalledVersion = Version.TryParse(_compXmlVersion, out _parsedVersion) ? _parsedVersion : null;
                }
                else if (ComponentInfoList != null && ComponentInfoList.Count > 0)
                {
                    IEnumerable<IComponentInfo> filteredCompInfoList = ComponentInfoList;
                    if (!string.IsNullOrEmpty(_compXmlVersion))
                    {
                        // Entries with the same version as this one are skipped, since their files
                        // were just checked.
                        filteredCompInfoList = ComponentInfoList.Where(x => !x.CompVersion.Equals(_compXmlVersion));
                    }
                    if (filteredCompInfoList.Any())
                    {
                        // The first other entry whose files all match decides the installed
                        // version; list order matters.
                        var matchedComponentInfo = filteredCompInfoList.FirstOrDefault(x => CheckIfComponentIsInstalled(x.CollKeyFiles, ref logMessages) == ComponentInstalledStatus.Installed);
                        if (matchedComponentInfo != null)
                        {
                            installedStatus = GetInstallationStatus(_compXmlVersion, matchedComponentInfo.CompVersion);
                            _compInstalledVersion = Version.TryParse(matchedComponentInfo.CompVersion, out _parsedVersion) ? _parsedVersion : null;
                        }
                    }
                }
                logMessages.AppendLine(string.Format("Version of FileComponent: {0}", _compInstalledVersion));
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                IsPrintFullLog = true;
                installedStatus = ComponentInstalledStatus.SystemError;
            }
            finally
            {
                // Logging runs in finally so a status line is written even when the check fails.
                PrintLog(logMessages, logMsg, installedStatus, IsPrintFullLog);
            }
            return installedStatus;
        }

        /// <summary>
        /// Checks the files available in the provided paths
        /// </summary>
        /// <param name="keyFiles">Input key files collection</param>
        /// <param name="logMessages">Log messages</param>
        /// <returns>ComponentInstalledStatus</returns>
        private ComponentInstalledStatus CheckIfComponentIsInstalled(Dictionary<string, string> keyFiles, ref StringBuilder logMessages)
        {
            ComponentInstalledStatus installedStatus = ComponentInstalledStatus.Installed;
            try
            {
                // All files must exist and match their MD5 hash; the first failure stops the loop.
                foreach (KeyValuePair<string, string> item in keyFiles)
                {
                    string expectedKeyHash = item.Key;
                    string filePath = item.Value;
                    string fileName = Path.GetFileNameWithoutExtension(filePath);

                    if (!File.Exists(filePath))
                    {
                        logMessages.AppendLine("File: '" + filePath + "' does not exist.");
                        installedStatus = ComponentInstalledStatus.NotInstalled;
                        break;
                    }
                    if (!HashCheckUtility.CheckIfHashedFilesEqual(filePath, HashAlgorithmType.MD5, expectedKeyHash, ref logMessages))
                    {
                        logMessages.AppendLine("File hash of '" + fileName + "' does not matches.");
                        installedStatus = ComponentInstalledStatus.NotInstalled;
                        break;
                    }
                    logMessages.AppendLine(string.Format("Creation Time of {0}: {1}", fileName, File.GetCreationTime(filePath)));
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                IsPrintFullLog = true;
                installedStatus = ComponentInstalledStatus.SystemError;
            }
            return installedStatus;
        }

        private ComponentInstalledStatus GetInstallationStatus(string expectedVersion, string installedCompVersion)
        {
            ComponentInstalledStatus installedStatus = ComponentInstalledStatus.Unknown;
            Version compInstalledVersion = Version.TryParse(installedCompVersion, out _parsedVersion) ? _parsedVersion : null;
            // This tests the string, not the parsed version, so an unparsable version reaches the
            // compare with null and comes back as -2.
            if (installedCompVersion != null)
            {
                // Arguments here are expected then installed, the reverse of the package checker,
                // so the signs are flipped: negative means the installed one is newer.
                int compareResult = this.CompareVersionRangeResult(expectedVersion, compInstalledVersion);
                if (compareResult == 0)
                {
                    installedStatus = ComponentInstalledStatus.Installed;
                }
                else if (compareResult == -2)
                {
                    installedStatus = ComponentInstalledStatus.NotInstalled;
                }
                else if (compareResult < 0)
                {
                    installedStatus = ComponentInstalledStatus.NewerVersionInstalled;
                }
                else if (compareResult > 0)
                {
                    installedStatus = ComponentInstalledStatus.OlderVersionInstalled;
                }
            }
            return installedStatus;
        }
        /// <summary>
        /// Print the log in concise manner or as per verbose mode
        /// </summary>
        /// <param name="logMessages"></param>
        /// <param name="headlineLog"></param>
        /// <param name="isPrintFullLogs"></param>
        private void PrintLog(StringBuilder logMessages, string headlineLog, ComponentInstalledStatus installedStatus, bool isPrintFullLogs = false)
        {
            if (isPrintFullLogs)
            {
                Log.Detailed.LogInformation(logMessages.ToString());
            }
            else
            {
                Log.Detailed.LogInformation(headlineLog + string.Format(", Installation status: {0}", installedStatus));
            }
        }

        /// <summary>
        /// Compare input range version string with installed version instance
        /// </summary>
        /// <param name="inputVersionRange">Input version range string</param>
        /// <param name="productFoundVersion">Installed Product version</param>
        /// <returns>returns the comparison result as int
        /// 0 if inputVersionRange matches productInstalledVersion
        /// &lt; 0 inputVersionRange is less than productInstalledVersion
        /// &gt; 0 inputVersionRange is greater than productInstalledVersion
        /// -2 input version provided is not of acceptable format</returns>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            try
            {
                //Swap input arguments for comparison result
                return VersionComparer.CompareVersionStrings(inputVersionRange, productFoundVersion.ToString());
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex, "Error while comparing versions of filelist component - " + _compName);
                // -2 maps to not installed in the caller, so compare errors never raise.
                return -2;
            }
        }
    }
}
