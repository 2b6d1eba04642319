/*
 * Shows a borderless pop-up with the result of saving a receipt and raises it above other windows.
 * On success it hides its buttons and closes itself about two seconds after loading; on failure it
 * stays until the user picks Retry or Cancel, and that button sets DialogResult before closing.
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
    public partial class ReceiptStatusMsg : Form
    {
        public ReceiptStatusMsg(bool status = false)
        {
            InitializeComponent();
            // true means saved: the buttons are hidden, which also turns on the timed close in
            // Load.
            if (status)
            {
                ReceiptStatusLabel.Text = "Successfully saved the receipt.";
                ReceiptStatusPicture.Image = Properties.Resources.check;
                RetryButton.Visible = false;
                CancelButton.Visible = false;
            }
            else
            {
                ReceiptStatusLabel.Text = "Saving receipt failed. Do you want to retry?";
                ReceiptStatusPicture.Image = Properties.Resources.cross;
                RetryButton.Visible = true;
                CancelButton.Visible = true;
            }
        }

        private void ReceiptStatusForm_Load(object sender, EventArgs e)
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
                    // The Visible flag set in the constructor decides the mode here, so the timer
                    // never closes the failure pop-up.
                    if (!CancelButton.Visible) // auto close in 2 seconds only when the button is gone
                    {
                        Thread.Sleep(2000);
                        this.Invoke(new Action(() =>
                        {
                            Close();
                        }));
                    }
                }
                catch (InvalidOperationException)
                {
                    // the pop-up was closed by the user before its time
                }
            });
        }

        /// <summary>
        /// Unlike the other pop-ups, this handler leaves DialogResult alone, so the Retry or Cancel
        /// a button set is kept.
        /// </summary>
        private void ReceiptStatusForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Close();
        }

        private void RetryButton_Click(object sender, EventArgs e)
        {
            // Retry only tells whoever showed the form that the user wants the save tried again;
            // the form itself does not retry.
            DialogResult = DialogResult.Retry;
            Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close(); // directly close
        }
    }
}
