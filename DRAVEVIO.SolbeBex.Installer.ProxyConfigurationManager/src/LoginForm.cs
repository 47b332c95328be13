/*
 * Collects a proxy user name, password and domain in a dialog and encrypts each with
 * CryptographyAlgorithm. It then probes the download link with a series of credential strategies
 * until one of them gets a response. btnOk_Click trims and checks the fields, stores the encrypted
 * values, and calls AllDifferentCases, which tries the GetNetworkCredCase methods in a fixed order
 * and keeps the first non-null NetworkCredential. Each case decrypts the stored bytes again, so
 * Encrypt must have run before any case. Several cases also read the UserDomain property rather
 * than a parameter. Callers read FormDialogResult, IsLoginAccepted, NetCreds and the encrypted
 * properties after the dialog closes.
 */
using System;
using System.Net;
using System.Security;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager.Properties;
using DRAVEVIO.SolbeBex.Installer.Utilities;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
    /// <summary>
    /// Login form to enter credentials
    /// </summary>
    public partial class LoginForm : Form
    {
        /// <summary>
        /// Raw link text from the caller; it is parsed into a Uri only when OK is pressed, so a
        /// value that does not parse goes unnoticed until then.
        /// </summary>
        private string componentDownloadLink = string.Empty;
        /// <summary>
        /// Initializes a new instance of the <see cref="LoginForm"/> class.
        /// </summary>
        /// <param name="compDownloadLink">Component url </param>
        public LoginForm(string compDownloadLink)
        {
            InitializeComponent();
            // The constructor does no network work; all probing happens in btnOk_Click.
            componentDownloadLink = compDownloadLink;
        }

        #region Public Properties
        /// <summary>
        /// Gets Encrypted User name
        /// </summary>
        internal byte[] UserName { get; private set; }

        /// <summary>
        /// Gets Encrypted User Domain
        /// </summary>
        internal byte[] UserDomain { get; private set; }

        /// <summary>
        /// Gets Encrypted User Password
        /// </summary>
        internal byte[] UserDwp { get; private set; }

        #endregion
        /// <summary>
        /// Gets whether login button or cancel is clicked
        /// </summary>
        public DialogResult FormDialogResult { get; private set; }

        /// <summary>
        /// Gets whether the login is accepted
        /// </summary>
        public bool IsLoginAccepted { get; private set; }

        #region Events

        /// <summary>
        /// Validation for username and password
        /// </summary>
        /// <param name="sender">Source object of event</param>
        /// <param name="e">Arg passed to form load event</param>
        private void txtbxUsername_Leave(object sender, EventArgs e)
        {
            // Runs when focus leaves the box and flags only a null or empty value; text made only
            // of spaces passes here and is rejected later by btnOk_Click after trimming.
            if (string.IsNullOrEmpty(txtbxUsername.Text))
            {
                errorProviderWrong.SetError(txtbxUsername, "Field cannot be blank");
            }
            else
            {
                // ErrorProvider.Clear removes every error the provider holds, so a valid user name
                // also hides a pending error on the password box.
                errorProviderWrong.Clear();
            }
        }

        /// <summary>
        /// Validation for user password
        /// </summary>
        /// <param name="sender">Source object of event</param>
        /// <param name="e">Arg passed to form load event</param>
        private void txtbxDwp_Leave(object sender, EventArgs e)
        {
            // Same check as for the user name; the case of text that is empty after trimming is
            // again left to btnOk_Click.
            if (string.IsNullOrEmpty(txtbxDwp.Text))
            {
                errorProviderWrong.SetError(txtbxDwp, "Field cannot be blank");
            }
            else
            {
                // Both boxes share one ErrorProvider, so this also clears the user name box's
                // error.
                errorProviderWrong.Clear();
            }
        }

        /// <summary>
        /// When OK button is clicked the credentials are checked and the page is closed
        /// </summary>
        /// <param name="sender">Source object of event</param>
        /// <param name="e">Arg passed to form load event</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Set before validation, so it stays OK even when the fields are rejected and the
            // dialog remains open; LoginForm_FormClosed will then keep OK.
            FormDialogResult = DialogResult.OK;
            // A value becomes empty if it is null, empty or only whitespace; otherwise it is
            // trimmed, e.g. "  alice " becomes "alice" and "   " becomes empty.
            string userName = !string.IsNullOrEmpty(txtbxUsername.Text) && !string.IsNullOrEmpty(txtbxUsername.Text.Trim()) ? txtbxUsername.Text.Trim() : string.Empty;
            string userDwp = !string.IsNullOrEmpty(txtbxDwp.Text) && !string.IsNullOrEmpty(txtbxDwp.Text.Trim()) ? txtbxDwp.Text.Trim() : string.Empty;
            // The domain is optional: an empty value is still encrypted below, so UserDomain is
            // set whenever the name and password pass.
            string userDomain = !string.IsNullOrEmpty(txtbxUsername.Text) && !string.IsNullOrEmpty(txtbxDomain.Text.Trim()) ? txtbxDomain.Text.Trim() : string.Empty;

            // Only the user name and password are required; on failure the dialog stays open, and
            // no credential, property or acceptance flag changes.
            if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(userDwp))
            {
                //If the username and password are empty then show error message
                Utility.DisplayMessage("Either username or password is empty.", this);
            }
            else
            {
                // The order matters: CryptographyAlgorithm keeps a static key that is fixed by the
                // first Encrypt call in the process, and every later Encrypt and every Decrypt in
                // the cases reuse it. Each result is a fresh IV followed by the ciphertext.
                UserName = CryptographyAlgorithm.Encrypt(userName);
                UserDwp = CryptographyAlgorithm.Encrypt(userDwp);
                UserDomain = CryptographyAlgorithm.Encrypt(userDomain);
                Uri downloadUri;
                // The return value is ignored; if the link does not parse, downloadUri stays null,
                // WebRequest.Create throws inside each case's try, and AllDifferentCases returns
                // null.
                Uri.TryCreate(componentDownloadLink, UriKind.RelativeOrAbsolute, out downloadUri);
                NetCreds = AllDifferentCases(UserName, UserDwp, downloadUri);
                // Acceptance means only that some case returned a credential; the form closes
                // either way, and LoginHandler decides whether to show it again.
                IsLoginAccepted = NetCreds != null ? true : false;
                Close();
            }
        }

        /// <summary>
        /// Gets network credentials
        /// </summary>
        public NetworkCredential NetCreds { get; private set; }

        /// <summary>
        /// When cancel button is clicked page is closed
        /// </summary>
        /// <param name="sender">Source object of event</param>
        /// <param name="e">Arg passed to form load event</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The result goes into the form's own FormDialogResult property, not
            // Form.DialogResult, and callers read it after ShowDialog returns.
            FormDialogResult = DialogResult.Cancel;
            // Close raises FormClosed, which leaves Cancel in place because the value is no longer
            // None.
            Close();
        }

        /// <summary>
        /// Initialization of login form settings on form load
        /// </summary>
        /// <param name="sender">Source object of event</param>
        /// <param name="e">Arg passed to form load event</param>
        private void LoginForm_Load(object sender, EventArgs e)
        {
            // Starting from None lets LoginForm_FormClosed tell a close with no button pressed
            // apart from OK or Cancel.
            Icon = Resources.Logo_DRAVEVIO;
            FormDialogResult = DialogResult.None;
        }

        /// <summary>
        /// Check the dialog result and set it to cancel on closing the form
        /// </summary>
        /// <param name="sender">Source object of event</param>
        /// <param name="e">Arg passed to form clode event</param>
        private void LoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Only a close with no button pressed, such as from the title bar, becomes Cancel; an
            // earlier OK is kept, even if the fields were rejected.
            if (FormDialogResult == DialogResult.None)
            {
                FormDialogResult = DialogResult.Cancel;
            }
        }

        #endregion
        /// <summary>
        /// Runs different logic to get network credentials
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        internal NetworkCredential AllDifferentCases(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            try
            {
                Log.Detailed.LogInformation("******************************************************");
                Log.Detailed.LogInformation("Calling all cases of Network Credentials to Authenticate Proxy server.");
                //call all different cases and return the response of whichever passes.
                NetworkCredential networkCredential = GetNetworkCredCase6(byteUsername, byteUserPwd, desturl);
                // Each case runs only while the result is still null, in the order 6, 9, 7, 8, 5,
                // 4, 3, 1, 2, and the first non-null credential ends the chain. Cases 6 and 9 use
                // the process's own logon credentials, so if case 9 succeeds the typed values are
                // never tried.
                if (null == networkCredential)
                {
                    networkCredential = GetNetworkCredCase9(byteUsername, byteUserPwd, desturl);
                    if (null == networkCredential)
                    {
                        networkCredential = GetNetworkCredCase7(byteUsername, byteUserPwd, desturl);
                        if (null == networkCredential)
                        {
                            networkCredential = GetNetworkCredCase8(byteUsername, byteUserPwd, desturl);
                            if (null == networkCredential)
                            {
                                // Case 5 sends a Basic Authorization header to the destination
                                // instead of setting credentials on the request's proxy.
                                networkCredential = GetNetworkCredCase5(byteUsername, byteUserPwd, desturl);
                                if (null == networkCredential)
                                {
                                    networkCredential = GetNetworkCredCase4(byteUsername, byteUserPwd, desturl);
                                    if (null == networkCredential)
                                    {
                                        networkCredential = GetNetworkCredCase3(byteUsername, byteUserPwd, desturl);
                                        if (null == networkCredential)
                                        {
                                            // Case 1 changes ServicePointManager.SecurityProtocol
                                            // for the whole process to TLS 1.1 and 1.2, and that
                                            // setting stays in effect for case 2 and for any later
                                            // request in the process.
                                            networkCredential = GetNetworkCredCase1(byteUsername, byteUserPwd, desturl);
                                            if (null == networkCredential)
                                            {
                                                networkCredential = GetNetworkCredCase2(byteUsername, byteUserPwd, desturl);
                                                if (null == networkCredential)
                                                {
                                                    networkCredential = null;//Reporting proxy authentication failed
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                Log.Detailed.LogInformation("******************************************************");
                // Null here means no case got a response; btnOk_Click turns that into
                // IsLoginAccepted being false.
                return networkCredential;
            }
            catch (Exception ex)
            {
                // Each case catches its own exceptions, so only failures outside them, such as
                // from the logging calls, reach here; they are logged and the method returns null.
                Log.Detailed.LogInformation("Calling all cases of Network Credentials fails. {0}", ex.Message);
            }
            return null;
        }
        #region Network Credentials
        /// <summary>
        /// Method to get the Network credentials for authentication
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase1(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                // Decrypt takes the IV from the first 16 bytes of each array (the default 128-bit
                // block size divided by 8) and uses the static key set by the first Encrypt call.
                // A decryption failure throws here and the case returns null.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername), CryptographyAlgorithm.Decrypt(byteUserPwd));
                var wReq = WebRequest.Create(desturl);
                // The same credential answers challenges from both the target server and the
                // request's proxy; if Proxy is null, the next line throws and the catch reports
                // failure.
                wReq.Credentials = networkCredential;
                
                //if there is proxy
                wReq.Proxy.Credentials = networkCredential;

                // Unlike the other cases, this one sets the protocol; since the setting is
                // process-wide, it also governs case 2, which runs next.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
                // GetResponse throws WebException for error statuses such as 407 Proxy
                // Authentication Required, so reaching the next line means the exchange succeeded.
                // The null branch is a second guard.
                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    // ContentLength is only traced here; it is -1 when the server sends no length.
                    Log.Detailed.LogInformation("The response using Case1 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case1 Only UserName and Password Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Case1 is null.");
                }
            }
            catch (Exception ex)
            {
                // Any failure, from decryption, request creation, a null proxy or the HTTP
                // exchange, ends here with a null result, so AllDifferentCases moves on to the
                // next case.
                networkCredential = null;
                Log.Detailed.LogInformation("Failed to get Network Credentials using Case1 Only UserName and Password. {0}", ex.Message);
            }
            finally
            {
                // The response is closed in every path, which releases its connection before the
                // next case opens a new request.
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            // Non-null only after a successful response; the credential then holds the decrypted
            // user name and password with no domain.
            return networkCredential;
        }

        /// <summary>
        /// Method to get Network Credentials user name and password with domain
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase2(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                // The domain comes from the UserDomain property, which btnOk_Click sets before
                // calling AllDifferentCases; an empty domain decrypts to an empty string.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername), CryptographyAlgorithm.Decrypt(byteUserPwd), CryptographyAlgorithm.Decrypt(UserDomain));
                var wReq = WebRequest.Create(desturl);
                wReq.Credentials = networkCredential;
                //if there is proxy
                wReq.Proxy.Credentials = networkCredential;

                // No protocol is set here, so the value that case 1 set just before still applies.
                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    Log.Detailed.LogInformation("The response using Case2 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case 2 Use Domian Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Network Credential Case2 is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network Credentials using Case 2 Use Domian fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            return networkCredential;
        }

        /// <summary>
        /// Use credential cache
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase3(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername), CryptographyAlgorithm.Decrypt(byteUserPwd), CryptographyAlgorithm.Decrypt(UserDomain));
                var wCredentialsCache = new CredentialCache();
                wCredentialsCache.Add(desturl, "Basic", networkCredential);

                var wReq = WebRequest.Create(desturl);
                wReq.Credentials = networkCredential;
                //if there is proxy
                wReq.Proxy.Credentials = networkCredential;

                // As in the other cases, any response that does not throw counts as success,
                // whatever its body or length.
                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    Log.Detailed.LogInformation("The response using case3 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case3 Use Credential Cache Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Case3 Use Credential Cache is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network Credentials using Case3 Use Credential Cache fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            return networkCredential;
        }

        /// <summary>
        /// Getting the NTLM challenge response as Windows integrated authentication(challenge-response) schemes
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase4(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername), CryptographyAlgorithm.Decrypt(byteUserPwd), CryptographyAlgorithm.Decrypt(UserDomain));
                CredentialCache wCredentialsCache = new CredentialCache();
                // A CredentialCache hands out this credential only for the NTLM scheme on URIs
                // that start with desturl, so a Basic or other challenge gets nothing from it.
                wCredentialsCache.Add(desturl, "NTLM", networkCredential);

                var wReq = WebRequest.Create(desturl);
                // One cache object answers both the server's and the proxy's challenges.
                wReq.Credentials = wCredentialsCache;
                //if there is proxy
                wReq.Proxy.Credentials = wCredentialsCache;

                // If the server or proxy asks for a scheme the cache cannot answer, GetResponse
                // throws and the case returns null.
                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    Log.Detailed.LogInformation("The response using case4 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network credentials using Case4 adding it to cache using NTLM authentication passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response received using Case4 adding it to cache using NTLM authentication is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network credentials using Case4 adding it to cache using NTLM authentication fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            return networkCredential;
        }

        /// <summary>
        /// Getting authentication header to the HTTP request.
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase5(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                var wReq = WebRequest.Create(desturl);
                // Builds "user:password" as UTF-8 and Base64-encodes it, e.g. "bob:pw" gives
                // "Ym9iOnB3". Each Decrypt call reads the stored bytes again.
                byte[] encodedCredentials = new UTF8Encoding().GetBytes(CryptographyAlgorithm.Decrypt(byteUsername) + ":" + CryptographyAlgorithm.Decrypt(byteUserPwd));
                // This header is meant for the destination server; this case does not touch
                // wReq.Proxy.
                wReq.Headers["Authorization"] = "Basic " + Convert.ToBase64String(encodedCredentials);

                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    // The credential is built only after a response arrives, and it carries the
                    // decrypted name and password but no domain.
                    networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername), CryptographyAlgorithm.Decrypt(byteUserPwd));
                    Log.Detailed.LogInformation("The response using case 5 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case 5 Add Authorization Header Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Case 5 Add Authorization Header is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network Credentials using Case 5 Add Authorization Header fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            return networkCredential;
        }

        /// <summary>
        /// Using the default credentials
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase6(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                var wReq = WebRequest.Create(desturl);
                // DefaultCredentials belong to the current security context, not to the typed
                // values; byteUsername and byteUserPwd are not read in this case.
                wReq.Credentials = CredentialCache.DefaultCredentials; //if there is proxy
                wReq.Proxy.Credentials = CredentialCache.DefaultCredentials; //if there is proxy
                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    Log.Detailed.LogInformation("The response using case 6 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials usingCase 6 Using Default Credentials Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Case 6 Using Default Credentials is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network Credentials using Case 6 Using Default Credentials fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            return networkCredential;
        }

        /// <summary>
        /// Using a secure string
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase7(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                var wSecurePwd = new SecureString();
                // Decrypts the password once and appends each character to a SecureString, which
                // the NetworkCredential then wraps.
                foreach (char pwdc in CryptographyAlgorithm.Decrypt(byteUserPwd).ToCharArray())
                {
                    wSecurePwd.AppendChar(pwdc);
                }
                // No domain is used here; case 8 repeats this with UserDomain added.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername), wSecurePwd);
                var wReq = WebRequest.Create(desturl);
                wReq.Credentials = networkCredential;
                //if there is proxy
                wReq.Proxy.Credentials = networkCredential;

                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    Log.Detailed.LogInformation("The response using case7 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case7 Using Secure string Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Case7 Using Secure string is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network Credentials using Case7 Using Secure string fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            return networkCredential;
        }

        /// <summary>
        /// Using the secure string and a domain
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase8(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                var wSecurePwd = new SecureString();
                foreach (char pwdc in CryptographyAlgorithm.Decrypt(byteUserPwd).ToCharArray())
                {
                    wSecurePwd.AppendChar(pwdc);
                }
                // As in cases 2, 3 and 4, the domain is read from the UserDomain property rather
                // than passed in.
                networkCredential = new NetworkCredential(CryptographyAlgorithm.Decrypt(byteUsername), wSecurePwd, CryptographyAlgorithm.Decrypt(UserDomain));

                var wReq = WebRequest.Create(desturl);
                wReq.Credentials = networkCredential;
                //if there is proxy
                wReq.Proxy.Credentials = networkCredential;

                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    Log.Detailed.LogInformation("The response using case8 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials usingCase8 Using Secure string and domain Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Case8 Using Secure string and domain is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network Credentials using Case8 Using Secure string and domain fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }

            return networkCredential;
        }

        /// <summary>
        /// Methodn to check username and password using default network credentials
        /// </summary>
        /// <param name="byteUsername">Encypted User Name</param>
        /// <param name="byteUserPwd">Encypted User password</param>
        /// <param name="desturl">Download link url</param>
        /// <returns>Network credentials</returns>
        private NetworkCredential GetNetworkCredCase9(byte[] byteUsername, byte[] byteUserPwd, Uri desturl)
        {
            NetworkCredential networkCredential = null;
            WebResponse wRes = null;
            try
            {
                var wReq = WebRequest.Create(desturl);
                // DefaultNetworkCredentials also represent the current logon. On success this same
                // object is returned, so NetCreds then holds it rather than the typed user name.
                networkCredential = CredentialCache.DefaultNetworkCredentials;
                wReq.Credentials = networkCredential;
                //if there is proxy
                wReq.Proxy.Credentials = networkCredential;
                // With these credentials, the framework answers integrated-authentication
                // challenges from the server or proxy as the current user.
                wRes = wReq.GetResponse();
                if (null != wRes)
                {
                    Log.Detailed.LogInformation("The response using case 9 is {0}", wRes.ContentLength);
                    Log.Detailed.LogInformation("Network Credentials using Case 9 Using Default Network Credentials Passes.");
                }
                else
                {
                    networkCredential = null;
                    Log.Detailed.LogInformation("The response recieved using Case 9 Using Default Network Credentials is null.");
                }
            }
            catch (Exception ex)
            {
                networkCredential = null;
                Log.Detailed.LogInformation("Network Credentials using Case 9 Using Default Network Credentials fails. {0}", ex.Message);
            }
            finally
            {
                if (null != wRes)
                {
                    wRes.Close();
                    wRes = null;
                }
            }
        
            // Returns null after any exception or a null response, and otherwise the default
            // network credential.
            return networkCredential;
        }

        #endregion
    }
}
