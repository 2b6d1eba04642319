/*
 * Extracts GST, purchase date and time, total and items from a receipt's text into a
 * RawReceiptInfo. After GSTParser.getGST runs on the raw text, one loop cleans every line in place
 * and picks the first "d MMM yy" date and the first plain total line. A second loop starts at the
 * first line containing '*' and reads lines beginning with '*' as items. It stops at a line
 * without '*' that holds "TOTAL" but not "SUBTOTAL". Items are returned as a JSON array string, or
 * as "" if item parsing throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

using Retailer.Models;

using Newtonsoft.Json;

namespace Retailer.Helpers.Parsers
{
    class StarrPOSParser
    {
        public static RawReceiptInfo parseStarrPOS(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();
            rawReceiptInfo.GST = GSTParser.getGST(receiptData);
            List<Item> itemList = new List<Item>();

            receiptData = receiptData.Replace("\r\n", "\n");
            Regex pattern = new Regex("[^0-9a-zA-Z :.#%-/]");
            Regex patternDate = new Regex(@"[0-9]{1,2} (Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec) [0-9]{2}\b");
            string[] receiptLines = receiptData.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);


            try
            {
                //grab receipt purchase datetime and ToTalAmount
                Console.WriteLine("Start finding PurchaseDateTime and TotalAmount.");
                for (int i = 0; i < receiptLines.Length; i++)
                {
                    receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    // '*' survives this filter because it falls in the '%-/' range, and the item
                    // markers below depend on that. Cleaning happens only in this loop, so if the
                    // loop throws partway, later lines reach the item pass unfiltered.
                    receiptLines[i] = pattern.Replace(receiptLines[i], "");
                    Console.WriteLine("receiptLines[" + i.ToString() + "]： " + receiptLines[i]);

                    if (rawReceiptInfo.PurchaseDateTime == DateTime.MinValue)
                    {
                        // Finds a date printed in "d MMM yy" form with English month names, such
                        // as "5 Mar 24".
                        if (patternDate.IsMatch(receiptLines[i]))
                        {
                            // The text from the date's start to the end of the line is parsed, so
                            // a trailing time as in "5 Mar 24 14:05" is included. A Parse failure
                            // throws and ends this whole loop, including the total search.
                            string dateTimeString = receiptLines[i].Substring(patternDate.Match(receiptLines[i]).Index);
                            Console.WriteLine("dateTimeString on last line： " + dateTimeString);
                            rawReceiptInfo.PurchaseDateTime = DateTime.Parse(dateTimeString, CultureInfo.InvariantCulture);
                            Console.WriteLine("PurchaseDateTime grabed: " + rawReceiptInfo.PurchaseDateTime.ToString());
                        }
                    }

                    // The first line with "total" in any case and no "sub" or "gst" is used while
                    // TotalAmount is -1.
                    if (rawReceiptInfo.TotalAmount == -1 &&
                        receiptLines[i].ToLower().Contains("total") &&
                        !receiptLines[i].ToLower().Contains("sub") &&
                        !receiptLines[i].ToLower().Contains("gst"))
                    {
                        string[] receiptLineWords = receiptLines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        // The last word on the line is taken as the amount; a line whose last word
                        // is not a number is passed over.
                        rawReceiptInfo.TotalAmount = double.TryParse(receiptLineWords[receiptLineWords.Length - 1], out double total) ? total : -1;
                        Console.WriteLine("TotalAmount grabed: " + rawReceiptInfo.TotalAmount.ToString());
                    }
                }
                Console.WriteLine("Receipt scanning finished");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }


            try
            {
                Console.WriteLine("Start finding items.");
                bool itemsStart = false;
                int receiptIndex = 0;
                while (!itemsStart && receiptIndex < receiptLines.Length)
                {
                    Console.WriteLine("receiptLines[" + receiptIndex.ToString() + "]： " + receiptLines[receiptIndex]);

                    // The first line containing '*' anywhere opens the item block; if no such line
                    // exists, the next loop does not run and Items is "[]".
                    if (receiptLines[receiptIndex].IndexOf("*") != -1)
                    {
                        itemsStart = true;
                        Console.WriteLine("Start item line number: " + receiptIndex.ToString());
                        break;
                    }
                    receiptIndex++;
                }


                while (itemsStart && receiptIndex < receiptLines.Length)
                {
                    Console.WriteLine("receiptLines[" + receiptIndex.ToString() + "]： " + receiptLines[receiptIndex]);

                    // The end test is case-sensitive and skips lines with '*', so an item name
                    // containing TOTAL does not close the block.
                    if (receiptLines[receiptIndex].IndexOf("*") == -1 && receiptLines[receiptIndex].IndexOf("TOTAL") != -1 && receiptLines[receiptIndex].IndexOf("SUBTOTAL") == -1)
                    {
                        itemsStart = false;
                        Console.WriteLine("End item line number: " + receiptIndex.ToString());
                        break;
                    }

                    // Only lines that begin with '*' become items; other lines inside the block
                    // are stepped over.
                    if (receiptLines[receiptIndex].StartsWith("*"))
                    {
                        // A trailing space marks an item whose quantity and price sit on the next
                        // line. The index then moves past that line so it is not read again. If
                        // the item is on the last line, the read throws into the catch.
                        if (receiptLines[receiptIndex].EndsWith(" "))
                        {
                            Console.WriteLine("This item has two lines.");
                            Item item = new Item();
                            //first line
                            item.Name = receiptLines[receiptIndex].Substring(2);
                            // Substring(2) drops the '*' and the character after it. The name ends
                            // at the first double space, and a line without one throws.
                            item.Name = item.Name.Remove(item.Name.IndexOf("  "));
                            Console.WriteLine("Name: " + item.Name);

                            //second line
                            receiptIndex += 1;
                            string[] receiptLineWords = receiptLines[receiptIndex].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            item.Count = receiptLineWords[0];
                            Console.WriteLine("Count: " + item.Count);
                            // Count and price are the first two words of the follow-on line: "2
                            // 3.50" gives count "2" and price "3.50".
                            item.Price = receiptLineWords[1];
                            Console.WriteLine("Price: " + item.Price);

                            itemList.Add(item);
                        }
                        else
                        {
                            Console.WriteLine("This item has one line.");
                            Item item = new Item();
                            item.Name = receiptLines[receiptIndex].Substring(2);
                            item.Name = item.Name.Remove(item.Name.IndexOf("  "));
                            Console.WriteLine("Name: " + item.Name);

                            string[] receiptLineWords = receiptLines[receiptIndex].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            item.Count = "1";
                            Console.WriteLine("Count: " + item.Count);
                            // Example: "* Milk 2L  3.50" gives name "Milk 2L", count "1" and price
                            // "3.50", which is the last word.
                            item.Price = receiptLineWords[receiptLineWords.Length - 1];
                            Console.WriteLine("Price: " + item.Price);

                            itemList.Add(item);
                        }
                    }
                    receiptIndex += 1;
                }

                rawReceiptInfo.Items = JsonConvert.SerializeObject(itemList);
                Console.WriteLine("Receipt scanning finished");
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                rawReceiptInfo.Items = "";
            }

            return rawReceiptInfo;
        }
    }
}
