namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    using System;
    using System.Security.Principal;
    using Microsoft.Win32;

    /// <summary>
    /// Operating system facts written into the installation and bug report logs.
    /// </summary>
    public static class OperatingSystemUtility
    {
        /// <summary>
        /// Gets the edition of the operating system: its service pack, empty when none.
        /// </summary>
        public static string Edition
        {
            get { return Environment.OSVersion.ServicePack; }
        }

        /// <summary>
        /// Gets the name of the operating system: the product name Windows registers, else the
        /// platform and version.
        /// </summary>
        /// <returns>The operating system name.</returns>
        public static string GetOperatingSystemName()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                {
                    object productName = key == null ? null : key.GetValue("ProductName");
                    if (productName != null)
                    {
                        return productName.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogInformation("The operating system name could not be read from the registry. {0}", ex.Message);
            }

            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// Gets the role of the current user.
        /// </summary>
        /// <returns>Administrator or User.</returns>
        public static string GetUserCurrentRole()
        {
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator) ? "Administrator" : "User";
        }
    }
}
