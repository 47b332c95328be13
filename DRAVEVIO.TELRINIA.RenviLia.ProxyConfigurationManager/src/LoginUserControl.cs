/*
 * Collects a proxy user name, password and optional domain in a user control, then finds a way to
 * authenticate by trying a fixed series of credential styles against a download link. The checkbox
 * and IsCredentialsMandatory decide whether the credential fields are enabled, while the Leave
 * handlers and HasErrors mark blank fields when credentials are mandatory.
 * ConfigureNetworkCredentialsWithUserInputs trims and checks the inputs, keeps them only as
 * encrypted byte arrays, and calls AllDifferentCases, which runs the case methods in turn until
 * one returns a credential. That credential becomes NetCreds, and IsLoginAccepted records whether
 * any case produced one.
 */
using System;
using System.Net;
using System.Windows.Forms;
using DRAVEVIO.TELRINIA.RenviLia.Utilities;
using DRAVEVIO.SolbeBex.Installer.Utilities;
using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager;
using ErrorBase = DRAVEVIO.SolbeBex.Installer.VersionChecker.Utilities.ErrorBase;

namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
    public partial class LoginUserControl : UserControl
    {
        /// <summary>
        /// Target address for every test request made by the case methods; parsed into a Uri only
        /// when ConfigureNetworkCredentialsWithUserInputs runs.
        /// </summary>
        private string componentDownloadLink = string.Empty;
        /// <summary>
        /// When true, blank user name or password fields are flagged on Leave, and HasErrors can
        /// report success.
        /// </summary>
        private bool isCredentialsMandatory = false;
        /// <summary>
        /// Mirrors whether the credential fields are in use; kept in step by
        /// checkBox1_CheckedChanged and by the IsCredentialsMandatory setter.
        /// </summary>
        private bool hasUserConfiguredCredentials = false;
        /// <summary>
        /// Default contructor for LoginUserControl.
        /// </summary>
        public LoginUserControl()
        {
            // The designer leaves the credential panel disabled and the checkbox unchecked, so the
            // fields stay inactive until the box is checked or credentials are made mandatory.
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the ComponentDownloadLink in the LoginUserControl.
        /// </summary>
        public string ComponentDownloadLink 
        {
            get { return this.componentDownloadLink; }
            // No validation here; a value that Uri.TryCreate cannot parse later leaves the request
            // address null, and every case then fails when it creates its request.
            set { this.componentDownloadLink = value; }
        }

        /// <summary>
        /// Gets or sets flag to determine if credentials are mandatory.
        /// </summary>
        public bool IsCredentialsMandatory
        {
            get { return this.isCredentialsMandatory; }
            set 
            {
                // The backing flag is set first so that any Leave event fired by the changes below
                // already sees the new rule.
                this.isCredentialsMandatory = value;
                // Changing Checked raises checkBox1_CheckedChanged only when the value actually
                // differs; the two explicit assignments below keep the flag and the panel correct
                // even when no event fires.
                this.checkBox1.Checked = value;
                // Mandatory credentials lock the checkbox in the checked state so the user cannot
                // switch the fields off; turning the rule off unlocks it again.
                this.checkBox1.Enabled = !value;
                this.hasUserConfiguredCredentials = value;
                tableLayoutPanel2.Enabled = value;
            }
        }
        /// <summary>
        /// Parametrised constructor that accepts ComponentDownloadLink link to configure NetworkCredentials.
        /// </summary>
        /// <param name="compDownloadLink"></param>
        public LoginUserControl(string compDownloadLink)
        {
            // Controls must exist before any other member is used, so InitializeComponent runs
            // before the link is stored.
            InitializeComponent();
            this.componentDownloadLink = compDownloadLink;
        }

        /// <summary>
        /// The three byte arrays hold the output of CryptographyAlgorithm.Encrypt and are set only
        /// by ConfigureNetworkCredentialsWithUserInputs; the case methods decrypt them again for
        /// each attempt.
        /// </summary>
        internal byte[] UserName { get; private set; }
        /// <summary>
        /// Cases 2, 3, 4 and 8 read this property directly rather than taking it as a parameter, so
        /// it must be set before AllDifferentCases is called.
        /// </summary>
        internal byte[] UserDomain { get; private set; }
        internal byte[] UserDwp { get; private set; }

        /// <summary>
        /// Login Form Dialog Result.
        /// </summary>
        public DialogResult FormDialogResult { get; private set; }

        /// <summary>
        /// Determine if login form is successful or not.
        /// </summary>
        public bool IsLoginAccepted { get; private set; }

        /// <summary>
        /// Textbox user name leave event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtbxUsername_Leave(object sender, EventArgs e)
        {
            // Blank input is flagged only when credentials are mandatory; otherwise the method
            // goes straight to clearing the markers.
            if(this.isCredentialsMandatory)
            {
                // Only an empty string counts as blank here, so a field holding just spaces passes
                // this check but is later trimmed to empty and rejected by
                // ConfigureNetworkCredentialsWithUserInputs.
                if (String.IsNullOrEmpty(this.txtbxUsername.Text))
                {
                    errorProviderWrong.SetError(this.txtbxUsername, "Field cannot be blank");
                    errorProviderWrong.SetIconAlignment(this.txtbxUsername, ErrorIconAlignment.MiddleLeft);
                    // Returning skips the Clear below so the marker just set stays visible.
                    return;
                }
            }
            // ErrorProvider.Clear removes markers from every control it tracks, so leaving a
            // filled user name field also removes any marker on the password field.
            errorProviderWrong.Clear();
        }

        /// <summary>
        /// Text Box dwp leave event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtbxDwp_Leave(object sender, EventArgs e)
        {
            // Same rule as the user name handler, applied to the password box.
            if(this.isCredentialsMandatory)
            {
                if (String.IsNullOrEmpty(this.txtbxDwp.Text))
                {
                    errorProviderWrong.SetError(this.txtbxDwp, "Field cannot be blank");
                    errorProviderWrong.SetIconAlignment(this.txtbxDwp, ErrorIconAlignment.MiddleLeft);
                    return;
                }
            }
            // As above, this clears the markers on every field, not only the password box.
            errorProviderWrong.Clear();
        }

        /// <summary>
        /// Returns true if error provider has error.
        /// </summary>
        /// <returns>Returns true if error provider has error.</returns>
        internal bool HasErrors()
        {
            // Returns false only when credentials are mandatory and both the user name and the
            // password are non-empty; in every other case, including when credentials are
            // optional, it returns true.
            if (this.isCredentialsMandatory)
            {
                if (!string.IsNullOrEmpty(this.txtbxUsername.Text) && !string.IsNullOrEmpty(this.txtbxDwp.Text))
                {
                    // Calling both Leave handlers with the fields filled makes each reach Clear,
                    // so stale markers disappear before success is reported; the null EventArgs is
                    // never read by either handler.
                    txtbxUsername_Leave(this.txtbxUsername, null);
                    txtbxDwp_Leave(this.txtbxDwp, null);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Gets flag to determine if user has configured credentials.
        /// </summary>
        internal bool HasUserConfiguredCredentials
        {
            get
            {
                // True after the checkbox is checked or IsCredentialsMandatory is set to true, and
                // false again once the box is unchecked.
                return this.hasUserConfiguredCredentials;
            }
        }

        /// <summary>
        /// Configure NetworkCredentials object with user inputs.
        /// </summary>
        /// <returns>true if username/password is valid, false otherwise.</returns>
        public bool ConfigureNetworkCredentialsWithUserInputs()
        {
            // Marks the control's result as OK before the inputs are checked.
            FormDialogResult = DialogResult.OK;
            // Trimming turns whitespace-only input into an empty string, so "  bob  " becomes
            // "bob" while "   " becomes empty and fails the check below.
            string userName = (!string.IsNullOrEmpty(txtbxUsername.Text) && !string.IsNullOrEmpty(txtbxUsername.Text.Trim()) ? txtbxUsername.Text.Trim() : string.Empty);
            string userPwd = (!string.IsNullOrEmpty(txtbxDwp.Text) && !string.IsNullOrEmpty(txtbxDwp.Text.Trim()) ? txtbxDwp.Text.Trim() : string.Empty);
            // Domain is optional, so an empty domain does not stop the method; it is encrypted and
            // passed on like the other two values.
            string userDomain = (!string.IsNullOrEmpty(txtbxUsername.Text) && !string.IsNullOrEmpty(txtbxDomain.Text.Trim()) ? txtbxDomain.Text.Trim() : string.Empty);

            // A false return means only that the user name or password was empty after trimming;
            // no network request is made in that case.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(userPwd))
            {
                Utility.DisplayMessage("Either username or password is empty.", this);
                return false;
            }

            // Plain-text values stay local to this method, and only the encrypted byte arrays are
            // kept on the control.
            UserName = CryptographyAlgorithm.Encrypt(userName);
            UserDwp = CryptographyAlgorithm.Encrypt(userPwd);
            UserDomain = CryptographyAlgorithm.Encrypt(userDomain);

            Uri compDownloadUri = null;
            // The Boolean result of TryCreate is not checked; on failure the out value is null,
            // and each case then fails when it calls WebRequest.Create.
            Uri.TryCreate(componentDownloadLink, UriKind.RelativeOrAbsolute, out compDownloadUri);

            // This runs the probes synchronously, one network request per case tried, and returns
            // only after one succeeds or all nine have failed.
            NetCreds = AllDifferentCases(UserName, UserDwp, compDownloadUri);

            // Acceptance is reported separately from the return value, so a true return with
            // IsLoginAccepted false means the inputs were present but no case got a response.
            IsLoginAccepted = NetCreds != null;

            // True here means only that the inputs passed the emptiness check; callers must read
            // IsLoginAccepted or NetCreds to learn whether authentication worked.
            return true;
        }

        /// <summary>
        /// Gets network credentials
        /// </summary>
        public NetworkCredential NetCreds { get; private set; }


        /// <summary>
        /// Cancel button clicked event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Records a cancelled result for the control.
            FormDialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Login Form Load event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoginForm_Load(object sender, EventArgs e)
        {
            // Each load resets the result to None, so a value left from an earlier use does not
            // carry over.
            FormDialogResult = DialogResult.None;
        }

        /// <summary>
        /// Login Form closed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // A close without any OK or Cancel being recorded counts as a cancel; a result already
            // set is kept.
            if (FormDialogResult == DialogResult.None)
                FormDialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Get Network Credentials with the multi cases scenario.
        /// </summary>
        /// <param name="byteUsername"> byte [] username.</param>
        /// <param name="byteUserPwd">byte [] password.</param>
        /// <param name="desturl"></param>
        /// <returns>ICredentials for all the cases.</returns>
        internal NetworkCredential AllDifferentCases(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            try
            {
                ErrorBase.WriteToLog("******************************************************");
                ErrorBase.WriteToLog("Calling all cases of Network Credentials to Authenticate Proxy server.");
           
                // The ?? chain stops at the first non-null credential, so the order decides which
                // style wins and how many requests are sent. For example, if only the NTLM
                // credential cache works, cases 6, 9, 7, 8 and 5 each make a request and return
                // null before case 4 returns its credential, and cases 3, 1 and 2 never run.
                NetworkCredential networkCredential = GetNetworkCredCase6(byteUsername, byteUserPwd, desturl) ?? GetNetworkCredCase9(byteUsername, byteUserPwd, desturl) ?? GetNetworkCredCase7(byteUsername, byteUserPwd, desturl) ?? GetNetworkCredCase8(byteUsername, byteUserPwd, desturl) ??
                        GetNetworkCredCase5(byteUsername, byteUserPwd, desturl) ?? GetNetworkCredCase4(byteUsername, byteUserPwd, desturl) ??
                        GetNetworkCredCase3(byteUsername, byteUserPwd, desturl) ?? GetNetworkCredCase1(byteUsername, byteUserPwd, desturl) ??
                        GetNetworkCredCase2(byteUsername, byteUserPwd, desturl) ?? null;
                ErrorBase.WriteToLog("******************************************************");
                return networkCredential;
            }
            catch (Exception ex)
            {
                // Each case already catches its own exceptions, so this catch handles failures
                // outside them, such as in logging; the method then returns null as if no case had
                // succeeded.
                ErrorBase.WriteToLog("Calling all cases of Network Credentials fails ." + ex.Message);
            }
            return null;
     
        }

        /// <summary>
        /// Gets the Network Credentials Case1.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case1.</returns>
        private NetworkCredential GetNetworkCredCase1(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            // Kept null until the request succeeds, so any failure path returns null.
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {

                // Tries the decrypted user name and password alone, with no domain.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername),
                                                                 CryptographyAlgorithm.Decrypt(byteUserPwd));

                WebRequest objWebRequest = WebRequest.Create(desturl);

                objWebRequest.Credentials = networkCredential;
                // The same credential goes to both the target server and the proxy, so a challenge
                // from either one can be answered.
                objWebRequest.Proxy.Credentials = networkCredential;

                // GetResponse throws a WebException for error statuses such as a proxy
                // authentication challenge that the credential cannot satisfy, which lands in the
                // catch below and yields null.
                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("The response using Case1 is " + waresp.ContentLength);
                    ErrorBase.WriteToLog("Network Credentials using Case1 Only UserName and Password Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case1 is null.");
                }

                // Returning from inside try still runs the finally block, so the response is
                // closed before the credential reaches the caller.
                return networkCredential;
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Failed to get Network Credentials using Case1 Only UserName and Password." + ex.Message);
            }
            finally
            {
               if (waresp != null)
                {
                    // Closing the response releases the underlying connection; without it, the
                    // later cases could run short of connections to the same host.
                    waresp.Close();
                    waresp = null;
                }
            }
            return networkCredential;
        }

        /// <summary>
        /// Gets the Network Credentials Case2.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case2.</returns>
        private NetworkCredential GetNetworkCredCase2(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {
                // Adds the decrypted domain to the user name and password, reading the domain from
                // the UserDomain property.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername),
                                                                 CryptographyAlgorithm.Decrypt(byteUserPwd),
                                                                 CryptographyAlgorithm.Decrypt(UserDomain));

                WebRequest objWebRequest = WebRequest.Create(desturl);

                objWebRequest.Credentials = networkCredential;
                objWebRequest.Proxy.Credentials = networkCredential;

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    ErrorBase.WriteToLog("The response using Case2 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials using Case 2 Use Domian Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Network Credential Case2 is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case 2 Use Domian fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }
            }
            // Returns the credential with its domain when a response arrived, otherwise null.
            return networkCredential;
        }

        /// <summary>
        /// Gets the Network Credentials Case3.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case3 </returns>
        private NetworkCredential GetNetworkCredCase3(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {

                // Builds the same user name, password and domain credential as case 2.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername),
                                                                 CryptographyAlgorithm.Decrypt(byteUserPwd),
                                                                 CryptographyAlgorithm.Decrypt(UserDomain));

                CredentialCache crdsCache = new CredentialCache();
                // Registers the credential for Basic authentication against the target address in
                // a local CredentialCache.
                crdsCache.Add(desturl, "Basic", networkCredential);

                WebRequest objWebRequest = WebRequest.Create(desturl);

                // The request itself is given the plain credential.
                objWebRequest.Credentials = networkCredential;
                objWebRequest.Proxy.Credentials = networkCredential;

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    ErrorBase.WriteToLog("The response using case3 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials using Case3 Use Credential Cache Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case3 Use Credential Cache is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case3 Use Credential Cache fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }              
            }
            // Returns the credential when a response arrived, otherwise null.
            return networkCredential;
        }

        /// <summary>
        /// Gets the Network Credentials Case4.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case4</returns>
        private NetworkCredential GetNetworkCredCase4(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {

                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername),
                                                                 CryptographyAlgorithm.Decrypt(byteUserPwd),
                                                                 CryptographyAlgorithm.Decrypt(UserDomain));
                // The cache ties this credential to the target address and the NTLM scheme, so it
                // is offered only when a challenge for that scheme matches a cached entry.
                CredentialCache crdsCache = new CredentialCache();
                crdsCache.Add(desturl, "NTLM", networkCredential);

                WebRequest objWebRequest = WebRequest.Create(desturl);

                // Unlike the other cases, both the request and the proxy receive the cache rather
                // than the credential itself.
                objWebRequest.Credentials = crdsCache;
                objWebRequest.Proxy.Credentials = crdsCache;

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    ErrorBase.WriteToLog("The response using case4 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials using Case4 adding it to Cache using NTLM authetication Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case4 adding it to Cache using NTLM authetication is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case4 adding it to Cache using NTLM authetication fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }
            }
            // The returned value is the credential taken from the cache entry, not the cache
            // itself.
            return networkCredential;
        }

        /// <summary>
        /// Gets the Network Credentials Case5.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case5</returns>
        private NetworkCredential GetNetworkCredCase5(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {
                // No Credentials are set on this request; authentication relies entirely on the
                // header added below.
                WebRequest objWebRequest = WebRequest.Create(desturl);

                // Builds the Basic scheme payload as "user:password" in UTF-8; for example "ann"
                // and "pw" give "ann:pw", which encodes to "YW5uOnB3".
                var authInfo = new System.Text.UTF8Encoding().GetBytes(CryptographyAlgorithm.Decrypt(byteUsername) + ":" + CryptographyAlgorithm.Decrypt(byteUserPwd));

                // The header goes on the request to the target server; the proxy is given no
                // credentials in this case.
                objWebRequest.Headers["Authorization"] = "Basic " + Convert.ToBase64String(authInfo);

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    // The credential is created only after a response arrives, so every failure
                    // path leaves it null without further work.
                    networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername),
                                                                 CryptographyAlgorithm.Decrypt(byteUserPwd));
                    ErrorBase.WriteToLog("The response using case 5 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials using Case 5 Add Authorization Header Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case 5 Add Authorization Header is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case 5 Add Authorization Header fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }
            }
            // Returns a user name and password credential without a domain when the header-based
            // request succeeded.
            return networkCredential;
        }

        /// <summary>
        /// Gets the Network Credentials Case6.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case6</returns>
        private NetworkCredential GetNetworkCredCase6(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {
                // Ignores the supplied user name and password and tries the credentials of the
                // current process's security context.
                WebRequest objWebRequest = WebRequest.Create(desturl);

                // Both the server and the proxy are offered the default credentials.
                objWebRequest.Credentials = CredentialCache.DefaultCredentials;
                objWebRequest.Proxy.Credentials = CredentialCache.DefaultCredentials;

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    ErrorBase.WriteToLog("The response using case 6 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials usingCase 6 Using Default Credentials Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case 6 Using Default Credentials is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case 6 Using Default Credentials fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }
            }
            // Returns whatever this case holds in its credential variable once the response has
            // been closed.
            return networkCredential;
        }

        /// <summary>
        /// Gets the Network Credentials Case7.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case7</returns>
        private NetworkCredential GetNetworkCredCase7(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {
                // Copies the decrypted password one character at a time into a SecureString, which
                // NetworkCredential accepts in place of a plain string.
                System.Security.SecureString securePassword = new System.Security.SecureString();

                char[] decPwdArray = CryptographyAlgorithm.Decrypt(byteUserPwd).ToCharArray();
                foreach (char cPwd in decPwdArray)
                {
                    securePassword.AppendChar(cPwd);
                }

                // User name plus secure password, with no domain.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername),
                                                                 securePassword);

                WebRequest objWebRequest = WebRequest.Create(desturl);

                objWebRequest.Credentials = networkCredential;
                objWebRequest.Proxy.Credentials = networkCredential;

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    ErrorBase.WriteToLog("The response using case7 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials using Case7 Using Secure string Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case7 Using Secure string is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case7 Using Secure string fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }
            }
            // Returns the SecureString-based credential when a response arrived, otherwise null.
            return networkCredential;
        }

        /// <summary>
        /// Gets the Network Credentials Case8.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case8</returns>
        private NetworkCredential GetNetworkCredCase8(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {
                // Builds the same SecureString as case 7, this time paired with the decrypted
                // domain.
                System.Security.SecureString securePassword = new System.Security.SecureString();
                char[] decPwdArray = CryptographyAlgorithm.Decrypt(byteUserPwd).ToCharArray();
                foreach (char cPwd in decPwdArray)
                {
                    securePassword.AppendChar(cPwd);
                }

                // The domain again comes from the UserDomain property rather than from a
                // parameter.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername),
                                                                 securePassword,CryptographyAlgorithm.Decrypt(UserDomain));

                WebRequest objWebRequest = WebRequest.Create(desturl);

                objWebRequest.Credentials = networkCredential;
                objWebRequest.Proxy.Credentials = networkCredential;

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    ErrorBase.WriteToLog("The response using case8 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials usingCase8 Using Secure string and domain Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case8 Using Secure string and domain is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case8 Using Secure string and domain fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }
            }
            // Returns the SecureString credential with its domain when a response arrived,
            // otherwise null.
            return networkCredential;
        }
        
        /// <summary>
        /// Gets the Network Credentials Case9.
        /// </summary>
        /// <param name="byteUsername"></param>
        /// <param name="byteUserPwd"></param>
        /// <param name="desturl"></param>
        /// <returns>NetworkCredentials Case9</returns>
        private NetworkCredential GetNetworkCredCase9(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse waresp = null;
            try
            {

                // As in case 6, the supplied user name and password are ignored here.
                WebRequest objWebRequest = WebRequest.Create(desturl);

                // Takes the default network credentials of the current security context; this
                // object is the one returned when the request succeeds.
                networkCredential = CredentialCache.DefaultNetworkCredentials;

                objWebRequest.Credentials = networkCredential;
                objWebRequest.Proxy.Credentials = networkCredential;

                waresp = objWebRequest.GetResponse();
                if (waresp != null)
                {
                    ErrorBase.WriteToLog("The response using case 9 is " + waresp.ContentLength);
                    // The response we recieve here itself is not a downloadable file it has a path information .
                    ErrorBase.WriteToLog("Network Credentials using Case 9 Using Default Network Credentials Passes.");
                }
                else
                {
                    networkCredential = null;
                    ErrorBase.WriteToLog("The response recieved using Case 9 Using Default Network Credentials is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                ErrorBase.WriteToLog("Network Credentials using Case 9 Using Default Network Credentials fails." + ex.Message);
            }
            finally
            {
                if (waresp != null)
                {
                    waresp.Close();
                    waresp = null;
                }
            }
            // Returns the default network credentials after a response, otherwise null.
            return networkCredential;
        }

        /// <summary>
        /// Checkbox checked changed event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box enables the credential fields and marks credentials as configured;
            // unchecking disables them and clears the flag, and this cannot happen while
            // credentials are mandatory because the setter disables the box.
            if (checkBox1.Checked)
            {
                hasUserConfiguredCredentials = true;
                tableLayoutPanel2.Enabled = true;
            }
            else
            {
                hasUserConfiguredCredentials = false;
                tableLayoutPanel2.Enabled = false;
            }
        }
    }
}
