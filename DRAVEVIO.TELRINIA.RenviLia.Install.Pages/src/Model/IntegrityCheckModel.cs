/*
 * Checks that a downloaded package file exists and carries a valid signature, returning 0 on
 * success, 1 when the file is not where it is expected, and -1 when verification fails or an
 * exception is caught. The component is resolved from PackageDescriptionXmlCache to get the file
 * name, the file is looked for in the offline or the online download folder depending on
 * InstallerDataMgr.Instance.IsOfflineDownload, and VerifySign checks the signature with a
 * certificate choice that depends on the workflow. The missing-file and failed-verification paths
 * set InstallationStatus to IntegrityCheckFailed, and a package that failed verification is
 * deleted in the finally block.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO;
using System.Globalization;

using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common;
using DRAVEVIO.TELRINIA.RenviLia.Core;
using DRAVEVIO.TELRINIA.RenviLia.Wizard.Common.XmlModel;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB;

namespace DRAVEVIO.TELRINIA.RenviLia.Install.Pages.Model
{
    public class IntegrityCheckModel
    {        
        /// <summary>
        /// Forwards the node's ID, Name, Version and IsExactMatch to the main overload.
        /// </summary>
        public int CheckIntegrityOfComponent(IXmlTreeModelNode compXmlNode, WizardWorkflowTypes workFlowType)
        {
            return this.CheckIntegrityOfComponent(compXmlNode.ID, compXmlNode.Name, compXmlNode.Version,
                compXmlNode.IsExactMatch, workFlowType);
        }
        
        public int CheckIntegrityOfComponent(Guid id, string name, string version, bool isExactMatch, WizardWorkflowTypes workFlowType)
        {
            // Declared outside the try so that the finally block can see it. It is set only when
            // verification fails, so a missing package (return 1) or a success deletes nothing.
            string packageToDelete = null;
            try
            {
                bool isIntegrityVerified = false;
                bool isPackageAvailable = true;

                IInstallerComponent component = PackageDescriptionXmlCache.GetComponentDocument(id, version, isExactMatch);
                if (component == null)
                {
                    component = PackageDescriptionXmlCache.GetCompFromAllDistributedCompList(id, version, isExactMatch);
                }

                string fileName = component != null ? Path.GetFileName(component.DownloadComponentLink) : string.Empty;
                string fileToBeVerified = string.Empty;
                // An empty file name, whether because no component was found or because the link
                // has no file part, is treated as a missing package and yields 1.
                if (string.IsNullOrEmpty(fileName))
                    isPackageAvailable = false;
                else
                {
                    if (InstallerDataMgr.Instance.IsOfflineDownload)
                    {
                        // Offline mode adds a Packages subfolder: offline folder X and file
                        // pkg.zip give X\Packages\pkg.zip, while online mode uses the downloads
                        // folder\pkg.zip directly.
                        fileToBeVerified = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsOfflineFolderPath, "Packages");
                        fileToBeVerified = Path.Combine(fileToBeVerified, fileName);
                    }
                    else
                    {
                        fileToBeVerified = Path.Combine(InstallerDataMgr.Instance.PackagesDownloadsFolderPath, fileName);
                    }

                    if (!File.Exists(fileToBeVerified))
                    {
                        isPackageAvailable = false;
                    }
                }

                if (!isPackageAvailable)
                {
                    Log.Detailed.LogCriticalWithoutException(string.Format(CultureInfo.CurrentUICulture, Install.Pages.Properties.Resources.Error_PkgDownloadCheck, fileName));
                    InstallerDataMgr.Instance.InstallationStatus = InstallStatus.IntegrityCheckFailed;

                    //If package is not present in Packages folder, then return "1"
                    return 1;
                }

                try
                {
                    WriteToLogAsIntegrityTask("Started verifying certificates.");

                    DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySignResult verificationResult = DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySignResult.ErrorOther;
                    bool isDevelopmentCertificate = false;
                    // For TELRINIAUpdate the flag is true when no certificate has been used yet or
                    // when the last one's subject equals one of
                    // InstallerUtilities.DevelCertificateNames; the flag is passed to
                    // VerifySignature as its second argument.
                    if (workFlowType == WizardWorkflowTypes.TELRINIAUpdate)
                    {
                        if (DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySign.LastUsedCertificate == null || InstallerUtilities.DevelCertificateNames.Any(x => VerifySign.LastUsedCertificate.Subject.Equals(x)))
                        {
                            isDevelopmentCertificate = true;
                        }

                        verificationResult = DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySign.VerifySignature(fileToBeVerified, isDevelopmentCertificate);
                    }
                    else
                    {
                        // For other workflows, if the application certificate is Release,
                        // verification runs with true and then retries once with false on failure;
                        // otherwise it runs once with false.
                        if (DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySign.VerifyApplicationCertificate() == VerifySignCertificate.Release)
                        {
                            verificationResult = DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySign.VerifySignature(fileToBeVerified, true); // verify release version

                            // Start with developement version only the release certificate validation failed.
                            if (verificationResult != VerifySignResult.OK)
                            {
                                verificationResult = DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySign.VerifySignature(fileToBeVerified, false); // Verify Development version as a fall back option
                            }
                        }
                        else
                        {
                            verificationResult = DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySign.VerifySignature(fileToBeVerified, false);
                        }
                    }

                    string verificationCertType = isDevelopmentCertificate ? "Development" : "Release";
                    Log.Detailed.LogInformation("Verifying the integrity of AB packages with the {0} Certificate. ", verificationCertType);

                    // Every non-OK result marks the file for deletion and leads to -1; the
                    // branches differ only in the log message.
                    if (verificationResult == DRAVEVIO.TELRINIA.RenviLia.Utilities.VerifySignResult.OK)
                    {
                        isIntegrityVerified = true; // successful verification
                    }
                    else if (VerifySignResult.ErrorNoDigest == verificationResult)
                    {
                        isIntegrityVerified = false;
                        packageToDelete = fileToBeVerified;
                        WriteToLogAsIntegrityTask("Package is not signed.");
                    }
                    else if (VerifySignResult.ErrorDataCorrupt == verificationResult)
                    {
                        isIntegrityVerified = false;
                        packageToDelete = fileToBeVerified;
                        WriteToLogAsIntegrityTask("Package is corrupt.");
                    }
                    else
                    {
                        // all other errors any way treat them as failure
                        isIntegrityVerified = false;
                        packageToDelete = fileToBeVerified;
                        WriteToLogAsIntegrityTask("Package signature could not be verified");
                    }
                }
                catch (Exception exception)
                {
                    // An exception during verification is handled like a failed verification: the
                    // file is marked for deletion and -1 follows.
                    WriteToLogAsIntegrityTask(String.Format("Exception during package integrity check", fileToBeVerified));
                    WriteToLogAsIntegrityTask(exception.Message);
                    WriteToLogAsIntegrityTask(exception.StackTrace);
                    packageToDelete = fileToBeVerified;
                    isIntegrityVerified = false;
                }

                if (!isIntegrityVerified)
                {
                    Log.Detailed.LogErrorWithoutException(string.Format(CultureInfo.CurrentUICulture, Install.Pages.Properties.Resources.Error_PkgIntegrityCheck, fileToBeVerified));
                    InstallerDataMgr.Instance.InstallationStatus = InstallStatus.IntegrityCheckFailed;

                    //If package is corrupt, return "-1"
                    return -1;
                }

                Thread.Sleep(50);
                WriteToLogAsIntegrityTask("Integrity check of " + name + " is success");

                //Integrity check is successful
                return 0;
            }
            catch (Exception exception)
            {
                // Reached for exceptions outside the verification block, such as during the cache
                // lookup or path building. These are logged and fall through to return -1 without
                // changing InstallationStatus.
                Log.Detailed.LogError(exception, "Error while checking the integrity of packages. {0}", exception.Message);
                //Integrity check is unsuccessful
            }
            finally
            {
                // Runs on every exit, including return -1 after the status has been set and return
                // 0 (where nothing is marked), so a failed package is removed before the caller
                // acts on the result.
                if (!string.IsNullOrEmpty(packageToDelete))
                {
                    Log.Detailed.LogInformation("Deleting package {0}", packageToDelete);
                    if (File.Exists(packageToDelete))
                    {
                        Utility.DeleteFileWithRetry(packageToDelete, false);
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// WriteToLogAsIntegrityTask
        /// </summary>
        /// <param name="logMessage">logMessage</param>
        public void WriteToLogAsIntegrityTask(string logMessage)
        {
            Log.Detailed.LogInformation("Integrity Task: {0}", logMessage);
        }
    }
}
