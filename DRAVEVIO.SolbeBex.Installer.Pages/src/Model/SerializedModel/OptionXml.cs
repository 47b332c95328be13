using System.Collections.Generic;
using System.Xml.Serialization;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model.SerializedModel
{
    [XmlRoot(ElementName = "Option")]
    public class OptionXml
    {
        #region 'IMPLEMENTATION OF PROPERTIES'
        /// <summary>
        /// List of components contained in an option
        /// </summary>
        [XmlElement(ElementName = "Component")]
        public List<ComponentXml> Components { get; set; }

        /// <summary>
        /// Name of option
        /// </summary>
        [XmlAttribute(AttributeName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// To check option is already installed or not
        /// </summary>
        public bool IsInstalled { get; set; }
        /// <summary>
        /// Collection of option contained within an option
        /// </summary>
        [XmlElement(ElementName = "Option")]
        public List<OptionXml> Options { get; set; }
        #endregion
    }
}
