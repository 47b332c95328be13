/*
 * Crash-report dialog that lists what a bug report will bundle, takes the user's description, and
 * passes it on to a BugReport. The constructor collects the full paths of the log files, reads the
 * entry assembly's title, and fills the summary box. The caller then supplies the report through
 * SetBugReport. Send and Save both have DialogResult OK, so either one closes the dialog and hands
 * the same description and log paths to the report, with only the flag telling them apart. Don't
 * Send returns Cancel and passes nothing.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Reflection;

using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    public class CrashDialog : Form
    {
        #region Attributes
        /// <summary>
        /// Null until SetBugReport is called, and both click handlers test for that.
        /// </summary>
        private BugReport _bugReport;

        private Label _captionLabel;
        private Panel _topPanel;

        private PictureBox _pictureBox;

        private Label _textLabel1;
        private Label _textLabel2;
        private Label _textLabel3;
        private Label _textLabel4;
        private TextBox _descriptionTextBox;
        private Button _sendButton;
        private Button _dontSendButton;
        private GroupBox _divider1;
        private GroupBox groupBox1;
        private Label _textLabel5;
        private Button _saveButton;
        private TextBox _txtZipFileContent;

        /// <summary>
        /// Holds full paths, because the bug report gets them as they are. The summary box shows
        /// only the file names.
        /// </summary>
        private string[] _arCBPLogFiles = new string[0];

        /// <summary>
        /// Appears in the window caption, the caption label and every line of the summary text.
        /// </summary>
        private string _stAssemblyTitle = string.Empty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        #endregion Attributes

        #region Constructor
        public CrashDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The log file list is read once, at construction. Files created later are not listed
            // or passed to the bug report.
            _arCBPLogFiles = GetCBPLogFileNames();

            // Overwrite the content of the controls with the Assemblyname of the main Assembly

            Assembly curAssembly = Assembly.GetEntryAssembly();
            // Uses the entry assembly's title for the window caption and for the file list. If the
            // attribute is missing, the title stays empty.
            object[] arAttributes = curAssembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            // Only the first title attribute is used.
            if (arAttributes.Length > 0)
            {
                _stAssemblyTitle = ((AssemblyTitleAttribute)arAttributes[0]).Title;
            }

            this.Text = _stAssemblyTitle;
            _captionLabel.Text = string.Format(Resources.Crash_Caption_Label_Text, _stAssemblyTitle);

            // Must run after the title and log files are set, because the summary text uses both.
            UpdateZipFileContent();

        }
        #endregion Constructor

        #region Public Method
        /// <summary>
        /// Must be called before Send or Save has any effect; without a report, both buttons only
        /// close the dialog.
        /// </summary>
        public void SetBugReport(BugReport bugReport)
        {
            // Null is rejected here, so the handlers' null test only matters when this method was
            // never called.
            if (bugReport == null) throw new ArgumentNullException("bugReport");

            _bugReport = bugReport;
        }
        #endregion Public Method

        #region Helperfunctions

        /// <summary>
        /// The button's DialogResult is OK, so the dialog closes right after this handler runs.
        /// </summary>
        private void _sendButton_Click(object sender, EventArgs e)
        {
            // The true flag marks sending. Save passes false with the same description and log
            // files.
            if (_bugReport != null) _bugReport.SetOptions(_descriptionTextBox.Text, true, _arCBPLogFiles);
        }
        private void _saveButton_Click(object sender, EventArgs e)
        {
            if (_bugReport != null) _bugReport.SetOptions(_descriptionTextBox.Text, false, _arCBPLogFiles);
        }

        private void _includeProjectFileCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateZipFileContent();
        }

        //Update inlcude the files 
        private void UpdateZipFileContent()
        {
            // Starts from empty on every call, so rebuilding the text never repeats earlier lines.
            _txtZipFileContent.Text = string.Empty;
            _txtZipFileContent.Text += Resources.Summary_IncludedFiles;
            _txtZipFileContent.Text += Environment.NewLine;

            // Filenames
            string[] arCBPLogFileNames = new string[_arCBPLogFiles.Length];
            // Example: with a.log and b.log and title T, this adds "- a.log (T - Logfile)" and "-
            // b.log (T - Logfile)" under the header. The Exception and Versions lines follow them.
            for (int i = 0; i < _arCBPLogFiles.Length; i++)
            {
                arCBPLogFileNames[i] = Path.GetFileName(_arCBPLogFiles[i]);
                _txtZipFileContent.Text += "- " + arCBPLogFileNames[i] + " (" + _stAssemblyTitle + " - Logfile)";
                _txtZipFileContent.Text += Environment.NewLine;
            }

            _txtZipFileContent.Text += "- Exception (" + _stAssemblyTitle + " - Exceptiontext)";
            _txtZipFileContent.Text += Environment.NewLine;
            // The last line gets no newline, so the text ends right after it.
            _txtZipFileContent.Text += "- Versions (Plugins version info)";
        }

        // Gets a List of full path names of the .log files in the log directory
        private string[] GetCBPLogFileNames()
        {
            string logDir = Logging.LogFileManager.GetLogDirectory();
            // Searches only the top level of the log directory. Directory.GetFiles throws if that
            // directory is missing, and the exception escapes the constructor.
            return Directory.GetFiles(logDir, "*.log");
        }

        #endregion Helperfunctions

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CrashDialog));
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
            resources.ApplyResources(this, "$this");
            this.CancelButton = this._dontSendButton;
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
    }
}
