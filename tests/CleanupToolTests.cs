/*
 * Runs the cleanup tool's real entry point with "/s" and checks what remains on disk and in the
 * registry. RunSilentCleanUp points %ProgramData% at a temporary root for the length of the call
 * and restores the old value in finally, even when Main throws. The folders built under that root
 * match what the tool's configuration names. Tests in the "registry" collection run one at a time,
 * which keeps the HKLM key these tests create from colliding with other tests.
 * Environment.ExitCode is process-wide and may be set by Main, so each test puts it back to zero.
 */
using System;
using System.IO;
using DRAVEVIO.TELRINIA.RenviLia.CleanupTool;
using Microsoft.Win32;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// The cleanup tool's silent clean-up, run through its own Main with "/s". %ProgramData% points at
    /// a temporary folder, so the configured %ProgramData% folders are made there; the registry key is
    /// one the shipped configuration names, made in Mono's registry.
    /// Note: the silent clean-up removes every key its configuration names.
    /// </summary>
    [Collection("registry")]
    public class CleanupToolTests
    {
        /// <summary>
        /// The test creates a Settings subkey below this key, then expects this whole key to be
        /// gone.
        /// </summary>
        private const string SetupSettingsKey = @"SOFTWARE\DRAVEVIO\Automation Builder Setup";

        private static void RunSilentCleanUp(string programData)
        {
            // May be null if the variable was unset; SetEnvironmentVariable with null then removes
            // it again in finally.
            string oldProgramData = Environment.GetEnvironmentVariable("ProgramData");
            Environment.SetEnvironmentVariable("ProgramData", programData);
            try
            {
                // EntryPoint is the assembly's Main. The string array is wrapped in an object
                // array so that it is passed as Main's single argument and not spread into
                // separate arguments. An exception thrown inside Main reaches the caller wrapped
                // in a TargetInvocationException.
                typeof(CleanUpUtility).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "/s" } });
            }
            finally
            {
                Environment.SetEnvironmentVariable("ProgramData", oldProgramData);
            }
        }

        [Fact]
        public void SilentCleanUpRemovesTheConfiguredFolderAndRegistryKey()
        {
            // A fresh root per test, so one test's leftovers cannot satisfy another test's checks.
            string programData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string installerFolder = Path.Combine(programData, "AutomationBuilderInstaller");
            // The configured folder gets a subfolder and a file, so the check below also proves
            // that removal reaches non-empty content.
            Directory.CreateDirectory(Path.Combine(installerFolder, "Packages"));
            File.WriteAllText(Path.Combine(installerFolder, "Packages", "InstalledPackages.xml"), "<InstalledPackages></InstalledPackages>");
            // CreateSubKey creates every missing key along the path, including the parent key the
            // test later expects removed.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SetupSettingsKey + @"\Settings"))
            {
                key.SetValue("InstallPath", installerFolder);
            }

            try
            {
                RunSilentCleanUp(programData);

                // Zero is the exit code this test treats as a successful silent run.
                Assert.Equal(0, Environment.ExitCode);
                Assert.False(Directory.Exists(installerFolder));
                // OpenSubKey returns null for a missing key, so this asserts the parent key is
                // gone, not just the Settings subkey.
                Assert.Null(Registry.LocalMachine.OpenSubKey(SetupSettingsKey));
            }
            finally
            {
                // Restored even when an assertion fails, so a later test does not start with this
                // test's exit code.
                Environment.ExitCode = 0;
                Directory.Delete(programData, true);
            }
        }

        [Fact]
        public void SilentCleanUpKeepsTheCleanupToolFilesOfAConfiguredFolder()
        {
            string programData = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // The Uninstallation folder is nested inside the configured installer folder.
            string uninstallationFolder = Path.Combine(programData, "AutomationBuilderInstaller", "Uninstallation");
            Directory.CreateDirectory(uninstallationFolder);
            // Named like the tool's own executable. The test expects this file to survive while
            // its neighbour is removed.
            string toolFile = Path.Combine(uninstallationFolder, "DRAVEVIO.TELRINIA.RenviLia.CleanupTool.exe");
            string otherFile = Path.Combine(uninstallationFolder, "Setup.exe");
            File.WriteAllText(toolFile, "tool");
            File.WriteAllText(otherFile, "setup");

            try
            {
                RunSilentCleanUp(programData);

                Assert.Equal(0, Environment.ExitCode);
                Assert.True(File.Exists(toolFile));
                // The neighbour is removed while the tool file stays, so the clean-up deletes file
                // by file in this folder rather than removing the whole folder.
                Assert.False(File.Exists(otherFile));
            }
            finally
            {
                Environment.ExitCode = 0;
                Directory.Delete(programData, true);
            }
        }

        [Fact]
        public void OnlyAnArgumentStartingWithSlashSChoosesTheSilentCleanUp()
        {
            // isSilentActivity is static, so it is reset before and after the test to keep other
            // tests unaffected.
            CleanUpUtility.isSilentActivity = false;
            try
            {
                // Each of these misses the "/s" prefix: "-s" has the wrong sign, "s" has no slash,
                // "/?" is another switch, and "/S" fails because the match is case-sensitive.
                CleanUpUtility.ResolveSilentArguments(new[] { "-s", "s", "/?", "/S" });
                Assert.False(CleanUpUtility.isSilentActivity);

                // "/silent" begins with "/s", and a prefix match is enough to choose the silent
                // mode.
                CleanUpUtility.ResolveSilentArguments(new[] { "/silent" });
                Assert.True(CleanUpUtility.isSilentActivity);
            }
            finally
            {
                // Cleared again so that later code reading the static flag starts from false.
                CleanUpUtility.isSilentActivity = false;
            }
        }
    }
}
