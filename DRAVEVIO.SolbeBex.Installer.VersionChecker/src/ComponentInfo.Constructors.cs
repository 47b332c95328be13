using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// Component Info class
    /// </summary>
    public partial class ComponentInfo : ErrorBase, IComponentInfo
    {
        /// <summary>
        /// Constructor for Component Info Class
        /// </summary>
        /// <param name="compDescId">Component Description Id.</param>
        /// <param name="compDescVersion">Component description Version.</param>
        /// <param name="collKeyFiles">Key Files Collection of a Component.</param>
        /// <param name="compName">Component Name.</param>
        /// <param name="compDesc">Component Description. </param>
        /// <param name="typeOfComp">Support Type of the component.</param>
        public ComponentInfo(string compDescId, string compDescVersion, Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
        {
            // Only this constructor passes typeOfComp to the factory; the install-check
            // constructor below passes the instance alone, so the two can yield different checker
            // kinds.
            this.CompDescId = compDescId;
            this.CompVersion = compDescVersion;
            // The dictionary is stored by reference; later changes by the caller show through this
            // property.
            this.KeyFileCollection = collKeyFiles;
            this.CompName = compName;
            this.ComponentDescription = compDesc;
            this.TypeOfComp = typeOfComp;
            // The factory receives this instance before the constructor returns, so every property
            // it may read must already be assigned above.
            this.CompVersChecker = VersionCheckerFactory.CreateVersionChecker(this, typeOfComp);
        }

        /// <summary>
        /// Constructor for Component Info Class
        /// </summary>
        /// <param name="compDescId">Component Description Id.</param>
        /// <param name="compDescVersion">Component description Version.</param>
        /// <param name="compInstallCheckId">Install Check Id.</param>
        /// <param name="compInstallCheckVersion">Install Check Version.</param>
        /// <param name="collKeyFiles">Key Files Collection of a Component.</param>
        /// <param name="compName">Component Name.</param>
        /// <param name="compDesc">Component Description. </param>
        /// <param name="typeOfComp">Support Type of the component.</param>
        public ComponentInfo(string compDescId, string compDescVersion, string compInstallCheckId, string compInstallCheckVersion, Dictionary<string, Tuple<string, string>> collKeyFiles, string compName, string compDesc, ComponentType typeOfComp)
        {
            // This overload comes from CreateComponentInfo with a null key file collection, so
            // KeyFileCollection stays null on instances built here.
            this.CompDescId = compDescId;
            this.CompVersion = compDescVersion;
            this.InstallationCheckId = compInstallCheckId;
            this.InstallationCheckVersion = compInstallCheckVersion;
            this.KeyFileCollection = collKeyFiles;
            this.CompName = compName;
            this.ComponentDescription = compDesc;
            this.TypeOfComp = typeOfComp;
            // The checker is created last so that the ids, versions and type set above are in
            // place when the factory reads them.
            this.CompVersChecker = VersionCheckerFactory.CreateVersionChecker(this);
        }

        /// <summary>
        /// Component Description Id.
        /// </summary>
        public string CompDescId { get; private set; }
        
        /// <summary>
        /// Component Version.
        /// </summary>
        public string CompVersion { get; private set; }
        
        /// <summary>
        /// Component Name.
        /// </summary>
        public string CompName { get; private set; }

        /// <summary>
        /// Component Version Checker
        /// </summary>
        public IVersionChecker CompVersChecker { get; private set; }

        /// <summary>
        /// Compoenent Description
        /// </summary>
        public string ComponentDescription { get; private set; }
    }
}
