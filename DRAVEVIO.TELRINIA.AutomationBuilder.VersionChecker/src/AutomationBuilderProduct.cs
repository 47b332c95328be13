using System;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// This class holds classes wich present the components of the automation builder.
    /// </summary>
    public class AutomationBuilderProduct
    {
        /// <summary>
        /// Initializes a new instance of <see cref="AutomationBuilderProduct"/>
        /// </summary>
        /// <param name="productName">Product name for identification the product in the descripiton file.</param>
        /// <param name="version">Product version number</param>
        /// <param name="description">Description for documentation only</param>
        /// <param name="lstCompInfo">List of components of the component.</param>
        public AutomationBuilderProduct(string productName, string version, string description, IList<IComponentInfo> lstCompInfo)
        {
            // The component list is stored as passed in, not copied, so later changes to the
            // caller's list show through LstABComponents.
            Name = productName;
            Version = version;
            Description = description;
            // Setters are private, so a product is fixed once built; only the list contents can
            // still change.
            LstABComponents = lstCompInfo;
        }

        /// <summary>
        /// Gets the name of the product name.
        /// </summary>
        public string Name {
            get;
            private set;
        }

        /// <summary>
        /// Gets the version of the product displayed in the descritpion file.
        /// </summary>
        public string Version {
            get;
            private set;
        }

        /// <summary>
        /// Gets a descriptioin of the product.
        /// </summary>
        public string Description {
            get;
            private set;
        }

        /// <summary>
        /// Gets a list of product components
        /// </summary>
        public IList<IComponentInfo> LstABComponents {
            get;
            private set;
        }
    }
}
