using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities;
using Microsoft.Win32;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB
{
    /// <summary>
    /// Static helpers over package description data; none of them throw for a missing registry key,
    /// a missing file or an unknown culture, they fall back to false, null or Text instead.
    /// </summary>
    public static class InstallMgrModelHelper
    {
        /// <summary>
        /// Provides a value indicating whether a prerequisite exists within the environment.
        /// </summary>
        /// <param name="prerequisite">Prerequisite whose registry entry will be checked</param>
        /// <returns>true if the registry key was found otherwise it will return false</returns>
        public static bool FindPrerequisite(Prerequisite prerequisite)
        {
            char[] delimiter = { '\\' };
            // Splits only at the first backslash, so strings[0] is the hive name and strings[1]
            // keeps the whole rest of the path, e.g. "HKEY_LOCAL_MACHINE\SOFTWARE\A\B" gives
            // "HKEY_LOCAL_MACHINE" and "SOFTWARE\A\B".
            var strings = prerequisite.RegistryEntry.Split(delimiter, 2);
            RegistryKey parentRegistryKey;

            // Hive names are matched case-sensitively and only in their long form; any other
            // prefix reports the prerequisite as absent.
            if (strings[0].Equals("HKEY_CURRENT_USER"))
                parentRegistryKey = Registry.CurrentUser;
            else if (strings[0].Equals("HKEY_LOCAL_MACHINE"))
                parentRegistryKey = Registry.LocalMachine;
            else if (strings[0].Equals("HKEY_CLASSES_ROOT"))
                parentRegistryKey = Registry.ClassesRoot;
            else if (strings[0].Equals("HKEY_CURRENT_CONFIG"))
                parentRegistryKey = Registry.CurrentConfig;
            else if (strings[0].Equals("HKEY_USERS"))
                parentRegistryKey = Registry.Users;
            else
                return false;

            // Only the key's existence is tested, not any value inside it; the opened key is not
            // kept.
            if (parentRegistryKey.OpenSubKey(strings[1]) == null)
                return false;

            return true;
        }

        public static string GetLocalizedStringFromPkgDescXml(Text textElement)
        {
            string localizedText = null;

            if (textElement != null)
            {
                if (textElement.Localized != null)
                {
                    foreach (TextLocalized textValue in textElement.Localized)
                    {
                        // Substring match, so a culture entry "de" also matches a UI culture
                        // "de-DE". The last matching entry in the list wins because the loop does
                        // not stop.
                        if (Thread.CurrentThread.CurrentUICulture.ToString().Contains(textValue.culture.ToString()))
                        {
                            localizedText = textValue.Value;
                        }
                    }
                }

                // Falls back to the neutral text when no culture matched or there are no localized
                // entries; a null element gives null.
                if (localizedText == null)
                {
                    localizedText = textElement.Neutral;
                }
            }

            return localizedText;
        }

        /// <summary>
        /// Checks the type of the description string (e.g. file path or a URL)
        /// </summary>
        /// <param name="description">Description string</param>
        /// <returns>Enum DescriptionStringType of type Text, File or Url</returns>
        public static DescriptionStringType CheckDescriptionStringType(string description)
        {
            return CheckDescriptionStringType(description, string.Empty);
        }

        /// <summary>
        /// Checks the type of the description string (e.g. file path or a URL)
        /// </summary>
        /// <param name="description">Description string</param>
        /// <param name="xmlFilePath">path to xml file, needed for relative path of image files</param>
        /// <returns>Enum DescriptionStringType of type Text, File or Url</returns>
        public static DescriptionStringType CheckDescriptionStringType(string description, string xmlFilePath)
        {
            DescriptionStringType urlType = DescriptionStringType.Text;
            bool isRelativePath = false;

            // The loop runs once because isRelativePath is never set; break is used to leave as
            // soon as a type is decided.
            do
            {
                // Check if the given string is a file path (file)
                try
                {
                    string fullPath = string.Empty;
                    if (!string.IsNullOrEmpty(xmlFilePath))
                    {
                        // A relative description is resolved against the folder of the xml file,
                        // so image paths in a package resolve next to its description.
                        fullPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(xmlFilePath), description));
                    }
                    else
                    {
                        fullPath = Path.GetFullPath(description);
                    }

                    // A file match takes precedence over a URL check; malformed path characters
                    // throw and are swallowed so the string can still be tested as URL or plain
                    // text.
                    if (File.Exists(fullPath))
                    {
                        urlType = DescriptionStringType.File;
                        break;
                    }
                }
                catch
                {
                }

                // Check if the given string is an URL
                try
                {
                    if (Uri.TryCreate(description, UriKind.Absolute, out Uri resultDescription) &&
                        resultDescription.Scheme == Uri.UriSchemeHttp) // One Click Installer does not yet support HTTPS => not supported
                    {
                        urlType = DescriptionStringType.Url;
                        break;
                    }
                }
                catch
                {
                }
            } while (isRelativePath);

            return urlType;
        }
    }
}
