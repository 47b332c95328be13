using System.Windows.Forms;
using System.Net;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
 /// <summary>
 /// This class performs the full process of -> Auto detection -> Manual configuration -> Login Handling
 /// </summary>
 public class ProxyAndLoginHandler
 {
  private bool isCredentialsNeeded = true;
  private string componentDownloadLink = string.Empty;
  public ProxyAndLoginHandler(string compDownloadLink, bool isCredentialsNeeded)
  {
   componentDownloadLink = compDownloadLink;
   this.isCredentialsNeeded = isCredentialsNeeded;
  }

  public bool IsProxySettingsCancelled {
   get;
   set;
  }
  private bool hasUserConfiguredCreds;
  public bool HasUserConfiguredCredentials
  {
   get
   {
    return hasUserConfiguredCreds;
   }
  }
  private int noOfAttempts;

  public void AutoDetectProxySettings()
  {
   
  }


  public void ManuallyConfigureProxySettings()
  {
   
  }


  /// <summary>
  /// This method will auto detect the proxy setting first and if fails will go for manual proxy settings from the User.
  /// This is also the common method or the entry point for the proxy configuration!
  /// </summary>
  public void GetProxySettingsToDownloadComponent(string componentName, bool isSkipAutoDetectingProxy = false)
  {
   ErrorBase.WriteToLog(string.Format("Initializing Proxy configuration settings to download component {0}.", componentName));
   ProxyConfigurationDialog proxyConfigFrm = new ProxyConfigurationDialog(componentDownloadLink, isCredentialsNeeded);
   // When credentials are needed, auto detection is always skipped so the user sees the dialog and
   // can log in.
   if (isSkipAutoDetectingProxy|| isCredentialsNeeded)
   {
    ErrorBase.WriteToLog(string.Format("Skipping automatically detecting proxy to download the component  {0}.", componentName));
    ErrorBase.WriteToLog(string.Format("Manually launching the proxy configuration to download the component {0}.", componentName));
    // Setting NoProxyFound sends the flow straight to the manual dialog below.
    proxyConfigFrm.ProxyConfigurationStatus = ProxyConfiguredStatus.NoProxyFound;
   }
   else
   {
    ErrorBase.WriteToLog(string.Format("Automatically detecting proxy to download the component {0}.", componentName));
    proxyConfigFrm.AutoDetectProxySettings();
   }

   if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Passed)
   {
    ErrorBase.WriteToLog("Proxy configuration thruogh auto detect settings is successfull.");
    ProxyAddress = proxyConfigFrm.ProxyAddressConfigured;
    ProxyPortAddress = proxyConfigFrm.ProxyPortAddress;
    ErrorBase.WriteToLog(string.Format("Proxy address detected is {0}.", ProxyAddress));
    // An int never turns into an empty string, so this log line is always written, with 0 when no
    // port was given.
    if (!string.IsNullOrEmpty(ProxyPortAddress.ToString()))
    {
     ErrorBase.WriteToLog(string.Format("Port address detected is {0}.", ProxyPortAddress.ToString()));
    }
    
   }
   else if(proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Failed || proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.NoProxyFound)
   {
    ErrorBase.WriteToLog("Proxy configuration thruogh auto detect settings is failed.");
    ErrorBase.WriteToLog("Displaying configuration form to the User to set the configuration manually by the User.");
    ErrorBase.WriteToLog(string.Format("Initializing manual proxy configuration of component {0}.", componentName));
    // If fails should give the chance to configure proxy manually by the user as, it may cathc the wrong server when multiple proxyies are there
    ShowManualProxyConfigRecursiveWhenFailed(proxyConfigFrm);
   }
  }


  public byte[] UserSecuredName { get; private set; }
  public byte[] UserSecuredDwp { get; private set; }
  public byte[] UserDomain { get; private set; }

  public NetworkCredential UserNetworkCredential { get; set; }

  public string ProxyAddress { get; set; }

  public int ProxyPortAddress { get; set; }


  private void ShowManualProxyConfigRecursiveWhenFailed(ProxyConfigurationDialog proxyConfigFrm)
  {

   // At most NoOfAttemptsToBeTried dialogs are shown; the counter lives on the handler, so a
   // second call on the same instance continues from the previous count.
   if (proxyConfigFrm != null && noOfAttempts < NoOfAttemptsToBeTried)
   {
    // The counter starts at 0, so the attempts are logged as 0, 1 and 2.
    ErrorBase.WriteToLog(string.Format("Attempt {0} : Launching Proxy configuration form for the user to enter proxy settings manually.", noOfAttempts));
    proxyConfigFrm.ShowDialog();
    if (proxyConfigFrm.FormDialogResult == DialogResult.OK)
    {
     if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Passed)
     {
      // A passed proxy test with login not accepted keeps neither the proxy nor the credentials
      // and shows no further attempt.
      if (CollectLoginInformation(proxyConfigFrm))
      {
       ErrorBase.WriteToLog("Proxy configuration through manual settings is passed.");
       ProxyAddress = proxyConfigFrm.ProxyAddressConfigured;
       ProxyPortAddress = proxyConfigFrm.ProxyPortAddress;
      }
     }
     else if (proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.Failed||proxyConfigFrm.ProxyConfigurationStatus == ProxyConfiguredStatus.NoProxyFound)
     {
      ErrorBase.WriteToLog("Proxy configuration thruogh manual settings is failed.");
      noOfAttempts++;
      // A fresh dialog is built for each retry so no values are carried over from the failed
      // attempt.
      proxyConfigFrm = new ProxyConfigurationDialog(componentDownloadLink, isCredentialsNeeded);
      ShowManualProxyConfigRecursiveWhenFailed(proxyConfigFrm);
      return;
     }
    }
    else if (proxyConfigFrm.FormDialogResult == DialogResult.Cancel)
    {
     // Cancel stops retrying at once; any other result that is not OK ends the retries without
     // setting this flag.
     IsProxySettingsCancelled = true;
     ErrorBase.WriteToLog("Proxy configuration thruogh manual settings is cancelled by the user.");
    }
   }
   // This runs only at the level that does not retry, taking the value from the last dialog.
   hasUserConfiguredCreds = proxyConfigFrm.HasUserConfiguredCredentials;
   
  }


  /// <summary>
  /// Takes over the login information from the dialog if the login was accepted.
  /// </summary>
  /// <param name="proxyConfigFrm"></param>
  private bool CollectLoginInformation(ProxyConfigurationDialog proxyConfigFrm)
  {
   if (proxyConfigFrm.IsLoginAccepted){ 
    UserSecuredName = proxyConfigFrm.UserName;
    UserSecuredDwp = proxyConfigFrm.UserDwp;
    UserDomain = proxyConfigFrm.UserDomain;
    UserNetworkCredential = proxyConfigFrm.NetCreds;
    ErrorBase.WriteToLog("Login is succesfull.");
    return true;
   }
   return false;
  }


  /// <summary>
  /// Used as an exclusive upper bound on noOfAttempts, giving three dialogs in total.
  /// </summary>
  public const int NoOfAttemptsToBeTried = 3;
 }
}
