/*
 * Tests that printing and printer renaming reach the spool folders. A static constructor points
 * PRINTER_SPOOL at a fresh temporary root before the class is first used. Spool resets one
 * printer's folder to an empty queue. Each test then checks that folder's contents directly, and
 * ReceiptTests reuses Spool for the same receipt printer folder.
 */
using Retailer.Helpers;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Retailer.Tests
{
    /// <summary>
    /// Paper printing and printer rename through winspool (the stand-in keeps each printer as a
    /// folder under $PRINTER_SPOOL).
    /// </summary>
    public class PrinterTests
    {
        /// <summary>
        /// The GUID in the folder name keeps each run's root apart from folders left by other runs.
        /// </summary>
        private static readonly string spoolRoot = Path.Combine(Path.GetTempPath(), "solreMex-spool-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs before the first use of the class, including a Spool call from ReceiptTests, so the
        /// variable is set before any helper reads it.
        /// </summary>
        static PrinterTests()
        {
            Environment.SetEnvironmentVariable("PRINTER_SPOOL", spoolRoot);
        }

        /// <summary>
        /// An empty printer of that name.
        /// </summary>
        public static string Spool(string printer)
        {
            string folder = Path.Combine(spoolRoot, printer);
            // Deleting first clears files from an earlier test; CreateDirectory alone would keep
            // them and break the Single() checks.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void FileSentToAPrinterArrivesByteForByte()
        {
            string spool = Spool("TM-T88");
            string file = Path.GetTempFileName();
            // All 256 byte values, 0 to 255, so any text conversion or dropped control byte
            // changes the comparison.
            byte[] bytes = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            File.WriteAllBytes(file, bytes);

            Assert.True(PhysicalPrinterHelper.SendFileToPrinter("TM-T88", file));
            Assert.Equal(bytes, File.ReadAllBytes(Directory.GetFiles(spool).Single()));
        }

        [Fact]
        public void UnknownPrinterTakesNothing()
        {
            string file = Path.GetTempFileName();
            Assert.False(PhysicalPrinterHelper.SendFileToPrinter("No Such Printer", file));
            Assert.False(RenamePrinterHelper.RenamePrinter("No Such Printer", "Docket"));
        }

        [Fact]
        public void PrinterIsRenamed()
        {
            Spool("solreMex");
            Spool("Docket");
            // Leaves the target name free, so the rename moves to a name with no folder.
            Directory.Delete(Path.Combine(spoolRoot, "Docket"));

            Assert.True(RenamePrinterHelper.RenamePrinter("solreMex", "Docket"));
            Assert.True(Directory.Exists(Path.Combine(spoolRoot, "Docket")));
            Assert.False(Directory.Exists(Path.Combine(spoolRoot, "solreMex")));
        }

        [Fact]
        public void TillSummaryGoesToTheReceiptPrinter()
        {
            string spool = Spool("Receipts");
            TestSettings.Save(Models.POSType.HLPOS);
            Settings.CurrentSettings.ReceiptPrinter = "Receipts";

            Assert.True(ReceiptFilter.HandleTillSummary("TILL SUMMARY\nCash 10.00\n"));
            Assert.Equal("TILL SUMMARY\nCash 10.00\n", File.ReadAllText(Directory.GetFiles(spool).Single()));
            // A print that is not a till summary gets false back.
            Assert.False(ReceiptFilter.HandleTillSummary("TAX INVOICE\nTOTAL 1.00\n"));
        }
    }
}
