/*
 * Collects a domain, user name and a second secret from the user, checks them, and finds a way to
 * reach the link passed to the constructor through the system proxy. When OK is clicked with both
 * required boxes filled, the values are turned into byte arrays by CryptographyAlgorithm.Encrypt
 * and AllDifferentCases is called. It tries up to nine credential setups in a fixed order, and
 * each makes a live request and decrypts the arrays again. The first setup whose request gets a
 * response fills NetCreds and IsLoginAccepted. FormDialogResult is kept separately from the form's
 * own DialogResult: Load sets it to None, the buttons set OK or Cancel, and FormClosed turns a
 * leftover None into Cancel.
 */
#region Using Directives

using System;
using System.Net;
using System.Security;
using System.Text;
using System.Windows.Forms;

using DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager.Properties;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;

#endregion

namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
   public partial class LoginForm : Form
   {
      /// <summary>
      /// Target URL for the test requests; it stays empty until the constructor replaces it with
      /// its argument.
      /// </summary>
      private string componentDownloadLink = string.Empty;

      public LoginForm(string compDownloadLink)
      {
         // Builds the controls and wires the Leave, Click, Load and FormClosed handlers before the
         // link is stored.
         this.InitializeComponent();
         this.componentDownloadLink = compDownloadLink;
      }

      #region Public Attribute(s)

      /// <summary>
      /// Set only by btnOk_Click, and only when both required boxes are filled; otherwise they stay
      /// null.
      /// </summary>
      internal byte[] UserName { get; private set; }
      internal byte[] UserDomain { get; private set; }
      /// <summary>
      /// Passed to AllDifferentCases as byteUserPwd, so each case that decrypts a password reads it
      /// from here.
      /// </summary>
      internal byte[] UserDwp { get; private set; }

      /// <summary>
      /// Mirrors the outcome without relying on Form.DialogResult: OK once btnOk is clicked, Cancel
      /// after btnCancel or a close while still None.
      /// </summary>
      public DialogResult FormDialogResult { get; private set; }
      /// <summary>
      /// True only when AllDifferentCases returned a credential, so it always matches NetCreds !=
      /// null after an OK attempt.
      /// </summary>
      public bool IsLoginAccepted { get; private set; }

      #endregion

      #region Events

      /// <summary>
      /// Marks the box with an error icon when it is left empty; whitespace alone counts as filled
      /// here.
      /// </summary>
      private void txtbxUsername_Leave(object sender, EventArgs e)
      {
         if (String.IsNullOrEmpty(txtbxUsername.Text))
         {
            errorProviderWrong.SetError(txtbxUsername, "Field cannot be blank");
         }
         else
         {
            // Clear removes every error on the provider, so filling this box also removes a mark
            // left on txtbxDwp.
            errorProviderWrong.Clear();
         }
      }

      /// <summary>
      /// Same check as txtbxUsername_Leave; its Clear likewise removes the mark on the other box.
      /// </summary>
      private void txtbxDwp_Leave(object sender, EventArgs e)
      {
         if (String.IsNullOrEmpty(txtbxDwp.Text))
         {
            errorProviderWrong.SetError(txtbxDwp, "Field cannot be blank");
         }
         else
         {
            errorProviderWrong.Clear();
         }
      }

      private void btnOk_Click(object sender, EventArgs e)
      {
         // Set before validation, so it stays OK even when the message below is shown and the form
         // stays open.
         this.FormDialogResult = DialogResult.OK;

         // Trimmed value, or empty when the box holds only whitespace; for example "  bob " gives
         // "bob" and "   " gives "".
         string userName = !String.IsNullOrEmpty(txtbxUsername.Text) && !String.IsNullOrEmpty(txtbxUsername.Text.Trim())
            ? txtbxUsername.Text.Trim()
            : string.Empty;

         string userDwp = !String.IsNullOrEmpty(txtbxDwp.Text) && !String.IsNullOrEmpty(txtbxDwp.Text.Trim())
            ? txtbxDwp.Text.Trim()
            : string.Empty;

         // Domain is optional: an empty result still goes through and is encrypted like the other
         // two values.
         string domain = !String.IsNullOrEmpty(txtbxUsername.Text) && !String.IsNullOrEmpty(txtbxDomain.Text.Trim())
            ? txtbxDomain.Text.Trim()
            : string.Empty;


         // Only user name and the txtbxDwp value are required; the form stays open so the user can
         // correct them.
         if (String.IsNullOrEmpty(userName) || String.IsNullOrEmpty(userDwp))
         {
            Utility.DisplayMessage("Either username or password is empty.", this);
         }
         else
         {
            this.UserName = CryptographyAlgorithm.Encrypt(userName);
            this.UserDwp = CryptographyAlgorithm.Encrypt(userDwp);
            // Must be set before AllDifferentCases runs, because cases 2, 3, 4 and 8 read
            // this.UserDomain directly instead of taking it as a parameter.
            this.UserDomain = CryptographyAlgorithm.Encrypt(domain);

            Uri destinationUri = null;
            // The TryCreate result is ignored: on failure destinationUri stays null,
            // WebRequest.Create then throws inside each case, and every case returns null.
            Uri.TryCreate(this.componentDownloadLink, UriKind.RelativeOrAbsolute, out destinationUri);

            this.NetCreds = AllDifferentCases(UserName, UserDwp, destinationUri);
            // The form closes whether or not a credential was found; callers tell the two outcomes
            // apart by this flag.
            this.IsLoginAccepted = this.NetCreds != null;

            this.Close();

         }
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
         // Recorded before Close so FormClosed sees Cancel rather than None.
         this.FormDialogResult = DialogResult.Cancel;
         this.Close();
      }

      #endregion

      #region Properties

      /// <summary>
      /// The credential from the first case that got a response, or null when none did or no OK
      /// attempt reached AllDifferentCases.
      /// </summary>
      public NetworkCredential NetCreds { get; private set; }

      #endregion

      private void LoginForm_Load(object sender, EventArgs e)
      {
         // Runs after the constructor; resetting to None lets FormClosed tell a button close from
         // a window close.
         this.Icon = Resources.Logo_DRAVEVIO;
         this.FormDialogResult = DialogResult.None;
      }

      private void LoginForm_FormClosed(object sender, FormClosedEventArgs e)
      {
         // A close from the title bar or Alt+F4 leaves None, which is reported as Cancel.
         if (this.FormDialogResult == DialogResult.None)
         {
            this.FormDialogResult = DialogResult.Cancel;
         }
      }

        /// <summary>
        /// Runs the case methods one after another and stops at the first that returns a
        /// credential, so later cases make no request once one succeeds. The order is 6, 9, 7, 8,
        /// 5, 4, 3, 1, 2: the default-credential cases come first, then those built from the
        /// entered values. Each case catches its own exceptions, so the outer catch only covers
        /// failures outside them, such as logging. Every call can do a blocking request on the UI
        /// thread.
        /// </summary>
        internal NetworkCredential AllDifferentCases(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            try
            {
                Log.Detailed.LogInformation("******************************************************");
                Log.Detailed.LogInformation("Calling all cases of Network Credentials to Authenticate Proxy server.");

                // Cases 6 and 9 ignore byteUsername and byteUserPwd and use the process's default
                // credentials.
                NetworkCredential netCredentials = this.GetNetworkCredCase6(byteUsername, byteUserPwd, desturl);
                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase9(byteUsername, byteUserPwd, desturl);
                }

                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase7(byteUsername, byteUserPwd, desturl);
                }

                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase8(byteUsername, byteUserPwd, desturl);
                }

                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase5(byteUsername, byteUserPwd, desturl);
                }

                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase4(byteUsername, byteUserPwd, desturl);
                }

                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase3(byteUsername, byteUserPwd, desturl);
                }

                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase1(byteUsername, byteUserPwd, desturl);
                }

                if (netCredentials == null)
                {
                    netCredentials = this.GetNetworkCredCase2(byteUsername, byteUserPwd, desturl);
                }

                Log.Detailed.LogInformation("******************************************************");
                return netCredentials;
            }
            catch (Exception Ex)
            {
                // Any exception here is logged and reduced to a null result, which leaves
                // IsLoginAccepted false.
                Log.Detailed.LogInformation("Calling all cases of Network Credentials fails. {0}", Ex.Message);
            }

            return null;
        }

        /// <summary>
        /// User name and password without a domain, set on both the request and its proxy. If Proxy
        /// is null, that assignment throws and the catch returns null. A status that GetResponse
        /// turns into an exception counts as failure; any returned response counts as success.
        /// </summary>
        private NetworkCredential GetNetworkCredCase1(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                string username = CryptographyAlgorithm.Decrypt(byteUsername);
                string password = CryptographyAlgorithm.Decrypt(byteUserPwd);

                netCredentials = new NetworkCredential(username, password);
                WebRequest webRequest = WebRequest.Create(desturl);
                webRequest.Credentials = (netCredentials);
                webRequest.Proxy.Credentials = (netCredentials);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using Case1 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case1 Only UserName and Password Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Case1 is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Failed to get Network Credentials using Case1 Only UserName and Password. {0}", Ex.Message);
            }
            finally
            {
                // Closing the response releases its connection; it runs on success and failure
                // alike.
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Same as Case1 but adds the domain from this.UserDomain, which may be empty when the
        /// domain box was left blank.
        /// </summary>
        private NetworkCredential GetNetworkCredCase2(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                string username = CryptographyAlgorithm.Decrypt(byteUsername);
                string password = CryptographyAlgorithm.Decrypt(byteUserPwd);
                string domain = CryptographyAlgorithm.Decrypt(this.UserDomain);

                netCredentials = new NetworkCredential(username, password, domain);
                WebRequest webRequest = WebRequest.Create(desturl);
                webRequest.Credentials = (netCredentials);
                webRequest.Proxy.Credentials = (netCredentials);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using Case2 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case 2 Use Domian Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Network Credential Case2 is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network Credentials using Case 2 Use Domian fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Builds a CredentialCache entry for Basic on desturl, but the request and proxy receive
        /// the plain credential, as in Case2.
        /// </summary>
        private NetworkCredential GetNetworkCredCase3(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                string username = CryptographyAlgorithm.Decrypt(byteUsername);
                string password = CryptographyAlgorithm.Decrypt(byteUserPwd);
                string domain = CryptographyAlgorithm.Decrypt(this.UserDomain);

                netCredentials = new NetworkCredential(username, password, domain);
                CredentialCache myCache = new CredentialCache();
                myCache.Add(desturl, "Basic", netCredentials);
                WebRequest webRequest = WebRequest.Create(desturl);
                webRequest.Credentials = (netCredentials);
                webRequest.Proxy.Credentials = (netCredentials);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using case3 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case3 Use Credential Cache Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Case3 Use Credential Cache is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network Credentials using Case3 Use Credential Cache fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Unlike Case3, the cache itself is set on the request and proxy, so a credential is given
        /// only for an NTLM challenge matching the cache entry.
        /// </summary>
        private NetworkCredential GetNetworkCredCase4(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                string username = CryptographyAlgorithm.Decrypt(byteUsername);
                string password = CryptographyAlgorithm.Decrypt(byteUserPwd);
                string domain = CryptographyAlgorithm.Decrypt(this.UserDomain);

                netCredentials = new NetworkCredential(username, password, domain);
                CredentialCache myCache = new CredentialCache();
                myCache.Add(desturl, "NTLM", netCredentials);
                WebRequest webRequest = WebRequest.Create(desturl);
                webRequest.Credentials = (myCache);
                webRequest.Proxy.Credentials = (myCache);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using case4 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network credentials using Case4 adding it to cache using NTLM authentication passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response received using Case4 adding it to cache using NTLM authentication is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network credentials using Case4 adding it to cache using NTLM authentication fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Sends the user name and password as a preset HTTP Basic Authorization header addressed
        /// to the destination server, not to the proxy. The value is Base64 of UTF-8
        /// "user:password"; for example "bob" and "x" give "Basic Ym9iOng=". The returned
        /// credential is built from the same values so the caller can reuse it.
        /// </summary>
        private NetworkCredential GetNetworkCredCase5(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                WebRequest webRequest = WebRequest.Create(desturl);

                string username = CryptographyAlgorithm.Decrypt(byteUsername);
                string password = CryptographyAlgorithm.Decrypt(byteUserPwd);

                netCredentials = new NetworkCredential(username, password);
                byte[] bytes = new UTF8Encoding().GetBytes(username + ":" + password);
                // Set before GetResponse; the header must be in place before the request is sent.
                webRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(bytes);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using case 5 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case 5 Add Authorization Header Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Case 5 Add Authorization Header is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network Credentials using Case 5 Add Authorization Header fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Uses CredentialCache.DefaultCredentials, the current security context's credentials, for
        /// both request and proxy; no entered value is decrypted.
        /// </summary>
        private NetworkCredential GetNetworkCredCase6(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                WebRequest webRequest = WebRequest.Create(desturl);
                // On every path netCredentials stays at its initial null.
                webRequest.Credentials = (CredentialCache.DefaultCredentials);
                webRequest.Proxy.Credentials = (CredentialCache.DefaultCredentials);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using case 6 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials usingCase 6 Using Default Credentials Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Case 6 Using Default Credentials is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network Credentials using Case 6 Using Default Credentials fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Same as Case1, but the password is copied character by character into a SecureString and
        /// passed to NetworkCredential's SecureString constructor.
        /// </summary>
        private NetworkCredential GetNetworkCredCase7(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                // The SecureString is filled from a decrypted plain string, so the password still
                // exists as an ordinary string and char array too.
                SecureString secureStringPassWd = new SecureString();
                var allchars = CryptographyAlgorithm.Decrypt(byteUserPwd).ToCharArray();
                foreach (char passwordChar in allchars)
                {
                    secureStringPassWd.AppendChar(passwordChar);
                }

                string username = CryptographyAlgorithm.Decrypt(byteUsername);

                netCredentials = new NetworkCredential(username, secureStringPassWd);
                WebRequest webRequest = WebRequest.Create(desturl);
                webRequest.Credentials = (netCredentials);
                webRequest.Proxy.Credentials = (netCredentials);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using case7 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case7 Using Secure string Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Case7 Using Secure string is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network Credentials using Case7 Using Secure string fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null){ objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Combines Case7's SecureString password with the domain from this.UserDomain, as Case2
        /// does for the plain string.
        /// </summary>
        private NetworkCredential GetNetworkCredCase8(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                SecureString secureStringPassWd = new SecureString();
                var allchars = CryptographyAlgorithm.Decrypt(byteUserPwd).ToCharArray();
                foreach (char passwordChar in allchars)
                {
                    secureStringPassWd.AppendChar(passwordChar);
                }

                string username = CryptographyAlgorithm.Decrypt(byteUsername);
                string domain = CryptographyAlgorithm.Decrypt(this.UserDomain);

                netCredentials = new NetworkCredential(username, secureStringPassWd, domain);
                WebRequest webRequest = WebRequest.Create(desturl);
                webRequest.Credentials = (netCredentials);
                webRequest.Proxy.Credentials = (netCredentials);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using case8 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials usingCase8 Using Secure string and domain Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Case8 Using Secure string and domain is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network Credentials using Case8 Using Secure string and domain fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }

        /// <summary>
        /// Uses CredentialCache.DefaultNetworkCredentials for request and proxy; if the request
        /// gets a response, that default credential object is returned rather than one made from
        /// the entered values.
        /// </summary>
        private NetworkCredential GetNetworkCredCase9(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential netCredentials = null;
            WebResponse objResponse = null;
            try
            {
                WebRequest webRequest = WebRequest.Create(desturl);
                // Assigned before the request so the same object is set on request and proxy and
                // is also the result on success.
                netCredentials = CredentialCache.DefaultNetworkCredentials;
                webRequest.Credentials = (netCredentials);
                webRequest.Proxy.Credentials = (netCredentials);
                objResponse = webRequest.GetResponse();
                if (objResponse != null)
                {
                    Log.Detailed.LogInformation("The response using case 9 is {0}", objResponse.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case 9 Using Default Network Credentials Passes.");
                }
                else
                {
                    netCredentials = null;
                    Log.Detailed.LogInformation("The response recieved using Case 9 Using Default Network Credentials is null.");
                }
            }
            catch (Exception Ex)
            {
                netCredentials = null;
                Log.Detailed.LogInformation("Network Credentials using Case 9 Using Default Network Credentials fails. {0}", Ex.Message);
            }
            finally
            {
                if (objResponse != null) { objResponse.Close(); objResponse = null; }
            }

            return netCredentials;
        }
    }
    
}
