/*
 * Prunes XmlTreeModel option and component trees into the sets to install, uninstall or
 * update-install, estimates disk space for selected components, and keeps installer bookkeeping:
 * status strings, per-component AzureAppInsightsData entries, the installed-options XML file and a
 * relaunch command. Each filtering step loads a new XmlTreeModel from the previous result's
 * XmlData, prunes its top-level nodes, then calls a recursive overload that prunes child
 * collections in place. RemoveNodesWithoutChildren runs last in every public filter to drop
 * options that earlier steps emptied. InstallerDataMgr.Instance supplies paths and the shared
 * ComponentsInsightsData list. GetInstallStatus produces the UpToDate, NewVersion and
 * UpdateRequired literals that GetRequiredDiskSpace looks for in ImgNamesList.
 */
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.SoftwareUpdates;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml;
using DRAVEVIO.TELRINIA.Personalization;
using VersionCheckerInstallerUtilities = DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.Utilities.InstallerUtilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Common
{
    public static class PagesUtility
    {
        /// <summary>
        /// Value name handed to Utility.WriteToHKCURunOnceRegistry by RegisterToRestartLaunch.
        /// Because it is a public static field without readonly, any caller can change it before
        /// registration happens.
        /// </summary>
        public static string RunOnceRegistryNameValue = "!AutomationBuilder";

        /// <summary>
        /// It sets the NodeStatus property of all options nodes and there components nodes
        /// </summary>
        /// <param name="xmlTvModel"></param>
        /// <param name="statusToUpdate"></param>
        public static void SetAllNodeStatus(XmlTreeModel xmlTvModel, XmlTreeModelNodeStatusTypes statusToUpdate = XmlTreeModelNodeStatusTypes.NotApplicable)
        {
            // Status is written on each option returned by GetAllOptions and on that option's
            // direct CompXmlTreeModelNode children. Other child types are left as they are.
            IList<IXmlTreeModelNode> options = xmlTvModel.GetAllOptions();
            foreach (IXmlTreeModelNode option in options)
            {
                option.Status = statusToUpdate;
                // GetComponents builds a separate list, but its entries are the option's own child
                // nodes, so setting Status on them changes the tree itself.
                IList<IXmlTreeModelNode> components = GetComponents(option);

                if (components != null && components.Any())
                {
                    foreach (IXmlTreeModelNode component in components)
                    {
                        component.Status = statusToUpdate;
                    }
                }
            }
        }

        /// <summary>
        /// This method calculates an approximate amount of space required for the selected components to be installed.
        /// </summary>
        /// <returns>the value indicates the space required in number of bytes.</returns>
        public static long GetRequiredDiskSpace(IList<IXmlTreeModelNode> compXmlNodes, WizardWorkflowTypes wzdWorkflowType, bool isInstallationAfterUninstallAll)
        {
            // Three running totals in bytes. Download covers packages still to fetch, install
            // covers the installed footprint, and extract covers the unpacked packages. All three
            // are summed and then padded by 5%.
            long reqDownloadSize = 0;
            long reqInstallSize = 0;
            long reqExtractSize = 0;
            // Holds the IDs already counted. A component reached through several options appears
            // several times in compXmlNodes, and only its first occurrence in a counted check
            // state adds to the totals.
            List<Guid> addedComponents = new List<Guid>();

            #region Logging
            // The report is a fixed-width text table written to the detailed log at the end. The
            // column widths in every format string match the header row so that rows line up.
            StringBuilder message = new StringBuilder();
            const int tableWidth = 194;
            string line = new string('-', tableWidth);
            message.AppendLine();
            message.AppendLine();
            message.AppendLine("Number of components: " + compXmlNodes.Count + " - Disk space calculation [in bytes] \t Workflow: " + wzdWorkflowType + "\t isInstallationAfterUninstallAll: " + isInstallationAfterUninstallAll.ToString());
            #endregion
            message.AppendLine(line);
            message.AppendLine(String.Format("| {0,20} | {1,20} | {2,20} | {3,50} | {4,50} | {5,15} | {6}", "Download Size", "Install Size", "Extract Size", "Download and install status", "Component Name", "Setup Version", "ID"));
            message.AppendLine(line);

            // The foreach casts every element to CompXmlTreeModelNode, so the list must hold only
            // component nodes or an InvalidCastException is thrown.
            foreach (CompXmlTreeModelNode xmlTreeNode in compXmlNodes)
            {
                string downloadsize = " 0 ";
                string installationsize = "0";
                string extractsize = "0";
                string downloadLoggingMessage = string.Empty;

                // A repeated ID is skipped before anything is logged, so duplicates get no table
                // row.
                if (addedComponents.Contains(xmlTreeNode.ID))
                    continue;

                if (xmlTreeNode.ImgNamesList != null && xmlTreeNode.ImgNamesList.Any())
                    downloadLoggingMessage = String.Join(" - ", xmlTreeNode.ImgNamesList.ToArray());

                // Only check states other than NotApplicable, Excluded and Unchecked count;
                // Checked, for example, does. The ID is recorded before any size is added, so
                // later copies are skipped even when this copy ends up adding nothing.
                if (xmlTreeNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.NotApplicable
                    && xmlTreeNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Excluded
                    && xmlTreeNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Unchecked)
                {
                    addedComponents.Add(xmlTreeNode.ID);
                }
                else
                {
                    continue;
                }

                // Unless this is an installation after an uninstall-all, a component tagged
                // UpToDate or NewVersion needs no space. It is logged with zero sizes and skipped.
                // These tags are the literals GetInstallStatus returns.
                if (!isInstallationAfterUninstallAll && (xmlTreeNode.ImgNamesList.Contains("UpToDate") || xmlTreeNode.ImgNamesList.Contains("NewVersion")))
                {
                    message.AppendLine(String.Format("| {0,20} | {1,20} | {2,20} | {3,50} | {4,50} | {5,15} | {6}", downloadsize, installationsize, extractsize, downloadLoggingMessage, xmlTreeNode.Name, xmlTreeNode.Version, xmlTreeNode.ID));
                    continue;
                }

                // Workflow types not named in the switch add nothing to the totals but still get a
                // row with zero sizes.
                long instSize = 0;
                switch (wzdWorkflowType)
                {
                    case WizardWorkflowTypes.NormalInstall:
                    case WizardWorkflowTypes.BatchInstall:
                    case WizardWorkflowTypes.RestartInstall:
                    case WizardWorkflowTypes.JustToDownload:
                    case WizardWorkflowTypes.ServiceWorkflow:
                        // The download size is counted when the package is not yet downloaded, or
                        // when it is tagged UpdateRequired even though a downloaded copy exists.
                        // Install and extract sizes are counted in both cases.
                        if (xmlTreeNode.ImgNamesList.Contains("UpdateRequired") || !xmlTreeNode.ImgNamesList.Contains("Downloaded"))
                        {
                            reqDownloadSize += xmlTreeNode.DownloadSize;
                            downloadsize = xmlTreeNode.DownloadSize.ToString();
                            if (!xmlTreeNode.ImgNamesList.Contains("Downloaded"))
                            {
                                // The Not Downloaded note is added only when the Downloaded tag is
                                // missing, so an UpdateRequired package that is already downloaded
                                // is counted without that note.
                                downloadLoggingMessage += " - Not Downloaded";
                            }
                        }
                        // When InstallationSize is not positive, the download size stands in for
                        // it. Example: DownloadSize 100, InstallationSize 0, not downloaded gives
                        // download 100, install 100 and extract 100, a row total of 300.
                        instSize = xmlTreeNode.InstallationSize > 0 ? xmlTreeNode.InstallationSize : xmlTreeNode.DownloadSize;
                        reqInstallSize += instSize;
                        reqExtractSize += xmlTreeNode.DownloadSize;
                        installationsize = instSize.ToString();
                        extractsize = xmlTreeNode.DownloadSize.ToString();
                        break;
                    case WizardWorkflowTypes.Uninstalling:
                    case WizardWorkflowTypes.Update:
                        // In these workflows only the download size is counted, for every
                        // component that reaches this case, without looking at the Downloaded tag.
                        // Install and extract stay zero.
                        reqDownloadSize += xmlTreeNode.DownloadSize;
                        downloadsize = xmlTreeNode.DownloadSize.ToString();
                        downloadLoggingMessage += " - Not Downloaded";
                        break;
                    case WizardWorkflowTypes.NormalUpdate:
                    case WizardWorkflowTypes.AfterNormalInstallUninstallAll:
                        // A missing download is still counted here, but it is flagged with [Error]
                        // in both the size column and the status column of the log. Install and
                        // extract sizes are counted as in the install workflows.
                        if (!xmlTreeNode.ImgNamesList.Contains("Downloaded"))
                        {
                            reqDownloadSize += xmlTreeNode.DownloadSize;
                            downloadsize = xmlTreeNode.DownloadSize.ToString();
                            downloadsize += " [Error]";
                            downloadLoggingMessage += "[Error] Not Downloaded";
                        }
                        instSize = xmlTreeNode.InstallationSize > 0 ? xmlTreeNode.InstallationSize : xmlTreeNode.DownloadSize;
                        reqInstallSize += instSize;
                        reqExtractSize += xmlTreeNode.DownloadSize;
                        installationsize = instSize.ToString();
                        extractsize = xmlTreeNode.DownloadSize.ToString();
                        break;
                }

                // Each counted component gets exactly one row holding its final column values.
                message.AppendLine(String.Format("| {0,20} | {1,20} | {2,20} | {3,50} | {4,50} | {5,15} | {6}", downloadsize, installationsize, extractsize, downloadLoggingMessage, xmlTreeNode.Name, xmlTreeNode.Version, xmlTreeNode.ID));
            }

            message.AppendLine();
            long totalSpaceRequired = reqDownloadSize + reqInstallSize + reqExtractSize; // including the size of the Packages and Components after extraction.
            message.AppendLine("\t Total Download Size: " + Utility.FormatByteSize(reqDownloadSize)
                             + "\n\t Total Extraction Size: " + Utility.FormatByteSize(reqExtractSize)
                             + "\n\t Total Installation Size: " + Utility.FormatByteSize(reqInstallSize)
                             + "\n\t Additional 5% Buffer Size: " + Utility.FormatByteSize(totalSpaceRequired / 100 * 5));//Buffered the "totalSpaceRequired" with 5% to avoid Insufficient disk space issues during installation.
            // The buffer divides by 100 before multiplying, so it is rounded down. A total of 300
            // bytes gives 3 * 5 = 15 and a result of 315, while any total under 100 bytes gets no
            // buffer at all.
            totalSpaceRequired = totalSpaceRequired + (totalSpaceRequired / 100 * 5);
            message.AppendLine();
            message.AppendLine("\t Total Space required : " + totalSpaceRequired + " bytes [" + Utility.FormatByteSize(totalSpaceRequired) + "]");
            message.AppendLine();
            // The whole table is logged once, as a single message, after all rows are built.
            Log.Detailed.LogInformation(message.ToString());
            return totalSpaceRequired;
        }

        /// <summary>
        /// It returns all child components of the option node.
        /// </summary>
        /// <param name="optionNode">option node</param>
        /// <returns>list of type CompXmlTreeModelNode</returns>
        public static IList<IXmlTreeModelNode> GetComponents(IXmlTreeModelNode optionNode)
        {
            // Matching uses the exact runtime type, so subclasses of CompXmlTreeModelNode are not
            // treated as components. A null option, or one with no component children, gives a new
            // empty list rather than null.
            if (optionNode == null || !optionNode.Children.Any(x => x.GetType() == typeof(CompXmlTreeModelNode)))
                return new List<IXmlTreeModelNode>();
            // The returned list is a new List, so removing items from it leaves
            // optionNode.Children unchanged. The nodes it holds are the same objects as the
            // option's children.
            return optionNode.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
        }

        /// <summary>
        /// Returns the Options to be installed that matches the Upgrade/normal installation scenario
        /// </summary>
        /// <param name="xmlTreeModel"></param>
        /// <param name="isInstallationAfterUninstallAll"></param>
        /// <returns></returns>
        public static XmlTreeModel GetOptionsToInstall(XmlTreeModel xmlTreeModel, bool isInstallationAfterUninstallAll)
        {
            XmlTreeModel newModel; XmlTreeModel filteredNewModel;
            newModel = new XmlTreeModel();
            XmlTreeModel xmlTreeModelCopy = new XmlTreeModel();
            // Filtering starts from a model loaded from the input's XmlData. Each later step loads
            // its own model again from the previous result, so the pruning below removes nodes
            // from those new models' collections rather than from the caller's XmlModelNodes.
            xmlTreeModelCopy.LoadFromXmlData(xmlTreeModel.XmlData, InstallationMode.Add, null);
            // Unchecked options are removed first, so the installed-option filter and the
            // empty-option pruning only see what the user selected.
            XmlTreeModel filteredXmlTreeModel = RemoveUncheckedOptions(xmlTreeModelCopy);

            if (isInstallationAfterUninstallAll)
            {
                // After an uninstall-all, every selected option is kept whatever its installed
                // state. Only options left without children are dropped.
                newModel = RemoveNodesWithoutChildren(filteredXmlTreeModel);
                Log.Detailed.LogInformation("Get Options To Install Filter [Upgrade scenario]: installed options are not removed.!");
            }
            else
            {
                // Otherwise, installed components and fully installed child options are removed
                // first. The pruning runs last so that options emptied by that step disappear too.
                filteredNewModel = RemoveAlreadyInstalledOptions(filteredXmlTreeModel);
                newModel = RemoveNodesWithoutChildren(filteredNewModel);
            }

            return newModel;
        }

        /// <summary>
        /// Returns the remaining Options after all unchecked options are removed from the given XmlTreeModel.
        /// </summary>
        /// <param name="xmlTreeModel"></param>
        /// <returns></returns>
        public static XmlTreeModel RemoveUncheckedOptions(XmlTreeModel xmlTreeModel)
        {
            XmlTreeModel filteredXmlTreeModel = new XmlTreeModel();
            filteredXmlTreeModel.LoadFromXmlData(xmlTreeModel.XmlData, InstallationMode.Add, null);

            // The method runs a top-level pass, then the recursion, then the same top-level pass
            // again. The second pass drops any top-level node that reads as unchecked after its
            // subtree was pruned. FindAll works on a copy from ToList, so removing from
            // XmlModelNodes inside the loop does not disturb the enumeration.
            List<IXmlTreeModelNode> uncheckedOptions = filteredXmlTreeModel.XmlModelNodes.ToList().FindAll(x => !x.IsChecked);
            if (uncheckedOptions != null && uncheckedOptions.Any())
            {
                foreach (IXmlTreeModelNode uncheckedOption in uncheckedOptions)
                {
                    filteredXmlTreeModel.XmlModelNodes.Remove(uncheckedOption);
                }
            }

            if (filteredXmlTreeModel.XmlModelNodes.Any())
            {
                foreach (IXmlTreeModelNode option in filteredXmlTreeModel.XmlModelNodes)
                {
                    // Calls the private overload, which prunes each remaining option's subtree in
                    // place.
                    RemoveUncheckedOptions(option);
                }
            }

            uncheckedOptions = filteredXmlTreeModel.XmlModelNodes.ToList().FindAll(x => !x.IsChecked);
            if (uncheckedOptions != null && uncheckedOptions.Any())
            {
                foreach (IXmlTreeModelNode uncheckedOption in uncheckedOptions)
                {
                    filteredXmlTreeModel.XmlModelNodes.Remove(uncheckedOption);
                }
            }

            return filteredXmlTreeModel;
        }

        /// <summary>
        /// Recursive method to remove all containers that were unchecked in the advanced page.
        /// Does not remove direct options or components.
        /// </summary>
        /// <param name="node">any node, initialized with the root node.</param>
        private static void RemoveUncheckedOptions(IXmlTreeModelNode node)
        {
            // A node with null or empty Children is a leaf and ends the recursion. Every unchecked
            // child, component or option alike, is removed before the method recurses into the
            // remaining children.
            if (node.Children != null && node.Children.Any())
            {
                List<IXmlTreeModelNode> uncheckedOptions = node.Children.ToList().FindAll(x => !x.IsChecked);
                if (uncheckedOptions != null && uncheckedOptions.Any())
                {
                    foreach (IXmlTreeModelNode uncheckedOption in uncheckedOptions)
                    {
                        node.Children.Remove(uncheckedOption);
                    }
                }

                // The recursion changes only the grandchildren's collections, so enumerating
                // node.Children here is not affected by those removals.
                foreach (IXmlTreeModelNode childNode in node.Children)
                {
                    RemoveUncheckedOptions(childNode);
                }

                // Repeats the filter after the subtree has been pruned, matching the second pass
                // of the public overload.
                uncheckedOptions = node.Children.ToList().FindAll(x => !x.IsChecked);
                if (uncheckedOptions != null && uncheckedOptions.Any())
                {
                    foreach (IXmlTreeModelNode uncheckedOption in uncheckedOptions)
                    {
                        node.Children.Remove(uncheckedOption);
                    }
                }
            }
        }

        /// <summary>
        /// Removes all options that are found already as installed.
        /// Usually this methods is run before all installations.
        /// </summary>
        /// <param name="xmlTreeModel">model with included options before filtering for installations.</param>
        /// <returns>Xml tree model with options that have not yet been installed.</returns>
        public static XmlTreeModel RemoveAlreadyInstalledOptions(XmlTreeModel xmlTreeModel)
        {
            // Works on a freshly loaded model and returns it. Top-level nodes themselves are never
            // removed here, even when emptied, which is why GetOptionsToInstall runs
            // RemoveNodesWithoutChildren afterwards.
            XmlTreeModel filteredXmlTreeModel = new XmlTreeModel();
            filteredXmlTreeModel.LoadFromXmlData(xmlTreeModel.XmlData, InstallationMode.Add, null);

            if (filteredXmlTreeModel.XmlModelNodes != null && filteredXmlTreeModel.XmlModelNodes.Any())
            {
                foreach (IXmlTreeModelNode option in filteredXmlTreeModel.XmlModelNodes)
                {
                    // Because of the exact type test, only plain OptionXmlTreeModelNode top-level
                    // nodes have installed components stripped. IsChecked is not consulted at this
                    // level, unlike in RemoveAlreadyInstalledChild.
                    if ((option.GetType() == typeof(OptionXmlTreeModelNode)))
                    {
                        // Only components directly under a top-level option are dropped here.
                        // Nested options are handled by RemoveAlreadyInstalledChild.
                        List<IXmlTreeModelNode> installedOptionComp = option.Children.ToList().FindAll(x =>
                            x.GetType() == typeof(CompXmlTreeModelNode) && (x as CompXmlTreeModelNode).IsInstalled());
                        if (installedOptionComp.Any())
                        {
                            foreach (IXmlTreeModelNode comp in installedOptionComp)
                            {
                                if ((comp as CompXmlTreeModelNode).IsInstalled())
                                {
                                    option.Children.Remove(comp);
                                }
                            }
                        }
                    }

                    // Every top-level node, whatever its type, hands its option children to the
                    // recursive helper. The helper removes only from the child's own collection,
                    // so enumerating option.Children here stays valid.
                    foreach (IXmlTreeModelNode childNode in option.Children)
                    {
                        if (childNode is OptionXmlTreeModelNode)
                        {
                            RemoveAlreadyInstalledChild(childNode);
                        }
                    }

                    // After the recursion, child options that ended up with no children are
                    // removed. A child option that still holds only components stays.
                    if ((option.GetType() == typeof(OptionXmlTreeModelNode)) && option.Children != null)
                    {
                        if (option.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                        {
                            List<IXmlTreeModelNode> containerOptions = option.Children.ToList().FindAll(x =>
                                x.GetType() == typeof(OptionXmlTreeModelNode) && !x.Children.Any());

                            if (containerOptions != null && containerOptions.Any())
                            {
                                foreach (IXmlTreeModelNode containerOption in containerOptions)
                                {
                                    option.Children.Remove(containerOption);
                                }
                            }
                        }
                    }
                }
            }

            return filteredXmlTreeModel;
        }

        /// <summary>
        /// Recursive method to remove the installed options from the new installation.
        /// </summary>
        /// <param name="option">All options of any model will map here as root</param>
        private static void RemoveAlreadyInstalledChild(IXmlTreeModelNode option)
        {
            if (option != null && option.Children != null)
            {
                // A child option is dropped whole only when all of these hold: it is an exact
                // OptionXmlTreeModelNode, it is checked, it is installed, all its components are
                // installed, it has no option children, and it is not Disabled. Options that still
                // have sub-options are kept here and handled by the recursion instead.
                List<IXmlTreeModelNode> installedOptions = option.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode)
                && x.IsChecked && (x as OptionXmlTreeModelNode).IsInstalled()
                && (x as OptionXmlTreeModelNode).IsAllComponentsAreInstalled()
                && !((x as OptionXmlTreeModelNode).Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode)))
                && x.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Disabled);
                if (installedOptions != null && installedOptions.Any())
                {
                    foreach (IXmlTreeModelNode installedOption in installedOptions)
                    {
                        option.Children.Remove(installedOption);
                    }
                }

                // Installed components are removed only when they are checked. An unchecked
                // installed component stays in the model.
                List<IXmlTreeModelNode> checkedInstalledSubOptions = option.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode)
                  && x.IsChecked && (x as CompXmlTreeModelNode).IsInstalled());
                if (checkedInstalledSubOptions != null && checkedInstalledSubOptions.Any())
                {
                    foreach (IXmlTreeModelNode installedSubOption in checkedInstalledSubOptions)
                    {
                        option.Children.Remove(installedSubOption);
                    }
                }

                // Descends into every remaining child option. Removals below touch only that
                // child's own Children.
                foreach (IXmlTreeModelNode childNode in option.Children)
                {
                    if (childNode is OptionXmlTreeModelNode)
                    {
                        RemoveAlreadyInstalledChild(childNode);
                    }
                }

                // Child options emptied by the two filters or by the recursion are removed last.
                // Example: a child option that is not itself reported installed, but whose
                // components are all checked and installed, loses those components in the
                // recursive call. Its parent then removes it here.
                if ((option.GetType() == typeof(OptionXmlTreeModelNode)) && option.Children != null)
                {
                    if (option.Children.Any(x => x.GetType() == typeof(OptionXmlTreeModelNode)))
                    {
                        List<IXmlTreeModelNode> containerOptions = option.Children.ToList().FindAll(x =>
                            x.GetType() == typeof(OptionXmlTreeModelNode) && !x.Children.Any());

                        if (containerOptions != null && containerOptions.Any())
                        {
                            foreach (IXmlTreeModelNode containerOption in containerOptions)
                            {
                                option.Children.Remove(containerOption);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set the list on all the options nodes
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public static XmlTreeModel SetAllOptionsList(XmlTreeModel model)
        {
            try
            {
                // Options with no AllOptionsList, or an empty one, get a reference to the same
                // list instance returned by GetAllOptions. Options that already hold a non-empty
                // list keep it.
                IList<IXmlTreeModelNode> AllOptions = model.GetAllOptions();
                foreach (IXmlTreeModelNode option in AllOptions)
                {
                    if (option.AllOptionsList == null || !option.AllOptionsList.Any())
                    {
                        option.AllOptionsList = AllOptions; // AllOptions = >Options List from which all the options should be verified
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed. The model is returned either way, possibly
                // with only some options updated.
                Log.Detailed.HandleException(ex);
            }

            return model;
        }

        /// <summary>
        /// Returns the Options to be uninstalled that matches the uninstalling scenario
        /// </summary>
        /// <param name="xmlTreeModel"></param>
        /// <returns></returns>
        public static XmlTreeModel GetOptionsToUninstall(XmlTreeModel xmlTreeModel)
        {
            XmlTreeModel filteredXmlTreeModel = new XmlTreeModel();
            // Uninstall filtering reloads the input with InstallationMode.Uninstall. The caller's
            // model is only read for its XmlData.
            filteredXmlTreeModel.LoadFromXmlData(xmlTreeModel.XmlData, InstallationMode.Uninstall, null);

            // Top-level options in the Disabled check state keep their place but lose their direct
            // component children. Nested options under them are still subject to the filters
            // below.
            List<IXmlTreeModelNode> uncheckedOptions = filteredXmlTreeModel.XmlModelNodes.ToList().FindAll(x => x.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Disabled);
            if (uncheckedOptions != null && uncheckedOptions.Any())
            {
                foreach (IXmlTreeModelNode uncheckedOption in uncheckedOptions)
                {
                    IList<IXmlTreeModelNode> uncheckedComponents = uncheckedOption.Children.ToList().FindAll(x => x.GetType() == typeof(CompXmlTreeModelNode));
                    if (uncheckedComponents != null && uncheckedComponents.Any())
                    {
                        foreach (IXmlTreeModelNode uncheckedComponent in uncheckedComponents)
                        {
                            uncheckedOption.Children.Remove(uncheckedComponent);
                        }
                    }
                }
            }

            // Order matters: checked options are dropped first, then options that are not
            // installed, then options left empty. That way the shared-component check only sees
            // what would really be removed.
            XmlTreeModel uninstallModel = RemoveCheckedOptions(filteredXmlTreeModel);
            uninstallModel = RemoveNotInstalledOptions(uninstallModel);
            uninstallModel = RemoveNodesWithoutChildren(uninstallModel);

            // Shared components are compared against filteredXmlTreeModel, the full uninstall-mode
            // model with the disabled options' components already stripped, not against the pruned
            // uninstallModel.
            uninstallModel = RemoveSharedComponentsFromUninstalling(uninstallModel, filteredXmlTreeModel); //Removes all shared component/option from uninstallation.
            // Removing shared components can empty options, hence this second pruning pass.
            uninstallModel = RemoveNodesWithoutChildren(uninstallModel);

            return uninstallModel;
        }

        /// <summary>
        /// Old Option Model, Here all the options which were checked is coming with its children (both option/subOption and Component),
        /// after run this method it will just return the option/subOption
        /// </summary>
        /// <param name="completeModel">Original model</param>
        /// <returns>Option/SubOption</returns>
        private static XmlTreeModel RemoveCheckedOptions(XmlTreeModel completeModel)
        {
            XmlTreeModel filteredCompleteModel = new XmlTreeModel();
            filteredCompleteModel.LoadFromXmlData(completeModel.XmlData, InstallationMode.Uninstall, null);

            // Checked top-level options are removed outright. Undefined ones are removed too when
            // they have no option children. Only unchecked options, and Undefined options with
            // sub-options, remain for the recursive pass.
            List<IXmlTreeModelNode> checkedOptions = filteredCompleteModel.XmlModelNodes.ToList().FindAll(x => x.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Checked);
            if (checkedOptions != null && checkedOptions.Any())
            {
                foreach (IXmlTreeModelNode checkedOption in checkedOptions)
                {
                    filteredCompleteModel.XmlModelNodes.Remove(checkedOption);
                }
            }

            checkedOptions = filteredCompleteModel.XmlModelNodes.ToList().FindAll(x => x.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Undefined &&
                  !x.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode)));
            if (checkedOptions != null && checkedOptions.Any())
            {
                foreach (IXmlTreeModelNode checkedOption in checkedOptions)
                {
                    filteredCompleteModel.XmlModelNodes.Remove(checkedOption);
                }
            }

            // The recursive overload acts only on nodes whose IsChecked is true. For any other
            // node the whole subtree is kept.
            foreach (IXmlTreeModelNode uncheckedOption in filteredCompleteModel.XmlModelNodes)
            {
                RemoveCheckedOptions(uncheckedOption);
            }

            return filteredCompleteModel;
        }

        /// <summary>
        /// Recursively remove the checked option from the 
        /// new installation xml model.
        /// </summary>
        /// <param name="node"></param>
        private static void RemoveCheckedOptions(IXmlTreeModelNode node)
        {
            // Inside a node that reads as checked, two kinds of children are removed, options and
            // components alike: Checked children, and Undefined children without option children.
            // The remaining option children are then visited in turn.
            if (node.IsChecked)
            {
                List<IXmlTreeModelNode> checkedOptionsComponents = node.Children.ToList().FindAll(x =>
                    x.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Checked);
                if (checkedOptionsComponents != null && checkedOptionsComponents.Any())
                {
                    foreach (IXmlTreeModelNode checkedOptionsComponent in checkedOptionsComponents)
                    {
                        node.Children.Remove(checkedOptionsComponent);
                    }
                }

                List<IXmlTreeModelNode> checkedSubOptions = node.Children.ToList().FindAll(x => x.NodeCheckState == XmlTreeModelNodeCheckStateTypes.Undefined
                    && !x.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode)));
                if (checkedSubOptions != null && checkedSubOptions.Any())
                {
                    foreach (IXmlTreeModelNode checkedSubOption in checkedSubOptions)
                    {
                        node.Children.Remove(checkedSubOption);
                    }
                }

                foreach (IXmlTreeModelNode subOption in node.Children)
                {
                    if (subOption is OptionXmlTreeModelNode)
                    {
                        RemoveCheckedOptions(subOption);
                    }
                }
            }
        }

        /// <summary>
        /// Remove all the not installed
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private static XmlTreeModel RemoveNotInstalledOptions(XmlTreeModel model)
        {
            XmlTreeModel filteredModel = new XmlTreeModel();
            filteredModel.LoadFromXmlData(model.XmlData, InstallationMode.Uninstall, null);

            // A leaf option here means an exact OptionXmlTreeModelNode with no option children;
            // components may remain under it. Leaf options that are not installed are removed, the
            // recursion runs, and then the same test repeats.
            List<IXmlTreeModelNode> notInstalledOptions = filteredModel.XmlModelNodes.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) &&
                  !x.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode)) &&
                  !(x as OptionXmlTreeModelNode).IsInstalled());
            if (notInstalledOptions != null && notInstalledOptions.Any())
            {
                foreach (IXmlTreeModelNode notInstalledOption in notInstalledOptions)
                {
                    filteredModel.XmlModelNodes.Remove(notInstalledOption);
                }
            }
            // Example: top option A holds a leaf option B that is not installed. The first pass
            // keeps A because it still has B. The recursive call removes B. The second pass then
            // removes A if A is not installed.
            foreach (IXmlTreeModelNode uncheckedOption in filteredModel.XmlModelNodes)
            {
                RemoveNotInstalledOptions(uncheckedOption);
            }

            notInstalledOptions = filteredModel.XmlModelNodes.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) &&
                  !x.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode)) &&
                  !(x as OptionXmlTreeModelNode).IsInstalled());
            if (notInstalledOptions != null && notInstalledOptions.Any())
            {
                foreach (IXmlTreeModelNode notInstalledOption in notInstalledOptions)
                {
                    filteredModel.XmlModelNodes.Remove(notInstalledOption);
                }
            }
            return filteredModel;
        }

        /// <summary>
        /// Recursively remove all not installed options from new installation
        /// xml model.
        /// </summary>
        /// <param name="node"></param>
        private static void RemoveNotInstalledOptions(IXmlTreeModelNode node)
        {
            // The same three-step pattern one level down: filter the children, recurse into the
            // option children, then filter again so that options which became leaves during the
            // recursion are tested.
            List<IXmlTreeModelNode> notInstalledOptions = node.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) &&
                !x.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode)) &&
                !(x as OptionXmlTreeModelNode).IsInstalled());
            if (notInstalledOptions != null && notInstalledOptions.Any())
            {
                foreach (IXmlTreeModelNode notInstalledOption in notInstalledOptions)
                {
                    node.Children.Remove(notInstalledOption);
                }
            }
            foreach (IXmlTreeModelNode subOption in node.Children)
            {
                if (subOption is OptionXmlTreeModelNode)
                {
                    RemoveNotInstalledOptions(subOption);
                }
            }

            notInstalledOptions = node.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) &&
                !x.Children.Any(y => y.GetType() == typeof(OptionXmlTreeModelNode)) &&
                !(x as OptionXmlTreeModelNode).IsInstalled());
            if (notInstalledOptions != null && notInstalledOptions.Any())
            {
                foreach (IXmlTreeModelNode notInstalledOption in notInstalledOptions)
                {
                    node.Children.Remove(notInstalledOption);
                }
            }
        }

        /// <summary>
        /// Remove Option Node without any sub node.
        /// </summary>
        /// <param name="model"></param>
        private static XmlTreeModel RemoveNodesWithoutChildren(XmlTreeModel model)
        {
            // Removes options that have no children of any kind, using a pre-pass, recursion and a
            // post-pass. Example: T holds only S, and S holds only an empty option U. The pre-pass
            // keeps T. Recursion into T keeps S, and recursion into S removes U. Back in T, the
            // post-pass removes the now empty S. Finally the top-level post-pass removes T.
            XmlTreeModel filteredModel = new XmlTreeModel();
            filteredModel.LoadFromXmlData(model.XmlData, InstallationMode.Uninstall, null);

            List<IXmlTreeModelNode> childLessOptions = filteredModel.XmlModelNodes.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) &&
                  !x.Children.Any());
            if (childLessOptions != null && childLessOptions.Any())
            {
                foreach (IXmlTreeModelNode option in childLessOptions)
                {
                    filteredModel.XmlModelNodes.Remove(option);
                }
            }
            foreach (IXmlTreeModelNode option in filteredModel.XmlModelNodes)
            {
                RemoveNodesWithoutChildren(option);
            }

            childLessOptions = filteredModel.XmlModelNodes.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) &&
                  !x.Children.Any());
            if (childLessOptions != null && childLessOptions.Any())
            {
                foreach (IXmlTreeModelNode option in childLessOptions)
                {
                    filteredModel.XmlModelNodes.Remove(option);
                }
            }
            return filteredModel;
        }

        /// <summary>
        /// Remove Option Node without any sub node.
        /// </summary>
        /// <param name="node"></param>
        private static void RemoveNodesWithoutChildren(IXmlTreeModelNode node)
        {
            // Components are never removed here. Only exact OptionXmlTreeModelNode children with
            // an empty Children collection are.
            List<IXmlTreeModelNode> childLessSubOptions = node.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) &&
                  !x.Children.Any());
            if (childLessSubOptions != null && childLessSubOptions.Any())
            {
                foreach (IXmlTreeModelNode subOption in childLessSubOptions)
                {
                    node.Children.Remove(subOption);
                }
            }

            foreach (IXmlTreeModelNode option in node.Children)
            {
                if (option is OptionXmlTreeModelNode)
                {
                    RemoveNodesWithoutChildren(option);
                }
            }

            childLessSubOptions = node.Children.ToList().FindAll(x => x.GetType() == typeof(OptionXmlTreeModelNode) && !x.Children.Any());
            if (childLessSubOptions != null && childLessSubOptions.Any())
            {
                foreach (IXmlTreeModelNode subOption in childLessSubOptions)
                {
                    node.Children.Remove(subOption);
                }
            }
        }

        /// <summary>
        /// All shared components are removed from uninstallation.
        /// </summary>
        /// <param name="filteredUninstallModel">Filtered Uninstall model</param>
        /// <param name="completeModel">Complete model</param>
        /// <returns>Uninstall model that has all shared components removed from it.</returns>
        private static XmlTreeModel RemoveSharedComponentsFromUninstalling(XmlTreeModel filteredUninstallModel, XmlTreeModel completeModel)
        {
            XmlTreeModel newFilteredModel = new XmlTreeModel();
            newFilteredModel.LoadFromXmlData(filteredUninstallModel.XmlData, InstallationMode.Uninstall, null);

            // GetAllOptionsComponents(false) supplies the components of the pruned uninstall
            // model. Those that also appear under a checked option of the complete model are then
            // removed from it.
            IList<IXmlTreeModelNode> componentsToUninstall = newFilteredModel.GetAllOptionsComponents(false);
            IList<CompXmlTreeModelNode> duplicateCompsToRemove = GetSharedComponents(componentsToUninstall, completeModel);
            newFilteredModel = RemoveComponents(duplicateCompsToRemove, newFilteredModel);
            return newFilteredModel;
        }

        /// <summary>
        /// All shared components that are in the uninstall list already.
        /// </summary>
        /// <param name="compItemsToRemove">Components that needs to be removed from uninstallation.</param>
        /// <param name="xmlModel">Model from where components will be removed.</param>
        /// <returns>Model after removing the shared components.</returns>
        private static XmlTreeModel RemoveComponents(IList<CompXmlTreeModelNode> compItemsToRemove, XmlTreeModel xmlModel)
        {
            // allOptions is fetched once. The removals below change each option's Children but not
            // this list.
            IList<IXmlTreeModelNode> allOptions = xmlModel.GetAllOptions();
            // The Guid is built from the constant's string form so that it compares with node IDs
            // as a Guid.
            var licenseManagerCompId = new Guid(Constants.LicenseManagerComponentID.ToString());

            // The license manager component is stripped from every option on each pass of the
            // outer loop. It is therefore removed only when compItemsToRemove holds at least one
            // component, and once it is removed, later passes find nothing.
            foreach (CompXmlTreeModelNode comp in compItemsToRemove)
            {
                foreach (IXmlTreeModelNode option in allOptions)
                {
                    var lmComponent = option.Children.FirstOrDefault(x => x.ID == licenseManagerCompId);
                    if (lmComponent != null)
                    {
                        Log.Detailed.LogInformation(lmComponent.FullPath + " is not included for the uninstallation.");
                        option.Children.Remove(lmComponent);
                    }

                    // Options are matched by component ID, and the removal passes the component
                    // instance taken from the uninstall list.
                    if (option.Children.Any(x => x.ID == comp.ID))
                    {
                        Log.Detailed.LogInformation(comp.FullPath + " is not included for the uninstallation.");
                        option.Children.Remove(comp);
                    }
                }
            }

            return xmlModel;
        }

        /// <summary>
        /// Returns all those components that are present in the selected options to uninstall but they are not completely uninstalled.
        /// </summary>
        /// <param name="componentsToUninstall">components to uninstall</param>
        /// <param name="completeModel">original model</param>
        /// <returns>Shared components model</returns>
        private static IList<CompXmlTreeModelNode> GetSharedComponents(IList<IXmlTreeModelNode> componentsToUninstall, XmlTreeModel completeModel)
        {
            // A component counts as shared when any checked option in the complete model has a
            // child with the same ID. Each ID is added at most once, and the inner loop stops at
            // the first option that adds it.
            IList<CompXmlTreeModelNode> componentItemsToRemove = new List<CompXmlTreeModelNode>();
            IList<IXmlTreeModelNode> originalAllOptions = completeModel.GetAllOptions();

            foreach (IXmlTreeModelNode comp in componentsToUninstall)
            {
                foreach (IXmlTreeModelNode originalOption in originalAllOptions)
                {
                    if (originalOption.IsChecked && originalOption.Children.Any(x => x.ID == comp.ID))
                    {
                        if (!componentItemsToRemove.Any(x => x.ID == comp.ID))
                        {
                            componentItemsToRemove.Add(comp as CompXmlTreeModelNode);
                            break;
                        }
                    }
                }
            }

            return componentItemsToRemove;
        }

        /// <summary>
        /// This method will check if the required file is already downloaded and signed or not. If yes the copy it to the given location.
        /// First it will check in "Package_Path" and then in "Offline_Package_Path"
        /// </summary>
        public static void CopyIfAlreadyDownloaded(string fileName, string fileHash, string targetLocation)
        {
            // Lookup order is the target location itself, then the packages download folder. A
            // file that passes VerifyPackageHashAndSignature at the target needs no copy. An empty
            // fileName or fileHash does nothing.
            string sourceFilePath = string.Empty;
            VerifySignResult fileValidityResult = VerifySignResult.InstallationPackagePathMissing;

            try
            {
                if (!string.IsNullOrEmpty(fileName) && !string.IsNullOrEmpty(fileHash))
                {
                    sourceFilePath = Path.Combine(targetLocation, fileName);
                    fileValidityResult = InstallerUtilities.VerifyPackageHashAndSignature(sourceFilePath, fileHash);
                    if (fileValidityResult == VerifySignResult.Success)
                    {
                        Log.Detailed.LogInformation("File [" + sourceFilePath + "] already exist at offline package location and it is a signed package.");
                        return;
                    }

                    // The downloads-folder copy is used only when it verifies. It is then copied
                    // over any file of the same name at the target, and the target folder is
                    // created if needed.
                    sourceFilePath = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, fileName);
                    fileValidityResult = InstallerUtilities.VerifyPackageHashAndSignature(sourceFilePath, fileHash);
                    if (fileValidityResult == VerifySignResult.Success)
                    {
                        if (!Directory.Exists(targetLocation))
                        {
                            Directory.CreateDirectory(targetLocation);
                        }

                        var destinationFilePath = Path.Combine(targetLocation, fileName);
                        if (File.Exists(sourceFilePath))
                        {
                            File.Copy(sourceFilePath, destinationFilePath, true);
                            Log.Detailed.LogInformation("Already downloaded and signed package copied from [" + sourceFilePath + "] to [" + destinationFilePath + "]");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any IO or verification exception is logged and swallowed, so the caller gets no
                // signal whether a copy happened.
                Log.Detailed.LogError(ex);
            }
        }

        /// <summary>
        /// Gets the install status of the component.
        /// </summary>
        /// <param name="installerComponent">The installer component.</param>
        /// <returns></returns>
        internal static string GetInstallStatus(IInstallerComponent installerComponent)
        {
            string compstatus = "NotInstalled";

            // A null component gives empty version strings, which leads to NotInstalled.
            string compVersion = installerComponent != null ? installerComponent.Version : string.Empty;
            string compInstalledVersion = installerComponent != null ? installerComponent.CompInstalledVersion : string.Empty;

            // -2 marks a missing version on either side. The installed version is passed first: a
            // result of 0 maps to UpToDate, a positive result to NewVersion and a negative result
            // to UpdateRequired. Because -2 is tested before < 0, a -2 result returned by
            // CompareVersionStrings would also read as NotInstalled.
            int compareVersionResult = (!string.IsNullOrEmpty(compVersion) && !string.IsNullOrEmpty(compInstalledVersion)) ? VersionComparer.CompareVersionStrings(compInstalledVersion, compVersion) : -2;

            if (compareVersionResult == 0)
            {
                compstatus = "UpToDate";
            }
            else if (compareVersionResult == -2)
            {
                compstatus = "NotInstalled";
            }
            else if (compareVersionResult > 0)
            {
                compstatus = "NewVersion";
            }
            else if (compareVersionResult < 0)
            {
                compstatus = "UpdateRequired";
            }

            return compstatus;
        }

        /// <summary>
        /// Gets the install status of the component.
        /// </summary>
        /// <param name="compInstallStatus">The components install status</param>
        /// <returns>Component installed status.</returns>
        internal static string GetInstallStatus(ComponentInstalledStatus compInstallStatus)
        {
            string compstatus = "NotInstalled";

            // Only UpToDate, NewVersion and UpdateRequired change the result. Every other value,
            // including Uninstalled and the in-progress states, returns NotInstalled.
            switch (compInstallStatus)
            {
                case ComponentInstalledStatus.UpToDate:
                    compstatus = "UpToDate";
                    break;
                case ComponentInstalledStatus.NewVersion:
                    compstatus = "NewVersion";
                    break;
                case ComponentInstalledStatus.UpdateRequired:
                    compstatus = "UpdateRequired";
                    break;
                case ComponentInstalledStatus.Uninstalled:
                    break;
                case ComponentInstalledStatus.Installing:
                    break;
                case ComponentInstalledStatus.Uninstalling:
                    break;
                case ComponentInstalledStatus.Updating:
                    break;
            }
            return compstatus;
        }

        public static void LogSetupSettings(bool isCmdLineMode, bool isOnRestart)
        {
            // Builds one multi-line block of the current singleton settings and logs it as a
            // single entry. File.Exists is evaluated at logging time for the software update XML
            // path.
            var message = new StringBuilder();
            message.AppendLine();
            message.AppendLine(new string('-', 10) + InstallerDataMgr.Instance.InstallationMode + " initial settings" + new string('-', 10));
            message.AppendLine("_isCmdLineMode: " + isCmdLineMode);
            message.AppendLine("AutomationBuilderSpecificAction: " + InstallerDataMgr.Instance.AutomationBuilderSpecificAction.ToString());
            message.AppendLine("Version Check Xml File Path: " + InstallerDataMgr.Instance.VersionCheckXmlFilePath);
            message.AppendLine("Option Descriptions Folder Path: " + InstallerDataMgr.Instance.OptionDescriptionsFolderPath);
            message.AppendLine("Packages Downloads Folder Path: " + InstallerDataMgr.Instance.PackagesDownloadsFolderPath);
            message.AppendLine("Packages Extracted Scope Path: " + InstallerDataMgr.Instance.PackagesExtractedScopePath);
            message.AppendLine("_isOnRestart: " + isOnRestart);
            message.AppendLine("OnResumeInstallationXmlFilePath: " + InstallerDataMgr.Instance.OnResumeInstallationXmlFilePath);
            message.AppendLine("IsOfflineInstallation: " + CommandLineArgument.Instance.IsOfflineInstallation.ToString());
            message.AppendLine("OfflineInstallationXmlFilePath: " + InstallerDataMgr.Instance.OfflineInstallationXmlFilePath);
            message.AppendLine(string.Format("Software update xml file path: {0}, Is file exists: {1}", InstallerDataMgr.Instance.SoftwareUpdateXmlFilePath, File.Exists(InstallerDataMgr.Instance.SoftwareUpdateXmlFilePath)));
            message.AppendLine(new string('-', 30));
            message.AppendLine();
            Log.Detailed.LogInformation(message.ToString());
        }

        public static string GetNoABComponentInstalledMessage(string errormessage)
        {
            // errormessage is used as a composite format string whose {0} receives the application
            // name from app settings. A format string with invalid placeholders makes
            // string.Format throw FormatException.
            return string.Format(CultureInfo.CurrentUICulture, errormessage, Utility.GetValueFromAppSettings(Constants.ConfigKey_ApplicationName));
        }

        public static void CollectInstallationBasicInformation(AzureAppInsightsData installerBasicInformation)
        {
            // Each value is added to Properties under a fixed key name.
            installerBasicInformation.Properties.Add("AB_Previous_Installed_Version", InstallerDataMgr.Instance.ABPreviousInstalledVersion);

            var machineCharacteristics = new MachineData();
            // IsVirtualMachine is compared with true, so any other value is recorded as No.
            installerBasicInformation.Properties.Add("Is_VirtualMachine", machineCharacteristics.IsVirtualMachine == true ? "Yes" : "No");
            installerBasicInformation.Properties.Add("Available_RAM", Utility.GetAvailableRAM());
            // Records the "32" or "64" string returned by GetInstallType.
            installerBasicInformation.Properties.Add("InstType", GetInstallType());
        }

        public static string GetInstallType()
        {
            // The product key is matched against two fixed GUID strings first. Only when neither
            // matches is the Is64BitSetup app setting read. A missing or unparsable setting leaves
            // result false, giving "32"; bool.TryParse accepts both True and true.
            string installType = string.Empty;
            if (InstallerUtilities.ProductKey == "{860D69EA-0E71-4827-8CBB-2D3BBD010DB0}")
            {
                installType = "32";
            }
            else if (InstallerUtilities.ProductKey == "{6582B646-BD3E-43C0-B58F-D9E60D477B8B}")
            {
                installType = "64";
            }
            else
            {
                bool result;
                bool.TryParse(Utility.GetValueFromAppSettings("Is64BitSetup"), out result);
                installType = result ? "64" : "32";
            }

            return installType;
        }

        /// <summary>
        /// A null component returns at once. InstallStatus values not listed, including Default,
        /// leave the stored status unchanged.
        /// </summary>
        public static void UpdateComponentInstallationStatus(IInstallerComponent component, InstallStatus installationStatus = InstallStatus.Default)
        {
            if (component == null)
                return;

            try
            {
                switch (installationStatus)
                {
                    case InstallStatus.CompInstalling:
                    case InstallStatus.RequiresRestart:
                    case InstallStatus.InstallCompleted:
                        // Installing, restart-pending and completed all record the same code,
                        // "IS". Cancel and error states record "IE".
                        UpdateComponentStatus(component, "IS");
                        break;
                    case InstallStatus.InstallCanceled:
                    case InstallStatus.Failed:
                    case InstallStatus.ErrorAndContinue:
                    case InstallStatus.ErrorAndStop:
                        UpdateComponentStatus(component, "IE");
                        break;
                }
            }
            catch (Exception exp)
            {
                // Only the stack trace is logged, not the exception message.
                Log.Detailed.LogErrorWithoutException("AI: Error in updating component installation status ", exp.StackTrace);
            }
        }

        public static void UpdateComponentStatus(IInstallerComponent component, string compStatus)
        {
            if (component == null || String.IsNullOrEmpty(compStatus))
                return;

            try
            {
                // Entries in ComponentsInsightsData are matched by component Id, and the first
                // match wins. An entry that already has the Installation_Status key is overwritten
                // in place. Otherwise a new entry named after component.EnglishName is appended;
                // this happens both when no entry exists and when the found entry lacks the key.
                AzureAppInsightsData aiData = InstallerDataMgr.Instance.ComponentsInsightsData.Where(x => x.Id == component.Id).FirstOrDefault();
                if (aiData != null && aiData.Properties.ContainsKey("Installation_Status"))
                {
                    aiData.Properties["Installation_Status"] = compStatus;
                }
                else
                {
                    aiData = new AzureAppInsightsData();
                    aiData.Id = component.Id;
                    aiData.EventName = component.EnglishName;
                    aiData.Properties.Add("Installation_Status", compStatus);
                    InstallerDataMgr.Instance.ComponentsInsightsData.Add(aiData);
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.LogErrorWithoutException("AI: Error in updating component status ", exp.StackTrace);
            }
        }

        public static void DeleteInstallationResumedStatusXmlFile(string resumedxmlFilePath)
        {
            // A missing file is a no-op. Exceptions from File.Delete are not caught here and reach
            // the caller.
            if (File.Exists(resumedxmlFilePath))
            {
                File.Delete(resumedxmlFilePath);
                Log.Detailed.LogInformation(resumedxmlFilePath + " is deleted.");
            }
        }

        public static bool RegisterToRestartLaunch(WizardWorkflowTypes workflowType)
        {
            bool registerCreatedFlag = false;

            try
            {
                // Builds a command line such as "<exe>" /ep:<extracted scope
                // path>,/l:en,/t:RunOnce. The executable path is quoted, and the three switches
                // follow a single space, separated by commas.
                StringBuilder runOnceRegistryValueDataBuilder = new StringBuilder();
                runOnceRegistryValueDataBuilder.Append("\"");
                // Normal and restart installs relaunch the executable at SetUpTempBackupExePath.
                // Every other workflow relaunches the running application.
                if (workflowType == WizardWorkflowTypes.NormalInstall || workflowType == WizardWorkflowTypes.RestartInstall)
                {
                    runOnceRegistryValueDataBuilder.Append(InstallerDataMgr.Instance.SetUpTempBackupExePath);
                }
                else
                {
                    runOnceRegistryValueDataBuilder.Append(Utility.GetApplicationFullPath());
                }
                runOnceRegistryValueDataBuilder.Append("\"");
                runOnceRegistryValueDataBuilder.Append(" ");
                runOnceRegistryValueDataBuilder.Append("/ep:" + InstallerDataMgr.Instance.PackagesExtractedScopePath);
                runOnceRegistryValueDataBuilder.Append(",");
                runOnceRegistryValueDataBuilder.Append("/l:" + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName);
                runOnceRegistryValueDataBuilder.Append(",");
                runOnceRegistryValueDataBuilder.Append("/t:" + "RunOnce");

                // The entry is written before the workflow type is saved. If saving the workflow
                // type throws, the run-once entry stays written while the method returns false.
                Utility.WriteToHKCURunOnceRegistry(RunOnceRegistryNameValue, runOnceRegistryValueDataBuilder.ToString());

                Log.Detailed.LogInformation("Restart arguments " + runOnceRegistryValueDataBuilder.ToString());
                Log.Detailed.LogInformation("Restart workflowType " + workflowType.ToString());
                // The workflow is stored as its integer enum value.
                Utility.SaveWorkflowTypeInRegistry((int)workflowType);
                registerCreatedFlag = true;
            }
            catch (Exception exp)
            {
                Log.Detailed.LogErrorWithoutException(String.Format("Exception thrown while creating registry in RegisterToRestartLaunch() - {0}", exp));
            }

            return registerCreatedFlag;
        }

        public static XmlTreeModel GetOptionsToUpdateInstall(XmlTreeModel xmlTreeModel, IDictionary<Guid, Version> componentsToPreserve)
        {
            XmlTreeModel newModel = new XmlTreeModel();
            XmlTreeModel filteredNewModel = new XmlTreeModel();

            try
            {
                // The model is reloaded in Add mode. Each option from GetAllOptions then keeps
                // only the component children whose ID and version match an entry of
                // componentsToPreserve.
                newModel.LoadFromXmlData(xmlTreeModel.XmlData, InstallationMode.Add, null);

                bool componentMatched = false;
                IList<IXmlTreeModelNode> allOptionNodes = newModel.GetAllOptions();
                foreach (IXmlTreeModelNode optionNode in allOptionNodes)
                {
                    // Nodes to drop are gathered first and removed after the loop, so the
                    // collection being enumerated is not modified during the foreach.
                    List<CompXmlTreeModelNode> removableCompNodes = new List<CompXmlTreeModelNode>();
                    foreach (IXmlTreeModelNode childNode in optionNode.Children)
                    {
                        if (childNode is CompXmlTreeModelNode)
                        {
                            componentMatched = false;
                            foreach (KeyValuePair<Guid, Version> componentToPreserve in componentsToPreserve)
                            {
                                // Versions compare as System.Version, so "1.2" and "1.2.0" differ
                                // (build -1 versus 0). A malformed childNode.Version makes the
                                // Version constructor throw. The outer catch logs it, leaving this
                                // option and all later options unfiltered.
                                if (childNode.ID == componentToPreserve.Key && new Version(childNode.Version) == componentToPreserve.Value)
                                {
                                    componentMatched = true;
                                    break;
                                }
                            }
                            if (!componentMatched)
                            {
                                removableCompNodes.Add(childNode as CompXmlTreeModelNode);
                            }
                        }
                    }
                    var removableNodes = removableCompNodes.ToArray();
                    foreach (CompXmlTreeModelNode removableNode in removableNodes)
                    {
                        if (removableNode != null)
                            optionNode.Children.Remove(removableNode);
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Detailed.LogError(exp);
            }

            filteredNewModel.LoadFromXmlData(newModel.XmlData, InstallationMode.Add, null);
            // Options left with no children after the filter are pruned. An empty
            // componentsToPreserve strips every component, after which options holding nothing
            // else are pruned as well.
            filteredNewModel = RemoveNodesWithoutChildren(newModel);

            return filteredNewModel;
        }

        internal static IInstallerComponent GetIInstallerComponent(IXmlTreeModelNode xmlTreeNode)
        {
            IInstallerComponent iInstallerComp;

            // Looks up the component description by ID, version and exact-match flag, first in the
            // package description cache and then in the all-distributed list. Returns null when
            // neither finds it.
            iInstallerComp = PackageDescriptionXmlCache.GetComponentDocument(xmlTreeNode.ID, xmlTreeNode.Version,
                xmlTreeNode.IsExactMatch);
            if (iInstallerComp == null)
            {
                iInstallerComp = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(xmlTreeNode.ID,
                    xmlTreeNode.Version, xmlTreeNode.IsExactMatch);
            }

            return iInstallerComp;
        }

        /// <summary>
        /// Tests the connection to the given URL.
        /// </summary>
        /// <returns></returns>
        public static bool CheckHyperLinkStatus(string url)
        {
            try
            {
                // Every failure returns false: an empty URL, a non-HTTP URL (the as cast yields
                // null), a network error, or any status for which GetResponse throws.
                if (string.IsNullOrEmpty(url))
                    throw new ArgumentNullException("url");

                HttpWebRequest request = HttpWebRequest.Create(url) as HttpWebRequest;

                // HEAD fetches headers only. The default HttpWebRequest timeout and redirect
                // following apply, so a redirect that ends at 200 counts as reachable, while any
                // other success code, such as 204, gives false.
                request.Method = "HEAD";
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }

        public static void DeleteOptionsIdsFromInstalledOptionsXmlFile(string[] optionsGuidArray)
        {
            try
            {
                // Null or empty input, a missing file path, or a file with no IDs leaves
                // everything untouched.
                if (optionsGuidArray != null && optionsGuidArray.Any())
                {
                    string installedOptionsXmlFilePath = VersionCheckerInstallerUtilities.GetInstalledOptionsXmlFile();
                    if (!string.IsNullOrEmpty(installedOptionsXmlFilePath) && File.Exists(installedOptionsXmlFilePath))
                    {
                        InstalledOptions installedOptionsInfo = VersionCheckerInstallerUtilities.DeserializeXml<InstalledOptions>(installedOptionsXmlFilePath);

                        if (installedOptionsInfo != null && installedOptionsInfo.InstalledIDs != null && installedOptionsInfo.InstalledIDs.Any())
                        {
                            // IDs are compared as exact, case-sensitive strings. The file is
                            // deleted before it is rewritten, and when no IDs remain it is not
                            // recreated. Example: a file holding A,B,C with input B becomes a file
                            // holding A,C; input A,B,C leaves no file.
                            IEnumerable<string> distinctOptionsId = installedOptionsInfo.InstalledIDs.Where(optionGuid => !optionsGuidArray.Contains(optionGuid));
                            File.Delete(installedOptionsXmlFilePath);
                            if (distinctOptionsId != null && distinctOptionsId.Any())
                            {
                                installedOptionsInfo.InstalledIDs = distinctOptionsId.ToArray();
                                UpdateOptionIdXmlFile(installedOptionsXmlFilePath, installedOptionsInfo);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors, including a failed rewrite after the delete, are logged and swallowed.
                Log.Detailed.LogErrorWithoutException("Error thrown while deleting guid's from InstalledOptions.xml in DeleteOptionsIdsFromInstalledOptionsXmlFile()" + ex);
            }
        }

        public static void CreateOrUpdateOptionsIdsXmlFile(string[] installedOptionsIds)
        {
            try
            {
                string installedOptionsXmlFilePath = VersionCheckerInstallerUtilities.GetInstalledOptionsXmlFile();

                // Nothing happens for null or empty input or an empty file path.
                if (installedOptionsIds != null && installedOptionsIds.Any() && !string.IsNullOrEmpty(installedOptionsXmlFilePath))
                {
                    InstalledOptions installedOptions = new InstalledOptions();

                    if (File.Exists(installedOptionsXmlFilePath))
                    {
                        InstalledOptions installedOptionsInfo = VersionCheckerInstallerUtilities.DeserializeXml<InstalledOptions>(installedOptionsXmlFilePath);

                        if (installedOptionsInfo != null && installedOptionsInfo.InstalledIDs != null && installedOptionsInfo.InstalledIDs.Any())
                        {
                            // New IDs are appended after the existing ones, skipping any already
                            // stored. Example: stored A,B and input B,C give A,B,C. Duplicates
                            // inside the input itself are not removed. When the file holds no
                            // stored IDs, it is replaced by the input as given.
                            IEnumerable<string> distinctOptionsId = installedOptionsIds.Where(optionID => !installedOptionsInfo.InstalledIDs.Contains(optionID));
                            if (distinctOptionsId != null && distinctOptionsId.Count() > 0)
                            {
                                installedOptionsIds = installedOptionsInfo.InstalledIDs.Concat(distinctOptionsId).ToArray(); //Adding new option Ids to the old option Ids
                            }
                            else
                            {
                                installedOptionsIds = installedOptionsInfo.InstalledIDs;
                            }
                        }

                        // The old file is deleted before serialization writes the merged list.
                        Utility.DeleteExistingFile(installedOptionsXmlFilePath);
                    }

                    installedOptions.InstalledIDs = installedOptionsIds;
                    UpdateOptionIdXmlFile(installedOptionsXmlFilePath, installedOptions);
                }
            }
            catch (Exception ex)
            {
                Log.Detailed.LogErrorWithoutException("Error thrown while creating/update options file in CreateOrUpdateOptionsIdXmlFile()" + ex);
            }
        }

        private static void UpdateOptionIdXmlFile(string installedOptionsXmlFilePath, InstalledOptions installedOptions)
        {
            // Output is indented, and new-line characters inside values are written as character
            // entities.
            XmlWriterSettings xmlFileWriterSettings = new XmlWriterSettings();
            xmlFileWriterSettings.NewLineHandling = NewLineHandling.Entitize;
            xmlFileWriterSettings.Indent = true;
            Utility.SerializeToXml(installedOptions, installedOptionsXmlFilePath, xmlFileWriterSettings);
        }

        /// <summary>
        /// Set "IsChecked" state of all children of checked options 
        /// who's uncheckedComponent parents IsChecked = true
        /// </summary>
        public static void SetIsCheckedStateOfAllChildrenOfCheckedOptions(XmlTreeModel xmlTvModel)
        {
            try
            {
                // The null-conditional chains make a null model or null lists fall through to no
                // work. uncheckedComponents is materialized. unCheckedExistingComponents is a lazy
                // filter over it, evaluated again by Any and by the foreach.
                var selectedOptions = xmlTvModel?.GetAllOptions()?.Where(option => option.IsChecked)?.ToList();
                var uncheckedComponents = xmlTvModel?.GetAllOptionsComponents(false)?.Where(component => !component.IsChecked)?.ToList();
                var unCheckedExistingComponents = uncheckedComponents?.Where(uncheckedComp => uncheckedComp.Parent.IsChecked);

                if (selectedOptions != null && selectedOptions.Any() && unCheckedExistingComponents != null && unCheckedExistingComponents.Any())
                {
                    foreach (var uncheckedComponent in unCheckedExistingComponents)
                    {
                        foreach (var selectedOption in selectedOptions)
                        {
                            if (selectedOption.Children != null && selectedOption.Children.Any())
                            {
                                // For each unchecked component under a checked parent, the first
                                // checked option holding a component child with the same ID has
                                // that child set to checked, and the search stops there.
                                var childComponent = selectedOption.Children.FirstOrDefault(childComp => childComp.GetType() == typeof(CompXmlTreeModelNode) && childComp.ID == uncheckedComponent.ID);
                                if (childComponent != null)
                                {
                                    childComponent.IsChecked = true; //Restoring the uncheckedComponent's check state, because the uncheckedComponent id is same as newly added uncheckedComponent id.
                                    Log.Detailed.LogInformation($"Setting IsChecked = true for component {childComponent.Name}");
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so some components may already be rechecked
                // when one is thrown.
                Log.Detailed.LogErrorWithoutException($"Error thrown while setting IsChecked property - {ex}");
            }
        }
    }
}
