/*
 * Holds one component's update and install details as a plain data object behind the
 * IComponentInstallData interface. Each property reads or writes its own private field, with no
 * validation, conversion or links between fields, so callers fill the values in any order and read
 * them back unchanged.
 */
using System;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    public class UpdateComponentDetails : IComponentInstallData
    {
        string compDescId;
        string compDescription;
        /// <summary>
        /// Kept as a free-form string, unlike the Version-typed update and installed-product
        /// versions, so no version format is checked when it is assigned.
        /// </summary>
        string compDescVersion;
        string updateCompDescription;
        Version updateCompDescVersion;
        string compInstalledProductKey;
        /// <summary>
        /// Stored on its own; nothing here sets it from the installed-product key or version, so
        /// callers must keep it consistent with those fields.
        /// </summary>
        bool bIsInstallCheckInfoProvided;
        Version compInstalledProductVersion;
        string compName;
        DateTime dateOfInstall;
        bool bInstallAlways;
        UpdateAction updateAction;
        VersionChecker.ComponentType compType;

        /// <summary>
        /// Fields keep their defaults until set: strings and Versions are null, both flags are
        /// false, the install date is DateTime.MinValue and each enum holds its zero value. Readers
        /// should expect these values for any property that was never assigned.
        /// </summary>
        public UpdateComponentDetails()
        {
        }

        public string CompDescId
        {
            get
            {
                return compDescId;
            }

            set
            {
                compDescId = value;
            }
        }

        public string CompDescription
        {
            get
            {
                return compDescription;
            }

            set
            {
                compDescription = value;
            }
        }
        public string CompDescVersion
        {
            get
            {
                return compDescVersion;
            }

            set
            {
                compDescVersion = value;
            }
        }

        public string UpdateCompDescription
        {
            get
            {
                return updateCompDescription;
            }

            set
            {
                updateCompDescription = value;
            }
        }

        /// <summary>
        /// The setter stores the given Version reference as is, including null.
        /// </summary>
        public Version UpdateCompDescVersion
        {
            get
            {
                return updateCompDescVersion;
            }

            set
            {
                updateCompDescVersion = value;
            }
        }

        public string CompInstalledProductKey
        {
            get
            {
                return compInstalledProductKey;
            }

            set
            {
                compInstalledProductKey = value;
            }
        }

        public Version CompInstalledProductVersion
        {
            get
            {
                return compInstalledProductVersion;
            }

            set
            {
                compInstalledProductVersion = value;
            }
        }

        public string CompName
        {
            get
            {
                return compName;
            }

            set
            {
                compName = value;
            }
        }

        public bool InstallAlways
        {
            get
            {
                return bInstallAlways;
            }

            set
            {
                bInstallAlways = value;
            }
        }

        public bool IsInstallCheckInfoProvided
        {
            get
            {
                return bIsInstallCheckInfoProvided;
            }

            set
            {
                bIsInstallCheckInfoProvided = value;
            }
        }

        public UpdateAction UpdateAction
        {
            get
            {
                return updateAction;
            }

            set
            {
                updateAction = value;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue if never assigned, and the value's Kind is neither set nor
        /// converted here.
        /// </summary>
        public DateTime DateOfInstall
        {
            get
            {
                return dateOfInstall;
            }

            set
            {
                dateOfInstall = value;
            }
        }

        public VersionChecker.ComponentType CompType
        {
            get
            {
                return compType;
            }

            set
            {
                compType = value;
            }
        }

        /// <summary>
        /// Has no backing field or setter and returns string.Empty whatever the other properties
        /// hold.
        /// </summary>
        public string OptionName
        {
            get { return string.Empty; }
        }
    }
}
