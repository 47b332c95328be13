using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.Logging;
using DRAVEVIO.SolbeBex.Installer.Pages.Controller;
using DRAVEVIO.SolbeBex.Installer.Pages.Model;
using DRAVEVIO.SolbeBex.Installer.Pages.View;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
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
    public class PagesTests : MarshalByRefObject, IClassFixture<LocalHttpServer>, IDisposable
    {
        private readonly LocalHttpServer server;
        private readonly string folder = CoreData.NewFolder();
        private readonly string extracted = CoreData.NewFolder();
        private readonly string oldPath = Environment.GetEnvironmentVariable("PATH");
        private readonly string msiLog = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        private readonly string scope = CoreData.NewFolder();
        private readonly string[] programFiles = { "ProgramFiles", "ProgramFiles(x86)" };
        private readonly string[] oldProgramFiles;

        private static readonly string UninstallKey = (Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : "SOFTWARE")
            + @"\Microsoft\Windows\CurrentVersion\Uninstall\{5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}";

        public PagesTests(LocalHttpServer server)
        {
            this.server = server;
            // 027 resolves the description's key file folders once per process: the same %ProgramFiles% as VersionCheckerTests.
            oldProgramFiles = Array.ConvertAll(programFiles, Environment.GetEnvironmentVariable);
            Array.ForEach(programFiles, variable => Environment.SetEnvironmentVariable(variable, Path.Combine(Path.GetTempPath(), "DRAVEVIO.Tests.ProgramFiles")));
            // As Setup prepares Core before it builds the pages: the version description and its components.
            // The setup's package on the download server, and a log for its uninstall (msiexec stand-in's /l).
            string description = CoreData.MakeDescription(folder, "Releases.xml");
            File.WriteAllText(description, File.ReadAllText(description)
                .Replace("<FileSize>4096</FileSize>\n      </Download>", "<FileURL>" + server.Url + "SampleProduct.msi</FileURL>\n        <FileSize>4096</FileSize>\n      </Download>")
                .Replace("B9}</ProductKey>\n        <Arguments>/qn</Arguments>", "B9}</ProductKey>\n        <Arguments>/qn /l " + msiLog + "</Arguments>"));
            InstallerDataMgr.Instance.DABVersionDescriptionFilePath = description;
            InstallerDataMgr.Instance.OptionDescriptionScope = scope;
            InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction = false;
            InstallerDataMgr.Instance.CreateRepository(InstallMode.Update, true);

            // msiexec.exe from stubs/msi; cmd.exe (which runs the registered uninstall string) from stubs/path.
            string stubs = Path.GetFullPath(Path.Combine(CoreData.TestDirectory, "..", "..", "..", "stubs"));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "path") + Path.PathSeparator + Path.Combine(stubs, "msi", "bin", "Debug") + Path.PathSeparator + oldPath);
        }

        public void Dispose()
        {
            for (int i = 0; i < programFiles.Length; i++)
            {
                Environment.SetEnvironmentVariable(programFiles[i], oldProgramFiles[i]);
            }

            Environment.SetEnvironmentVariable("PATH", oldPath);
            CommandLineArgument.Instance.CreateArgs("/r:n");
            InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction = false;

            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
            Directory.Delete(folder, true);
            Directory.Delete(scope, true);
            if (Directory.Exists(extracted))
            {
                Directory.Delete(extracted, true);
            }

            File.Delete(msiLog);
        }

        /// <summary>
        /// The options page as the wizard builds it, on Setup's sample option set (named as the standard edition
        /// that /op:standard selects, its option optional), as in the options page test below; with setupOnly,
        /// the option holds the setup component alone.
        /// </summary>
        private OptionsPageModel OptionsPage(bool setupOnly)
        {
            string samples = Path.Combine(CoreData.TestDirectory, "OptionDescriptions");
            File.WriteAllText(Path.Combine(scope, "Base.OptionSetDesc"), File.ReadAllText(Path.Combine(samples, "Base.OptionSetDesc"))
                .Replace("PreselectedMandatory", "PreselectedOptional").Replace("<Name>Default Installation</Name>", "<Name>Standard Edition</Name>"));
            string option = File.ReadAllText(Path.Combine(samples, "Base.OptionDesc"));
            File.WriteAllText(Path.Combine(scope, "Base.OptionDesc"), setupOnly ? Regex.Replace(option, @"\s*<Component>\s*<ID>\{(3C1A|7F3E)[^<]*</ID>\s*<Version>[^<]*</Version>\s*</Component>", string.Empty) : option);

            InstallerDataMgr.Instance.PackageScopePath = folder;
            InstallerDataMgr.Instance.PackagesExtractedScopePath = extracted;
            OptionSet optionSet = XmlSerialzeHelper.DeserializeFromXml<OptionSet>(Path.Combine(scope, "Base.OptionSetDesc"));
            OptionsPageModel model = new OptionsPageController(new List<OptionSetDocument> { new OptionSetDocument(scope, optionSet) }, WizardWorkflowTypes.OnlineInstallation).Model;
            // As the options page view does: the tree from the selected set, saved back before the modify check.
            model.XmlTvModel.LoadFromXmlData(model.CurrentOptionSetXmlInfo[0].Tag.ToString(), InstallationMode.Maintenance, null);
            model.SaveUIdata = () =>
            {
                model.XmlTvModel.SaveAsXmlRawData(InstallationMode.Install);
                model.Controller.UpdateCurrentOptionSetXmlInfo(model.XmlTvModel.OptionSetXmlInfo);
            };
            return model;
        }

        /// <summary>
        /// Runs the calling test again, with this class's set-up and clean-up, in a domain without an entry assembly
        /// (true), unless it runs there (false). There Application.ProductVersion is the calling assembly's 1.0.0, as
        /// Setup's (see StartTests): the pages' status XML (XmlTreeModel.SaveAsXmlRawData) reads it as a Version,
        /// which the test runner's "2.9.3+…" is not.
        /// </summary>
        private bool RunInSetupDomain([CallerMemberName] string test = null)
        {
            if (System.Reflection.Assembly.GetEntryAssembly() == null)
            {
                return false;
            }

            AppDomain domain = AppDomain.CreateDomain("Setup", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                using (var tests = (PagesTests)domain.CreateInstanceAndUnwrap(GetType().Assembly.FullName, GetType().FullName, false, 0, null, new object[] { server }, null, null))
                {
                    tests.Run(test);
                }
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            return true;
        }

        /// <summary>Runs the named test here; its failure crosses back as text (xunit's exceptions do not serialize).</summary>
        public void Run(string test)
        {
            try
            {
                GetType().GetMethod(test).Invoke(this, null);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                throw new Exception(e.InnerException.ToString());
            }
        }

        /// <summary>The sample setup registered as the msiexec stand-in registers it, on disk for the stand-in's other process.</summary>
        private static void RegisterSetup()
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
            {
                key.SetValue("DisplayVersion", "1.0.0.0");
                key.SetValue("UninstallString", "MsiExec.exe /X{5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}");
                key.SetValue("WindowsInstaller", 1);
                key.Flush();
            }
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
            if (RunInSetupDomain())
            {
                return;
            }

            // The sample option set of Setup, its option made optional so that it can be unchecked; its setup
            // component installed (registered as the msiexec stand-in does), the two others not.
            RegisterSetup();
            OptionsPageModel model = OptionsPage(false);
            IXmlTreeModelNode option = model.XmlTvModel.GetAllOptions().Single();

            // Preselected: only the two components not installed yet are to install.
            Assert.True(option.IsChecked);
            Assert.True(model.CheckIfModificationCaseExists());
            Assert.Equal(new[] { "Sample Package", "Sample Templates" }, model.ComponentsToInstallInModify.OrderBy(name => name));
            Assert.Empty(model.ComponentsToUninstallInModify);

            // The installed option is locked (AlwaysChecked) outside the modify workflow, whose options page cannot be
            // built here; unlocked as the modify workflow leaves it, then unchecked.
            option.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
            option.IsChecked = false;
            Assert.True(model.CheckIfModificationCaseExists());
            Assert.Equal(new[] { "Sample Product" }, model.ComponentsToUninstallInModify);
            Assert.Equal(new[] { "Sample Product" }, model.OptionsToUninstallInModify);
            Assert.Empty(model.ComponentsToInstallInModify);
        }

        /// <summary>
        /// The options tree's check states as its tree view sets them (XmlTreeModel.UpdateXmlTreeNodeCheckState): an
        /// option whose sub-option groups are each partly checked, or one group fully checked and the other not, is
        /// partly checked.
        /// </summary>
        [Fact]
        public void AnOptionWithSomeOfItsSubOptionsCheckedIsPartlyChecked()
        {
            var root = new OptionXmlTreeModelNode();
            var groups = new[] { new OptionXmlTreeModelNode { Parent = root }, new OptionXmlTreeModelNode { Parent = root } };
            foreach (OptionXmlTreeModelNode group in groups)
            {
                root.Children.Add(group);
                group.Children.Add(new OptionXmlTreeModelNode { Parent = group });
                group.Children.Add(new OptionXmlTreeModelNode { Parent = group });
            }

            var tree = new XmlTreeModel();
            tree.UpdateXmlTreeNodeCheckState(groups[0].Children[0], XmlTreeModelNodeCheckStateTypes.Checked, XmlTreeViewFilterTypes.OptionsOnly);
            tree.UpdateXmlTreeNodeCheckState(groups[1].Children[0], XmlTreeModelNodeCheckStateTypes.Checked, XmlTreeViewFilterTypes.OptionsOnly);
            Assert.Equal(XmlTreeModelNodeCheckStateTypes.Indeterminate, groups[1].NodeCheckState);
            Assert.Equal(XmlTreeModelNodeCheckStateTypes.Indeterminate, root.NodeCheckState);

            tree.UpdateXmlTreeNodeCheckState(groups[1].Children[0], XmlTreeModelNodeCheckStateTypes.Unchecked, XmlTreeViewFilterTypes.OptionsOnly);
            tree.UpdateXmlTreeNodeCheckState(groups[0].Children[1], XmlTreeModelNodeCheckStateTypes.Checked, XmlTreeViewFilterTypes.OptionsOnly);
            Assert.Equal(XmlTreeModelNodeCheckStateTypes.CheckedBothParentChild, groups[0].NodeCheckState);
            Assert.Equal(XmlTreeModelNodeCheckStateTypes.Indeterminate, root.NodeCheckState);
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

        [Fact]
        public void APackageThatCannotBeExtractedFailsTheExtraction()
        {
            string package = Path.Combine(folder, "Customer.abpkg");
            File.WriteAllText(package, "not a zip archive");

            Assert.Throws<InvalidDataException>(() => DRAVEVIO.SolbeBex.Installer.Pages.ZipHelper.ExtractCustomExntPackage(package, dstFolderPath: extracted));
        }

        [Fact]
        public void TheUninstallPageRemovesTheComponentsOfADroppedOption()
        {
            if (RunInSetupDomain())
            {
                return;
            }

            RegisterSetup();
            OptionsPageModel options = OptionsPage(true);
            IXmlTreeModelNode option = options.XmlTvModel.GetAllOptions().Single();
            option.NodeCheckState = XmlTreeModelNodeCheckStateTypes.Checked;
            option.IsChecked = false;
            Assert.True(options.CheckIfModificationCaseExists());

            // As the uninstall page view drives it in the modify workflow: the dropped option's components, the
            // view's status callbacks, then the page's worker (and its download of what stays checked: nothing).
            var model = new UninstallationPageModel(WizardWorkflowTypes.UnInstallation) { PreviousModel = options, XmlTvModel = new XmlTreeModel() };
            model.XmlTvModel.LoadFromXmlData(options.ComponentsToUninstallInModifyXmlData, InstallationMode.Maintenance, null);
            model.CompXmlModelNodeList = model.XmlTvModel.GetAllOptionsComponents(true);
            var reported = new List<string>();
            var done = new ManualResetEventSlim();
            model.updateTvTooltip = message => reported.Add(message);
            model.UpdateTvNodeStatus = status => reported.Add(status.ToString());
            model.OnStopProgressReported = (error, cancelled, result) => done.Set();
            Utility.MainThreadUICulture = Thread.CurrentThread.CurrentUICulture;  // as Program sets it

            model.PrepareModelDataInSilentMode();

            // The stand-in removed the product; Core's check after it still finds it in this process's Mono registry
            // (no cross-process refresh, see InstallationTests), so the status reported is not asserted here.
            Assert.True(done.Wait(60000));
            Assert.Contains("Removal completed successfully", File.ReadAllText(msiLog));
            Assert.Equal(2, reported.Count);
        }

        [Fact]
        public void TheDownloadPageFetchesAPackageAndItsIntegrityCheckRefusesIt()
        {
            server.Serve("SampleProduct.msi", CoreData.MakePackage("Setup/SampleProduct.msi"));
            CommandLineArgument.Instance.CreateArgs("/op:standard");
            OptionsPageModel options = OptionsPage(true);
            options.PrepareModelDataInSilentMode();

            // The download page view's callbacks, then its start (interactive: silent mode measures drive C, which Mono lacks).
            var model = new DownloadIntegrityExtractModel(WizardWorkflowTypes.OnlineInstallation) { PreviousModel = options };
            var reported = new List<string>();
            var done = new ManualResetEventSlim();
            model.UpdateTvNodeStatus = status => reported.Add(status.ToString());
            model.UpdateTreeViewNodeStatusByNode = (node, status) => reported.Add(node.Name + " " + status);
            model.updateTvTooltip = message => { };
            model.OnDownloadFileStatus = (received, total) => { };
            model.UpdateProgressBarByStyle = (message, allDownloaded) => { };
            model.RequestCancelDueToIntegrityExtractionAborted = () => { };
            model.OnStopProgressReported = (error, cancelled, result) => done.Set();

            model.PrepareModelDataInSilentMode();

            // Under Mono no package signature verifies (see IntegrityAndExtractionTests): downloaded, then refused and deleted.
            Assert.True(done.Wait(60000));
            Assert.Equal(new[] { "Success", "Sample Product Failed" }, reported);
            Assert.False(model.IsIntegrityCheckSuccess);
            Assert.False(File.Exists(Path.Combine(folder, "SampleProduct.msi")));
        }

        [Fact]
        public void TheInstallationPageInstallsTheExtractedSetup()
        {
            if (RunInSetupDomain())
            {
                return;
            }

            OptionsPageModel options = OptionsPage(true);
            options.Controller.SaveOptionData();
            Directory.CreateDirectory(Path.Combine(extracted, "SampleProduct", "Setup"));
            File.WriteAllText(Path.Combine(extracted, "SampleProduct", "Setup", "SampleProduct.msi"),
                "ProductCode={5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}\nProductName=Sample Product\nProductVersion=1.0.0.0\nManufacturer=Sample Maker\n");
            CommandLineArgument.Instance.CreateArgs("/d:" + folder + ",/i:install,/t:silent");
            // As the installation page view loads it: the option tree of the pages before.
            var model = new InstallationPageModel(WizardWorkflowTypes.OnlineInstallation) { PreviousModel = options, XmlTvModel = new XmlTreeModel() };
            model.XmlTvModel.LoadFromXmlData(options.OutputXmlData);
            model.CompXmlModelNodeList = model.XmlTvModel.GetAllOptionsComponents(false);

            model.PrepareModelDataInSilentMode();

            Assert.Equal(ComponentInstalledStatus.Installed, ((IVersionChecker)ABVersionChecker.Instance).CheckIfComponentInstalled(CoreData.SetupId, "1.0.0.0", InstallerDataMgr.Instance.DABVersionDescriptionFilePath, false).CompInstallStatus);
            Assert.Matches("<Component [^>]*name=\"Sample Product\"[^>]* status=\"Success\"", model.OutputXmlData);
            Assert.Matches("<Product [^>]*version=\"1.0\"", model.OutputXmlData);
            Assert.False(Directory.Exists(extracted));
        }

        [Fact]
        public void TheFinishPageReportsEachStatusWithItsImage()
        {
            string reportFolder = Path.GetFullPath(Path.Combine(Utility.GetAppLogDirectory(), ".."));
            File.Delete(Path.Combine(reportFolder, "RenviLiaStatus.html"));
            // The finish page names its status file from Setup's settings: it runs in a domain that reads Setup.exe.config.
            string setupConfig = Path.GetFullPath(Path.Combine(CoreData.TestDirectory, "..", "..", "..", "DRAVEVIO", "src", "SolbeBex", "Installer", "Setup", "bin", "Debug", "Setup.exe.config"));
            AppDomain domain = AppDomain.CreateDomain("Setup", null, new AppDomainSetup { ApplicationBase = CoreData.TestDirectory, ConfigurationFile = setupConfig });
            try
            {
                domain.DoCallBack(FinishAfterInstallation);
            }
            finally
            {
                AppDomain.Unload(domain);
            }

            string html = File.ReadAllText(Path.Combine(reportFolder, "RenviLiaStatus.html"));
            Assert.Matches("Sample Product</td>\\s*<td>[^<]*</td>\\s*<td>\\s*<img src=\"Images/Success.png\"", html);
            Assert.Matches("Sample Package</td>\\s*<td>[^<]*</td>\\s*<td>\\s*<img src=\"Images/Failed.png\"[^>]*>\\s*Failed</td>\\s*<td>Not found</td>", html);
            Assert.Matches("Sample Templates</td>\\s*<td>[^<]*</td>\\s*<td>\\s*<img src=\"Images/Aborted.png\"", html);
            Assert.Matches("Sample Tool</td>\\s*<td>[^<]*</td>\\s*<td>None</td>", html);
        }

        [Fact]
        public void TheMaintenanceStartPageListsTheInstalledComponents()
        {
            RegisterSetup();
            InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction = true;
            var model = new MaintenanceToolPageModel(WizardWorkflowTypes.UnInstallation);
            model.GetPackageInfo();

            Assert.Equal("Sample Product", model.LstCompInstallData.Single().CompName);
        }

        [Fact]
        public void TheMaintenanceFinishPageKeepsTheUninstallStatus()
        {
            string status = Path.Combine(Utility.GetAppLogDirectory(), "RenviLia_Status.xml");
            File.Delete(status);
            var uninstallation = new UninstallationPageModel(WizardWorkflowTypes.UnInstallation) { OutputXmlData = "<Product><OptionSet><Option name=\"Sample Product\" status=\"Success\" /></OptionSet></Product>" };

            new MaintenanceToolFinishPageModel(WizardWorkflowTypes.UnInstallation) { PreviousModel = uninstallation }.PrepareModelDataInSilentMode();

            Assert.Contains("<Option name=\"Sample Product\" status=\"Success\" />", File.ReadAllText(status));
        }

        [Fact]
        public void TheMaintenanceFinishPageShowsAModifyWithAFailedInstallAsFailed()
        {
            // The page names its status file from Setup's settings: it runs in a domain that reads Setup.exe.config.
            string setupConfig = Path.GetFullPath(Path.Combine(CoreData.TestDirectory, "..", "..", "..", "DRAVEVIO", "src", "SolbeBex", "Installer", "Setup", "bin", "Debug", "Setup.exe.config"));
            AppDomain domain = AppDomain.CreateDomain("Setup", null, new AppDomainSetup { ApplicationBase = CoreData.TestDirectory, ConfigurationFile = setupConfig });
            try
            {
                domain.DoCallBack(FinishAModifyWithAFailedInstall);
                Assert.Equal("Modification failed", domain.GetData("status"));
                Assert.Equal(true, domain.GetData("skippedTreesLoaded"));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        /// <summary>
        /// The maintenance finish page view after a modify run (the uninstall page, then the installation page, whose
        /// status XML alone has a failed component): its status text, then whether both trees load with the
        /// installation page skipped.
        /// </summary>
        private static void FinishAModifyWithAFailedInstall()
        {
            var uninstallation = new UninstallationPageModel(WizardWorkflowTypes.UnInstallation)
            {
                OutputXmlData = "<Product name=\"Sample\" version=\"1.0\"><OptionSet name=\"Standard Edition\"><Option name=\"Sample Product\" status=\"Success\"><Component name=\"Sample Product\" status=\"Success\" /></Option></OptionSet></Product>",
            };
            var installation = new InstallationPageModel(WizardWorkflowTypes.UnInstallation)
            {
                PreviousModel = uninstallation,
                OutputXmlData = "<Product name=\"Sample\" version=\"1.0\"><OptionSet name=\"Standard Edition\"><Option name=\"Sample Package\" status=\"Failed\"><Component name=\"Sample Package\" status=\"Failed\" /></Option></OptionSet></Product>",
            };
            using (var view = new MaintenaceToolFinishPageView(new MaintenanceToolFinishPageModel(WizardWorkflowTypes.UnInstallation) { PreviousModel = installation }))
            {
                view.LoadUIData();
                AppDomain.CurrentDomain.SetData("status", view.Controls.Find("lblStatus", true).Single().Text);
            }

            var skipped = new MaintenanceToolFinishPageModel(WizardWorkflowTypes.UnInstallation) { PreviousModel = installation, IsInstallationPageSkipped = true, WzdPageSkipped = WizardPageType.Processing };
            using (var view = new MaintenaceToolFinishPageView(skipped))
            {
                view.LoadUIData();
                AppDomain.CurrentDomain.SetData("skippedTreesLoaded", skipped.XmlTvModel != null && skipped.XmlTvUninstallModel != null);
            }
        }

        /// <summary>The finish page after the installation page, in silent mode with /r:y, on the installation page's status XML (XmlTreeModel.SaveAsXmlRawData).</summary>
        private static void FinishAfterInstallation()
        {
            var installation = new InstallationPageModel(WizardWorkflowTypes.OnlineInstallation)
            {
                OutputXmlData = "<Product name=\"Sample\" version=\"1.0\"><OptionSet name=\"Standard Edition\"><Option name=\"Sample Product\" status=\"Success\">"
                    + "<Component name=\"Sample Package\" status=\"Failed\" statusMessge=\"Not found\" /><Component name=\"Sample Templates\" status=\"Aborted\" />"
                    + "<Component name=\"Sample Tool\" status=\"None\" /></Option></OptionSet></Product>",
            };
            CommandLineArgument.Instance.CreateArgs("/r:y");
            new FinishPageModel(WizardWorkflowTypes.OnlineInstallation) { PreviousModel = installation }.PrepareModelDataInSilentMode();
        }
    }
}
