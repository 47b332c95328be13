/*
 * Exercises the installer core end to end: downloads from a local HTTP server, package extraction
 * and integrity refusals, installs through the msiexec found on PATH, and the RunOnce resume
 * command. LocalHttpServer is an xUnit class fixture, started once per test class that uses it.
 * CoreData builds the temporary folders, packages and description files that the tests feed to
 * Core. Classes marked with the "registry" collection run one at a time, because they share
 * registry keys, environment variables and the InstallerDataMgr singleton. InstallationTests
 * rebuilds that singleton's repository in its constructor, so every one of its tests starts from a
 * freshly loaded description.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using DRAVEVIO.SolbeBex.Installer.Core;
using DRAVEVIO.SolbeBex.Installer.Core.Helper;
using DRAVEVIO.SolbeBex.Installer.Core.InstallerDB;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities.Security;
using DRAVEVIO.SolbeBex.Installer.VersionChecker;
using Microsoft.Win32;
using Xunit;
using DownloadProgressChangedEventArgs = DRAVEVIO.SolbeBex.Installer.DownloadManager.DownloadProgressChangedEventArgs;

namespace DRAVEVIO.Tests
{
    /// <summary>The download server: python3's http.server on a free local port, serving a temporary folder.</summary>
    public sealed class LocalHttpServer : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// The Python server process; Dispose kills it.
        /// </summary>
        private readonly Process server;

        /// <summary>
        /// Picks a free port, starts the Python server on it in a new temporary folder, then waits
        /// until the port accepts connections.
        /// </summary>
        public LocalHttpServer()
        {
            Folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Folder);
            // Port 0 makes the OS choose a free port. The listener is stopped at once so that
            // Python can bind that port itself.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Both output streams are redirected, and read asynchronously just below, so the
            // server's request log cannot fill a pipe and stall the server.
            server = Process.Start(new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + port) { WorkingDirectory = Folder, UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            server.BeginErrorReadLine();
            server.BeginOutputReadLine();
            Url = "http://127.0.0.1:" + port + "/";
            // Up to 100 tries 100 ms apart, about 10 seconds. If none connects, the constructor
            // still returns and later requests fail instead.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // A successful connect, closed at once, only proves that the server is
                    // listening.
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public string Folder { get; }

        public string Url { get; }

        /// <summary>
        /// Writes the file into the served folder and returns its URL, e.g. "Large.abpkg" becomes
        /// Url + "Large.abpkg".
        /// </summary>
        public string Serve(string name, byte[] content)
        {
            File.WriteAllBytes(Path.Combine(Folder, name), content);
            return Url + name;
        }

        /// <summary>
        /// Waiting for the exit before deleting makes sure the server no longer has the folder
        /// open.
        /// </summary>
        public void Dispose()
        {
            server.Kill();
            server.WaitForExit();
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>Temporary folders and the package, description and certificate files the tests feed Core.</summary>
    internal static class CoreData
    {
        /// <summary>
        /// The component ID the tests look up in the sample description and in the version check.
        /// </summary>
        internal const string SetupId = "{0A1B2C3D-4E5F-4061-8273-94A5B6C7D8E9}";

        /// <summary>
        /// SampleData and the stubs folder are both located relative to the folder of the test
        /// assembly.
        /// </summary>
        internal static readonly string TestDirectory = Path.GetDirectoryName(typeof(CoreData).Assembly.Location);

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A package as the program's packages are made: one relationship per part, and one more to the first part.</summary>
        internal static byte[] MakePackage(params string[] partNames)
        {
            // The bytes are read only after the using block, once disposing the package has
            // written the complete zip into the stream.
            var stream = new MemoryStream();
            using (Package package = Package.Open(stream, FileMode.Create))
            {
                foreach (string name in partNames)
                {
                    // A name such as "Setup/Tool.msi" becomes the part "/Setup/Tool.msi", which
                    // extraction turns back into the nested path Setup/Tool.msi.
                    PackagePart part = package.CreatePart(new Uri("/" + name, UriKind.Relative), "part/text");
                    using (var writer = new StreamWriter(part.GetStream()))
                    {
                        writer.Write("content of " + name);
                    }

                    package.CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.dravevio.com/part");
                }

                package.CreateRelationship(new Uri("/" + partNames[0], UriKind.Relative), TargetMode.Internal, "http://schemas.dravevio.com/main");
            }

            return stream.ToArray();
        }

        /// <summary>The sample description with a release link and the setup's location in its package (Core joins it into the setup path).</summary>
        internal static string MakeDescription(string folder, string releaseInfoFile, string productVersion = "1.0.0.0")
        {
            // Each Replace is a literal match, including the "\n" line ending and the indentation.
            // If the sample file does not contain a fragment exactly, that fragment is left
            // unchanged without any error. For example, MakeDescription(folder, "Releases.xml")
            // puts "Releases.xml" into ReleaseInfoFile, adds SetupLocation "Setup" and keeps
            // version 1.0.0.0.
            string text = File.ReadAllText(Path.Combine(TestDirectory, "SampleData", "VersionCheck.xml"))
                .Replace("<ReleaseInfoFile>http://127.0.0.1:8765/ReleaseNotes.txt</ReleaseInfoFile>", "<ReleaseInfoFile>" + releaseInfoFile + "</ReleaseInfoFile>")
                .Replace("<FileSize>4096</FileSize>\n        <Arguments>", "<FileSize>4096</FileSize>\n        <SetupLocation>Setup</SetupLocation>\n        <Arguments>")
                .Replace("<Version>1.0.0.0</Version>\n      <ReleaseLabel>", "<Version>" + productVersion + "</Version>\n      <ReleaseLabel>");
            // Always written as VersionCheck.xml in the given folder, replacing any earlier file
            // there.
            string file = Path.Combine(folder, "VersionCheck.xml");
            File.WriteAllText(file, text);
            return file;
        }
    }

    /// <summary>
    /// Download with progress, as the download page (025 ProxyDialogModel/DownloadIntegrityExtractModel) calls Core's
    /// DownloadManagerBase: Download(e, link, package scope, hash key) then FileDownloadStatus.
    /// </summary>
    public class DownloadTests : IClassFixture<LocalHttpServer>, IDisposable
    {
        /// <summary>
        /// With IClassFixture, one server instance is shared by all tests of this class, while the
        /// scope folder and the downloader are new for each test.
        /// </summary>
        private readonly LocalHttpServer server;
        private readonly string scope = CoreData.NewFolder();
        /// <summary>
        /// A new downloader per test, so the event handlers and the status of one test do not carry
        /// over to the next.
        /// </summary>
        private readonly DownloadManagerBase downloader = new DownloadManagerBase();

        public DownloadTests(LocalHttpServer server)
        {
            this.server = server;
        }

        public void Dispose()
        {
            Directory.Delete(scope, true);
        }

        /// <summary>
        /// BitConverter gives "AB-CD-..."; removing the dashes leaves the uppercase hex string that
        /// is passed as the hash key.
        /// </summary>
        private static string Sha1(byte[] content)
        {
            using (var sha1 = SHA1.Create())
            {
                return BitConverter.ToString(sha1.ComputeHash(content)).Replace("-", string.Empty);
            }
        }

        [Fact]
        public void APackageIsFetchedWithProgress()
        {
            // 3,000,000 bytes, large enough that the download should report progress more than
            // once.
            byte[] content = Encoding.ASCII.GetBytes(new string('x', 3000000));
            string link = server.Serve("Large.abpkg", content);
            var progress = new List<DownloadProgressChangedEventArgs>();
            DownloadCompleteEventArgs completed = null;
            downloader.OnDownloadProgressChanged += (sender, e) => progress.Add(e);
            downloader.OnDownloadCompleted += (sender, e) => completed = e;

            // The call blocks until the download ends, so the status and the file can be checked
            // right after it. The DoWorkEventArgs is given as if the call came from a
            // BackgroundWorker.
            downloader.Download(new DoWorkEventArgs(null), link, scope, Sha1(content));

            Assert.Equal(DownloadStatus.DownloadCompleted, downloader.FileDownloadStatus);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(scope, "Large.abpkg")));
            Assert.True(progress.Count > 1);
            // The last progress event reports the full size, both as received and as total.
            Assert.Equal((uint)content.Length, progress.Last().ReceivedSize);
            Assert.Equal((uint)content.Length, progress.Last().TotalSize);
            Assert.NotNull(completed);
        }

        [Fact]
        public void AFileMissingOnTheServerEndsAsFailed()
        {
            // This overload takes no hash key, so the result depends only on the server's answer.
            downloader.Download(new DoWorkEventArgs(null), server.Url + "Missing.abpkg", scope);

            Assert.Equal(DownloadStatus.DownloadFailed, downloader.FileDownloadStatus);
            // A failed download leaves no file behind in the scope.
            Assert.False(File.Exists(Path.Combine(scope, "Missing.abpkg")));
        }

        [Fact]
        public void TheHashKeyDecidesWhetherADownloadIsKept()
        {
            byte[] content = Encoding.ASCII.GetBytes("package");
            string link = server.Serve("Small.abpkg", content);

            // A hash of other content makes the check fail: the status is InvalidDownload and the
            // downloaded file is removed.
            downloader.Download(new DoWorkEventArgs(null), link, scope, Sha1(Encoding.ASCII.GetBytes("other")));
            Assert.Equal(DownloadStatus.InvalidDownload, downloader.FileDownloadStatus);
            Assert.False(File.Exists(Path.Combine(scope, "Small.abpkg")));

            // With the matching file already in the scope and the right key, the same call reports
            // AlreadyDownloaded.
            File.WriteAllBytes(Path.Combine(scope, "Small.abpkg"), content);
            downloader.Download(new DoWorkEventArgs(null), link, scope, Sha1(content));
            Assert.Equal(DownloadStatus.AlreadyDownloaded, downloader.FileDownloadStatus);
        }

        [Fact]
        public void APartlyDownloadedPackageIsCompletedFromAServerThatSendsItWhole()
        {
            // python3's http.server ignores the range asked for and answers with the whole file.
            byte[] content = Encoding.ASCII.GetBytes(new string('p', 5000));
            string link = server.Serve("Partial.abpkg", content);
            // 2,000 of the 5,000 bytes are already in the scope. The expected result is the exact
            // 5,000 bytes, not the 2,000 bytes followed by a whole copy (7,000 bytes).
            File.WriteAllBytes(Path.Combine(scope, "Partial.abpkg"), content.Take(2000).ToArray());

            downloader.Download(new DoWorkEventArgs(null), link, scope, Sha1(content));

            Assert.Equal(DownloadStatus.DownloadCompleted, downloader.FileDownloadStatus);
            Assert.Equal(content, File.ReadAllBytes(Path.Combine(scope, "Partial.abpkg")));
        }

        [Fact]
        public void ALinkWithoutSchemeIsNotDownloaded()
        {
            // A link without a scheme leaves the status at None rather than DownloadFailed.
            downloader.Download(new DoWorkEventArgs(null), "Packages/Relative.abpkg", scope);

            Assert.Equal(DownloadStatus.None, downloader.FileDownloadStatus);
        }

        [Fact]
        public void TheGivenLoginIsSentToAServerThatAsksForIt()
        {
            // A server that answers 401 (Basic) until a request carries user:secret. Both DownloadManagerBase copies.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
            port.Stop();
            // An HttpListener prefix must end with "/", which the URL does.
            using (var http = new HttpListener { Prefixes = { url } })
            {
                http.Start();
                // The loop has no exit of its own. It ends when GetContext fails after the
                // listener is closed at the end of the using block.
                System.Threading.Tasks.Task.Run(() =>
                {
                    while (true)
                    {
                        HttpListenerContext context = http.GetContext();
                        // Any request without exactly the Basic header for user:secret gets a 401
                        // and a challenge, so a client must resend the request with its
                        // credentials.
                        if (context.Request.Headers["Authorization"] != "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes("user:secret")))
                        {
                            context.Response.StatusCode = 401;
                            context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"files\"");
                        }

                        // The body is sent with every response, including a 401. Close with false
                        // writes it before returning.
                        context.Response.Close(Encoding.ASCII.GetBytes("protected"), false);
                    }
                });
                var telrinia = new DRAVEVIO.TELRINIA.DownloadManager.DownloadManagerBase();

                downloader.Download(url + "Protected.txt", scope, Encoding.UTF8.GetBytes("user"), Encoding.UTF8.GetBytes("secret"));
                // The same call on the downloader class from the other namespace, which must also
                // complete against this server.
                telrinia.Download(url + "Protected.txt", scope, Encoding.UTF8.GetBytes("user"), Encoding.UTF8.GetBytes("secret"));

                Assert.Equal(DownloadStatus.DownloadCompleted, downloader.FileDownloadStatus);
                Assert.Equal(DRAVEVIO.TELRINIA.DownloadManager.DownloadStatus.DownloadCompleted, telrinia.FileDownloadStatus);
            }
        }
    }

    /// <summary>
    /// Integrity check and extraction: the download page extracts with VerifySign.ExtractFiles, and Core refuses
    /// description files whose signature does not verify (InstallerRepository.Create, called by Setup through
    /// InstallerDataMgr.CreateRepository). Under Mono, PackageDigitalSignatureManager throws NotImplementedException,
    /// so no OPC-signed package verifies here (VerifySignature reports every package Corrupted); only refusals are tested.
    /// VerifySign.Certificate is left alone: VerifySignTests sets it and runs beside these tests.
    /// </summary>
    [Collection("registry")]
    public class IntegrityAndExtractionTests : IDisposable
    {
        /// <summary>
        /// A new folder per test instance; Dispose removes it along with everything extracted into
        /// it.
        /// </summary>
        private readonly string folder = CoreData.NewFolder();

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        private string Write(string name, byte[] content)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllBytes(file, content);
            return file;
        }

        [Fact]
        public void APackageIsExtractedIntoAFolderOfItsName()
        {
            // The package has two parts; the first one also gets the extra relationship added by
            // MakePackage.
            string package = Write("Tool.abpkg", CoreData.MakePackage("Setup/Tool.msi", "Readme.txt"));

            // Extraction goes into a folder named after the package without its extension, "Tool",
            // and keeps each part's path.
            Assert.Equal(VerifySignResult.Success, VerifySign.ExtractFiles(package, folder));
            Assert.Equal("content of Setup/Tool.msi", File.ReadAllText(Path.Combine(folder, "Tool", "Setup", "Tool.msi")));
            Assert.True(File.Exists(Path.Combine(folder, "Tool", "Readme.txt")));
        }

        [Fact]
        public void ACorruptPackageIsRefused()
        {
            string package = Write("Tool.abpkg", CoreData.MakePackage("Readme.txt"));
            // Opening the package as a plain zip adds an entry that the package itself does not
            // list as a part.
            using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Update))
            {
                using (var writer = new StreamWriter(zip.CreateEntry("Added.txt").Open()))
                {
                    writer.Write("not listed in the package");
                }
            }

            // The unlisted entry makes the whole package refused, and that entry is not written
            // out.
            Assert.Equal(VerifySignResult.AdditionalFilesFound, VerifySign.ExtractFiles(package, folder));
            Assert.False(File.Exists(Path.Combine(folder, "Tool", "Added.txt")));
            // A seven-byte file that is not a readable package gets the same result.
            Assert.Equal(VerifySignResult.AdditionalFilesFound, VerifySign.ExtractFiles(Write("Broken.abpkg", new byte[] { 0x50, 0x4B, 0x03, 0x04, 1, 2, 3 }), folder));

        }

        [Fact]
        public void CoreRefusesAnUnsignedDescription()
        {
            // A minimal option-set description, placed in the scope that Core reads.
            File.WriteAllText(Path.Combine(folder, "Base.OptionSetDesc"), "<OptionSet />");
            // The release link is left empty; the refusal checked below comes from the signature
            // check.
            InstallerDataMgr.Instance.DABVersionDescriptionFilePath = CoreData.MakeDescription(folder, string.Empty);
            InstallerDataMgr.Instance.OptionDescriptionScope = folder;

            // The description has no signature that verifies, so creating the repository throws
            // instead of loading.
            Assert.Throws<IntegrityException>(() => InstallerDataMgr.Instance.CreateRepository(InstallMode.Install, false));
        }

        [Fact]
        public void ACopyWithoutOverwriteKeepsAFileAlreadyThere()
        {
            string from = Directory.CreateDirectory(Path.Combine(folder, "New")).FullName;
            string to = Directory.CreateDirectory(Path.Combine(folder, "Old")).FullName;
            File.WriteAllText(Path.Combine(from, "Base.OptionSetDesc"), "new");
            File.WriteAllText(Path.Combine(to, "Base.OptionSetDesc"), "old");
            // The retry count is static. Setting it to zero makes the failing copy throw at once,
            // and finally restores it for other tests.
            int retries = DRAVEVIO.TELRINIA.GAC.Utilities.Retry.RetryHelper.NoOfRetries;
            DRAVEVIO.TELRINIA.GAC.Utilities.Retry.RetryHelper.NoOfRetries = 0;
            try
            {
                // ThrowsAny also accepts exceptions derived from IOException.
                Assert.ThrowsAny<IOException>(() => Utility.CopyDirectoryWithRetry(from, to, false));
            }
            finally
            {
                DRAVEVIO.TELRINIA.GAC.Utilities.Retry.RetryHelper.NoOfRetries = retries;
            }

            // The failed copy left the file in the target untouched.
            Assert.Equal("old", File.ReadAllText(Path.Combine(to, "Base.OptionSetDesc")));
        }
    }

    /// <summary>
    /// Installation and uninstall of a setup component through the msiexec stand-in, the way the installation and
    /// uninstallation pages do it: the component document from Core's description cache, then Install()/Uninstall();
    /// the version checker (027) then sees the product installed or not.
    /// </summary>
    [Collection("registry")]
    public class InstallationTests : IDisposable
    {
        private readonly string folder = CoreData.NewFolder();
        private readonly string description;
        /// <summary>
        /// Read when the field is initialised, before the constructor changes PATH, so Dispose can
        /// restore it.
        /// </summary>
        private readonly string oldPath = Environment.GetEnvironmentVariable("PATH");
        private readonly string[] programFiles = { "ProgramFiles", "ProgramFiles(x86)" };
        private readonly string[] oldProgramFiles;

        public InstallationTests()
        {
            // 027 resolves the description's key file folders once per process: the same %ProgramFiles% as VersionCheckerTests.
            oldProgramFiles = Array.ConvertAll(programFiles, Environment.GetEnvironmentVariable);
            // Both Program Files variables point at the same temporary folder, so the key-file
            // folders resolved from them match VersionCheckerTests.
            Array.ForEach(programFiles, variable => Environment.SetEnvironmentVariable(variable, Path.Combine(Path.GetTempPath(), "DRAVEVIO.Tests.ProgramFiles")));
            // msiexec.exe from stubs/msi; cmd.exe (which runs the registered uninstall string) from stubs/path.
            string stubs = Path.GetFullPath(Path.Combine(CoreData.TestDirectory, "..", "..", "..", "stubs"));
            // These folders are put first, so their msiexec.exe and cmd.exe are found before any
            // other copies on PATH.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(stubs, "path") + Path.PathSeparator + Path.Combine(stubs, "msi", "bin", "Debug") + Path.PathSeparator + oldPath);
            description = CoreData.MakeDescription(folder, "Releases.xml");
            InstallerDataMgr.Instance.DABVersionDescriptionFilePath = description;
            // The setup file is looked up under this folder, at SampleProduct/Setup.
            InstallerDataMgr.Instance.PackagesExtractedScopePath = folder;
            InstallerDataMgr.Instance.OptionDescriptionScope = CoreData.NewFolder();
            InstallerDataMgr.Instance.DriveApplicationBuilderSpecificAction = false;

            // Update mode loads the components of the version description alone (no option descriptions to verify).
            InstallerDataMgr.Instance.CreateRepository(InstallMode.Update, true);
        }

        public void Dispose()
        {
            // Restores PATH and both Program Files variables, in the same order the arrays list
            // them.
            Environment.SetEnvironmentVariable("PATH", oldPath);
            for (int i = 0; i < programFiles.Length; i++)
            {
                Environment.SetEnvironmentVariable(programFiles[i], oldProgramFiles[i]);
            }

            // The uninstall key lies under Wow6432Node on a 64-bit OS. With false,
            // DeleteSubKeyTree does not throw when the key is missing, as after a failed install.
            Registry.LocalMachine.DeleteSubKeyTree((Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : "SOFTWARE") + @"\Microsoft\Windows\CurrentVersion\Uninstall\{5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}", false);
            Directory.Delete(folder, true);
            // This is the scope folder the constructor created.
            Directory.Delete(InstallerDataMgr.Instance.OptionDescriptionScope, true);
        }

        private ComponentInstalledStatus Checked()
        {
            return ((IVersionChecker)ABVersionChecker.Instance).CheckIfComponentInstalled(CoreData.SetupId, "1.0.0.0", description, false).CompInstallStatus;
        }

        [Fact]
        public void ASetupIsInstalledThroughMsiexec()
        {
            // The .msi is plain key=value text; its product code names the uninstall key that
            // Dispose removes.
            Directory.CreateDirectory(Path.Combine(folder, "SampleProduct", "Setup"));
            File.WriteAllText(Path.Combine(folder, "SampleProduct", "Setup", "SampleProduct.msi"),
                "ProductCode={5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}\nProductName=Sample Product\nProductVersion=1.0.0.0\nManufacturer=Sample Maker\n");
            // The component is taken from Core's description cache, as the installation page takes
            // it.
            IInstallerComponent component = PackageDescriptionXmlCache.GetComponentDocument(new Guid(CoreData.SetupId), "1.0.0.0", true);

            Assert.Equal(InstallStatus.InstallationSuccess, component.Install());
            Assert.Equal(ComponentInstalledStatus.Installed, Checked());
            // A second Install on the same component reports AlreadyInstalled instead of
            // installing again.
            Assert.Equal(InstallStatus.AlreadyInstalled, component.Install());

            // Uninstall() runs the registered uninstall string through cmd.exe and the stand-in removes the key, but
            // this process's Mono registry keeps the key it has read (no cross-process refresh), so the check after
            // it still finds the product: not testable in one process here.
        }

        [Fact]
        public void ASetupMissingFromItsPackageFailsToInstall()
        {
            // No .msi is written to SampleProduct/Setup, so there is nothing to install.
            IInstallerComponent component = PackageDescriptionXmlCache.GetComponentDocument(new Guid(CoreData.SetupId), "1.0.0.0", true);

            Assert.Equal(InstallStatus.InstallationFail, component.Install());
            // A failed install leaves the product reported as not installed.
            Assert.Equal(ComponentInstalledStatus.NotInstalled, Checked());
        }

        [Fact]
        public void AnUninstallerWritingMuchToItsErrorOutputIsWaitedFor()
        {
            Directory.CreateDirectory(Path.Combine(folder, "SampleProduct", "Setup"));
            File.WriteAllText(Path.Combine(folder, "SampleProduct", "Setup", "SampleProduct.msi"),
                "ProductCode={5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}\nProductName=Sample Product\nProductVersion=1.0.0.0\nManufacturer=Sample Maker\n");
            IInstallerComponent component = PackageDescriptionXmlCache.GetComponentDocument(new Guid(CoreData.SetupId), "1.0.0.0", true);
            Assert.Equal(InstallStatus.InstallationSuccess, component.Install());
            // The registered uninstall command (run by the cmd.exe stand-in with sh) writes more than a pipe holds.
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey((Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node" : "SOFTWARE") + @"\Microsoft\Windows\CurrentVersion\Uninstall\{5E6F7A8B-9C0D-4E1F-A2B3-C4D5E6F7A8B9}", true))
            {
                // This command writes 200,000 bytes to standard error. If the uninstaller's error
                // output is not read while Uninstall waits for the process, the child blocks on a
                // full pipe and Uninstall never returns.
                key.SetValue("QuietUninstallString", "head -c 200000 /dev/zero >&2; true");
            }

            // As ASetupIsInstalledThroughMsiexec notes, the check after the uninstall is not testable in one process: only its end is.
            Assert.True(System.Threading.Tasks.Task.Run(() => component.Uninstall()).Wait(60000));
        }

        [Fact]
        public void AComponentAlreadyCachedIsGivenItsOwnDescriptionFile()
        {
            // Two file list components, the one asked for in a description file below the other's.
            XElement fileList = XDocument.Load(description).Descendants().First(e => e.Name.LocalName == "FileListComponent");
            // The ID is changed in place before each save. Building a new element from elements
            // that already have a parent copies them, so each file gets the ID it had at the
            // moment it was saved.
            XElement id = fileList.Descendants().First(e => e.Name.LocalName == "ID");
            // Placed in a Templates subfolder, one level below Other.ComponentDesc in the scope
            // root.
            string own = Path.Combine(InstallerDataMgr.Instance.OptionDescriptionScope, "Templates", "Templates.ComponentDesc");
            Directory.CreateDirectory(Path.GetDirectoryName(own));
            id.Value = "{11111111-2222-4333-8444-555555555555}";
            new XElement("FileListComponent", fileList.Elements()).Save(own);
            id.Value = "{66666666-7777-4888-9999-000000000000}";
            new XElement("FileListComponent", fileList.Elements()).Save(Path.Combine(InstallerDataMgr.Instance.OptionDescriptionScope, "Other.ComponentDesc"));

            // Looking for a component that no file describes caches both (without documents).
            Assert.Null(InstallerDataMgr.Instance.GetComponentDescriptionFromId("{AAAAAAAA-BBBB-4CCC-8DDD-EEEEEEEEEEEE}", "1.0.0.0", true));
            // After the failed lookup filled the cache, this lookup must still find the
            // component's own file.
            IInstallerComponent component = InstallerDataMgr.Instance.GetComponentDescriptionFromId("{11111111-2222-4333-8444-555555555555}", "1.0.0.0", true);

            // The component reports the Templates file, not Other.ComponentDesc.
            Assert.Equal(own, component.DescriptionFilePath);
        }

        [Fact]
        public void ARollbackReportsWhetherItsUninstallAndReinstallSucceeded()
        {
            // A component that reports UninstallationSuccess for every call.
            IInstallerComponent removed = StubComponent.Returning(InstallStatus.UninstallationSuccess);
            var engine = DRAVEVIO.SolbeBex.Installer.Core.InstallerEngine.InstallerEngine.Instance;

            // The result follows the second component: RollbackFailed when it reports
            // InstallationFail, RollbackSuccess when it reports InstallationSuccess.
            Assert.Equal(InstallStatus.RollbackFailed, engine.RollbackComponent(removed, StubComponent.Returning(InstallStatus.InstallationFail)));
            Assert.Equal(InstallStatus.RollbackSuccess, engine.RollbackComponent(removed, StubComponent.Returning(InstallStatus.InstallationSuccess)));
        }

        /// <summary>A component whose every call (Install, Uninstall, ...) returns the given status.</summary>
        private sealed class StubComponent : System.Runtime.Remoting.Proxies.RealProxy
        {
            /// <summary>
            /// This status is returned by every call made on the proxy.
            /// </summary>
            private readonly InstallStatus status;

            /// <summary>
            /// The proxy is typed as IInstallerComponent, so the transparent proxy can be cast to
            /// that interface.
            /// </summary>
            private StubComponent(InstallStatus status) : base(typeof(IInstallerComponent))
            {
                this.status = status;
            }

            internal static IInstallerComponent Returning(InstallStatus status)
            {
                // Every call on the returned object is routed to Invoke below.
                return (IInstallerComponent)new StubComponent(status).GetTransparentProxy();
            }

            public override System.Runtime.Remoting.Messaging.IMessage Invoke(System.Runtime.Remoting.Messaging.IMessage message)
            {
                // Returns the status as the call's return value, with no out arguments, whatever
                // method was called.
                return new System.Runtime.Remoting.Messaging.ReturnMessage(status, null, 0, null, (System.Runtime.Remoting.Messaging.IMethodCallMessage)message);
            }
        }
    }

    /// <summary>
    /// Resume after restart: the wizard (FrmWizardBaseData.SaveSetupResumedStatus) writes its command line to HKCU
    /// RunOnce with 026's Utility; Windows starts it again with it, and Program reads it back as a RunOnce trigger.
    /// </summary>
    [Collection("registry")]
    public class ResumeTests : IDisposable
    {
        /// <summary>
        /// HKCU RunOnce, the key Windows reads at the next logon.
        /// </summary>
        private const string RunOnce = @"Software\Microsoft\Windows\CurrentVersion\RunOnce";
        /// <summary>
        /// The value name the test writes; Dispose removes it.
        /// </summary>
        private const string Name = "DRAVEVIO.Tests.Resume";
        private readonly string scope = CoreData.NewFolder();

        public void Dispose()
        {
            // OpenSubKey returns null if the key is missing, and the null-conditional call then
            // skips the delete.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(RunOnce, true))
            {
                // With false, DeleteValue does not throw if the value is absent.
                key?.DeleteValue(Name, false);
            }

            Directory.Delete(scope, true);
        }

        [Fact]
        public void TheRunOnceCommandIsWrittenAndReadBack()
        {
            // The key stands on every Windows installation; Mono's registry starts without it.
            Registry.CurrentUser.CreateSubKey(RunOnce).Dispose();

            // As FrmWizardBaseData.SaveSetupResumedStatus builds it. The scope is written with a leading "//": a bare
            // Linux path such as /tmp/... would be taken for the /t switch by CommandLineArgument's prefix match.
            Utility.WriteToHKCURunOnceRegistry(Name, "\"Setup.exe\" /" + scope + ",/l:de,/t:RunOnce");

            // Reads back exactly the string that was stored.
            string command = (string)Registry.CurrentUser.OpenSubKey(RunOnce).GetValue(Name);
            var args = DRAVEVIO.SolbeBex.Installer.Wizard.Common.CommandLineArgument.Instance;
            // Everything after the closing quote and the space is passed on. For "\"Setup.exe\"
            // //tmp/abc,/l:de,/t:RunOnce", the closing quote is at index 10, so the text from
            // index 12 is "//tmp/abc,/l:de,/t:RunOnce".
            args.CreateArgs(command.Substring(command.IndexOf("\" ", StringComparison.Ordinal) + 2));
            Assert.Equal(DRAVEVIO.SolbeBex.Installer.Wizard.Common.TriggerType.RunOnce, args.TypeOfTrigger);
            // The leading "/" stays part of the scope, giving "//tmp/...".
            Assert.Equal("/" + scope, args.PackageScope);
            Assert.Equal("de", args.SelectedLanguage);
        }
    }
}
