namespace DRAVEVIO.TELRINIA.GAC.Utilities.Interfaces
{
    public interface IABInstallationInfo
    {
        string ProductKey
        {
            get;
        }
        /// <summary>
        /// Gets the version of the AB-IDE that is installed.
        /// </summary>
        string DisplayVersion
        {
            get;
        }
            /// <summary>
        /// Gets the installation location of the AB-IDE.
        /// </summary>
        string InstallLocation
        {
            get;
        }
        /// <summary>
        /// InstallDate and DisplayVersion are plain strings; parse them before comparing, as string
        /// order puts "10" before "9".
        /// </summary>
        string InstallDate
        {
            get;
        }
        string DisplayName
        {
            get;
        }
        /// <summary>
        /// Gets the path of the file that starts the AB-IDE.
        /// </summary>
        string ExecutableName
        {
            get;
        }
    }
}
