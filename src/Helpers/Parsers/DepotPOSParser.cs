/*
 * Pulls GST, purchase date and time, total and item rows out of one receipt's text and returns
 * them in a RawReceiptInfo. GST comes from GSTParser.getGST on the raw text. The text is then
 * split into lines, and a first pass cleans every line in place and reads the date and the total.
 * A second pass walks the cleaned lines from the "Qty     Description" header down to a dashed
 * rule and turns each row into an Item, stored as a JSON array string. Each pass has its own try
 * block, so a failure in one keeps what the other found.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

using Retailer.Models;

using Newtonsoft.Json;

namespace Retailer.Helpers.Parsers
{
    class DepotPOSParser
    {
        /// <summary>
        /// Returns the info object even on failure: fields that are not found keep the values
        /// RawReceiptInfo starts with, and Items is the empty string if item parsing throws.
        /// </summary>
        public static RawReceiptInfo parseDepotPOS(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();
            rawReceiptInfo.GST = GSTParser.getGST(receiptData);
            List<Item> itemList = new List<Item>();

            // Windows line ends are reduced to '\n' so the split yields one entry per printed
            // line; RemoveEmptyEntries drops blank lines.
            receiptData = receiptData.Replace("\r\n", "\n");
            // Any character outside the class is stripped; '%-/' is a range, so '%' through '/'
            // (including '*', '+', ',', '-', '.') is kept, while symbols such as '$' are removed.
            Regex pattern = new Regex("[^0-9a-zA-Z :.#%-/]");
            string[] receiptLines = receiptData.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);


            string dateTimeString = "";
            bool dateGrabbed = false;
            bool timeGrabbed = false;
            try
            {
                for (int i = 0; i < receiptLines.Length; i++)
                {
                    // Two fixed two-byte sequences are removed whole before the character filter
                    // runs, because the filter works one character at a time and would leave
                    // behind any of their characters that its class allows.
                    receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    // Cleaning writes back into receiptLines, so the item pass reads filtered
                    // lines; if this loop throws partway, the lines after that point stay
                    // unfiltered.
                    receiptLines[i] = pattern.Replace(receiptLines[i], "");
                    Console.WriteLine("receiptLines[" + i.ToString() + "]： " + receiptLines[i]);

                    // The date search stops once PurchaseDateTime leaves DateTime.MinValue; a
                    // failed TryParse sets pdt to DateTime.MinValue, so the search goes on over
                    // later lines.
                    if (rawReceiptInfo.PurchaseDateTime == DateTime.MinValue)
                    {
                        if (receiptLines[i].Contains("Sale Date"))
                        {
                            // The date is the last word of the line; "Sale Date: 12/03/2024" gives
                            // "12/03/2024".
                            string[] receiptLineWords = receiptLines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // The date is put in front, so the joined string reads "date time"
                            // whichever of the two lines comes first.
                            dateTimeString = receiptLineWords[receiptLineWords.Length - 1] + dateTimeString;
                            Console.WriteLine("dateTimeString on Sale Date line： " + dateTimeString);
                            dateGrabbed = true;
                        }
                        if (receiptLines[i].Contains("Sale Time"))
                        {
                            string[] receiptLineWords = receiptLines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // With "Sale Date 12/03/2024" and "Sale Time 14:05:33" the string
                            // becomes "12/03/2024 14:05:33".
                            dateTimeString += " " + receiptLineWords[receiptLineWords.Length - 1];
                            Console.WriteLine("dateTimeString on Sale Time line: " + dateTimeString);
                            timeGrabbed = true;
                        }
                        // Parsing waits until both lines have been seen. The flags stay set, so
                        // after a failed parse every later line retries. TryParse uses the current
                        // culture to order day and month.
                        if (dateGrabbed && timeGrabbed)
                        {
                            DateTime.TryParse(dateTimeString, out DateTime pdt);
                            rawReceiptInfo.PurchaseDateTime = pdt;
                            Console.WriteLine("PurchaseDateTime grabed: " + rawReceiptInfo.PurchaseDateTime.ToString());
                        }
                    }

                    // The first line with "total" in any case and no "sub" or "gst" supplies
                    // TotalAmount; a failed parse writes -1 back, so later lines are still tried.
                    if (rawReceiptInfo.TotalAmount == -1 &&
                        receiptLines[i].ToLower().Contains("total") &&
                        !receiptLines[i].ToLower().Contains("sub") &&
                        !receiptLines[i].ToLower().Contains("gst"))
                    {
                        string[] receiptLineWords = receiptLines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        rawReceiptInfo.TotalAmount = double.TryParse(receiptLineWords[receiptLineWords.Length - 1], out double total) ? total : -1;
                        Console.WriteLine("TotalAmount grabed: " + rawReceiptInfo.TotalAmount.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }


            try
            {
                bool itemsStart = false;
                int receiptIndex = 0;
                // If no header row exists, itemsStart stays false, the item loop never runs, and
                // Items ends up as "[]".
                while (!itemsStart && receiptIndex < receiptLines.Length)
                {
                    Console.WriteLine("receiptLines[" + receiptIndex.ToString() + "]： " + receiptLines[receiptIndex]);

                    if (receiptLines[receiptIndex].IndexOf("Qty     Description") != -1)
                    {
                        itemsStart = true;
                        Console.WriteLine("Start item line number: " + receiptIndex.ToString());
                        break;
                    }
                    receiptIndex++;
                }

                // Skips the header and the line after it.
                receiptIndex += 2;
                while (itemsStart && receiptIndex < receiptLines.Length)
                {
                    Console.WriteLine(receiptLines[receiptIndex]);

                    // A run of 27 dashes closes the item block, and no line after it is read.
                    if (receiptLines[receiptIndex].IndexOf("---------------------------") != -1)
                    {
                        itemsStart = false;
                        Console.WriteLine("End item line number: " + receiptIndex.ToString());
                        break;
                    }

                    string[] receiptLineWords = receiptLines[receiptIndex].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    Console.WriteLine(receiptLines[receiptIndex]);
                    // Rows whose first word is a lone '-' are stepped over.
                    if (receiptLineWords.Length != 0 && receiptLineWords[0] != "-")
                    {
                        Item item = new Item();
                        item.Name = "";
                        // Layout is "qty name... x total": the words between the first and the
                        // last two form the name.
                        // Example: "2 Hammer Claw 4.50 9.00" gives name "Hammer Claw".
                        for (int i = 1; i < receiptLineWords.Length - 3; i++)
                        {
                            item.Name = item.Name + receiptLineWords[i] + " ";
                        }
                        // A row with fewer than three words makes this index negative and throws,
                        // which ends item parsing through the catch.
                        item.Name += receiptLineWords[receiptLineWords.Length - 3];
                        Console.WriteLine("Name: " + item.Name);

                        // The quantity is stored with two decimals, so "2" becomes "2.00"; a word
                        // that does not parse throws, and every item found so far is discarded.
                        item.Count = Double.Parse(receiptLineWords[0]).ToString("f2");
                        Console.WriteLine("Count: " + item.Count);
                        // Price is the unit price, the last word divided by the quantity: 9.00 /
                        // 2.00 gives "4.50". The second-to-last word is never read.
                        item.Price = (Double.Parse(receiptLineWords[receiptLineWords.Length - 1]) / Double.Parse(item.Count)).ToString("f2");
                        Console.WriteLine("Price: " + item.Price);

                        itemList.Add(item);
                    }
                    receiptIndex++;
                }

                // An empty list serialises to "[]", which is distinct from the "" that is set on
                // failure.
                rawReceiptInfo.Items = JsonConvert.SerializeObject(itemList);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                // The whole item list is dropped, while GST, date and total found earlier are
                // kept.
                rawReceiptInfo.Items = "";
            }


            return rawReceiptInfo;
        }
    }
}
