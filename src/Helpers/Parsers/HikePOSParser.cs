/*
 * Turns a Hike POS receipt into a RawReceiptInfo. GST comes from a regex on the raw text. A first
 * pass cleans every line in place and reads the purchase time from the leading AM/PM stamp and the
 * amount from the first "total" line. A second pass reads item lines between an "ItemSales" line
 * and a "Discount" line and stores them as JSON in Items. The second pass depends on the in-place
 * cleaning done by the first.
 */
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Retailer.Helpers.Parsers
{
    class HikePOSParser
    {
        public static RawReceiptInfo parseHikePOS(string receiptData)
        {
            RawReceiptInfo receiptInfo = new RawReceiptInfo();
            receiptInfo.GST = GSTParser.getGST(receiptData);
            List<Item> itemList = new List<Item>();
            receiptData = receiptData.Replace("\r\n", "\n");
            Regex rgx = new Regex("[^0-9a-zA-Z :.#%-/]");
            // Empty lines are dropped, so indexes count only non-blank lines.
            string[] receiptLines = receiptData.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

             // get gst
            Regex rulGst = new Regex(@"\nTax\(\w+\)\$(?<gstNumber>[0-9]+\.[0-9]+)");
            var regicesGst = new List<Regex> {
                rulGst,
            };
            // Matches "Tax(<word>)$12.34" at the start of a line; the leading "\n" in the pattern
            // means a Tax line that opens the receipt is not matched. With no match, getGSTByRgx
            // gives 0 and that value is what is kept.
            receiptInfo.GST = GSTParser.getGSTByRgx(receiptData, regicesGst);

            try
            {
                Console.WriteLine("Start finding PurchaseDateTime and TotalAmount.");

                // Get PurchaseDateTime, TotalAmount
                for (int i = 0; i < receiptLines.Length; i++)
                {
                    receiptLines[i] = receiptLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    receiptLines[i] = receiptLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    // Cleaning happens in place, so the item pass below sees these cleaned lines;
                    // "$" is removed here while ',' is kept.
                    receiptLines[i] = rgx.Replace(receiptLines[i], "");
                    Console.WriteLine("receiptLines[" + i.ToString() + "]： " + receiptLines[i]);

                    // Once PurchaseDateTime is set, this block is skipped, so in practice only the
                    // first line is used.
                    if (receiptInfo.PurchaseDateTime == DateTime.MinValue)
                    {
                        int dateTimeEnd = -1;
                        if (receiptLines[0].IndexOf("AM") != -1)
                        {
                            dateTimeEnd = (receiptLines[0].IndexOf("AM") + 2);
                        }
                        else

                            dateTimeEnd = (receiptLines[0].IndexOf("PM") + 2);

                        // The cut ends just after "AM" or "PM", dropping whatever follows on the
                        // line before DateTime.Parse, which uses the current culture.
                        string dateTimeString = receiptLines[i].Substring(0, dateTimeEnd);
                        Console.WriteLine("dateTimeString on last line： " + dateTimeString);
                        // If parsing throws, the catch ends this whole loop, so TotalAmount is not
                        // searched for either.
                        receiptInfo.PurchaseDateTime = DateTime.Parse(dateTimeString);
                        Console.WriteLine("PurchaseDateTime grabed: " + receiptInfo.PurchaseDateTime.ToString());
                    }

                    // Lines mentioning "sub" or "gst" are excluded so that subtotal and GST lines
                    // are not taken for the total.
                    if ((receiptInfo.TotalAmount == -1) && receiptLines[i].ToLower().Contains("total") && !receiptLines[i].ToLower().Contains("sub") && !receiptLines[i].ToLower().Contains("gst"))
                    {
                        // Substring(5) drops the first five characters, expected to be "Total".
                        // For "Total 25.50" the rest " 25.50" parses to 25.5, since TryParse
                        // allows leading spaces.
                        string totalAmountString = receiptLines[i].Substring(5);
                        receiptInfo.TotalAmount = double.TryParse(totalAmountString, out double total) ? total : -1;

                        Console.WriteLine("TotalAmount grabed: " + receiptInfo.TotalAmount.ToString());
                    }
                }
                Console.WriteLine("Receipt scanning finished");
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
            }

            try
            {
                Console.WriteLine("Start finding items.");

                // Get items
                bool startOfItem = false;
                int i = 0;
                for (; i < receiptLines.Length; i++) // we should locate start line number
                {
                    Console.WriteLine("receiptLines[" + i.ToString() + "]： " + receiptLines[i]);
                    // The header must read exactly "ItemSales" after cleaning. Without it
                    // startOfItem stays false, no items are read, and Items becomes "[]".
                    if (receiptLines[i].IndexOf("ItemSales") != -1)
                    {
                        i += 1;
                        startOfItem = true;
                        Console.WriteLine("Start item line number: " + i.ToString());
                        break;
                    }
                }

                for (; startOfItem && i < receiptLines.Length; i++)
                {
                    Console.WriteLine("receiptLines[" + i.ToString() + "]： " + receiptLines[i]);

                    if (receiptLines[i].IndexOf("Discount") != -1)
                    {
                        startOfItem = false;
                        Console.WriteLine("End item line number: " + i.ToString());
                        break;
                    }

                    // Line of item
                    string[] elements = receiptLines[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    // Lines with two or fewer tokens are skipped. Otherwise token 0 is the count,
                    // token 1 is skipped, the middle tokens form the name and the last token is
                    // the price. For "2 x Coffee Large 9.00" that gives count "2", name "Coffee
                    // Large" and price "9.00".
                    if (elements.Length > 2)
                    {
                        Console.WriteLine("This is item line.");
                        Item item = new Item();
                        item.Name = elements[2];
                        for (int j = 3; j < elements.Length - 1; j++)
                            item.Name = item.Name + " " + elements[j];
                        Console.WriteLine("Name: " + item.Name);

                        item.Count = elements[0];
                        Console.WriteLine("Count: " + item.Count);

                        // The price is cut two characters after its first '.', and then its commas
                        // are removed. "1,234.50" is cut at index 5+3=8 and becomes "1234.50".
                        item.Price = elements[elements.Length - 1].Substring(0, elements[elements.Length - 1].IndexOf(".") + 3);
                        item.Price = item.Price.Replace(",", ""); // if the price is larger than 1000., hike pos converts the format of price to xxx,xxx. 
                        Console.WriteLine("Price: " + item.Price);

                        itemList.Add(item);
                    }
                }
                receiptInfo.Items = JsonConvert.SerializeObject(itemList);
                Console.WriteLine("Receipt scanning finished");
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e.Message);
                // Any exception in the item pass throws away all items read so far.
                receiptInfo.Items = "";
            }

            return receiptInfo;
        }
    }
}
