using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.SolbeBex.Installer.ProxyConfigurationManager;
using Xunit;

namespace DRAVEVIO.Tests
{
    /// <summary>
    /// Proxy login and manual proxy configuration (017), as the download page starts them (ProxyDialogModel):
    /// LoginHandler opens the login form, the user types, and the form tries the credential against the
    /// download link, here a local server that asks Basic auth and accepts user/secret; ProxyHandler opens the
    /// proxy form, and the form tries the proxy the user types, here a local one, against a download link whose
    /// host does not resolve.
    /// </summary>
    public class ProxyTests
    {
        [Fact]
        public void TheLoginFormRefusesAnEmptyPasswordThenTakesTheCredentialTheServerAccepts()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            var server = new HttpListener { AuthenticationSchemes = AuthenticationSchemes.Basic };
            server.Prefixes.Add(url);
            server.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext request = server.GetContext();
                        var user = (HttpListenerBasicIdentity)request.User.Identity;
                        request.Response.StatusCode = user.Name == "user" && user.Password == "secret" ? 200 : 401;
                        request.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();

            var typed = new Queue<string>(new[] { "", "secret" });
            var messages = new List<string>();
            var handler = new LoginHandler();
            using (var user = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // One step a tick: answer a message box, else type the next password into the login form and press OK
                // (after the tick, so that the timer answers the message box it may show).
                user.Tick += (sender, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.GetType().Name == "MessageBoxForm");
                    Form login = Application.OpenForms.OfType<LoginForm>().FirstOrDefault();
                    if (box != null)
                    {
                        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.DialogResult = DialogResult.OK;
                    }
                    else if (login != null && login.Visible)
                    {
                        // A form shown again after both passwords is cancelled.
                        string button = typed.Count > 0 ? "btnOk" : "btnCancel";
                        login.Controls.Find("txtbxUsername", true)[0].Text = "user";
                        login.Controls.Find("txtbxDwp", true)[0].Text = typed.Count > 0 ? typed.Dequeue() : "";
                        login.BeginInvoke(new MethodInvoker(((Button)login.Controls.Find(button, true)[0]).PerformClick));
                    }
                };
                user.Start();
                handler.LaunchLoginForm(url);
            }
            server.Stop();

            Assert.Equal(new[] { "Either username or password is empty." }, messages);
            Assert.False(handler.IsLoginFormCancelled);
            Assert.Equal("user", handler.UserNetworkCredential.UserName);
            Assert.Equal("secret", handler.UserNetworkCredential.Password);
            Assert.Equal("user", CryptographyAlgorithm.Decrypt(handler.UserSecuredName));
        }

        [Fact]
        public void TheLoginFormTakesTheCredentialAServerAcceptsOnlyWithTheFirstRequest()
        {
            // This server sends no challenge: only the Basic header sent with the first request (case 5) gets in.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
            listener.Stop();
            var server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext request = server.GetContext();
                        request.Response.StatusCode = request.Request.Headers["Authorization"] == "Basic dXNlcjpzZWNyZXQ=" ? 200 : 401;
                        request.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();

            using (var login = new LoginForm(url))
            {
                login.Controls.Find("txtbxUsername", true)[0].Text = "user";
                login.Controls.Find("txtbxDwp", true)[0].Text = "secret";
                typeof(LoginForm).GetMethod("btnOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(login, new object[] { null, System.EventArgs.Empty });
                server.Stop();

                Assert.True(login.IsLoginAccepted);
                Assert.Equal("user", login.NetCreds.UserName);
                Assert.Equal("secret", login.NetCreds.Password);
            }
        }

        [Fact]
        public void TheProxyFormComesBackForAnEmptyAddressThenSendsTheDownloadThroughTheProxyTyped()
        {
            var proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            string port = ((IPEndPoint)proxy.LocalEndpoint).Port.ToString();
            var requests = new List<string>();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = proxy.AcceptTcpClient())
                        {
                            var reader = new StreamReader(client.GetStream());
                            requests.Add(reader.ReadLine());
                            while (!string.IsNullOrEmpty(reader.ReadLine()))
                            {
                                // Headers.
                            }
                            byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                            client.GetStream().Write(answer, 0, answer.Length);
                        }
                    }
                }
                catch (SocketException)
                {
                    // Stopped.
                }
                catch (System.InvalidOperationException)
                {
                    // Stopped while a request was being answered: the next accept finds the listener closed.
                }
            }) { IsBackground = true }.Start();

            var typed = new Queue<string>(new[] { "", "127.0.0.1" });
            var handler = new ProxyHandler("http://download.invalid/component.zip");
            using (var user = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // Each time the form shows: choose the manual configuration, type the next address (and the port
                // with it) and press OK; a form shown again after both addresses is cancelled.
                user.Tick += (sender, e) =>
                {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(open => open.GetType().Name == "ProxyConfigurationForm");
                    if (form != null && form.Visible)
                    {
                        string button = typed.Count > 0 ? "btnOk" : "btnCancel";
                        string address = typed.Count > 0 ? typed.Dequeue() : "";
                        ((RadioButton)form.Controls.Find("rbManualConfig", true)[0]).Checked = true;
                        form.Controls.Find("tbProxyAddress", true)[0].Text = address;
                        form.Controls.Find("tbPortAddress", true)[0].Text = address == "" ? "" : port;
                        form.BeginInvoke(new MethodInvoker(((Button)form.Controls.Find(button, true)[0]).PerformClick));
                    }
                };
                user.Start();
                handler.GetProxySettingsToDownloadComponent("component", "No Proxy Found", true);
            }
            proxy.Stop();

            Assert.Empty(typed);
            Assert.Equal("127.0.0.1", handler.ProxyAddress);
            Assert.Equal(int.Parse(port), handler.ProxyPortAddress);
            Assert.False(handler.IsProxySettingsCancelled);
            Assert.Equal(new[] { "GET http://download.invalid/component.zip HTTP/1.1" }, requests);
        }

        [Fact]
        public void AProxyTypedWithItsPortInTheAddressKeepsNoPortOfAnEarlierAttempt()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            listener.Stop();
            var proxy = new HttpListener();
            proxy.Prefixes.Add("http://*:" + port + "/");
            proxy.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        proxy.GetContext().Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                    // Stopped.
                }
            }) { IsBackground = true }.Start();

            // The form as ProxyHandler keeps it: a first attempt with a port where no proxy answers, then the proxy
            // typed as address:port with the port box empty.
            var form = (Form)System.Activator.CreateInstance(typeof(ProxyHandler).Assembly.GetType(typeof(ProxyHandler).Namespace + ".ProxyConfigurationForm"), "http://download.invalid/component.zip");
            ((RadioButton)form.Controls.Find("rbManualConfig", true)[0]).Checked = true;
            // Found once: OK closes the form, which takes its controls off it.
            Control address = form.Controls.Find("tbProxyAddress", true)[0], portBox = form.Controls.Find("tbPortAddress", true)[0];
            foreach (string[] typed in new[] { new[] { "127.0.0.1", "1" }, new[] { "127.0.0.1:" + port, "" } })
            {
                address.Text = typed[0];
                portBox.Text = typed[1];
                form.GetType().GetMethod("btnOk_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, System.EventArgs.Empty });
            }
            proxy.Stop();

            Assert.Equal(ProxyConfiguredStatus.Passed, form.GetType().GetProperty("ProxyConfigurationStatus").GetValue(form));
            Assert.Equal(0, form.GetType().GetProperty("GetProxyPortAddress").GetValue(form));
        }
    }
}
