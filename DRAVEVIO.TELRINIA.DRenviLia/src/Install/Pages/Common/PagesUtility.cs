/*
 * Resets the status of every option and its components to None, and estimates the disk space that
 * the selected components need under a given wizard workflow. The estimate walks the nodes once,
 * skipping repeated IDs, and adds download, installation and extraction sizes according to the
 * workflow and each node's image names. It adds a 5% buffer and returns the total. A formatted
 * table of each node's sizes is written to the detailed log.
 */
namespace DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Common
{
    #region Namespace Reference

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using DRAVEVIO.TELRINIA.DRenviLia.Utilities; 
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.Engine;
    using DRAVEVIO.TELRINIA.DRenviLia.Install.Pages.Controls;
    using DRAVEVIO.TELRINIA.DRenviLia.Wizard.Common.XmlModel;

    #endregion

    #region Class:CommonPagesUtility
    public static class PagesUtility
    {
        #region Method:SetAllNodeStatusToNone
        /// <summary>
        /// Options come from GetAllOptions, and the components of each option come from
        /// GetComponents; an option with a null or empty component list only has its own status
        /// reset.
        /// </summary>
        internal static void SetAllNodeStatusToNone(XmlTreeModel xmlTvModel)
        {
            IList<IXmlTreeModelNode> optionList = xmlTvModel.GetAllOptions();
            foreach (IXmlTreeModelNode opt in optionList)
            {
                opt.Status = XmlTreeModelNodeStatusTypes.None;
                IList<IXmlTreeModelNode> compNodeList = xmlTvModel.GetComponents(opt);
                if (compNodeList != null && compNodeList.Any())
                {
                    // ToList is needed here because ForEach is defined on List<T>, not on
                    // IList<T>.
                    compNodeList.ToList().ForEach(compNode => compNode.Status = XmlTreeModelNodeStatusTypes.None);
                }
            }
        }
        #endregion
        
        #region Method:To Calculate disk space
        /// <summary>
        /// Every element must be a CompXmlTreeModelNode, because the foreach casts each one and
        /// throws InvalidCastException on any other implementation; the result is in bytes and
        /// includes the 5% buffer.
        /// </summary>
        public static long GetRequiredDiskSpace(IList<IXmlTreeModelNode> compXmlNodes, WizardWorkflowTypes wzdWorkflowType)
        {            
            long totalDSize = 0;
            long totalISize = 0;
            long totalESize = 0;
            // Holds the IDs already counted. Only nodes that pass the check-state filter are
            // added, so an unselected node does not block a later selected node with the same ID.
            List<Guid> guidsList = new List<Guid>();
            StringBuilder sbDebug = new StringBuilder();
            // The separator is 83 dashes wide, which matches the width of the table.
            string dashLine = new string('-', 75 + 8);
                        
            sbDebug.AppendLine();
            sbDebug.AppendLine();
            sbDebug.AppendLine("Disk space calculation \t Workflow: " + wzdWorkflowType.ToString());           
            sbDebug.AppendLine(dashLine);
            sbDebug.AppendLine(string.Format("| {0,15} | {1,15} | {2,15} | {3,25} | {4}", "Download Size", "Install Size", "Extract Size", "Is Downloaded Already", "Component Name"));
            sbDebug.AppendLine(dashLine);
 
            foreach (CompXmlTreeModelNode compNode in compXmlNodes)
            {
                string sDwnldSize = "- NA -";
                string sInstallSize = "- NA -";
                string sExtractSize = "- NA -";
                string isdownloadedAlready = "No";

                // A repeated ID is skipped without a log row, so a component shared by several
                // options is counted once.
                if (guidsList.Contains(compNode.ID))
                    continue;
                else if (compNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.Mandatory && compNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.UnChecked && compNode.NodeCheckState != XmlTreeModelNodeCheckStateTypes.None)
                {
                    // The ID is recorded before the UpToDate check, so later copies of an
                    // up-to-date component are skipped too, and up-to-date nodes get no row.
                    guidsList.Add(compNode.ID);
                    
                    //if the node is already up to date, not to update/install
                    if (compNode.ImgNamesList.Contains("UpToDate"))
                        continue;
                
                    long lCompInstallLen = 0;
                    switch (wzdWorkflowType)
                    {
                        case WizardWorkflowTypes.Install:
                        case WizardWorkflowTypes.FirstTimeInstall:
                        case WizardWorkflowTypes.ProgramsMaintenance:
                        {
                            // This case will arise in 2 scenarios -
                            //1. If the release does not have Downloaded Node against it and the release has predownload available
                            //2. If the release has Downloaded Node against it, but archive file is deleted from Downloaded folder
                            if (compNode.ImgNamesList.Contains("UpdateRequired") || (compNode.ImgNamesList.Contains("NotInstalled") && !compNode.ImgNamesList.Contains("Downloaded")))
                            {
                                // The download is counted only when an update is needed or the
                                // component is not installed and has no Downloaded image, so an
                                // archive already on disk adds nothing.
                                totalDSize += compNode.DownloadSize;                                
                                sDwnldSize = Utility.FormatByteSize(compNode.DownloadSize);
                            }
                            // A zero or negative installation size falls back to the download
                            // size. For example, InstallationSize 0 and DownloadSize 200 add 200
                            // to both the install total and the extract total.
                            lCompInstallLen = compNode.InstallationSize > 0 ? compNode.InstallationSize : compNode.DownloadSize;
                            totalISize += lCompInstallLen;
                            // The extraction space is always the download size in these workflows,
                            // even when no download is counted.
                            totalESize += compNode.DownloadSize;                            
                            
                            sExtractSize = Utility.FormatByteSize(compNode.DownloadSize);
                            sInstallSize = Utility.FormatByteSize(lCompInstallLen);
                            break;
                        }
                        case WizardWorkflowTypes.Downloads:
                        case WizardWorkflowTypes.DownloadsMaintenance:
                            {
                                // Download workflows add only download size; the install and
                                // extract columns stay "- NA -".
                                if (compNode.ImgNamesList.Contains("Downloaded"))
                                {
                                    isdownloadedAlready = "Already Downloaded";                                    
                                }
                                else
                                 {
                                        totalDSize += compNode.DownloadSize;                                        
                                        sDwnldSize = Utility.FormatByteSize(compNode.DownloadSize);
                                 }
                                break;
                            }
                        case WizardWorkflowTypes.Programs:
                        case WizardWorkflowTypes.InstallMaintenance:
                        {
                            // In these workflows only components with a NotInstalled image add
                            // install and extract space; no download size is counted.
                            if (compNode.ImgNamesList.Contains("NotInstalled"))
                            {
                                lCompInstallLen = compNode.InstallationSize > 0 ? compNode.InstallationSize : compNode.DownloadSize;
                                totalISize += lCompInstallLen;
                                totalESize += compNode.DownloadSize;
                                
                                sExtractSize = Utility.FormatByteSize(compNode.DownloadSize);
                                sInstallSize = Utility.FormatByteSize(lCompInstallLen);
                            }
                            break;
                        }                           
                    }

                    // Workflow types that match no case still log a row with every size shown as
                    // "- NA -".
                    sbDebug.AppendLine(string.Format("| {0,15} | {1,15} | {2,15} | {3,25} | {4}", sDwnldSize, sInstallSize, sExtractSize, isdownloadedAlready, compNode.Name));
                    sbDebug.AppendLine(dashLine);
                } //Node's selected
            } //For each node

            sbDebug.AppendLine();
            long totalDSpace = (totalDSize + totalISize + totalESize);
            sbDebug.AppendLine("\t Total Download Size: " + Utility.FormatByteSize(totalDSize) + "\n\t Total Extraction Size: " 
                + Utility.FormatByteSize(totalESize) + "\n\t Total Installation Size: " 
                + Utility.FormatByteSize(totalISize) + "\n\t Additional 5% Buffer Size: " + Utility.FormatByteSize((totalDSpace / 100) * 5));
            // The buffer divides by 100 before it multiplies, so whole hundreds are kept and the
            // remainder is dropped. For example, 1,050 gives 10 × 5 = 50, so the total is 1,100; a
            // total below 100 gets no buffer.
            totalDSpace = totalDSpace + ((totalDSpace / 100 ) * 5);
            sbDebug.AppendLine();
            sbDebug.AppendLine("\t Total Space required : " + Utility.FormatByteSize(totalDSpace));
            
            sbDebug.AppendLine();
            // The whole table is logged as a single entry after the totals are appended.
            Log.Detailed.LogInformation(sbDebug.ToString());
            return totalDSpace;
        }
        #endregion
    }
    #endregion

}
