/*
 * Downloads the file at a given address into the program's temp folder, showing progress, and then
 * runs it. The download starts when the form loads. When it finishes, a failed download or a file
 * that won't start leaves the form open with the reason in its label, while a started installer
 * ends the whole process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace Retailer.Forms
{
    /// <summary>
    /// Downloads the installer into the temp folder, then starts it and ends the program.
    /// </summary>
    public partial class DownloadForm : Form
    {
        private readonly string url;
        private readonly string filePath;
        private readonly WebClient client = new WebClient();

        public DownloadForm(string url)
        {
            InitializeComponent();
            this.url = url;
            // The saved name is the last segment of the address path, so an address ending in
            // /files/setup.msi gives setup.msi, appended to the temp folder path.
            filePath = Program.tempDirectory + Path.GetFileName(new Uri(url).LocalPath);
            client.DownloadProgressChanged += (sender, e) => DownloadProgressBar.Value = e.ProgressPercentage;
            client.DownloadFileCompleted += Client_DownloadFileCompleted;
        }

        private void DownloadForm_Load(object sender, EventArgs e)
        {
            client.DownloadFileAsync(new Uri(url), filePath);
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                StatusLabel.Text = "Download failed: " + e.Error.Message;
                return;
            }
            try
            {
                Process.Start(filePath);
            }
            catch (Exception ex)
            {
                // Where the installer can't be run (it is a Windows installer), the file stays.
                StatusLabel.Text = "Saved " + filePath + ", but it could not be started: " + ex.Message;
                return;
            }
            Environment.Exit(0);
        }
    }
}
