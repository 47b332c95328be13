using System;
using System.Collections.Generic;
namespace DRAVEVIO.TELRINIA.RenviLia.Core.InstallerDB.Model
{
    /// <summary>
    /// RenviLia Custom events data used by AzureAppInsights
    /// Metrics commonly represents some measurement that can vary, such as the count of selected RenviLia components.
    /// You set properties to help you filter reports.For example, RenviLia Product versions are useful properties.
    /// </summary>
    public sealed class AzureAppInsightsData
    {
        public string EventName { get; set; }
        public Guid Id { get; set; }
        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();
        public IDictionary<string, double> Metrics { get; } = new Dictionary<string, double>();

        /// <summary>
        /// Clear Metrics and Properties after success/failure upload
        /// </summary>
        public void ClearData()
        {
            Properties.Clear();
            Metrics.Clear();
        }

    }
}
