/*
 * Runs a single-instance tray application that accepts receipt print jobs over TCP, saves each job
 * as a file and offers to send the parsed receipt to the service against a shopper ID. Main claims
 * a named mutex, prepares the data folders, starts the timers, the tray menu and the device
 * monitor, and signs in with saved credentials. It then starts the listeners and runs a message
 * loop with no main form. A job goes from ListenerThreadFunction to ProcessReceipt on the thread
 * pool, which writes it to the jobs folder and hands the file to ReceiptHandler, whose dialogs run
 * on a separate task. Shared state lives in static fields and in Settings.CurrentSettings, which
 * many paths reload from disk.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using Retailer.Models;
using Retailer.Helpers;
using System.Windows.Forms;
using Retailer.Services.HttpService;
using System.Linq;
using System.Timers;

namespace Retailer
{
    /// <summary>
    /// All state here is static and is shared by the UI thread, timer callbacks, thread-pool work
    /// items and background tasks.
    /// </summary>
    internal static class Program
    {
        // Local fields

        internal static Mutex mutex = new Mutex(true, "{948C1712-814C-4F21-8CAC-87962721D696}");
        /// <summary>
        /// Passed to AutoUpdateHelper.CheckUpdate at startup, from the tray menu and on the
        /// six-hour timer.
        /// </summary>
        public static string VersionNumber = "13.0.1";
        /// <summary>
        /// Set only after the saved credentials validate in Main; while it is false, ReceiptHandler
        /// shows a sign-in warning instead of asking for a shopper ID.
        /// </summary>
        public static bool isloggedIn = false;
        /// <summary>
        /// Counts shopper-ID prompts closed without an answer and is mirrored into
        /// Settings.NoActionTime; a valid shopper ID resets it to 0, and it is passed to
        /// ReceiptFilter.IsValidReprintReceipt for every receipt.
        /// </summary>
        public static int noActionTime = 0;

        /// <summary>
        /// Status items whose text LoadTrayOptions and RestartApplication rebuild from
        /// ConnectionInfo.
        /// </summary>
        public static MenuItem pyramidMenuItem = new MenuItem();
        public static MenuItem networkMenuItem = new MenuItem();

        /// <summary>
        /// True while the TCP listener is active; StartListener toggles it, and both
        /// ListenerThreadFunction and ProcessReceipt keep looping only while it holds.
        /// </summary>
        private static bool isRunning = false;
        /// <summary>
        /// Stops StartXMLListener from starting a second folder listener; RestartApplication clears
        /// it so that the next call starts one again.
        /// </summary>
        public static bool isXMLRunning = false;

        /// <summary>
        /// Null whenever the listener is stopped, so each start creates and binds a fresh socket.
        /// </summary>
        private static Socket ListenerMainSocket = null;
        private static Socket currentClient = null;
        /// <summary>
        /// Default port: the listener binds it on loopback, and a second instance connects to it to
        /// reach the first.
        /// </summary>
        private static int PrinterPort = 9200;

        /// <summary>
        /// Must exist before StartListener runs, because StartListener shows a balloon tip on it.
        /// </summary>
        public static NotifyIcon trayIcon;
        private static ContextMenu trayMenu;

        private static Thread ListenerThread;
        private static Thread XMLListenerThread;

        private static object progressLock = new object();

        /// <summary>
        /// MinValue lets the first sign-in warning show at once.
        /// </summary>
        private static DateTime lastWarningTime = DateTime.MinValue;
        /// <summary>
        /// Purchase time of the last receipt that passed the parser checks in ReceiptHandler,
        /// recorded whether or not that receipt was then prompted for.
        /// </summary>
        public static DateTime lastReceivedPDT = DateTime.MinValue;
        /// <summary>
        /// Loaded from the working directory when the class is first used; a missing file makes
        /// type initialization fail.
        /// </summary>
        public static Icon ActiveIcon = new Icon("./icon.ico");
        public static Icon GrayIcon = new Icon("./icon-inactive.ico");
        /// <summary>
        /// Same folder as Settings.appDirectory, with a trailing separator.
        /// </summary>
        public static string tempDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\solreMex\\";
        /// <summary>
        /// Each received job becomes one file here, and CleanTempFolder empties the folder at
        /// startup.
        /// </summary>
        internal static string jobsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\solreMex\\jobs\\";

        /// <summary>
        /// Message that a second instance sends to the first; ProcessReceipt compares any read of
        /// exactly this length against it, ignoring case.
        /// </summary>
        private static byte[] showWindow = new byte[14] { 2, 115, 104, 111, 119, 112, 114, 105, 110, 116, 46, 115, 97, 3 };

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Set just before Application.Run on the first-instance path, so the check after the
            // branch sees false only on the second-instance path.
            bool loginWindowOpened = false;
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // Both handlers only show the exception in a message box.
                Application.ThreadException += Application_ThreadException;
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                //Wait 500ms for network connectivity
                Thread.Sleep(500);
                Console.WriteLine(Process.GetCurrentProcess().PrivateMemorySize64);
                bool singleInstance = false;
                try
                {
                    // Zero timeout, so the call returns at once: true when this thread already
                    // owns the mutex from its creation, false when another process holds it.
                    singleInstance = mutex.WaitOne(TimeSpan.Zero, false);
                }
                catch (AbandonedMutexException ex)
                {
                    // The previous owner ended without releasing the mutex; the wait still
                    // acquired it, so this process is treated as the only instance.
                    singleInstance = true;
                }

                if (singleInstance)
                {
                    if (!Directory.Exists(tempDirectory))
                    {
                        Directory.CreateDirectory(tempDirectory);
                    }

                    if (!Directory.Exists(jobsDirectory))
                    {
                        Directory.CreateDirectory(jobsDirectory);
                    }

                    // Jobs left from an earlier run, including ones that were never handed on, are
                    // deleted before the listener can add new ones.
                    CleanTempFolder();
                    StartNetworkListener();
                    try
                    {
                        // A failed update check is reported, but startup continues.
                        AutoUpdateHelper.CheckUpdate(VersionNumber, false);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "CheckUpdate");
                    }

                    // Loaded here because all of the code below reads CurrentSettings.
                    Settings.LoadSettings();

                    SplashForm start = new SplashForm();
                    start.TopMost = true;
                    start.TopMost = false;
                    start.ShowDialog();

                    // Creates the tray icon, which has to exist before the listener starts.
                    LoadTrayOptions();
                    DeviceMonitor();
                    CheckScannerConnected();

                    // Shows the device dialog once at startup when no matching HID device is
                    // found; DeviceMonitor closes the dialog as soon as a device appears.
                    if (!ConnectionInfo.IsPyramidConnected())
                    {
                        DeviceMsgDialog.msgWindow = new DeviceMsgDialog(false);
                        DeviceMsgDialog.msgWindow.TopMost = true;
                        DeviceMsgDialog.msgWindow.TopMost = false;
                        DeviceMsgDialog.msgWindow.ShowDialog();
                        DeviceMsgDialog.msgWindow = null;
                    }

                    // From here on, token refresh every 20 minutes and update checks every 6 hours
                    // run on timer threads.
                    TokenRefresher();
                    UpdateDetector();

                    SettingsForm sf = new SettingsForm();
                    // Missing or incomplete credentials open the settings form instead of signing
                    // in.
                    if (!Settings.CurrentSettings.isConfigured ||
                        Settings.CurrentSettings.username == "" ||
                        Settings.CurrentSettings.password == "")
                    {
                        sf.ShowDialog();
                    }
                    else
                    {
                        try
                        {
                            // Validates the saved credentials and returns a new id token; any
                            // exception, including a rejected login, falls through to the settings
                            // form.
                            String newToken = ConnectivityManager.IsRetailerValid(
                                Settings.CurrentSettings.username, Settings.CurrentSettings.password);
                            Settings.CurrentSettings.idToken = newToken;
                            Settings.SaveSettings();
                            isloggedIn = true;
                            noActionTime = Settings.CurrentSettings.NoActionTime;
                            // Trace from a fresh start: the listener is stopped, so
                            // RestartApplication starts it, starts the folder listener, and then
                            // its second StartListener call stops the listener again; the
                            // StartListener call below starts it once more.
                            RestartApplication();
                        }
                        catch (Exception ex)
                        {
                            sf.ShowDialog();
                        }
                    }

                    //Start the receipt listeners
                    StartListener();
                    // Does nothing when RestartApplication already started the folder listener.
                    StartXMLListener();

                    loginWindowOpened = true;

                    // Runs a message loop with no main form; the tray menu's Exit and Restart
                    // items end the process through Environment.Exit.
                    Application.Run();
                }
                else
                {
                    // notify the running instance through its listener port
                    // so that it shows its window
                    try
                    {
                        // Reaches the running instance through its receipt port and sends
                        // showWindow, which makes ProcessReceipt there open the settings form; any
                        // failure is ignored, and this process simply ends.
                        Socket testSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.IP);
                        testSocket.SendTimeout = 1500;
                        testSocket.ReceiveTimeout = 1500;

                        testSocket.Connect(IPAddress.Loopback, PrinterPort);
                        Thread.Sleep(200);
                        testSocket.Send(showWindow);
                        Thread.Sleep(1000);
                    }
                    catch (Exception ex)
                    {

                    }
                }
                // Reached only on the second-instance path.
                if (!loginWindowOpened)
                {
                    var newFormLast = new SettingsForm();
                    isRunning = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions that escape startup are shown through the same message box as
                // UI-thread exceptions.
                Application_ThreadException(null, new ThreadExceptionEventArgs(ex));
            }
            finally
            {
                // Runs after the message loop returns or startup fails; the field is set to null
                // so the handle is closed only once.
                if (mutex != null)
                {
                    mutex.Close();
                    mutex = null;
                }
            }
        }

        /// <summary>
        /// Shows the message and stack trace of the exception and of its inner exception; when
        /// there is no inner exception, those parts are empty.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            Exception exception = e.Exception;
            MessageBox.Show(
                "Error occurs：" + exception.Message + "\nStack trace: " + exception.StackTrace + "\nInner exception: " + exception.InnerException?.Message + "\nInner stack trace: " + exception.InnerException?.StackTrace, "Uncaught Error",
                MessageBoxButtons.OK, MessageBoxIcon.Stop
            );
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, and in that case the cast yields null.
            Exception exception = e.ExceptionObject as Exception;
            MessageBox.Show(
                "\"Error occurs：" + exception.Message + "\nStack trace: " + exception.StackTrace + "\nInner exception: " + exception.InnerException?.Message + "\nInner stack trace: " + exception.InnerException?.StackTrace, "Uncaught Error",
                MessageBoxButtons.OK, MessageBoxIcon.Stop
            );
        }

        /// <summary>
        /// Each StartListener call toggles the TCP listener, so the two calls stop and restart it
        /// when it is running, or start and then stop it when it is not. Clearing isXMLRunning
        /// first lets StartXMLListener launch a fresh folder listener that rereads the path from
        /// settings. Settings are then reloaded and the tray status texts refreshed.
        /// </summary>
        public static void RestartApplication()
        {
            //close the server listener
            //close the xml listener
            isXMLRunning = false;

            StartListener();
            System.Threading.Thread.Sleep(100);
            StartXMLListener();

            StartListener();

            Settings.LoadSettings();
            pyramidMenuItem.Text = "Pyramid: " + ConnectionInfo.GetPyramidConnectionStatus();
            networkMenuItem.Text = "Service Connection: " + ConnectionInfo.GetNetworkConnectionStatus();
        }
        /// <summary>
        /// Builds the tray menu with the two status items first and the command items after them in
        /// the order shown, then makes the icon visible. The icon image is taken from a new
        /// SettingsForm, at 40 by 40 pixels.
        /// </summary>
        private static void LoadTrayOptions()
        {
            trayMenu = new ContextMenu();

            pyramidMenuItem.Text = "Pyramid: " + ConnectionInfo.GetPyramidConnectionStatus();
            networkMenuItem.Text = "Service Connection: " + ConnectionInfo.GetNetworkConnectionStatus();

            trayMenu.MenuItems.Add(pyramidMenuItem);
            trayMenu.MenuItems.Add(networkMenuItem);

            trayMenu.MenuItems.Add("Retailer Dashboard", Dashboard_Click);
            trayMenu.MenuItems.Add("Settings", Settings_Click);
            trayMenu.MenuItems.Add("Receipt Viewer", Viewer_Click);
            trayMenu.MenuItems.Add("Check Update", CheckUpdate_Click);
            trayMenu.MenuItems.Add("Restart", OnRestart);
            trayMenu.MenuItems.Add("Virtual Pyramid", Virtual_Pyramid_Click);
            trayMenu.MenuItems.Add("Exit", OnExit);

            trayIcon = new NotifyIcon();
            trayIcon.Text = "solreMex";

            SettingsForm _SettingsWindow = new SettingsForm();

            trayIcon.Icon = new Icon(_SettingsWindow.Icon, 40, 40);
            trayIcon.MouseClick += TrayIcon_MouseClick;
            // A double-click opens the settings form, the same as the Settings item.
            trayIcon.MouseDoubleClick += Settings_Click;
            trayIcon.ContextMenu = trayMenu;
            trayIcon.Visible = true;
        }

        /// <summary>
        /// Makes a left click open the context menu as well, by calling NotifyIcon's non-public
        /// ShowContextMenu method found through reflection.
        /// </summary>
        private static void TrayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var mi = typeof(NotifyIcon)
                .GetMethod("ShowContextMenu",
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.NonPublic);
                mi.Invoke(trayIcon, null);
            }
        }

        private static void Dashboard_Click(object sender, EventArgs e)
        {
            Process.Start("http://retailer.example");
        }

        /// <summary>
        /// Also called on a new task when a second instance signals, in which case the form runs on
        /// that task's thread.
        /// </summary>
        private static void Settings_Click(object sender, EventArgs e)
        {
            SettingsForm _SettingsWindow = new SettingsForm();
            _SettingsWindow.ShowDialog();
        }

        private static void Viewer_Click(object sender, EventArgs e)
        {
            ReceiptViewer _ReceiptViewer = new ReceiptViewer();
            _ReceiptViewer.ShowDialog();
        }

        private static void CheckUpdate_Click(object sender, EventArgs e)
        {
            AutoUpdateHelper.CheckUpdate(VersionNumber, true);
        }
        private static void Virtual_Pyramid_Click(object sender, EventArgs e)
        {
            Retailer.UI.VirtualPyramidForm _VirtualPyramid = new Retailer.UI.VirtualPyramidForm();
            _VirtualPyramid.ShowDialog();
        }
        /// <summary>
        /// Starts a new copy of solreMex.exe from the current working directory, hides the tray
        /// icon and ends this process. If starting the new process throws, the exception is
        /// swallowed and this instance keeps running.
        /// </summary>
        private static void OnRestart(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show("Are you sure you want to restart this application?", 
                "WARNING: Closing solreMex", MessageBoxButtons.YesNo);

            if (res == DialogResult.Yes)
            {
                try
                {
                    Process.Start(Path.Combine(Directory.GetCurrentDirectory(), "solreMex.exe"));
                    trayIcon.Visible = false;
                    Environment.Exit(0);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// The icon is hidden before Environment.Exit so that it is removed from the tray instead
        /// of being left behind; a failure here is swallowed.
        /// </summary>
        private static void OnExit(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show("Are you sure you want to close this application?",
                "WARNING: Closing solreMex", MessageBoxButtons.YesNo);

            if (res == DialogResult.Yes)
            {
                try
                {
                    trayIcon.Visible = false;
                    System.Threading.Thread.Sleep(100);
                    Environment.Exit(0);
                }
                catch (Exception ex)
                {
                }
            }
        }

        /// <summary>
        /// This function initialize the network listener to update the tray icon tooltip and 
        /// check the network connection every a few seconds
        /// </summary>
        internal static void StartNetworkListener()
        {
            // Set once synchronously so that ReceiptHandler has a value before the first timer
            // tick.
            ConnectionInfo.NetworkConnected = NetworkHelper.IsConnected();
            // The timer fires on thread-pool threads every 5 seconds until the process ends.
            System.Timers.Timer aTimer = new System.Timers.Timer();
            aTimer.Interval = 5000;
            aTimer.Elapsed += networkElapsed;
            aTimer.AutoReset = true;
            aTimer.Start();
        }

        /// <summary>
        /// This function is the callback function for network listener, update the network connection
        /// every a few second
        /// </summary>
        internal static void networkElapsed(object sender, ElapsedEventArgs e)
        {
            ConnectionInfo.NetworkConnected = NetworkHelper.IsConnected();
            // Runs after the flag is set, so it sees the new value.
            ConnectionInfo.UpdateConnectionInfo();
        }


        /// <summary>
        /// This function starts the receipt listener using a tcp socket on the printer port,
        /// or stops it when it is already running.
        /// </summary>
        private static void StartListener()
        {
            if (!isRunning)
            {
                // Defaults are loopback and PrinterPort; they are replaced only when
                // UseFixedPrinterIP is on and a new socket is being created.
                ConnectionInfo.Address = IPAddress.Loopback;
                ConnectionInfo.Port = PrinterPort;

                if (ListenerMainSocket == null)
                {
                    ListenerMainSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    if (Settings.CurrentSettings.UseFixedPrinterIP == true)
                    {
                        // IPAddress.Parse and Convert.ToInt32 throw on an empty or malformed
                        // value, and Bind throws when the endpoint is in use; StartListener has no
                        // catch, so the caller receives the exception.
                        ConnectionInfo.Address = IPAddress.Parse(Settings.CurrentSettings.FixedPrinterIP);
                        ConnectionInfo.Port = Convert.ToInt32(Settings.CurrentSettings.FixedPrinterIPPort);
                    }
                    ListenerMainSocket.Bind(new IPEndPoint(ConnectionInfo.Address, ConnectionInfo.Port));
                }

                ListenerThread = new Thread(ListenerThreadFunction);
                // Set before the thread starts, because the thread's loop exits at once while the
                // flag is false.
                isRunning = true;
                ListenerThread.Start();
                ConnectionInfo.UpdateConnectionInfo();
                trayIcon.ShowBalloonTip(1000, "Connected", trayIcon.Text, ToolTipIcon.Info);
                // The status window gets its own message loop on a task thread, so it does not
                // block the caller.
                Task.Factory.StartNew(() => Application.Run(new ListenerStatusMsg(ConnectionInfo.Address.ToString(), ConnectionInfo.Port.ToString())));

            }
            else
            {
                // Closing the socket makes a blocked Accept throw; the listener thread catches
                // that, and its loop ends because isRunning is now false.
                isRunning = false;
                ListenerMainSocket.Close();
                ListenerMainSocket = null;
                trayIcon.Text = "solreMex";
            }
        }

        /// <summary>
        /// This thread fucntion listens the socket and receive tcp connection 
        /// and asyncromous callback render receive function
        /// </summary>
        private static void ListenerThreadFunction()
        {
            // A listener stopped and started again leaves its old thread to end here.
            while (isRunning && ListenerThread == Thread.CurrentThread)
            {
                try
                {
                    if (ListenerMainSocket != null)
                    {
                        // Listen is repeated before every Accept, with a backlog of 10 pending
                        // connections.
                        ListenerMainSocket.Listen(10);
                        Socket tempSock = ListenerMainSocket.Accept();
                        currentClient = tempSock;

                        // Each connection is handled on the thread pool so that Accept can resume
                        // at once; tempSock is a new local on each pass, so every work item gets
                        // its own socket.
                        ThreadPool.QueueUserWorkItem(e => ProcessReceipt(tempSock));
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged, including the one raised when the socket is closed during
                    // Accept, and then the loop condition is checked again.
                    Console.WriteLine("in server function: " + ex.Message);
                }
            }
        }

        // XML Listener

        /// <summary>
        /// This function starts the thread that sets up the receipt folder listener.
        /// </summary>
        private static void StartXMLListener()
        {
            if (!isXMLRunning)
            {
                XMLListenerThread = new Thread(XMLListenerThreadFunction);
                isXMLRunning = true;
                XMLListenerThread.Start();
            }
        }

        /// <summary>
        /// This thread function reads the configured folder path and
        /// queues the receipt listener for that folder
        /// </summary>
        private static void XMLListenerThreadFunction()
        {
            if (isXMLRunning)
            {
                try
                {
                    // Settings are reread from disk, so a path saved since startup is picked up.
                    Settings.LoadSettings();
                    String folderPath = Settings.CurrentSettings.path;

                    // With no folder configured, nothing is watched, but isXMLRunning stays true,
                    // so only a RestartApplication call lets a later start try again.
                    if (folderPath == null || folderPath == "") { return; }

                    // The folder listener runs on the thread pool, and this thread ends right
                    // after queuing it.
                    ThreadPool.QueueUserWorkItem(e => ReceiptListener.Listen(folderPath));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("in receipt listener: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// This function receives the raw data from the client socket into a temp file
        /// and passes the file to the receipt handler
        /// </summary>
        internal static void ProcessReceipt(Socket ClientSocket)
        {
            bool isEmptyData = false; // used to record if time out until now since last packet received.
            try
            {
                // A single read takes at most 1,000,000 bytes; a larger job arrives over several
                // reads, and each one is appended to the file.
                byte[] buffer = new byte[1000000]; // buffer to read network data

                //Acknowledge the connection
                ClientSocket.Send(new byte[] { 0x06 });

                // Create a temp file to store the received packet, one for each job.
                string tempFileName = Program.jobsDirectory + "\\" + DateTime.Now.ToString("yyyyMMddHHmmss") + "-" + Guid.NewGuid().ToString("N");
                // The name is the local time to the second plus a 32-digit GUID, so two jobs
                // received in the same second still get separate files.
                tempFileName += ".bin";

                using (FileStream fs = new FileStream(tempFileName, FileMode.Append))
                {
                    // Reading stops when the connection ends or the listener is stopped, and
                    // whatever has arrived by then is handed on as one job.
                    while (ClientSocket.IsConnected() && isRunning == true)
                    {

                        int numBytes = ClientSocket.Receive(buffer);

                        if (isEmptyData)
                        {
                            break;
                        }
                        // Write the buffer to local file
                        fs.Write(buffer, 0, numBytes);

                        // Only a read of exactly 14 bytes is compared, so the signal must arrive
                        // in a single read. Its bytes have already been written to the job file,
                        // which is then left in the jobs folder and never handed on.
                        if (numBytes == showWindow.Length)
                        {
                            String input = Encoding.ASCII.GetString(buffer, 0, numBytes);
                            String show = Encoding.ASCII.GetString(showWindow);
                            if (input.ToLower() == show.ToLower())
                            {
                                ClientSocket.Close();
                                ClientSocket = null;
                                // The settings form opens on a new task, so this pool thread can
                                // return.
                                Task.Factory.StartNew(() => Settings_Click(null, null));
                                return;
                            }
                        }
                    }
                }
                ClientSocket.Close();
                ClientSocket = null;

                System.Threading.Thread.Sleep(100);
                // The FileStream is closed by this point, so ReceiptHandler reads the complete
                // file.
                ReceiptHandler(tempFileName);

                return;
            }
            catch (Exception ex)
            {
                Console.WriteLine(string.Format("in ClientFunction: {0} **** {1} **** {2}", ex.Message, ex.InnerException, ex.StackTrace));
            }
            finally
            {
                // The normal paths have already set ClientSocket to null, so this close acts only
                // when an exception left the socket open.
                ClientSocket?.Close();
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Parses a saved job and, when it qualifies, runs the customer prompts on a background
        /// task and decides whether the job also goes to the physical printer. Every return before
        /// that task drops the receipt without any message, and no path here deletes the job file.
        /// </summary>
        public static void ReceiptHandler(String receiptFileName)
        {
            
            // Without a network connection nothing is parsed, so cash-drawer and till-summary
            // handling are skipped as well.
            if (!ConnectionInfo.NetworkConnected)
            {
                return;
            }
            
            var receiptData = File.ReadAllText(receiptFileName);
            Settings.LoadSettings();
            bool hasNoUsername = false;
            Retailer.Models.Receipt receipt = ReceiptParser.Parse(receiptData, Settings.CurrentSettings.username, ref hasNoUsername);
            // These two run on every parsed job, before the checks below have a chance to drop it.
            ReceiptFilter.HandleCashDrawer(receiptData);
            bool tillSummary = ReceiptFilter.HandleTillSummary(receiptData);

            if (hasNoUsername)
            {
                return;
            }

            if (tillSummary){
                return;
            }

            // Parser sentinels: a total of -1, empty items or a MinValue purchase time mark a
            // receipt that could not be read in full.
            if (receipt.totalAmount == -1 || receipt.items == "" || receipt.purchaseDateTime == DateTime.MinValue)
            {
                return;
            }
            if (!ReceiptFilter.IsValidReprintReceipt(Settings.CurrentSettings.AutoMute, receiptData, noActionTime, receipt))
            {
                // lastReceivedPDT is updated even when the filter rejects the receipt.
                lastReceivedPDT = receipt.purchaseDateTime;
                return;
            }
            lastReceivedPDT = receipt.purchaseDateTime;
            // The dialogs run on a separate task, which frees the pool thread that received the
            // job.
            Task.Factory.StartNew(() =>
            {
                bool isCancelled = false;
                bool isRejected = false;
                // Sign-in warnings are throttled: a warning at 10:00 suppresses further ones until
                // after 10:15, and receipts arriving in between are dropped without a prompt.
                if (isloggedIn == false && lastWarningTime.AddMinutes(15) < DateTime.Now)
                {
                    AuthStatusMsg loginMsg = new AuthStatusMsg();
                    loginMsg.TopMost = true;
                    loginMsg.TopMost = false;
                    loginMsg.ShowDialog();

                    lastWarningTime = DateTime.Now;
                    return;
                }
                if (isloggedIn == false)
                {
                    return;
                }

                // Repeats the device check until a device is found, the dialog returns Ignore
                // (which marks the job for paper printing), or it returns Cancel (which skips the
                // prompt). DeviceMonitor closes the dialog with Retry once a device appears, so
                // the next check breaks out of the loop.
                do
                {
                    CheckScannerConnected();

                    if (ConnectionInfo.IsPyramidConnected())
                    {
                        break;
                    }
                    else
                    {
                        DeviceMsgDialog.msgWindow = new DeviceMsgDialog(true);
                        DeviceMsgDialog.msgWindow.TopMost = true;
                        DeviceMsgDialog.msgWindow.TopMost = false;
                        DeviceMsgDialog.msgWindow.ShowDialog();
                        if (DeviceMsgDialog.msgWindow.DialogResult == DialogResult.Ignore)
                        {
                            isRejected = true;
                            break;
                        }
                    }
                } while (DeviceMsgDialog.msgWindow.DialogResult != DialogResult.Cancel);
                // Cleared so that DeviceMonitor no longer tries to close the dialog.
                DeviceMsgDialog.msgWindow = null;
                // Counts rejected shopper IDs; the prompt gives up after the third one.
                int count = 0;
                if (ConnectionInfo.IsPyramidConnected())
                {
                    while (count < 3)
                    {
                        UserScanDialog userQuestion = new UserScanDialog(count, isCancelled);
                        userQuestion.TopMost = true;
                        userQuestion.TopMost = false;
                        userQuestion.WindowState = FormWindowState.Minimized;
                        userQuestion.Shown += (object sender, EventArgs e) => ((Form)sender).WindowState = FormWindowState.Normal;
                        userQuestion.ShowDialog();

                        if (userQuestion.DialogResult == DialogResult.OK)
                        {
                             // A valid ID resets the no-action count, replaces the text
                             // placeholder in the receipt id with the shopper ID, and sends the
                             // receipt.
                             if(ConnectivityManager.IsShopperIdValid(userQuestion.shopperID))
                            {
                                Settings.CurrentSettings.NoActionTime = noActionTime = 0;
                                Settings.SaveSettings();
                                receipt.id = receipt.id.Replace("placeholder", userQuestion.shopperID);
                                receipt.shopperId = userQuestion.shopperID;
                                bool sendResult = ConnectivityManager.SendReceipt(receipt);
                                // On failure the status dialog offers Retry, and up to three more
                                // sends follow, stopping early if the user picks anything else.
                                // Example: fail, Retry, fail, Retry, success ends with sendResult
                                // true and the success dialog below.
                                for (int i = 0; sendResult == false && i < 3; i++){
                                    ReceiptStatusMsg statusMsg = new ReceiptStatusMsg(sendResult);
                                    statusMsg.TopMost = true;
                                    statusMsg.TopMost = false;
                                    statusMsg.ShowDialog();
                                    if (statusMsg.DialogResult != DialogResult.Retry) {
                                        break;
                                    }
                                    sendResult = ConnectivityManager.SendReceipt(receipt);
                                }
                                if (sendResult)
                                {
                                    ReceiptStatusMsg statusMsg = new ReceiptStatusMsg(sendResult);
                                    statusMsg.TopMost = true;
                                    statusMsg.TopMost = false;
                                    statusMsg.ShowDialog();
                                }
                                // When paper copies are enabled, answering Yes marks the job for
                                // printing by setting isRejected.
                                if (!Settings.CurrentSettings.UseReceiptPrinter)
                                {
                                    break;
                                }
                                else if(MessageBox.Show("Do you also want a paper copy of your receipt?", "solremex", 
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, 
                                    MessageBoxOptions.DefaultDesktopOnly) != DialogResult.Yes)
                                {
                                    break;
                                }
                                else
                                {
                                    isRejected = true;
                                    break;
                                }
                            }
                            else
                            {
                                // An unrecognized ID counts as a failed try, and isCancelled is
                                // passed to the next dialog.
                                ++count;
                                isCancelled = true;
                            }
                        }
                        else if (userQuestion.DialogResult == DialogResult.Ignore) { 
                            // Ignore marks the job for paper printing.
                            isRejected = true;
                            break;
                        }
                        else
                        {
                            // Any other result counts as no action, and the new count is saved.
                            Settings.CurrentSettings.NoActionTime = ++noActionTime;
                            Settings.SaveSettings();
                            break;
                        }
                    }
                }
                // Printing happens when isRejected was set (by Ignore on either dialog or by
                // asking for a paper copy). After three rejected IDs, the job prints only when
                // paper printing is enabled. A receipt that was sent without a paper-copy request
                // is not printed.
                if (isRejected)
                {
                    PhysicalPrinterHelper.SendFileToPrinter(Settings.CurrentSettings.ReceiptPrinter, receiptFileName);
                }
                else if (count >= 3)
                {
                    if (Settings.CurrentSettings.UseReceiptPrinter)
                    {
                        PhysicalPrinterHelper.SendFileToPrinter(Settings.CurrentSettings.ReceiptPrinter, receiptFileName);
                    }
                }            
            });
        }

        /// <summary>
        /// Polls for the device once a second for the lifetime of the process.
        /// </summary>
        private static void DeviceMonitor()
        {
            Task.Factory.StartNew(() =>
            {
                bool previousStatus = false;
                while (true)
                {
                    Thread.Sleep(1000);
                    CheckScannerConnected();
                    if (ConnectionInfo.IsPyramidConnected())
                    {
                        // Copied to a local first, because ReceiptHandler and Main set the static
                        // field to null at any time.
                        DeviceMsgDialog msgWindow = DeviceMsgDialog.msgWindow;
                        if (msgWindow != null)
                        {
                            try
                            {
                                // The dialog belongs to another thread, so the close goes through
                                // Invoke; Retry tells the waiting loop to check again.
                                msgWindow.Invoke((Action)(() =>
                                {
                                    msgWindow.DialogResult = DialogResult.Retry;
                                    msgWindow.Close();
                                }));
                            }
                            catch (InvalidOperationException)
                            {
                                // not shown yet, or closed meanwhile: looked at again next second
                            }
                        }
                    }
                    // previousStatus starts as false, so a device present at startup triggers a
                    // ConnectionMsg on the first tick; ShowDialog blocks this loop until that
                    // message is closed.
                    if (previousStatus != ConnectionInfo.IsPyramidConnected())
                    {
                        ConnectionMsg connectMsg = new ConnectionMsg(ConnectionInfo.IsPyramidConnected());
                        connectMsg.TopMost = true;
                        connectMsg.TopMost = false;
                        connectMsg.ShowDialog();
                    }
                    previousStatus = ConnectionInfo.IsPyramidConnected();
                }
            });
        }

        public static bool CheckScannerConnected()
        {
            // Counts HID devices matching the vendor ID and any of the listed product IDs; one or
            // more means connected, and both branches update ConnectionInfo.
            int deviceCount = HidLibrary.HidDevices.Enumerate(ConnectivityManager.vendorID, ConnectivityManager.productIDs).Count();

            if (deviceCount > 0)
            {
                ConnectionInfo.PyramidConnected = true;
                ConnectionInfo.UpdateConnectionInfo();
                return ConnectionInfo.PyramidConnected;
            }
            ConnectionInfo.PyramidConnected = false;
            ConnectionInfo.UpdateConnectionInfo();
            return ConnectionInfo.PyramidConnected;
        }
   
        internal static void UpdateDetector()
        {
            System.Timers.Timer aTimer = new System.Timers.Timer();
            // 21,600,000 ms is 6 hours, so the first timed check comes 6 hours after startup,
            // after the one Main already ran.
            aTimer.Interval = 21600000; // 1000*6 Hours
            aTimer.Elapsed += detectorElapsed;
            aTimer.AutoReset = true;
            aTimer.Start();
        }

        internal static void CleanTempFolder()
        {
            // A file that cannot be deleted is skipped and left in place.
            foreach (string f in Directory.GetFiles(jobsDirectory))
            {
                try
                {
                    File.Delete(f);
                }
                catch (Exception ex)
                {

                }
            }
        }

        internal static void detectorElapsed(object sender, ElapsedEventArgs e)
        {
            AutoUpdateHelper.CheckUpdate(VersionNumber, false);
        }

        internal static void TokenRefresher()
        {
            System.Timers.Timer aTimer = new System.Timers.Timer();
            // 1,200,000 ms is 20 minutes between checks.
            aTimer.Interval = 1200000; // 1000*1200 Seconds
            aTimer.Elapsed += refresherElapsed;
            aTimer.AutoReset = true;
            aTimer.Start();
        }

        internal static void refresherElapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // A refresh happens only before 05:00 local time and only when the last refresh is
                // more than 12 hours old. Example: with a last refresh at 16:00 the previous day,
                // a tick at 04:20 gives 12.3 hours and refreshes, while a tick at 05:10 never
                // does.
                DateTime curTime = DateTime.Today.AddHours(5);
                Settings.LoadSettings();
                DateTime lastTime = Settings.CurrentSettings.lastRefreshTime;
                // A setting that was never refreshed counts from 1970, which always exceeds 12
                // hours.
                DateTime lastSettingTime = lastTime != DateTime.MinValue ? Settings.CurrentSettings.lastRefreshTime : new DateTime(1970, 1, 1);
                if (DateTime.Now < curTime)
                {
                    if ((DateTime.Now - lastSettingTime).TotalHours > 12)
                    {
                        refreshIdToken();
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Fetches a new token with the stored credentials and saves it together with the refresh
        /// time. On failure, the status is set to Disconnect in the in-memory settings only, and
        /// the user is asked to sign in again through the settings form.
        /// </summary>
        public static void refreshIdToken()
        {
            Settings.LoadSettings();
            string username = Settings.CurrentSettings.username;
            string password = Settings.CurrentSettings.password;
            string newToken = "";
            try
            {
                newToken = ConnectivityManager.GetRefreshedIdToken(username, password);
                Settings.CurrentSettings.lastRefreshTime = DateTime.Now;
                Settings.CurrentSettings.idToken = newToken;
                Settings.SaveSettings();
            }
            catch (Exception ex)
            {
                Settings.CurrentSettings.ConnectionStatus = "Disconnect";
                if (MessageBox.Show("Your token has been expired. Please login again", "Token Expired", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly) == DialogResult.OK) {
                    SettingsForm sf = new SettingsForm();
                    sf.UpdateStatus();
                    sf.TopMost = true;
                    sf.TopMost = false;
                    sf.ShowDialog();
                };
            }
        }
    }
}
