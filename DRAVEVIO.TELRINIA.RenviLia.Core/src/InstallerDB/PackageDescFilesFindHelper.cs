/*
 * Lists description files of one kind anywhere under a package folder, each method fixing a file
 * pattern and searching all subdirectories through Directory.GetFiles. Every method returns null
 * both when the folder does not exist and when the search throws, after logging the failure, so
 * callers treat null as no files. Paths follow the order Directory.GetFiles yields, which matters
 * where callers take the first matching file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    internal static class PackageDescFilesFindHelper
    {
        /// <summary>
        /// The pattern depends on InstallerDataMgr.Instance.AutomationBuilderSpecificAction at call
        /// time: true lists *.OptionSetDesc files, false lists *.AddnOptionSetDesc files, the same
        /// set GetOptionSetDescFilesForAdditionalOptionDesc returns.
        /// </summary>
        public static IList<string> GetOptionSetDescFiles(string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                if (InstallerDataMgr.Instance.AutomationBuilderSpecificAction)
                {
                    return Directory.GetFiles(packageDirectory, "*.OptionSetDesc", SearchOption.AllDirectories).ToList();
                }
                else
                {
                    return Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList();
                }
            }
            catch (Exception e)
            {
                // An error partway through the recursive search, such as a denied subfolder,
                // discards everything found so far, because the whole call returns null.
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        public static IList<string> GetOptionSetDescFilesForAdditionalOptionDesc(string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.AddnOptionSetDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }


        /// <summary>
        /// Regular option files, scanned by OptionDocument and OptionSetDocument when an option is
        /// missing from the cache.
        /// </summary>
        public static IList<string> GetOptionsFiles(string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.OptionDesc", SearchOption.AllDirectories).ToList();
                
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Additional option files, whose signatures OptionDocument verifies before reading them.
        /// </summary>
        public static IList<string> GetAddOptionsFiles(string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.AddOptionDesc", SearchOption.AllDirectories).ToList();
                
            }
            catch(Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// Cbp option files, scanned by OptionSetDocument when a Cbp option is missing from the
        /// cache.
        /// </summary>
        public static IList<string> GetCbpOptionsFiles(string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.CbpOptionDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        public static IList<string> GetComponentsFiles(string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.ComponentDesc", SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        public static IList<string> GetLicenceFiles(string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*.LicenseDesc", SearchOption.AllDirectories).ToList(); ;
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }

        /// <summary>
        /// fileExtension is appended to "*" as is, so ".LicenseDesc" gives "*.LicenseDesc", while
        /// "Desc" without a dot gives "*Desc" and matches any name ending in Desc; a null extension
        /// gives "*", which lists every file.
        /// </summary>
        public static IList<string> GetCustomDefinedFiles(string fileExtension, string packageDirectory)
        {
            try
            {
                if (!Utility.IsDirectoryExists(packageDirectory))
                {
                    return null;
                }

                return Directory.GetFiles(packageDirectory, "*" + fileExtension, SearchOption.AllDirectories).ToList();
            }
            catch (Exception e)
            {
                Log.Detailed.LogInformation("Failed to get files from {0}.ex Details: {1}", packageDirectory, e.Message);
                Log.Detailed.HandleException(e);
                return null;
            }
        }
    }
}
