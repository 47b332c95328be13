/*
 * Exercises the parsing of comma-separated "/switch:value" arguments through the process-wide
 * CommandLineArgument instance. Each test parses a fresh string into it and reads the results
 * back. A scope folder is created for each test and deleted in Dispose.
 */
using System;
using System.IO;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// The command line (028 CommandLineArgument) as Setup's Program reads it: the first argument is
    /// parsed (SmokeTestPreparation), a silent run is told by IsInstallationSilent, and the scope is
    /// checked by IsPackageScopeValid before anything runs (Program returns 1 when it is refused).
    /// CommandLineArgument is a process-wide singleton, so the tests share the "registry" collection
    /// with the other tests of the program's singletons.
    /// </summary>
    [Collection("registry")]
    public class WizardCommonTests : IDisposable
    {
        /// <summary>
        /// The random name gives each test a folder of its own that exists while the test runs.
        /// </summary>
        private readonly string scope = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public WizardCommonTests()
        {
            Directory.CreateDirectory(scope);
        }

        public void Dispose()
        {
            Directory.Delete(scope, true);
        }

        /// <summary>
        /// CreateArgs fills the shared instance, so the returned object is the same one every test
        /// sees.
        /// </summary>
        private static CommandLineArgument Parse(string arguments)
        {
            CommandLineArgument.Instance.CreateArgs(arguments);
            return CommandLineArgument.Instance;
        }

        [Fact]
        public void ASilentInstallationsArgumentsAndOptionSetAreRead()
        {
            // The /ex list is separated by semicolons. Only the GUID survives, since the
            // "nonsense" entry is dropped.
            CommandLineArgument args = Parse("/d:" + scope + ",/i:install,/l:de,/t:silent,/op:Premium,/lic:y,/ex:{3C1A0F7E-2B6D-4E0B-9A4F-1D2C3B4A5F60};nonsense");

            Assert.True(args.IsInstallationSilent);
            Assert.True(args.IsPackageScopeValid(scope));
            Assert.Equal(scope, args.PackageScope);
            Assert.Equal(InstallType.Install, args.TypeOfInstall);
            Assert.Equal(OptionSetType.PremiumEdition, args.OptionSetSelected);
            Assert.Equal("de", args.SelectedLanguage);
            Assert.True(args.IsLicenseAccepted);
            Assert.Equal(new[] { new Guid("{3C1A0F7E-2B6D-4E0B-9A4F-1D2C3B4A5F60}") }, args.ListExcludeComponentInstallData);
        }

        [Fact]
        public void AMissingOrWrongScopeIsRefused()
        {
            // With no /d the scope is refused, and with a /d folder that does not exist it is
            // refused too.
            Assert.False(Parse("/t:silent,/i:install").IsPackageScopeValid(null));
            Assert.False(Parse("/d:" + Path.Combine(scope, "missing") + ",/t:silent,/i:install").IsPackageScopeValid(null));
        }

        [Fact]
        public void OnlyAKnownActionWithTheSilentTriggerRunsSilently()
        {
            // Only "install" together with "silent" runs silently. An update with the silent
            // trigger does not.
            Assert.False(Parse("/d:" + scope + ",/i:update,/t:silent").IsInstallationSilent);
            Assert.False(Parse("/d:" + scope + ",/i:bogus,/t:silent").IsInstallationSilent);
            // An unknown action leaves the install type at Nothing.
            Assert.Equal(InstallType.Nothing, CommandLineArgument.Instance.TypeOfInstall);
            Assert.False(Parse("/d:" + scope + ",/i:install,/t:bogus").IsInstallationSilent);
            // An unknown trigger falls back to the full user interface.
            Assert.Equal(TriggerType.FullUI, CommandLineArgument.Instance.TypeOfTrigger);
        }

        [Fact]
        public void UnknownLanguagesAndOptionSetsFallBack()
        {
            CommandLineArgument args = Parse("/d:" + scope + ",/l:xx,/op:gold");

            // An unknown language falls back to "en", and an unknown option set falls back to
            // Nothing.
            Assert.Equal("en", args.SelectedLanguage);
            Assert.Equal(OptionSetType.Nothing, args.OptionSetSelected);
            // The short code "zh" is mapped to "zh-CHS".
            Assert.Equal("zh-CHS", Parse("/d:" + scope + ",/l:zh").SelectedLanguage);
        }

        [Fact]
        public void AForeachOverACustomListKeepsItsItems()
        {
            var pages = new CustomList<string>(new[] { "start", "finish" });
            foreach (string page in pages)
            {
            }

            // Enumerating the list must not remove its items, so the count is still 2 afterwards.
            Assert.Equal(2, pages.Count);
        }
    }
}
