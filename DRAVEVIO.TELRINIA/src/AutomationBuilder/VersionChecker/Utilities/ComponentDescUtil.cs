/*
 * Resolves display text for component descriptions and decides whether a component counts as
 * installed. Name and description go through GetLocalizedString, which swaps a '$'-marked
 * identifier for an entry from the component's own Strings list and localizes it via
 * InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml. CheckKeyFilesOfComponent first checks
 * each key file for existence and an MD5 match via HashCheckUtility. When no key files are listed,
 * or a hash differed, it compares the collection's version with a version string read from the
 * registry.
 */
using System;
using System.Linq;
using System.Text;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;

    public class ComponentDescUtil
    {
        internal static string GetLocalizedName(IComponentBase componentDesc)
        {
            return GetLocalizedString(componentDesc.General.Name, componentDesc);
        }

        internal static string GetLocalizedDescription(IComponentBase componentDesc)
        {
            return GetLocalizedString(componentDesc.General.Description, componentDesc);
        }

        internal static string GetLocalizedString(string identifier, IComponentBase componentDesc)
        {
            string value = identifier;

            // Only identifiers containing '$' are looked up, and any other text is returned as is.
            // For "$Name$", trimming the '$' characters and then whitespace leaves "Name", which
            // is matched against each string id.
            if (!string.IsNullOrEmpty(identifier) && identifier.Contains('$'))
            {
                var rawIdentifier = identifier.Trim('$').Trim();
                // If no string id matches, Find yields null and the helper returns null for a null
                // element, so the result becomes null rather than the identifier.
                value = InstallerDB.InstallMgrModelHelper.GetLocalizedStringFromPkgDescXml(
                    componentDesc.Strings.ToList().Find(
                        x=>x.id.ToString(System.Globalization.CultureInfo.CurrentUICulture).Equals(rawIdentifier)));
            }

            return value;
        }

        /// <summary>
        /// Determines the installed status of a component from the key files and the version of the given key file collection.
        /// </summary>
        /// <param name="keyFileCollection">Key file collection that shall be checked.</param>
        /// <param name="logMessages">Optional reference to a StringBuilder. If it is non null, log messages for each key file compare detail will be recorded.</param>
        /// <returns>The installed status of the component.</returns>
        public static ComponentInstalledStatus CheckKeyFilesOfComponent(KeyFileCollection keyFileCollection, StringBuilder logMessages = null)
        {
            // Stays Installed when there are neither key files nor a usable version to check.
            var installedStatus = ComponentInstalledStatus.Installed;

            // A null KeyFiles list makes the comparison false, so it counts as having no key
            // files.
            var hasKeyFile = keyFileCollection.KeyFiles?.Count > 0;
            var hasVersion = keyFileCollection.Version != null && !string.IsNullOrEmpty(keyFileCollection.RegPathVersion);

            var keyFilesAreInstalled = true;

            if (hasKeyFile)
            {
                foreach (KeyFileResolved keyFile in keyFileCollection.KeyFiles)
                {
                    var keyFileCheckSum = keyFile.HashKey;
                    var keyFilePath = keyFile.Path;

                    // With an install location set, the key file path is taken relative to the
                    // installation folder of the resolved product key.
                    if (!string.IsNullOrEmpty(keyFile.ProductKeyInstallLocation))
                    {
                        var installFolder = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.InstallerUtilities.GetInstallationFolderPath(
                                DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.InstallerUtilities.GetResolvedProductKey(keyFile.ProductKeyInstallLocation));

                        // A check for valid path was added, because in XMLs for update (i.e Hotfixes) there was no install location and path
                        if (string.IsNullOrEmpty(installFolder))
                        {
                            logMessages?.AppendLine("product not installed = NotInstalled");
                            // A null path sends this key file to the else branch below, which
                            // marks the component NotInstalled and stops the loop.
                            keyFilePath = null;
                        }
                        else 
                        {
                            keyFilePath = System.IO.Path.Combine(installFolder, keyFilePath);
                        }
                    }

                    if (keyFilePath != null)
                    {
                        var fileName = System.IO.Path.GetFileNameWithoutExtension(keyFilePath);
                        logMessages?.Append("Check key file '" + keyFilePath + "': ");

                        if (!System.IO.File.Exists(keyFilePath))
                        {
                            logMessages?.AppendLine("not exist = NotInstalled");

                            // Clearing this flag and breaking skips the registry version check, so
                            // a missing file always gives NotInstalled.
                            keyFilesAreInstalled = false;
                            installedStatus = ComponentInstalledStatus.NotInstalled;
                            break;
                        }

                        if (!HashCheckUtility.CheckIfHashedFilesEqual(keyFilePath, HashAlgorithmType.MD5, keyFileCheckSum, logMessages))
                        {
                            logMessages?.AppendLine("hashes not equal = NotInstalled");

                            // A hash mismatch does not break the loop or clear
                            // keyFilesAreInstalled, so the registry version below can still
                            // replace this NotInstalled.
                            installedStatus = ComponentInstalledStatus.NotInstalled;
                        }
                        else
                        {
                            logMessages?.AppendLine("hashes equal = Installed");
                        }
                    }
                    else
                    {
                        keyFilesAreInstalled = false;
                        installedStatus = ComponentInstalledStatus.NotInstalled;
                        break;
                    }
                }
            }

            // check the keyfilecollection version if it exists
            if (hasVersion && keyFilesAreInstalled)
            {
                // The registry version is consulted only when there are no key files or a key file
                // hash differed.
                if (!hasKeyFile || installedStatus == ComponentInstalledStatus.NotInstalled)
                {
                    // Get this software's version from the registry
                    var index = keyFileCollection.RegPathVersion.LastIndexOf('\\');
                    // The path is split at its last backslash, for example
                    // "HKEY_LOCAL_MACHINE\Software\X\Version" gives the key
                    // "HKEY_LOCAL_MACHINE\Software\X" and the value name "Version".
                    var valueName = keyFileCollection.RegPathVersion.Substring(index + 1);
                    var pathToValue = keyFileCollection.RegPathVersion.Substring(0, index);

                    var registry = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.ABEnv.Registry;
                    // Casting with 'as string' turns a non-string registry value into null, which
                    // is then treated like a missing value.
                    var installedVersion = (registry.GetValue(pathToValue, valueName, null) as string)?.Trim();

                    if (!string.IsNullOrEmpty(installedVersion) && Version.TryParse(installedVersion, out Version versionInstalled))
                    {
                        logMessages?.Append(string.Format("Compare version of collection '{0}' with '{1}' ",keyFileCollection.Version, versionInstalled));

                        // For collection 2.1 and installed 2.3 the result is negative, giving
                        // NewerVersionInstalled. Equal versions leave the status unchanged:
                        // Installed without key files, or NotInstalled after a hash mismatch.
                        var compareResult = keyFileCollection.Version.CompareTo(versionInstalled);

                        if (compareResult < 0)
                        {
                            installedStatus = ComponentInstalledStatus.NewerVersionInstalled;
                        }
                        else if (compareResult > 0)
                        {
                            installedStatus = ComponentInstalledStatus.OlderVersionInstalled;
                        }

                        logMessages?.AppendLine(string.Format("= {0}", installedStatus));
                    }
                    else
                    {
                        // An empty or unparsable registry version means NotInstalled.
                        installedStatus = ComponentInstalledStatus.NotInstalled;
                    }
                }
            }

            return installedStatus;
        }
    }
}
