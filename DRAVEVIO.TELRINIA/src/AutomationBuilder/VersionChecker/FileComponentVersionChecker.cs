using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Class to check file component version and match with input version
    /// </summary>
    public class FileComponentVersionChecker : ComponentVersionChecker
    {
        private Version _compInstalledVersion;
        private List<KeyFileCollection> _keyFileCollections = new List<KeyFileCollection>();
        private string _compXmlVersion;
        private Version _parsedVersion;
        private string _compDescId;
        private string _compName;
        private StringBuilder _logMessages = new StringBuilder();

        /// <summary>
        /// Gets LogMessages
        /// </summary>
        internal string LogMessages
        {
            get
            {
                return _logMessages.ToString();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsPrintFullLog
        /// </summary>
        private bool IsPrintFullLog { get; set; } = ComponentVersionCheckerHelper.IsPrintFullLog;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="FileComponentVersionChecker"/> class.
        /// </summary>
        /// <param name="keyFileCollections">An <see cref="KeyFileCollection"/> stores the key files with hashes</param>
        /// <param name="compVersion">An Component Version from description xml.</param>
        /// <param name="compDescId">An Component Description Id.</param>
        /// <param name="compName">An Name of the component.</param>
        internal FileComponentVersionChecker(
            List<KeyFileCollection> keyFileCollections,
            string compVersion,
            string compDescId,
            string compName)
        {
            this._compDescId = compDescId;
            this._compName = compName;
            this._keyFileCollections = keyFileCollections;
            this._compXmlVersion = compVersion;
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Gets InstalledComponentVersion <see cref="System.Version"/>
        /// </summary>
        public override Version ComponentInstalledVersion
        {
            get
            {
                return _compInstalledVersion;
            }
        }

        /// <summary>
        /// Gets Component Installed Date <see cref="DateTime"/>
        /// </summary>
        public override DateTime ComponentInstalledDate
        {
            get
            {
                return default(DateTime);
            }
        }

        /// <summary>
        /// method checks if component is installed on machine or not
        /// </summary>
        /// <returns>result of component installation,true if component is installed, else false</returns>
        public override ComponentInstalledStatus CheckIfComponentInstalled()
        {
            // Only null is rejected here; an empty list is caught later and turns into a system
            // error.
            Log.Detailed.Require(_keyFileCollections != null, "FileComponent: Key files list is empty to perform install check.");

            ComponentInstalledStatus result = ComponentInstalledStatus.NotInstalled;
            string logMessage = string.Format("FileComponent Name: {0}, Version: {1}, Id {2}", _compName, _compXmlVersion, _compDescId);
            // Reset per check so messages from an earlier run are not printed again.
            _logMessages = new StringBuilder();
            this._logMessages.AppendLine(logMessage);

            try
            {
                List<ComponentInstalledStatus> statuses = new List<ComponentInstalledStatus>();
                statuses.Add(ComponentInstalledStatus.Installed);
                statuses.Add(ComponentInstalledStatus.NewerVersionInstalled);
                statuses.Add(ComponentInstalledStatus.OlderVersionInstalled);

                var installResult = CheckIfComponentIsInstalled(_keyFileCollections);
                // Newer and older results from the key files also count as present; only other
                // statuses fall back to the alternative versions.
                if (statuses.Contains(installResult))
                {
                    result = installResult;
                    // On success the installed version is reported as the description version, not
                    // one read from the machine.
                    _compInstalledVersion = Version.TryParse(this._compXmlVersion, out _parsedVersion) ? _parsedVersion : null;
                }
                else
                {
                    if (ComponentInfoList != null && ComponentInfoList.Count > 0)
                    {
                        var allFileComponents = ComponentInfoList.Where(x => (x is FileListComponentInfo)).Cast<FileListComponentInfo>();

                        if (!string.IsNullOrEmpty(_compXmlVersion))
                        {
                            // Excludes entries with the same version as this one, since those were
                            // already checked above.
                            allFileComponents = allFileComponents.Where(x => (!x.CompVersion.Equals(_compXmlVersion)));
                        }

                        if (allFileComponents.Any())
                        {
                            // compare with other versions
                            var itemFound = allFileComponents.FirstOrDefault(x => (CheckIfComponentIsInstalled(x.KeyFileCollections) == ComponentInstalledStatus.Installed));

                            if (itemFound != null)
                            {
                                // Compares this description's version with the found one to report
                                // newer or older.
                                result = GetInstallationStatus(this._compXmlVersion, itemFound.CompVersion); // try to find the target version to support install of multiple versions
                                _compInstalledVersion = Version.TryParse(itemFound.CompVersion, out _parsedVersion) ? _parsedVersion : null;
                            }
                        }
                    }
                }

                this._logMessages.AppendLine(string.Format("Version of FileComponent: {0}", _compInstalledVersion));
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception);
                // After an error the full message buffer is logged instead of the one-line
                // summary.
                IsPrintFullLog = true;
                result = ComponentInstalledStatus.SystemError;
            }
            finally
            {
                this.PrintLog(logMessage, result, IsPrintFullLog);
            }

            return result;
        }

        /// <summary>
        /// Method to check if all key file components are installed.
        /// </summary>
        /// <param name="keyFileCollections">An list to get the key files info.</param>
        /// <returns><see cref="ComponentInstalledStatus"/></returns>
        private ComponentInstalledStatus CheckIfComponentIsInstalled(List<KeyFileCollection> keyFileCollections)
        {
            ComponentInstalledStatus result = ComponentInstalledStatus.Installed;

            try
            {
                if (keyFileCollections == null || keyFileCollections.Count == 0)
                {
                    throw new Exception("No key files present to check to this compoment installation.");
                }

                foreach (KeyFileCollection keyFileCollection in keyFileCollections)
                {
                    var compResult = Utilities.ComponentDescUtil.CheckKeyFilesOfComponent(keyFileCollection, this._logMessages);

                    // Once any collection is not installed the result keeps that status; a later
                    // Installed does not reset it.
                    if (compResult != ComponentInstalledStatus.Installed)
                    {
                        result = compResult;
                    }

                    if (result != ComponentInstalledStatus.Installed)
                    {
                        // Newer keeps checking the remaining collections; any other non-installed
                        // result stops at once.
                        if (result != ComponentInstalledStatus.NewerVersionInstalled)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception);
                IsPrintFullLog = true;
                result = ComponentInstalledStatus.SystemError;
            }

            return result;
        }

        /// <summary>
        /// Method to get the component installation status by comparing expected version vs installed version.
        /// </summary>
        /// <param name="expectedVersion">The expected version from the description XML for comparing.</param>
        /// <param name="installedCompVersion">The installed version.</param>
        /// <returns><see cref="ComponentInstalledStatus"/></returns>
        private ComponentInstalledStatus GetInstallationStatus(string expectedVersion, string installedCompVersion)
        {
            ComponentInstalledStatus installedStatus = ComponentInstalledStatus.Unknown;
            Version productFoundVersion = Version.TryParse(installedCompVersion, out _parsedVersion) ? _parsedVersion : null;
            // Tests the string, not the parsed value, so an unparsable version still reaches the
            // comparison with null, where the catch returns -2.
            if (installedCompVersion != null)
            {
                int compareResult = this.CompareVersionRangeResult(expectedVersion, productFoundVersion);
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
        /// Method to print the log
        /// </summary>
        /// <param name="headlineLog">The headline log message</param>
        /// <param name="installedStatus">The installed status</param>
        /// <param name="isPrintFullLogs">default printing less log</param>
        private void PrintLog(string headlineLog, ComponentInstalledStatus installedStatus, bool isPrintFullLogs = false)
        {
            if (isPrintFullLogs)
            {
                Log.Detailed.LogInformation(this._logMessages.ToString());
            }
            else
            {
                Log.Detailed.LogInformation(headlineLog + string.Format(", Installation status: {0}", installedStatus));
            }
        }
        #endregion

        /// <summary>
        /// Method used to compare input versions.
        /// </summary>
        /// <param name="inputVersionRange">input version to compare</param>
        /// <param name="productFoundVersion">Installed Version of Product to compare with</param>
        /// <returns>Result of version comparison</returns>
        public override int CompareVersionRangeResult(string inputVersionRange, Version productFoundVersion)
        {
            try
            {
                // Argument order is expected then installed, the reverse of the package checker;
                // the signs above depend on it.
                return VersionComparer.CompareVersionStrings(inputVersionRange, productFoundVersion.ToString());
            }
            catch (Exception exception)
            {
                Log.Detailed.LogError(exception, "Error while comparing versions of filelist component - " + this._compName);
                return -2;
            }
        }
    }
}
