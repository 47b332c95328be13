/*
 * Picks a default entry in a profile combo box by scanning its string items for the newest
 * Automation Builder version. Each matching item's version is the text after its last space.
 * Versions are compared as System.Version values where both parse, and as plain strings otherwise.
 * When no item matches, the first item is selected instead.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    public sealed class ProfileUtilities
    {
        /// <summary>
        /// Select the newest available profile to make it ready for installation by default
        /// </summary>
        /// <param name="profileCombobox"></param>
        public static void SelectNewestAvailableProfile(ComboBox profileCombobox)
        {
            string profileToBeSelected = String.Empty;

            if (profileCombobox != null && profileCombobox.Items.Count > 0)
            {
                // 2.9.0.9
                string profileVersion = String.Empty;

                // OfType skips any item that is not a string, so such items are never candidates
                // but can still be chosen by the first-item fallback below.
                IEnumerable<string> comboBoxItemArray = profileCombobox.Items.OfType<string>();

                foreach (string item in comboBoxItemArray)
                {
                    if (item.Contains("Automation Builder"))
                    {
                        string profileVersionToCheck = item.Split(' ').Last(); // 2.9.0.9
                        // On the first match profileToBeSelected is still empty, so this yields an
                        // empty string and the test below accepts that item unconditionally.
                        profileVersion = profileToBeSelected.Split(' ').Last(); // 2.9.0.16

                        if (profileVersion == String.Empty || CompareVersions(profileVersionToCheck, profileVersion) > 0)
                        {
                            profileToBeSelected = item;
                        }
                    }
                }
            }

            if (!String.IsNullOrEmpty(profileToBeSelected))
            {
                profileCombobox.SelectedItem = profileToBeSelected;
            }
            else
            {
                if (profileCombobox != null && profileCombobox.Items.Count > 0)
                {
                    profileCombobox.SelectedItem = profileCombobox.Items[0];
                }
            }
        }

        private static int CompareVersions(string first, string second)
        {
            Version firstVersion;
            Version secondVersion;
            if (Version.TryParse(first, out firstVersion) && Version.TryParse(second, out secondVersion))
            {
                return firstVersion.CompareTo(secondVersion);
            }
            return first.CompareTo(second);
        }
    }
}
