namespace DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class AutomationBuilderVersions {
        
        private AutomationBuilderVersion[] automationBuilderVersionField;
        
        [System.Xml.Serialization.XmlElementAttribute("AutomationBuilderVersion")]
        public AutomationBuilderVersion[] AutomationBuilderVersion {
            get {
                return this.automationBuilderVersionField;
            }
            set {
                this.automationBuilderVersionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class Product {
        
        private string versionField;
        
        private string releaseInfoFileField;
        
        private Components componentsField;
        
        private AutomationBuilderVersion[] automationBuilderVersionsField;
        
        private Text[] stringsField;

        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        public string ReleaseInfoFile {
            get {
                return this.releaseInfoFileField;
            }
            set {
                this.releaseInfoFileField = value;
            }
        }

        public Components Components {
            get {
                return this.componentsField;
            }
            set {
                this.componentsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("AutomationBuilderVersion", IsNullable=false)]
        public AutomationBuilderVersion[] AutomationBuilderVersions {
            get {
                return this.automationBuilderVersionsField;
            }
            set {
                this.automationBuilderVersionsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("Text", IsNullable=false)]
        public Text[] Strings {
            get {
                return this.stringsField;
            }
            set {
                this.stringsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class SoftwareUpdate {
        
        private NewVersions newVersionsField;
        
        private HotFixOptions hotFixOptionsField;
        
        private Components componentsField;

        public NewVersions NewVersions {
            get {
                return this.newVersionsField;
            }
            set {
                this.newVersionsField = value;
            }
        }

        public HotFixOptions HotFixOptions {
            get {
                return this.hotFixOptionsField;
            }
            set {
                this.hotFixOptionsField = value;
            }
        }

        public Components Components {
            get {
                return this.componentsField;
            }
            set {
                this.componentsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class NewVersions {
        
        private ABVersion[] aBVersionField;
        
        private string dummyField;
        
        [System.Xml.Serialization.XmlElementAttribute("ABVersion")]
        public ABVersion[] ABVersions {
            get {
                return this.aBVersionField;
            }
            set {
                this.aBVersionField = value;
            }
        }
        
        public string Dummy {
            get {
                return this.dummyField;
            }
            set {
                this.dummyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class ABVersion {
        
        private string nameField;
        
        private Description descriptionField;
        
        private string versionField;
        
        private string downloadLinkField;
        
        private OneClickSupportedVersions oneClickSupportedVersionsField;

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public Description Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        public string DownloadLink {
            get {
                return this.downloadLinkField;
            }
            set {
                this.downloadLinkField = value;
            }
        }

        public OneClickSupportedVersions OneClickSupportedVersions {
            get {
                return this.oneClickSupportedVersionsField;
            }
            set {
                this.oneClickSupportedVersionsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class Description {
        
        private string textField;
        
        private string linkField;

        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }

        public string Link {
            get {
                return this.linkField;
            }
            set {
                this.linkField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class OneClickSupportedVersions {
        
        private string[] versionField;
        
        private string dummyField;
        
        [System.Xml.Serialization.XmlElementAttribute("Version")]
        public string[] Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public string Dummy {
            get {
                return this.dummyField;
            }
            set {
                this.dummyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class HotFixOptions {
        
        private UpdateOption[] updateOptionField;
        
        private string dummyField;
        
        [System.Xml.Serialization.XmlElementAttribute("UpdateOption")]
        public UpdateOption[] UpdateOptions {
            get {
                return this.updateOptionField;
            }
            set {
                this.updateOptionField = value;
            }
        }
        
        public string Dummy {
            get {
                return this.dummyField;
            }
            set {
                this.dummyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class UpdateOption {
        
        private string nameField;
        
        private string idField;
        
        private Description descriptionField;
        
        private string versionField;
        
        private string optionNameField;
        
        private string[] partOfOptionsField;
        
        private Included_UpdateOption included_UpdateOptionField;
        
        private SupportedVersions supportedVersionsField;
        
        private UpdateComponents updateComponentsField;

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        public string ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        public Description Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }

        public string Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }

        public string OptionName {
            get {
                return this.optionNameField;
            }
            set {
                this.optionNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("OptionID", IsNullable=false)]
        public string[] PartOfOptions {
            get {
                return this.partOfOptionsField;
            }
            set {
                this.partOfOptionsField = value;
            }
        }

        public Included_UpdateOption Included_UpdateOption {
            get {
                return this.included_UpdateOptionField;
            }
            set {
                this.included_UpdateOptionField = value;
            }
        }

        public SupportedVersions SupportedVersions {
            get {
                return this.supportedVersionsField;
            }
            set {
                this.supportedVersionsField = value;
            }
        }

        public UpdateComponents UpdateComponents {
            get {
                return this.updateComponentsField;
            }
            set {
                this.updateComponentsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class Included_UpdateOption {
        
        private string[] idField;
        
        private string dummyField;
        
        [System.Xml.Serialization.XmlElementAttribute("ID")]
        public string[] ID {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        public string Dummy {
            get {
                return this.dummyField;
            }
            set {
                this.dummyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class SupportedVersions {
        
        private string[] versionField;
        
        private string dummyField;
        
        [System.Xml.Serialization.XmlElementAttribute("Version")]
        public string[] Version {
            get {
                return this.versionField;
            }
            set {
                this.versionField = value;
            }
        }
        
        public string Dummy {
            get {
                return this.dummyField;
            }
            set {
                this.dummyField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Desig" +
        "n/XML%20Descriptions/TELRINIAInstaller_Description_StyleSheet")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www150.dravevio.com/spaces/TELRINIA-1/ProdDev/Shared%20Documents/40%20TELRINIA%20Installer/Design/XML" +
        "%20Descriptions/TELRINIAInstaller_Description_StyleSheet", IsNullable=false)]
    public class UpdateComponents {
        
        private Component[] componentField;
        
        private string dummyField;
        
        [System.Xml.Serialization.XmlElementAttribute("Component")]
        public Component[] Components {
            get {
                return this.componentField;
            }
            set {
                this.componentField = value;
            }
        }
        
        public string Dummy {
            get {
                return this.dummyField;
            }
            set {
                this.dummyField = value;
            }
        }
    }
}
