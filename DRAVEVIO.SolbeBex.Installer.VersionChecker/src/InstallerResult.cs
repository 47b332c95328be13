namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// An enumeration of potential outcomes when trying to check if a version of a component is already installed and the result.
    /// </summary>
    public enum ComponentInstalledStatus
    {
        /// <summary>
        /// Unknown state
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Specified component is installed
        /// </summary>
        Installed = 1,
        /// <summary>
        /// Specified component is not installed but a newer version of a component is installed.
        /// </summary>
        NewerVersionInstalled, //2         
        /// <summary>
        /// Specified component is not installed but an older version of a component is installed.
        /// </summary>
        OlderVersionInstalled, // 3
        /// <summary>
        /// Specified component is not installed.
        /// </summary>
        NotInstalled, // 4
        /// <summary>
        /// Check is not supported for the information passed in.
        /// </summary>
        InvalidVersionCheckInfo, //5
        /// <summary>
        /// Any other exceptions to the above.
        /// </summary>
        SystemError // 6        
    }

    /// <summary>
    /// Interface definition of a component installed.
    /// </summary>    
    public interface IComponentResult
    {
        /// <summary>
        /// Gets the get Version number of the component/patch installed on the computer. Returns a null string if not installed.
        /// </summary>
        /// <value>The component install data.</value>
        IComponentInstallData GetCompInstallData { get; }
        /// <summary>
        /// Gets or sets the component install status.
        /// </summary>
        /// <value>The component install status.</value>
        ComponentInstalledStatus CompInstallStatus { get; set; }
    }
    
}
