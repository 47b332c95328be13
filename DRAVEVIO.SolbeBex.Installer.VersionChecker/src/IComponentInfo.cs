using System;
using System.Collections.Generic;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// Component information definition of a component
    /// </summary>
    public interface IComponentInfo
    {
        /// <summary>
        /// Gets the id of the component.
        /// </summary>
        string CompDescId { get; }

        /// <summary>
        /// Gets the version of the component.
        /// </summary>
        string CompVersion { get; }

        /// <summary>
        /// Gets the checker object to be used to verify that this component is installed if there is a valid property object specified.
        /// </summary>
        string CompInstallCheckId { get; }

        /// <summary>
        /// Gets version number of the product if installed. This is used for some component types which take a version number.
        /// </summary>
        /// <value>The version number of the component that is installed on the computer.</value>
        string CompInstallCheckVersion { get; }

        /// <summary>
        /// Gets the name of the component as a string (use for display to user).
        /// </summary>
        /// <value>The name of the component.</value>
        /// <remarks>The component name is used for displaying information to the user only and should ideally be human readable.</remarks>
        string CompName { get; }

        /// <summary>
        /// Gets the type of the component.
        /// </summary>
        /// <value>The type of the component.</value>
        ComponentType CompType { get; }

        /// <summary>
        /// Gets the collection of key files (full path).
        /// </summary>
        /// <value>The key files (full path)</value>
        Dictionary<string, Tuple<string, string>> CollKeyFiles { get; }

        /// <summary>
        /// Gets the description of the component.
        /// </summary>
        /// <value>The description of the component.</value>
        /// <remarks>The description property can contain a XAML string for displaying an OOXML element within the <c>Description</c> of the component.</remarks>
        string ComponentDescription { get; }

        /// <summary>
        /// Gets the add-on components version checker instance.
        /// </summary>
        /// <value>The addon component version checker.</value>
        ComponentVersionChecker CompVersChecker { get; }

        /// <summary>
        /// Gets or sets the name of the option if this component is to be selected as an option (e.g. 'demo')
        /// </summary>
        /// <value>The name of the option.</value>
        string CompOptionName { get; set; }
    }
}
