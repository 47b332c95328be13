using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Tree grid model class: export and import of the rows (written from the callers: the view's
    /// Export.../Import... menu items).
    /// </summary>
    public partial class TreeGridModel
    {
        /// <summary>
        /// Serializes the rows to the file: one Row element per node, nested like the tree, with one
        /// Cell element per column holding the cell text.
        /// </summary>
        /// <param name="fileFullPath">The file full path.</param>
        public void SerializeTo(string fileFullPath)
        {
            XElement rows = new XElement("Rows");
            for (int i = 0; i < this.UnderlyingModel.Sentinel.ChildCount; i++)
            {
                rows.Add(SerializeNode(this.UnderlyingModel.Sentinel.GetChild(i)));
            }
            new XDocument(new XElement("TreeGrid", rows)).Save(fileFullPath);
        }

        /// <summary>
        /// Deserializes the rows from the file written by SerializeTo; the rows of the model are replaced.
        /// </summary>
        /// <param name="fileFullPath">The file full path.</param>
        public void DeserializeFrom(string fileFullPath)
        {
            XElement rows = XDocument.Load(fileFullPath).Root.Element("Rows");
            this.ClearAllNodes();
            foreach (XElement row in rows.Elements("Row"))
            {
                DeserializeNode(row, null);
            }
        }

        private XElement SerializeNode(ITreeTableNode node)
        {
            XElement row = new XElement("Row");
            TreeGridModelNode gridNode = node as TreeGridModelNode;
            if (null != gridNode && null != gridNode.Cells)
            {
                foreach (TreeGridCellInfo cell in gridNode.Cells.Values)
                {
                    row.Add(new XElement("Cell", new XAttribute("Column", cell.ColumnName), GetCellText(cell.Value)));
                }
            }
            for (int i = 0; i < node.ChildCount; i++)
            {
                row.Add(SerializeNode(node.GetChild(i)));
            }
            return row;
        }

        private void DeserializeNode(XElement row, ITreeTableNode parent)
        {
            IDictionary<string, object> columnValues = row.Elements("Cell")
                .ToDictionary(cell => (string)cell.Attribute("Column"), cell => (object)cell.Value);
            TreeGridModelNode node = new TreeGridModelNode(this, parent, columnValues);
            this.AddRow(node);
            foreach (XElement child in row.Elements("Row"))
            {
                DeserializeNode(child, node);
            }
        }

        private static string GetCellText(object value)
        {
            if (value is TreeGridImagesLabelCellData)
            {
                return ((TreeGridImagesLabelCellData)value).Label;
            }
            if (value is IconLabelTreeTableViewCellData)
            {
                return ((IconLabelTreeTableViewCellData)value).Label.ToString();
            }
            return null != value ? value.ToString() : string.Empty;
        }
    }
}
