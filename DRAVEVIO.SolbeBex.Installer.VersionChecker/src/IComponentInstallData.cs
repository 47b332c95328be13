using System;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// Interface definition of the installation data of a component.
    /// </summary>
    public interface IComponentInstallData
    {
        /// <summary>
        /// Gets the id of the component description.
        /// </summary>
        string CompDescId { get; }

        /// <summary>
        /// Gets the version of the component description.
        /// </summary>
        string CompDescVersion { get; }

        /// <summary>
        /// Gets the product key of the installed component.
        /// </summary>
        string CompInstalledProductKey { get; }

        /// <summary>
        /// Gets the product version of the installed component.
        /// </summary>
        Version CompInstalledProductVersion { get; }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        string CompName { get; }

        /// <summary>
        /// Gets the description of the component.
        /// </summary>
        string CompDescription { get; }

        /// <summary>
        /// Gets the type of the component.
        /// </summary>
        ComponentType CompType { get; }

        /// <summary>
        /// Gets the date of install.
        /// </summary>
        DateTime DateOfInstall { get; }

        /// <summary>
        /// Gets whether install check information is provided.
        /// </summary>
        bool IsInstallCheckInfoProvided { get; }

        /// <summary>
        /// Gets the name of the option.
        /// </summary>
        string OptionName { get; }
    }

    /// <summary>
    /// Interface definition of a component XML object.
    /// </summary>
    public interface IComponentXmlObject
    {
        /// <summary>
        /// Gets or sets the type of the component.
        /// </summary>
        ComponentType CompType { get; set; }

        /// <summary>
        /// Gets or sets the XML object of the component.
        /// </summary>
        object CompXmlObject { get; set; }
    }

    /// <summary>
    /// Interface definition of an inconsistently installed component.
    /// </summary>
    public interface IInConsistentComponent
    {
        /// <summary>
        /// Gets the expected version.
        /// </summary>
        string ExpectedVersion { get; }

        /// <summary>
        /// Gets the installation data of the component.
        /// </summary>
        IComponentInstallData CompInstallData { get; }

        /// <summary>
        /// Gets or sets the reason of the inconsistency.
        /// </summary>
        string InconsistentReason { get; set; }
    }

    /// <summary>
    /// Interval pattern matched by a version expression.
    /// </summary>
    public enum PatternMatched
    {
        /// <summary>
        /// None means no interval pattern was recognised.
        /// </summary>
        None,
        AllIntervalPattern,
        ClosedIntervalPattern,
        HalfOpenIntervalPattern,
        HigherIntervalPattern,
        HigherEqualIntervalPattern
    }

    /// <summary>
    /// Result of matching a version against a range.
    /// </summary>
    public enum VersionMatchedResult
    {
        /// <summary>
        /// NotMatched differs from LessThanRange and GreaterThanRange, which mean the version was
        /// comparable but fell outside the range.
        /// </summary>
        NotMatched,
        LessThanRange,
        GreaterThanRange,
        MatchedRange
    }
}
