using System.Xml.Serialization;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Model.SerializedModel
{
    /// <summary>
    /// Root node for serializing
    /// </summary>
    [XmlRoot(ElementName = "Product")]
    public class ProductXml
    {
        #region 'IMPLEMENTATION OF PROPERTIES'

        /// <summary>
        /// Represents list of OPtionSet in a Product node
        /// </summary>
        [XmlElement(ElementName = "OptionSet")]
        public OptionSetXml OptionSet { get; set; }

        #endregion
    }





}
