namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities
{
    using System;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Class to have centralized profile functionality methods in this installer.
    /// </summary>
    public sealed class ProfileUtilities
    {
        /// <summary>
        /// Selects the newest available profile.
        /// </summary>
        /// <param name="profileCombobox">The profile combobox.</param>
        public static void SelectNewestAvailableProfile(ComboBox profileCombobox)
        {
            string newestProfile = string.Empty;

            if (profileCombobox != null && profileCombobox.Items.Count > 0)
            {
                string profileVersion = string.Empty;

                foreach (var profile in profileCombobox.Items.OfType<string>())
                {
                    if (profile.Contains("Automation Builder"))
                    {
                        // The version is taken as the last space-separated word of the name and
                        // compared ordinally as text, so "10" ranks below "9".
                        string profileVersionToCheck = profile.Split(' ').Last();
                        profileVersion = newestProfile.Split(' ').Last();

                        if (profileVersion == string.Empty || profileVersionToCheck.CompareTo(profileVersion) > 0)
                        {
                            newestProfile = profile;
                        }
                    }
                }
            }

            // When no entry contains "Automation Builder", the first item is selected so the combo
            // box always ends up with a selection when it has any items.
            if (!string.IsNullOrEmpty(newestProfile))
            {
                profileCombobox.SelectedItem = newestProfile;
            }
            else
            {
                // This path dereferences profileCombobox without the null check used above, so a
                // null combo box throws here.
                if (profileCombobox.Items.Count > 0)
                {
                    profileCombobox.SelectedItem = profileCombobox.Items[0];
                }
            }
        }
    }
}
