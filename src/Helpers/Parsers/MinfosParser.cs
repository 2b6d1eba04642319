/*
 * Parses a receipt with a Sale Date : d/m/yyyy Time : h:mm:ss line, reading total, date and GST
 * through the shared parser helpers. It then cuts the item block between two dash rules. Each item
 * line is cleaned of control sequences and stray characters, matched for quantity, name and line
 * price, and stored with a per-unit price. Quantities and prices may be negative. An exception
 * inside the try sets Items to an empty string, while fields set earlier keep their values.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    // Minfos
    class MinfosParser
    {
        public static RawReceiptInfo parseMinfos(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();
            try
            {
                /// Parse Total
                rawReceiptInfo.TotalAmount = TotalParser.getTotal(receiptData);

                /// Parse PDT
                Regex purchaseDateTimeRgx1 = new Regex(@"Sale\s+Date\s+:\s+(?<day>(0?[1-9]|[12][0-9]|3[01]))/(?<month>(0?[1-9]|[1][0-2]))/(?<year>[0-9]{4})\s+Time\s+:\s+(?<hour>[0-9]{1,2}):(?<minute>[0-9]{2}):(?<second>[0-9]{2})");
                List<Regex> purchaseDateTimeRgxes = new List<Regex>() { purchaseDateTimeRgx1 };
                rawReceiptInfo.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTimeByRgx(receiptData, purchaseDateTimeRgxes);

                // Parse GST
                Regex gstRgx1 = new Regex(@"GST\s+amount\s+included\s+in\s+total\s+\$\s+(?<gstNumber>[0-9]+\.[0-9]+)");
                List<Regex> gstRgxes = new List<Regex>() { gstRgx1 };
                rawReceiptInfo.GST = GSTParser.getGSTByRgx(receiptData, gstRgxes);

                // Parse Items
                List<Item> items = new List<Item>();
                Regex cleanItemLineRgx = new Regex(@"[^0-9a-zA-Z :.#%-/]");
                // The item block starts just past the first long dash rule and the character after
                // it, and ends before the indented short dash rule that follows.
                string itemLines = receiptData.Substring(receiptData.IndexOf("----------------------------------------") + 41);
                itemLines = itemLines.Substring(0, itemLines.IndexOf("\n                              ----------"));
                itemLines = itemLines.Replace("\r\n", "\n");
                string[] itemLineArr = itemLines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < itemLineArr.Length; i++)
                {
                    // Two fixed two-byte sequences are removed whole before the character filter
                    // runs on each line.
                    itemLineArr[i] = itemLineArr[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    itemLineArr[i] = itemLineArr[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    itemLineArr[i] = cleanItemLineRgx.Replace(itemLineArr[i], "");
                }

            // qty and price may carry a leading minus, so a line like -1 Returned item -5.00
            // matches; qty also takes decimals such as 0.5.
            Regex itemRgx = new Regex(@"(?<qty>(-?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\s+(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+(?<price>-?[0-9,]*\.[0-9]+)");
                for (int i = 0; i < itemLineArr.Length; i++)
                {
                    Item currentItem = new Item();
                    if (itemRgx.IsMatch(itemLineArr[i]))
                    {
                        Match match = itemRgx.Match(itemLineArr[i]);
                        currentItem.Count = string.Format("{0:F}", Convert.ToDouble(match.Groups["qty"].Value));
                        double tempCount = Convert.ToDouble(currentItem.Count);
                        // Dividing by the quantity gives the unit price: -5.00 over -1.00 yields
                        // 5.00, and 3.00 over 0.5 yields 6.00.
                        currentItem.Price = string.Format("{0:F}", Convert.ToDouble(match.Groups["price"].Value) / tempCount);
                        currentItem.Name = match.Groups["itemName"].Value.Trim();

                        // Parser correct (8/3/2021): revert the names to single #
                        var nameLen = currentItem.Name.Length;
                        // The length check stops a one-character name from being indexed before
                        // its start; Tablets 100 ## becomes Tablets 100.
                        if (nameLen > 1 && currentItem.Name[nameLen - 2] == '#' && currentItem.Name[nameLen - 1] == '#')
                            currentItem.Name = currentItem.Name.Substring(0, nameLen - 2).Trim();

                        ParserHelper.AddToItems(currentItem, ref items);
                    }
                    else
                    {
                        Console.WriteLine($"Parsing itemLines[{i}]: {itemLineArr[i]} \n no itemRgx matched.");
                    }
                }

                rawReceiptInfo.Items = JsonConvert.SerializeObject(items);
            }
            catch (Exception)
            {
                rawReceiptInfo.Items = "";
            }

            return rawReceiptInfo;
        }
    }
}
