using DRAVEVIO.TELRINIA.RenviLia.Utilities.Models;
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Text;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
  /// <summary>
  /// Service queries read the registry directly, and changes are made through sc.exe.
  /// </summary>
  internal static class WinServiceController
  {
    private const string SC_EXE = @"%WINDIR%\System32\sc.exe";

    // Always use Registry, the ServiceController caches the services - this failed with very old .net framework
    public static bool Exists(string serviceName)
    {
      bool exists = false;
      RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services");
      if (key != null)
      {
        // Contains is case-sensitive here, while Windows service names are not, so the name must
        // match the registry key's case.
        exists = key.GetSubKeyNames().Contains(serviceName);
      }
      return exists;
    }


    public static int Create(WinService service)
    {
      StringBuilder arguments = new StringBuilder();
      // Quotes are stripped from the values so that each one stays inside its own quoted argument.
      // Before binpath, start and displayname, sc.exe expects "name=" with a space after it, so
      // a space separates each value from its option.
      arguments.Append("create \"" + StripQuotes(service.Name) + "\" binpath= \"" + StripQuotes(service.Path) + "\" start= auto");
      if (!string.IsNullOrEmpty(service.DisplayName))
      {
        arguments.Append(" displayname= \"" + StripQuotes(service.DisplayName) + "\"");
      }

      return RunScExe(arguments.ToString());
    }


    public static int Delete(string servicename)
    {
      // sc.exe delete
      string arguments = "delete \"" + StripQuotes(servicename) + "\"";
      return RunScExe(arguments);
    }


    // Throws InvalidOperationException when the service name is invalid 
    public static ServiceControllerStatus GetStatus(string serviceName)
    {
      // The status is read when the ServiceController is created, with no caching across calls.
      return new ServiceController(serviceName).Status;
    }


    public static void Start(string serviceName)
    {
      try
      {
        // Start failures, for example on an already running service, are logged and swallowed.
        new ServiceController(serviceName)?.Start();
      }
      catch (Exception ex)
      {
        Log.Detailed.LogError(ex, "Failed to start service $'" + serviceName + "'");
      }
    }


    public static void Stop(string serviceName)
    {
      try
      {
        new ServiceController(serviceName)?.Stop();
      }
      catch (Exception ex)
      {
        Log.Detailed.LogError(ex, "Failed to stop service '" + serviceName + "'");
      }
    }


    public static string GetDisplayName(string serviceName)
    {
      string displayName = null;
      RegistryKey key = GetServiceRegistryKey(serviceName);
      if (key != null)
      {
        // A missing DisplayName value falls back to the service name.
        if (key.GetValueNames().Contains("DisplayName"))
        {
          displayName = (string)key.GetValue("DisplayName");
        }
        else
        {
          // Display Name not defined, the service is referenced by it's name, instead
          displayName = serviceName;
        }
      }

      return displayName;
    }


    public static string GetPath(string serviceName)
    {
      string path = null;
      RegistryKey key = GetServiceRegistryKey(serviceName);
      if (key != null)
      {
        if (key.GetValueNames().Contains("ImagePath"))
        {
          // Surrounding spaces and quotes are trimmed, so a quoted path such as "\"C:\\x\\a.exe\""
          // becomes C:\x\a.exe; a path that includes arguments would keep them.
          path = (key.GetValue("ImagePath") as string)?.Trim(new char[] { ' ', '"' });
        }
      }

      return path;
    }


    public static int SetDisplayName(string servicename, string displayname)
    {
      // sc.exe config
      // may be used to edit (change) displayname, reassign path, change start type, etc.. 
      string arguments = "config \"" + StripQuotes(servicename) + "\" displayname= \"" + StripQuotes(displayname) + "\"";
      return RunScExe(arguments);
    }


    public static int SetPath(string servicename, string path)
    {
      // sc.exe config
      // may be used to edit (change) displayname, reassign path, change start type, etc.. 
      string arguments = "config \"" + StripQuotes(servicename) + "\" binpath= \"" + StripQuotes(path) + "\"";
      return RunScExe(arguments);
    }


    /// <summary>
    /// Will return a null key if serivce does not exist, instead of an exception
    /// </summary>
    private static RegistryKey GetServiceRegistryKey(string serviceName)
    {
      RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services");
      RegistryKey serviceKey = null;
      if (key != null && key.GetSubKeyNames().Contains(serviceName))
      {
        serviceKey = key.OpenSubKey(serviceName);
      }

      return serviceKey;
    }


    /// <summary>
    /// Keeps a value inside its quoted sc.exe argument
    /// </summary>
    private static string StripQuotes(string value)
    {
      return value?.Replace("\"", string.Empty);
    }


    /// <summary>
    /// Alternatives: 
    ///   https://social.msdn.microsoft.com/Forums/vstudio/en-US/a914369f-b69c-4755-bef5-f5719f655a79/sc-configdisplayname-by-c
    ///   https://docs.microsoft.com/en-us/windows/win32/api/winsvc/nf-winsvc-changeserviceconfiga
    /// </summary>
    private static int RunScExe(string arguments)
    {
      // Same run pattern as RegServer: waits for the exit, then reads the output only if it
      // failed.
      Process process = new Process();
      process.StartInfo.UseShellExecute = false;
      process.StartInfo.FileName = System.Environment.ExpandEnvironmentVariables(SC_EXE);
      process.StartInfo.Arguments = arguments;
      process.StartInfo.CreateNoWindow = true;
      process.StartInfo.RedirectStandardOutput = true;
      process.StartInfo.RedirectStandardError = true;
      process.Start();
      process.WaitForExit();
      int exitCode = process.ExitCode;
      if (exitCode != 0)
      {
        Log.Detailed.LogInformation($"SC.exe '{arguments}' failed with {exitCode}");
        Log.Detailed.LogInformation("StandardOutput = " + process.StandardOutput.ReadToEnd().Trim());
        Log.Detailed.LogInformation("StandardError = " + process.StandardError.ReadToEnd().Trim());
      }

      return exitCode;
    }
  }
}
