/*
 * Watches a folder for renamed files and passes to Program.ReceiptHandler the path of each one
 * that holds a sale, return or cash-out that is not voided. Listen blocks its calling thread while
 * Program.isXMLRunning stays true, which keeps the watcher alive; once the flag turns false the
 * watcher is disposed and events stop.
 */
using System;
using System.Linq;
using System.IO;
using System.Security.Permissions;

namespace Retailer
{
    public class ReceiptListener
    {
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public static void Listen(string path)
        {
            // A null or empty path means nothing is watched, and the call returns at once.
            if (path == null || path == "")
            {
                return;
            }
            using (FileSystemWatcher watcher = new FileSystemWatcher())
            {
                watcher.Path = Path.GetFullPath(path);
                // Only file-name changes are tracked and only Renamed is handled, so a file
                // written in place without a rename is never read.
                watcher.NotifyFilter = NotifyFilters.FileName;
                watcher.Filter = "*.*";
                watcher.Renamed += new RenamedEventHandler(OnRenamed);
                watcher.EnableRaisingEvents = true;
                while (Program.isXMLRunning) ; //make sure wacther won't close
            }
        }

        private static void OnRenamed(object source, FileSystemEventArgs e)
        {
            try
            {
                string receiptData = File.ReadAllText(e.FullPath);
                if (receiptData.Contains("txType=\"sale\"") || receiptData.Contains("txType=\"return\"") || receiptData.Contains("txType=\"cashout\""))
                {
                    if (!receiptData.Contains("txState=\"voided\""))
                    {
                        Program.ReceiptHandler(e.FullPath);
                    }
                }
            }
            catch (Exception ex)
            {
                // a file still locked or already gone is left, and the watcher goes on
                Console.WriteLine("in receipt listener: " + ex.Message);
            }
        }
    }
}
