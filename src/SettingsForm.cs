/*
 * Settings window that collects sign-in details and receipt-printer, install-path, fixed printer
 * address, partner code, auto-mute and printer-name options, then checks the credentials and saves
 * them. SettingsForm_Load fills the controls from Settings.CurrentSettings, or with defaults on a
 * fresh install. Almost every control change calls ResetLifeTime, which restarts a countdown on
 * AutoSaveTimer; when it runs out, or Save is pressed, ClickSaveButtonFunction runs. It signs in
 * through ConnectivityManager, copies every control into Settings.CurrentSettings, saves, closes
 * the form and restarts the application. Sign-in failures update the status label and restart the
 * countdown, so while settings stay configured an automatic save is tried again.
 */
using Retailer.Models;
using Retailer.Services.HttpService;
using Retailer.UI;
using Retailer.Helpers;
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Net.Http;

namespace Retailer
{
    public partial class SettingsForm : Form
    {
        /// <summary>
        /// Countdown read by AutoSaveTimer_Tick; ResetLifeTime puts it back to 9. The designer sets
        /// the timer to tick every 1000 ms, so a save fires after about ten ticks without edits.
        /// </summary>
        int lifetime = 9;
        public SettingsForm()
        {
            InitializeComponent();
            // Replaces the designer's label text, so this form always shows this value.
            EnvLabel.Text = "RELEASE";
        }

        /// <summary>
        /// Shared by the Save button and the timer. It stops the countdown before signing in, and
        /// only the failure paths restart it.
        /// </summary>
        private void ClickSaveButtonFunction()
        {
            try
            {
                // The offline check comes before everything else and stops the timer without
                // restarting it, so nothing is retried until the user edits a field again.
                if (!ConnectionInfo.NetworkConnected)
                {
                    AutoSaveTimer.Enabled = false;
                    MessageBox.Show("You are offline now. Please check your network and try again.", "Network Error", MessageBoxButtons.OK);
                    return;
                }

                // With both boxes empty it returns quietly and leaves the timer as it was. Called
                // from a tick, the tick then disables it.
                if (UserNameBox.Text == "" && PasswordBox.Text == "")
                {
                    return;
                }

                AutoSaveTimer.Enabled = false;
                this.ConnectionLbl.Text = "Connecting...";
                ConnectionLbl.ForeColor = Color.Goldenrod;

                // Called before any field is written, so the assignments below apply to whatever
                // CurrentSettings holds after this call.
                Settings.LoadSettings();

                try
                {
                    // Any exception here skips every write below, so a failed sign-in never saves
                    // the new form values.
                    string idToken = ConnectivityManager.IsRetailerValid(UserNameBox.Text, PasswordBox.Text);
                    this.ConnectionLbl.Text = "Connected";
                    ConnectionLbl.ForeColor = Color.DarkOliveGreen;

                    Settings.CurrentSettings.ConnectionColor = Color.DarkOliveGreen;
                    Settings.CurrentSettings.ConnectionStatus = "Connected";
                    Settings.CurrentSettings.username = UserNameBox.Text;
                    Settings.CurrentSettings.password = PasswordBox.Text;
                    Settings.CurrentSettings.idToken = idToken;
                    Settings.CurrentSettings.UseReceiptPrinter = PrintPromptCheck.Checked;
                    // Load always adds the placeholder at index 0, so an item is normally
                    // selected. If the placeholder is still chosen, its text is what gets stored.
                    Settings.CurrentSettings.ReceiptPrinter = PrintersListBox.SelectedItem.ToString();
                    Settings.CurrentSettings.isConfigured = true;

                    // A non-empty path without the expected folder name only shows a warning. The
                    // stored path keeps its previous value and the save still goes on.
                    if (!(PathTextBox1.Text.Contains("FutureNet")) && PathTextBox1.Text != "")
                    {
                        string message = "Invalid FutureNet Path. You can update the right one in settings later. If you are not using FutureNet please keep this textbox empty.";
                        string caption = "Invalid FutureNet Path";
                        MessageBoxButtons buttons = MessageBoxButtons.OK;
                        MessageBox.Show(message, caption, buttons);
                    }
                    else
                    {
                        // A path ending at the install folder gets the queue subfolder appended.
                        // The default path set by the checkbox already ends deeper and is stored
                        // unchanged.
                        if (PathTextBox1.Text.EndsWith("FutureNet"))
                        {
                            Settings.CurrentSettings.path = PathTextBox1.Text + @"\ConveniencePOS\txWaiting";
                        }
                        else
                        {
                            Settings.CurrentSettings.path = PathTextBox1.Text;
                        }
                    }

                    Settings.CurrentSettings.FutureNetStatus = FutureNetCheckBox.Checked;
                    Settings.CurrentSettings.LearningMode = LearningModeCheckBox.Checked;

                    Settings.CurrentSettings.UseFixedPrinterIP = ChooseIPCheckBox.Checked;
                    Settings.CurrentSettings.FixedPrinterIP = ChooseIPTextBox.Text;
                    Settings.CurrentSettings.FixedPrinterIPPort = ChooseIPTextBox2.Text;
                    Settings.CurrentSettings.AutoMute = AutoMuteCheckBox.Checked;

                    Settings.CurrentSettings.SwiftPOSStatus = SwiftPOSCheckBox.Checked;
                    Settings.CurrentSettings.SwiftPOSPartnerName = SwiftPOSTextBox.Text;

                    // The name to rename from is the stored PrinterName, or "solreMex" when none
                    // is stored. For example, stored empty and box "Docket" renames "solreMex" to
                    // "Docket". Equal names skip the rename.
                    string NameChecker = "solreMex";
                    if (Settings.CurrentSettings.PrinterName != null && Settings.CurrentSettings.PrinterName.Length > 0)
                        NameChecker = Settings.CurrentSettings.PrinterName;
                    if (NameChecker != PrinterNameTextBox.Text)
                        RenamePrinterHelper.RenamePrinter(NameChecker, PrinterNameTextBox.Text);
                    Settings.CurrentSettings.PrinterName = PrinterNameTextBox.Text;
                    Settings.CurrentSettings.NoActionTime = 0;

                    Settings.SaveSettings();
                    Program.isloggedIn = true;
                    Program.noActionTime = 0;
                    // The form closes before the restart, so the restart runs after this window is
                    // gone.
                    this.Close();

                    Program.RestartApplication();
                }
                // Only a refused sign-in is told here; an unreachable service and any other
                // failure are shown by the catches below.
                catch (AggregateException ex) when (!(ex.InnerException is HttpRequestException))
                {
                    // With stored credentials, only "same user, different password" gets the
                    // denial message and an early return. That return skips ResetLifeTime, so no
                    // retry is scheduled. Any other mismatch just restarts the countdown.
                    if (!String.IsNullOrEmpty(Settings.CurrentSettings.username) && !String.IsNullOrEmpty(Settings.CurrentSettings.password))
                    {
                        if (Settings.CurrentSettings.username == UserNameBox.Text && Settings.CurrentSettings.password != PasswordBox.Text)
                        {
                            this.ConnectionLbl.Text = "Disconnect";
                            Settings.CurrentSettings.ConnectionStatus = "Disconnect";
                            ConnectionLbl.ForeColor = Color.IndianRed;
                            Settings.CurrentSettings.ConnectionColor = Color.IndianRed;
                            MessageBox.Show("Unmatched Username and Password. Please check again.", "Connection Denied",
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation,
                                MessageBoxDefaultButton.Button1,
                                MessageBoxOptions.DefaultDesktopOnly);
                            Program.isloggedIn = false;


                            return;
                        }
                    }
                    else
                    {
                        // With no stored credentials, the token is cleared and saved at once,
                        // before the dialog. Choosing OK opens the default mail handler through a
                        // mailto URI.
                        this.ConnectionLbl.Text = "Disconnect";
                        Settings.CurrentSettings.ConnectionStatus = "Disconnect";
                        ConnectionLbl.ForeColor = Color.IndianRed;
                        Settings.CurrentSettings.ConnectionColor = Color.IndianRed;
                        Settings.CurrentSettings.idToken = "";
                        Settings.SaveSettings();
                        var result = MessageBox.Show("An error has been occurred in your account. Please contact administrator to resolve the issue", "Disabled account",
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation,
                            MessageBoxDefaultButton.Button1,
                            MessageBoxOptions.DefaultDesktopOnly);
                        if (result == DialogResult.OK)
                        {
                            Process.Start("mailto:support@vendor.example");
                        }
                    }
                    ResetLifeTime();
                }
            }
            catch(AggregateException ex)
            {
                // Reached by an AggregateException that the inner filter let through, one that
                // wraps an HttpRequestException, or one thrown before the inner try. Each inner
                // exception's full text goes on its own line.
                string temp = "";
                foreach (var e in ex.InnerExceptions)
                {
                    temp += e + "\n";
                }
                AlertDialog alert = new AlertDialog(temp);
                alert.Show();
                this.ConnectionLbl.Text = "Disconnect";
                ConnectionLbl.ForeColor = Color.IndianRed;
                ResetLifeTime();
            }
            catch (Exception es)
            {
                // Any other exception lands here. That includes a null SelectedItem at the
                // receipt-printer line and errors from saving or renaming. Only the message is
                // shown, and the countdown restarts.
                AlertDialog alert = new AlertDialog(es.Message) { TopMost = true };
                alert.Show();
                ResetLifeTime();
            }
        }

        /// <summary>
        /// Several window calls are used together to pull the form in front of other windows.
        /// </summary>
        private void SettingsForm_Load(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Normal;
            TopLevel = true;
            TopMost = true;
            Activate();
            VersionLabel1.Text = "R" + Program.VersionNumber;
            BuildLabel.Text = "B" + Application.ProductVersion.ToString();
            WindowHelper.SetForegroundWindow(this.Handle);
            WindowHelper.SwitchToThisWindow(this.Handle, true);
            this.BringToFront();
            this.Focus();
            WindowHelper.ActivateEx(this.Handle);
            // Printers whose names contain "solremex" in any letter case are left out, so that
            // printer cannot be picked as the receipt printer.
            PrintersListBox.Items.Clear();
            PrintersListBox.Items.Add("Choose Your Receipt Printer");
            foreach (string printer in PrinterSettings.InstalledPrinters)
            {
                if (!(printer.ToLower()).Contains("solremex"))
                {
                    PrintersListBox.Items.Add(printer.ToString());
                }
            }
            try
            {
                PrintersListBox.SelectedIndex = 0;
            }
            catch (Exception)
            {

            }
            // Setting a checkbox's Checked raises its CheckedChanged handler when the value
            // changes. Those handlers fill default texts and call ResetLifeTime, which enables the
            // timer. Each stored text is therefore assigned after its checkbox so the stored value
            // overwrites the handler's default.
            if (Settings.CurrentSettings.isConfigured)
            {
                this.UserNameBox.Text = Settings.CurrentSettings.username;
                this.PasswordBox.Text = Settings.CurrentSettings.password;
                if (!String.IsNullOrEmpty(Settings.CurrentSettings.ReceiptPrinter))
                {
                    PrintersListBox.SelectedItem = Settings.CurrentSettings.ReceiptPrinter;
                }
                // Enabled is taken from the old Checked value. If the next line changes the value,
                // its handler syncs Enabled again, so both end up matching.
                PrintersListBox.Enabled = PrintPromptCheck.Checked;
                PrintPromptCheck.Checked = Settings.CurrentSettings.UseReceiptPrinter;

                FutureNetCheckBox.Checked = Settings.CurrentSettings.FutureNetStatus;
                PathTextBox1.Enabled = FutureNetCheckBox.Checked;
                PathTextBox1.Text = Settings.CurrentSettings.path;
                LearningModeCheckBox.Checked = Settings.CurrentSettings.LearningMode;

                ChooseIPCheckBox.Checked = Settings.CurrentSettings.UseFixedPrinterIP;
                ChooseIPTextBox.Enabled = ChooseIPCheckBox.Checked;
                ChooseIPTextBox2.Enabled = ChooseIPCheckBox.Checked;
                ChooseIPTextBox.Text = Settings.CurrentSettings.FixedPrinterIP;
                ChooseIPTextBox2.Text = Settings.CurrentSettings.FixedPrinterIPPort;

                SwiftPOSTextBox.Enabled = SwiftPOSCheckBox.Checked;
                SwiftPOSCheckBox.Checked = Settings.CurrentSettings.SwiftPOSStatus;
                SwiftPOSTextBox.Text = Settings.CurrentSettings.SwiftPOSPartnerName;
                    
                AutoMuteCheckBox.Checked = Settings.CurrentSettings.AutoMute;

                // A stored name other than "solreMex" ticks the box. Its handler writes "Docket",
                // which the next two lines replace with the stored name.
                PrinterNameCheckBox.Checked = Settings.CurrentSettings.PrinterName != "solreMex";
                PrinterNameTextBox.Enabled = PrinterNameCheckBox.Checked;
                PrinterNameTextBox.Text = Settings.CurrentSettings.PrinterName;
            }
            else
            {
                // Fresh-install defaults. The timer's tick handler does nothing until isConfigured
                // is true, so no automatic save happens before a first manual Save succeeds.
                FutureNetCheckBox.Checked = false;
                PathTextBox1.Text = "";
                PrintPromptCheck.Checked = false;
                PrintersListBox.Enabled = false;
                LearningModeCheckBox.Checked = false;

                ChooseIPCheckBox.Checked = false;
                ChooseIPTextBox.Text = "";
                ChooseIPTextBox2.Text = "";
                ChooseIPTextBox.Enabled = false;
                ChooseIPTextBox2.Enabled = false;

                SwiftPOSCheckBox.Checked = false;
                SwiftPOSTextBox.Enabled = false;
                AutoMuteCheckBox.Checked = false;

                PrinterNameCheckBox.Checked = false;
                PrinterNameTextBox.Enabled = false;
                PrinterNameTextBox.Text = "solreMex";
            }
        }

        private void SaveButton_Click(object sender, EventArgs e)
        {
            ClickSaveButtonFunction();
        }
        private void PrintPromptCheck_CheckedChanged(object sender, EventArgs e)
        {
            PrintersListBox.Enabled = PrintPromptCheck.Checked;
            ResetLifeTime();
        }
        /// <summary>
        /// Called by nearly every edit handler. It also clears the "Save(n)" caption the tick
        /// writes, giving the user a full countdown again after each change.
        /// </summary>
        private void ResetLifeTime()
        {
            lifetime = 9;
            AutoSaveTimer.Enabled = true;
            SaveButton.Text = "Save";
        }


        private void PasswordBox_TextChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }

        private void PathLab1_Click(object sender, EventArgs e)
        {

        }

        private void PathTextBox1_TextChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }
        /// <summary>
        /// Maps the stored status string to the label. Any value other than the two known strings
        /// shows as undefined in red.
        /// </summary>
        public void UpdateStatus()
        {
            switch (Settings.CurrentSettings.ConnectionStatus)
            {
                case "Connected":
                    this.ConnectionLbl.Text = "Connected";
                    ConnectionLbl.ForeColor = Color.DarkOliveGreen;
                    break;
                case "Disconnect":
                    this.ConnectionLbl.Text = "Disconnect";
                    ConnectionLbl.ForeColor = Color.IndianRed;
                    break;
                default:
                    this.ConnectionLbl.Text = "Connection undefined";
                    ConnectionLbl.ForeColor = Color.IndianRed;
                    break;
            }
        }
        private void UserNameBox_TextChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }

        /// <summary>
        /// Checking the box restores the stored path when settings are configured and the path is
        /// not empty. Otherwise it fills the default queue path. Unchecking empties the path, which
        /// the save stores as an empty path.
        /// </summary>
        private void FutureNetCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
            if (FutureNetCheckBox.Checked)
            {
                if (Settings.CurrentSettings.isConfigured)
                {
                    if (Settings.CurrentSettings.path != "")
                    {
                        PathTextBox1.Text = Settings.CurrentSettings.path;
                    }
                    else
                    {
                        PathTextBox1.Text = @"C:\ProgramData\FutureNet\ConveniencePOS\txWaiting";
                    }
                }
                else
                {
                    PathTextBox1.Text = @"C:\ProgramData\FutureNet\ConveniencePOS\txWaiting";
                }
                PathTextBox1.Enabled = true;
            }
            else
            {
                PathTextBox1.Text = "";
                PathTextBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Works like the path checkbox. A stored address is only reused when FixedPrinterIP is not
        /// empty, and both address and port come from settings together. Otherwise the fixed
        /// default address and port 9100 are filled in.
        /// </summary>
        private void ChooseIPCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
            if (ChooseIPCheckBox.Checked)
            {
                if (Settings.CurrentSettings.isConfigured)
                {
                    if (Settings.CurrentSettings.FixedPrinterIP != "")
                    {
                        ChooseIPTextBox.Text = Settings.CurrentSettings.FixedPrinterIP;
                        ChooseIPTextBox2.Text = Settings.CurrentSettings.FixedPrinterIPPort;
                    }
                    else
                    {
                        ChooseIPTextBox.Text = "192.168.80.128";
                        ChooseIPTextBox2.Text = "9100";
                    }
                }
                else
                {
                    ChooseIPTextBox.Text = "192.168.80.128";
                    ChooseIPTextBox2.Text = "9100";
                }
                ChooseIPTextBox.Enabled = true;
                ChooseIPTextBox2.Enabled = true;
            }
            else
            {
                ChooseIPTextBox.Text = "";
                ChooseIPTextBox2.Text = "";
                ChooseIPTextBox.Enabled = false;
                ChooseIPTextBox2.Enabled = false;
            }
        }
        private void SwiftPOSCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
            SwiftPOSTextBox.Enabled = SwiftPOSCheckBox.Checked;
        }

        /// <summary>
        /// Trace from lifetime 9: ticks at 9 through 6 only decrement. Ticks at 5 through 1 show
        /// "Save(5)" to "Save(1)". The tick at 0 shows "Save(0)", saves, then disables the timer. A
        /// failed save has already re-enabled it through ResetLifeTime, so this line turns it off
        /// again.
        /// </summary>
        private void AutoSaveTimer_Tick(object sender, EventArgs e)
        {
            if (!Settings.CurrentSettings.isConfigured)
            {
                return;
            }
            if (lifetime <= 5)
            {
                SaveButton.Text = "Save(" + lifetime.ToString() + ")";
            }
            if (lifetime == 0)
            {
                ClickSaveButtonFunction();
                AutoSaveTimer.Enabled = false;
            }
            else
            {
                lifetime--;
            }
        }

        private void PrintersListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }

        private void ChooseIPTextBox_TextChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }

        private void ChooseIPTextBox2_TextChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }

        private void SwiftPOSTextBox_TextChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }

        private void AutoMuteCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
        }

        /// <summary>
        /// Toggling replaces any typed name with "Docket" or "solreMex". The save compares this
        /// text with the stored name to decide whether to rename.
        /// </summary>
        private void PrinterNameCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            ResetLifeTime();
            if (PrinterNameCheckBox.Checked)
            {
                PrinterNameTextBox.Enabled = true;
                PrinterNameTextBox.Text = "Docket";
            }
            else
            {
                PrinterNameTextBox.Enabled = false;
                PrinterNameTextBox.Text = "solreMex";
            }
        }

        /// <summary>
        /// This handler does not call ResetLifeTime. The timer is paused only while the
        /// authentication dialog is open.
        /// </summary>
        private void LearningModeCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (LearningModeCheckBox.Checked)
            {
                // The dialog is skipped when learning mode is already saved as on, for example
                // when Load restores it.
                if (!Settings.CurrentSettings.isConfigured || !Settings.CurrentSettings.LearningMode)
                {
                    AutoSaveTimer.Stop();
                    var auth = new AuthanticationForm();
                    if (auth.ShowDialog() == DialogResult.OK)
                    {
                        LearningModeCheckBox.Checked = true;
                    }
                    else
                    {
                        // Unchecking raises this handler again through the else branch, which
                        // starts the timer. The Start below then has no further effect on an
                        // already running timer.
                        LearningModeCheckBox.Checked = false;
                        AutoSaveTimer.Start();
                    }
                }
            }
            else
            {
                AutoSaveTimer.Start();
            }
        }

        /// <summary>
        /// Fills both credential boxes with fixed values. Their TextChanged handlers restart the
        /// countdown.
        /// </summary>
        private void EnvLabel_Click(object sender, EventArgs e)
        {
            UserNameBox.Text = "12345678910";
            PasswordBox.Text = "YOUR_DEMO_PASSWORD";
        }
    }
}
