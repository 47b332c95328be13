/*
 * Drives the background download of packages for the option set the user picked on the options
 * page. The constructor copies the selected option set name, records the edition's English name on
 * InstallerDataMgr and creates a DownloadManagerModel. It then publishes itself through the static
 * Instance, so the most recently built controller is the one Instance returns.
 * DownloadPackagesInBackground builds UpdatesXmlTreeModel from the selected option set for either
 * the update or the install workflow, runs the matching download and reports the outcome as a
 * bool. Whenever it returns false, it also marks the overall installation status as failed.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common;
using DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Controller
{
    public sealed class AutomationBuilderUpdatesController
    {
        private DownloadManagerModel _downloadManager;
        private OptionsPageController _optionsPageController;

        /// <summary>
        /// Controller instance
        /// </summary>
        public static AutomationBuilderUpdatesController Instance
        {
            get;
            internal set;
        }

        /// <summary>
        ///Option name which was selected by the user
        /// </summary>
        public string SelectedOptionsetName
        {
            get;
            set;
        }

        /// <summary>
        /// Contains the xml tree of Updates(options and components)
        /// </summary>
        public XmlTreeModel UpdatesXmlTreeModel
        {
            get;
            set;
        }

        public AutomationBuilderUpdatesController(OptionsPageController optionsPageController, WizardWorkflowTypes workflowType)
        {
            this._optionsPageController = optionsPageController;
            SelectedOptionsetName = optionsPageController.Model.SelectedOptionset;
            // When the options model has no English name for the option set, the displayed option
            // set name is stored instead.
            InstallerDataMgr.Instance.SelectedEditionEnglishName = optionsPageController.Model.SelectedOptionsetEnglishName ?? SelectedOptionsetName;
            _downloadManager = new DownloadManagerModel();
            Instance = this;
        }

        /// <summary>
        /// Download done in backgrond based on user selected install option.
        /// </summary>
        public bool DownloadPackagesInBackground(WizardWorkflowTypes workflowType)
        {
            bool isDownloaded = false;
            try
            {
                // Looks up the selected option set by index; any exception from this lookup ends
                // up in the catch below, which makes the method return false.
                XmlTreeModel originalOptionSetXmlModel = this._optionsPageController.Model.AllOptionSetModels[this._optionsPageController.Model.SelectedOptionSetIndex].OptionSetXmlTreeModel;

                // Starting from an empty tree means a workflow type other than SoftwareUpdates or
                // SoftwareInstall leaves UpdatesXmlTreeModel empty and isDownloaded false.
                UpdatesXmlTreeModel = new XmlTreeModel();

                if (workflowType == WizardWorkflowTypes.SoftwareUpdates)
                {
                    UpdatesXmlTreeModel = PagesUtility.GetOptionsToUpdateInstall(originalOptionSetXmlModel, InstallerDataMgr.Instance.SoftwareUpdateComponents);
                    IList<IXmlTreeModelNode> nodeList = UpdatesXmlTreeModel.GetAllOptionsComponents(false);
                    PagesUtility.GetRequiredDiskSpace(nodeList, WizardWorkflowTypes.SoftwareUpdates, false);
                    isDownloaded = this._downloadManager.DownloadSoftwareUpdatesInBackground();
                    if (isDownloaded)
                    {
                        // The tree is rebuilt through AddOrRemoveVersionToName only after a
                        // successful download; on failure the tree built above is kept.
                        UpdatesXmlTreeModel = XmlTreeModel.AddOrRemoveVersionToName(UpdatesXmlTreeModel, false);
                    }
                }
                else if (workflowType == WizardWorkflowTypes.SoftwareInstall)
                {
                    UpdatesXmlTreeModel = PagesUtility.GetOptionsToInstall(originalOptionSetXmlModel, false);
                    IList<IXmlTreeModelNode> nodeList = UpdatesXmlTreeModel.GetAllOptionsComponents(false);
                    PagesUtility.GetRequiredDiskSpace(nodeList, WizardWorkflowTypes.SoftwareInstall, false);
                    // Unlike the update branch, the install download receives the component node
                    // list gathered from the tree.
                    isDownloaded = this._downloadManager.DownloadComponentsInBackground(nodeList);
                    if (isDownloaded)
                    {
                        UpdatesXmlTreeModel = XmlTreeModel.AddOrRemoveVersionToName(UpdatesXmlTreeModel, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogError(ex);
                isDownloaded = false;
            }
            finally
            {
                // The finally block covers both a false download result and a caught exception,
                // setting the failure status before the value is returned.
                if (!isDownloaded)
                {
                    InstallerDataMgr.Instance.OverallInstallationStatus = "Failed(Down)";
                }
            }
            return isDownloaded;
        }
    }
}
