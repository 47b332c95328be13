using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DRAVEVIO.SolbeBex.Installer.Core.Helper;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// Program.Main's start steps around the update check, the release notes and the offline workflows, run in an
    /// application domain reading Setup.exe.config (as SetupWizardTests). That domain has no entry assembly, so
    /// Application.ProductVersion is the calling Utilities assembly's: 1.0.0, as Setup's (Directory.Build.props).
    /// Application.StartupPath is the test folder here: the offline data is written there, so these tests share
    /// SetupWizardTests' collection (xunit's default name for it) and do not run beside its start.
    /// </summary>
    [Collection("Test collection for DRAVEVIO.Tests.SetupWizardTests")]
    public class StartTests : IClassFixture<LocalHttpServer>
    {
        internal static readonly string SetupDir = Path.GetFullPath(Path.Combine(CoreData.TestDirectory,
            "..", "..", "..", "DRAVEVIO", "src", "SolbeBex", "Installer", "Setup", "bin", "Debug"));

        private readonly LocalHttpServer server;

        public StartTests(LocalHttpServer server)
        {
            this.server = server;
        }

        /// <summary>The server's release info: the entry for the running version 1.0, its latest release and release notes.</summary>
        private string ServeReleases(string latestRelease)
        {
            // The version description (the sample) names the server's release info file, in the same namespace.
            XElement description = XElement.Load(Path.Combine(CoreData.TestDirectory, "SampleData", "VersionCheck.xml"));
            XNamespace ns = description.Name.Namespace;
            var releases = new XElement(ns + "Releases", new XElement(ns + "AutomationBuilder_Version",
                new XElement(ns + "Version", "1.0.0.0"),
                new XElement(ns + "LatestReleaseVersion", latestRelease),
                new XElement(ns + "Link", server.Url + "NewerSetup.exe"),
                new XElement(ns + "AB_ReleaseNotes_Version", "1.0.0.1"),
                new XElement(ns + "AB_ReleaseNotes_URL", server.Url + "StartReleaseNotes.abpkg")));
            server.Serve("StartReleases.xml", System.Text.Encoding.UTF8.GetBytes(releases.ToString()));

            description.Element(ns + "ReleaseInfoFile").Value = server.Url + "StartReleases.xml";
            string file = Path.Combine(server.Folder, "VersionCheck.xml");
            description.Save(file);
            return file;
        }

        private static string Run(Func<StartSteps, string> step)
        {
            AppDomain domain = AppDomain.CreateDomain("Setup", null, new AppDomainSetup
            {
                ApplicationBase = CoreData.TestDirectory,
                ConfigurationFile = Path.Combine(SetupDir, "Setup.exe.config"),
            });
            try
            {
                return step((StartSteps)domain.CreateInstanceAndUnwrap(typeof(StartSteps).Assembly.FullName, typeof(StartSteps).FullName));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        [Fact]
        public void ANewerInstallerIsDownloadedAndLaunchedAndTheSameVersionIsNotOffered()
        {
            // The newer installer: any managed exe that ends at once (the msiexec stand-in refuses the relaunch
            // arguments). Mono starts a downloaded .exe through mono, though the download has no execute bit.
            byte[] installer = File.ReadAllBytes(Path.Combine(CoreData.TestDirectory, "msiexec.exe"));
            server.Serve("NewerSetup.exe", installer);
            string downloaded = Path.Combine(Path.GetTempPath(), "RenviLia_Updtd", "NewerSetup.exe");
            File.Delete(downloaded);

            string versionFile = ServeReleases("1.0.0.0");
            Assert.Equal("False, dialogs: ", Run(steps => steps.CheckForUpdate(versionFile)));
            Assert.False(File.Exists(downloaded));

            versionFile = ServeReleases("2.0.0.0");
            // One question (Yes/No), answered Yes; no download or launch error (OK) after it.
            Assert.Equal("True, dialogs: Yes|No", Run(steps => steps.CheckForUpdate(versionFile)));
            Assert.Equal(installer, File.ReadAllBytes(downloaded));
        }

        [Fact]
        public void ANewerInstallerTheUserDeclinesLetsThisSetupGoOn()
        {
            string versionFile = ServeReleases("2.0.0.0");
            Assert.Equal("False, dialogs: Yes|No", Run(steps => steps.CheckForUpdate(versionFile, DialogResult.No)));
        }

        [Fact]
        public void TheServersReleaseNotesAreCopiedIntoTheOptionDescriptionScope()
        {
            server.Serve("StartReleaseNotes.abpkg", CoreData.MakePackage("OptionDescriptions/ReleaseNotes.html"));
            string versionFile = ServeReleases("1.0.0.0");
            string scope = CoreData.NewFolder();
            try
            {
                Run(steps => steps.CopyReleaseNotes(versionFile, scope));
                Assert.Equal("content of OptionDescriptions/ReleaseNotes.html", File.ReadAllText(Path.Combine(scope, "ReleaseNotes.html")));
            }
            finally
            {
                Directory.Delete(scope, true);
            }
        }

        [Fact]
        public void TheOfflineDataBesideSetupDecidesTheAdditionalToolsWorkflow()
        {
            string offlineData = Path.Combine(CoreData.TestDirectory, "OfflineInstallationData.xml");
            try
            {
                Assert.Equal("None", Run(steps => steps.IdentifyWorkflow()));
                File.WriteAllText(offlineData, "<Product><OptionSet IsInstallOfflineAdditionalTools=\"True\" /></Product>");
                Assert.Equal("OfflineInstallationForAdditionalTools", Run(steps => steps.IdentifyWorkflow()));
                File.WriteAllText(offlineData, "<Product><OptionSet IsInstallOfflineAdditionalTools=\"False\" /></Product>");
                Assert.Equal("OfflineInstallation", Run(steps => steps.IdentifyWorkflow()));
            }
            finally
            {
                File.Delete(offlineData);
            }
        }
    }

    /// <summary>The steps of Program.Main, inside Setup's application domain.</summary>
    public class StartSteps : MarshalByRefObject
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Static;
        private readonly Type program = Assembly.LoadFrom(Path.Combine(StartTests.SetupDir, "Setup.exe")).GetType("DRAVEVIO.SolbeBex.Installer.Setup.Program", true);

        /// <summary>CheckForUpdateAvailableAndLaunchNew on the given version description; its message boxes get the given answer.</summary>
        public string CheckForUpdate(string versionFile, DialogResult answer = DialogResult.Yes)
        {
            program.GetField("abVersionDescriptionFilePath", Private).SetValue(null, versionFile);
            var dialogs = new List<string>();
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToList())
                    {
                        dialogs.Add(string.Join("|", box.Controls.OfType<Button>().Select(button => button.Text)));
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                bool offered = (bool)program.GetMethod("CheckForUpdateAvailableAndLaunchNew", Private).Invoke(null, null);
                return offered + ", dialogs: " + string.Join(";", dialogs);
            }
        }

        /// <summary>Main's release notes step.</summary>
        public string CopyReleaseNotes(string versionFile, string optionDescriptionScope)
        {
            new ReleaseNotesCopyHelper().CopyReleaseNotes(Utility.GetReleaseXMLDownloadLink(versionFile), optionDescriptionScope);
            return null;
        }

        /// <summary>IdentifytheDefaultWorkflowRunning, on the offline data beside the running exe; the workflow it sets.</summary>
        public string IdentifyWorkflow()
        {
            program.GetMethod("IdentifytheDefaultWorkflowRunning", Private).Invoke(null, null);
            return program.GetField("wzWorkflowType", Private).GetValue(null).ToString();
        }
    }
}
