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
        /// Inteall/Remove/Not Install Check Id of
        /// Component.
        /// </summary>
        public string InstallationCheckId { get; private set; }

        /// <summary>
        /// Installation Check Version of Component.
        /// </summary>
        public string InstallationCheckVersion { get; private set; }

        /// <summary>
        /// Component Key Files Collection.
        /// </summary>
        public Dictionary<string, Tuple<string, string>> KeyFileCollection { get; private set; }

        /// <summary>
        /// Type of the component.
        /// </summary>
        public ComponentType TypeOfComp { get; private set; }
    }
}
