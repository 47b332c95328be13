/*
 * Serves as the first page of the installer's maintenance wizard: it shows the installed version,
 * the installed components and the license text, and offers uninstall, repair, modify and, in one
 * mode, installing a package file. Loading the page reads version data from the shared
 * InstallerDataMgr and fills the component list from the model. Each action button sets a workflow
 * type on the model and then advances the parent wizard form by calling its public
 * ShowNextWizardPage method through reflection. Installing a package first verifies the chosen
 * file on a background task, then extracts it while a modal progress form stays open.
 * ListViewItemComparer orders the list rows by the text of one column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Pages.Properties;
using System.Reflection;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using System.Net.NetworkInformation;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using System.Threading.Tasks;
using System.Threading;

namespace DRAVEVIO.SolbeBex.Installer.Pages.View
{
    public partial class MaintenanceToolStartPage : UserControl, IWizardPageView   
    {
        #region Locals

        /// <summary>
        /// progress bar instance
        /// </summary>
        private CopyOfflineDataForm showPackageExtractionMsg = null;
        /// <summary>
        /// getting the model instance.
        /// </summary>
        private MaintenanceToolPageModel model = null;
        #endregion Locals

        #region C'tors

        /// <summary>
        /// Initializes a new instance of the DRAVEVIO.SolbeBex.Installer.Pages.View.MaintenanceToolStartPage class.
        /// </summary>
        public MaintenanceToolStartPage(MaintenanceToolPageModel pageData)
        {
            // The model is stored before InitializeComponent because the rest of the page reads it
            // from this field.
            model = pageData;
            InitializeComponent();
            // Runs after InitializeComponent, which creates the buttons and places uninstall at
            // row 0 and repair at row 3. With the flag set, install goes in row 1 and modify in
            // row 2. Without it, modify takes row 1 and the install button is never added, so it
            // does not appear.
            if (model.DriveApplicationBuilderspecific)
            {
                this.tableLayoutPanel4.Controls.Add(this.btnInstallPackage, 0, 1);               
                this.tableLayoutPanel4.Controls.Add(this.btnModify, 0, 2);
            }
            else
            {
                this.tableLayoutPanel4.Controls.Add(this.btnModify, 0, 1);
            }
        }
        #endregion C'tors

        #region UI Event Handlers

        /// <summary>
        /// Event handler method to be invoked when the maintenance tool start page view is loaded
        /// </summary>
        /// <param name="sender">source which raises this event</param>
        /// <param name="e">enclosed event data</param>
        private void MaintenanceToolStartPage_Load(object sender, EventArgs e)
        {
            // Any failure while filling the page is logged here and not rethrown, so the page
            // still shows, partly filled.
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                LoadUIData();
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load options page view!", ex);
            }
        }

        #endregion UI Event Handlers

        #region Implementation of IWizardPageView
        /// <summary>
        /// gets the model used in the page
        /// </summary>
        public AbstractPageModel Model
        {
            get
            {
                // Hands out the concrete page model as the base type that the wizard interface
                // expects.
                return model;
            }
        }

        /// <summary>
        /// gets the data from the model and displayit
        /// </summary>
        public void LoadUIData()
        {
            #region Version Information
            IVersionChecker versionChecker = InstallerDataMgr.Instance.InstallerVersionChkrInstance;
            tsLblVersionTxt.Text = versionChecker.GetDriveApplicationBuilderVersionWithRevision;
            tsLblReleaseLabel.Text = versionChecker.GetDriveApplicationBuilderReleaseLabel;
            // With no release label, the separator is hidden so that it does not stand alone next
            // to the version text.
            if (string.IsNullOrEmpty(versionChecker.GetDriveApplicationBuilderReleaseLabel))
            {
                tsVersionSeparator.Visible = false;
            }
            #endregion

            #region PackageVersionDecriptionFile Status

            // Copies the model's flag once per load; the private setter keeps other code from
            // changing it.
            IsABVersionDescFileExist = model.IsDABVersionDescFileExist;

            #endregion
            LoadPackageData();
            this.lvPackageData.ColumnClick += new ColumnClickEventHandler(lvPackageData_ColumnClick);
            // The name and version columns (0 and 2) are sized to their content, so this must
            // follow LoadPackageData, which fills the rows.
            lvPackageData.AutoResizeColumn(0, ColumnHeaderAutoResizeStyle.ColumnContent);
            lvPackageData.AutoResizeColumn(2, ColumnHeaderAutoResizeStyle.ColumnContent);

            // Shows the license document on the second tab by loading the model's static path into
            // the embedded browser.
            webBrwsrLicense.Navigate(MaintenanceToolPageModel.LicenseDescFilePath);           
             
           
        }

        public bool IsABVersionDescFileExist { get; private set; }
      
        /// <summary>
        /// The two model calls run first because ShowAllABComponentsInstalled reads the
        /// installed-component collection they are expected to prepare.
        /// </summary>
        private void LoadPackageData()
        {         
            model.GetPackageInfo();
            model.GetCompNotFromBaselineAndLatestVersion();
            ShowAllABComponentsInstalled();
        }

        /// <summary>
        /// Rebuilds both the visible list and the model's text summary, InstalledCompListInfo, from
        /// the keys of CompInstalledCollection. Each time it is called, it starts from an empty
        /// list and an empty summary.
        /// </summary>
        private void ShowAllABComponentsInstalled()
        {
            if (model.InstalledCompListInfo != null && model.InstalledCompListInfo.Count > 0)
                model.InstalledCompListInfo.Clear();
            IComponentInstallData installationManagerComponent = null;
            lvPackageData.Items.Clear();
            int count = 0;

            foreach (IComponentInstallData objCompInstallData in model.CompInstalledCollection.Keys)
            {
                string installationManagerProductKey = Utility.GetValueFromAppSettings(Constants.ConfigKey_ImProductKey);
                // A component whose product key matches the configured key is set aside and not
                // shown. If several match, only the last one is kept for removal below.
                if (objCompInstallData.CompInstalledProductKey != null && objCompInstallData.CompInstalledProductKey != string.Empty && objCompInstallData.CompInstalledProductKey == installationManagerProductKey)
                {
                    installationManagerComponent = objCompInstallData;
                }
                else
                {
                    string componentName = objCompInstallData.CompName;
                    string componentType = objCompInstallData.CompType.ToString();
                    string componentVersion = objCompInstallData.CompInstalledProductVersion.ToString();
                    string dateOfInstall = string.Empty;
                    // A date equal to DateTime.MinValue counts as unknown and leaves the date cell
                    // empty.
                    if (objCompInstallData.DateOfInstall.Date != DateTime.MinValue.Date)
                        dateOfInstall = objCompInstallData.DateOfInstall.ToShortDateString();


                    string[] itemsArray = new string[] { componentName, componentType, componentVersion, dateOfInstall };
                    ListViewItem viewItem = new ListViewItem(itemsArray);
                    lvPackageData.Items.Add(viewItem);
                    // Builds a fixed-width text line for the same four values, with widths 50, 30,
                    // 30 and 30.
                    string output = InstallerUtilities.TabbedOutput(itemsArray, new int[] { 50, 30, 30, 30 });
                    model.InstalledCompListInfo.Add(output);
                    count++;
                }
            }
            //This condition happens when we do uninstallation of DAB
            //and we try to do maintenance follow on. In this case we won't have
            //any components in the collection and we should not proceed.
            if (lvPackageData.Items.Count==0)
            {                
                // Reached when no row was added, including the case where the only component is
                // the one matched by product key. The collection is emptied, the user is told, the
                // registry is cleaned, and the application is asked to exit.
                model.CompInstalledCollection.Clear();
                MessageBox.Show(string.Format(Resources.NoAbComponentsInstalled, Utility.ApplicationProductName), InstallerProductResources.ProductName);
                Utility.CleanRegistry();
                Application.Exit();
            }
            else
            {
                if (installationManagerComponent != null)
                {
                    // The removal waits until after the loop, because removing inside the foreach
                    // would change the collection being enumerated.
                    model.CompInstalledCollection.Remove(installationManagerComponent);
                }
            }
        }

        private void lvPackageData_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // A single sort direction is shared by all columns, so any header click reverses it.
            // For example, if the list is ascending and column 2 is clicked, column 2 is then
            // sorted descending.
            if (this.lvPackageData.Sorting == SortOrder.Ascending)
                this.lvPackageData.Sorting = SortOrder.Descending;
            else
                this.lvPackageData.Sorting = SortOrder.Ascending;
            this.lvPackageData.Sort();
            // The comparer is given the clicked column and the new direction, so the next sort
            // orders rows by that column's text.
            this.lvPackageData.ListViewItemSorter = new ListViewItemComparer(e.Column,
                              this.lvPackageData.Sorting);
        }


        /// <summary>
        /// gets the data from the form and updates the model
        /// </summary>
        public void SaveUIData()
        {
        }

        private void btnUninstallAll_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                // Sets the model to uninstallation before advancing, so the next page the wizard
                // shows follows that workflow.
                model.ChangeWizardWorkflowType(WizardWorkflowTypes.UnInstallation);
                Type dialogWindowType = this.ParentForm.GetType();
                MethodInfo methInfoShow;
                // GetMethod returns null if the parent form has no public method with this name,
                // and the Invoke call then throws. That error is logged by the catch below.
                methInfoShow = dialogWindowType.GetMethod("ShowNextWizardPage");
                methInfoShow.Invoke(this.ParentForm, null);
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load uninstallation page view!", ex);
            }
        }

        private void btnModify_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                // Modify does nothing beyond showing an error when no network interface is
                // reported as available. Otherwise it takes the same path as the uninstall button.
                if (NetworkInterface.GetIsNetworkAvailable() == false)
                {
                    MessageBox.Show(Pages.Properties.Resources.InternetConnectionErrorMessage, "",MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    model.ChangeWizardWorkflowType(WizardWorkflowTypes.UnInstallation);
                    Type dialogWindowType = this.ParentForm.GetType();
                    MethodInfo methInfoShow;
                    methInfoShow = dialogWindowType.GetMethod("ShowNextWizardPage");
                    methInfoShow.Invoke(this.ParentForm, null);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load options page view!", ex);
            }
        }

        private void btnRepairAll_Click(object sender, EventArgs e)
        {
            Log.Detailed.Require(e != null);
            Log.Detailed.Require(sender != null);
            try
            {
                // Repair uses the same network check and the same workflow switch as modify; only
                // the logged message differs.
                if (NetworkInterface.GetIsNetworkAvailable() == false)
                {
                    MessageBox.Show(Pages.Properties.Resources.InternetConnectionErrorMessage, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    model.ChangeWizardWorkflowType(WizardWorkflowTypes.UnInstallation);
                    Type dialogWindowType = this.ParentForm.GetType();
                    MethodInfo methInfoShow;
                    methInfoShow = dialogWindowType.GetMethod("ShowNextWizardPage");
                    methInfoShow.Invoke(this.ParentForm, null);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.HandleException("Failed to load uninstallation page view!", ex);
            }
        }

        private void btnInstallPackage_Click(object sender, EventArgs e)
        {
            try
            {
                Log.Detailed.LogInformation("Initializing installation of customer specifric package");
                OpenFileDialog browsePackageDlg = new OpenFileDialog();
                // Only files with the package extension are offered. If the dialog is cancelled,
                // the method ends without touching any state.
                browsePackageDlg.Filter = "AB Package (*.cabpkg)|*.cabpkg";
                browsePackageDlg.FileName = "";
                DialogResult dlgRslt = browsePackageDlg.ShowDialog();
                if (dlgRslt == DialogResult.OK)
                {
                    #region Package verify start
                    showPackageExtractionMsg = new CopyOfflineDataForm();
                    showPackageExtractionMsg.SetMessageText(Resources.CheckingPackageIntigrity);
                    var windowsFormsSynchronizationContext = TaskScheduler.FromCurrentSynchronizationContext();
                    //this is used to search for components in the entire directory
                    InstallerDataMgr.Instance.PackageScopePath = Path.GetDirectoryName(browsePackageDlg.FileName);
                    Log.Detailed.LogInformation("Package scope path is {0}.", InstallerDataMgr.Instance.PackageScopePath);

                    Log.Detailed.LogInformation("Extracting the package {0}.", browsePackageDlg.FileName);
                    CancellationTokenSource cts = new CancellationTokenSource();
                    //This is to capture the Result.                  
                    bool okToProceed = false;
                    //following done to check the package integrity in the progress bar.
                    Task<int> task = Task<int>.Factory.StartNew(() => showPackageExtractionMsg.VerifyPackage(browsePackageDlg.FileName));
                                       
                    // Reading Result blocks the UI thread until verification finishes. A result of
                    // 0 means the package passed, 1 means the user must confirm an unofficial
                    // package, and any other value throws an IntegrityException, which is logged
                    // by the first catch.
                    int val = task.Result;
                    if (val == 0)
                    {
                        okToProceed = true;
                    }
                    else if (val == 1)
                    {
                        bool blnContinue = false;                       
                        Utility.ShowUserConfirmationMessage(Resources.Warning_Msg_UnofficialPackage, out blnContinue);
                        if (blnContinue)
                            okToProceed = true;
                    }
                    else
                    {
                        okToProceed = false;
                        throw new IntegrityException(string.Format(Resources.Error_Msg_IntegrityFailed, browsePackageDlg.FileName));
                    }
                    //end of package integrity check

                    //if we arrive here, the signature check is success.
                    if (!okToProceed)
                    {
                        // Reached only when the user declines an unofficial package, so nothing is
                        // extracted and the workflow stays the same.
                        return;
                    }
                    // Create and start a task asynchronously
                    Task extraction = Task.Factory.StartNew(() => showPackageExtractionMsg.ExtractPackage(browsePackageDlg.FileName, cts));
                    // The continuation runs on the UI synchronization context captured earlier, so
                    // the progress form is closed on the thread that owns it.
                    extraction.ContinueWith(extractTask => StopReportingProgress(), windowsFormsSynchronizationContext);
                    // ShowDialog blocks here until StopReportingProgress closes the form once
                    // extraction has ended.
                    showPackageExtractionMsg.ShowDialog();
                    // Rethrows any extraction failure so the workflow does not change.
                    extraction.Wait();


                    string packageExtractedScope = InstallerDataMgr.Instance.PackagesExtractedScopePath;
                    Log.Detailed.LogInformation("Package extracted scope path is {0}.", packageExtractedScope);
                    // Runs only after extraction succeeded, and switches the wizard to offline
                    // installation before advancing to the next page.
                    model.ChangeWizardWorkflowType(WizardWorkflowTypes.OfflineInstallation);
                    Type dialogWindowType = this.ParentForm.GetType();
                    MethodInfo methInfoShow;
                    methInfoShow = dialogWindowType.GetMethod("ShowNextWizardPage");
                    methInfoShow.Invoke(this.ParentForm, null);
                    #endregion
                }
            }
            catch (IntegrityException integrityEx)
            {
                Log.Detailed.HandleException(integrityEx);
            }
            catch (Exception ex)
            {
                // Also catches the AggregateException that Wait throws when extraction fails, so
                // the failure is logged and the wizard does not move on.
                Log.Detailed.HandleException("Failed to load  page view!", ex);
            }
        }

        /// <summary>
        /// Called only from the extraction continuation. It shows the completion text and then
        /// closes the modal form, which releases the ShowDialog call. It always returns 0.
        /// </summary>
        public int StopReportingProgress()
        {
            showPackageExtractionMsg.SetMessageText(Resources.ExtractionComplete);
            showPackageExtractionMsg.Close();
            return 0;
        }
        #endregion Implementation of IWizardPageView

        private void linkLabelHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The help link only passes the click on to the model, which opens the help window.
            model.GetHelpBrowserWindow();
        }
    }
    /// <summary>
    /// Class for sorting the list view
    /// </summary>
    public class ListViewItemComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Index of the column whose text is compared. The parameterless constructor leaves it at
        /// 0, which means ascending by the first column.
        /// </summary>
        private int lvColumn;
        private SortOrder order;

        /// <summary>
        /// C'tor of the class
        /// </summary>
        public ListViewItemComparer()
        {
            this.order = SortOrder.Ascending;
        }
        /// <summary>
        /// C'tor of the class
        /// </summary>
        /// <param name="lvCol">ListView Column Index</param>
        public ListViewItemComparer(int lvCol, SortOrder order)
        {
            this.lvColumn = lvCol;
            this.order = order;
        }

        /// <summary>
        /// Implements Compare method
        /// </summary>
        public int Compare(object x, object y)
        {
            int retVal = -1;
            // Compares the texts as strings using the current culture, so version and date cells
            // are not ordered as numbers. For example, "10.0" sorts before "9.0" because "1" comes
            // before "9".
            retVal = String.Compare(((ListViewItem)x).SubItems[lvColumn].Text, ((ListViewItem)y).SubItems[lvColumn].Text);
            if (order == SortOrder.Descending)
                retVal *= -1;
            return retVal;
        }
    }
}
