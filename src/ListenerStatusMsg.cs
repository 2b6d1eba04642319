/*
 * Shows a borderless pop-up with the address and port being listened on, brings it to the front
 * and closes it about two seconds after it loads. The raise and the close happen through Invoke
 * from a pool thread started in Load, and FormClosed sets Cancel as the result.
 */
using Retailer;
using Retailer.Helpers;
using Retailer.Models;
using Retailer.Services.HttpService;
using System;
using System.Threading;
using System.Windows.Forms;

namespace Retailer
{
    public partial class ListenerStatusMsg : Form
    {
        public ListenerStatusMsg(string ip, string port)
        {
            InitializeComponent();

            // The ip and port are shown as given, joined by a colon; nothing here checks them.
            IPLable.Text = string.Format("Listening on {0}:{1}", ip, port);
        }

        private void ListenerStatusMsgClosed(object sender, FormClosedEventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void ListenerStatusMsgLoad(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(
            delegate (object state)
            {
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

                    // This wait is how long the user sees the pop-up; if it is closed sooner, the
                    // next Invoke lands in the catch below.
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
    }
}
