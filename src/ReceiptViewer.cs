/*
 * Shows the saved print jobs by file name, listed once when the viewer opens. Choosing one reads
 * it and shows its text beside what ReceiptParser.Parse takes from it, with a total of -1 for a
 * print that is not a receipt.
 */
using Retailer.Helpers;
using Retailer.Models;
using System;
using System.IO;
using System.Windows.Forms;

namespace Retailer
{
    /// <summary>
    /// Lists the received print jobs; the chosen one is shown with what the receipt parser reads
    /// from it.
    /// </summary>
    public partial class ReceiptViewer : Form
    {
        public ReceiptViewer()
        {
            InitializeComponent();
            foreach (string file in Directory.GetFiles(Program.jobsDirectory))
            {
                JobsListBox.Items.Add(Path.GetFileName(file));
            }
        }

        private void JobsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (JobsListBox.SelectedItem == null)
            {
                return;
            }
            string receiptData = File.ReadAllText(Path.Combine(Program.jobsDirectory, JobsListBox.SelectedItem.ToString()));
            bool hasNoUsername = false;
            Receipt receipt = ReceiptParser.Parse(receiptData, Settings.CurrentSettings.username, ref hasNoUsername);
            // Turns CRLF into LF first, then every LF into the system newline, so bare LF lines
            // break in the text box and existing CRLF is not doubled.
            ReceiptTextBox.Text = receiptData.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
            ParsedTextBox.Text = string.Format("Total: {0}{4}Date: {1}{4}GST: {2}{4}Items: {3}",
                receipt.totalAmount, receipt.purchaseDateTime, receipt.gst, receipt.items, Environment.NewLine);
        }
    }
}
