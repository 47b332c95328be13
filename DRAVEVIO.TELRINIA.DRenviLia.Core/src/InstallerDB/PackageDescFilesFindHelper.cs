using System; 
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.TELRINIA.DRenviLia.Utilities;

#region Comments
// <summary>
// Generic class to help searching and retreiving the Different package description xml file from dirformated package
// </summary>
#endregion

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    /// <summary>
    /// Static helper that lists package description files by extension under a package folder.
    /// Every method searches all subfolders and returns full paths, and returns null rather than
    /// throwing when the folder is missing or the search fails.
    /// </summary>
    internal static class PackageDescFilesFindHelper
    {
        #region Public Methods

        /// <summary>
        /// Function to find the OptionDescription Xml document from a package
        /// </summary>
        /// <param name="packageDirectory">inputs the installer directory where this xml is supposed to be present</param>
        /// <returns></returns>
        public static IList<string> GetOptionSetDescFiles(string packageDirectory)
        {
            // Any IO or access failure is logged and turned into a null result, so callers must
            // treat null as both "no folder" and "search failed".
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    // Null here, not an empty list, so callers can tell a missing folder apart
                    // from a folder that has no matching files.
                    return null;
                }

                // The global installer mode picks the extension. Only one of the two kinds is ever
                // returned, so a package with both kinds yields half of its files.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                {
                    // The search is recursive, so description files in nested subfolders are
                    // included.
                    return Directory.GetFiles(packageDirectory, "*.OptionSetDesc", SearchOption.AllDirectories).ToList();
                }
                else
                {
                    // Outside that mode this matches what
                    // GetOptionSetDescFilesForAdditionalOptionDesc returns.
                    return Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList();
                }

            }
            catch (Exception e)
            {
                // The message is logged before HandleException so the folder path is kept in the
                // log next to the exception details.
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Function to find the OptionDescription Xml document from a package
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetOptionSetDescFilesForAdditionalOptionDesc(string packageDirectory)
        {
            // Same contract as the other finders: null for a missing folder or a failed search,
            // and the full list otherwise.
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // Ignores the installer mode, so it always returns the additional set description
                // files.
                return Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }

        }

        /// <summary>
        /// Function to find the list of option desc file in the inputted file
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetOptionsFiles(string packageDirectory)
        {
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // Directory.GetFiles with a three-character extension pattern also matches longer
                // extensions that begin with it, so "*.OptionDesc" can pick up "x.OptionDescBak".
                // The longer extensions in this class, like ".AddOptionDesc" and ".CbpOptionDesc",
                // do not end the same way, so they are not caught by this pattern.
                return Directory.GetFiles(packageDirectory, "*.OptionDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Function to find the list of Addional option desc file in the inputted file
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetAddOptionsFiles(string packageDirectory)
        {
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // ".AddOptionDesc" is separate from ".AddnOptionSetDesc", which the option set
                // finders use.
                return Directory.GetFiles(packageDirectory, "*.AddOptionDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }

        }

        /// <summary>
        /// Function to find the list of CBP option desc file in the inputted file
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetCbpOptionsFiles(string packageDirectory)
        {
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // This pattern is exact, so it does not pick up plain ".OptionDesc" files.
                return Directory.GetFiles(packageDirectory, "*.CbpOptionDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Function to find the list of component desc file in the inputted file
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetComponentsFiles(string packageDirectory)
        {
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.ComponentDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Function to find the list of licence desc file in the inputted file
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetLicenceFiles(string packageDirectory)
        {
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // The method name uses "Licence" but the extension matched is spelled
                // ".LicenseDesc".
                return Directory.GetFiles(packageDirectory, "*.LicenseDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Function to find the list of custom defined desc file in the inputted file
        /// </summary>
        /// <param name="packageDirectory"></param>
        /// <returns></returns>
        public static IList<string> GetCustomDefinedFiles(string fileExtension, string packageDirectory)
        {
            // fileExtension is expected to include its leading dot, as in ".Foo". Without the dot,
            // "Foo" would also match names like "barFoo". A null extension gives the pattern "*",
            // which returns every file.
            try
            {
                //validate  whether directory exists, if not return null
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // The extension is put straight into the search pattern, so wildcard characters in
                // it widen the match.
                return Directory.GetFiles(packageDirectory, "*" + fileExtension, SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory,e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        #endregion
    }

}
