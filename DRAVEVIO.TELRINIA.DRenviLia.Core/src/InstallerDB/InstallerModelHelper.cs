/*
 * Static helpers for package description data: they check that a prerequisite's registry key
 * exists, choose the text for the current UI culture with a neutral fallback, and classify a
 * description string as a local file path or an HTTP URL. No state is kept between calls.
 */
using System;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using DAB_VersionChecker = DRAVEVIO.DAB.DriveApplicationBuilder.VersionChecker;

namespace DRAVEVIO.TELRINIA.DRenviLia.Core.InstallerDB
{
    static class InstallerModelHelper
    {
        /// <summary>
        /// A prerequisite counts as present when its registry key can be opened; no values under
        /// the key are read.
        /// </summary>
        public static bool FindPrerequisite(DAB_VersionChecker.InstallerDB.Prerequisite prerequisite)
        {
            RegistryKey rootKey = null;
            // Splitting into at most two parts keeps the rest of the path whole:
            // "HKEY_LOCAL_MACHINE\Software\A\B" gives the hive name and "Software\A\B". The hive
            // match is case-sensitive, so "hkey_local_machine" returns false.
            string[] rootKeyArray = prerequisite.RegistryEntry.Split(new char[] { '\\' }, 2); //e.g.: HKEY_CURRENT_USER\Software\DRAVEVIO
            if (rootKeyArray[0].Equals("HKEY_CURRENT_USER"))
                rootKey = Registry.CurrentUser;
            else if (rootKeyArray[0].Equals("HKEY_LOCAL_MACHINE"))
                rootKey = Registry.LocalMachine;
            else if (rootKeyArray[0].Equals("HKEY_CLASSES_ROOT"))
                rootKey = Registry.ClassesRoot;
            else if (rootKeyArray[0].Equals("HKEY_CURRENT_CONFIG"))
                rootKey = Registry.CurrentConfig;
            else if (rootKeyArray[0].Equals("HKEY_USERS"))
                rootKey = Registry.Users;
            else
                return false;

            //Open the registry key
            if (rootKeyArray.Length < 2)
                return false;
            // A null result means the subkey is absent, or the path names only a hive with nothing
            // after it (giving "").
            RegistryKey requestedKey = rootKey.OpenSubKey(rootKeyArray[1]);
            if (requestedKey == null)
            {
                return false;
            }
            return true;
        }

        public static string GetLocalizedStringFromPkgDescXml(DAB_VersionChecker.InstallerDB.Text textElement)
        {
            string returnValue = null;
            //1. Get correct culture Text based on Later changed OS - can contain Neutral or Localized Value
            if (textElement.Localized != null)
            {
                // A culture is matched by substring of the current UI culture name: for a culture
                // of "de-DE", entries "de" and "de-DE" both match. Because the loop overwrites,
                // the last matching entry wins.
                foreach (DAB_VersionChecker.InstallerDB.TextLocalized localizedText in textElement.Localized.Where(localizedText => System.Threading.Thread.CurrentThread.CurrentUICulture.ToString().Contains(localizedText.culture.ToString())))
                {
                    returnValue = localizedText.Value;
                }
            }
            //3. Get Neutral Text
            if (returnValue == null)
                returnValue = textElement.Neutral;

            // Null only when no localized entry matches and Neutral is itself null.
            return returnValue;
        }

        public static DAB_VersionChecker.InstallerDB.DescriptionStringType CheckDescriptionStringType(string description)
        {
            // An empty XML path makes the description resolve against the process's current
            // working directory.
            return CheckDescriptionStringType(description, string.Empty);
        }

        public static DAB_VersionChecker.InstallerDB.DescriptionStringType CheckDescriptionStringType(string description, string xmlFilePath)
        {
            // Stays UnSet when the string is neither an existing local file nor an http URL.
            DAB_VersionChecker.InstallerDB.DescriptionStringType descriptionStringType = DAB_VersionChecker.InstallerDB.DescriptionStringType.UnSet;
            bool check = false;

            // check is never set to true, so the loop body runs once and break only skips the URL
            // test.
            do
            {
                try
                {
                    string filePath = string.Empty;

                    if (!string.IsNullOrEmpty(xmlFilePath))
                    {
                       // A relative description resolves against the XML file's folder:
                       // "C:\Pkg\desc.xml" with "docs\a.txt" gives "C:\Pkg\docs\a.txt". An
                       // absolute description is used as it is.
                       filePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(xmlFilePath), description));
                    }
                    else
                    {
                        filePath = System.IO.Path.GetFullPath(description);
                    }

                    // A local file match takes precedence; the URL test runs only when no file is
                    // found at the path.
                    if (File.Exists(filePath))
                    {
                        descriptionStringType = DAB_VersionChecker.InstallerDB.DescriptionStringType.DescriptionLocationUrlLocal;
                        break;
                    }
                }
                catch
                {
                }

                try
                {
                    Uri testUri = null;

                    // Only the plain http scheme matches; an https URL or any other scheme returns
                    // UnSet.
                    if (Uri.TryCreate(description, UriKind.Absolute, out testUri) && testUri.Scheme == Uri.UriSchemeHttp)
                    {
                        descriptionStringType = DAB_VersionChecker.InstallerDB.DescriptionStringType.DescriptionLocationUrlHttp;
                        break;
                    }
                }
                catch
                {
                }

            } while (check);

            return descriptionStringType;
        }
    }
}
