/*
 * Shows a fixed dialog with three product texts to check; the Clean Up button is enabled only
 * while at least one item is checked, and a click asks for confirmation before passing the checked
 * texts to a new CleanUpUtility under a wait cursor.
 */
namespace DRAVEVIO.TELRINIA.RenviLia.CleanupTool.View
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using DRAVEVIO.TELRINIA.RenviLia.CleanupTool.Properties;

    /// <summary>
    /// The window Main runs without arguments: it lists the products
    /// CleanUpUtility.CleanupSelectedItem knows, by the exact texts it matches, and cleans the
    /// checked ones after the user confirms, as the older tool asked before its clean up.
    /// CleanupSelectedItem reports the result and sets the exit code.
    /// </summary>
    public class CleanUpForm : Form
    {
        private Label selectLabel;
        private CheckedListBox productsList;
        private Button cleanUpButton;
        private Button closeButton;

        public CleanUpForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.selectLabel = new Label();
            this.productsList = new CheckedListBox();
            this.cleanUpButton = new Button();
            this.closeButton = new Button();
            this.SuspendLayout();

            this.selectLabel.AutoSize = true;
            this.selectLabel.Location = new Point(12, 12);
            this.selectLabel.Text = "Select the products to clean up:";

            this.productsList.CheckOnClick = true;
            this.productsList.Location = new Point(12, 36);
            this.productsList.Size = new Size(336, 100);
            this.productsList.Items.AddRange(new object[] { "Automation Builder", "Panel Builder", "Drive Composer" });
            this.productsList.ItemCheck += new ItemCheckEventHandler(this.productsList_ItemCheck);

            this.cleanUpButton.Enabled = false;
            this.cleanUpButton.Location = new Point(192, 150);
            this.cleanUpButton.Size = new Size(75, 25);
            this.cleanUpButton.Text = "Clean Up";
            this.cleanUpButton.Click += new EventHandler(this.cleanUpButton_Click);

            this.closeButton.Click += delegate { this.Close(); };
            this.closeButton.Location = new Point(273, 150);
            this.closeButton.Size = new Size(75, 25);
            this.closeButton.Text = "Close";

            this.AcceptButton = this.cleanUpButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new Size(360, 187);
            this.Controls.Add(this.selectLabel);
            this.Controls.Add(this.productsList);
            this.Controls.Add(this.cleanUpButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Automation Builder CleanUp Tool";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// ItemCheck comes before the item's state changes, so the new state is counted in.
        /// </summary>
        private void productsList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // For example, with one item checked, unchecking it gives 1 + (-1) = 0 and disables
            // the button; any new state other than Checked counts as -1.
            int checkedCount = this.productsList.CheckedItems.Count + (e.NewValue == CheckState.Checked ? 1 : -1);
            this.cleanUpButton.Enabled = checkedCount > 0;
        }

        private void cleanUpButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(Resources.CleanUpWarning, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            try
            {
                new CleanUpUtility().CleanupSelectedItem(this.productsList.CheckedItems);
            }
            finally
            {
                // Runs even if the clean up throws, so the wait cursor is always reset.
                this.Cursor = Cursors.Default;
            }
        }
    }
}
