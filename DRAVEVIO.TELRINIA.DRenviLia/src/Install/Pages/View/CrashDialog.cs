/*
 * Shows a crash-report dialog that lists the log files found in the log directory and collects a
 * description from the user. The constructor reads the log file paths and the entry assembly's
 * title, then fills the window text, caption and file summary from them. A BugReport must be given
 * through SetBugReport before a button is clicked. The send and save handlers pass it the
 * description, a flag (true for send, false for save) and the log paths, and do nothing if no
 * report was set.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using DRAVEVIO.TELRINIA.DRenviLia.Utilities;
using DRAVEVIO.TELRINIA.DRenviLia.Logging;


namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.View
{
    /// <summary>
    /// A Windows Form to report a bug.
    /// </summary>
    public partial class CrashDialog : Form
    {
        #region private members

        /// <summary>
        /// The bug report to send or save
        /// </summary>
        private BugReport _bugReport;

        /// <summary>
        /// Full paths as returned by Directory.GetFiles, not bare file names.
        /// </summary>
        private string[] _arCBPLogFiles = new string[] { };

        /// <summary>
        /// Stays empty if the entry assembly has no AssemblyTitleAttribute, so the window text and
        /// captions then show no title.
        /// </summary>
        private string _stAssemblyTitle = string.Empty;

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CrashDialog"/> class.
        /// </summary>
        public CrashDialog()
        {
            InitializeComponent();
            _arCBPLogFiles = GetCBPLogFileNames();

            //Get the title of the assembly 
            Assembly assembly = Assembly.GetEntryAssembly();
            // Passing false skips inherited attributes, and only the first match is used.
            object[] result = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
            if (result.Length >= 1)
            {
                _stAssemblyTitle = ((AssemblyTitleAttribute)result[0]).Title;
            }

            this.Text = _stAssemblyTitle;
            _captionLabel.Text = String.Format(Properties.Resources.Crash_Caption_Label_Text, _stAssemblyTitle);
            
            // Runs last because the summary needs both the log paths and the title set above, and
            // the text box that InitializeComponent creates.
            UpdateZipFileContent();
        }

        #endregion


        #region public methods

        /// <summary>
        /// Sets the bug report.
        /// </summary>
        public void SetBugReport(BugReport bugReport)
        {
            if (bugReport == null)
                throw new ArgumentNullException("bugReport");

            _bugReport = bugReport;
        }

        #endregion

        private void _sendButton_Click(object sender, EventArgs e)
        {
           if (_bugReport != null)
                _bugReport.SetOptions(_descriptionTextBox.Text, true, _arCBPLogFiles);
        }

        private void _saveButton_Click(object sender, EventArgs e)
        {
            if (_bugReport != null)
                _bugReport.SetOptions(_descriptionTextBox.Text, false, _arCBPLogFiles);
        }

        private void _includeProjectFileCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            UpdateZipFileContent();
        }

        /// <summary>
        /// Updates the content of the zip file content text box.
        /// </summary>
        private void UpdateZipFileContent()
        {
            _txtZipFileContent.Text = String.Empty;
            _txtZipFileContent.Text += Properties.Resources.Summary_IncludedFiles;
            _txtZipFileContent.Text += Environment.NewLine;

            string[] arCBPLogFileNames = new string[_arCBPLogFiles.Length];
            for (int i=0; i<_arCBPLogFiles.Length; i++ )
            {
                // Only the file name is shown, e.g. a path ending in app.log gives the line "-
                // app.log (Title - Logfile)".
                arCBPLogFileNames[i] = Path.GetFileName(_arCBPLogFiles[i]);
                _txtZipFileContent.Text += "- " + arCBPLogFileNames[i] + " (" + _stAssemblyTitle + " - Logfile)";
                _txtZipFileContent.Text += Environment.NewLine;
            }

            // These two entries are listed even when no log file was found.
            _txtZipFileContent.Text += "- Exception (" + _stAssemblyTitle + " - Exceptiontext)";
            _txtZipFileContent.Text += Environment.NewLine;
            _txtZipFileContent.Text += "- Versions (Plugins version info)";
        }

        /// <summary>
        /// Gets all log files in the log directory.
        /// </summary>
        private string[] GetCBPLogFileNames()
        {
            string stLogDirectory = LogFileManager.GetLogDirectory();
            // Only the top directory is searched, and Directory.GetFiles throws if the directory
            // does not exist, which makes the constructor fail.
            return Directory.GetFiles(stLogDirectory, "*.log");
        }
    }
}
