/*
 * Writes one information entry to the detailed log when a component is installed, uninstalled or
 * found already installed. Each method formats the component's type, name, id and version. When
 * the component is a SetupComponentDocument whose install check names a tool, the method adds that
 * tool's details. Install and uninstall entries start with two blank lines and put the tool on its
 * own line.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.AutomationBuilder.VersionChecker.InstallerDB;
using DRAVEVIO.TELRINIA.Common.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities;
using DRAVEVIO.TELRINIA.Installer.ProductResources;
using System;
using System.Text;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
    internal static class ComponentDocumentUtility
    {
        /// <summary>
        /// component must be non-null; the dependency clause is added only when dependentCompName
        /// is neither null nor empty, so a whitespace-only name still appears.
        /// </summary>
        public static void LogInstall(IInstallerComponent component, string dependentCompName = null)
        {
            StringBuilder logMessage = new StringBuilder();
            logMessage.AppendLine();
            logMessage.AppendLine();
            logMessage.Append(string.Format("Installing {0} '{1}', Id: {2}, Version: {3}", component.Type, component.Name, component.Id, component.Version));
            if (dependentCompName != null && dependentCompName != string.Empty)
            {
                logMessage.Append(", Dependency of '" + dependentCompName + "'");
            }
            if (component is SetupComponentDocument)
            {
                SetupComponentDocument compDocument = component as SetupComponentDocument;
                // ComponentXml and Setup_InstallCheck are read without null checks, so a setup
                // document lacking either throws here instead of logging.
                if (compDocument.ComponentXml.Setup_InstallCheck.Tool != null)
                {
                    logMessage.Append(Environment.NewLine);
                    // For example, a tool named T with key K and version 1.0 yields the second
                    // line "...Installing tool 'T', ProductKey: 'K', Version: '1.0'".
                    logMessage.Append("...Installing tool '" + compDocument.ComponentXml.Setup_InstallCheck.Tool.Name + "', ProductKey: '" + compDocument.ComponentXml.Setup_InstallCheck.Tool.ProductKey + "', Version: '" + compDocument.ComponentXml.Setup_InstallCheck.Tool.Version + "'");
                }
            }
            Log.Detailed.LogInformation(logMessage.ToString());
        }

        public static void LogUninstall(IInstallerComponent component, string dependentCompName = null)
        {
            StringBuilder logMessage = new StringBuilder();
            logMessage.AppendLine();
            logMessage.AppendLine();
            logMessage.Append(string.Format("Uninstalling {0} '{1}', Id: {2}, Version: {3}", component.Type, component.Name, component.Id, component.Version));
            if (component is SetupComponentDocument)
            {
                SetupComponentDocument compDocument = component as SetupComponentDocument;
                if (compDocument.ComponentXml.Setup_InstallCheck.Tool != null)
                {
                    logMessage.Append(Environment.NewLine);
                    logMessage.Append("...Uninstalling tool '" + compDocument.ComponentXml.Setup_InstallCheck.Tool.Name + "', ProductKey: '" + compDocument.ComponentXml.Setup_InstallCheck.Tool.ProductKey + "', Version: '" + compDocument.ComponentXml.Setup_InstallCheck.Tool.Version + "'");
                }
            }
            Log.Detailed.LogInformation(logMessage.ToString());
        }

        /// <summary>
        /// Unlike the other two methods, this entry has no leading blank lines and stays on one
        /// line: the tool adds only its product key, and the dependency clause comes after it, e.g.
        /// "Already installed Type 'Name', Id: I, Version: V, ProductKey: 'K', Dependency of 'D'".
        /// </summary>
        public static void LogAlreadyInstalled(IInstallerComponent component, string dependentCompName = null)
        {
            StringBuilder logMessage = new StringBuilder();
            logMessage.Append(string.Format("Already installed {0} '{1}', Id: {2}, Version: {3}", component.Type, component.Name, component.Id, component.Version));
            if (component is SetupComponentDocument)
            {
                SetupComponentDocument compDocument = component as SetupComponentDocument;
                if (compDocument.ComponentXml.Setup_InstallCheck.Tool != null)
                {
                    logMessage.Append(", ProductKey: '" + compDocument.ComponentXml.Setup_InstallCheck.Tool.ProductKey + "'");
                }
            }
            if (dependentCompName != null && dependentCompName != string.Empty)
            {
                logMessage.Append(", Dependency of '" + dependentCompName + "'");
            }
            Log.Detailed.LogInformation(logMessage.ToString());
        }
    }
}
