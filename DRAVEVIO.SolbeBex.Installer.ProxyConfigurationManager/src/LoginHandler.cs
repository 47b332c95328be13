using System.Net;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager;

namespace DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager
{
    /// <summary>
    /// Class to login handler to get user name and password
    /// </summary>
    public class LoginHandler
    {
        /// <summary>
        /// No of attempts to be tried
        /// </summary>
        int noOfAttempts = 0;
        /// <summary>
        /// Limits how many times the form is shown again after a rejected login.
        /// </summary>
        public const int NoOfAttemptsToBeTried = 3;

        /// <summary>
        /// field to store LoginForm cancelled
        /// </summary>
        public bool IsLoginFormCancelled = false;

        /// <summary>
        /// Gets User name in a secured format
        /// </summary>
        public byte[] UserSecuredName { get; private set; }
        
        /// <summary>
        /// Gets User Password in a secured format
        /// </summary>
        public byte[] UserSecuredDwp { get; private set; }

        /// <summary>
        /// Gets User Domain in a secured format
        /// </summary>
        public byte[] UserDomain { get; private set; }

        /// <summary>
        /// Gets the network credentials
        /// </summary>
        public NetworkCredential UserNetworkCredential { get; set; }

        /// <summary>
        /// Sets the user credentials and invokes the login form
        /// </summary>
        /// <param name="compDownloadLink">Comp download link</param>
        public void LaunchLoginForm(string compDownloadLink)
        {
            // One form instance is reused for all attempts, so the values entered stay in the
            // fields between retries.
            LoginForm loginFormInstance = new LoginForm(compDownloadLink);
            this.LaunchLoginForm(loginFormInstance, compDownloadLink);
        }

        /// <summary>
        /// Launch the login form with the instance
        /// </summary>
        /// <param name="loginFormInstance">Login form instance to check the login form login</param>
        /// <param name="compDownloadLink">Comp download link</param>
        private void LaunchLoginForm(LoginForm loginFormInstance, string compDownloadLink)
        {
            // With noOfAttempts starting at 0, the form is shown at most three times. After the
            // third rejection nothing is set, and IsLoginFormCancelled stays false.
            if (null != loginFormInstance && noOfAttempts < NoOfAttemptsToBeTried)
            {
                // Logs the attempt number counting from 0.
                Log.Detailed.LogInformation("Attempt {0} : Launching login form for the user to enter login details manually.", noOfAttempts);
                loginFormInstance.ShowDialog();
                // A state other than OK or Cancel ends the method without retrying.
                if (DialogResult.OK == loginFormInstance.FormDialogResult)
                {
                    //wrong username or password entry                        
                    if (true == loginFormInstance.IsLoginAccepted)
                    {
                        // The encrypted values are handed over as they are. They can only be
                        // decrypted with the key held in CryptographyAlgorithm in this process.
                        this.UserSecuredName = loginFormInstance.UserName;
                        this.UserSecuredDwp = loginFormInstance.UserDwp;
                        this.UserDomain = loginFormInstance.UserDomain;
                        this.UserNetworkCredential = loginFormInstance.NetCreds;
                        Log.Detailed.LogInformation("Login is succesfull.");
                    }
                    else
                    {
                        Log.Detailed.LogInformation("Login is failed.");
                        noOfAttempts ++;
                        // Retries are done by recursion, and the recursion depth is capped by the
                        // attempt limit.
                        this.LaunchLoginForm(loginFormInstance, compDownloadLink);
                    }
                }//if the login is cancelled in form
                else if (DialogResult.Cancel == loginFormInstance.FormDialogResult)
                {
                    // Set only when the form reports Cancel, which includes closing the window
                    // with X.
                    this.IsLoginFormCancelled = true;
                    Log.Detailed.LogInformation("Login form is cancelled by the user.");
                }
            }            
        }
    }
}
