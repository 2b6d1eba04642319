/*
 * Tests the receipt pipeline. Prints are parsed into receipts under several POS types, and equal
 * items are merged. Jobs sent over a socket are written as files, and a show request opens
 * settings instead of becoming a receipt. Scans left without action mute later receipts, and the
 * FutureNet folder listener forwards sales to the receipt printer. The tests share
 * Settings.CurrentSettings, ConnectionInfo.NetworkConnected and Program's static fields, so each
 * test saves its settings first and resets the flags it raised in finally blocks. Send and Drop
 * act as a POS program writing over TCP or into a watched folder.
 */
using Newtonsoft.Json;
using Retailer.Helpers;
using Retailer.Helpers.Parsers;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Retailer.UI;
using Xunit;

namespace Retailer.Tests
{
    /// <summary>
    /// The rules around parsing: which prints count as receipts, learning mode, the merge of
    /// equal items, and the ways a print job reaches the receipt handler.
    /// </summary>
    public class ReceiptTests
    {
        /// <summary>
        /// Has a TOTAL line and six lines; the third and fourth cases below each lack one of these.
        /// </summary>
        private const string ShortReceipt = "TOTAL 1.00\nline 2\nline 3\nline 4\nline 5\nline 6\n";

        [Theory]
        [InlineData("\u001bp0<x\0")]
        [InlineData("\u001b@\u001b=\u0001\u001bp0{{")]
        [InlineData("Cashier in\nline 2\nline 3\nline 4\nline 5\nline 6\n")]
        [InlineData("\u001bp0\nTOTAL 1.00\nthird line\n")]
        public void NonReceiptsComeBackWithoutTotal(string print)
        {
            Receipt receipt = TestSettings.Parse(POSType.TestPrinter, print);
            // -1 marks a print that is not a receipt, unlike the 0 given in learning mode and by
            // the test printer.
            Assert.Equal(-1, receipt.totalAmount);
        }

        [Fact]
        public void LearningModeTakesEveryPrintWithoutItems()
        {
            TestSettings.Save(POSType.Aronium, learningMode: true);
            bool hasNoUsername = false;
            // Even a print with no total is accepted here: total 0, an empty JSON item array, and
            // a purchase time that is set.
            Receipt receipt = ReceiptParser.Parse("Cashier in", "retailer", ref hasNoUsername);
            Assert.Equal(0, receipt.totalAmount);
            Assert.Equal("[]", receipt.items);
            Assert.NotEqual(DateTime.MinValue, receipt.purchaseDateTime);
        }

        [Fact]
        public void TestPrinterGivesAPlaceholderReceiptForTheRetailer()
        {
            Receipt receipt = TestSettings.Parse(POSType.TestPrinter, ShortReceipt);
            Assert.Equal(0, receipt.totalAmount);
            Assert.Equal("{}", receipt.items);
            // Unlike learning mode, items here is an empty JSON object, not an array.
            Assert.Equal("retailer_placeholder", receipt.id);
        }

        [Fact]
        public void EmptyUsernameIsReported()
        {
            TestSettings.Save(POSType.TestPrinter);
            bool hasNoUsername = false;
            // The flag is passed by ref and set on each call, so the second call, with a username,
            // turns it back to false.
            ReceiptParser.Parse(ShortReceipt, "", ref hasNoUsername);
            Assert.True(hasNoUsername);
            ReceiptParser.Parse(ShortReceipt, "retailer", ref hasNoUsername);
            Assert.False(hasNoUsername);
        }

        [Fact]
        public void EqualItemsAreMergedByAddingCounts()
        {
            var items = new List<Item>();
            ParserHelper.AddToItems(new Item { Name = "Milk", Count = "2", Price = "1.50" }, ref items);
            // Same name and same price as the first item, so its count is added: 2 + 1.5 gives
            // "3.5".
            ParserHelper.AddToItems(new Item { Name = "Milk", Count = "1.5", Price = "1.50" }, ref items);
            ParserHelper.AddToItems(new Item { Name = "Milk", Count = "1", Price = "2.00" }, ref items);
            // The third Milk has a different price and stays separate; these two empty items merge
            // into one entry with a null name, giving three entries.
            ParserHelper.AddToItems(new Item(), ref items);
            ParserHelper.AddToItems(new Item(), ref items);

            Assert.Equal(3, items.Count);
            Assert.Equal("3.5", items[0].Count);
            Assert.Equal("1", items[1].Count);
            Assert.Null(items[2].Name);
        }

        [Fact]
        public void JobsReceivedOverASocketBecomeAJobFileEach()
        {
            // Clears earlier jobs so the folder holds only the two written by this test.
            foreach (string f in Directory.GetFiles(Program.jobsDirectory)) File.Delete(f);
            ConnectionInfo.NetworkConnected = false;
            Send(new byte[] { 0x1b, 0x40, 0x41, 0x0a });
            Send(new byte[] { 0x42, 0x0a });
            string[] jobs = Directory.GetFiles(Program.jobsDirectory).Select(File.ReadAllText).OrderBy(j => j, StringComparer.Ordinal).ToArray();
            Assert.Equal(new[] { "\u001b@A\n", "B\n" }, jobs);
        }

        [Fact]
        public void ShowRequestOpensTheSettingsWindowAndIsNoReceipt()
        {
            TestSettings.Save(POSType.Aronium, learningMode: true);
            ConnectionInfo.NetworkConnected = true;
            // MinValue is a marker: the last assertion shows that the show request recorded no
            // receipt time.
            Program.lastReceivedPDT = DateTime.MinValue;
            try
            {
                // The command text is framed by STX (0x02) and ETX (0x03).
                Send(Encoding.ASCII.GetBytes("\u0002showprint.sa\u0003"));
                SettingsForm settings = TestSettings.WaitForForm<SettingsForm>();
                Assert.NotNull(settings);
                // Close runs through Invoke on the form's own thread.
                settings.Invoke(new Action(settings.Close));
            }
            finally
            {
                ConnectionInfo.NetworkConnected = false;
            }
            Assert.Equal(DateTime.MinValue, Program.lastReceivedPDT);
        }

        [Fact]
        public void ScansLeftWithoutActionMuteNewReceiptsButNotReprints()
        {
            TestSettings.Save(POSType.Aronium);
            Settings.CurrentSettings.username = "retailer";
            Settings.CurrentSettings.AutoMute = true;
            // Sets both the saved setting and Program's copy to 3, so the handler and the settings
            // start from the same count.
            Settings.CurrentSettings.NoActionTime = Program.noActionTime = 3;
            Settings.SaveSettings();
            string job = Path.Combine(Program.jobsDirectory, "left.bin");
            File.WriteAllText(job, Aronium(4));
            ConnectionInfo.NetworkConnected = Program.isloggedIn = true;
            var pyramid = new VirtualPyramidForm();
            pyramid.Show();
            try
            {
                Program.ReceiptHandler(job);
                UserScanDialog scan = TestSettings.WaitForForm<UserScanDialog>();
                // Cancelling leaves the receipt without action; the count then moves from 3 to 4,
                // as asserted below.
                scan.Invoke(new Action(() => ((Button)scan.Controls["CancelDialogButton"]).PerformClick()));
                // The handler's thread saves the count after it sets it: read config.xml once it is written.
                for (int i = 0; i < 50 && !SavedWholly("<NoActionTime>4</NoActionTime>"); i++) Thread.Sleep(100);
            }
            finally
            {
                pyramid.Close();
                ConnectionInfo.NetworkConnected = Program.isloggedIn = false;
            }
            // Reloads from disk so the assertion checks the saved value, not the one in memory.
            Settings.LoadSettings();
            Assert.Equal(4, Settings.CurrentSettings.NoActionTime);
            string next = Aronium(5);
            Receipt receipt = TestSettings.Parse(POSType.Aronium, next);
            // With noActionTime now 4, a new receipt is refused. A copy marked REPRINT passes, and
            // so does the same receipt checked with a count of 3.
            Assert.False(ReceiptFilter.IsValidReprintReceipt(true, next, Program.noActionTime, receipt));
            Assert.True(ReceiptFilter.IsValidReprintReceipt(true, "REPRINT\n" + next, Program.noActionTime, receipt));
            Assert.True(ReceiptFilter.IsValidReprintReceipt(true, next, 3, receipt));
        }

        private static bool SavedWholly(string element)
        {
            // FileShare.ReadWrite lets this read while the handler's thread may still hold the
            // file open for writing.
            using (var reader = new StreamReader(new FileStream(Settings.appDirectory + "\\config.xml", FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                string saved = reader.ReadToEnd();
                // Both checks are needed: a partly written file can already hold the element
                // without the closing Settings tag.
                return saved.Contains(element) && saved.TrimEnd().EndsWith("</Settings>");
            }
        }

        private static string Aronium(int day)
        {
            // DateTime.Now.Year keeps the receipt date in the current year; only the day number
            // changes between calls.
            return "Date: 04/" + day + "/" + DateTime.Now.Year + " 2:30:15 PM\n--------------\nApple\n2 x $1.50 $3.00\n" +
                "--------------\nTOTAL: $3.00\nTax 10%: $0.27\n";
        }

        /// <summary>
        /// Hands the bytes to ProcessReceipt as a POS program's print job over a socket.
        /// </summary>
        private static void Send(byte[] bytes)
        {
            // Port 0 lets the OS pick a free port, read back from LocalEndpoint.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (var client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
                Socket server = listener.AcceptSocket();
                // Program's private static isRunning is set to true through reflection before
                // ProcessReceipt starts.
                typeof(Program).GetField("isRunning", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, true);
                // ProcessReceipt gets its own thread, so the test can act as the client and wait
                // for it with a timeout.
                var worker = new Thread(() => Program.ProcessReceipt(server));
                worker.Start();
                client.GetStream().Write(bytes, 0, bytes.Length);
                // The handler answers with a single 0x06 byte (ASCII ACK); reading it before the
                // shutdown makes sure the data arrived.
                Assert.Equal(0x06, client.GetStream().ReadByte());
                // Closing the send side ends the stream the handler reads, and Join must then
                // succeed within five seconds.
                client.Client.Shutdown(SocketShutdown.Send);
                Assert.True(worker.Join(5000));
            }
            listener.Stop();
        }

        [Fact]
        public void FutureNetSaleIsHandledOnceRenamedAndVoidedOneIsNot()
        {
            TestSettings.Save(POSType.FutureNet);
            string spool = PrinterTests.Spool("Receipts");
            // The path as the settings window saves it, with the Windows tail appended.
            string saved = Settings.appDirectory + @"\FutureNet\ConveniencePOS\txWaiting";
            // The listener gets the path string as saved, and Drop writes into the created
            // directory's full path.
            string folder = Directory.CreateDirectory(saved).FullName;
            Settings.CurrentSettings.ReceiptPrinter = "Receipts";
            Settings.CurrentSettings.username = "retailer";
            Settings.SaveSettings();
            ConnectionInfo.NetworkConnected = true;
            Program.isXMLRunning = true;
            // A background thread cannot keep the test process alive if Listen never returns.
            new Thread(() => ReceiptListener.Listen(saved)) { IsBackground = true }.Start();
            try
            {
                // Gives the listener time to start watching before files appear.
                Thread.Sleep(500);
                // The voided sale comes first; the single spool file asserted at the end shows
                // that it was skipped and the plain sale printed.
                Drop(folder, "voided", "<tx txType=\"sale\" txState=\"voided\">SUMMARY</tx>");
                Drop(folder, "sale", "<tx txType=\"sale\">SUMMARY</tx>");
                // Waits up to five seconds (50 × 100 ms) for the first print, then half a second
                // more, so a late second print would still fail the Single check.
                for (int i = 0; i < 50 && Directory.GetFiles(spool).Length == 0; i++) Thread.Sleep(100);
                Thread.Sleep(500);
            }
            finally
            {
                // Cleared in finally so these flags do not leak into other tests.
                Program.isXMLRunning = false;
                ConnectionInfo.NetworkConnected = false;
            }
            Assert.Equal("<tx txType=\"sale\">SUMMARY</tx>", File.ReadAllText(Directory.GetFiles(spool).Single()));
        }

        private static void Drop(string folder, string name, string text)
        {
            // Mono's File.Move links and unlinks, so the writer's rename is made with mv.
            File.WriteAllText(Path.Combine(folder, name + ".tmp"), text);
            // Each file is written as .tmp and then renamed to .xml, so the listener sees it
            // appear through a rename.
            System.Diagnostics.Process.Start("mv", string.Format("\"{0}.tmp\" \"{0}.xml\"", Path.Combine(folder, name))).WaitForExit();
        }
    }
}
