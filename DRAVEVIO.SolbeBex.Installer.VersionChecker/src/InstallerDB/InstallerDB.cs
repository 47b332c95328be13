using System;
using System.Linq;
using System.Xml.Serialization;
using System.IO;

using System.Diagnostics;
using Microsoft.Win32;
using System.Globalization;
using System.Security.Cryptography.X509Certificates;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Schema;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable = false)]
    public partial class Package
    {
        private Text[] stringsField;

        private string nameField;

        private string descriptionField;

        private string fileNameField;

        private string fileHashField;

        private string[] fileDownloadField;

        private Component[] installerDataField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Text", IsNullable = false)]
        public Text[] Strings
        {
            get
            {
                return this.stringsField;
            }
            set
            {
                this.stringsField = value;
            }
        }

        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        public string FileName
        {
            get
            {
                return this.fileNameField;
            }
            set
            {
                this.fileNameField = value;
            }
        }

        /// <remarks/>
        public string FileHash
        {
            get
            {
                return this.fileHashField;
            }
            set
            {
                this.fileHashField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("URL", IsNullable = false)]
        public string[] FileDownload
        {
            get
            {
                return this.fileDownloadField;
            }
            set
            {
                this.fileDownloadField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Component", IsNullable = false)]
        public Component[] InstallerData
        {
            get
            {
                return this.installerDataField;
            }
            set
            {
                this.installerDataField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable = false)]
    public partial class Packages
    {

        private Package[] packageField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Package")]
        public Package[] Package
        {
            get
            {
                return this.packageField;
            }
            set
            {
                this.packageField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable = false)]
    public partial class UpdatePrerequisite
    {

        private string minimumRequiredABVersionField;

        private Component[] componentField;

        /// <remarks/>
        public string MinimumRequiredABVersion
        {
            get
            {
                return this.minimumRequiredABVersionField;
            }
            set
            {
                this.minimumRequiredABVersionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Component")]
        public Component[] Component
        {
            get
            {
                return this.componentField;
            }
            set
            {
                this.componentField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable = false)]
    public partial class ProductUpdate
    {
        private Text[] stringsField;

        private ReleaseTypePreselectionEnumType releaseTypeField;

        private string productNameField;

        private string versionField;

        private string descriptionField;

        private License[] licenseField;

        private string copyrightField;

        private UpdatePrerequisite updatePrerequisiteField;

        private Package[] packagesField;

        public ProductUpdate()
        {
            this.releaseTypeField = DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.ReleaseTypePreselectionEnumType.ServicePack;
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Text", IsNullable = false)]
        public Text[] Strings
        {
            get
            {
                return this.stringsField;
            }
            set
            {
                this.stringsField = value;
            }
        }

        /// <remarks/>
        public ReleaseTypePreselectionEnumType ReleaseType
        {
            get
            {
                return this.releaseTypeField;
            }
            set
            {
                this.releaseTypeField = value;
            }
        }

        /// <remarks/>
        public string ProductName
        {
            get
            {
                return this.productNameField;
            }
            set
            {
                this.productNameField = value;
            }
        }

        /// <remarks/>
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            get
            {
                return this.descriptionField;
            }
            set
            {
                this.descriptionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("License")]
        public License[] License
        {
            get
            {
                return this.licenseField;
            }
            set
            {
                this.licenseField = value;
            }
        }

        /// <remarks/>
        public string Copyright
        {
            get
            {
                return this.copyrightField;
            }
            set
            {
                this.copyrightField = value;
            }
        }

        /// <remarks/>
        public UpdatePrerequisite UpdatePrerequisite
        {
            get
            {
                return this.updatePrerequisiteField;
            }
            set
            {
                this.updatePrerequisiteField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Package", IsNullable = false)]
        public Package[] Packages
        {
            get
            {
                return this.packagesField;
            }
            set
            {
                this.packagesField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable = false)]
    public partial class Components
    {
        private FileListComponent[] fileListComponentField;

        private CodesysPackageComponent[] codesysPackageComponentField;

        private SetupComponent[] setupComponentField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("FileListComponent")]
        public FileListComponent[] FileListComponent
        {
            get
            {
                return this.fileListComponentField;
            }
            set
            {
                this.fileListComponentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CodesysPackageComponent")]
        public CodesysPackageComponent[] CodesysPackageComponent
        {
            get
            {
                return this.codesysPackageComponentField;
            }
            set
            {
                this.codesysPackageComponentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SetupComponent")]
        public SetupComponent[] SetupComponent
        {
            get
            {
                return this.setupComponentField;
            }
            set
            {
                this.setupComponentField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable = false)]
    public partial class AutomationBuilderVersions
    {

        private AutomationBuilderVersion[] automationBuilderVersionField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("AutomationBuilderVersion")]
        public AutomationBuilderVersion[] AutomationBuilderVersion
        {
            get
            {
                return this.automationBuilderVersionField;
            }
            set
            {
                this.automationBuilderVersionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable = false)]
    public partial class Product
    {
        private string versionField;

        private string releaseInfoFileField;

        private Components componentsField;

        private AutomationBuilderVersion[] automationBuilderVersionsField;

        private Text[] stringsField;

        private SignatureType signatureField;

        /// <remarks/>
        public string Version
        {
            get
            {
                return this.versionField;
            }
            set
            {
                this.versionField = value;
            }
        }

        /// <remarks/>
        public string ReleaseInfoFile
        {
            get
            {
                return this.releaseInfoFileField;
            }
            set
            {
                this.releaseInfoFileField = value;
            }
        }

        /// <remarks/>
        public Components Components
        {
            get
            {
                return this.componentsField;
            }
            set
            {
                this.componentsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("AutomationBuilderVersion", IsNullable = false)]
        public AutomationBuilderVersion[] AutomationBuilderVersions
        {
            get
            {
                return this.automationBuilderVersionsField;
            }
            set
            {
                this.automationBuilderVersionsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Text", IsNullable = false)]
        public Text[] Strings
        {
            get
            {
                return this.stringsField;
            }
            set
            {
                this.stringsField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Namespace = "http://www.w3.org/2000/09/xmldsig#")]
        public SignatureType Signature
                {
            get
            {
                return this.signatureField;
            }
            set
            {
                this.signatureField = value;
            }
        }
    }

    public static class InstallMgrModelHelper
    {
        public static bool FindPrerequisite(Prerequisite prerequisite)
        {
            char[] separator = { '\\' };
            string[] register = prerequisite.RegistryEntry.Split(separator, 2);
            RegistryKey registryKey;

            if (register[0].Equals("HKEY_CURRENT_USER")) { registryKey = Registry.CurrentUser; }
            else if (register[0].Equals("HKEY_LOCAL_MACHINE")) { registryKey = Registry.LocalMachine; }
            else if (register[0].Equals("HKEY_CLASSES_ROOT")) { registryKey = Registry.ClassesRoot; }
            else if (register[0].Equals("HKEY_CURRENT_CONFIG")) { registryKey = Registry.CurrentConfig; }
            else if (register[0].Equals("HKEY_USERS")) { registryKey = Registry.Users; }
            else { return false; }

            RegistryKey installedKey = registryKey.OpenSubKey(register[1]);
            if (installedKey == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static string GetLocalizedStringFromPkgDescXml(Text textElement)
        {
            string returnString = null;
            if (textElement != null)
            {
                if (textElement.Localized != null)
                {
                    foreach (TextLocalized eachLocalizedText in textElement.Localized)
                    {
                        if (Thread.CurrentThread.CurrentUICulture.ToString().Contains(eachLocalizedText.culture.ToString()))
                        {
                            returnString = eachLocalizedText.Value;
                        }
                    }
                }
                if (returnString == null) returnString = textElement.Neutral;
            }
            return returnString;
        }

        public static DescriptionStringType CheckDescriptionStringType(string description)
        {
            return CheckDescriptionStringType(description, string.Empty);
        }

        public static DescriptionStringType CheckDescriptionStringType(string description, string xmlFilePath)
        {
            DescriptionStringType descriptionStringType = DescriptionStringType.Text;
            bool isException = false;

            // check if it is a file

            do
            {
                // check if file exists
                try
                {
                    string path;

                    if (!string.IsNullOrEmpty(xmlFilePath))
                    {
                        path = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(xmlFilePath), description));
                    }

                    else
                    {
                        path = Path.GetFullPath(description);
                    }

                    if (System.IO.File.Exists(path))
                    {
                        descriptionStringType = DescriptionStringType.File;
                        break;
                    }
                }
                catch
                {

                }

                //check if it is URL
                try
                {
                    Uri uri;
                    if (Uri.TryCreate(description, UriKind.Absolute, out uri) && uri.Scheme == Uri.UriSchemeHttp)
                    {
                        descriptionStringType = DescriptionStringType.Url;
                        break;
                    }
                }
                catch
                {

                }

                //If everything fails then it has to be a Neutral String type

            } while (isException);

            return descriptionStringType;
        }
    }

    public static class XmlSerialzeHelper
    {
        private static XmlSchema installerPackageSchema;
        private static XmlSchema signatureSchema;
        private static XmlReaderSettings settings;

        public static void LoadInstallerPackageSchema(XmlReaderSettings settings)
        {
            using (Stream schemaDefinitionContentStream = typeof(XmlSerialzeHelper).Assembly.GetManifestResourceStream("DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.RenviLiaPackageSchema.xsd"))
            {
                using (XmlReader schemaDefinitionContentReader = XmlReader.Create(schemaDefinitionContentStream))
                {
                    // Create an XmlWriter for the new file.
                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    writerSettings.CloseOutput = true;
                    using (XmlWriter writer = XmlWriter.Create(Path.Combine(Path.GetTempPath(), "RenviLiaPackageSchema.xsd"), writerSettings))
                    {
                        // Write out the current node, and all its children.
                        writer.WriteNode(schemaDefinitionContentReader, true);
                    }

                    settings.Schemas.Add("http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet", Path.Combine(Path.GetTempPath(), "RenviLiaPackageSchema.xsd"));
                }
            }
        }

        public static void LoadSignatureSchema(XmlReaderSettings settings)
        {
            using (Stream schemaDefinitionContentStream = typeof(XmlSerialzeHelper).Assembly.GetManifestResourceStream("DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB.xmldsig-core-schema.xsd"))
            {
                using (XmlReader schemaDefinitionContentReader = XmlReader.Create(schemaDefinitionContentStream))
                {
                    // Create an XmlWriter for the new file.
                    XmlWriterSettings writerSettings = new XmlWriterSettings();
                    writerSettings.CloseOutput = true;
                    using (XmlWriter writer = XmlWriter.Create(Path.Combine(Path.GetTempPath(), "xmldsig-core-schema.xsd"), writerSettings))
                    {
                        // Write out the current node, and all its children.
                        writer.WriteNode(schemaDefinitionContentReader, true);
                    }

                    settings.Schemas.Add("http://www.w3.org/2000/09/xmldsig#", Path.Combine(Path.GetTempPath(), "xmldsig-core-schema.xsd"));
                }
            }
        }

        public static T DeserializeFromXml<T>(string xmlFilePath, T result = null, string schemaVersion = null) where T : class
        {
            try
            {
                if (settings == null)
                {
                    settings = new XmlReaderSettings();
                }
                
                if (!settings.Schemas.Contains("http://www.w3.org/2000/09/xmldsig#") )
                {
                    LoadSignatureSchema(settings);
                }
                if (!settings.Schemas.Contains("http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet"))
                {
                    LoadInstallerPackageSchema(settings);
                }

                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.None;
                settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ProcessInlineSchema;

                settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ProcessSchemaLocation;
                settings.ValidationFlags |= System.Xml.Schema.XmlSchemaValidationFlags.ReportValidationWarnings;
                
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (XmlReader reader = XmlReader.Create(xmlFilePath, settings))
                {
                    try
                    {
                        result = (T)serializer.Deserialize(reader);
                    }
                    catch (InvalidOperationException ie){
                        ErrorBase.WriteToLog(String.Format(CultureInfo.CurrentUICulture, "\t Failed to load XML: {0}, Reason: {1}", xmlFilePath, ie.Message) ,TraceEventType.Error);    
                    }
                }
            }
            catch (Exception e)
            {
                ErrorBase.HandleException(e, true);
            }
            return result;
        }

        public static void SerializeToXml<T>(T obj, string xmlFilePath) where T : class
        {
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                using (XmlWriter writer = System.Xml.XmlWriter.Create(xmlFilePath, settings))
                {
                    serializer.Serialize(writer, obj);
                    writer.Close();
                }
            }
            catch (Exception exception)
            {
                ErrorBase.WriteToLog(exception.Message);
            }
        }
    }
}
