/*
 * Creates one shared ApplicationInsightsService the first time Instance is read and returns that
 * same object on every later read.
 */
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.TELRINIA.GAC.Utilities.AzureAppInsights;

namespace DRAVEVIO.TELRINIA.RenviLia.Core.AzureAppInsights
{
    public sealed class ApplicationInsightsServiceInstanceManager
    {
        private static ApplicationInsightsService _instance;
        private ApplicationInsightsServiceInstanceManager()
        {

        }

        public static ApplicationInsightsService Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Version and IsEnabled come from InstallerDataMgr only at creation, so later
                    // changes to those installer settings do not reach the cached service.
                    _instance = new ApplicationInsightsService("<instrumentation-key>")
                    {
                        Version = InstallerDataMgr.Instance.InstallerReleasedVersion,
                        IsEnabled = Utility.IsReadyForAnonymousUserDataCollection(InstallerDataMgr.Instance.AnonymousDataCollection)
                    };
                }
                return _instance;
            }
        }
    }
}
