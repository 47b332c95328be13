namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool
{
    using System.Xml.Serialization;

    // Its members, generated again by the newer xsd run, are in CleanUpConfiguration.cs.
    public partial class CleanUpConfiguration {
    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class CleanUpConfigurationRegistryCleanUp {
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class CleanUpConfigurationPanelBuilderCleanUp {
        
        private object registryKeyStudio64Field;
        
        private object registryKeySimulator64Field;
        
        private object registryKeyWindowsUninstall64Field;
        
        private object registryKeyStudio32Field;
        
        private object registryKeySimulator32Field;
        
        private object registryKeyWindowsUninstall32Field;
        
        private object subKeyCommonField;
        
        private object subKeyVersionsField;
        
        private object subKeyDisplayVersionField;
        
        private object subKeyInstallLocationField;
        
        public object RegistryKeyStudio64 {
            get {
                return this.registryKeyStudio64Field;
            }
            set {
                this.registryKeyStudio64Field = value;
            }
        }
        
        public object RegistryKeySimulator64 {
            get {
                return this.registryKeySimulator64Field;
            }
            set {
                this.registryKeySimulator64Field = value;
            }
        }
        
        public object RegistryKeyWindowsUninstall64 {
            get {
                return this.registryKeyWindowsUninstall64Field;
            }
            set {
                this.registryKeyWindowsUninstall64Field = value;
            }
        }
        
        public object RegistryKeyStudio32 {
            get {
                return this.registryKeyStudio32Field;
            }
            set {
                this.registryKeyStudio32Field = value;
            }
        }
        
        public object RegistryKeySimulator32 {
            get {
                return this.registryKeySimulator32Field;
            }
            set {
                this.registryKeySimulator32Field = value;
            }
        }
        
        public object RegistryKeyWindowsUninstall32 {
            get {
                return this.registryKeyWindowsUninstall32Field;
            }
            set {
                this.registryKeyWindowsUninstall32Field = value;
            }
        }

        public object SubKeyCommon
        {
            get { return subKeyCommonField; }
            set { subKeyCommonField = value; }
        }

        public object SubKeyVersions
        {
            get { return subKeyVersionsField; }
            set { subKeyVersionsField = value; }
        }

        public object SubKeyDisplayVersion
        {
            get { return subKeyDisplayVersionField; }
            set { subKeyDisplayVersionField = value; }
        }

        public object SubKeyInstallLocation
        {
            get { return subKeyInstallLocationField; }
            set { subKeyInstallLocationField = value; }
        }
    }
}
