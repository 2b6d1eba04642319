/*
 * Shows a borderless pop-up that forces itself in front of other windows and closes itself about
 * two seconds after it loads. Load hands the timing to a pool thread, which marshals the raise and
 * the close back to the UI thread with Invoke; FormClosed then sets Cancel as the dialog result.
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
    public partial class AuthStatusMsg : Form
    {
        public AuthStatusMsg()
        {
            InitializeComponent();
        }

        private void AuthStatusMsgClosed(object sender, FormClosedEventArgs e)
        {
            // Sets Cancel on every close, whether the timer or the user ended it.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void AuthStatusMsgLoad(object sender, EventArgs e)
        {
            // The sleeps run on a pool thread, so the UI thread keeps painting the form while it
            // waits.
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
