using System;
using System.Net;
using System.Text;
using System.Windows.Forms;

using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager.Properties;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
	internal partial class ProxyConfigurationForm : Form
	{
		/// <summary>
		/// Gets or sets the status of result the configuration status
		/// </summary>
		public ProxyConfiguredStatus ProxyConfigurationStatus { get; internal set; }

		/// <summary>
		/// Gets the result of the dialog form that was show for configuring the proxy.
		/// </summary>
		public DialogResult FormDialogResult { get; private set; }

		/// <summary>
		/// Gets the proxy address configured through autoDetect
		/// </summary>
		public string GetProxyAddressConfigured { get; private set; }

		/// <summary>
		/// Gets the proxy port configured through autoDetect
		/// </summary>
		public int GetProxyPortAddress { get; private set; }

        /// <summary>
        /// Gets or sets the Destination url
        /// </summary>
        public string DestinationUrl
        {
            get { return destinationDownloadUrl; }
            set { destinationDownloadUrl = value; }
        }


        /// <summary>
        /// PACScript Uri
        /// </summary>
        private string pacUri = "http://wpad/wpad.dat";

        /// <summary>
        /// Initializes new instance of <see cref="ProxyConfigurationForm"/> class
        /// </summary>
        /// <param name="destinationUrl">destination url</param>
        public ProxyConfigurationForm(string destinationUrl)
        {
            InitializeComponent();
            destinationDownloadUrl = destinationUrl;
        }

		/// <summary>
		/// Handle event for Ok button
		/// </summary>
		/// <param name="sender">sending object</param>
		/// <param name="e">event arguments</param>
		private void btnOk_Click(object sender, EventArgs e)
        {
			// OK is recorded before the attempt, so a failed attempt still closes with OK. The
			// handler then decides whether to retry from ProxyConfigurationStatus, not from this
			// result.
			FormDialogResult = DialogResult.OK;
            // If neither option is chosen, or the script address is empty, no request is made and
            // ProxyConfigurationStatus keeps the value from the previous attempt.
            if (rbManualConfig.Checked)
            {
                ManuallySetProxySettings();
            } 
            else if (rbPACScript.Checked && !string.IsNullOrEmpty(tbPACScriptAddress.Text))
            {
                // The user's text replaces the default script address. "No Proxy Found" is
                // reported only when WinHTTP returns no proxy string.
                AutoDetectProxySettings("No Proxy Found", tbPACScriptAddress.Text);
            }
			this.Close();
        }

		/// <summary>
		/// Handle event for cancel button
		/// </summary>
		/// <param name="sender">sending object</param>
		/// <param name="e">event arguments</param>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			FormDialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Auto detect the proxy settings using the method of DND
		/// </summary>
		/// <param name="errorDescription">error description</param>
		public void AutoDetectProxySettings(string errorDescription, string pacScriptUri = null)
		{
			try
			{
				sbMsg = new StringBuilder();
				// Only null falls back to pacUri. An empty string is passed on as it is.
				string uri = pacScriptUri ?? pacUri;
                                                                string proxyAddr = ProxyUtility.GetProxyUsingDnsMethod(DestinationUrl, uri);
                if (proxyAddr != null)
                {
                    // WinHTTP can return several proxies separated by semicolons, e.g.
                    // "a:8080;b:8080". They are tried in turn until one answers; only when the
                    // last one throws too does the catch below report the failure.
                    string[] proxyAddresses = proxyAddr.Split(';');
                    int untried = proxyAddresses.Length;
                    foreach (string proxy in proxyAddresses)
                    {
                        untried--;
                        webRequest = WebRequest.Create(DestinationUrl);
                        if (proxy != null)
                        {
                            sbMsg.Append("Proxy Address is " + proxy);
                            sbMsg.AppendLine();
                            webRequest.Proxy = new WebProxy(proxy);
                            // ServicePointManager is process-wide, so this also applies to every
                            // later connection in the installer.
                            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                            try
                            {
                                httpWebResponse = webRequest.GetResponse() as HttpWebResponse;
                            }
                            catch (WebException ex) when (untried > 0)
                            {
                                sbMsg.Append(string.Format("Error: {0}", ex.Message));
                                sbMsg.AppendLine();
                                continue;
                            }
                            ProxyConfigurationStatus = ProxyConfiguredStatus.Passed;
                            // Records the proxy that answered, in place of any address and port
                            // kept from an earlier call on the same form; its port is in the address.
                            GetProxyAddressConfigured = proxy;
                            GetProxyPortAddress = 0;
                            lblConfigStatusResult.Text = "Request was successful and status code is " + httpWebResponse.StatusCode.ToString();
                            sbMsg.Append("Request was successful and status code is " + httpWebResponse.StatusCode.ToString());
                            sbMsg.AppendLine();
                            sbMsg.Append("");
                            sbMsg.AppendLine();
                            break;
                        }
                    }
				}
				else
				{
					ProxyConfigurationStatus = ProxyConfiguredStatus.NoProxyFound;
					lblConfigStatusResult.Text = errorDescription;
					sbMsg.Append(errorDescription);
					sbMsg.AppendLine();
				}
            }
            catch (Exception ex)
            {
                ProxyConfigurationStatus = ProxyConfiguredStatus.Failed;
                lblConfigStatusResult.Text = string.Format("Error: {0}", ex.Message);
                sbMsg.Append(string.Format("Error: {0}", ex.Message));
                sbMsg.AppendLine();
                // httpWebResponse is a field, so it can still hold the response of an earlier entry
                // or an earlier call.
                string statusCodeMsg = httpWebResponse != null ? httpWebResponse.StatusCode.ToString() : "No Status Code";
                sbMsg.Append("exception and status code is " + statusCodeMsg);
                sbMsg.AppendLine();
            }
            finally
            {
                if (webRequest != null)
                {
                    // WebRequest is not disposable, so only the reference is dropped.
                    webRequest = null;
                }
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
            }
        }
       
        /// <summary>
		/// Manually Set proxy settings
		/// </summary>
        private void ManuallySetProxySettings()
        {
            try
            {
                sbMsg = new StringBuilder();
                string proxyAddrs = tbProxyAddress.Text;
                // An empty or non-numeric port leaves 0. That selects the single-string WebProxy,
                // which then needs any port inside the address, e.g. "proxy:8080".
                int portAddrs = 0;
                if (!string.IsNullOrEmpty(tbPortAddress.Text))
                {
                    int.TryParse(tbPortAddress.Text, out portAddrs);
                }

                webRequest = WebRequest.Create(DestinationUrl);

                if (!string.IsNullOrEmpty(proxyAddrs))
                {
                    sbMsg.Append("Proxy Address given by user is  " + proxyAddrs);
                    sbMsg.AppendLine();
                    // Recorded before the request, so the address is kept even when the request
                    // fails.
                    GetProxyAddressConfigured = proxyAddrs;
                    if (portAddrs != 0)
                    {
                        sbMsg.Append("Port Address given by user is  " + portAddrs.ToString());
                        webRequest.Proxy = new WebProxy(proxyAddrs, portAddrs);
                        // Stored here for a non-zero port and as 0 below, so no port of an
                        // earlier attempt stays.
                        GetProxyPortAddress = portAddrs;
                    }
                    else
                    {
                        webRequest.Proxy = new WebProxy(proxyAddrs);
                        GetProxyPortAddress = portAddrs;
                    }
                    ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                    httpWebResponse = webRequest.GetResponse() as HttpWebResponse;
                    ProxyConfigurationStatus = ProxyConfiguredStatus.Passed;
                    lblConfigStatusResult.Text = "Request was successful and status code is " + httpWebResponse.StatusCode.ToString();
                    sbMsg.Append("Request was successful and status code is " + httpWebResponse.StatusCode.ToString());
                    sbMsg.AppendLine();
                    sbMsg.Append("");
                    sbMsg.AppendLine();
                }
                else
                {
                    // An empty address counts as a failed manual attempt in ProxyHandler.
                    lblConfigStatusResult.Text = "No Proxy Found";
                    ProxyConfigurationStatus = ProxyConfiguredStatus.NoProxyFound;
                }
            }
            catch (Exception ex)
            {
                ProxyConfigurationStatus = ProxyConfiguredStatus.Failed;
                lblConfigStatusResult.Text =string.Format("Error: {0}", ex.Message);
                sbMsg.Append(string.Format("Error: {0}", ex.Message));
                sbMsg.AppendLine();
                string statusDesc = "No status code";
                if (httpWebResponse != null)
                {
                    statusDesc = httpWebResponse.StatusCode.ToString();
                }
                else
                {

                    // For an HTTP error such as 407, GetResponse throws before httpWebResponse is
                    // assigned, so the status code comes from the exception's response.
                    if (ex is WebException) 
                    {
                        HttpWebResponse response = ((WebException) ex).Response as HttpWebResponse;
                        if (response != null)
                            statusDesc = response.StatusCode.ToString();
                    }
                }
                sbMsg.Append("exception and status code is " + statusDesc);
                sbMsg.AppendLine();
            }
            finally
            {
                if (webRequest != null)
                {
                    webRequest = null;
                }
                if (httpWebResponse != null)
                {
                    httpWebResponse.Close();
                }
            }
        }


		/// <summary>
		/// Form load
		/// </summary>
		/// <param name="sender">sending object</param>
		/// <param name="e">event arguments</param>
		private void ProxyConfigurationForm_Load(object sender, EventArgs e)
        {

			Icon = Resources.Logo_DRAVEVIO;
			// None means "closed without pressing a button" until OK or Cancel sets it.
			FormDialogResult = DialogResult.None;
		}

		/// <summary>
		/// Form closed event
		/// </summary>
		/// <param name="sender">sending object</param>
		/// <param name="e">event arguments</param>
		private void ProxyConfigurationForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			// Closing through the title bar leaves None. Mapping it to Cancel makes ProxyHandler
			// treat it as a user cancel.
			if (FormDialogResult == DialogResult.None)
			{
				FormDialogResult = DialogResult.Cancel;
			}
		}

	}
}
