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
                        // compared numerically part by part, so "10" ranks above "9".
                        string profileVersionToCheck = profile.Split(' ').Last();
                        profileVersion = newestProfile.Split(' ').Last();

                        if (profileVersion == string.Empty || CompareVersions(profileVersionToCheck, profileVersion) > 0)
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

        /// <summary>
        /// Compares two dot-separated versions, numerically where both parts are numbers.
        /// </summary>
        private static int CompareVersions(string left, string right)
        {
            string[] leftParts = left.Split('.');
            string[] rightParts = right.Split('.');
            for (int i = 0; i < Math.Max(leftParts.Length, rightParts.Length); i++)
            {
                string l = i < leftParts.Length ? leftParts[i] : "0";
                string r = i < rightParts.Length ? rightParts[i] : "0";
                long ln, rn;
                int result = long.TryParse(l, out ln) && long.TryParse(r, out rn) ? ln.CompareTo(rn) : l.CompareTo(r);
                if (result != 0)
                {
                    return result;
                }
            }

            return 0;
        }
    }
}
