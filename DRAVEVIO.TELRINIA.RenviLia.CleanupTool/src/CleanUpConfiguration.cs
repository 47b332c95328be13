#pragma warning disable 1591

namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public partial class CleanUpConfiguration {
        
        private object[] processesToBeStoppedField;

        private object[] foldersToDeleteField;

        private object[] filesToDeleteField;

        private CleanUpConfigurationRegistryCleanUp registryCleanUpField;

        private CommonCleanUp commonCleanUpField;

        private PanelBuilderCleanUp panelBuilderCleanUpField;

        private DriveComposerProCleanup driveComposerProCleanupField;

        private InstallationManagerCleanup installationManagerCleanupField;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ProcessName", IsNullable=false)]
        public object[] ProcessesToBeStopped {
            get {
                return this.processesToBeStoppedField;
            }
            set {
                this.processesToBeStoppedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FolderPath", IsNullable=false)]
        public object[] FoldersToDelete {
            get {
                return this.foldersToDeleteField;
            }
            set {
                this.foldersToDeleteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FilePath", IsNullable=false)]
        public object[] FilesToDelete {
            get {
                return this.filesToDeleteField;
            }
            set {
                this.filesToDeleteField = value;
            }
        }
        
        /// <remarks/>
        public CleanUpConfigurationRegistryCleanUp RegistryCleanUp {
            get {
                return this.registryCleanUpField;
            }
            set {
                this.registryCleanUpField = value;
            }
        }
        
        /// <remarks/>
        public CommonCleanUp CommonCleanUp {
            get {
                return this.commonCleanUpField;
            }
            set {
                this.commonCleanUpField = value;
            }
        }
        
        /// <remarks/>
        public PanelBuilderCleanUp PanelBuilderCleanUp {
            get {
                return this.panelBuilderCleanUpField;
            }
            set {
                this.panelBuilderCleanUpField = value;
            }
        }

        /// <remarks/>
        public DriveComposerProCleanup DriveComposerProCleanup {
            get {
                return this.driveComposerProCleanupField;
            }
            set {
                this.driveComposerProCleanupField = value;
            }
        }

        /// <remarks/>
        public InstallationManagerCleanup InstallationManagerCleanup {
            get {
                return this.installationManagerCleanupField;
            }
            set {
                this.installationManagerCleanupField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public partial class CleanUpConfigurationRegistryCleanUp {
        
        private object[] registryFiles64Field;
        
        private object[] registryFiles32Field;
        
        private object[] registryEntry64Field;
        
        private object[] registryEntry32Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RegistryFileName", IsNullable=false)]
        public object[] RegistryFiles64 {
            get {
                return this.registryFiles64Field;
            }
            set {
                this.registryFiles64Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RegistryFileName", IsNullable=false)]
        public object[] RegistryFiles32 {
            get {
                return this.registryFiles32Field;
            }
            set {
                this.registryFiles32Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("RegistryKey", IsNullable=false)]
        public object[] RegistryEntry64 {
            get {
                return this.registryEntry64Field;
            }
            set {
                this.registryEntry64Field = value;
            }
        }
        
        /// <remarks/>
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
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class CommonCleanUp {
        
        private object[] processesToBeStoppedField;
        
        private object[] foldersToDeleteField;
        
        private object[] filesToDeleteField;
        
        private CleanUpConfigurationRegistryCleanUp registryCleanUpField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("ProcessName", IsNullable=false)]
        public object[] ProcessesToBeStopped {
            get {
                return this.processesToBeStoppedField;
            }
            set {
                this.processesToBeStoppedField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FolderPath", IsNullable=false)]
        public object[] FoldersToDelete {
            get {
                return this.foldersToDeleteField;
            }
            set {
                this.foldersToDeleteField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("FilePath", IsNullable=false)]
        public object[] FilesToDelete {
            get {
                return this.filesToDeleteField;
            }
            set {
                this.filesToDeleteField = value;
            }
        }
        
        /// <remarks/>
        public CleanUpConfigurationRegistryCleanUp RegistryCleanUp {
            get {
                return this.registryCleanUpField;
            }
            set {
                this.registryCleanUpField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class PanelBuilderCleanUp {
        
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
        
        /// <remarks/>
        public object RegistryKeyStudio64 {
            get {
                return this.registryKeyStudio64Field;
            }
            set {
                this.registryKeyStudio64Field = value;
            }
        }
        
        /// <remarks/>
        public object RegistryKeySimulator64 {
            get {
                return this.registryKeySimulator64Field;
            }
            set {
                this.registryKeySimulator64Field = value;
            }
        }
        
        /// <remarks/>
        public object RegistryKeyWindowsUninstall64 {
            get {
                return this.registryKeyWindowsUninstall64Field;
            }
            set {
                this.registryKeyWindowsUninstall64Field = value;
            }
        }

        /// <remarks/>
        public object RegistryKeyStudio32 {
            get {
                return this.registryKeyStudio32Field;
            }
            set {
                this.registryKeyStudio32Field = value;
            }
        }
        
        /// <remarks/>
        public object RegistryKeySimulator32 {
            get {
                return this.registryKeySimulator32Field;
            }
            set {
                this.registryKeySimulator32Field = value;
            }
        }
        
        /// <remarks/>
        public object RegistryKeyWindowsUninstall32 {
            get {
                return this.registryKeyWindowsUninstall32Field;
            }
            set {
                this.registryKeyWindowsUninstall32Field = value;
            }
        }
        
        /// <remarks/>
        public object SubKeyCommon {
            get {
                return this.subKeyCommonField;
            }
            set {
                this.subKeyCommonField = value;
            }
        }
        
        /// <remarks/>
        public object SubKeyVersions {
            get {
                return this.subKeyVersionsField;
            }
            set {
                this.subKeyVersionsField = value;
            }
        }
        
        /// <remarks/>
        public object SubKeyDisplayVersion {
            get {
                return this.subKeyDisplayVersionField;
            }
            set {
                this.subKeyDisplayVersionField = value;
            }
        }
        
        /// <remarks/>
        public object SubKeyInstallLocation {
            get {
                return this.subKeyInstallLocationField;
            }
            set {
                this.subKeyInstallLocationField = value;
            }
        }
    }
}

#pragma warning restore 1591
