using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker
{
    /// <summary>
    /// Enumeration which specifies the type of AB component.
    /// </summary>
    public enum ComponentType
    {
        /// <summary>
        /// Unspecified value
        /// </summary>
        [EnumDescription("Unspecified")]
        None,

        /// <summary>
        /// CODESYS packages
        /// </summary>
        [EnumDescription("CodesysPackageComponent")]
        CodesysPackageComponent,

        /// <summary>
        /// A type of setup component.
        /// Typically component to be used elsewhere as checks or parts of checks for installations.
        /// Increments Setup.STP value to 7.3.4000.x or greater (required only for a setup component to be used as a prerequisite).
        /// </summary>
        [EnumDescription("SetUpComponent")]
        SetUpComponent,

        /// <summary>
        /// A type of component that determines version of component by where its source files were copied to.
        /// Installing this type of component should result in a number of files that where copied as part of the install.
        /// We use the file name, size, date and hash values for each file to determine if they have been changed.
        /// </summary>
        /// <remarks>
        /// Note that this needs to be supported by Component Installer in order to be used.
        /// If file list component cannot be determined against a list of defined dependable packages
        /// ----this must be added to the Component Installer by means of a new installer ("CheckerList.dat" and "InstalledComponents.dat" must be regenerated). 
        /// </remarks>
        [EnumDescription("FileListComponent")]
        FileListComponent,        

        /// <summary>
        /// A setup component installed as an additional tool.
        /// </summary>
        AdditionalSetup,

        /// <summary>
        /// Kinds of installed product, in the order they are uninstalled: plug-ins, firmware, software.
        /// </summary>
        Plugin,
        Firmware,
        Software,
    }
}
