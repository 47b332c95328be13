/*
 * Shows a borderless-control splash window with a spinner image beside an initializing message,
 * both laid out in a table panel, and titles it with the product name.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Setup.Properties;
namespace DRAVEVIO.SolbeBex.Installer.Setup
{
    public class SplashForm : Form
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblInitializing;
        private System.Windows.Forms.TableLayoutPanel msgtblytPanel;
        private System.ComponentModel.IContainer components = null;

        public SplashForm()
        {
            InitializeComponent();
            // Set after InitializeComponent because applying the form's own resources there could
            // otherwise replace this title.
            this.Text = InstallerProductResources.ProductName;
        }

        protected override void Dispose(bool disposing)
        {
            // Nothing in this class assigns components, so only the base disposal runs here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblInitializing = new System.Windows.Forms.Label();
            this.msgtblytPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.msgtblytPanel.SuspendLayout();
            this.SuspendLayout();
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Resources.spinner1;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            resources.ApplyResources(this.lblInitializing, "lblInitializing");
            this.lblInitializing.Name = "lblInitializing";
            resources.ApplyResources(this.msgtblytPanel, "msgtblytPanel");
            this.msgtblytPanel.Controls.Add(this.lblInitializing, 2, 1);
            this.msgtblytPanel.Controls.Add(this.pictureBox1, 1, 1);
            this.msgtblytPanel.Name = "msgtblytPanel";
            this.lblInitializing.Text = Resources.lblInitializingText;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.msgtblytPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SplashForm";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.msgtblytPanel.ResumeLayout(false);
            this.msgtblytPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
