using Microsoft.Win32;

namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker
{
    /// <summary>
    /// Constants definition
    /// </summary>
    internal class Constants
    {
        /// <summary>
        /// seperator for registry path
        /// </summary>
        public const char REG_SEPARATORCHAR = '\\';

        /// <summary>
        /// XSD namespace for installer package xml 
        /// </summary>
        /// <remarks>Keep in lowercase</remarks>
        public static string XSD_NAMESPACE_INSTALLER_PACKAGE = @"http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet";

        /// <summary>
        /// XSD namespace for digital signature
        /// </summary>
        /// <remarks>Keep in lowercase</remarks>
        public static string XSD_NAMESPACE_DIGITAL_SIGNATURE = @"http://www.w3.org/2000/09/xmldsig#";
    }
}
