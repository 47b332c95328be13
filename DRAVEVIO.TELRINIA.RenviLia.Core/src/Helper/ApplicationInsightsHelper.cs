using System.Collections.Generic;

using DRAVEVIO.TELRINIA.RenviLia.Core.AzureAppInsights;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.Helper
{
    public sealed class ApplicationInsightsHelper
    {
        private ApplicationInsightsHelper() { }

        /// <summary>
        /// SendDataToAzure method overload.
        /// </summary>
        /// <param name="events">Event names whose values need to be send to application insights.</param>
        /// <param name="properties"> Custom properties to be send to app insights.</param>
        public static void SendDataToAzure(IReadOnlyCollection<string> events, IDictionary<string, string> properties = null)
        {
            // A null or empty list sends nothing and is not an error.
            if (events == null || events.Count == 0)
            {
                return;
            }

            foreach (var item in events)
            {
                // Each event is sent by itself with the same properties and no metrics.
                SendDataToAzure(item, properties, null);
            }
        }

        /// <summary>
        /// SendDataToAzure method overload.
        /// </summary>
        /// <param name="eventName">Event names whose values need to be send to application insights.</param>
        /// <param name="properties"> Custom properties to be send to app insights.</param>
        /// <param name="metrics">Custom matrix to be send to app insights.</param>
        public static void SendDataToAzure(string eventName, IDictionary<string, string> properties, IDictionary<string, double> metrics)
        {
            // Events with no name are dropped quietly and are never passed on to the telemetry
            // client.
            if (string.IsNullOrEmpty(eventName))
            {
                return;
            }

            ApplicationInsightsServiceInstanceManager.Instance.TrackEvent(eventName, properties, metrics);
        }

        /// <summary>
        /// Flush the Azure application insight instance and send all event.
        /// </summary>
        /// <remarks>
        /// Recommended to call once after sending all event datas.
        /// </remarks>
        public static void Flush()
        {
            // Events may be held in a buffer until they are flushed, so call this once after the
            // last event, before the process ends.
            ApplicationInsightsServiceInstanceManager.Instance.Flush();
        }
    }
}
