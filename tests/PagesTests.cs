using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Controller;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;
using Microsoft.Win32;
using File = System.IO.File;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// The wizard's page jobs (025), through the models and controller the wizard (016 FrmWizardBaseData) builds
    /// and joins: each page model gets the workflow type, PreviousModel links it to the page before, and the
    /// wizard reads the footer state the model sets. The pages read Core's singletons (InstallerDataMgr, the
    /// description cache) and the setup's registry key, so they share the "registry" collection.
    /// Pages that host WPF (start page and options page views, the installation page's tree) are not built
    /// here: Mono has no WPF; their jobs are followed through their models.
    /// </summary>
    [Collection("registry")]
    public class PagesTests : IDisposable
    {
        private readonly string folder = CoreData.NewFolder();
        private readonly string scope = CoreData.NewFolder();
        private readonly string[] programFiles = { "ProgramFiles", "ProgramFiles(x86)" };
        private readonly string[] oldProgramFiles;

        private static readonly string UninstallKey = (Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : "SOFTWARE")
            + @"\Microsoft\Windows\CurrentVersion\Uninstall\{5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}";

        static PagesTests()
        {
            // The stylesheets are looked up in _doc beside the running exe, which is the test runner here:
            // the paths point at the copy beside the tests instead.
            foreach (FieldInfo field in typeof(InstallerUtilities).GetFields().Where(field => field.Name.EndsWith("SsPath") || field.Name.EndsWith("StyleSheetPath")))
            {
                field.SetValue(null, ((string)field.GetValue(null)).Replace(InstallerUtilities.DocFolder, Path.Combine(CoreData.TestDirectory, "_doc")));
            }
        }

        public PagesTests()
        {
            // 027 resolves the description's key file folders once per process: the same %ProgramFiles% as VersionCheckerTests.
            oldProgramFiles = Array.ConvertAll(programFiles, Environment.GetEnvironmentVariable);
            Array.ForEach(programFiles, variable => Environment.SetEnvironmentVariable(variable, Path.Combine(Path.GetTempPath(), "DRAVEVIO.Tests.ProgramFiles")));
            // As Setup prepares Core before it builds the pages: the version description and its components.
            InstallerDataMgr.Instance.DABVersionDescriptionFilePath = CoreData.MakeDescription(folder, "Releases.xml");
            InstallerDataMgr.Instance.OptionDescriptionScope = scope;
            InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction = false;
            InstallerDataMgr.Instance.CreateRepository(InstallMode.Update, true);
        }

        public void Dispose()
        {
            for (int i = 0; i < programFiles.Length; i++)
            {
                Environment.SetEnvironmentVariable(programFiles[i], oldProgramFiles[i]);
            }

            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
            Directory.Delete(folder, true);
            Directory.Delete(scope, true);
        }

        [Fact]
        public void TheStartPageShowsTheReleaseAndHandsOnTheChosenWorkflow()
        {
            InstallerDataMgr.Instance.InstallerReleasedVersion = "1.0.0.0";
            var model = new StartPageNewModel(WizardWorkflowTypes.None);
            WizardWorkflowTypes chosen = WizardWorkflowTypes.None;
            model.OnWzdWorkflowSelectionChanged += (sender, e) => chosen = e.WorkFlowType;

            model.LoadViewData();
            model.ChangeWizardWorkflowType(WizardWorkflowTypes.OnlineInstallation);

            Assert.Equal("Release", model.ToolReleaseLabel);
            Assert.True(model.IsAdvancedOptionVisible);
            Assert.Equal(WizardWorkflowTypes.OnlineInstallation, chosen);
        }

        [Fact]
        public void ANewLicenseVersionWithdrawsTheAcceptance()
        {
            Utility.UpdateLicenseAcceptRegKey(true);
            LicensePageModel.LicenseVersion = "7.0";
            Utility.UpdateLicenseAcceptRegKey(true);
            Assert.Equal("1", DRAVEVIO.SolbeBex.Installer.Pages.RegistryUtility.Instance.GetValue("IsLicenseAccepted"));

            LicensePageModel.LicenseVersion = "7.1";

            Assert.Equal("0", DRAVEVIO.SolbeBex.Installer.Pages.RegistryUtility.Instance.GetValue("IsLicenseAccepted"));
            Assert.Equal("7.1", DRAVEVIO.SolbeBex.Installer.Pages.RegistryUtility.Instance.GetValue("version"));
        }

        [Fact]
        public void TheFinishPageZipsTheLogsForTheReport()
        {
            string log = Path.Combine(Utility.GetAppLogDirectory(), "PagesTests.log");
            File.WriteAllText(log, "log of the run");
            string zip = Path.Combine(folder, "Report", "Logs.zip");
            try
            {
                new FinishPageModel(WizardWorkflowTypes.OnlineInstallation).SaveErrorReport(zip, true);
            }
            finally
            {
                File.Delete(log);
            }

            using (ZipArchive archive = ZipFile.OpenRead(zip))
            {
                Assert.Contains(archive.Entries, entry => entry.Name == "PagesTests.log");
            }
        }

        [Fact]
        public void AForcedRestartLeavesNoWayToFinishWithoutIt()
        {
            var model = new FinishPageModel(WizardWorkflowTypes.OnlineInstallation) { PageType = WizardPageType.Finish };
            model.SetPageFooterBehavior();
            Assert.True(model.IsEnableCancelBtn);

            model.IsSetupReqForceRestart = true;
            model.SetPageFooterBehavior();
            Assert.False(model.IsEnableCancelBtn);
        }

        [Fact]
        public void TheCrashDialogCollectsTheLogsForTheReport()
        {
            string log = Path.Combine(LogFileManager.GetLogDirectory(), "PagesTestsCrash.log");
            File.WriteAllText(log, "log of the crash");
            try
            {
                using (var dialog = new CrashDialog())
                {
                    Assert.Contains("- PagesTestsCrash.log", dialog.Controls.Find("_txtZipFileContent", true).Single().Text);
                }
            }
            finally
            {
                File.Delete(log);
            }
        }

        [Fact]
        public void UncheckingAnInstalledOptionListsItsInstalledComponentsForUninstall()
        {
            // The sample option set of Setup, its option made optional so that it can be unchecked; its setup
            // component installed (registered as the msiexec stand-in does), the two others not.
            string samples = Path.Combine(CoreData.TestDirectory, "OptionDescriptions");
            File.WriteAllText(Path.Combine(scope, "Base.OptionSetDesc"), File.ReadAllText(Path.Combine(samples, "Base.OptionSetDesc")).Replace("PreselectedMandatory", "PreselectedOptional"));
            File.Copy(Path.Combine(samples, "Base.OptionDesc"), Path.Combine(scope, "Base.OptionDesc"));
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
            {
                key.SetValue("DisplayVersion", "1.0.0.0");
            }

            InstallerDataMgr.Instance.PackageScopePath = folder;
            InstallerDataMgr.Instance.PackagesExtractedScopePath = folder;
            OptionSet optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(Path.Combine(scope, "Base.OptionSetDesc"));
            OptionsPageModel model = new OptionsPageController(new List<OptionSetDocument> { new OptionSetDocument(scope, optionSet) }, WizardWorkflowTypes.OnlineInstallation).Model;
            // As the options page view does: the tree from the selected set, saved back before the modify check.
            model.XmlTvModel.LoadFromXmlData(model.CurrentOptionSetXmlInfo[0].Tag.ToString(), InstallationMode.Maintenance, null);
            model.SaveUIdata = () =>
            {
                model.XmlTvModel.SaveAsXmlRawData(InstallationMode.Install);
                model.Controller.UpdateCurrentOptionSetXmlInfo(model.XmlTvModel.OptionSetXmlInfo);
            };
            IXmlTreeModelNode option = model.XmlTvModel.GetAllOptions().Single();

            // Preselected: only the two components not installed yet are to install.
            Assert.True(option.IsChecked);
            Assert.True(model.CheckIfModificantionCaseExists());
            Assert.Equal(new[] { "Sample Package", "Sample Templates" }, model.ComponentsToInstallInModify.OrderBy(name => name));
            Assert.Empty(model.ComponentsToUninstallInModify);

            // The installed option is locked (AlwaysChecked) outside the modify workflow, whose options page cannot be
            // built here (see report); unlocked as the modify workflow leaves it, then unchecked.
            option.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
            option.IsChecked = false;
            Assert.True(model.CheckIfModificantionCaseExists());
            Assert.Equal(new[] { "Sample Product" }, model.ComponentsToUninstallInModify);
            Assert.Equal(new[] { "Sample Product" }, model.OptionsToUninstallInModify);
            Assert.Empty(model.ComponentsToInstallInModify);
        }

        [Fact]
        public void TheCopyOfflineDataFormExtractsAPackageForTheInstallation()
        {
            string package = Path.Combine(folder, "Customer.cabpkg");
            File.WriteAllBytes(package, CoreData.MakePackage("Setup/Customer.msi"));

            using (var form = new CopyOfflineDataForm())
            {
                form.ExtractPackage(package, new CancellationTokenSource());
            }

            string extracted = InstallerDataMgr.Instance.PackagesExtractedScopePath;
            try
            {
                Assert.Equal("content of Setup/Customer.msi", File.ReadAllText(Path.Combine(extracted, "Customer", "Setup", "Customer.msi")));
            }
            finally
            {
                Directory.Delete(extracted, true);
            }
        }
    }
}
