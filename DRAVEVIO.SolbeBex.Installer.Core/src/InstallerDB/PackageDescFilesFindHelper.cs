/*
 * Finds package description files under a package directory by file extension, searching every
 * subfolder. Each public method runs the same steps: if Utility.IsDirectoryExists reports the
 * directory absent it returns null, otherwise it returns the full paths that Directory.GetFiles
 * finds for one pattern, and on any exception it logs the message, passes the exception to
 * Log.Detailed.HandleException and returns null. Callers therefore get null both for a missing
 * directory and for a failed search, and an empty list when nothing matches. GetOptionSetDescFiles
 * chooses its pattern from a global mode flag, and GetCustomDefinedFiles takes its extension from
 * the caller.
 */
#region Using Directives

using System;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using System.Collections.Generic;
using System.IO;
using System.Linq;

#endregion

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// This class which helps to find the files of particular file in the given directory.
    /// </summary>
    internal static class PackageDescFilesFindHelper
    {
        /// <summary>
        /// To Find Option Set Description (*.OptionSetDesc) Files from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<string> GetOptionSetDescFiles(String packageDirectory)
        {
            try
            {
                // The directory test comes first so that an absent directory returns null quietly,
                // instead of Directory.GetFiles raising DirectoryNotFoundException and the catch
                // below logging it as an error before also returning null.
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }
                // The flag is read from the shared InstallerDataMgr singleton on every call, so
                // the same directory can give different lists depending on the mode set elsewhere
                // at that moment.
                if (InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction)
                {
                    // SearchOption.AllDirectories includes every nested folder, and ToList turns
                    // the returned array into a List so callers receive a modifiable IList of full
                    // paths.
                    return Directory.GetFiles(packageDirectory, "*.OptionSetDesc", SearchOption.AllDirectories).ToList<String>();
                }
                else
                {
                    // With the flag off, this searches the same pattern as
                    // GetOptionSetDescFilesForAdditionalOptionDesc, so both methods return the
                    // same files for the same directory.
                    return Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList<String>();
                }
            }
            catch (Exception ex)
            {
                // Only ex.Message goes into this log line; the full exception is passed to
                // HandleException next.
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                // No partial result is kept: if the recursive search throws partway, for example
                // with UnauthorizedAccessException on one unreadable subfolder, the whole call
                // returns null.
                return null;
            }
        }

        /// <summary>
        /// To Find Option Set Description (*.AddnOptionSetDesc) Files from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<string> GetOptionSetDescFilesForAdditionalOptionDesc(String packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // This pattern is fixed and does not depend on the builder flag that
                // GetOptionSetDescFiles reads.
                return Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList<string>();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// To Find Option Files (*.OptionDesc Files) from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<String> GetOptionsFiles(String packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // The pattern needs ".OptionDesc" right after the wildcard, so names ending in
                // .AddOptionDesc or .CbpOptionDesc are not picked up here; they have their own
                // methods.
                return Directory.GetFiles(packageDirectory, "*.OptionDesc", SearchOption.AllDirectories).ToList<String>();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// To Find Additional Option Files (.AddOptionDesc Files) from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<String> GetAddOptionsFiles(String packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // The extension here is AddOptionDesc, which differs from the AddnOptionSetDesc
                // extension used by the option set methods.
                return Directory.GetFiles(packageDirectory, "*.AddOptionDesc", SearchOption.AllDirectories).ToList<String>();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// To Find Cbp Option Files (*.CbpOptionDesc) Files from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<String> GetCbpOptionsFiles(String packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.CbpOptionDesc", SearchOption.AllDirectories).ToList<String>();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// To Find Installation Component Files (*.ComponentDesc) from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<String> GetComponentsFiles(String packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.ComponentDesc", SearchOption.AllDirectories).ToList<String>();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// To Find the Licence Files (*.LicenseDesc files) from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<String> GetLicenceFiles(String packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // The pattern spells the extension LicenseDesc, and files must carry exactly that
                // extension to be found.
                return Directory.GetFiles(packageDirectory, "*.LicenseDesc", SearchOption.AllDirectories).ToList<String>();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }

        /// <summary>
        /// To Find the Custom Defined Files (*.*) from it's directory.
        /// </summary>
        /// <param name="packageDirectory">Package Directory.</param>
        public static IList<String> GetCustomDefinedFiles(string fileExtension, String packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                // The pattern is "*" plus the caller's text, so the argument should include the
                // dot: ".xml" gives "*.xml", while "xml" gives "*xml" and also matches a name such
                // as "samplexml". A null extension concatenates to "*", which matches every file.
                return Directory.GetFiles(packageDirectory, "*" + fileExtension, SearchOption.AllDirectories).ToList<String>();
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, ex.Message);
                Log.Detailed.HandleException(ex);
                return null;
            }
        }
    }
}
