/*
 * Helpers for the installer pages that work over the XmlTreeModel. One clears the Status of each
 * option and its components. The other estimates the disk space needed for a wizard workflow. The
 * estimate walks the given component nodes once, skipping repeated IDs and nodes flagged UpToDate,
 * and sums download, extraction and installation sizes based on the workflow and each node's
 * image-name flags. It writes a per-component table and the totals to the detailed log, then
 * returns the sum plus a five percent buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.ProductResources;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using DRAVEVIO.SolbeBex.Installer.Wizard;
using System.Text;

namespace DRAVEVIO.SolbeBex.Installer.Pages.Common
{
    public static class PagesUtility
    {
        /// <summary>
        /// Sets Status to None on each node from GetAllOptions and on each component the model
        /// reports for that node; a null or empty component list is skipped.
        /// </summary>
        internal static void SetAllNodeStatusToNone(XmlTreeModel xmlTvModel)
        {
            var lstNodes = xmlTvModel.GetAllOptions();

            foreach (var node in lstNodes)
            {
                node.Status = XmlTreeModelNodeStatusTypes.None;
                var lstComponents = xmlTvModel.GetComponents(node);
                if (lstComponents != null && lstComponents.Any())
                    lstComponents.ToList().ForEach(obj=>obj.Status =XmlTreeModelNodeStatusTypes.None);
            }
        }


        /// <summary>
        /// Returns the bytes needed, including the buffer, and logs the breakdown; an empty list
        /// gives zero totals and returns zero.
        /// </summary>
        public static long GetRequiredDiskSpace(IList<IXmlTreeModelNode> compXmlNodes, WizardWorkflowTypes wzdWorkflowType)
        {
            long lDwnldSize = 0;
            long lInstallSize = 0;
            long lExtractSize = 0;
            // IDs already counted, so a node whose ID appears again in the list adds no size and
            // no row.
            List<Guid> processedCode = new List<Guid>();
            StringBuilder sbRequiredSizeInfo = new StringBuilder();
            // An 83-dash rule that separates the table rows in the log.
            string sHeader = new string('-',83);
            sbRequiredSizeInfo.AppendLine(); sbRequiredSizeInfo.AppendLine();
            sbRequiredSizeInfo.AppendLine("Disk space calculation \t Workflow: "+wzdWorkflowType.ToString());
            sbRequiredSizeInfo.AppendLine(sHeader);
            sbRequiredSizeInfo.AppendLine(string.Format("| {0,15} | {1,15} | {2,15} | {3,25} | {4}",
                "Download Size","Install Size","Extract Size","Is Downloaded Already","Component Name"));
            sbRequiredSizeInfo.AppendLine(sHeader);

            // The foreach casts each element to CompXmlTreeModelNode, so any other
            // IXmlTreeModelNode type in the list throws InvalidCastException.
            foreach (CompXmlTreeModelNode compNode in compXmlNodes)
            {
                string sDwnldSize = "- NA -"; ;
                string sExtractSize = "- NA -";
                string sInstallSize = "- NA -";
                string sIsDwnloaded = "No";

                if (processedCode.Contains(compNode.ID))
                    continue;

                if (compNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.None || compNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.None
                    || compNode.NodeCheckState == XmlTreeModelNodeCheckStateTypes.None
                    )
                    continue;

                // The ID is recorded before the UpToDate check, so later duplicates of an
                // up-to-date node are skipped as well.
                processedCode.Add(compNode.ID);
               
                // Up-to-date components add no space and get no table row.
                if (compNode.ImgNamesList.Contains("UpToDate"))
                    continue;
                
                long lCompInstallLen = 0;
                // Any workflow value not matched below leaves every size at zero and the row
                // showing NA.
                switch (wzdWorkflowType)
                {
                    case WizardWorkflowTypes.OnlineInstallation:
                        // A download is counted when an update is pending, or when the component
                        // is not installed and not yet downloaded; a downloaded but uninstalled
                        // component adds only its install and extract sizes.
                        if (compNode.ImgNamesList.Contains("UpdateRequired") ||
                            (compNode.ImgNamesList.Contains("NotInstalled") &&
                             !compNode.ImgNamesList.Contains("Downloaded")))
                        {
                            lDwnldSize +=
                                compNode.DownloadSize;
                            sDwnldSize = Utility.FormatByteSize(compNode.DownloadSize);
                        }

                        // Falls back to DownloadSize when no installation size is set; for
                        // example, InstallationSize 0 with DownloadSize 40 MB counts as 40 MB.
                        lCompInstallLen = compNode.InstallationSize > 0
                                              ? compNode.InstallationSize
                                              : compNode.DownloadSize;
                        lInstallSize += lCompInstallLen;
                        
                        // Extraction is counted at the full download size for each component that
                        // reaches this workflow.
                        lExtractSize += compNode.DownloadSize;
                        sInstallSize = Utility.FormatByteSize(lCompInstallLen);
                        sExtractSize = Utility.FormatByteSize(compNode.DownloadSize);
                        break;

                    case WizardWorkflowTypes.DownloadOffline:
                        // Offline download counts only download size; components already on disk
                        // are marked in the row and add nothing.
                        if (compNode.ImgNamesList.Contains("Downloaded"))
                        {
                            sIsDwnloaded = "Already Downloaded";
                        }
                        else
                        {
                            lDwnldSize += compNode.DownloadSize;
                            sDwnldSize = Utility.FormatByteSize(compNode.DownloadSize);
                        }
                        break;

                    case WizardWorkflowTypes.UnInstallation:
                        // Only nodes flagged NotInstalled add install and extraction sizes here,
                        // using the same fallback; no download size is counted.
                        if (compNode.ImgNamesList.Contains("NotInstalled"))
                        {
                            lCompInstallLen = compNode.InstallationSize > 0
                                                  ? compNode.InstallationSize
                                                  : compNode.DownloadSize;

                            lInstallSize += lCompInstallLen;
                            lExtractSize += compNode.DownloadSize;
                            sInstallSize = Utility.FormatByteSize(lCompInstallLen);
                            sExtractSize = Utility.FormatByteSize(compNode.DownloadSize);
                        }
                        break;
                }

                sbRequiredSizeInfo.AppendLine(string.Format("| {0,15} | {1,15} | {2,15} | {3,25} | {4}",
                sDwnldSize, sInstallSize, sExtractSize, sIsDwnloaded, compNode.Name));
                sbRequiredSizeInfo.AppendLine(sHeader);
            }
            sbRequiredSizeInfo.AppendLine();

            // Sum of the three totals before the buffer is added.
            long lTotalRequired = lDwnldSize + lInstallSize + lExtractSize;
            sbRequiredSizeInfo.AppendLine("\t Total Download Size: "+ Utility.FormatByteSize(lDwnldSize) +
                "\n\t Total Extraction Size: " + Utility.FormatByteSize(lExtractSize) +
                "\n\t Total Installation Size: "+Utility.FormatByteSize(lInstallSize) +
                "\n\t Additional 5% Buffer Size: "+Utility.FormatByteSize(lTotalRequired/100 *5));
            // Integer division rounds the buffer down to a multiple of 5 bytes: a total of 1,099
            // gives 10*5 = 50, for 1,149.
            lTotalRequired = lTotalRequired + (lTotalRequired / 100 * 5);
            sbRequiredSizeInfo.AppendLine();
            sbRequiredSizeInfo.AppendLine("\t Total Space required : "+Utility.FormatByteSize(lTotalRequired));
            sbRequiredSizeInfo.AppendLine();
            // The whole table goes into a single log entry.
            Log.Detailed.LogInformation(sbRequiredSizeInfo.ToString());
            return lTotalRequired;
        }
    }
}
