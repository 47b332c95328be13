using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB
{
    /// <summary>
    /// Possible string types.
    /// </summary>
    public enum DescriptionStringType
    {
        /// <summary>
        /// Represented as text.
        /// </summary>
        Text,

        /// <summary>
        /// Represented as a file name.
        /// </summary>
        File, 

        /// <summary>
        /// Represented as a url path.
        /// </summary>
        Url
    }

    /// <summary>
    /// Component base definition.
    /// </summary>
    public interface IComponentBase
    {
        /// <summary>
        /// Gets or sets the strings.
        /// </summary>
        /// <value>The strings.</value>
        Text[] Strings { set; get; }
        /// <summary>
        /// Gets or sets the general component information.
        /// </summary>
        /// <value>The general component information.</value>
        General General { set; get; }
        /// <summary>
        /// Gets or sets the download information.
        /// </summary>
        /// <value>The download information.</value>
        Download Download { set; get; }
    }

    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://installer.example/XML%20Descriptions/Installer_Description_StyleSheet")]
    public enum ReleaseTypePreselectionEnumType {
        
        /// <remarks/>
        FullRelease,
        
        /// <remarks/>
        ServicePack,
        
        /// <remarks/>
        FeaturePack,
        
        /// <remarks/>
        Patch,
        
        /// <remarks/>
        Hotfix,
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(Namespace="http://installer.example/XML%20Descriptions/Installer_Description_StyleSheet")]
    public enum OptionPreselectionEnumType {
        
        /// <remarks/>
        Notselected,
        
        /// <remarks/>
        PreselectedMandatory,
        
        /// <remarks/>
        PreselectedOptional,
        
        /// <remarks/>
        NotselectedMandatory,
        
        /// <remarks/>
        HeaderOption,
    }
    
    /// <remarks/>
    [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [SerializableAttribute()]
    [XmlTypeAttribute(AnonymousType=true, Namespace="http://installer.example/XML%20Descriptions/Installer_Description_StyleSheet")]
    public enum TextLocalizedCulture {
        
        /// <remarks/>
        de,
        
        /// <remarks/>
        en,
        
        /// <remarks/>
        fr,
        
        /// <remarks/>
        es,
        
        /// <remarks/>
        zh,
    }
}
