namespace DRAVEVIO.SolbeBex.Installer.Pages
{
    /// <summary>
    /// The setup's settings key as the pages reach it, through RegistryUtility.Instance: the older
    /// form of the version checker's static RegistryUtility, which keeps that key (the same values
    /// Utility writes, e.g. IsLicenseAccepted).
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
