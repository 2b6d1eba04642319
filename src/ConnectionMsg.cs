/*
 * Shows a borderless status pop-up saying whether the Pyramid link is up, raises it above other
 * windows, and closes it about two seconds after it loads. The constructor picks the text and
 * icon, Load starts a pool-thread timer that marshals the raise and the close to the UI thread,
 * and FormClosed sets Cancel.
 */
using Retailer.Helpers;
using Retailer.Models;
using Retailer.Services.HttpService;
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Retailer
{
    public partial class ConnectionMsg : Form
    {
        public string UserID { get; set; }
        /// <summary>
        /// status defaults to false, so a form built with no argument reports the disconnected
        /// state.
        /// </summary>
        public ConnectionMsg(bool status = false)
        {
            InitializeComponent();

            if (status)
            {
                ScannerLabel.Text = "Pyramid connected.";
                ConnectionPicture.Image = Properties.Resources.check;
            }
            else
            {
                ScannerLabel.Text = "Pyramid disconnected.";
                ConnectionPicture.Image = Properties.Resources.cross;
            }
        }

        private void ConnectionForm_Load(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(
            delegate (object state)
            {
                // Invoke throws InvalidOperationException once the form's handle is gone, and the
                // catch below absorbs this when the user closes the pop-up first.
                try
                {
                    Thread.Sleep(50);
                    this.Invoke(new Action(() =>
                    {
                        WindowState = FormWindowState.Normal;
                        TopLevel = true;
                        TopMost = true;
                        Activate();

                        WindowHelper.SetForegroundWindow(Handle);
                        WindowHelper.SwitchToThisWindow(Handle, true);
                        BringToFront();
                        Focus();
                        WindowHelper.ActivateEx(Handle);
                    }));
                    Thread.Sleep(2000);
                    this.Invoke(new Action(() =>
                    {
                        Close();
                    }));
                }
                catch (InvalidOperationException)
                {
                    // the pop-up was closed by the user before its time
                }
            });
        }

        private void ConnectionForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
