/*
 * Looks up keys for the installer pages in an ini repository file that sits beside the
 * application. The constructor finds the file, reads the application name from app settings and
 * records whether the install mode is Setup. The first lookup loads the Common section and one
 * product section chosen from the name and mode, then caches them. Later lookups scan that cache
 * in order and turn each value they find into an environment-expanded or absolute path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities.IO.IniFile;
using Microsoft.Win32;
using DRAVEVIO.TELRINIA.RenviLia.Core;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common
{
    /// <summary>
    /// Each member's description is the exact section name read from the ini file. None has no
    /// description and stands for an unrecognised application.
    /// </summary>
    public enum IniSection
    {
        None,
        [EnumDescription("Common")]
        Common,
        [EnumDescription("AB_Setup")]
        AB_Setup,
        [EnumDescription("AB_InstallationManager")]
        AB_InstallationManager,
        [EnumDescription("VirtualDrives_Setup")]
        VirtualDrives_Setup,
        [EnumDescription("VirtualDrives_InstallationManager")]
        VirtualDrives_InstallationManager,
        [EnumDescription("Zenon_Setup")]
        Zenon_Setup,
        [EnumDescription("Zenon_InstallationManager")]
        Zenon_InstallationManager,
        [EnumDescription("DriveManagerSimatic_Setup")]
        DriveManagerSimatic_Setup,
        [EnumDescription("DriveManagerSimatic_InstallationManager")]
        DriveManagerSimatic_InstallationManager,
    }

    public class SetupRepository
    {
        #region Data

        private string _applicationName;
        /// <summary>
        /// True only for InstallMode.Setup; any other mode that is not None selects the
        /// InstallationManager section.
        /// </summary>
        private bool _isSetup;

        private string _iniFilePath;
        /// <summary>
        /// Stays null until the first lookup, so null marks that nothing has been loaded yet.
        /// </summary>
        private List<IniFileSection> _iniFileSections = null;

        #endregion

        #region Impl


        /// <summary>
        /// InstallerDataMgr must already hold the installation mode, because the mode is read here
        /// once and fixed in _isSetup.
        /// </summary>
        public SetupRepository()
        {
            _iniFilePath = GetIniFile();
            Log.Detailed.Require(File.Exists(_iniFilePath), "Could not find the installer repository ini file");

            _applicationName = Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName);
            Log.Detailed.Require(!string.IsNullOrEmpty(_applicationName), "Invalid application name, could not load ini file.");

            Log.Detailed.Require(InstallerDataMgr.Instance.InstallationMode != InstallMode.None, "Invalid installation mode, could not load ini file.");
            _isSetup = (InstallerDataMgr.Instance.InstallationMode == InstallMode.Setup) ? true : false;
        }

        private string GetIniFile()
        {
            // The configured name is taken relative to Application.StartupPath. A rooted name from
            // settings replaces it, because Path.Combine returns the second path when that path is
            // rooted.
            string iniFile = Path.Combine(Application.StartupPath, Utility.GetValueFromAppSettings("InstallerRepositoryIniFile"));
            Log.Detailed.Require(!string.IsNullOrEmpty(iniFile) || !File.Exists(iniFile), "Could not find the installer repository ini file");

            return iniFile;
        }

        private void ReadIniRepositoryFile()
        {
            IniSection section = GetInstallerIniSection();

            // Common is read before the product section, and lookups return the first match, so a
            // key found in both sections takes its value from Common.
            string sectionName = Utility.GetEnumDescriptionFrom(IniSection.Common);
            List<IniFileSection> commonSections = IniFileUtil.ReadIniFileOrdered(_iniFilePath, sectionName);
            if (commonSections != null && commonSections.Any())
            {
                _iniFileSections.AddRange(commonSections);
            }

            sectionName = Utility.GetEnumDescriptionFrom(section);
            List<IniFileSection> productSections = IniFileUtil.ReadIniFileOrdered(_iniFilePath, sectionName);
            if (productSections != null && productSections.Any())
            {
                _iniFileSections.AddRange(productSections);
            }
        }

        public string GetIniFileItemValue(string key)
        {
            string value = String.Empty;
            if (_iniFileSections == null)
            {
                // The list is created before reading because ReadIniRepositoryFile appends to it.
                // Once the list exists the file is never read again, even if the read added
                // nothing.
                _iniFileSections = new List<IniFileSection>();
                ReadIniRepositoryFile();
            }

            bool found = false;
            if (_iniFileSections != null)
            {
                // Searches in load order: the inner break stops at the first matching key, and the
                // outer break then leaves the section loop.
                foreach (var section in _iniFileSections)
                {
                    if (section.Entries != null && section.Entries.Any())
                    {
                        foreach (KeyValuePair<string, string> pair in section.Entries)
                        {
                            if (pair.Key == key)
                            {
                                value = pair.Value;
                                found = true;
                                break;
                            }
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }

            // A key that is missing, or present with an empty value, returns String.Empty
            // unchanged.
            if (found && !String.IsNullOrEmpty(value))
            {
                // A value containing % is only expanded; it skips the relative-path step below.
                if (value.Contains("%"))
                {
                    value = InstallerUtilities.ResolveEnvironmentVariablesInString(value);
                }
                else
                {
                    // Relative values resolve against the executing assembly's folder, not the
                    // startup path used for the ini file, so Tools\run.exe becomes that folder
                    // plus Tools\run.exe. Every non-rooted value without % gets this step, whether
                    // or not it is a path.
                    if (!Path.IsPathRooted(value))
                    {
                        string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                        value = Path.Combine(directory, value);
                    }
                }
            }

            return value;
        }

        private IniSection GetInstallerIniSection()
        {
            IniSection result = IniSection.None;
            // Names must match exactly, including case. For example, zenon in Setup mode gives
            // Zenon_Setup, and any other name leaves None.
            switch (_applicationName)
            {
                case "Automation Builder":
                    {
                        result = (true == _isSetup) ? IniSection.AB_Setup : IniSection.AB_InstallationManager;
                        break;
                    }
                case "Virtual Drives":
                    {
                        result = (true == _isSetup) ? IniSection.VirtualDrives_Setup : IniSection.VirtualDrives_InstallationManager;
                        break;
                    }
                case "Drive Manager Simatic":
                    {
                        result = (true == _isSetup) ? IniSection.DriveManagerSimatic_Setup : IniSection.DriveManagerSimatic_InstallationManager;
                        break;
                    }
                case "zenon":
                    {
                        result = (true == _isSetup) ? IniSection.Zenon_Setup : IniSection.Zenon_InstallationManager;
                        break;
                    }
            }
            return result;
        }
        #endregion
    }
}
