namespace DRAVEVIO.TELRINIA.DRenviLia.CleanupTool {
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
}
