/*
 * Shows an AbstractObjectDiffModel in a read-only, header-less tree table and keeps the two in
 * step: the table's selection is written to the model's SelectedNode, a double click on a
 * comparable node asks the model to compare it, and each Changed event from the model re-expands
 * the whole tree. Resizing splits the width between two wide side columns around an 80-pixel
 * middle column. Disposing the control also calls the model's OnDispose.
 */
using _3S.CoDeSys.Controls.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.Controls.Diff
{
    public class ObjectDiffViewerControl : UserControl
    {
        private readonly AbstractObjectDiffModel _model;
        private IContainer components;
        private TreeTableView _treeTableView;

        public ObjectDiffViewerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// InitializeComponent must run first so _treeTableView exists before the model is attached
        /// and the tree expanded.
        /// </summary>
        public ObjectDiffViewerControl(AbstractObjectDiffModel model)
        {
            _model = model;
            InitializeComponent();
            _treeTableView.Model = _model;
            _treeTableView.ExpandAll();
            _model.Changed += OnChanged;
        }

        private void OnChanged(object sender, EventArgs eventArgs)
        {
            _treeTableView.ExpandAll();
        }

        /// <summary>
        /// Applies only once the table has at least three columns; e.g. width 700 gives 310 per
        /// side, minus a 2-pixel border gives 308 for the first column and, with a 17-pixel
        /// scrollbar, 291 for the third.
        /// </summary>
        private void ObjectDiffViewerControl_SizeChanged(object sender, EventArgs e)
        {
            if (_treeTableView.Columns!=null && _treeTableView.Columns.Count>=3)
            {
                int ctrlWidth = (_treeTableView.Width - 80)/2;
                // the 3s table control does not give the option to ignore 
                // scrollbar width, so it has to be deducted explicitly
                var borderWidth = SystemInformation.Border3DSize.Width;
                int mainColWidth = ctrlWidth - borderWidth;
                _treeTableView.Columns[0].Width= mainColWidth;
                _treeTableView.Columns[1].Width= 80;
                _treeTableView.Columns[2].Width= mainColWidth - SystemInformation.VerticalScrollBarWidth;
            }
        }

        private void _treeTableView_DoubleClick(object sender, EventArgs e)
        {
            DiffNodeData selectedData = GetSelectedData();
            if (selectedData!=null && selectedData.CanCompare)
            {
                _model.CompareSelectedNode();
            }
        }

        /// <summary>
        /// index counts nodes depth-first in pre-order across all roots, including children of
        /// collapsed nodes; with roots R0 (children C0, C1) and R1, index 3 selects R1. An index
        /// past the last node leaves nothing selected, since everything is deselected first.
        /// </summary>
        public void Select(int index)
        {
            _treeTableView.BeginUpdate();

            _treeTableView.DeselectAll();
            int currentIndex = 0;
            foreach (TreeTableViewNode rootNode in _treeTableView.Nodes)
            {
                if (Select(rootNode, index, ref currentIndex))
                {
                    break;
                }
                currentIndex++;
            }

            _treeTableView.EndUpdate();
        }

        private bool Select(TreeTableViewNode node, int index, ref int currentIndex)
        {
            if (currentIndex == index)
            {
                node.Selected = true;
                node.Focus(0);
                node.EnsureVisible(0);

                return true;
            }
            foreach (TreeTableViewNode childNode in node.Nodes)
            {
                currentIndex++;
                if (Select(childNode, index, ref currentIndex))
                {
                    return true;
                }
            }

            return false;
        }
        private void _treeTableView_SelectionChanged(object sender, EventArgs e)
        {
            DiffNodeData selectedData = GetSelectedData();
            if (selectedData != null)
            {
                _model.SelectedNode = selectedData.Node;
            }
            else
            {
                _model.SelectedNode = null;
            }
        }

        private DiffNodeData GetSelectedData()
        {
            TreeTableViewNode selectedViewNode = GetSelectedViewNode();
            // The node's payload is read from its first cell; no selection or another cell type
            // gives null.
            return selectedViewNode?.CellValues[0] as DiffNodeData;
        }

        private TreeTableViewNode GetSelectedViewNode()
        {
            TreeTableViewNode node = null;
            if (_treeTableView.SelectedNodes.Count > 0)
            {
                node = _treeTableView.SelectedNodes[0];
            }

            return node;
        }

        /// <summary>
        /// The model's OnDispose runs on every Dispose call, whatever disposing is.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing  && components!=null)
            {
                components.Dispose();
            }

            _model?.OnDispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            _treeTableView = new TreeTableView();
            SuspendLayout();
            //
            // _treeTableView
            //
            _treeTableView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _treeTableView.BackColor = SystemColors.Window;
            _treeTableView.BorderStyle = BorderStyle.Fixed3D;
            _treeTableView.DoNotShrinkColumnsAutomatically = true;
            _treeTableView.ForceFocusOnClick = false;
            _treeTableView.GridLines = false;
            _treeTableView.HeaderStyle = ColumnHeaderStyle.None;
            _treeTableView.HideSelection = true;
            _treeTableView.ImmediateEdit = false;
            _treeTableView.Indent = 20;
            _treeTableView.KeepColumnWidthsAdjusted = false;
            _treeTableView.Location = new Point(0, 0);
            _treeTableView.Model = null;
            _treeTableView.MultiSelect = false;
            _treeTableView.Name = "_treeTableView";
            _treeTableView.NoSearchStrings = false;
            _treeTableView.OpenEditOnDblClk = false;
            _treeTableView.ReadOnly = true;
            _treeTableView.Scrollable = true;
            _treeTableView.ShowLines = true;
            _treeTableView.ShowPlusMinus = true;
            _treeTableView.ShowRootLines = true;
            _treeTableView.Size = new Size(653, 368);
            _treeTableView.TabIndex = 1;
            _treeTableView.ToggleOnDblClk = false;
            _treeTableView.SelectionChanged += _treeTableView_SelectionChanged;
            _treeTableView.DoubleClick += _treeTableView_DoubleClick;
            //
            // ObjectDiffViewerControl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_treeTableView);
            Name = "ObjectDiffViewerControl";
            Size = new Size(653, 371);
            SizeChanged += ObjectDiffViewerControl_SizeChanged;
            ResumeLayout(false);
        }
    }
}
