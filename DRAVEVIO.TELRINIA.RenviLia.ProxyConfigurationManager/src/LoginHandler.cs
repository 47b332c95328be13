/*
 * Shows a login dialog repeatedly until the user is accepted, cancels, or fails three attempts,
 * then exposes the captured credentials. The public entry creates the form and hands it to a
 * private recursive overload. On success that overload copies the name, secret, domain and
 * NetworkCredential from the form; on Cancel it sets the cancel flag. The attempt counter lives on
 * the handler and is never reset, so after three failures, later calls on the same instance show
 * nothing.
 */
using System.Net;
using System.Windows.Forms;


namespace DRAVEVIO.TELRINIA.RenviLia.ProxyConfigurationManager
{
    public class LoginHandler
    {
        /// <summary>
        /// Counts failed attempts only; accepted logins and cancels leave it unchanged.
        /// </summary>
        private int noOfAttempts = 0;
        public byte[] UserSecuredName { get; private set; }
        public byte[] UserSecuredDwp { get; private set; }
        public byte[] UserDomain { get; private set; }
        public NetworkCredential UserNetworkCredential { get; set; }
        public const int NoOfAttemptsToBeTried = 3;
        public bool IsLoginFormCancelled = false;

        /// <summary>
        /// Afterwards, null credential properties with IsLoginFormCancelled still false mean every
        /// attempt failed or the dialog closed with a result other than OK or Cancel.
        /// </summary>
        public void LaunchLoginForm(string compDownloadLink)
        {
            LoginForm loginForm = new LoginForm(compDownloadLink);
            this.LaunchLoginForm(loginForm, compDownloadLink);
        }

        /// <summary>
        /// Each failed but accepted-OK attempt recurses with the same form, so the form shows at
        /// most NoOfAttemptsToBeTried times (3). A null form does nothing.
        /// </summary>
        private void LaunchLoginForm(LoginForm loginFormInstance, string compDownloadLink)
        {
            if (loginFormInstance != null && noOfAttempts < NoOfAttemptsToBeTried)
            {
                Log.Detailed.LogInformation("Attempt {0} : Launching login form for the user to enter login details manually.", noOfAttempts);
                loginFormInstance.ShowDialog();

                if (loginFormInstance.FormDialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    if (loginFormInstance.IsLoginAccepted)
                    {
                        this.UserSecuredName = loginFormInstance.UserName;
                        this.UserSecuredDwp = loginFormInstance.UserDwp;
                        this.UserDomain = loginFormInstance.UserDomain;
                        this.UserNetworkCredential = loginFormInstance.NetCreds;
                        Log.Detailed.LogInformation("Login is succesfull.");
                    }
                    else
                    {
                        Log.Detailed.LogInformation("Login is failed.");

                        // Counts this failure before recursing. Attempts 0, 1 and 2 show the form;
                        // after the third failure the count reaches 3 and the recursive call
                        // returns at once.
                        noOfAttempts++;
                        this.LaunchLoginForm(loginFormInstance, compDownloadLink);
                    }
                }
                else if (loginFormInstance.FormDialogResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    this.IsLoginFormCancelled = true;
                    Log.Detailed.LogInformation("Login form is cancelled by the user.");
                }
            }
        }
    }
}
