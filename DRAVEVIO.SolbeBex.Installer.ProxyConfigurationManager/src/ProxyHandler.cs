using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.Logging;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
	/// <summary>
	/// Handles attempts and information on configuring proxy
	/// </summary>
	public class ProxyHandler
	{
		#region private members

		/// <summary>
		/// The counter is per instance and never reset. After three failed manual attempts, later
		/// calls on the same handler show no dialog.
		/// </summary>
		private int noOfAttempts;
		#endregion

		#region public members
		/// <summary>
		/// No of attempts to be tried for the configuration of proxy 
		/// </summary>
		public const int NoOfAttemptsToBeTried = 3;

		/// <summary>
		/// Gets or sets the address of the proxy software configured.
		/// </summary>
		public string ProxyAddress { get; set; }

		/// <summary>
		/// Gets or sets the port address of the proxy software configured.
		/// </summary>
		public int ProxyPortAddress { get; set; }
        #endregion

        private string componentDownloadLink = string.Empty;

        /// <summary>
        /// Initializes new instance of <see cref="ProxyHandler"/> class
        /// </summary>
        /// <param name="compDownloadLink">component download link</param>
        public ProxyHandler(string compDownloadLink)
        {
            componentDownloadLink = compDownloadLink;
        }
		

		/// <summary>
		/// Gets or sets a value indicating whether proxy settings windows is cancelled.
		/// </summary>
		public bool IsProxySettingsCancelled { get; set; }

		/// <summary>
		/// Auto Detects the proxy setting
		/// </summary>
		public void AutoDetectProxySettings()
		{
			 
		}

		/// <summary>
		/// Manually Configures the proxy settings
		/// </summary>
		public void ManuallyConfigureProxySettings()
		{
			 
		}

		/// <summary>
		/// Gets the proxy settings to download the component
		/// </summary>
		/// <param name="componentName">component name</param>
		/// <param name="errorDescription">error description</param>
		/// <param name="isSkipAutoDetectingProxy"> is skip auto detecting proxy </param>
		public void GetProxySettingsToDownloadComponent(string componentName, string errorDescription, bool isSkipAutoDetectingProxy = false)
		{
			Log.Detailed.LogInformation("Initializing Proxy configuration settings to download component {0}.", componentName);
            
            // One form instance serves auto-detect and every manual dialog, so status, address and
            // port carry over between them.
            ProxyConfigurationForm proxyConfigFrm = new ProxyConfigurationForm(componentDownloadLink); 
			if (isSkipAutoDetectingProxy)
			{
				Log.Detailed.LogInformation("Skipping automatically detecting proxy to download the component {0}.", componentName);
				Log.Detailed.LogInformation("Manually launching the proxy configuration to download the component {0}.", componentName);
				// Forces the manual branch below without any network lookup.
				proxyConfigFrm.ProxyConfigurationStatus = ProxyConfiguredStatus.NoProxyFound;
			}
			else
			{
				// First Attempt -- > Auto Detect Settings
				Log.Detailed.LogInformation("Automatically detecting proxy to download the component {0}.", componentName);
                proxyConfigFrm.AutoDetectProxySettings(errorDescription);
            }

			if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Passed)
			{
				Log.Detailed.LogInformation("Proxy configuration through auto detect settings is successful.");
                ProxyAddress = proxyConfigFrm.GetProxyAddressConfigured;
				ProxyPortAddress = proxyConfigFrm.GetProxyPortAddress;
				Log.Detailed.LogInformation("Proxy address detected is {0}.", ProxyAddress);
				if (!string.IsNullOrEmpty(ProxyPortAddress.ToString()))
				{
					Log.Detailed.LogInformation("Port address detected is {0}.", ProxyPortAddress.ToString());
				}
			}
			else if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Failed ||
					  proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.NoProxyFound)
			{
				Log.Detailed.LogInformation("Proxy configuration through auto detect settings is failed.");
				Log.Detailed.LogInformation("Displaying configuration form to the user to set the configuration manually.");
				Log.Detailed.LogInformation("Initializing manual proxy configuration of component {0}.", componentName);
				ShowManualProxyConfigRecursiveWhenFailed(proxyConfigFrm);
            }

			// When auto-detect passes, the form is never shown and FormDialogResult is still None
			// here, so this is false.
			IsProxySettingsCancelled = proxyConfigFrm.FormDialogResult == DialogResult.Cancel;
		}

		/// <summary>
		/// Shows manual proxy configuration recursively when failed
		/// </summary>
		/// <param name="proxyConfigFrm">proxy configuration managed</param>
		private void ShowManualProxyConfigRecursiveWhenFailed(ProxyConfigurationForm proxyConfigFrm)
		{
			// The counter starts at 0, so the log shows attempts 0, 1 and 2, and at most three
			// dialogs appear.
			if (proxyConfigFrm != null && noOfAttempts < NoOfAttemptsToBeTried)
			{
				Log.Detailed.LogInformation("Attempt {0} : Launching Proxy configuration form for the user to enter proxy settings manually.", noOfAttempts);
				proxyConfigFrm.ShowDialog();
                // OK with Passed ends the retries. OK with Failed or NoProxyFound shows the dialog
                // again. Cancel stops at once.
                if (proxyConfigFrm.FormDialogResult == DialogResult.OK)
                {
                    if(proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Passed)
                    {
                        Log.Detailed.LogInformation("Proxy configuration through manual settings is passed.");
                        ProxyAddress = proxyConfigFrm.GetProxyAddressConfigured;
                        ProxyPortAddress = proxyConfigFrm.GetProxyPortAddress;
                    }
                    else if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Failed ||
                             proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.NoProxyFound)
                    {
                        Log.Detailed.LogInformation("Proxy configuration through manual settings is failed.");
                        // Recursion depth is bounded by NoOfAttemptsToBeTried.
                        noOfAttempts++;
                        ShowManualProxyConfigRecursiveWhenFailed(proxyConfigFrm);
                    }
                }
                else if (proxyConfigFrm.FormDialogResult == DialogResult.Cancel)
                {
                    IsProxySettingsCancelled = true;
                    Log.Detailed.LogInformation("Proxy configuration through manual settings is cancelled by the user.");
                }
			}
		}
	}
}
