/*
 * Checks the installer version on the server against the running version and, if the server's is
 * newer and the user agrees, opens a modal download window. CheckUpdate stores the URL in a static
 * field that GetAutoUpdater then reads, so GetAutoUpdater depends on CheckUpdate running first.
 */
using Retailer.Forms;
using Retailer.Models;
using Retailer.Services.HttpService;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Retailer
{
    public class AutoUpdateHelper
    {
        private static String downloadURL = "";

        public static void CheckUpdate(string localVersion, bool responseRequired)
        {
            // When offline, the user is told and nothing is fetched.
            if (ConnectionInfo.NetworkConnected == false)
            {
                MessageBox.Show("You are offline now. Please check your network and try again.", "Network Error", MessageBoxButtons.OK);
                return;
            }
            downloadURL = ConnectivityManager.GetDownloadURL();
            // "Nah" is the value taken to mean no download is available, and the method then ends
            // without any message.
            if (downloadURL != "Nah")
            {
                // 20 is the length of the marker, so ".../solremex-Setup-x86-R1.4.2.msi" gives
                // "1.4.2.msi", and the next line cuts it to "1.4.2".
                var versionPart = downloadURL.Substring(downloadURL.IndexOf("solremex-Setup-x86-R") + 20);
                var serverVersion = versionPart.Remove(versionPart.IndexOf(".msi"));
                var dialogResult = DialogResult.None;
                // Version compares part by part as numbers, so 1.4.10 counts as newer than 1.4.9,
                // where a text comparison would say the opposite.
                if (new Version(serverVersion).CompareTo(new Version(localVersion)) > 0)
                {
                    dialogResult = MessageBox.Show("Current Version: " + localVersion + ", New version: " + serverVersion + ". Do you want to update now?" + "\rNote: After updating you need to login again.", "There is a new version available on the server.", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    if (dialogResult == DialogResult.Yes)
                    {
                        GetAutoUpdater();
                    }
                }
                else
                {
                    // The up-to-date notice appears only when responseRequired is true, so a
                    // background check stays silent.
                    if (responseRequired) MessageBox.Show("You have got the latest version.", "Current Version: " + localVersion, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
            }
        }

        private static void GetAutoUpdater()
        {
            try
            {
                DownloadForm dfrm = new DownloadForm(downloadURL);
                dfrm.TopMost = true;
                dfrm.ShowDialog();
            }
            catch (Exception err)
            {
                // A failure to open the download window is only written to the console.
                Console.WriteLine("GetAutoUpdater failed:" + err.Message);
            }
        }
    }
}
