using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

namespace DRAVEVIO.SolbeBex.Installer.Utilities
{
    /// <summary>
    /// Reads and writes the values of an xml document by XPath. A query that finds nothing gives
    /// the default value passed in; a write creates the elements of its path where they are
    /// missing, "Name[n]" positions included.
    /// </summary>
    public class XMLParameters
    {
        /// <summary>
        /// Element name of the entries written by Write(xPath, values)
        /// </summary>
        private const string ListItemName = "Item";

        private XmlDocument _xmlDocument = new XmlDocument();

        /// <summary>
        /// The whole document as xml text
        /// </summary>
        public string XmlData
        {
            get { return _xmlDocument.OuterXml; }
        }

        /// <summary>
        /// Loads the document from an xml file
        /// </summary>
        /// <param name="xmlFileFullPath">xml file path</param>
        public void LoadXml(string xmlFileFullPath)
        {
            _xmlDocument = new XmlDocument();
            _xmlDocument.Load(xmlFileFullPath);
        }

        /// <summary>
        /// Loads the document from xml text
        /// </summary>
        /// <param name="xmlData">xml text</param>
        public void LoadXmlString(string xmlData)
        {
            _xmlDocument = new XmlDocument();
            _xmlDocument.LoadXml(xmlData);
        }

        /// <summary>
        /// Saves the document to an xml file
        /// </summary>
        /// <param name="xmlFileFullPath">xml file path</param>
        public void SaveXml(string xmlFileFullPath)
        {
            _xmlDocument.Save(xmlFileFullPath);
        }

        /// <summary>
        /// Whether any node matches the XPath
        /// </summary>
        public bool QueryExists(string xPath)
        {
            return _xmlDocument.SelectSingleNode(xPath) != null;
        }

        /// <summary>
        /// Number of nodes matching the XPath, defaultValue when there is none
        /// </summary>
        public int QueryChildCount(string xPath, int defaultValue)
        {
            XmlNodeList nodes = _xmlDocument.SelectNodes(xPath);
            return (nodes != null && nodes.Count > 0) ? nodes.Count : defaultValue;
        }

        /// <summary>
        /// Text of the first node matching the XPath (value of an attribute), defaultValue when
        /// there is none
        /// </summary>
        public string QueryString(string xPath, string defaultValue)
        {
            XmlNode node = _xmlDocument.SelectSingleNode(xPath);
            return node != null ? node.InnerText : defaultValue;
        }

        /// <summary>
        /// Boolean value of the first node matching the XPath, defaultValue when there is none or
        /// its text is not a boolean
        /// </summary>
        public bool Querybool(string xPath, bool defaultValue)
        {
            bool value;
            return bool.TryParse(QueryString(xPath, null), out value) ? value : defaultValue;
        }

        /// <summary>
        /// Adds the text of each child element of the element at the XPath to the list
        /// </summary>
        public void Query(string xPath, IList<string> values)
        {
            foreach (XmlNode node in _xmlDocument.SelectNodes(xPath + "/*"))
            {
                values.Add(node.InnerText);
            }
        }

        /// <summary>
        /// Writes the list as the child elements of the element at the XPath, replacing its
        /// content
        /// </summary>
        public void Write(string xPath, IList<string> values)
        {
            XmlElement element = GetOrCreateElement(xPath);
            element.RemoveAll();
            foreach (string value in values)
            {
                element.AppendChild(_xmlDocument.CreateElement(ListItemName)).InnerText = value;
            }
        }

        /// <summary>
        /// Sets an attribute; the XPath ends with the attribute, e.g. "/Product/Option[2]//@name"
        /// </summary>
        public void WriteAttribute(string xPath, object value)
        {
            int attributeIndex = xPath.LastIndexOf('@');
            XmlElement element = GetOrCreateElement(xPath.Substring(0, attributeIndex));
            element.SetAttribute(xPath.Substring(attributeIndex + 1), Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Element at a plain path of names ("Name" or "Name[n]", n from 1), created with the
        /// missing elements before it
        /// </summary>
        private XmlElement GetOrCreateElement(string xPath)
        {
            XmlNode parent = _xmlDocument;
            foreach (string step in xPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string name = step;
                int position = 1;
                int bracketIndex = step.IndexOf('[');
                if (bracketIndex > 0)
                {
                    name = step.Substring(0, bracketIndex);
                    position = int.Parse(step.Substring(bracketIndex + 1, step.IndexOf(']') - bracketIndex - 1), CultureInfo.InvariantCulture);
                }

                XmlNodeList children = parent.SelectNodes(name);
                XmlNode child = children.Count >= position ? children[position - 1] : null;
                for (int count = children.Count; count < position; count++)
                {
                    child = parent.AppendChild(_xmlDocument.CreateElement(name));
                }
                parent = child;
            }
            return (XmlElement)parent;
        }
    }
}
