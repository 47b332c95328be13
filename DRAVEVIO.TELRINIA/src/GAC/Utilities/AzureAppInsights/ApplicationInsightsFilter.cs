/*
 * Strips the cloud role name and role instance from each non-null telemetry item, then passes it
 * to the next processor in the chain; every item, null included, is forwarded, so this filter
 * never drops telemetry.
 */
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;

namespace DRAVEVIO.TELRINIA.GAC.Utilities.AzureAppInsights
{
    public class ApplicationInsightsFilter : ITelemetryProcessor
    {
        private readonly ITelemetryProcessor _next;

        public ApplicationInsightsFilter(ITelemetryProcessor next)
        {
            // next TelemetryProcessor in the chain
            _next = next;
        }

        public void Process(ITelemetry item)
        {
            if (item != null)
            {
                item.Context.Cloud.RoleInstance = null;
                item.Context.Cloud.RoleName = null;
            }
            _next.Process(item);
        }
    }
}
