using System;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// AutomationBuilderProduct - holds the details of the automation builder product
    /// </summary>
    public class AutomationBuilderProduct
    {
        /// <summary>
        /// Gets the AutomationBuilder product Name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the AutomationBuilder product Version
        /// </summary>
        public string Version { get; private set; }

        /// <summary>
        /// Gets the AutomationBuilder Description
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// AutomationBuilderProduct constructor
        /// </summary>
        /// <param name="productName">Product Name</param>
        /// <param name="version">Product Version</param>
        /// <param name="description">Product Description</param>
        /// <param name="lstCompInfo">List of components Info</param>
        public AutomationBuilderProduct(
            string productName,
            string version,
            string description,
            IList<IComponentInfo> lstCompInfo)
        {
            // The component list is stored as passed, not copied, so later changes by the caller
            // show through LstABComponents.
            Name = productName;
            Version = version;
            Description = description;
            // May be null if the caller passes null; nothing here checks it.
            LstABComponents = lstCompInfo;
        }

        /// <summary>
        /// Gets the List of Components Info
        /// </summary>
        public IList<IComponentInfo> LstABComponents { get; private set; }
    }
}
