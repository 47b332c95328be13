namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB
{
    using System;
    using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
    using System.Linq;
    using System.IO;

    /// <summary>
    /// Defines the <see cref="InstallerModelHelper" />
    /// </summary>
    internal static class InstallerModelHelper
    {
        #region METHODS
        /// <summary>
        /// The FindPrerequisite
        /// </summary>
        /// <param name="prerequisite">The prerequisite<see cref="Prerequisite"/></param>
        /// <returns>The <see cref="bool"/></returns>
        public static bool FindPrerequisite(Prerequisite prerequisite)
        {
            // Splits only on the first backslash, so "HKEY_LOCAL_MACHINE\SOFTWARE\A\B" gives the
            // hive "HKEY_LOCAL_MACHINE" and the path "SOFTWARE\A\B". A string with no backslash
            // gives one part, which counts as not found below.
            string[] rootKeyArray = prerequisite.RegistryEntry.Split(new char[] { '\\' }, 2);
            Microsoft.Win32.RegistryKey regKey;
            // Hive names must be spelled out in full and match case exactly; short forms such as
            // "HKLM" return false.
            if (rootKeyArray[0].Equals("HKEY_CURRENT_USER"))
            {
                regKey = Microsoft.Win32.Registry.CurrentUser;
            }
            else if (rootKeyArray[0].Equals("HKEY_LOCAL_MACHINE"))
            {
                regKey = Microsoft.Win32.Registry.LocalMachine;
            }
            else if (rootKeyArray[0].Equals("HKEY_CLASSES_ROOT"))
            {
                regKey = Microsoft.Win32.Registry.ClassesRoot;
            }
            else if (rootKeyArray[0].Equals("HKEY_CURRENT_CONFIG"))
            {
                regKey = Microsoft.Win32.Registry.CurrentConfig;
            }
            else if (rootKeyArray[0].Equals("HKEY_USERS"))
            {
                regKey = Microsoft.Win32.Registry.Users;
            }
            else
            {
                return false;
            }

            // Only the key's presence counts; no value inside it is read. The opened key is not
            // disposed.
            if (rootKeyArray.Length < 2 || regKey.OpenSubKey(rootKeyArray[1]) == null)
            {
                return false;
            }

            //just check if the registry is present
            return true;
        }

        /// <summary>
        /// The GetLocalizedStringFromPkgDescXml
        /// </summary>
        /// <param name="textElement">The textElement<see cref="Text"/></param>
        /// <returns>The <see cref="string"/></returns>
        public static string GetLocalizedStringFromPkgDescXml(Text textElement)
        {
            string localizedValue = null;
            if (textElement.Localized != null)
            {
                // Matches by substring, so a neutral culture such as "de" also matches "de-DE".
                // When several entries match, the last one wins.
                foreach (TextLocalized localized in textElement.Localized.Where(localizedText => System.Threading.Thread.CurrentThread.CurrentUICulture.ToString().Contains(localizedText.culture.ToString())))
                {
                    localizedValue = localized.Value;
                }
            }
            // Falls back to the neutral text when no culture matches or no localized list exists;
            // that neutral text may itself be null.
            if (localizedValue == null)
            {
                localizedValue = textElement.Neutral;
            }
            return localizedValue;
        }

        /// <summary>
        /// The GetEnglishNameFromXml
        /// </summary>
        /// <param name="textElement">The textElement<see cref="Text"/></param>
        /// <returns>The <see cref="string"/></returns>
        public static string GetEnglishNameFromXml(Text textElement)
        {
            string nameInXml = textElement.Neutral ?? string.Empty;
            if (textElement.Localized != null)
            {
                // Only an entry whose culture is exactly "en" counts; "en-US" does not match. An
                // empty value keeps the neutral text.
                TextLocalized txtLocalized = textElement.Localized.FirstOrDefault(x => x.culture.ToString() == "en");
                if (txtLocalized != null && !String.IsNullOrEmpty(txtLocalized.Value))
                    nameInXml = txtLocalized.Value;
            }
            return nameInXml;
        }

        /// <summary>
        /// The CheckDescriptionStringType
        /// </summary>
        /// <param name="description">The description<see cref="string"/></param>
        /// <returns>The <see cref="DescriptionStringType"/></returns>
        public static DescriptionStringType CheckDescriptionStringType(string description)
        {
            return CheckDescriptionStringType(description, string.Empty);
        }

        /// <summary>
        /// The CheckDescriptionStringType
        /// </summary>
        /// <param name="description">The description<see cref="string"/></param>
        /// <param name="xmlFilePath">The xmlFilePath<see cref="string"/></param>
        /// <returns>The <see cref="DescriptionStringType"/></returns>
        public static DescriptionStringType CheckDescriptionStringType(string description, string xmlFilePath)
        {
            DescriptionStringType descriptionStringType = DescriptionStringType.INVALID;

            // runOnce is never set to true, so the loop body runs exactly once; the loop only lets
            // break skip the web-link test once a file is found.
            bool runOnce = false;
            //The string is a path --> local file
            do
            {
                try
                {
                    string localFile = string.Empty;
                    if (!string.IsNullOrEmpty(xmlFilePath))
                    {
                        // A relative description resolves against the XML file's folder, e.g.
                        // "docs\a.pdf" with "C:\pkg\x.xml" gives "C:\pkg\docs\a.pdf". Without an
                        // XML path it resolves against the current directory.
                        localFile = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(xmlFilePath), description));
                    }
                    else
                    {
                        localFile = Path.GetFullPath(description);
                    }

                    // The file test comes first, so a string that is both an existing path and a
                    // URL is classed as FILE.
                    if (System.IO.File.Exists(localFile))
                    {
                        descriptionStringType = DescriptionStringType.FILE;
                        break;
                    }
                }
                catch { }

                try
                {
                    //The string is an url --> webpage
                    Uri uri;
                    // Only the http and https schemes count.
                    if (Uri.TryCreate(description, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                    {
                        descriptionStringType = DescriptionStringType.WEBLINK;
                        break;
                    }
                }
                catch { }
            } while (runOnce);

            return descriptionStringType;
        }
        #endregion METHODS
    }
}
