using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// Setup behind its signature check: Program.Main refuses the locally signed Setup.exe (its certificate
    /// is not in the accepted thumbprint list), so this test takes the certificate that signed Setup.exe
    /// (stubs/signing/sign.sh) as ExtractCertificate would have stored it, then run Main's next steps on
    /// Setup's own output folder and settings (Setup.exe.config), by reflection on Setup's types.
    /// </summary>
    public class SetupWizardTests
    {
        /// <summary>Setup's output folder, from the test folder tests/bin/Debug.</summary>
        private static readonly string SetupDir = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SetupWizardTests).Assembly.Location),
            "..", "..", "..", "DRAVEVIO", "src", "SolbeBex", "Installer", "Setup", "bin", "Debug"));

        /// <summary>
        /// The start verifies the version description, loads the option descriptions and opens the wizard
        /// frame, at its designed size, on its start page.
        /// </summary>
        [Fact]
        public void StartOpensTheWizardStartPage()
        {
            Assert.True(File.Exists(Path.Combine(SetupDir, "Setup.exe")), "Build Setup and run stubs/signing/sign.sh first.");
            AppDomainSetup domainSetup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(typeof(SetupWizardTests).Assembly.Location),
                ConfigurationFile = Path.Combine(SetupDir, "Setup.exe.config"),
            };
            AppDomain domain = AppDomain.CreateDomain("Setup", null, domainSetup);
            try
            {
                SetupSteps steps = (SetupSteps)domain.CreateInstanceAndUnwrap(typeof(SetupSteps).Assembly.FullName, typeof(SetupSteps).FullName);
                Assert.Equal("option sets:1, start page:StartPageNewView, frame:designed size", steps.Run(SetupDir));
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }

    /// <summary>Main's steps after ExtractCertificate, run inside Setup's application domain.</summary>
    public class SetupSteps : MarshalByRefObject
    {
        private Assembly setup;

        public string Run(string setupDir)
        {
            string setupExe = Path.Combine(setupDir, "Setup.exe");
            setup = Assembly.LoadFrom(setupExe);
            Type program = setup.GetType("DRAVEVIO.SolbeBex.Installer.Setup.Program", true);
            Type utility = Load(setupDir, "DRAVEVIO.SolbeBex.Installer.Utilities", "DRAVEVIO.SolbeBex.Installer.Utilities.Utility");
            Type verifySign = Load(setupDir, "DRAVEVIO.SolbeBex.Installer.Utilities", "DRAVEVIO.SolbeBex.Installer.Utilities.Security.VerifySign");
            Type dataMgr = Load(setupDir, "DRAVEVIO.SolbeBex.Installer.Core", "DRAVEVIO.SolbeBex.Installer.Core.InstallerDataMgr");

            // Main: the product name, then ExtractCertificate, which stores the checked signer of Setup.exe.
            utility.GetField("ApplicationProductName").SetValue(null, utility.GetMethod("GetValueFromAppSettings").Invoke(null, new object[] { "ApplicationName" }));
            verifySign.GetProperty("Certificate").SetValue(null, new X509Certificate2(X509Certificate.CreateFromSignedFile(setupExe)));

            // The scope comes from the arguments (/d option descriptions, /v version description), since
            // Application.StartupPath is the test runner's folder here. The arguments are read lower-cased,
            // so the signed run data is copied to a lower-case folder first.
            string scope = Path.Combine(Path.GetTempPath(), "dravevio-setup-test");
            string optionDescriptions = Path.Combine(scope, "optiondescriptions");
            Directory.CreateDirectory(optionDescriptions);
            foreach (string file in Directory.GetFiles(Path.Combine(setupDir, "OptionDescriptions")))
            {
                File.Copy(file, Path.Combine(optionDescriptions, Path.GetFileName(file)), true);
            }

            string versionFile = Path.Combine(scope, "versioncheck.xml");
            File.Copy(Path.Combine(setupDir, (string)utility.GetMethod("GetValueFromAppSettings").Invoke(null, new object[] { "VersionCheckXMLFile" })), versionFile, true);
            string[] args = { "/d:" + optionDescriptions + ",/v:" + versionFile + ",/l:en" };
            Call(program, "IdentifytheDefaultWorkflowRunning");
            Call(program, "PrepareInstallerScope", new object[] { args });
            Call(program, "CheckIfInstallerRestarted");
            if (!(bool)Call(program, "IsPreparedScopeValid"))
            {
                return "invalid scope";
            }

            Call(program, "VerifyVersionDescriptionFile");
            Call(program, "SetScope");
            object manager = dataMgr.GetProperty("Instance").GetValue(null);
            dataMgr.GetProperty("DriveApplicationBuilderSpecificAction").SetValue(manager,
                bool.Parse((string)utility.GetMethod("GetValueFromAppSettings").Invoke(null, new object[] { "SpecificAction" })));
            if ((bool)Call(program, "CheckForUpdateAvailableAndLaunchNew"))
            {
                return "update";
            }

            Call(program, "PrepareInstallerData");
            Type repository = Load(setupDir, "DRAVEVIO.SolbeBex.Installer.Core", "DRAVEVIO.SolbeBex.Installer.Core.InstallerDB.InstallerRepository");
            object repositoryInstance = repository.GetProperty("Instance").GetValue(null);
            System.Collections.ICollection optionSets = (System.Collections.ICollection)repository.GetMethod("GetAllOptionSets").Invoke(repositoryInstance, null);

            // Main, UI mode: the wizard data (with the workflow the steps above chose), then the wizard frame showing its first page.
            object workflowType = program.GetField("wzWorkflowType", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            object data = Activator.CreateInstance(setup.GetType("DRAVEVIO.SolbeBex.Installer.Setup.FrmWizardBaseData", true),
                false, workflowType);
            using (Form form = (Form)Call(program, "CreateWizard", new[] { data }))
            {
                string page = null, frame = null;
                // FrmWizardBase.resx designs the frame at its MinimumSize: its client size within Windows' borders.
                Size designed = (Size)new ComponentResourceManager(form.GetType()).GetObject("$this.MinimumSize");
                // Closing the wizard on its start page asks whether to cancel the setup: the answer is Yes.
                var answer = new Timer { Interval = 100 };
                answer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(open => open.GetType().Name == "MessageBoxForm").ToList())
                    {
                        box.DialogResult = DialogResult.Yes;
                    }
                };
                form.Shown += (sender, e) =>
                {
                    page = data.GetType().GetProperty("CurrentPageView").GetValue(data).GetType().Name;
                    frame = form.Size == designed ? "designed size" : form.Size + " instead of " + designed;
                    answer.Start();
                    form.Close();
                };
                Application.Run(form);
                answer.Dispose();
                return "option sets:" + optionSets.Count + ", start page:" + page + ", frame:" + frame;
            }
        }

        private Type Load(string setupDir, string assembly, string type)
        {
            return Assembly.LoadFrom(Path.Combine(setupDir, assembly + ".dll")).GetType(type, true);
        }

        private static object Call(Type program, string method, object[] arguments = null)
        {
            try
            {
                return program.GetMethod(method, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw new InvalidOperationException(method + ": " + e.InnerException, e.InnerException);
            }
        }
    }
}
