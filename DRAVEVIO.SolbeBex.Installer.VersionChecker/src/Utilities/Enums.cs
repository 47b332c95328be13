using System;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    /// <summary>
    /// Hash Algorithm types.
    /// </summary>
    /// <seealso cref="T:System.IComparable"/>
    /// <seealso cref="T:System.IConvertible"/>
    /// <seealso cref="T:System.IFormattable"/>
    public enum HashAlgorithmType
    {
        /// <summary>
        /// SHA1 Hash Algorithm.
        /// </summary>
        SHA1,
        /// <summary>
        /// SHA256 Hash Algorithm.
        /// </summary>
        SHA256,
        /// <summary>
        /// SHA384 Hash Algorithm.
        /// </summary>
        SHA384,
        /// <summary>
        /// SHA512 Hash Algorithm.
        /// </summary>
        SHA512,
        /// <summary>
        /// MD5 Hash Algorithm.
        /// </summary>
        MD5,
        /// <summary>
        /// RIPEMD160 hash algorithm
        /// </summary>
        RIPEMD160
    }

    /// <summary>
    /// This enum represents the installation state of a 
    /// specific product, feature or component in Windows Installer.
    /// </summary>
    public enum INSTALLSTATE
    {
        /// <summary>
        /// Component disabled.
        /// </summary>
        INSTALLSTATE_NOTUSED = -7,
        /// <summary>
        /// Invalid configuration.
        /// </summary>
        INSTALLSTATE_BADCONFIG = -6,
        /// <summary>
        /// Partially installed. Reinstall required.
        /// </summary>
        INSTALLSTATE_INCOMPLETE = -5,
        /// <summary>
        /// Source not available.
        /// </summary>
        INSTALLSTATE_SOURCEABSENT = -4,
        /// <summary>
        /// More data required.
        /// </summary>
        INSTALLSTATE_MOREDATA = -3,
        /// <summary>
        /// Invalid argument.
        /// </summary>
        INSTALLSTATE_INVALIDARG = -2,
        /// <summary>
        /// Unrecognized product or feature.
        /// </summary>
        INSTALLSTATE_UNKNOWN = -1,
        /// <summary>
        /// Broken.
        /// </summary>
        INSTALLSTATE_BROKEN = 0,
        /// <summary>
        /// Advertised feature.
        /// </summary>
        INSTALLSTATE_ADVERTISED = 1,
        /// <summary>
        /// Component being removed.
        /// </summary>
        INSTALLSTATE_REMOVED = 1,
        /// <summary>
        /// Uninstalled (or action state is ABSENT if referencing a feature).
        /// </summary>
        INSTALLSTATE_ABSENT = 2,
        /// <summary>
        /// Installed on local drive.
        /// </summary>
        INSTALLSTATE_LOCAL = 3,
        /// <summary>
        /// Component being run from source.
        /// </summary>
        INSTALLSTATE_SOURCE = 4,
        /// <summary>
        /// Use default state.
        /// </summary>
        INSTALLSTATE_DEFAULT = 5
    }
}
