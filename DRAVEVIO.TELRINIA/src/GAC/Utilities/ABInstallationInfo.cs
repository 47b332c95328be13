using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.GAC.Utilities
{
    /// <summary>
    /// Contains information about Automation Builder installation
    /// </summary>
    public sealed class ABInstallationInfo : Interfaces.IABInstallationInfo
    {
        #region ConstantVariables

        /// <summary>
        /// Registry property:AB Product display version
        /// </summary>
        private const string DISPLAY_VERSION = "VersionString";

        /// <summary>
        /// Registry property:AB Product installation location
        /// </summary>
        private const string INSTALL_LOCATION = "InstallLocation";

        /// <summary>
        /// Registry property:AB Product install date.
        /// </summary>
        private const string INSTALL_DATE = "InstallDate";

        /// <summary>
        /// Registry property:AB Product name.
        /// </summary>
        private const string DISPLAY_NAME = "ProductName";

        #endregion

        #region Property Variables
        /// <summary>
        /// A null field means the value has not been read yet; a failed read stores an empty string
        /// and is never retried.
        /// </summary>
        private string _displayVersion;
        private string _installLocation;
        private string _installDate;
        private string _displayName;
        private string _executableName;
        #endregion

        #region IABInstallationInfoMembers

        /// <summary>
        /// Returns AB product product key GUID.
        /// </summary>
        public string ProductKey                { get; private set; }

        /// <summary>
        /// Returns display version of the AB product.
        /// </summary>
        public string DisplayVersion
        {
            // The value is read from the installer database on first access and then cached.
            get
            {
                if (_displayVersion == null)
                {
                    _displayVersion = GetRegistryProperty(DISPLAY_VERSION);
                }

                return _displayVersion;
            }
        }

        /// <summary>
        /// Returns install location of the AB product.
        /// </summary>
        public string InstallLocation
        {
            get
            {
                if (_installLocation == null)
                {
                    _installLocation = GetRegistryProperty(INSTALL_LOCATION);
                }

                return _installLocation;
            }
        }

        /// <summary>
        /// Returns AB product installation date.
        /// </summary>
        public string InstallDate
        {
            get
            {
                if (_installDate == null)
                {
                    _installDate = GetRegistryProperty(INSTALL_DATE);
                }

                return _installDate;
            }
        }

        /// <summary>
        /// Returns display name of the AB product.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_displayName == null)
                {
                    _displayName = GetRegistryProperty(DISPLAY_NAME);
                }

                return _displayName;
            }
        }

        /// <summary>
        /// Gets executable file name,
        /// </summary>
        public string ExecutableName
        {
            get
            {
                // The executable name is derived from the last folder of the install location; for
                // example, ...\AutomationBuilder becomes "AutomationBuilder.exe". A value set
                // explicitly takes precedence.
                if(_executableName == null && !string.IsNullOrEmpty(InstallLocation))
                {
                    _executableName = new DirectoryInfo(InstallLocation).Name + ".exe";
                }

                return _executableName;
            }
            set { _executableName = value; }
        }

        #endregion


        #region Constructors
        /// <summary>
        /// Private constructor
        /// </summary>
        /// <param name="productKey">Product key of AB product.</param>
        private ABInstallationInfo(string productKey)
        {
            ProductKey = productKey;
        }


        #endregion

        #region Methods
        /// <summary>
        /// Gets new instance of ABInstallationInfo with given productkey.
        /// </summary>
        /// <param name="productKey">Product key</param>
        /// <returns>ABInstallationInfo instance.</returns>
        public static ABInstallationInfo GetInstance(string productKey)
        {
            // Each call creates a separate instance with its own cache; instances are not shared.
            return new ABInstallationInfo(productKey);
        }

        /// <summary>
        /// Gets AB installation information from registry.
        /// </summary>
        /// <param name="registryProperty">Name of the registy property to be retrieved.</param>
        /// <returns>Registry property value.</returns>
        private string GetRegistryProperty(string registryProperty)
        {
            // Any failure, including an unknown product or a value that is too long for the
            // buffer, yields an empty string.
            string propVal = string.Empty;

            try
            {
                // The buffer size is passed in characters and updated by the call.
                int iLength = 1024;
                System.Text.StringBuilder sbPropertyValue = new System.Text.StringBuilder(iLength);

                // A return value of 0 means success; any other code leaves propVal empty.
                if (NativeMethods.MsiGetProductInfo(ProductKey, registryProperty, sbPropertyValue, ref iLength) == 0)
                {
                    propVal = sbPropertyValue.ToString();
                }
            }
            catch (Exception ex)
            {
                Log.GacUtilities.LogError(ex);
            }

            return propVal;
        }
        #endregion
    }
}
