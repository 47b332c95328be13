namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    /// <summary>
    /// A Windows Form to report a bug.
    /// </summary>
    partial class CrashDialog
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
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CrashDialog));
            this._captionLabel = new System.Windows.Forms.Label();
            this._topPanel = new System.Windows.Forms.Panel();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this._divider1 = new System.Windows.Forms.GroupBox();
            this._textLabel1 = new System.Windows.Forms.Label();
            this._textLabel2 = new System.Windows.Forms.Label();
            this._textLabel3 = new System.Windows.Forms.Label();
            this._textLabel4 = new System.Windows.Forms.Label();
            this._descriptionTextBox = new System.Windows.Forms.TextBox();
            this._sendButton = new System.Windows.Forms.Button();
            this._dontSendButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._textLabel5 = new System.Windows.Forms.Label();
            this._saveButton = new System.Windows.Forms.Button();
            this._txtZipFileContent = new System.Windows.Forms.TextBox();
            this._topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _captionLabel
            // 
            this._captionLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this._captionLabel, "_captionLabel");
            this._captionLabel.Name = "_captionLabel";
            // 
            // _topPanel
            // 
            this._topPanel.BackColor = System.Drawing.SystemColors.Window;
            this._topPanel.Controls.Add(this._pictureBox);
            this._topPanel.Controls.Add(this._captionLabel);
            this._topPanel.Controls.Add(this._divider1);
            resources.ApplyResources(this._topPanel, "_topPanel");
            this._topPanel.Name = "_topPanel";
            // 
            // _pictureBox
            // 
            resources.ApplyResources(this._pictureBox, "_pictureBox");
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.TabStop = false;
            // 
            // _divider1
            // 
            resources.ApplyResources(this._divider1, "_divider1");
            this._divider1.Name = "_divider1";
            this._divider1.TabStop = false;
            // 
            // _textLabel1
            // 
            resources.ApplyResources(this._textLabel1, "_textLabel1");
            this._textLabel1.Name = "_textLabel1";
            // 
            // _textLabel2
            // 
            resources.ApplyResources(this._textLabel2, "_textLabel2");
            this._textLabel2.Name = "_textLabel2";
            // 
            // _textLabel3
            // 
            resources.ApplyResources(this._textLabel3, "_textLabel3");
            this._textLabel3.Name = "_textLabel3";
            // 
            // _textLabel4
            // 
            resources.ApplyResources(this._textLabel4, "_textLabel4");
            this._textLabel4.Name = "_textLabel4";
            // 
            // _descriptionTextBox
            // 
            this._descriptionTextBox.AcceptsReturn = true;
            this._descriptionTextBox.AcceptsTab = true;
            resources.ApplyResources(this._descriptionTextBox, "_descriptionTextBox");
            this._descriptionTextBox.Name = "_descriptionTextBox";
            // 
            // _sendButton
            // 
            this._sendButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._sendButton, "_sendButton");
            this._sendButton.Name = "_sendButton";
            this._sendButton.Click += new System.EventHandler(this._sendButton_Click);
            // 
            // _dontSendButton
            // 
            this._dontSendButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._dontSendButton, "_dontSendButton");
            this._dontSendButton.Name = "_dontSendButton";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // _textLabel5
            // 
            resources.ApplyResources(this._textLabel5, "_textLabel5");
            this._textLabel5.Name = "_textLabel5";
            // 
            // _saveButton
            // 
            this._saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this._saveButton, "_saveButton");
            this._saveButton.Name = "_saveButton";
            this._saveButton.Click += new System.EventHandler(this._saveButton_Click);
            // 
            // _txtZipFileContent
            // 
            this._txtZipFileContent.AcceptsReturn = true;
            this._txtZipFileContent.AcceptsTab = true;
            resources.ApplyResources(this._txtZipFileContent, "_txtZipFileContent");
            this._txtZipFileContent.Name = "_txtZipFileContent";
            // 
            // CrashDialog
            // 
            this.AcceptButton = this._sendButton;
            this.CancelButton = this._dontSendButton;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._txtZipFileContent);
            this.Controls.Add(this._saveButton);
            this.Controls.Add(this._textLabel5);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this._dontSendButton);
            this.Controls.Add(this._sendButton);
            this.Controls.Add(this._descriptionTextBox);
            this.Controls.Add(this._textLabel4);
            this.Controls.Add(this._textLabel3);
            this.Controls.Add(this._textLabel2);
            this.Controls.Add(this._textLabel1);
            this.Controls.Add(this._topPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CrashDialog";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this._topPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label _captionLabel;
        private System.Windows.Forms.Panel _topPanel;
        private System.Windows.Forms.PictureBox _pictureBox;
        private System.Windows.Forms.Label _textLabel1;
        private System.Windows.Forms.Label _textLabel2;
        private System.Windows.Forms.Label _textLabel3;
        private System.Windows.Forms.Label _textLabel4;
        private System.Windows.Forms.TextBox _descriptionTextBox;
        private System.Windows.Forms.Button _sendButton;
        private System.Windows.Forms.Button _dontSendButton;
        private System.Windows.Forms.GroupBox _divider1;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label _textLabel5;
        private System.Windows.Forms.Button _saveButton;
        private System.Windows.Forms.TextBox _txtZipFileContent;
    }
}
