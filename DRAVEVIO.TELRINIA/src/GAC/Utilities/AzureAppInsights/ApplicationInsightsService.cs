/*
 * Sends usage events to Application Insights through one TelemetryClient set up in the
 * constructor, which also puts the shared active configuration on a server channel and adds
 * ApplicationInsightsFilter to its processor chain. The client context carries a per-user id kept
 * in the current user's registry, a fixed IP, the OS version string and a device type. Events go
 * out only while IsEnabled is true, with Version copied into the context just before each one.
 */
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Extensibility;
using Microsoft.ApplicationInsights.Extensibility.Implementation;
using Microsoft.ApplicationInsights.WindowsServer.TelemetryChannel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.AzureAppInsights
{
    public class ApplicationInsightsService
    {
        private TelemetryClient _telemetryClient;

        /// <summary>
        /// Defaults to false, so TrackEvent sends nothing until a caller sets it.
        /// </summary>
        public bool IsEnabled { get; set; }

        public string Version { get; set; }

        public ApplicationInsightsService(string key)
        {
            InitializeTelemetryClient(key);
        }

        private void InitializeTelemetryClient(string key)
        {
            // TelemetryConfiguration.Active is process-wide and is also what the parameterless
            // TelemetryClient below uses, so this server channel carries this client's events.
            ServerTelemetryChannel serverTelemetryChannel = new ServerTelemetryChannel();
            serverTelemetryChannel.Initialize(TelemetryConfiguration.Active);
            TelemetryConfiguration.Active.TelemetryChannel = serverTelemetryChannel;

            _telemetryClient = new TelemetryClient()
            {
                InstrumentationKey = key
            };
            _telemetryClient.Context.User.Id = GetUserId();

            //The IP address of the client device. The IP address is an IPv4 or IPv6 address. Use | session.Location.Ip | instead. This property is for legacy client data only.
            _telemetryClient.Context.Location.Ip = "0.0.0.0";

            //Name of the operating system on which the monitored application is running.
            _telemetryClient.Context.Device.OperatingSystem = Environment.OSVersion.VersionString;
            _telemetryClient.Context.Device.Type = GetDeviceType();

            #region RoleName and RoleInstance telemetry processor

            // Each new instance of this service appends one more filter to the shared chain and
            // rebuilds it.
            TelemetryProcessorChainBuilder builder = TelemetryConfiguration.Active.TelemetryProcessorChainBuilder;
            builder.Use((next) => new ApplicationInsightsFilter(next));
            builder.Build();

            #endregion
        }

        private void InitializeDynamicContext()
        {
            // Read at send time, so a Version set after construction still reaches the next event.
            _telemetryClient.Context.Component.Version = Version;
        }

        public void TrackEvent(string eventName, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            if (IsEnabled)
            {
                InitializeDynamicContext();
                _telemetryClient.TrackEvent(eventName, properties, metrics);
            }
        }

        public void Flush()
        {
            if (_telemetryClient != null)
            {
                _telemetryClient.Flush();

                // Allow some time for flushing before shutdown.
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Returns the id stored under a current-user registry key or, when none is stored, saves
        /// the new GUID there and returns it; any failure opening, reading or writing the key
        /// returns null instead.
        /// </summary>
        private string GetUserId()
        {
            string id = Guid.NewGuid().ToString();

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Path.Combine(Constants.RegFolderSoftware, Constants.RegDefaultSoftwarePath, Constants.RegFolderPersonalization), true))
                {
                    object value = key.GetValue(Constants.AnonymousUserId);
                    if (value != null)
                    {
                        id = value.ToString();
                    }
                    else
                    {
                        key.SetValue(Constants.AnonymousUserId, id);
                    }
                }
            }
            catch
            {
                return null;
            }

            return id;
        }

        private string GetDeviceType()
        {
            // Any OS name containing server in any casing yields Sv; all others, including a null
            // or empty name, yield PC.
            string deviceType = "PC"; //Desktop
            string osName = CommonUtility.GetOSName();
            if (!string.IsNullOrEmpty(osName) && osName.ToUpper().Contains("Server".ToUpper()))
            {
                deviceType = "Sv";
            }

            return deviceType;
        }
    }
}
