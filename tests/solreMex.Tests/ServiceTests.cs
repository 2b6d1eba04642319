/*
 * Tests the client's calls to the remote service against a local Python server started from
 * stubs/server.py, plus settings windows and dialogs. StubServer is a class fixture that xUnit
 * builds once for ServiceTests. It points AWS_ENDPOINT_URL at its port before starting the
 * process. Start kills any running server before launching one with new options, which tests use
 * to change the offered update version or to drop issued tokens. Each ServiceTests instance resets
 * Settings.CurrentSettings and signs in, so every test starts with a fresh token. WindowTests
 * drive forms through named controls and check labels, dialogs and the saved config.
 */
using Retailer.Models;
using Retailer.Services.HttpService;
using Retailer.UI;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Retailer.Tests
{
    /// <summary>
    /// The stand-in service of stubs/server.py on the port of the tests' ServiceUrl.
    /// </summary>
    public sealed class StubServer : IDisposable
    {
        /// <summary>
        /// A fixed port, so AWS_ENDPOINT_URL and the server's --port agree.
        /// </summary>
        public const int Port = 18080;
        private Process server;

        public StubServer()
        {
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", "http://localhost:" + Port + "/");
            // 13.0.2 is the default update version; tests that change it restart the server with
            // it in finally.
            Start("--update-version 13.0.2");
        }

        public void Start(string options)
        {
            // Kills a server still running, so Start can be called again and again on the same
            // fixture.
            Dispose();
            // Walks up from the test binaries' folder until stubs/server.py is found.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "server.py"))) dir = Path.GetDirectoryName(dir);
            // The server knows one account, shop1 with pass1, and one shopper id, 1234567; the
            // extra options follow.
            server = Process.Start(new ProcessStartInfo("python3", string.Format(
                "\"{0}\" --port {1} --user shop1:pass1 --shopper 1234567 {2}", Path.Combine(dir, "stubs", "server.py"), Port, options))
            { UseShellExecute = false });
            // Polls the port up to 100 times, 100 ms apart (about ten seconds), and returns at the
            // first connection that succeeds.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", Port).Close(); return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public void Dispose()
        {
            // Waits for the process to end, so a new one is started only after the old one is
            // gone.
            if (server != null && !server.HasExited) { server.Kill(); server.WaitForExit(); }
        }
    }

    public class ServiceTests : IClassFixture<StubServer>
    {
        private readonly StubServer server;

        public ServiceTests(StubServer server)
        {
            this.server = server;
            // xUnit makes a new ServiceTests instance for each test, so every test gets a new
            // Settings object.
            Settings.CurrentSettings = new Settings();
            // Signs in with the account given to the server on start.
            Settings.CurrentSettings.idToken = ConnectivityManager.IsRetailerValid("shop1", "pass1");
        }

        [Fact]
        public void SignInIsAcceptedOnlyWithTheRightPassword()
        {
            Assert.False(string.IsNullOrEmpty(Settings.CurrentSettings.idToken));
            // A refused sign-in comes back as an AggregateException wrapping the service's
            // message, not as a return value.
            var refused = Assert.Throws<AggregateException>(() => ConnectivityManager.IsRetailerValid("shop1", "wrong"));
            Assert.Equal("Incorrect username or password.", refused.InnerException.Message);
        }

        [Fact]
        public void ShopperIdIsCheckedWithTheService()
        {
            Assert.True(ConnectivityManager.IsShopperIdValid("1234567"));
            Assert.False(ConnectivityManager.IsShopperIdValid("7654321"));
        }

        [Fact]
        public void ReceiptIsSentOnlyWithAValidToken()
        {
            var receipt = new Receipt { id = "shop1_1234567", shopperId = "1234567", totalAmount = 7, items = "[]", purchaseDateTime = DateTime.Now };
            Assert.True(ConnectivityManager.SendReceipt(receipt));
            // A token the server never issued makes SendReceipt return false rather than throw.
            Settings.CurrentSettings.idToken = "not-issued";
            Assert.False(ConnectivityManager.SendReceipt(receipt));
        }

        [Fact]
        public void RefreshedTokenIsAccepted()
        {
            Settings.CurrentSettings.idToken = ConnectivityManager.GetRefreshedIdToken("shop1", "pass1");
            Assert.True(ConnectivityManager.IsShopperIdValid("1234567"));
        }

        [Fact]
        public void SignInAfterAFailedRefreshIsKept()
        {
            TestSettings.Save(POSType.Aronium);
            Settings.CurrentSettings.username = "shop1";
            Settings.CurrentSettings.password = "pass1";
            Settings.SaveSettings();
            server.Start("--update-version 13.0.2"); // a new service run knows no refresh token
            string signedIn = null;
            // Plays the user. It clicks the first button on the expired-session form and waits for
            // the settings window. It then signs in, saves, and closes the window.
            var user = new Thread(() =>
            {
                Form expired = TestSettings.WaitForForm<Form>();
                expired.Invoke(new Action(() => expired.Controls.OfType<Button>().First().PerformClick()));
                SettingsForm settings = TestSettings.WaitForForm<SettingsForm>();
                Settings.CurrentSettings.idToken = signedIn = ConnectivityManager.IsRetailerValid("shop1", "pass1");
                Settings.SaveSettings();
                settings.Invoke(new Action(settings.Close));
            });
            user.Start();
            // Called on the test thread while the user thread answers the windows it opens.
            Program.refreshIdToken();
            Assert.True(user.Join(5000));
            Settings.LoadSettings();
            // The token saved by the sign-in must still be in the config after refreshIdToken
            // returns.
            Assert.Equal(signedIn, Settings.CurrentSettings.idToken);
            Assert.True(ConnectivityManager.IsShopperIdValid("1234567"));
        }

        [Fact]
        public void UpdateUrlNamesTheNewVersionOrNah()
        {
            // With --update-version 13.0.2, the URL ends with the installer named for that
            // version.
            Assert.EndsWith("/downloads/solremex-Setup-x86-R13.0.2.msi", ConnectivityManager.GetDownloadURL());
            // With no options, the server offers no update version, and GetDownloadURL returns the
            // text "Nah".
            server.Start("");
            try
            {
                Assert.Equal("Nah", ConnectivityManager.GetDownloadURL());
            }
            finally
            {
                server.Start("--update-version 13.0.2");
            }
        }

        [Fact]
        public void NewerVersionIsOfferedByItsNumbersNotItsText()
        {
            // Compared as text, "13.0.10" sorts before "13.0.9", since '1' < '9'. Compared by
            // numbers, 10 > 9, so the new-version box must appear.
            server.Start("--update-version 13.0.10");
            ConnectionInfo.NetworkConnected = true;
            try
            {
                var check = new Thread(() => AutoUpdateHelper.CheckUpdate("13.0.9", true));
                check.Start();
                // The title is read before closing, and closing lets CheckUpdate return.
                Form box = TestSettings.WaitForForm<Form>();
                string title = box.Text;
                box.Invoke(new Action(box.Close));
                Assert.True(check.Join(5000));
                Assert.Equal("There is a new version available on the server.", title);
            }
            finally
            {
                ConnectionInfo.NetworkConnected = false;
                server.Start("--update-version 13.0.2");
            }
        }

        [Fact]
        public void RefusedFirstSignInIsTold()
        {
            // With no config.xml, the settings window starts without saved values.
            File.Delete(Settings.appDirectory + "\\config.xml");
            ConnectionInfo.NetworkConnected = true;
            string told = null;
            var user = new Thread(() =>
            {
                // Every 100 ms, up to 100 times, looks for an open form other than the settings
                // window, records its title and closes it.
                for (int i = 0; i < 100 && told == null; i++, Thread.Sleep(100))
                {
                    Form box = Application.OpenForms.OfType<Form>().FirstOrDefault(f => !(f is SettingsForm));
                    if (box != null) { told = box.Text; box.Invoke(new Action(box.Close)); }
                }
            });
            user.Start();
            try
            {
                using (var settings = new SettingsForm())
                {
                    settings.Show();
                    settings.Controls["UserNameBox"].Text = "shop1";
                    settings.Controls["PasswordBox"].Text = "wrong";
                    ((Button)settings.Controls["SaveButton"]).PerformClick();
                    Assert.Equal("Disconnect", settings.Controls["ConnectionLbl"].Text);
                }
            }
            finally
            {
                ConnectionInfo.NetworkConnected = false;
                // Joined in finally, so the watching thread ends even when an assertion above
                // fails; 15 s covers its ten seconds of polling.
                Assert.True(user.Join(15000));
            }
            Assert.Equal("Disabled account", told);
        }

        [Fact]
        public void AuthenticationStaysOpenUntilTheSignInIsAccepted()
        {
            using (var auth = new AuthanticationForm())
            {
                auth.Show();
                auth.Controls["UserNameBox"].Text = "shop1";
                auth.Controls["PasswordBox"].Text = "wrong";
                ((Button)auth.Controls["OKDialogButton"]).PerformClick();
                // A wrong password leaves DialogResult at None, so the form stays open, and the
                // status label shows a message.
                Assert.Equal(DialogResult.None, auth.DialogResult);
                Assert.NotEqual("", auth.Controls["StatusLabel"].Text);

                auth.Controls["PasswordBox"].Text = "pass1";
                ((Button)auth.Controls["OKDialogButton"]).PerformClick();
                Assert.Equal(DialogResult.OK, auth.DialogResult);
            }
        }
    }

    public class WindowTests
    {
        [Fact]
        public void SavedPasswordAndTokenAreNotPlainText()
        {
            TestSettings.Save(POSType.Aronium);
            Settings.CurrentSettings.password = "pass1";
            Settings.CurrentSettings.idToken = "token-1";
            Settings.SaveSettings();
            string saved = File.ReadAllText(Settings.appDirectory + "\\config.xml");
            // Neither plain value appears in config.xml, yet LoadSettings gives both back.
            Assert.DoesNotContain("pass1", saved);
            Assert.DoesNotContain("token-1", saved);
            Settings.LoadSettings();
            Assert.Equal("pass1", Settings.CurrentSettings.password);
            Assert.Equal("token-1", Settings.CurrentSettings.idToken);
        }

        [Fact]
        public void SaveWithSavedSignInShowsAnUnreachableService()
        {
            TestSettings.Save(POSType.Aronium);
            Settings.CurrentSettings.isConfigured = true;
            Settings.CurrentSettings.username = "shop1";
            Settings.CurrentSettings.password = "pass1";
            Settings.SaveSettings();
            string endpoint = Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL");
            // Moves the client to port 1 instead of the local server, so the saved sign-in cannot
            // reach the service; the old value is restored in finally.
            Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", "http://localhost:1/");
            ConnectionInfo.NetworkConnected = true;
            try
            {
                using (var settings = new SettingsForm())
                {
                    settings.Show();
                    ((Button)settings.Controls["SaveButton"]).PerformClick();
                    // SingleOrDefault throws if more than one alert is open. The alert is closed
                    // before the assertions, so a failed assert leaves no window open.
                    AlertDialog alert = Application.OpenForms.OfType<AlertDialog>().SingleOrDefault();
                    alert?.Close();
                    Assert.NotNull(alert);
                    Assert.Equal("Disconnect", settings.Controls["ConnectionLbl"].Text);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("AWS_ENDPOINT_URL", endpoint);
                ConnectionInfo.NetworkConnected = false;
            }
        }

        [Fact]
        public void ExpiredTokenShowsTheSettingsAsDisconnected()
        {
            Settings.CurrentSettings.ConnectionStatus = "Disconnect";
            using (var settings = new SettingsForm())
            {
                // UpdateStatus is called directly; the label must follow the status set above.
                settings.UpdateStatus();
                Assert.Equal("Disconnect", settings.Controls["ConnectionLbl"].Text);
            }
        }

        [Fact]
        public void RetryOfAFailedSaveReachesTheCaller()
        {
            using (var status = new ReceiptStatusMsg(false))
            using (var click = new System.Windows.Forms.Timer { Interval = 300 })
            {
                // ShowDialog blocks, so a WinForms timer on the same thread clicks Retry 300 ms
                // later; it stops itself first so it clicks only once.
                click.Tick += (s, e) => { click.Stop(); ((Button)status.Controls["RetryButton"]).PerformClick(); };
                click.Start();
                Assert.Equal(DialogResult.Retry, status.ShowDialog());
            }
        }

        [Fact]
        public void ScanDialogOkGivesTheScannedId()
        {
            using (var scan = new UserScanDialog(1, true))
            {
                scan.Show();
                // Spaces around the id must be gone from shopperID.
                scan.Controls["ShopperIDBox"].Text = " 1234567 ";
                ((Button)scan.Controls["OKDialogButton"]).PerformClick();
                Assert.Equal(DialogResult.OK, scan.DialogResult);
                Assert.Equal("1234567", scan.shopperID);
                Assert.Contains("2 of 3", scan.Controls["ScanLabel"].Text);
            }
        }
    }
}
