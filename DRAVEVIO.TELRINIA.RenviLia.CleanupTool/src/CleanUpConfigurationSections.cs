#pragma warning disable 1591

// The two clean-up sections that CleanUpConfiguration.cs names: only the members CleanUpUtility
// reads, in the xsd style of CommonCleanUp.
namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool {
    using System.Xml.Serialization;


    /// <remarks/>
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DriveComposerProCleanup {
        
        /// <summary>
        /// Each entry is the untyped content of one FolderPath element, which DeleteFolders casts
        /// to an XmlNode array before reading the first node's Value.
        /// </summary>
        private object[] foldersToDeleteField;
        
        /// <summary>
        /// Null when the element is absent; both registry steps then have nothing to do and report
        /// success.
        /// </summary>
        private CleanUpConfigurationRegistryCleanUp registryCleanUpField;
        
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
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class InstallationManagerCleanup {
    }
}

#pragma warning restore 1591
