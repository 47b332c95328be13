using System;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// ComponentInfo holds data used for component version checker
    /// </summary>
    public class ComponentInfo : IComponentInfo
    {
        #region Private data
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
        private Dictionary<string, Tuple<string, string>> keyAndValueType; // key file = id, path, key type (regpath, filesize) value(regpath, filesize)
        private string destinationProductKey;
        #endregion

        /// <summary>
        /// ComponentInfo constructor
        /// </summary>
        /// <param name="compDescId">CompDescId</param>
        /// <param name="compDescVersion">Component Description Version</param>
        /// <param name="compInstallCheckId">Component Install Check Id</param>
        /// <param name="compInstallCheckVersion">CompInstallCheckVersion</param>
        /// <param name="colInstallCheckKeyFiles">Column Install Check KeyFiles</param>
        /// <param name="compName">Component Name</param>
        /// <param name="compDesc">Component Description</param>
        /// <param name="typeOfComp">Component type</param>
        public ComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, Dictionary<string, string> colInstallCheckKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
        {
            this.compDesId = compDescId;
            this.compDesVers = compDescVersion;
            this.compInstallChkId = compInstallCheckId;
            this.compInstallChkVers = compInstallCheckVersion;
            this.collKeyFilesIdPath = colInstallCheckKeyFiles;
            this.compName = compName;
            this.compType = typeOfComp;
            this.compDes = compDesc;
            // The checker is created last, after all fields are set, because it is built from
            // those fields.
            this.SetComponentType(compType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentInfo"/> class.
        /// </summary>
        /// <param name="compDescId">CompDescId</param>
        /// <param name="compDescVersion">Component Description Version</param>
        /// <param name="compInstallCheckId">Component Install Check Id</param>
        /// <param name="compInstallCheckVersion">Component Install Check Version</param>
        /// <param name="colInstallCheckKeyFiles">Column Install Check KeyFiles</param>
        /// <param name="compName">Component Name</param>
        /// <param name="compDesc">Component Description</param>
        /// <param name="typeOfComp">Component type</param>
        /// <param name="keyAndValueType">Key file name, type, value</param>
        /// <param name="destinationProductKeyForKeyFiles">Destination product key of key files</param>
        public ComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, Dictionary<string, string> colInstallCheckKeyFiles, string compName, string compDesc, ComponentType typeOfComp, Dictionary<string, Tuple<string, string>> keyAndValueType, string destinationProductKeyForKeyFiles)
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
            // Throws if keyAndValueType is null; an empty dictionary leaves the field null rather
            // than empty.
            if (keyAndValueType.Count > 0)
            {
                this.keyAndValueType = keyAndValueType;
            }

            // Runs after destinationProductKey and keyAndValueType are assigned so the setup
            // checker receives them.
            this.SetComponentType(compType);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComponentInfo" /> class.
        /// </summary>
        /// <param name="compDescId">CompDescId</param>
        /// <param name="compDescVersion">Component Description Version</param>
        /// <param name="collKeyFiles">ColInstallCheck KeyFiles</param>
        /// <param name="compName">Component Name</param>
        /// <param name="compDesc">Component Description</param>
        /// <param name="typeOfComp">Component type</param>
        public ComponentInfo(string compDescId, string compDescVersion, Dictionary<string, string> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
        {
            this.compDesId = compDescId;
            this.compDesVers = compDescVersion;
            this.collKeyFilesIdPath = collKeyFiles;
            this.compName = compName;
            this.compType = typeOfComp;
            this.compDes = compDesc;
            // This overload sets no install check id or version, so a package component built here
            // gets a checker with null id and version.
            this.SetComponentType(compType);
        }

        /// <summary>
        /// this method returns the componenet version checker object for the corresponding component
        /// </summary>
        /// <param name="compType">Component type</param>
        private void SetComponentType(ComponentType compType)
        {
            // Only package and setup types are handled; FileListComponent and any other type throw
            // here, so those need a different info class.
            switch (compType)
            {
                case ComponentType.CodesysPackageComponent:
                    // Exact match is always off here, so package checks report newer or older
                    // installs instead of plain not installed.
                    this.compVersionChecker = new CodesysPackageVersionChecker(this.compInstallChkId, this.compInstallChkVers, false, this.compName);
                    break;

                case ComponentType.SetUpComponent:
                    this.compVersionChecker = new SetupComponentVersionChecker(this.compDesId, this.compInstallChkId, this.compInstallChkVers, false, this.collKeyFilesIdPath, this.CompVersion, this.CompName, this.keyAndValueType, this.destinationProductKey);
                    break;

                default: throw new NotSupportedException(string.Format("ComponentInfo: component type '{0}'is not supported", compType));
            }
        }

        /// <summary>
        /// Gets CompDescId
        /// </summary>
        public string CompDescId
        {
            get { return this.compDesId; }
        }

        /// <summary>
        /// Gets component description version
        /// </summary>
        public string CompVersion
        {
            get { return this.compDesVers; }
        }

        /// <summary>
        /// Gets component install check Id
        /// </summary>
        public string CompInstallCheckId
        {
            get { return this.compInstallChkId; }
        }

        /// <summary>
        /// Gets component install check version.
        /// </summary>
        public string CompInstallCheckVersion
        {
            get { return this.compInstallChkVers; }
        }

        /// <summary>
        /// Gets Component Name
        /// </summary>
        public string CompName
        {
            get { return this.compName; }
        }

        /// <summary>
        /// Gets Component Type
        /// </summary>
        public ComponentType CompType
        {
            get { return this.compType; }
        }

        /// <summary>
        /// Gets collection of xml path or  id or filecheck installermsi path
        /// </summary>
        public Dictionary<string, string> CollKeyFiles
        {
            get { return this.collKeyFilesIdPath; }
        }

        /// <summary>
        /// Gets component description
        /// </summary>
        public string ComponentDescription
        {
            get { return this.compDes; }
        }

        /// <summary>
        /// Gets the specific component's VersionChecker instance
        /// </summary>
        public ComponentVersionChecker CompVersChecker
        {
            get { return this.compVersionChecker; }
        }

        /// <summary>
        /// Gets or sets OptionName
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
