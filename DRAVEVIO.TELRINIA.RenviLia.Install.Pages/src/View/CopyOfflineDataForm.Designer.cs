namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.View
{
    partial class CopyOfflineDataForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CopyOfflineDataForm));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblInitializing = new System.Windows.Forms.Label();
            this.msgtblytPanel = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.msgtblytPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = global::DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Properties.Resources.spinner1;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblInitializing
            // 
            resources.ApplyResources(this.lblInitializing, "lblInitializing");
            this.lblInitializing.Name = "lblInitializing";
            // 
            // msgtblytPanel
            // 
            resources.ApplyResources(this.msgtblytPanel, "msgtblytPanel");
            this.msgtblytPanel.Controls.Add(this.lblInitializing, 2, 1);
            this.msgtblytPanel.Controls.Add(this.pictureBox1, 1, 1);
            this.msgtblytPanel.Name = "msgtblytPanel";
            // 
            // CopyOfflineDataForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.msgtblytPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CopyOfflineDataForm";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.msgtblytPanel.ResumeLayout(false);
            this.msgtblytPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblInitializing;
        private System.Windows.Forms.TableLayoutPanel msgtblytPanel;
    }
}
