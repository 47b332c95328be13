using System;
using System.Windows.Forms;
using System.Net;
using System.Text;

namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
 internal partial class ProxyConfigurationUserControl : UserControl
 {
  private HttpWebResponse httpWebResponse;
  private WebRequest webRequest;
  StringBuilder sbMsg;
  private string destinationDownloadUrl;
  private int numberOfAttempts;
  
  /// <summary>
        /// This property returns the (Accepted/Cancelled) result of Dialog given to the User.
  /// </summary>
  public DialogResult FormDialogResult
  {
   get;
   private set;
  }

  /// <summary>
  /// Returns the status of the proxy configuration.
  /// </summary>
  public ProxyConfiguredStatus ProxyConfigurationStatus {
   get;
   internal set;
  }


  public string GetProxyAddressConfigured
  {
   get;
   private set;
  }

  public int GetProxyPortAddress
  {
   get;
   private set;
  }


  public string DestinationUrl
  {
   get { return destinationDownloadUrl; }
   set { destinationDownloadUrl = value; }
  }

  private string pacUri = "http://wpad/wpad.dat";
  public ProxyConfigurationUserControl()
  {
   InitializeComponent();
  }


  public ProxyConfigurationUserControl(string destinationUrl)
  {
   InitializeComponent();
   destinationDownloadUrl = destinationUrl;
  }


  internal bool HasErrors()
  {
   return false;
  }

  public void ConfigureProxyWithUserInputs()
  {
   // Manual settings win when that option is selected; the script option is used only when its
   // address text is not empty, otherwise nothing runs and the status is unchanged.
   if (rbManualConfig.Checked)
   {
    ManuallySetProxySettings();
   }
   else if (rbPACScript.Checked && !string.IsNullOrEmpty(tbPACScriptAddress.Text ))
   {
    AutoDetectProxySettings(tbPACScriptAddress.Text);

   }
  }


  /// <summary>
  /// This event handler will close the proxy configuration dialogbox and reset the dialogresult to cancel
  /// </summary>
  /// <param name="sender"></param>
  /// <param name="e"></param>
  private void btnCancel_Click(object sender, EventArgs e)
  {
   FormDialogResult = System.Windows.Forms.DialogResult.Cancel;
  }

  /// <summary>
  /// 1. Gets the proxy addresses from the PAC script (by default the WPAD script) for the destination url
  /// 2. Tries to connect to the destination url through each proxy address using a web request
  /// 3. If no proxy is found the status is set to NoProxyFound
  /// 4. if fails sets the status to Failed and shows the error!
  /// </summary>
  /// <param name="pacScriptUri"></param>
  public void AutoDetectProxySettings(string pacScriptUri = null)
  {
   try
   {
    sbMsg = new StringBuilder();
    // A null argument falls back to the WPAD script address; an empty string is passed through as
    // is.
    string pacScript = (pacScriptUri == null) ? pacUri : pacScriptUri; // based on the configured script.
    
    //Get the proxy address and procedure for checking the connection
    string proxyAddressString = ProxyUtility.GetProxyUsingDnsMethod(DestinationUrl, pacScript);
    if (proxyAddressString != null)
    {
     // The lookup result may hold several proxies separated by semicolons; each is tried in turn
     // against the destination.
     bool anyProxyPassed = false;
     // An address and port kept from an earlier run are dropped, so the first proxy of this run is
     // stored; its port is in the address.
     GetProxyAddressConfigured = null;
     GetProxyPortAddress = 0;
     foreach (string address in proxyAddressString.Split(';'))
     {
      try
      {
      webRequest = WebRequest.Create(DestinationUrl);

      //Set the proxy settings
      if (address != null)
      {
       sbMsg.Append("Proxy Address is  " + address);
       sbMsg.AppendLine();
       webRequest.Proxy = new WebProxy(address);

       //checking the response to is there any connection with the given address!
       httpWebResponse = (HttpWebResponse)webRequest.GetResponse();
        ProxyConfigurationStatus = ProxyConfiguredStatus.Passed;
        anyProxyPassed = true;
        // Only the first proxy that answered is kept; later successes update the status and label
        // but not the stored address.
        GetProxyAddressConfigured = (string.IsNullOrEmpty( GetProxyAddressConfigured))?address:GetProxyAddressConfigured;
       lblConfigStatusResult.Text = "Request was successful and staus code is " + httpWebResponse.StatusCode;
       sbMsg.Append("Request was successful and staus code is " + httpWebResponse.StatusCode);
       sbMsg.AppendLine();
       sbMsg.Append("");
       sbMsg.AppendLine();


      }

      }
      catch (WebException ex)
      {
       if (!anyProxyPassed)
       {
        lblConfigStatusResult.Text = string.Format("Error: {0}", ex.Message);
       }
       sbMsg.Append(string.Format("Error: {0}", ex.Message));
       sbMsg.AppendLine();
      }
     }
     if (!anyProxyPassed)
     {
      ProxyConfigurationStatus = ProxyConfiguredStatus.Failed;
     }

    }
    else
    {
      ProxyConfigurationStatus = ProxyConfiguredStatus.NoProxyFound;
      lblConfigStatusResult.Text = "No Proxy found";
      sbMsg.Append("No Proxy found");
      sbMsg.AppendLine();
    }

   }
   catch (Exception ex)
   {

      ProxyConfigurationStatus = ProxyConfiguredStatus.Failed;
    //This is particularly for an scenario, if the proxy configuration that the User has chosen is not going to work.
    lblConfigStatusResult.Text =  string.Format("Error: {0}",ex.Message);
    sbMsg.Append(string.Format("Error: {0}", ex.Message));
    sbMsg.AppendLine();

    // The response field is not cleared between runs, so this can report the status code of an
    // earlier request.
    string statusCode = (httpWebResponse != null) ? httpWebResponse.StatusCode.ToString() : "No Status Code";
    sbMsg.Append("exception and sttaus code is " + statusCode);
    sbMsg.AppendLine();
   }
   finally
   {
    if (webRequest != null)
    {
     // Only the reference is dropped; a WebRequest has nothing to close, unlike the response
     // below.
     webRequest = null;
    }
    if (httpWebResponse != null)
    {
     // The response stays assigned after closing, so the next run's catch and finally still see
     // it.
     httpWebResponse.Close();
    }

   }
  }


  /// <summary>
  /// This will be called if wants to check the connection manually with the Inputs given by the User.
  /// if fails we should give the option to enter the settings again!
  /// </summary>
  private void ManuallySetProxySettings()
  {
   try
   {
     sbMsg = new StringBuilder();
    string proxyAddress = tbProxyAddress.Text;
    int portAddress = 0;
    if (!string.IsNullOrEmpty(tbPortAddress.Text))
    {
     // Text that is not a number leaves the port at 0, which means the proxy is built without an
     // explicit port.
     int.TryParse(tbPortAddress.Text, out portAddress);
    }

    webRequest = WebRequest.Create(DestinationUrl);
    if (!string.IsNullOrEmpty(proxyAddress))
    {
     sbMsg.Append("Proxy Address given by user is  " + proxyAddress);
     sbMsg.AppendLine();
     // The address is recorded before the test request, so it stays set even when the request
     // fails.
     GetProxyAddressConfigured = proxyAddress;
     // A port of 0 uses the address alone, so a port written into the address text still applies.
     if (portAddress != 0)
     {
      sbMsg.Append("Port Address given by user is  " + portAddress);
      webRequest.Proxy = new WebProxy(proxyAddress, portAddress);
      GetProxyPortAddress = portAddress;
     }
     else
     {
      webRequest.Proxy = new WebProxy(proxyAddress);
      GetProxyPortAddress = portAddress;
     }


     //Invokes the DOWNLOAD URL by trying with the given settings 
     httpWebResponse = (HttpWebResponse)webRequest.GetResponse();
     ProxyConfigurationStatus = ProxyConfiguredStatus.Passed;
     lblConfigStatusResult.Text = "Request was successful and staus code is " + httpWebResponse.StatusCode;
     sbMsg.Append("Request was successful and staus code is " + httpWebResponse.StatusCode);
     sbMsg.AppendLine();
     sbMsg.Append("");
     sbMsg.AppendLine();

    }
    else
    {
     lblConfigStatusResult.Text = "No Proxy Found";
     ProxyConfigurationStatus = ProxyConfiguredStatus.NoProxyFound;
    }
   }
   catch (Exception ex)
   {
    ProxyConfigurationStatus = ProxyConfiguredStatus.Failed;
    lblConfigStatusResult.Text = string.Format("Error: {0}", ex.Message);
    sbMsg.Append(string.Format("Error: {0}", ex.Message));
    sbMsg.AppendLine();
    string statusCode = (httpWebResponse != null) ? httpWebResponse.StatusCode.ToString() : "No Status Code";
    sbMsg.Append("exception and sttaus code is " + statusCode);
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

  private void ProxyConfigurationForm_Load(object sender, EventArgs e)
  {
   // None marks "no button pressed yet"; closing the form turns it into Cancel.
   FormDialogResult = DialogResult.None;
  }

  private void ProxyConfigurationForm_FormClosed(object sender, FormClosedEventArgs e)
  {
    if (FormDialogResult == DialogResult.None)
   {
    FormDialogResult = DialogResult.Cancel;
   }
  }
 }
}
