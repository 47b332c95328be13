using System;
using System.Collections.Generic;
using System.IO;

using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// A class defined to represent the keyfiles. A keyfile is one of the following:
    /// 1. [Software] element under [File] node
    /// 2. [File] node
    /// 3. [Version] element under [File] node
    /// </summary>
    public class KeyFileCollection
    {
        /// <summary>
        /// KeyFiles <see cref="List{KeyFileResolved}"/>
        /// </summary>
        public List<KeyFileResolved> KeyFiles { get; set; } = new List<KeyFileResolved>();

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyFileCollection"/> class.
        /// </summary>
        /// <param name="keyFiles">An array stores the fields of key file.</param>
        /// <param name="version">An version of the key file. probably Fileversion of key file</param>
        /// <param name="regPathVersion">An version of the key file in registry.</param>
        public KeyFileCollection(KeyFile[] keyFiles, string version = null, string regPathVersion = null)
        {
            // Both values are needed to set a version; a version string alone is ignored, and an
            // invalid one throws.
            if (version != null && !string.IsNullOrEmpty(regPathVersion))
            {
                this.Version = new Version(version);
                this.RegPathVersion = regPathVersion;
            }

            if (keyFiles != null && keyFiles.Length > 0)
            {
                foreach (KeyFile keyFile in keyFiles)
                {
                    KeyFileResolved keyFileResolved = new KeyFileResolved();

                    // Environment variables are expanded only when the folder contains a percent
                    // sign.
                    if (keyFile.DestinationFolder.Contains("%"))
                    {
                        // resolve environment variables
                        keyFile.DestinationFolder = Utility.ResolveEnvironmentVariablesInString(keyFile.DestinationFolder);
                    }

                    // Trim removes invalid path characters only at the ends, not inside the path.
                    keyFile.DestinationFolder = keyFile.DestinationFolder.Trim(Path.GetInvalidPathChars());

                    string keyFilePath;
                    if (string.IsNullOrEmpty(keyFile.DestinationInstallerProductKey))
                    {
                        keyFilePath = Path.Combine(keyFile.DestinationFolder, keyFile.Name);
                    }
                    else
                    {
                        // With a product key the folder is made relative by stripping leading dots
                        // and backslashes, for example ".\\bin" becomes "bin", so it can be joined
                        // to that product's install location later.
                        keyFilePath = Path.Combine(keyFile.DestinationFolder.TrimStart('.', '\\'), keyFile.Name);
                        keyFileResolved.ProductKeyInstallLocation = keyFile.DestinationInstallerProductKey;
                    }

                    keyFileResolved.HashKey = keyFile.HashKey;
                    keyFileResolved.Path = keyFilePath;
                    this.KeyFiles.Add(keyFileResolved);
                }
            }
        }

        /// <summary>
        /// Gets or sets version of the key file.
        /// </summary>
        public Version Version { get; set; }

        /// <summary>
        /// Gets or sets RegPathVersion of the key file.
        /// </summary>
        public string RegPathVersion { get; set; }
    }

    /// <summary>
    /// A Class for representing a resolved key file always with an absolute file path.
    /// </summary>
    public class KeyFileResolved
    {
        /// <summary>
        /// Gets or sets HashKey
        /// </summary>
        public string HashKey { get; set; }

        /// <summary>
        /// Gets or sets Path
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets ProductKeyInstallLocation
        /// </summary>
        public string ProductKeyInstallLocation { get; set; }
    }
}
