using Microsoft.Win32;
using System;
using System.Linq;
using System.IO;
using System.Threading;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;

namespace DRAVEVIO.SolbeBex.Installer.Core.InstallerDB
{
    /// <summary>
    /// Helper methods for model operations.
    /// </summary>
    internal static class InstallerModelHelper
    {
        /// <summary>
        /// check for prerequisite entities defined in the package description file
        /// </summary>
        /// <param name="prerequisite">
        /// Prerequisite
        /// </param>
        public static bool FindPrerequisite(Prerequisite prerequisite)
        {
            bool retVal = false;

            // Splitting at most twice keeps the rest of the path whole, so
            // "HKEY_LOCAL_MACHINE\A\B" gives the root and "A\B". A value with no backslash gives
            // one token, and the prerequisite then counts as not found.
            string[] rootKeyArray = prerequisite.RegistryEntry.Split(new[] { '\\' }, 2);

            RegistryKey regKey;

            // Identify the root key from the registry string
            if (rootKeyArray[0].Equals("HKEY_CURRENT_USER"))
            {
                regKey = Registry.CurrentUser;
            }
            else if (rootKeyArray[0].Equals("HKEY_LOCAL_MACHINE"))
            {
                regKey = Registry.LocalMachine;
            }
            else if (rootKeyArray[0].Equals("HKEY_CLASSES_ROOT"))
            {
                regKey = Registry.ClassesRoot;
            }
            else if (rootKeyArray[0].Equals("HKEY_CURRENT_CONFIG"))
            {
                regKey = Registry.CurrentConfig;
            }
            else if (rootKeyArray[0].Equals("HKEY_USERS"))
            {
                regKey = Registry.Users;
            }
            else
            {
                return retVal;
            }

            // Only the key is checked, not any value under it. The opened key is never closed.
            if (rootKeyArray.Length < 2)
                return retVal;
            RegistryKey registryKey = regKey.OpenSubKey(rootKeyArray[1]);

            if (registryKey != null)
            {
                retVal = true;
            }

            return retVal;
        }

        public static string GetLocalizedStringFromPkgDescXml(Text textElement)
        {
            string localizedValue = null;

            if (textElement.Localized != null)
            {
                // A culture matches if the current UI culture name contains it, so "de" matches
                // "de-DE". When several match, the last one in the list wins.
                foreach (var localizedText in textElement.Localized.Where(localizedText => Thread.CurrentThread.CurrentUICulture.ToString().Contains(localizedText.culture.ToString())))
                {
                    localizedValue = localizedText.Value;
                }
            }

            // If localized value is not updated with any of the texts, use neutral culture.
            localizedValue = localizedValue ?? textElement.Neutral;

            return localizedValue;
        }

        /// <summary>
        /// string may be a URI (that is {Common.Utilities.DescriptionStringType.File}) or may be a
        /// some other text (for example, rich text like HTML)
        /// </summary>
        /// <param name="description">
        /// The description string. 
        /// </param>
        /// <returns>
        /// DescriptionStringType - The type of the content of description string. 
        /// </returns>
        public static DescriptionStringType CheckDescriptionStringType(string description)
        {
            // An empty base path makes a relative description resolve against the current
            // directory.
            return CheckDescriptionStringType(description, string.Empty);
        } 

        public static DescriptionStringType CheckDescriptionStringType(string description, string xmlFilePath)
        {
            var descriptionStringType = DescriptionStringType.Text;

            // The do/while(false) lets break skip the later tests once a type is found; the first
            // match wins, so a file is preferred over a link.
            do
            {
                try
                {
                    string filePath = string.Empty;

                    if (!string.IsNullOrEmpty(xmlFilePath))
                    {
                        filePath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(xmlFilePath), description));
                    }
                    else
                    {
                        filePath = Path.GetFullPath(description);
                    }

                    if (System.IO.File.Exists(filePath))
                    {
                        descriptionStringType = DescriptionStringType.File;
                        break;
                    }
                }
                catch
                {
                }

                try
                {
                    Uri uriHyperlink;

                    // Only the http and https schemes count.
                    if (Uri.TryCreate(description, UriKind.Absolute, out uriHyperlink) && (uriHyperlink.Scheme == Uri.UriSchemeHttp || uriHyperlink.Scheme == Uri.UriSchemeHttps))
                    {
                        descriptionStringType = DescriptionStringType.Url;
                        break;
                    }
                }
                catch
                {
                }
            }
            while (false);

            return descriptionStringType;
        }
    }
}
