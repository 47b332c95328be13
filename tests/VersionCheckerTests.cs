/*
 * Exercises the version checker by faking each kind of installation and asking what it reports.
 * The checker reads the sample description against a temporary Program Files folder, where a key
 * file can be written. A setup component is faked by an uninstall registry key and a package by an
 * installed-packages XML file. The constructor redirects the Program Files variables before any
 * test runs. Dispose restores them and removes the registry key, the packages file and the folder,
 * so each test starts with nothing installed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using Microsoft.Win32;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// The version checker (027) against the sample description (SampleData/VersionCheck.xml), through
    /// the IVersionChecker singleton the installer uses. The file-list component is "installed" by
    /// writing its key file under %ProgramFiles% (a temporary folder here), the setup component by its
    /// uninstall key in Mono's registry (the checker's fallback when Windows Installer does not know
    /// the product). The singleton reads the description once per process, so every test uses it.
    /// </summary>
    [Collection("registry")]
    public class VersionCheckerTests : IDisposable
    {
        private const string FileListId = "{3C1A0F7E-2B6D-4E0B-9A4F-1D2C3B4A5F60}";
        private const string SetupId = "{0A1B2C3D-4E5F-4061-8273-94A5B6C7D8E9}";
        private const string PackageId = "{7F3E2D1C-0B9A-4877-8665-544332211000}";

        private static readonly string ProgramFiles = Path.Combine(Path.GetTempPath(), "DRAVEVIO.Tests.ProgramFiles");
        private static readonly string KeyFile = Path.Combine(ProgramFiles, "SampleProduct", "Templates", "Template.txt");
        private static readonly string UninstallKey = (Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : "SOFTWARE")
            + @"\Microsoft\Windows\CurrentVersion\Uninstall\{5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}";
        /// <summary>
        /// The sample is read from beside the test assembly, so it must be copied to the output
        /// folder.
        /// </summary>
        private static readonly string Description = Path.Combine(Path.GetDirectoryName(typeof(VersionCheckerTests).Assembly.Location), "SampleData", "VersionCheck.xml");
        /// <summary>
        /// The folder name comes from the utility applied to "{0}", and the file lies under the
        /// machine-wide application data folder.
        /// </summary>
        private static readonly string InstalledPackages = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "DriveApplicationBuilderInstaller",
            SolbeBex.Installer.VersionChecker.Utilities.Utility.GetFilePathWithMajorVersion("{0}"), "InstalledPackages.xml");

        /// <summary>
        /// The same singleton instance is used by every test object, so a state the checker keeps
        /// carries from one test to the next.
        /// </summary>
        private readonly IVersionChecker checker = ABVersionChecker.Instance;
        /// <summary>
        /// Both variables point to the temporary folder, so the key file is found whichever one the
        /// checker resolves.
        /// </summary>
        private readonly string[] programFilesVariables = { "ProgramFiles", "ProgramFiles(x86)" };
        private readonly string[] oldProgramFiles;

        public VersionCheckerTests()
        {
            // The key file folders are resolved when the description is first read (the x86 one on a 64-bit system).
            oldProgramFiles = Array.ConvertAll(programFilesVariables, Environment.GetEnvironmentVariable);
            // This must happen before the singleton first reads the description, or the key file
            // folders resolve to the real Program Files.
            Array.ForEach(programFilesVariables, variable => Environment.SetEnvironmentVariable(variable, ProgramFiles));
        }

        public void Dispose()
        {
            for (int i = 0; i < programFilesVariables.Length; i++)
            {
                Environment.SetEnvironmentVariable(programFilesVariables[i], oldProgramFiles[i]);
            }

            // Passing false makes the delete succeed when a test never wrote the key.
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey, false);
            if (File.Exists(InstalledPackages))
            {
                File.Delete(InstalledPackages);
            }

            if (Directory.Exists(ProgramFiles))
            {
                Directory.Delete(ProgramFiles, true);
            }
        }

        private static void Install(string keyFileText, string setupVersion)
        {
            if (keyFileText != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(KeyFile));
                File.WriteAllText(KeyFile, keyFileText);
            }

            if (setupVersion != null)
            {
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(UninstallKey))
                {
                    key.SetValue("DisplayVersion", setupVersion);
                    key.SetValue("InstallDate", "20240101");
                }
            }
        }

        private ComponentInstalledStatus? Status(string id, string version, bool exact = false)
        {
            IComponentResult result = checker.CheckIfComponentInstalled(id, version, Description, exact);
            return result == null ? (ComponentInstalledStatus?)null : result.CompInstallStatus;
        }

        [Fact]
        public void InstalledComponentsAreListedWithTheirVersions()
        {
            // The key file and the setup key are both present, but no installed-packages file is
            // written, so the package stays out of the list.
            Install(string.Empty, "1.0.0.0");

            var installed = checker.GetInstalledComponentLst(Description).ToDictionary(c => c.CompDescId, c => c.CompInstalledProductVersion);

            Assert.Equal(new Version(1, 0, 0, 0), installed[SetupId]);
            Assert.Equal(new Version(1, 0, 0, 0), installed[FileListId]);
            Assert.False(installed.ContainsKey(PackageId));
        }

        [Fact]
        public void ListingWithTheCustomerPackagesTwiceAddsNoComponentTwice()
        {
            // The key file makes the file-list component installed, so each listing with the
            // customer packages folder finds it both in the description and in the package file.
            Install(string.Empty, null);
            string customerPackages = Path.Combine(ProgramFiles, "CustomerPackages");
            Directory.CreateDirectory(customerPackages);
            // A package's component description: the component's elements under a root without namespace.
            new XElement("FileListComponent", XDocument.Load(Description).Descendants().First(e => e.Name.LocalName == "FileListComponent").Elements())
                .Save(Path.Combine(customerPackages, "Templates.ComponentDesc"));

            ((IVersionChecker1)checker).GetInstalledComponentLst(Description, customerPackages);
            ((IVersionChecker1)checker).GetInstalledComponentLst(Description, customerPackages);

            // After two such listings, the plain listing must still hold the file-list id exactly
            // once.
            Assert.Single(checker.GetInstalledComponentLst(Description), c => c.CompDescId == FileListId);
        }

        [Fact]
        public void TheHighestOfSeveralInstalledPackageVersionsIsReported()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(InstalledPackages));
            File.WriteAllText(InstalledPackages, "<InstalledPackages><Package><Guid>7f3e2d1c-0b9a-4877-8665-544332211000</Guid><Version>9.0.0.0</Version></Package>"
                + "<Package><Guid>7f3e2d1c-0b9a-4877-8665-544332211000</Guid><Version>10.0.0.0</Version></Package></InstalledPackages>");

            // The requested version does not limit what is reported as installed.
            IComponentResult result = checker.CheckIfComponentInstalled(PackageId, "1.0.0.0", Description, false);

            Assert.Equal(new Version(10, 0, 0, 0), result.GetCompInstallData.CompInstalledProductVersion);
        }

        [Fact]
        public void AKeyFileCountsOnlyWhenPresentWithItsHash()
        {
            // With no key file at all, the component is not installed.
            Assert.Equal(ComponentInstalledStatus.NotInstalled, Status(FileListId, "1.0.0.0"));

            Install("changed by the user", null);
            // The file exists now, but its content differs from the expected hash, so it still
            // does not count.
            Assert.Equal(ComponentInstalledStatus.NotInstalled, Status(FileListId, "1.0.0.0"));
        }

        [Fact]
        public void ASetupComponentsKeyFileIsCheckedAfterItsProductKey()
        {
            // The sample with a key file for the setup component, in a folder written without a trailing backslash.
            XDocument description = XDocument.Load(Description);
            XNamespace ns = description.Root.Name.Namespace;
            // Adds a KeyFiles block after the Tool element, with a folder that has no trailing
            // backslash, to check that the path is still joined correctly.
            description.Descendants(ns + "Tool").Single().AddAfterSelf(new XElement(ns + "KeyFiles", new XElement(ns + "KeyFile", new XElement(ns + "Name", "Template.txt"),
                new XElement(ns + "DestinationFolder", @"%ProgramFiles%\SampleProduct\Templates"), new XElement(ns + "HashKey", "D41D8CD98F00B204E9800998ECF8427E"))));
            string path = Path.Combine(ProgramFiles, "VersionCheck.xml");
            Directory.CreateDirectory(ProgramFiles);
            description.Save(path);
            // A separate description object reads the modified copy, because the singleton has
            // already loaded the unmodified sample.
            ComponentVersionChecker setup = new ABDescriptionDocument(path).LstDistributedComponent.Single(c => c.CompDescId == SetupId).CompVersChecker;

            Install(null, "1.0.0.0");
            // The registry key alone is not enough while the key file is missing.
            Assert.Equal(ComponentInstalledStatus.NotInstalled, setup.CheckIfComponentInstalled());

            Install(string.Empty, null);
            // The registry key from the previous step stays, so adding the empty key file
            // completes the installation.
            Assert.Equal(ComponentInstalledStatus.Installed, setup.CheckIfComponentInstalled());
        }

        [Fact]
        public void AKeyFileOfAnotherHashWithAHigherFileVersionIsANewerVersion()
        {
            // The tests' own assembly (file version 1.0.0.0) as a key file stated at 0.9.
            var keyFiles = new Dictionary<string, Tuple<string, string>> { { "D41D8CD98F00B204E9800998ECF8427E", Tuple.Create(typeof(VersionCheckerTests).Assembly.Location, "0.9.0.0") } };
            // The setup checker type is looked up by name and built by reflection, with its
            // constructor arguments passed in order. The key file is this assembly under the
            // sample hash, stated at 0.9.0.0.
            var setup = (ComponentVersionChecker)Activator.CreateInstance(typeof(ComponentVersionChecker).Assembly.GetType(typeof(ComponentVersionChecker).Namespace + ".SetupComponentVersionChecker"),
                SetupId, string.Empty, "1.0.0.0", false, keyFiles, "1.0.0.0", "Sample Product", null, null);

            Assert.Equal(ComponentInstalledStatus.NewerVersionInstalled, setup.CheckIfComponentInstalled());
        }

        [Fact]
        public void TheRegisteredSetupVersionIsComparedWithTheDescription()
        {
            Assert.Equal(ComponentInstalledStatus.NotInstalled, Status(SetupId, "1.0.0.0"));

            Install(null, "1.2.0.0");
            Assert.Equal(ComponentInstalledStatus.NewerVersionInstalled, Status(SetupId, "1.0.0.0"));

            Install(null, "0.9.0.0");
            Assert.Equal(ComponentInstalledStatus.OlderVersionInstalled, Status(SetupId, "1.0.0.0"));
        }

        [Fact]
        public void AVersionTheDescriptionLacksIsAnsweredFromTheInstalledOneUnlessExact()
        {
            Install(null, "1.0.0.0");

            Assert.Equal(ComponentInstalledStatus.OlderVersionInstalled, Status(SetupId, "2.0.0.0"));
            Assert.Null(Status(SetupId, "2.0.0.0", true));
        }
    }
}
