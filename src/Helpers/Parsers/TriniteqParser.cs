/*
 * Parses a receipt whose date reads d-Mon-yyyy h:mm followed by A, P, AM or PM, taking total, date
 * and GST through the shared helpers. The item text sits in segments divided by a fixed separator
 * sequence. Each segment is trimmed to what follows a fixed start marker, and the pieces are
 * joined, split into lines, cleaned, and matched for quantity, name and line price. Unit price is
 * the line price divided by the quantity.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    // Triniteq
    class TriniteqParser
    {
        public static RawReceiptInfo parseTriniteq(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();
            try
            {
                /// Parse Total
                rawReceiptInfo.TotalAmount = TotalParser.getTotal(receiptData);

                /// Parse PDT
                Regex purchaseDateTimeRgx1 = new Regex(@"(?<day>(0?[1-9]|[12][0-9]|3[01]))-(?<month>(Jan|Feb|Mar|Apr|May|Jun|Jul|Aug|Sep|Oct|Nov|Dec))-(?<year>[0-9]{4})\s+(?<hour>[0-9]{1,2}):(?<minute>[0-9]{2})\s+(?<tt>(P|A)M?)");
                List<Regex> purchaseDateTimeRgxes = new List<Regex>() { purchaseDateTimeRgx1 };
                rawReceiptInfo.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTimeByRgx(receiptData, purchaseDateTimeRgxes);

                /// Parse GST
                Regex gstRgx1 = new Regex(@"GST\s+\$(?<gstNumber>[0-9]+\.[0-9]+)");
                List<Regex> gstRgxes = new List<Regex>() { gstRgx1 };
                rawReceiptInfo.GST = GSTParser.getGSTByRgx(receiptData, gstRgxes);

                /// Parse Items
                List<Item> items = new List<Item>();
                Regex cleanItemLineRgx = new Regex(@"[^0-9a-zA-Z :.#%-/]");
                // The item region runs from the first start marker to the last separator, so text
                // after the final separator is left out.
                string itemLines = receiptData.Substring(receiptData.IndexOf("\u001B!\0\u001DB\0"));
                itemLines = itemLines.Substring(0, itemLines.LastIndexOf("\r\n            \u001B!\b"));
                // Splitting on the separator gives one segment per block; empty segments are
                // dropped.
                string[] itemLineFullArr = itemLines.Split(new[] { "\r\n            \u001B!\b" }, StringSplitOptions.RemoveEmptyEntries);
                itemLines = "";
                foreach (string s in itemLineFullArr)
                {
                    // The 6 skips the six-character start marker, keeping only the text after it,
                    // and the added \n makes each segment its own line or lines.
                    itemLines += s.Substring(s.IndexOf("\u001B!\0\u001DB\0") + 6) + "\n";
                }
                itemLines = itemLines.Replace("\r\n", "\n");
                string[] itemLineArr = itemLines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < itemLineArr.Length; i++)
                {
                    itemLineArr[i] = itemLineArr[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    itemLineArr[i] = itemLineArr[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    // Cleaning keeps letters, digits, space, :, ., # and every character from % to
                    // /, and removes everything else left on the line.
                    itemLineArr[i] = cleanItemLineRgx.Replace(itemLineArr[i], "");
                    Console.WriteLine(itemLineArr[i]);
                }

                // Quantity and price take no minus sign here, so a line such as 2 Soap bar 7.00
                // gives qty 2, name Soap bar and price 7.00.
                Regex itemRgx = new Regex(@"(?<qty>((?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\s+(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+(?<price>[0-9]*\.[0-9]+)");
                for (int i = 0; i < itemLineArr.Length; i++)
                {
                    Item currentItem = new Item();
                    if (itemRgx.IsMatch(itemLineArr[i]))
                    {
                        Match match = itemRgx.Match(itemLineArr[i]);
                        currentItem.Count = string.Format("{0:F}", Convert.ToDouble(match.Groups["qty"].Value));
                        double tempCount = Convert.ToDouble(currentItem.Count);
                        // For that line, 7.00 over 2.00 stores Price 3.50.
                        currentItem.Price = string.Format("{0:F}", Convert.ToDouble(match.Groups["price"].Value) / tempCount);
                        currentItem.Name = match.Groups["itemName"].Value.Trim();
                        Console.WriteLine($"Parsing itemLines[{i}]: {itemLineArr[i]} \n itemRgx matched: Name({currentItem.Name}) Count({currentItem.Count}) Price({currentItem.Price})");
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
