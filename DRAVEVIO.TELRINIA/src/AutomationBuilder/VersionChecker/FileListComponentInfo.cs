using System.Collections.Generic;

using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// File name: FileListComponentInfo.cs 
    /// Description: Implements the operations of FileListComponentInfo class.
    /// </summary>
    public class FileListComponentInfo : IComponentInfo
    {
        /// <summary>
        /// Gets or sets Component descriptor ID of the component
        /// </summary>
        public string CompDescId
        {
            get;
            set;
        }
        /// <summary>
        /// Gets Component descriptor version of the component
        /// </summary>
        public string CompVersion
        {
            get;
            set;
        }
        /// <summary>
        /// Gets component install check ID is null 
        /// </summary>
        public string CompInstallCheckId
        {
            // File-list components have no install check of their own; version checking goes
            // through the key file collections.
            get { return null; }
        }

        /// <summary>
        /// Gets copmonent install check version is null
        /// </summary>
        public string CompInstallCheckVersion
        {
            get { return null; }
        }

        /// <summary>
        /// Gets or sets the component name
        /// </summary>
        public string CompName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the component type
        /// </summary>
        public ComponentType CompType
        {
            get { return ComponentType.FileListComponent; }
        }

        /// <summary>
        /// Gets or sets the dictionary of key file collection
        /// </summary>
        public Dictionary<string, string> CollKeyFiles
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current component's Description
        /// </summary>
        public string ComponentDescription
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the current component's VersionChecker
        /// </summary>
        public ComponentVersionChecker CompVersChecker
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the component option name
        /// </summary>
        public string CompOptionName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the key file collections
        /// </summary>
        public List<KeyFileCollection> KeyFileCollections
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the subclasses of ComponentInfo class.
        /// </summary>
        /// <param name="componentDesc">Component descriptor</param>
        public FileListComponentInfo(FileListComponent componentDesc)
        {
            // A null componentDesc or General throws NullReferenceException here; no guard is
            // applied.
            CompDescId = componentDesc.General.ID;
            CompVersion = componentDesc.General.Version;
            CompName = ComponentDescUtil.GetLocalizedName(componentDesc);
            ComponentDescription = ComponentDescUtil.GetLocalizedDescription(componentDesc);
            // Must run before the checker is built, because the checker receives this list.
            KeyFileCollections = GetKeyFileCollections(componentDesc);

            // The checker gets the list reference, so later changes to KeyFileCollections are
            // visible to it.
            CompVersChecker = new FileComponentVersionChecker(KeyFileCollections, CompVersion, CompDescId, CompName);
        }

        /// <summary>
        /// Get key file collections
        /// </summary>
        /// <param name="componentDesc">File list component description</param>
        /// <returns>List of key file collections</returns>
        private List<KeyFileCollection> GetKeyFileCollections(FileListComponent componentDesc)
        {
            List<KeyFileCollection> keyFileCollections = new List<KeyFileCollection>();

            /*
             * Component with version from file_installCheck? (It is also possible that there is none.)
             * This version will be used.
             */
            if (componentDesc.File_InstallCheck?.KeyFiles?.Length > 0)
            {
                // No explicit version or registry path is passed, so the version must come from
                // the key files.
                keyFileCollections.Add(new KeyFileCollection(componentDesc.File_InstallCheck.KeyFiles, null, null));
            }
            else
            {
                // Go through FileCopy sections to find the version definition
                foreach (FileCopy fileCopy in componentDesc.FileCopy)
                {
                    /*
                     * A FileCopy Section doesn't need to have a version but a version always needs
                     * key files. Therefore as long we want to have versions we have to search for keyfiles.
                     */
                    if (!(fileCopy.KeyFiles?.Length > 0 || (!string.IsNullOrEmpty(fileCopy.Version?.Value) 
                        && !string.IsNullOrEmpty(fileCopy.Version?.regPath))))
                    {
                        continue;
                    }

                    keyFileCollections.Add(new KeyFileCollection(fileCopy.KeyFiles, fileCopy.Version?.Value, fileCopy.Version?.regPath));
                }
            }

            return keyFileCollections;
        }
    }
}
