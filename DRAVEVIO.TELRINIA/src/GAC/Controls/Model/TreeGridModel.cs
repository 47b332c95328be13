using System;
using System.Linq;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using _3S.CoDeSys.Controls.Controls;

namespace DRAVEVIO.TELRINIA.GAC.Controls.Model
{
    /// <summary>
    /// Tree grid model class.
    /// </summary>
    public partial class TreeGridModel : AbstractTreeTableModel, ITreeGridModel
    {
        ////Public properties
        #region Public Properties

        /// <summary>
        /// Gets or sets the column header info.
        /// </summary>
        /// <value>
        /// The column header info.
        /// </value>
        public Collection<TreeGridColHeaderInfo> ColumnHeaderInfo { get; set; }

        /// <summary>
        /// Gets the displayed column names.
        /// </summary>
        /// <value>
        /// The displayed column names.
        /// </value>
        public Collection<string> DisplayedColumnNames
        {
            get
            {
                Collection<string> columnNames = new Collection<string>();
                // ColumnCount counts only the columns in the underlying model, so hidden columns
                // are left out. A new collection is built on every call.
                for (int i = 0; i < ColumnCount; i++)
                {
                    columnNames.Add(GetColumnName(i));
                }
                return columnNames;
            }
        }

        #endregion

        ////Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeGridModel"/> class.
        /// </summary>
        public TreeGridModel()
        {
            this.ColumnHeaderInfo = new Collection<TreeGridColHeaderInfo>();
        }
        
        ////Public methods
        #region Public Methods
        
        /// <summary>
        /// Adds the column.
        /// </summary>
        /// <param name="name">The name of the column.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="isEditable">if set to <c>true</c> the column will be editable.</param>
        /// <param name="isVisible">if set to <c>true</c> the column will be visisble.</param>
        public void AddColumn(string name, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool isEditable, bool isVisible = true)
        {
            this.UnderlyingModel.AddColumn(name, alignment, renderer, editor, isEditable);
            // Renderer is assigned before Editor in the initializer, so the image-label rule in
            // TreeGridColHeaderInfo already applies when Editor is set.
            ColumnHeaderInfo.Add(new TreeGridColHeaderInfo() 
            { Name = name, 
              Alignment = alignment, 
              Renderer = GetRendererType(renderer), 
              Editor = GetEditorType(editor), 
              IsEditable = isEditable,
              IsVisible = isVisible,
            });
            this.RaiseColumnsChanged();
        }

        /// <summary>
        /// Removes the column.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        public void RemoveColumn(int columnIndex)
        {
            // ColumnHeaderInfo keeps its entry, so the column can be shown again later; only the
            // displayed column is removed.
            this.UnderlyingModel.RemoveColumn(columnIndex);
            this.RaiseColumnsChanged();
        }

        /// <summary>
        /// Removes the column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        public void RemoveColumn(string columnName)
        {
            int columnIndex = this.GetColumnIndex(columnName);
            // An unknown name gives -1, and that value is passed straight to RemoveColumn.
            this.RemoveColumn(columnIndex);
        }

        /// <summary>
        /// Inserts the column.
        /// </summary>
        /// <param name="columnIndex">Index of the column.</param>
        /// <param name="name">The name of the column.</param>
        /// <param name="alignment">The alignment.</param>
        /// <param name="renderer">The renderer.</param>
        /// <param name="editor">The editor.</param>
        /// <param name="isEditable">if set to <c>true</c> the column will be editable.</param>
        public void InsertColumn(int columnIndex, string name, HorizontalAlignment alignment, ITreeTableViewRenderer renderer, ITreeTableViewEditor editor, bool isEditable)
        {
            // Unlike AddColumn, this method adds nothing to ColumnHeaderInfo. It is used to show a
            // column that is already listed there.
            this.UnderlyingModel.InsertColumn(columnIndex, name, alignment, renderer, editor, isEditable);
            this.RaiseColumnsChanged();
        }

        /// <summary>
        /// Gets the index of the column.
        /// </summary>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>column index.</returns>
        public int GetColumnIndex(string columnName)
        {
            int columnIndex = -1;

            for (int i = 0; i < ColumnCount; i++)
            {
                // This is an exact, case-sensitive match, and the first match wins if names
                // repeat.
                if (columnName == GetColumnName(i))
                {
                    columnIndex = i;
                    break;
                }
            }
            
            return columnIndex;
        }

        /// <summary>
        /// Adds the row.
        /// </summary>
        /// <param name="node">The node.</param>
        public void AddRow(ITreeTableNode node)
        {
            // A node with no parent is added as a root. Root insertion is left to the underlying
            // model, while for child nodes the insert event is raised here.
            if (null == node.Parent)
            {
                this.UnderlyingModel.AddRootNode(node);
            }
            else if (typeof(ITreeGridNode).IsAssignableFrom(node.Parent.GetType()))
            {
                ((ITreeGridNode)node.Parent).AddChild(node);
                // The child was just added at the end of the list, so its index is the count minus
                // one.
                int index = node.Parent.ChildCount - 1;
                // A parent that is not an ITreeGridNode leaves the node out silently, with no
                // exception and no event.
                this.RaiseInserted(new TreeTableModelEventArgs(node.Parent, index, node));
            }
        }

        /// <summary>
        /// Clears All nodes.
        /// </summary>
        public void ClearAllNodes()
        {
            // Roots are removed from last to first, so each index stays valid while the list
            // shrinks.
            for(int i = this.UnderlyingModel.Sentinel.ChildCount - 1; i >= 0; i--)
            {
                this.UnderlyingModel.RemoveRootNode(i);
            }
        }

        /// <summary>
        /// Removes the row.
        /// </summary>
        /// <param name="node">The node.</param>
        public void RemoveRow(ITreeTableNode node)
        {
            if (null == node.Parent)
            {
                this.UnderlyingModel.RemoveRootNode(node);
            }
            else if (typeof(ITreeGridNode).IsAssignableFrom(node.Parent.GetType()))
            {
                // The index must be read before the child is removed, because after removal
                // GetIndex would return -1.
                int index = node.Parent.GetIndex(node);
                ((ITreeGridNode)node.Parent).RemoveChild(node);
                this.RaiseRemoved(new TreeTableModelEventArgs(node.Parent, index, node));
            }
        }
        
        /// <summary>
        /// Gets the column renderer.
        /// </summary>
        /// <param name="rendererType">Type of the renderer.</param>
        /// <returns>ITreeTableViewRenderer.</returns>
        public ITreeTableViewRenderer GetColumnRenderer(TreeGridRendererTypes rendererType)
        {
            ITreeTableViewRenderer renderer = null;
            // Enum values that have no case here return null.
            switch (rendererType)
            {
                case TreeGridRendererTypes.Default:
                    renderer = LabelTreeTableViewRenderer.NormalString;
                    break;
                case TreeGridRendererTypes.ImageLabelRenderer:
                    renderer = new TreeGridImageLabelRenderer(false);
                    break;
                case TreeGridRendererTypes.LabelRenderer:
                    renderer = new TreeGridLabelRenderer(false);
                    break;
            }
            return renderer;
        }

        /// <summary>
        /// Gets the type of the renderer.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <returns>TreeGridRendererTypes.</returns>
        public TreeGridRendererTypes GetRendererType(ITreeTableViewRenderer renderer)
        {
            TreeGridRendererTypes type = TreeGridRendererTypes.Default;
            // Only exact type matches are recognised; any other renderer, including a subclass,
            // maps to Default.
            if (renderer != null && renderer.GetType() == typeof(TreeGridImageLabelRenderer))
            {
                type = TreeGridRendererTypes.ImageLabelRenderer;
            }
            else if (renderer != null && renderer.GetType() == typeof(TreeGridLabelRenderer))
            {
                type = TreeGridRendererTypes.LabelRenderer;
            }
            return type;
        }

        /// <summary>
        /// Gets the column editor.
        /// </summary>
        /// <param name="editorType">Type of the editor.</param>
        /// <returns>ITreeTableViewEditor.</returns>
        public ITreeTableViewEditor GetColumnEditor(TreeGridEditorTypes editorType)
        {
            ITreeTableViewEditor editor = null;
            switch (editorType)
            {
                case TreeGridEditorTypes.Default:
                    editor = TextBoxTreeTableViewEditor.TextBox;
                    break;
                case TreeGridEditorTypes.TextBoxEditor:
                    editor = new TreeGridTextBoxEditor(false);
                    break;
            }
            return editor;
        }

        /// <summary>
        /// Gets the type of the editor.
        /// </summary>
        /// <param name="editor">The editor.</param>
        /// <returns>TreeGridEditorTypes.</returns>
        public TreeGridEditorTypes GetEditorType(ITreeTableViewEditor editor)
        {
            TreeGridEditorTypes type = TreeGridEditorTypes.Default;
            if (editor != null && editor.GetType() == typeof(TreeGridTextBoxEditor))
            {
                type = TreeGridEditorTypes.TextBoxEditor;
            }
            return type;
        }

        /// <summary>
        /// rearrange columns in current model as per changes in ColumnHeaderInfo collection
        /// </summary>
        public void CustomizeColumns()
        {
            foreach(TreeGridColHeaderInfo colHeaderInfo in ColumnHeaderInfo)
            {
                // DisplayedColumnNames is rebuilt on every check. The shown columns change inside
                // the loop, so they must be read again each time.
                if( (DisplayedColumnNames.Contains(colHeaderInfo.Name)) && (!colHeaderInfo.IsVisible) )
                {
                    RemoveColumn(colHeaderInfo.Name);
                }
                else if( (!DisplayedColumnNames.Contains(colHeaderInfo.Name)) && (colHeaderInfo.IsVisible))
                {
                    // The number of earlier visible headers is used as the display index. This gives
                    // the intended order only if every earlier visible header is already shown at the
                    // indexes before it, so the headers are handled in collection order.
                    int insertIndex = ColumnHeaderInfo.Take(ColumnHeaderInfo.IndexOf(colHeaderInfo)).Count(h => h.IsVisible);
                    InsertColumn(insertIndex, colHeaderInfo.Name, colHeaderInfo.Alignment, 
                                    GetColumnRenderer(colHeaderInfo.Renderer), 
                                            GetColumnEditor(colHeaderInfo.Editor), 
                                                colHeaderInfo.IsEditable);
                }
            }
        }
        #endregion
    }
}
