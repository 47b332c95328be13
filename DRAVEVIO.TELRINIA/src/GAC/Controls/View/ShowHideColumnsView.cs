/*
 * Dialog that lets the user choose which named columns are visible, reading from and writing back
 * to a ShowHideColumnsModel. The constructor loads each ColumnsStateInfo entry as a checked-list
 * item and sets the Select All box. OK rewrites the dictionary from the list in display order and
 * saves the Select All state, while Cancel closes without touching the model. The Select All and
 * per-item handlers change each other's controls, so each one unhooks the other's handler while it
 * sets values, to avoid re-entry. The first list item is held at Indeterminate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.GAC.Controls.Model;

namespace DRAVEVIO.TELRINIA.GAC.Controls.View
{
    public class ShowHideColumnsView : Form
    {
        /// <summary>
        /// Model shared with the caller; only the OK button changes it.
        /// </summary>
        ShowHideColumnsModel data;
        private IContainer components = null;
        private TableLayoutPanel tblPnlColumns;
        private Button btnOK;
        private Button btnCancel;
        private CheckBox chkBoxSelectAll;
        private CheckedListBox chkLstBoxColumns;

        public ShowHideColumnsView(ShowHideColumnsModel srcData)
        {
            data = srcData;
            InitializeComponent();

            foreach (KeyValuePair<string, bool> column in data.ColumnsStateInfo)
            {
                chkLstBoxColumns.Items.Add(column.Key, column.Value);
            }

            // Detached so that setting the initial value does not rewrite every item's check
            // state.
            chkBoxSelectAll.CheckedChanged -= new System.EventHandler(this.chkBoxSelectAll_CheckedChanged);
            chkBoxSelectAll.Checked = data.IsSelectAll;
            chkBoxSelectAll.CheckedChanged += new System.EventHandler(this.chkBoxSelectAll_CheckedChanged);
        }

        private void ShowHideColumnsView_Load(object sender, EventArgs e)
        {
            try
            {
                // With no columns to offer, the dialog closes as soon as it loads.
                if (chkLstBoxColumns.Items.Count == 0)
                {
                    Close();
                }
            }
            catch
            {
                throw;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // store the column state info
                this.data.ColumnsStateInfo.Clear();
                // Keys come from item text, which was loaded from the dictionary's own keys, so
                // they stay distinct and Add does not throw.
                for (int itemIndex = 0; itemIndex < chkLstBoxColumns.Items.Count; itemIndex++)
                {
                    data.ColumnsStateInfo.Add(chkLstBoxColumns.Items[itemIndex].ToString(), chkLstBoxColumns.GetItemChecked(itemIndex));
                }
                //store the selectall check state to track it next time
                data.UpdateSelectAllCheckState(chkBoxSelectAll.Checked);
                Close();
            }
            catch
            {
                throw;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Close();
            }
            catch
            {
                throw;
            }
        }

        private void chkBoxSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                for (int i = 0; i < chkLstBoxColumns.Items.Count; i++)
                {
                    chkLstBoxColumns.ItemCheck -= new ItemCheckEventHandler(this.chkLstBoxColumns_ItemCheck);
                    // Item 0 stays Indeterminate while the others follow Select All; ItemCheck is
                    // unhooked so Select All isn't re-evaluated for every item.
                    chkLstBoxColumns.SetItemCheckState(i, i == 0 ? CheckState.Indeterminate : chkBoxSelectAll.CheckState);
                    chkLstBoxColumns.ItemCheck += new ItemCheckEventHandler(this.chkLstBoxColumns_ItemCheck);
                }
            }
            catch
            {
                throw;
            }
        }

        private void chkLstBoxColumns_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                // Any change to item 0 is forced back to Indeterminate.
                if (e.Index == 0)
                {
                    e.NewValue = CheckState.Indeterminate;
                    return;
                }

                int ChkLstBoxColumnsItemsCount = chkLstBoxColumns.Items.Count;
                // ItemCheck fires before the change applies, and CheckedItems counts Indeterminate
                // items. With 5 items: if all 5 are counted and one is unchecked, Select All
                // clears; if 4 are counted and the last one is checked, Select All sets.
                if (chkLstBoxColumns.CheckedItems.Count == ChkLstBoxColumnsItemsCount ||
                    chkLstBoxColumns.CheckedItems.Count == (ChkLstBoxColumnsItemsCount - 1))
                {
                    chkBoxSelectAll.CheckedChanged -= new System.EventHandler(this.chkBoxSelectAll_CheckedChanged);
                    chkBoxSelectAll.Checked = (CheckState.Checked == e.NewValue);
                    chkBoxSelectAll.CheckedChanged += new System.EventHandler(this.chkBoxSelectAll_CheckedChanged);
                }
            }
            catch
            {
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list spans the top row of three columns; Select All and two 75-pixel buttons share
        /// the bottom row. DialogResult on OK and Cancel is returned from ShowDialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.tblPnlColumns = new TableLayoutPanel();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.chkBoxSelectAll = new CheckBox();
            this.chkLstBoxColumns = new CheckedListBox();
            this.tblPnlColumns.SuspendLayout();
            this.SuspendLayout();
            // 
            // tblPnlColumns
            // 
            this.tblPnlColumns.ColumnCount = 3;
            this.tblPnlColumns.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tblPnlColumns.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.tblPnlColumns.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75F));
            this.tblPnlColumns.Controls.Add(this.btnOK, 1, 1);
            this.tblPnlColumns.Controls.Add(this.btnCancel, 2, 1);
            this.tblPnlColumns.Controls.Add(this.chkBoxSelectAll, 0, 1);
            this.tblPnlColumns.Controls.Add(this.chkLstBoxColumns, 0, 0);
            this.tblPnlColumns.Dock = DockStyle.Fill;
            this.tblPnlColumns.Location = new Point(0, 0);
            this.tblPnlColumns.Name = "tblPnlColumns";
            this.tblPnlColumns.RowCount = 2;
            this.tblPnlColumns.RowStyles.Add(new RowStyle(SizeType.Percent, 89.13043F));
            this.tblPnlColumns.RowStyles.Add(new RowStyle(SizeType.Percent, 10.86957F));
            this.tblPnlColumns.Size = new Size(234, 276);
            this.tblPnlColumns.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Dock = DockStyle.Fill;
            this.btnOK.Location = new Point(87, 248);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(69, 25);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Dock = DockStyle.Fill;
            this.btnCancel.Location = new Point(162, 248);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(69, 25);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkBoxSelectAll
            // 
            this.chkBoxSelectAll.AutoSize = true;
            this.chkBoxSelectAll.Dock = DockStyle.Fill;
            this.chkBoxSelectAll.Location = new Point(3, 248);
            this.chkBoxSelectAll.Name = "chkBoxSelectAll";
            this.chkBoxSelectAll.Size = new Size(78, 25);
            this.chkBoxSelectAll.TabIndex = 2;
            this.chkBoxSelectAll.Text = "Select All";
            this.chkBoxSelectAll.UseVisualStyleBackColor = true;
            this.chkBoxSelectAll.CheckedChanged += new System.EventHandler(this.chkBoxSelectAll_CheckedChanged);
            // 
            // chkLstBoxColumns
            // 
            this.chkLstBoxColumns.CheckOnClick = true;
            this.tblPnlColumns.SetColumnSpan(this.chkLstBoxColumns, 3);
            this.chkLstBoxColumns.Dock = DockStyle.Fill;
            this.chkLstBoxColumns.FormattingEnabled = true;
            this.chkLstBoxColumns.Location = new Point(3, 3);
            this.chkLstBoxColumns.Name = "chkLstBoxColumns";
            this.chkLstBoxColumns.Size = new Size(228, 239);
            this.chkLstBoxColumns.TabIndex = 3;
            this.chkLstBoxColumns.ItemCheck += new ItemCheckEventHandler(this.chkLstBoxColumns_ItemCheck);
            // 
            // ShowHideColumnsView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(234, 276);
            this.Controls.Add(this.tblPnlColumns);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new Size(250, 310);
            this.Name = "ShowHideColumnsView";
            this.Text = "Show/Hide Columns:";
            this.Load += new System.EventHandler(this.ShowHideColumnsView_Load);
            this.tblPnlColumns.ResumeLayout(false);
            this.tblPnlColumns.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
