using System;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Describes one component from the product description and owns the version checker that
    /// matches its type.
    /// </summary>
    public class ComponentInfo : IComponentInfo
    {
        private string compDesId;
        private string compDesVers;
        private string optionName;
        private string compInstallChkId;
        private string compInstallChkVers;
        private string compName;
        private ComponentType compType;
        private string compDes;
        private Dictionary<string, string> collKeyFilesIdPath;
        private ComponentVersionChecker compVersionChecker;
        private Dictionary<string, Tuple<string, string>> keyAndValueType;
        private string destinationProductKey;

        /// <summary>
        /// Initializes a new instance of <see cref="ComponentInfo"/>
        /// </summary>
        /// <param name="compDescId">Component description id</param>
        /// <param name="compDescVersion">Component description version</param>
        /// <param name="compInstallCheckId">Component install check id</param>
        /// <param name="compInstallCheckVersion">Component install check version</param>
        /// <param name="colInstallCheckKeyFiles">Install check key files as Dictionary with Id and path holded</param>
        /// <param name="compName">Name of the component</param>
        /// <param name="compDesc">Description of the component</param>
        /// <param name="typeOfComp">Component type</param>
        public ComponentInfo(string compDescId,
                       string compDescVersion,
                       string compInstallCheckId,
                       string compInstallCheckVersion,
                       Dictionary<string, string> colInstallCheckKeyFiles,
                       string compName,
                       string compDesc,
                       ComponentType typeOfComp)
        {
            this.compDesId = compDescId;
            this.compDesVers = compDescVersion;
            this.compInstallChkId = compInstallCheckId;
            this.compInstallChkVers = compInstallCheckVersion;
            this.collKeyFilesIdPath = colInstallCheckKeyFiles;
            this.compName = compName;
            this.compType = typeOfComp;
            this.compDes = compDesc;
            // The checker is built last so it sees every field set above; moving this call earlier
            // hands it null values.
            this.SetComponentType(compType);
        }

        public ComponentInfo(string compDescId,
                      string compDescVersion,
                      string compInstallCheckId,
                      string compInstallCheckVersion,
                      Dictionary<string, string> colInstallCheckKeyFiles,
                      string compName,
                      string compDesc,
                      ComponentType typeOfComp,
                      Dictionary<string, Tuple<string, string>> keyAndValueType,
                      string destinationProductKeyForKeyFiles)
        {
            this.compDesId = compDescId;
            this.compDesVers = compDescVersion;
            this.compInstallChkId = compInstallCheckId;
            this.compInstallChkVers = compInstallCheckVersion;
            this.collKeyFilesIdPath = colInstallCheckKeyFiles;
            this.compName = compName;
            this.compType = typeOfComp;
            this.compDes = compDesc;
            this.destinationProductKey = destinationProductKeyForKeyFiles;
            // An empty key and value type map is left as null rather than stored, so the setup
            // checker gets null for "no entries".
            if (keyAndValueType.Count > 0)
            {
                this.keyAndValueType = keyAndValueType;
            }
            this.SetComponentType(compType);
        }

        /// <summary>
        /// This form has no install check id or version, which suits file list components that are
        /// checked by file hashes only.
        /// </summary>
        public ComponentInfo(string compDescId,
                      string compDescVersion,
                      Dictionary<string, string> collKeyFiles,
                      string compName,
                      string compDesc,
                      ComponentType typeOfComp)
        {
            this.compDesId = compDescId;
            this.compDesVers = compDescVersion;
            this.collKeyFilesIdPath = collKeyFiles;
            this.compName = compName;
            this.compType = typeOfComp;
            this.compDes = compDesc;
            this.SetComponentType(compType);
        }

        public ComponentInfo(string compDescId,
                      string compDescVersion,
                      Dictionary<string, string> collKeyFiles,
                      string compName,
                      string compDesc,
                      ComponentType typeOfComp,
                      Dictionary<string, Tuple<string, string>> keyAndValueType)
        {
            this.compDesId = compDescId;
            this.compDesVers = compDescVersion;
            this.collKeyFilesIdPath = collKeyFiles;
            this.compName = compName;
            this.compType = typeOfComp;
            this.compDes = compDesc;
            if (keyAndValueType.Count > 0)
            {
                this.keyAndValueType = keyAndValueType;
            }
            this.SetComponentType(compType);
        }

        /// <summary>
        /// Sets component version checker object using input component type
        /// </summary>
        /// <param name="compType">Input component type</param>
        private void SetComponentType(ComponentType compType)
        {
            // Only the three listed types get a checker; any other type leaves CompVersChecker
            // null.
            switch (compType)
            {
                case ComponentType.CodesysPackageComponent:
                    // Package checks always run non-exact, so an older or newer package is
                    // reported instead of plain not installed.
                    this.compVersionChecker = new CodesysPackageVersionChecker(this.compInstallChkId, this.compInstallChkVers, false, compName);
                    break;
                case ComponentType.SetUpComponent:
                    this.compVersionChecker = new SetupComponentVersionChecker(this.compDesId, this.compInstallChkId, this.compInstallChkVers, false, this.collKeyFilesIdPath, this.CompVersion, this.CompName, this.keyAndValueType, this.destinationProductKey);
                    break;
                case ComponentType.FileListComponent:
                    // File list checkers compare against the description version, not an install
                    // check version.
                    this.compVersionChecker = new FileComponentVersionChecker(this.collKeyFilesIdPath, this.CompVersion, this.CompDescId, this.compName);
                    break;
            }
        }

        /// <summary>
        /// Gets description id of the component
        /// </summary>
        public string CompDescId
        {
            get
            {
                return compDesId;
            }
        }

        /// <summary>
        /// Gets the component version (version specified in the product descritpion xml)
        /// </summary>
        public string CompVersion
        {
            get
            {
                return this.compDesVers;
            }
        }

        /// <summary>
        /// Gets the comp install check id as specified in the product xml file
        /// </summary>
        public string CompInstallCheckId
        {
            get
            {
                return compInstallChkId;
            }
        }

        /// <summary>
        /// Gets the component install check version
        /// </summary>
        public string CompInstallCheckVersion
        {
            get
            {
                return this.compInstallChkVers;
            }
        }

        /// <summary>
        /// Gets component name
        /// </summary>
        public string CompName
        {
            get
            {
                return compName;
            }
        }

        /// <summary>
        /// Gets the component type
        /// </summary>
        public ComponentType CompType
        {
            get
            {
                return compType;
            }
        }

        /// <summary>
        /// Gets key install checkfiles
        /// </summary>
        public Dictionary<string, string> CollKeyFiles
        {
            get
            {
                return collKeyFilesIdPath;
            }
        }

        /// <summary>
        /// Gets component description specified in the product description xml file
        /// </summary>
        public string ComponentDescription
        {
            get
            {
                return compDes;
            }
        }

        /// <summary>
        /// Gets the componet versioning checker object
        /// </summary>
        public ComponentVersionChecker CompVersChecker
        {
            get
            {
                return compVersionChecker;
            }
        }

        /// <summary>
        /// Gets or Sets the component option name
        /// </summary>
        public string CompOptionName
        {
            get
            {
                return this.optionName;
            }

            set
            {
                this.optionName = value;
            }
        }
    }
}
