/*
 * Holds the install and update details of one component for a patch update, as a plain data object
 * behind IComponentInstallData. Every property reads and writes its own private field with no
 * checks or side effects, so callers must fill in the values they need before they read them.
 */
using System;

using DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Implementation IComponentInstallData for Patch update
    /// New component to be installed and Newer version of an existing component
    /// </summary>
    public class UpdateComponentDetails : IComponentInstallData
    {
        private string compDescId;
        public string CompDescId
        {
            get { return compDescId; }
            set { compDescId = value; }
        }

        private string compDescription;
        public string CompDescription
        {
            get { return compDescription; }
            set { compDescription = value; }
        }

        private string compDescVersion;
        public string CompDescVersion
        {
            get { return compDescVersion; }
            set { compDescVersion = value; }
        }

        private string updateCompDescription;
        public string UpdateCompDescription
        {
            get { return updateCompDescription; }
            set { updateCompDescription = value; }
        }

        /// <summary>
        /// Kept as a System.Version, while CompDescVersion is a plain string, so comparing the two
        /// needs that string to be parsed first.
        /// </summary>
        private Version updateCompDescVersion;
        public Version UpdateCompDescVersion
        {
            get { return updateCompDescVersion; }
            set { updateCompDescVersion = value; }
        }

        private string compInstalledProductKey;
        public string CompInstalledProductKey
        {
            get { return compInstalledProductKey; }
            set { compInstalledProductKey = value; }
        }

        private bool bIsInstallCheckInfoProvided;
        /// <summary>
        /// Holds the installed version as a System.Version, so it can be compared with
        /// UpdateCompDescVersion using Version's comparison operators; it stays null until set.
        /// </summary>
        private Version compInstalledProductVersion;
        public Version CompInstalledProductVersion
        {
            get { return compInstalledProductVersion; }
            set { compInstalledProductVersion = value; }
        }

        private string compName;
        public string CompName
        {
            get { return compName; }
            set { compName = value; }
        }

        /// <summary>
        /// Starts as DateTime.MinValue until DateOfInstall is assigned.
        /// </summary>
        private DateTime dateOfInstall;
        /// <summary>
        /// Backed by bInstallAlways, which is declared below this property; it reads false until
        /// set.
        /// </summary>
        public bool InstallAlways
        {
            get { return bInstallAlways; }
            set { bInstallAlways = value; }
        }

        private bool bInstallAlways;
        public bool IsInstallCheckInfoProvided
        {
            get { return bIsInstallCheckInfoProvided; }
            set { bIsInstallCheckInfoProvided = value; }
        }

        /// <summary>
        /// Both fields start at the zero value of their enum types until their properties are
        /// assigned.
        /// </summary>
        private UpdateAction updateAction;
        private ComponentType compType;

        public UpdateAction UpdateAction
        {
            get { return updateAction; }
            set { updateAction = value; }
        }

        public DateTime DateOfInstall
        {
            get { return dateOfInstall; }
            set { dateOfInstall = value; }
        }

        public ComponentType CompType
        {
            get { return compType; }
            // Stores any value as given, with no check that it is a defined ComponentType member.
            set
            {
                compType = value;
            }
        }

        /// <summary>
        /// Read-only with no backing field, so it always returns an empty string and cannot be
        /// changed.
        /// </summary>
        public string OptionName { get { return string.Empty; } }

    }
}
