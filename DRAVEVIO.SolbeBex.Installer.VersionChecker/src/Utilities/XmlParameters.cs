using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities
{
    /// <summary>
    /// Reads values out of an XML file by XPath.
    /// </summary>
    public class XmlParameters
    {
        private readonly XmlDocument document = new XmlDocument();

        /// <summary>
        /// Loads the XML file.
        /// </summary>
        public void LoadXml(string xmlFilePath)
        {
            this.document.Load(xmlFilePath);
        }

        public bool QueryExists(string xpath)
        {
            return this.document.SelectSingleNode(xpath) != null;
        }

        /// <returns>The text of the first node found, or null.</returns>
        public string QueryString(string xpath)
        {
            XmlNode node = this.document.SelectSingleNode(xpath);
            return node != null ? node.InnerText : null;
        }

        /// <returns>The text of every node found.</returns>
        public IEnumerable<string> QueryStringValues(string xpath)
        {
            return this.document.SelectNodes(xpath).Cast<XmlNode>().Select(node => node.InnerText).ToList();
        }
    }
}
