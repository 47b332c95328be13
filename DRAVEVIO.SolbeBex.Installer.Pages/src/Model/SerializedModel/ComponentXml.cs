using System.Xml.Serialization;
using DRAVEVIO.SolbeBex.Installer.Core;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model.SerializedModel
{
    /// <summary>
    /// Matches Component elements. InstallationStatus and ExtractedPath have no attributes, so the
    /// serializer maps them as child elements.
    /// </summary>
    [XmlRoot(ElementName = "Component")]
    public class ComponentXml
    {
        #region 'IMPLEMENTATION OF PROPERTIES'
        /// <summary>
        /// Represents Id of product
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public  string Id
        { get; set; }
        /// <summary>
        /// represents installation status of the component 
        /// </summary>
        public   InstallStatus InstallationStatus { get; set; }

        public string ExtractedPath{get; set;}
        #endregion
    }
}
