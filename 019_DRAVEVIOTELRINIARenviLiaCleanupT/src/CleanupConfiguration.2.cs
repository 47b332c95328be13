namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class CleanUpConfiguration {
        
        private object[] processesToBeStoppedField;
        
        private object[] foldersToDeleteField;
        
        private object[] filesToDeleteField;
        
        private CleanUpConfigurationRegistryCleanUp registryCleanUpField;
        
        private CleanUpConfigurationPanelBuilderCleanUp panelBuilderCleanUpField;
        
        private CleanUpConfigurationDriveComposerProCleanup driveComposerProCleanupField;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("ProcessName", IsNullable=false)]
        public object[] ProcessesToBeStopped {
            get {
                return this.processesToBeStoppedField;
            }
            set {
                this.processesToBeStoppedField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("FolderPath", IsNullable=false)]
        public object[] FoldersToDelete {
            get {
                return this.foldersToDeleteField;
            }
            set {
                this.foldersToDeleteField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("FilePath", IsNullable=false)]
        public object[] FilesToDelete {
            get {
                return this.filesToDeleteField;
            }
            set {
                this.filesToDeleteField = value;
            }
        }
        
        public CleanUpConfigurationRegistryCleanUp RegistryCleanUp {
            get {
                return this.registryCleanUpField;
            }
            set {
                this.registryCleanUpField = value;
            }
        }
        
        public CleanUpConfigurationPanelBuilderCleanUp PanelBuilderCleanUp {
            get {
                return this.panelBuilderCleanUpField;
            }
            set {
                this.panelBuilderCleanUpField = value;
            }
        }
        
        public CleanUpConfigurationDriveComposerProCleanup DriveComposerProCleanup {
            get {
                return this.driveComposerProCleanupField;
            }
            set {
                this.driveComposerProCleanupField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class CleanUpConfigurationRegistryCleanUp {
        
        private object[] registryFiles64Field;
        
        private object[] registryFiles32Field;
        
        private object[] registryEntry64Field;
        
        private object[] registryEntry32Field;
        
        [System.Xml.Serialization.XmlArrayItemAttribute("RegistryFileName", IsNullable=false)]
        public object[] RegistryFiles64 {
            get {
                return this.registryFiles64Field;
            }
            set {
                this.registryFiles64Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("RegistryFileName", IsNullable=false)]
        public object[] RegistryFiles32 {
            get {
                return this.registryFiles32Field;
            }
            set {
                this.registryFiles32Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("RegistryKey", IsNullable=false)]
        public object[] RegistryEntry64 {
            get {
                return this.registryEntry64Field;
            }
            set {
                this.registryEntry64Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("RegistryKey", IsNullable=false)]
        public object[] RegistryEntry32 {
            get {
                return this.registryEntry32Field;
            }
            set {
                this.registryEntry32Field = value;
            }
        }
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
