using System;
using System.Linq;
using Microsoft.Win32;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Threading;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB
{
    /// <summary>
    /// Helper class for Prerequisities.
    /// </summary>
    public static class InstallMgrModelHelper
    {
        /// <summary>
        /// Finds the prerequisite.
        /// </summary>
        /// <param name="prerequisite">The prerequisite.</param>
        public static bool FindPrerequisite(Prerequisite prerequisite)
        {
            // Splits only at the first backslash, so the hive name lands in the first element and
            // the whole subkey path stays in the second. An entry with no backslash yields one
            // element, and reading regEntry[1] below then throws.
            string[] regEntry = prerequisite.RegistryEntry.Split(new char[] {'\\'}, 2);
            RegistryKey rootKey;
            // Only the full hive names are matched, case-sensitively; abbreviations such as HKLM
            // fall to default and report the prerequisite as missing.
            switch (regEntry [0]) {
                case "HKEY_CURRENT_USER":
                    rootKey = Registry.CurrentUser;
                    break;
                case "HKEY_LOCAL_MACHINE":
                    rootKey = Registry.LocalMachine;
                    break;
                case "HKEY_CLASSES_ROOT":
                    rootKey = Registry.ClassesRoot;
                    break;
                case "HKEY_CURRENT_CONFIG":
                    rootKey = Registry.CurrentConfig;
                    break;
                case "HKEY_USERS":
                    rootKey = Registry.Users;
                    break;
                default:
                    return false;
            }
            // The check passes when the key can be opened; no value inside it is read. The opened
            // key is not disposed here.
            RegistryKey key = rootKey.OpenSubKey(regEntry [1]);
            if (key == null) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Gets the localized string from groups package xml.
        /// </summary>
        /// <param name="textElement">The text element.</param>
        public static string GetLocalizedStringFromPkgDescXml(Text textElement)
        {
            string displayName = null;

            if (textElement != null)
            {
                if (textElement.Localized != null)
                {
                    // Every localized entry is checked and the last match wins, so if several
                    // cultures match, the later one in the XML overrides the earlier ones.
                    foreach (var localized in textElement.Localized)
                    {
                        // This is a substring test on culture names, so an entry for "de" matches
                        // a UI culture of "de-DE", and an empty culture string matches every UI
                        // culture.
                        if (System.Threading.Thread.CurrentThread.CurrentUICulture.ToString().Contains(localized.culture.ToString()))
                        {
                            displayName = localized.Value;
                        }
                    }
                }

                // Neutral is the fallback when nothing matches or the Localized list is null. A
                // null textElement returns null.
                if (displayName == null)
                {
                    displayName = textElement.Neutral;
                }
            }

            return displayName;
        }

        /// <summary>
        /// Checks the type of the description string.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <returns>The description string type</returns>
        public static DescriptionStringType CheckDescriptionStringType(string description)
        {
            // With an empty XML path, relative descriptions resolve against the process's current
            // directory.
            return CheckDescriptionStringType(description, string.Empty);
        }

        /// <summary>
        /// Checks the type of the description string.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="xmlFilePath">The XML file path.</param>
        /// <returns>The description string type</returns>
        public static DescriptionStringType CheckDescriptionStringType(string description, string xmlFilePath)
        {
            DescriptionStringType descriptionStringType;
            descriptionStringType = DescriptionStringType.Text;
            bool fileErrorPresent = false;
            // The loop runs once, because fileErrorPresent is never set; it exists so that break
            // can end the checks at the first match.
            do
            {

                //Check Local Path by combining it with the xml file path location (for relative paths)
                //Put it in try catch because the description may not be a valid string for a path combine
                try
                {
                    string fullCheckPath = string.Empty;

                    // Relative descriptions are resolved next to the XML file, e.g. "readme.txt"
                    // with "C:\pkg\a.xml" gives "C:\pkg\readme.txt". A rooted description makes
                    // Combine ignore the directory.
                    if (!string.IsNullOrEmpty(xmlFilePath))
                        fullCheckPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(xmlFilePath), description));
                    else
                        fullCheckPath = Path.GetFullPath(description);

                    if (File.Exists(fullCheckPath))
                    {
                        descriptionStringType = DescriptionStringType.File;
                        break;
                    }

                }
                catch { }

                //This can throw an exception if the description is not a valid url string.
                try
                {
                    Uri httpUri;
                    // Only http counts as a URL; an https link stays Text. The file check runs
                    // first, so an existing file wins over a URL.
                    if (Uri.TryCreate(description, UriKind.Absolute, out httpUri) && httpUri.Scheme == Uri.UriSchemeHttp)
                    {
                        descriptionStringType = DescriptionStringType.Url;
                        break;
                    }
                }
                catch { }

            } while (fileErrorPresent);

            return descriptionStringType;
        }
    }
}
