// Stand-in for the Windows Installer command line (msiexec.exe) under Mono. A package here is a text
// file named .msi holding the package's Property table as "Name=Value" lines (ProductCode, ProductName,
// ProductVersion, Manufacturer; '#' or ';' starts a comment, a "[Property]" header may stand first).
// Installing registers the product the way Windows Installer does, as a key named by its product code
// under HKLM\SOFTWARE[\Wow6432Node]\Microsoft\Windows\CurrentVersion\Uninstall (DisplayName,
// DisplayVersion, Publisher, InstallDate, InstallLocation, InstallSource, UninstallString, ModifyPath,
// WindowsInstaller = 1) in Mono's registry; removing deletes that key. The msi.dll stand-in (msi.c)
// reads the same keys. No files are laid down: the packages carry none.
// Command line: /i|/package <package>, /x|/uninstall <package|product code>, /f[letters] <package|product code>,
// /q[n|b|r|f], /quiet, /passive, /norestart, /l[letters] <log file>, PROPERTY=Value.
// Exit codes are Windows Installer's: 0, 1603, 1605, 1619, 1620, 1638, 1639.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace MsiExec
{
    /// <summary>
    /// Main turns the arguments into one action letter ('i', 'x' or 'f'), a target and a
    /// case-insensitive property table, then hands them to Install, Uninstall or Repair, and any
    /// exception from these ends as 1603. A package target goes through ReadPackage, which lays the
    /// command line properties over the file's and demands a braced product code and a non-empty
    /// version. A product code target is looked up with OpenProductKey, which takes a key only when
    /// its WindowsInstaller value is 1. Every outcome goes out through Finish, which appends to the
    /// /l log and writes errors to standard error; logFile is set during parsing, so an error met
    /// before the /l argument is not logged.
    /// </summary>
    internal static class Program
    {
        private const int ERROR_SUCCESS = 0;
        private const int ERROR_INSTALL_FAILURE = 1603;
        private const int ERROR_UNKNOWN_PRODUCT = 1605;
        private const int ERROR_INSTALL_PACKAGE_OPEN_FAILED = 1619;
        private const int ERROR_INSTALL_PACKAGE_INVALID = 1620;
        private const int ERROR_PRODUCT_VERSION = 1638;
        private const int ERROR_INVALID_COMMAND_LINE = 1639;

        private const string UninstallPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        private const string UninstallPath32On64 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
        private static readonly Regex ProductCodePattern = new Regex(@"^\{[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}\}$");

        private static string logFile;

        private static int Main(string[] args)
        {
            char action = '\0';
            string target = null;
            var commandLineProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                if (arg.StartsWith("/") || arg.StartsWith("-"))
                {
                    string option = arg.Substring(1);
                    string name = option.ToLowerInvariant();
                    // /forcerestart and /promptrestart are dropped here along with the rest, so
                    // nothing ever restarts the computer, where Windows Installer would restart or
                    // ask to.
                    if (name == "quiet" || name == "passive" || name == "norestart" || name == "forcerestart" || name == "promptrestart")
                    {
                        continue;
                    }
                    if (name == "package" || name == "uninstall")
                    {
                        action = name == "package" ? 'i' : 'x';
                        target = i + 1 < args.Length ? args[++i] : null;
                        continue;
                    }
                    switch (name.Length > 0 ? name[0] : '\0')
                    {
                        case 'i':
                        case 'x':
                            // The value may follow the switch directly, as in uninstall strings: /X{code}.
                            action = name[0];
                            target = option.Length > 1 ? option.Substring(1) : (i + 1 < args.Length ? args[++i] : null);
                            break;
                        // Any letters after /f are ignored, and a repair only rewrites the
                        // uninstall key, where Windows Installer reinstalls the product's files,
                        // registry entries and shortcuts as the letters choose.
                        case 'f':
                            action = 'f';
                            target = i + 1 < args.Length ? args[++i] : null;
                            break;
                        case 'q':
                            // There is no user interface, so every UI level is the same.
                            break;
                        // Whatever letters follow /l, only the final message and status line of
                        // each run are appended, where Windows Installer writes a log of the whole
                        // session as those letters choose.
                        case 'l':
                            logFile = i + 1 < args.Length ? args[++i] : null;
                            break;
                        default:
                            return Finish(ERROR_INVALID_COMMAND_LINE, "Unknown option " + arg + ".");
                    }
                }
                else if (arg.IndexOf('=') > 0)
                {
                    commandLineProperties[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);
                }
                else
                {
                    return Finish(ERROR_INVALID_COMMAND_LINE, "Unexpected argument " + arg + ".");
                }
            }
            if (action == '\0' || string.IsNullOrEmpty(target))
            {
                return Finish(ERROR_INVALID_COMMAND_LINE, "No action or no package or product code given.");
            }

            try
            {
                switch (action)
                {
                    case 'i':
                        return Install(target, commandLineProperties);
                    case 'x':
                        return Uninstall(target);
                    default:
                        return Repair(target, commandLineProperties);
                }
            }
            catch (Exception e)
            {
                return Finish(ERROR_INSTALL_FAILURE, e.ToString());
            }
        }

        /// <summary>Registers the package's product; a product already registered in another version is refused.</summary>
        private static int Install(string package, Dictionary<string, string> commandLineProperties)
        {
            Dictionary<string, string> properties;
            int result = ReadPackage(package, commandLineProperties, out properties);
            if (result != ERROR_SUCCESS)
            {
                return result;
            }
            string productCode = properties["ProductCode"];
            using (RegistryKey installed = OpenProductKey(productCode))
            {
                if (installed != null && !string.Equals((string)installed.GetValue("DisplayVersion"), properties["ProductVersion"]))
                {
                    return Finish(ERROR_PRODUCT_VERSION, string.Format("Product {0}: version {1} is installed, the package holds {2}.", productCode, installed.GetValue("DisplayVersion"), properties["ProductVersion"]));
                }
            }
            Register(properties, Path.GetDirectoryName(Path.GetFullPath(package)));
            return Finish(ERROR_SUCCESS, string.Format("Product: {0} {1} ({2}) -- Installation completed successfully.", properties["ProductName"], properties["ProductVersion"], productCode));
        }

        /// <summary>Removes a product's registration, named by its product code or by its package.</summary>
        private static int Uninstall(string target)
        {
            string productCode = target;
            if (!ProductCodePattern.IsMatch(target))
            {
                Dictionary<string, string> properties;
                int result = ReadPackage(target, null, out properties);
                if (result != ERROR_SUCCESS)
                {
                    return result;
                }
                productCode = properties["ProductCode"];
            }
            string name;
            using (RegistryKey installed = OpenProductKey(productCode))
            {
                if (installed == null)
                {
                    return Finish(ERROR_UNKNOWN_PRODUCT, "Product " + productCode + " is not installed.");
                }
                name = (string)installed.GetValue("DisplayName");
            }
            foreach (string path in new[] { UninstallPath, UninstallPath32On64 })
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path + productCode))
                {
                    if (key == null)
                    {
                        continue;
                    }
                }
                Registry.LocalMachine.DeleteSubKeyTree(path + productCode);
            }
            return Finish(ERROR_SUCCESS, string.Format("Product: {0} ({1}) -- Removal completed successfully.", name, productCode));
        }

        /// <summary>Registers an installed product again, from its package or from its registration.</summary>
        private static int Repair(string target, Dictionary<string, string> commandLineProperties)
        {
            Dictionary<string, string> properties;
            string source = null;
            if (ProductCodePattern.IsMatch(target))
            {
                using (RegistryKey installed = OpenProductKey(target))
                {
                    if (installed == null)
                    {
                        return Finish(ERROR_UNKNOWN_PRODUCT, "Product " + target + " is not installed.");
                    }
                    properties = new Dictionary<string, string>(commandLineProperties, StringComparer.OrdinalIgnoreCase);
                    properties["ProductCode"] = target;
                    properties["ProductName"] = (string)installed.GetValue("DisplayName");
                    properties["ProductVersion"] = (string)installed.GetValue("DisplayVersion");
                    properties["Manufacturer"] = (string)installed.GetValue("Publisher");
                    if (!properties.ContainsKey("ARPINSTALLLOCATION"))
                    {
                        properties["ARPINSTALLLOCATION"] = (string)installed.GetValue("InstallLocation");
                    }
                    source = (string)installed.GetValue("InstallSource");
                }
            }
            else
            {
                int result = ReadPackage(target, commandLineProperties, out properties);
                if (result != ERROR_SUCCESS)
                {
                    return result;
                }
                using (RegistryKey installed = OpenProductKey(properties["ProductCode"]))
                {
                    if (installed == null)
                    {
                        return Finish(ERROR_UNKNOWN_PRODUCT, "Product " + properties["ProductCode"] + " is not installed.");
                    }
                }
                source = Path.GetDirectoryName(Path.GetFullPath(target));
            }
            Register(properties, source);
            return Finish(ERROR_SUCCESS, string.Format("Product: {0} ({1}) -- Configuration completed successfully.", properties["ProductName"], properties["ProductCode"]));
        }

        /// <summary>Reads the package's Property table; command line properties override it.</summary>
        private static int ReadPackage(string package, Dictionary<string, string> commandLineProperties, out Dictionary<string, string> properties)
        {
            properties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string[] lines;
            try
            {
                lines = File.ReadAllLines(package);
            }
            catch (Exception e)
            {
                return Finish(ERROR_INSTALL_PACKAGE_OPEN_FAILED, "This installation package could not be opened: " + package + ". " + e.Message);
            }
            foreach (string line in lines)
            {
                string text = line.Trim();
                if (text.Length == 0 || text.StartsWith("#") || text.StartsWith(";") || text.StartsWith("["))
                {
                    continue;
                }
                int separator = text.IndexOf('=');
                if (separator <= 0)
                {
                    return Finish(ERROR_INSTALL_PACKAGE_INVALID, "This installation package is not valid: " + package + ".");
                }
                properties[text.Substring(0, separator).Trim()] = text.Substring(separator + 1).Trim();
            }
            if (commandLineProperties != null)
            {
                foreach (KeyValuePair<string, string> property in commandLineProperties)
                {
                    properties[property.Key] = property.Value;
                }
            }
            string productCode, productVersion;
            if (!properties.TryGetValue("ProductCode", out productCode) || !ProductCodePattern.IsMatch(productCode)
                || !properties.TryGetValue("ProductVersion", out productVersion) || string.IsNullOrEmpty(productVersion))
            {
                return Finish(ERROR_INSTALL_PACKAGE_INVALID, "This installation package is not valid (ProductCode, ProductVersion): " + package + ".");
            }
            if (!properties.ContainsKey("ProductName"))
            {
                properties["ProductName"] = Path.GetFileNameWithoutExtension(package);
            }
            return ERROR_SUCCESS;
        }

        /// <summary>Writes the product's uninstall key, where a 32-bit package's product stands on this OS.</summary>
        private static void Register(Dictionary<string, string> properties, string source)
        {
            string productCode = properties["ProductCode"];
            string value;
            // Every product goes under Wow6432Node on a 64-bit OS, as a 32-bit package's product
            // would, while Windows Installer registers a 64-bit package's product under the native
            // key.
            string path = (Environment.Is64BitOperatingSystem ? UninstallPath32On64 : UninstallPath) + productCode;
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
            {
                key.SetValue("DisplayName", properties["ProductName"]);
                key.SetValue("DisplayVersion", properties["ProductVersion"]);
                key.SetValue("Publisher", properties.TryGetValue("Manufacturer", out value) && value != null ? value : string.Empty);
                if (key.GetValue("InstallDate") == null)
                {
                    key.SetValue("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
                }
                key.SetValue("InstallLocation", properties.TryGetValue("ARPINSTALLLOCATION", out value) && value != null ? value : string.Empty);
                key.SetValue("InstallSource", source ?? string.Empty);
                key.SetValue("UninstallString", "MsiExec.exe /X" + productCode);
                key.SetValue("ModifyPath", "MsiExec.exe /I" + productCode);
                key.SetValue("WindowsInstaller", 1);
                key.Flush();
            }
        }

        /// <summary>The product's uninstall key if Windows Installer registered it, in either registry view.</summary>
        private static RegistryKey OpenProductKey(string productCode)
        {
            foreach (string path in new[] { UninstallPath, UninstallPath32On64 })
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey(path + productCode);
                if (key != null && Equals(key.GetValue("WindowsInstaller"), 1))
                {
                    return key;
                }
                if (key != null)
                {
                    key.Close();
                }
            }
            return null;
        }

        /// <summary>Writes the outcome to the log file, if one was asked for, and gives the exit code.</summary>
        private static int Finish(int exitCode, string message)
        {
            if (!string.IsNullOrEmpty(logFile))
            {
                File.AppendAllText(logFile, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}{0:yyyy-MM-dd HH:mm:ss} Installation success or error status: {3}.{2}",
                    DateTime.Now, message, Environment.NewLine, exitCode));
            }
            if (exitCode != ERROR_SUCCESS)
            {
                Console.Error.WriteLine(message);
            }
            return exitCode;
        }
    }
}
