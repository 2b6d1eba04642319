/*
 * Decides what happens to captured print jobs before they are parsed. IsValidReceipt and
 * IsValidReprintReceipt accept or reject a job, and both accept everything in learning mode after
 * loading settings. HandleCashDrawer and HandleTillSummary write a file under
 * Program.tempDirectory through WriteToFile and send it to the configured receipt printer.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Retailer.Models;

namespace Retailer.Helpers
{
    public class ReceiptFilter
    {
        /// <summary>
        /// Checks run in a fixed order and the first that decides returns. Exact control-only jobs
        /// are rejected, then gift voucher and cashier in or out texts, then format rules for
        /// HLPOS, HLBNE and HLJBP apply, and anything that gets past them is accepted.
        /// </summary>
        public static bool IsValidReceipt(string receiptData)
        {
            Settings.LoadSettings();

            if (Settings.CurrentSettings.LearningMode)
            {
                return true;
            }
            // POS EZ
            if (receiptData == "\u001bp0<x\0")     // cash drawer opened by cashier
            {
                return false;
            }
            if (receiptData == "\u001b@\u001b=\u0001\u001bp0{{")     // cash drawer opened by cashier
            {
                return false;
            }
            if (receiptData == "\u001bt\0\u001bp\0\u0019")     // turn on red led light - error
            {
                return false;
            }

            // Gift-Voucher Receipt Formats
            if (receiptData.Contains("??????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????????"))
            {
                return false;
            }

            if (receiptData.Contains("Cashier in") || receiptData.Contains("Cashier out"))
            {
                return false;
            }

            // HLPOS
            // "...Balance..." contains -> valid
            if (!receiptData.Contains("Balance"))
            {
                if (receiptData.Contains("TABLE ACCOUNT"))
                {
                    if (receiptData.Contains("TOTAL includes GST/// $") && receiptData.Contains("TAX INVOICE") || receiptData.Contains("TABLE PAYMENT") && receiptData.Contains("Served by"))
                    {
                        return false;
                    }
                }
            }

            // HLBNE
            if (receiptData.Contains("          T A X   I N V O I C E\n"))
            {
                // A receipt with this header is decided here only if it holds the control marker
                // or a drawer line: a drawer line rejects it, otherwise it is valid only if some
                // cleaned line looks like an item.
                if (receiptData.Contains("\n\u001bi") || receiptData.Contains("Drawer opened by"))
                {
                    if (receiptData.Contains("Drawer opened by"))
                    {
                        return false;
                    }

                    string[] receiptLines = receiptData.Replace("\r\n", "\n").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                    // regex to remove all receiptData characters except numbers and letters
                    Regex cleanLineRgx = new Regex(@"[^0-9a-zA-Z :.#%-/]");
                    // An item line is an optional minus, a decimal quantity, a name and a price,
                    // e.g. 1 Coffee 4.50; the first such line accepts the receipt.
                    Regex itemRgx = new Regex(@"(?<qty>(-?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\s+(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+(?<price>-?[0-9]*\.[0-9]+)");
                    for (int i = 0; i < receiptLines.Length; i++)
                    {
                        receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                        receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                        receiptLines[i] = cleanLineRgx.Replace(receiptLines[i], "");
                        if (itemRgx.IsMatch(receiptLines[i]))
                        {
                            return true;
                        }
                    }
                    return false;
                }
            }

            // HLJBP
            if (receiptData.Contains("\u001bp"))
            {
                string[] receiptLines = receiptData.Replace("\r\n", "\n").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                // With the escape sequence present, a job of five or fewer non-empty lines is
                // rejected and six or more pass on.
                if (receiptLines.Length <= 5)     // too few lines for a receipt
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// With the check enabled, a job containing none of reprint, copy and duplicate in any
        /// letter case is rejected only when its purchase time differs from Program.lastReceivedPDT
        /// and noActionTime is above 3; a differing time gives false with noActionTime 4 and true
        /// with 3.
        /// </summary>
        public static bool IsValidReprintReceipt(bool enabledCheck, string receiptData, int noActionTime, Receipt receipt)
        {
            Settings.LoadSettings();
            if (Settings.CurrentSettings.LearningMode)
            {
                return true;
            }
            if (enabledCheck)
            {
                if (!receiptData.ToLower().Contains("reprint") && !receiptData.ToLower().Contains("copy") && !receiptData.ToLower().Contains("duplicate"))
                {
                    if (!receipt.purchaseDateTime.Equals(Program.lastReceivedPDT) && noActionTime > 3)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        public static void HandleCashDrawer(string receiptData)
        {
            try
            {
                // POS EZ
                string cashDrawerCommand = "";
                // When the job holds this sequence, a fixed drawer command is written to a
                // timestamped file and sent to the receipt printer; any exception along the way is
                // swallowed.
                if (receiptData.Contains("\r\n\u001bp0"))
                {
                    cashDrawerCommand = "\r\n\u001bp08¹";
                }

                if (cashDrawerCommand != "")
                {
                    // Names have one-second resolution, so a second job in the same second gets
                    // the same name, and FileMode.Create in WriteToFile overwrites the file.
                    string filePath = Program.tempDirectory + @"Drawer Commands\" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".txt";
                    // one byte a character, as the printer takes the command
                    WriteToFile(cashDrawerCommand, filePath, Encoding.GetEncoding(28591));
                    PhysicalPrinterHelper.SendFileToPrinter(Settings.CurrentSettings.ReceiptPrinter, filePath);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Returns true when a SUMMARY job was written and sent, and false when the text has no
        /// SUMMARY. It also returns true when writing or sending throws, so a failure still counts
        /// as handled.
        /// </summary>
        public static bool HandleTillSummary(string receiptData)
        {
            try
            {
                // HLPOS
                if (receiptData.Contains("SUMMARY"))
                {
                    string filePath = Program.tempDirectory + @"Till Summary\" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".txt";
                    // With no encoding given, the summary is written as UTF-8.
                    WriteToFile(receiptData, filePath);
                    PhysicalPrinterHelper.SendFileToPrinter(Settings.CurrentSettings.ReceiptPrinter, filePath);
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }
        /// <summary>
        /// A failure reaches the caller, so that no file that was not written whole is sent.
        /// </summary>
        public static void WriteToFile(string text, string filePath, Encoding encoding = null)
        {
            // The target folder is created if it is missing, and FileMode.Create replaces any file
            // of the same name.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            // GetBytes adds no byte-order mark, so the file holds only the encoded text.
            byte[] encodedReceipt = (encoding ?? Encoding.UTF8).GetBytes(text);
            using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                fs.Write(encodedReceipt, 0, encodedReceipt.Length);
            }
        }
    }
}
