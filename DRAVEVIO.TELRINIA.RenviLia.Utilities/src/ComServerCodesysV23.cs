/*
 * Finds an installed executable and, when the COM type library registration under HKLM looks
 * broken, runs that executable with /RegServer to register it again. CheckAndRepair drives the
 * flow. GetAnyCodesysExe prefers the folder resolved from a product code and falls back to
 * scanning the install locations of registered products. IsComTypeLibraryValid inspects the type
 * library paths and interface keys in the registry. RegServer runs the process and logs its output
 * only on a non-zero exit.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
  public static class ComServerCodesysV23
  {
    /// <summary>
    /// Subfolder looked for under each registered product's install location, used only by the
    /// fallback search.
    /// </summary>
    private const string DIR_NAME_CODESYS = "CODESYS";

    private const string EXE_NAME_CODESYS = "Codesys.exe";

    // GUID des ist relativ fix, das Codesys Safety 1.5.6 MSI registriert die gleichen COM server (neben weiteren)
    private const string CODESYS_SAFETY_PRODUCTCODE = "{07976DRAVEVIO-1EBD-4A65-A7C7-155A0DC17173}";

    /// <summary>
    /// Both registry paths are opened relative to HKEY_LOCAL_MACHINE.
    /// </summary>
    private const string REG_KEY_CLASSES_INTERFACES = @"SOFTWARE\Classes\Interface";

    private const string REG_KEY_CLASSES_TYPELIB = @"SOFTWARE\Classes\TypeLib";

    // GUID der codesys COM TYPE LIBRARY, zu finden im TLB view (oleview.exe)
    private const string COM_TYPE_LIBRARY_GUID = "{682A20A5-63CB-43E3-B43B-8E5EF25A2DA4}";

    /// <summary>
    /// Every one of these interface GUIDs must appear as a subkey of the Interface key. They are
    /// written in upper case because they are compared against upper-cased subkey names.
    /// </summary>
    private static readonly List<string> COM_TYPE_LIBRARY_INTERFACES_GUIDS = new List<string>()
    {
      "{1AFED386-B4A5-4273-A9F9-6FDACA27A351}",
      "{314D0590-B273-4777-8FD6-94610ABED15A}",
      "{81ED5D1F-4269-45A4-9D43-D61A9474C941}",
      "{87D5205B-C36F-4808-9CC3-7CB246827E2C}",
      "{A692B59C-F698-4E80-A838-AB40112C00F6}",
      "{BB86E9BA-828C-4CEC-8B7F-D1DFC733838F}",
      "{FA4637EA-6DFF-46A5-A3D2-77C64EF17661}",
    };

    /// <summary>
    /// Does nothing when no executable is found or the registration is already valid. The repair
    /// runs once and its effect is not checked again.
    /// </summary>
    public static void CheckAndRepair()
    {
      string codesysExe = GetAnyCodesysExe();
      if (!string.IsNullOrEmpty(codesysExe))
      {
        if (!IsComTypeLibraryValid())
        {
          Log.Detailed.LogInformation("COM type library is corrupt. Try to repair with '" + codesysExe + "'");
          RegServer(codesysExe);
        }
      }
    }

    /// <summary>
    /// Blocks until the process exits. A non-zero exit code is only logged and nothing is thrown,
    /// so CheckAndRepair returns normally either way.
    /// </summary>
    private static void RegServer(string codesysExe)
    {
      Process process = new Process();
      process.StartInfo.UseShellExecute = false;
      process.StartInfo.FileName = codesysExe;
      process.StartInfo.Arguments = "/RegServer";
      process.StartInfo.CreateNoWindow = true;
      process.StartInfo.RedirectStandardOutput = true;
      process.StartInfo.RedirectStandardError = true;
      process.Start();
      var standardOutput = process.StandardOutput.ReadToEndAsync();
      var standardError = process.StandardError.ReadToEndAsync();
      process.WaitForExit();
      int exitCode = process.ExitCode;
      if (exitCode != 0)
      {
        Log.Detailed.LogInformation($"Registration of COM server '{codesysExe}' failed with {exitCode}");
        // Output is drained while waiting, so a registration tool that fills the redirected
        // pipe cannot block the wait.
        Log.Detailed.LogInformation("StandardOutput = " + standardOutput.Result.Trim());
        Log.Detailed.LogInformation("StandardError = " + standardError.Result.Trim());
      }
    }

    /// <summary>
    /// Gibt es ein Codesys, entweder nur das APM, oder aber das APM die Safety Installation?
    /// </summary>
    private static string GetAnyCodesysExe()
    {
      // The folder resolved from the product code wins; the product scan only runs when that
      // lookup yields null.
      string safetyCodesysExe = GetSafetyCodesysExe();
      if (safetyCodesysExe == null)
      {
        safetyCodesysExe = GetAnyNonSafetyCodesysExe();
      }

      return safetyCodesysExe;
    }

    /// <summary>
    /// Returns true only when every version subkey of the type library key names an existing file,
    /// and all listed interface keys exist. Example: with versions "1.0" and "2.0", if the path
    /// under 2.0 is missing, the loop breaks with proceed false and the result is false.
    /// </summary>
    private static bool IsComTypeLibraryValid()
    {
      bool ret = false;
      RegistryKey regKeyClassesTypelib = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REG_KEY_CLASSES_TYPELIB);
      if (regKeyClassesTypelib != null)
      {
        regKeyClassesTypelib = regKeyClassesTypelib.OpenSubKey(COM_TYPE_LIBRARY_GUID);
        // Starts as false, so a type library key with no version subkeys counts as invalid, just
        // like a missing key.
        bool proceed = false;
        if (regKeyClassesTypelib != null)
        {
          foreach (string typelibVersionSubkeyName in regKeyClassesTypelib.GetSubKeyNames())
          {
            // Registry.GetValue takes the full key name; the empty value name reads the key's
            // default value. The result is null when the key or value is absent.
            string typelibPath = Registry.GetValue(
                regKeyClassesTypelib.Name + @"\" + typelibVersionSubkeyName + @"\0\win32", string.Empty, null) as string;
            if (!string.IsNullOrEmpty(typelibPath) && File.Exists(typelibPath))
            {
              proceed = true;
            }
            else
            {
              proceed = false;
              Log.Detailed.LogInformation("CODESYS *.tlb does not exist '" + typelibPath + "'");
              break;
            }
          }
        }
        if (proceed)
        {
          // COM type library (entry in registry) was found, TLB registered themselves and exist
          regKeyClassesTypelib = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(REG_KEY_CLASSES_INTERFACES);
          if (regKeyClassesTypelib != null)
          {
            // Upper-casing the subkey names makes the Contains check insensitive to how each GUID
            // subkey name is cased.
            List<string> subKeyNamesUpper = regKeyClassesTypelib.GetSubKeyNames().Select(x => x.ToUpper()).ToList();
            ret = COM_TYPE_LIBRARY_INTERFACES_GUIDS.All(x => subKeyNamesUpper.Contains(x)); // Are ALL GUIDs present?

            if (!ret)
            {
              Log.Detailed.LogInformation("One of the COM interfaces is missing");
            }
          }
        }
      }

      return ret;
    }


    /// <summary>
    /// Walks the products in the order the dictionary yields them, and the first CODESYS folder
    /// that contains the executable wins. A folder without it is logged and the search moves on.
    /// The result is null when no folder matches.
    /// </summary>
    private static string GetAnyNonSafetyCodesysExe()
    {
      string codesysExe = null;
      List<string> productFolders = ABEnv.ABInstallationsRegistryEntry.GetInstalledABProductsInfo().Values?.Select(x => x.InstallLocation)?.ToList();
      foreach (string productFolder in productFolders)
      {
        string codesysFolder = Path.Combine(productFolder, DIR_NAME_CODESYS);
        if (Directory.Exists(codesysFolder))
        {
          // The search is recursive. Which match becomes exeFiles[0] follows the order
          // Directory.GetFiles returns.
          List<string> exeFiles = Directory.GetFiles(codesysFolder, EXE_NAME_CODESYS, SearchOption.AllDirectories).ToList();
          if (exeFiles.Count > 0) // should really alway be just one (not a list)
          {
            codesysExe = exeFiles[0];
            if (exeFiles.Count > 1)
            {
              Log.Detailed.LogCriticalWithoutException($"Found {exeFiles.Count}x {EXE_NAME_CODESYS} below '{codesysFolder}'");
            }
            break;
          }

          Log.Detailed.LogCriticalWithoutException("GetAnyNonSafetyCodesysExe: Codesys.exe not found in '" + codesysFolder + "'");
        }
      }

      return codesysExe;
    }


    /// <summary>
    /// Returns null when the product code resolves to an empty or missing folder, or when no
    /// executable lies anywhere below it.
    /// </summary>
    private static string GetSafetyCodesysExe()
    {
      string codesysExe = null;
      string productFolder = InstallerUtilities.GetInstallationFolderPath(CODESYS_SAFETY_PRODUCTCODE);
      if (!string.IsNullOrEmpty(productFolder) && Directory.Exists(productFolder))
      {
        List<string> exeFiles = Directory.GetFiles(productFolder, EXE_NAME_CODESYS, SearchOption.AllDirectories).ToList();
        if (exeFiles.Count > 0) // should really always be just one (not a list)
        {
          codesysExe = exeFiles[0];
          if (exeFiles.Count > 1)
          {
            Log.Detailed.LogCriticalWithoutException($"Found {exeFiles.Count}x {EXE_NAME_CODESYS} below '{productFolder}'");
          }
        }
        else
        {
          Log.Detailed.LogCriticalWithoutException("GetSafetyCodesysExe: Codesys.exe not found in '" + productFolder + "'");
        }
      }
      return codesysExe;
    }
  }
}
