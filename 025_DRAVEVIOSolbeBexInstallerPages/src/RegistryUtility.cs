namespace DRAVEVIO.SolbeBex.Installer.Pages
{
    /// <summary>
    /// Written from its callers (no version holds it): the pages reach the setup's settings key through
    /// RegistryUtility.Instance, the older form of the version checker's static RegistryUtility, which
    /// keeps that key (the same values Utility writes, e.g. IsLicenseAccepted).
    /// </summary>
    public class RegistryUtility
    {
        /// <summary>
        /// The one instance the pages use.
        /// </summary>
        public static readonly RegistryUtility Instance = new RegistryUtility();

        /// <summary>
        /// Gets the value of the setup's settings subkey; empty when absent.
        /// </summary>
        public string GetValue(string name)
        {
            return VersionChecker.Utilities.RegistryUtility.GetValue(name);
        }

        /// <summary>
        /// Adds the value to the setup's settings subkey.
        /// </summary>
        public void AddSubkeyValue(string key, string value)
        {
            VersionChecker.Utilities.RegistryUtility.AddSubkeyValue(key, value);
        }

        /// <summary>
        /// Gets the value of the installed product's Local Machine key.
        /// </summary>
        public static string GetValueFromLocalMachine(string name)
        {
            return VersionChecker.Utilities.RegistryUtility.GetValueFromLocalMachine(name);
        }
    }
}
