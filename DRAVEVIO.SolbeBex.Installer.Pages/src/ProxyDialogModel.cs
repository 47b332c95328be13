using System;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common;
using DRAVEVIO.SolbeBex.Installer.DownloadManager;
using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager;
using DRAVEVIO.SolbeBex.Installer.Wizard.Common.XmlModel;

namespace DRAVEVIO.SolbeBex.Installer.Pages
{
    public abstract class ProxyDialogModel : AbstractPageModel
    {
        /// <summary>
        /// Indicates if the proxy configuration exception occurred 
        /// </summary>
        public bool IsProxyConfigExceptionOccurred { get; set; }
        /// <summary>
        /// Indicates if the cancel button of proxy configuration dialog is pressed
        /// </summary>
        public bool IsProxySettingsCancelled { get; set; }
        /// <summary>        
        /// Indicates if the proxy authentication exception occurred
        /// </summary>
        public bool IsProxyConfigLoginExcepOccurred { get; set; }

        /// <summary>
        /// Indicates if the cancel button of authentication dialog is pressed
        /// </summary>
        public bool IsProxyAuthenticationCancelled { get; set; }        

        /// <summary>
        /// Get and set the downloading component link
        /// </summary>
        public string ComponentDownloadLink { get; set; }

        private ProxyTestType proxyTestTypeDownload; 
        private bool useProxyConfigurations = false;

        public XmlTreeModelNodeStatusTypes CurrentComponentStatus = XmlTreeModelNodeStatusTypes.None;
        /// <summary>
        /// Shared by both handlers; the proxy address and credentials stored here are what later
        /// calls check to skip showing the forms again.
        /// </summary>
        public DownloadManagerBase downloadManagerBase = new DownloadManagerBase();        

        /// <summary>
        /// Initialize the class with WorkFlow Type.
        /// </summary>
        protected ProxyDialogModel( WizardWorkflowTypes workflowType ) : base( workflowType )
        {
        }

        /// <summary>
        /// To enable the proxy dialog, this value has to be set
        /// </summary>
        public void EnableProxySettings()
        {
            // Clears an earlier cancel so the proxy dialog can be offered again for the next
            // download.
            IsProxySettingsCancelled = false;
        }

        /// <summary>
        /// Check whether proxy configuration and authentication are enabled in the application settings
        /// </summary>
        private bool IsProxyConfigAndAuthenticationEnabled()
        {
            string isEnableProxyConfigAndAuthSetting = Utility.GetValueFromAppSettings(Constants.ConfigKey_EnableProxyConfigAndAuthSetting);
            // Only the text "true" in any letter case enables the feature; empty, missing or any
            // other value disables it.
            return (!String.IsNullOrEmpty(isEnableProxyConfigAndAuthSetting)) && isEnableProxyConfigAndAuthSetting.ToUpper().Equals("TRUE");
        }

        /// <summary>
        /// To get the proxy type and store in the proxyTestTypeDownload variable to configure the proxy.
        /// </summary>
        public void GetProxyConfigIfSetByUser()
        {
            string proxyTestTypeSetByUser = Utility.GetValueFromAppSettings(Constants.ConfigKey_ProxyTestType);
            // Matching is case-insensitive; an empty, missing or unrecognised value falls back to
            // None, which turns proxy configuration off.
            proxyTestTypeDownload = ( String.IsNullOrEmpty(proxyTestTypeSetByUser) ) ? ProxyTestType.None
                : proxyTestTypeSetByUser.ToUpper().Equals("MANUAL") ? ProxyTestType.Manual
                : proxyTestTypeSetByUser.ToUpper().Equals("AUTO") ? ProxyTestType.Auto
                : proxyTestTypeSetByUser.ToUpper().Equals("LOGIN") ? ProxyTestType.Login
                : ProxyTestType.None;

            // Must run before ConfigureProxyToDownloadPackages, which reads this flag and the test
            // type; until then the flag stays false and the type holds its default.
            useProxyConfigurations = (proxyTestTypeDownload != ProxyTestType.None);
            if (useProxyConfigurations)
            {
                Log.Detailed.LogInformation("User set the proxy configuration type to download the components is {0}.", proxyTestTypeDownload.ToString());
            }
        }

        /// <summary>
        /// To launch the login form handling to download the component
        /// </summary>
        /// <param name="compName">Component Name</param>
        public void HandleUserAuthenticationBeforeDownload(String compName)
        {
            // The checks run in priority order and only the first match acts, so the login form
            // opens only when the settings flag is on, no credential is held yet and the current
            // component is not already Done.
            if (!IsProxyConfigAndAuthenticationEnabled())
            {
                Log.Detailed.LogInformation("Proxy configuration and authentication settings are disabled.");
                Log.Detailed.LogInformation("This will suppress any proxy authentication exception occurred.");
            }
            else if((downloadManagerBase != null) && (downloadManagerBase.UserNetworkCredential != null))
            {
                    Log.Detailed.LogInformation("The network credentials are set to download components.");
            }
            else if(CurrentComponentStatus.Equals(XmlTreeModelNodeStatusTypes.Success))
            {
                    Log.Detailed.LogInformation("The current component {0} is downloaded succesfully. So preventing login form to show again.", compName);
            }                
            else if (IsProxyConfigLoginExcepOccurred || (proxyTestTypeDownload == ProxyTestType.Login))
            {
                // Reached after a proxy login exception or when the test type is Login, even if
                // the user has not been asked before.
                LoginHandler loginHandler = new LoginHandler();
                loginHandler.LaunchLoginForm(ComponentDownloadLink);
                // Every credential field is copied onto the shared download manager, so a
                // cancelled form may also overwrite earlier values with whatever the handler
                // holds.
                IsProxyAuthenticationCancelled = loginHandler.IsLoginFormCancelled;
                downloadManagerBase.SecuredUserDorwssap = loginHandler.UserSecuredDwp;
                downloadManagerBase.SecuredUserString = loginHandler.UserSecuredName;
                downloadManagerBase.UserDomain = loginHandler.UserDomain;
                downloadManagerBase.UserNetworkCredential = loginHandler.UserNetworkCredential;
            }          
        }

        /// <summary>
        /// To configure the proxy to download the component
        /// </summary>
        /// <param name="compName">Component Name</param>
        /// <param name="errorDescription">To pass the error, while configuring the proxy</param>
        public void ConfigureProxyToDownloadPackages(String compName, String errorDescription)
        {
            // Same priority chain as the login path, with one extra gate: an existing proxy
            // address or credential on the download manager suppresses the proxy form, so it is
            // asked for at most once while those values stay set.
            if (!IsProxyConfigAndAuthenticationEnabled())
            {
                Log.Detailed.LogInformation("Proxy configuration and authentication settings are disabled.");
                Log.Detailed.LogInformation("This will supress any proxy authentication exception occurred.");
            }
            else if((downloadManagerBase != null) && !String.IsNullOrEmpty(downloadManagerBase.DownloadMgrWebProxyAddress))
            {
                Log.Detailed.LogInformation("The proxy set to download components is {0}",downloadManagerBase.DownloadMgrWebProxyAddress);
            }
             else if((downloadManagerBase != null) && (downloadManagerBase.UserNetworkCredential != null))
            {
                    Log.Detailed.LogInformation("The network credentials alone are succesful in download components. So preventing proxy configuration form to show again. ");                    
            }
            else if(CurrentComponentStatus.Equals(XmlTreeModelNodeStatusTypes.Success))
            {
                    Log.Detailed.LogInformation("The current component {0} is downloaded succesfully. So preventing proxy configuration form to show again.", compName);                    
            }
            else if(IsProxyConfigExceptionOccurred || useProxyConfigurations)
            {
                // The form is opened only after an earlier proxy exception or when the configured
                // test type is Manual, Auto or Login.
                ProxyHandler proxyHandler = new ProxyHandler(ComponentDownloadLink);
                Log.Detailed.LogInformation("Configuring Proxy address to download the component {0}.", compName);
                // Only a Manual test type is passed as true here; Auto and Login both pass false.
                proxyHandler.GetProxySettingsToDownloadComponent(compName, errorDescription,(proxyTestTypeDownload == ProxyTestType.Manual));
                downloadManagerBase.DownloadMgrWebProxyAddress = proxyHandler.ProxyAddress;
                downloadManagerBase.DownloadMgrWebProxyPortAddress = proxyHandler.ProxyPortAddress;
                // Callers read this flag after the call to decide whether the user gave up on
                // proxy setup; it stays as it was whenever an earlier branch matched.
                IsProxySettingsCancelled = proxyHandler.IsProxySettingsCancelled;
            }
        }
       
    }
}
