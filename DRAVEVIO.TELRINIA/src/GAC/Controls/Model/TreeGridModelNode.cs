using System.Collections.Generic;
using _3S.CoDeSys.Controls.Controls;


namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// The tree grid model node.
    /// </summary>
    public partial class TreeGridModelNode : ITreeTableNode, ITreeGridNode
    {
        /// <summary>
        /// The children.
        /// </summary>
        public List<ITreeTableNode> Children { get; private set; }

        /// <summary>
        /// Gets the tree grid model.
        /// </summary>
        public ITreeTableModel Model { get; private set; }

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag { get; set; }

        /// <summary>
        /// Gets the cells.
        /// </summary>
        public IDictionary<string, TreeGridCellInfo> Cells { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is invalid cell edit.
        /// </summary>
        public bool IsInvalidCellEdit { get; set; }

        /// <summary>
        /// Gets the node name.
        /// </summary>
        public string Name
        {
            get
            {
                string name = string.Empty;
                // The node name is taken from the first displayed column.
                string columnName = this.Model.GetColumnName(0);
                if (Cells.ContainsKey(columnName) && null != Cells[columnName].Value)
                {
                    // A null Value in that cell leaves the name empty.
                    if (typeof(TreeGridImagesLabelCellData) == Cells[columnName].Value.GetType())
                    {
                        name = ((TreeGridImagesLabelCellData)Cells[columnName].Value).Label;
                    }
                    else if (typeof(IconLabelTreeTableViewCellData) == Cells[columnName].Value.GetType())
                    {
                        name = ((IconLabelTreeTableViewCellData)Cells[columnName].Value).Label.ToString();
                    }
                }

                return name;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridModelNode"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="cellData">The cell data.</param>
        public TreeGridModelNode(ITreeTableModel model, ITreeTableNode parent, IconLabelTreeTableViewCellData cellData)
            : this(model, parent, cellData, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridModelNode"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="cellData">The cell data.</param>
        /// <param name="tag">The tag.</param>
        public TreeGridModelNode(ITreeTableModel model, ITreeTableNode parent, IconLabelTreeTableViewCellData cellData, object tag)
            : this(model, parent, new Dictionary<string, object> { { model.GetColumnName(0), cellData } }, tag)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridModelNode"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="cellData">The cell data.</param>
        public TreeGridModelNode(ITreeTableModel model, ITreeTableNode parent, TreeGridImagesLabelCellData cellData)
            : this(model, parent, cellData, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridModelNode"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="cellData">The cell data.</param>
        /// <param name="tag">The tag.</param>
        public TreeGridModelNode(ITreeTableModel model, ITreeTableNode parent, TreeGridImagesLabelCellData cellData, object tag)
            : this(model, parent, new Dictionary<string, object> { { model.GetColumnName(0), cellData } }, tag)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridModelNode"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="columnValues">The column values.</param>
        public TreeGridModelNode(ITreeTableModel model, ITreeTableNode parent, IDictionary<string, object> columnValues)
            : this(model, parent, columnValues, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridModelNode"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="columnValues">The column values.</param>
        /// <param name="tag">The tag.</param>
        public TreeGridModelNode(ITreeTableModel model, ITreeTableNode parent, IDictionary<string, object> columnValues, object tag)
        {
            this.Model = model;
            this.Parent = parent;
            this.Tag = tag;
            this.Children = new List<ITreeTableNode>();
            // Cells are built only when the model is a TreeGridModel. For any other model, Cells
            // stays null and the members that use it throw.
            if (this.Model is TreeGridModel)
            {
                TreeGridModel treeModel = (TreeGridModel)this.Model;

                if (null == columnValues)
                {
                    // A null set of values still gets one blank cell per header.
                    columnValues = new Dictionary<string, object>(treeModel.ColumnHeaderInfo.Count);
                }

                Cells = new Dictionary<string, TreeGridCellInfo>();
                
                foreach(TreeGridColHeaderInfo colInfo in treeModel.ColumnHeaderInfo)
                {
                    // This gives -1 for hidden columns, which makes them non-editable below.
                    int columnIndex = treeModel.DisplayedColumnNames.IndexOf(colInfo.Name);
                    TreeGridCellInfo cellInfo = new TreeGridCellInfo(colInfo.Name);

                    if (columnValues.ContainsKey(colInfo.Name))
                    {
                        // A null value in the first displayed column is kept as null, while in
                        // other columns it becomes an empty string.
                        cellInfo.Value = columnValues[colInfo.Name] ?? (columnIndex == 0 ? null : (object)string.Empty);
                        cellInfo.IsEditable = (0 <= columnIndex) ? this.Model.IsColumnEditable(columnIndex) : false;
                        // Each cell's Tag points to the whole input dictionary shared by the row,
                        // not to its own value.
                        cellInfo.Tag = columnValues;
                    }
                    
                    // There is a cell for every header, visible or hidden, so showing a column
                    // later finds data already present.
                    Cells.Add(colInfo.Name, cellInfo);
                }
               
            }

        }

        /// <summary>
        /// Gets the child count.
        /// </summary>
        public int ChildCount
        {
            get { return Children.Count; }
        }

        /// <summary>
        /// Gets the child.
        /// </summary>
        /// <param name="nIndex">The index.</param>
        public ITreeTableNode GetChild(int nIndex)
        {
            return Children[nIndex];
        }

        /// <summary>
        /// Gets the index of the table tree node.
        /// </summary>
        /// <param name="node">The node.</param>
        public int GetIndex(ITreeTableNode node)
        {
            return Children.IndexOf(node);
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="nColumnIndex">Index of the column.</param>
        public object GetValue(int nColumnIndex)
        {
            object value = null;
            string columnName = this.Model.GetColumnName(nColumnIndex);
            if (Cells.ContainsKey(columnName))
            {
                // The edit flag is refreshed on every read, because column indexes move when
                // columns are shown or hidden.
                Cells[columnName].IsEditable = this.Model.IsColumnEditable(nColumnIndex);

                ITreeTableViewRenderer renderer = this.Model.GetColumnRenderer(nColumnIndex);

                // Icon renderers need icon cell data. Plain strings are wrapped, null becomes an
                // empty label, and values of any other type give null.
                if (typeof(TreeGridImageLabelRenderer) == renderer.GetType() || typeof(IconLabelTreeTableViewRenderer) == renderer.GetType())
                {
                    if (null != Cells[columnName].Value)
                    {
                        if (typeof(IconLabelTreeTableViewCellData) == Cells[columnName].Value.GetType() || typeof(TreeGridImagesLabelCellData) == Cells[columnName].Value.GetType())
                        {
                            value = Cells[columnName].Value;
                        }
                        else if (typeof(string) == Cells[columnName].Value.GetType())
                        {
                            value = new IconLabelTreeTableViewCellData(null, Cells[columnName].Value);
                        }
                    }
                    else
                    {
                        value = new IconLabelTreeTableViewCellData(null, string.Empty);
                    }
                }
                else
                {
                    value = Cells[columnName].Value;
                }
            }

            return value;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has children.
        /// </summary>
        public bool HasChildren
        {
            get { return 0 < Children.Count; }
        }

        /// <summary>
        /// Determines whether the specified column index is editable.
        /// </summary>
        /// <param name="nColumnIndex">Index of the column.</param>
        public bool IsEditable(int nColumnIndex)
        {
            return this.Model.IsColumnEditable(nColumnIndex);
        }

        /// <summary>
        /// Gets the parent.
        /// </summary>
        public ITreeTableNode Parent { get; private set; }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="nColumnIndex">Index of the column.</param>
        /// <param name="value">The value.</param>
        public void SetValue(int nColumnIndex, object value)
        {
            // A flagged edit is thrown away once and the flag is cleared, so the next edit is
            // applied normally.
            if (this.IsInvalidCellEdit)
            {
                this.IsInvalidCellEdit = false;
                return;
            }

            string columnName = this.Model.GetColumnName(nColumnIndex);
            if (Cells.ContainsKey(columnName))
            {
                ITreeTableViewRenderer renderer = this.Model.GetColumnRenderer(nColumnIndex);

                if (typeof(TreeGridImageLabelRenderer) == renderer.GetType() || typeof(IconLabelTreeTableViewRenderer) == renderer.GetType())
                {
                    if (null != value)
                    {
                        // Values of types other than these and string are ignored, but the change
                        // event is still raised.
                        if (typeof(IconLabelTreeTableViewCellData) == value.GetType() || typeof(TreeGridImagesLabelCellData) == value.GetType())
                        {
                            Cells[columnName].Value = value;
                        }
                        else if (typeof(string) == value.GetType())
                        {
                            Cells[columnName].Value = new IconLabelTreeTableViewCellData(null, value);
                        }
                    }
                    else
                    {
                        Cells[columnName].Value = new IconLabelTreeTableViewCellData(null, string.Empty);
                    }
                }
                else
                {
                    // A null value is stored as an empty string, so the label renderer never
                    // receives null.
                    Cells[columnName].Value = (null != value) ? value : string.Empty;
                }

                if (null == Parent)
                {
                    // Root rows have no parent, so they are reported with a null parent and index
                    // -1.
                    Model.RaiseChanged(new TreeTableModelEventArgs(null, -1, this));
                }
                else
                {
                    Model.RaiseChanged(new TreeTableModelEventArgs(Parent, Parent.GetIndex(this), this));
                }
            }
        }

        /// <summary>
        /// Adds the child.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddChild(ITreeTableNode node)
        {
            Children.Add(node);
        }

        /// <summary>
        /// Removes the child.
        /// </summary>
        /// <param name="node">The node.</param>
        public void RemoveChild(ITreeTableNode node)
        {
            // The Contains check means removing a node that is not a child does nothing. Only the
            // first occurrence is removed.
            if (Children.Contains(node))
            {
                Children.Remove(node);
            }
        }
    }
}
