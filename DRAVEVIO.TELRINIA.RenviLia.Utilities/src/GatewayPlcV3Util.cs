/*
 * Locates gateway installations and manages the two Windows services that run them.
 * GetAllInstalledGateways scans each registered product's install location for a gateway
 * subfolder. GetCurrentGateway instead derives the gateway from the image paths of the two
 * services now registered. Both keep a gateway only when both executables exist and carry
 * parseable file versions. UpdateOrCreateServices then points the services at a chosen gateway,
 * creating them if absent, and starts them. AreServicesValid checks that both services exist with
 * an existing executable.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities.Models;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace DRAVEVIO.TELRINIA.RenviLia.Utilities
{
  public static class GatewayPlcV3Util
  {
    /// <summary>
    /// Service key names are used for both the registry lookups and the creation through sc.exe.
    /// </summary>
    private const string GATEWAY_SERVICENAME = "CODESYS Gateway V3";

    private const string SERVICECONTROL_SERVICENAME = "CODESYS ServiceControl";

    private const string GATEWAY_DISPLAYNAME_FORMAT = "CODESYS Gateway V3 Version {0}";

    private const string SERVICECONTROL_DISPLAYNAME_FORMAT = "CODESYS ServiceControl Version {0}";

    private const string DIR_NAME_GATEWAYPLC = "GatewayPLC";

    /// <summary>
    /// Failures are logged per folder and do not stop the scan. An empty list means no product
    /// folder held a complete, versioned gateway.
    /// </summary>
    public static List<GatewayPlcV3> GetAllInstalledGateways()
    {
      List<GatewayPlcV3> gateways = new List<GatewayPlcV3>();

      List<string> productFolders = ABEnv.ABInstallationsRegistryEntry.GetInstalledABProductsInfo().Values?.Select(x => x.InstallLocation)?.ToList();
      foreach (string productFolder in productFolders)
      {
        // The executable paths checked below come from the GatewayPlcV3 built on this subfolder.
        GatewayPlcV3 gateway = new GatewayPlcV3(Path.Combine(productFolder, DIR_NAME_GATEWAYPLC));
        if (File.Exists(gateway.GatewayServiceExePath) && File.Exists(gateway.ServiceControlExePath))
        {
          FileVersionInfo gatewayServiceExeFileVersionInfo = FileVersionInfo.GetVersionInfo(gateway.GatewayServiceExePath);
          FileVersionInfo serviceControlFileVersionInfo = FileVersionInfo.GetVersionInfo(gateway.ServiceControlExePath);
          if (!string.IsNullOrEmpty(gatewayServiceExeFileVersionInfo?.FileVersion) &&
              !string.IsNullOrEmpty(serviceControlFileVersionInfo?.FileVersion) &&
              System.Version.TryParse(gatewayServiceExeFileVersionInfo.FileVersion, out System.Version gatewayServiceVersion) &&
              System.Version.TryParse(serviceControlFileVersionInfo.FileVersion, out System.Version serviceControlVersion))
          {
            gateway.GatewayServiceVersion = gatewayServiceVersion;
            gateway.ServiceControlVersion = serviceControlVersion;
            gateways.Add(gateway);
          }
          else
          {
            Log.Detailed.LogCriticalWithoutException("GetCurrentGateway: Could not parse version '" + gatewayServiceExeFileVersionInfo?.FileVersion + "' or '" + serviceControlFileVersionInfo?.FileVersion + "' (directory='" + gateway.Directory + "')");
          }
        }
        else
        {
          Log.Detailed.LogCriticalWithoutException("GetAllInstalledGateways: Directory or *.exe missing in '" + productFolder + "'");
        }
      }

      return gateways;
    }

    /// <summary>
    /// Returns null in every failure case: a service is not registered, an executable file is
    /// missing, the two services live in different directories, or a version cannot be parsed.
    /// </summary>
    public static GatewayPlcV3 GetCurrentGateway()
    {
      GatewayPlcV3 gateway = null;

      // GetPath reads each service's ImagePath from the registry, with surrounding spaces and
      // double quotes trimmed; it yields null when the service or value is missing.
      string gatewayPath = WinServiceController.GetPath(GATEWAY_SERVICENAME);
      string serviceControlPath = WinServiceController.GetPath(SERVICECONTROL_SERVICENAME);
      if (!string.IsNullOrEmpty(gatewayPath) && !string.IsNullOrEmpty(serviceControlPath) && System.IO.File.Exists(gatewayPath) && System.IO.File.Exists(serviceControlPath))
      {
        // The directories are compared with ==, which is an exact, case-sensitive string
        // comparison.
        string gatewayPathDir = System.IO.Path.GetDirectoryName(gatewayPath);
        string serviceControlPathDir = System.IO.Path.GetDirectoryName(serviceControlPath);
        // Both entities must be located in the same directory
        if (gatewayPathDir == serviceControlPathDir)
        {
          gateway = new GatewayPlcV3(gatewayPathDir);
          FileVersionInfo gatewayServiceExeFileVersionInfo = FileVersionInfo.GetVersionInfo(gateway.GatewayServiceExePath);
          FileVersionInfo serviceControlFileVersionInfo = FileVersionInfo.GetVersionInfo(gateway.ServiceControlExePath);
          if (!string.IsNullOrEmpty(gatewayServiceExeFileVersionInfo?.FileVersion) &&
              !string.IsNullOrEmpty(serviceControlFileVersionInfo?.FileVersion) &&
              System.Version.TryParse(gatewayServiceExeFileVersionInfo.FileVersion, out System.Version gatewayServiceVersion) &&
              System.Version.TryParse(serviceControlFileVersionInfo.FileVersion, out System.Version serviceControlVersion))
          {
            gateway.GatewayServiceVersion = gatewayServiceVersion;
            gateway.ServiceControlVersion = serviceControlVersion;
          }
          else
          {
            Log.Detailed.LogCriticalWithoutException("GetCurrentGateway: Could not parse version '" + gatewayServiceExeFileVersionInfo?.FileVersion + "' or '" + serviceControlFileVersionInfo?.FileVersion + "' (directory='" + gateway.Directory + "')");
            // Reset so that a caller never receives a gateway without both versions set.
            gateway = null;
          }
        }
        else
        {
          Log.Detailed.LogInformation("GetCurrentGateway: Different directory, gateway='" + gatewayPath + "', service control='" + serviceControlPath + "'");
        }
      }
      else
      {
        Log.Detailed.LogInformation("GetCurrentGateway: Invalid path to '" + gatewayPath + "' or '" + serviceControlPath + "'");
      }

      return gateway;
    }

    /// <summary>
    /// Both services are created or updated before either is started, so each start sees the final
    /// path and display name. Start failures are logged inside WinServiceController.Start, not
    /// thrown.
    /// </summary>
    public static void UpdateOrCreateServices(GatewayPlcV3 gateway)
    {
      // A null version formats as an empty string, for example "CODESYS Gateway V3 Version ".
      List<WinService> services = new List<WinService>()
      {
        new WinService(GATEWAY_SERVICENAME, gateway.GatewayServiceExePath) {DisplayName = string.Format(GATEWAY_DISPLAYNAME_FORMAT, gateway.GatewayServiceVersion)},
        new WinService(SERVICECONTROL_SERVICENAME, gateway.ServiceControlExePath){DisplayName = string.Format(SERVICECONTROL_DISPLAYNAME_FORMAT, gateway.ServiceControlVersion)}
      };

      // The lambda binds to the private overload that takes a WinService, not to this method.
      services.ForEach(x => UpdateOrCreateServices(x));
      services.ForEach(x => WinServiceController.Start(x.Name));
    }

    public static bool AreServicesValid()
    {
      // Short-circuits: the gateway service is not checked once the service control check fails.
      return IsServiceControlValid() && IsGatewayServiceValid();
    }

    private static bool IsServiceControlValid()
    {
      return IsServiceValid(SERVICECONTROL_SERVICENAME);
    }

    private static bool IsGatewayServiceValid()
    {
      return IsServiceValid(GATEWAY_SERVICENAME);
    }

    /// <summary>
    /// An existing service is stopped before its path and display name change. It is left stopped
    /// here, and the caller starts it afterwards.
    /// </summary>
    private static void UpdateOrCreateServices(WinService service)
    {
      if (WinServiceController.Exists(service.Name))
      {
        Log.Detailed.LogInformation("Service '" + service.Name + "' exists and will be updated");
        // Service stop is a prerequisite for successful update/change of service
        if (WinServiceController.GetStatus(service.Name) != System.ServiceProcess.ServiceControllerStatus.Stopped)
        {
          WinServiceController.Stop(service.Name);
        }
        WinServiceController.SetPath(service.Name, service.Path);
        WinServiceController.SetDisplayName(service.Name, service.DisplayName);
      }
      else
      {
        // The new service is set to start automatically. A non-zero sc.exe exit code is only
        // logged.
        int exitcode = WinServiceController.Create(service);
        Log.Detailed.LogInformation($"Service '{service.Name}' does not exist and has been created with '{exitcode}'");
      }
    }

    /// <summary>
    /// Valid means registered with an image path that names an existing file. The version is not
    /// checked.
    /// </summary>
    private static bool IsServiceValid(string servicename)
    {
      bool isValid = false;
      if (WinServiceController.Exists(servicename))
      {
        string path = WinServiceController.GetPath(servicename);
        if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
        {
          isValid = true;
        }
      }
      return isValid;
    }
  }
}
