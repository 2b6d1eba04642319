/*
 * Parses a receipt into a RawReceiptInfo inside a single try block. A failure anywhere, including
 * while reading total, date or GST, leaves Items empty and keeps only the fields already set.
 * Total, a month-first purchase date-time and GST are each found by a local regex handed to the
 * matching shared helper. Items come from the lines after the "Tax Invoice  ABN" line up to the
 * first dash run. Those lines are cleaned, matched against a quantity, name and line-total
 * pattern, converted to unit prices, merged through ParserHelper.AddToItems and stored as JSON.
 */
using Retailer.Models;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

namespace Retailer.Helpers.Parsers
{
    class MountaintopPOSParser
    {
        public static RawReceiptInfo parseMountaintopPOS(String receiptData)
        {
            RawReceiptInfo result = new RawReceiptInfo();
            try
            {
                List<Item> items = new List<Item>();
                
                receiptData = receiptData.Replace("\r\n", "\n");
                // CRLF is replaced first, so bare carriage returns become newlines without a CRLF
                // turning into two.
                receiptData = receiptData.Replace("\r", "\n");
                // Keeps digits, letters, space, ':', '.', '#' and the '%' to '/' range, which also
                // admits characters such as '&', '(' and ','. Every other character is deleted
                // from item lines.
                Regex specialCharsRegex = new Regex("[^0-9a-zA-Z :.#%-/]");
                Regex nonNumbersRegex = new Regex("[^0-9.]");

                Regex totalRgx = new Regex(@"TOTAL\s+(?<totalNumber>[0-9]*\.[0-9]+)");
                List<Regex> totalRgxs = new List<Regex>() { totalRgx };
                result.TotalAmount = TotalParser.getTotalByRgx(receiptData, totalRgxs);

                // The date must follow "Receipt#" and a number, and the meridiem group accepts
                // "A", "AM", "P" or "PM".
                Regex pdtNumber1 = new Regex(@"Receipt#\s+[0-9]+\s+(?<month>(0?[1-9]|[1][0-2]))/(?<day>(0?[1-9]|[12][0-9]|3[01]))/(?<year>[0-9]{4})\s+(?<hour>[0-9]{1,2}):(?<minute>[0-9]{2}):(?<second>[0-9]{2}) (?<tt>(P|A)M?)"); //MM/DD/YYYY
                List <Regex> pdtRgxs = new List<Regex>() { pdtNumber1 };
                result.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTimeByRgx(receiptData, pdtRgxs);

                Regex gstRgx = new Regex(@"Total\s*GST\s*=\s*(?<gstNumber>[0-9]*\.[0-9]+)");
                List<Regex> gstRgxs = new List<Regex>() { gstRgx };
                result.GST = GSTParser.getGSTByRgx(receiptData, gstRgxs);

                receiptData = receiptData.Substring(receiptData.IndexOf("Tax Invoice  ABN"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                // Remove throws when no dash run follows, so Items ends empty.
                receiptData = receiptData.Remove(receiptData.IndexOf("----------"));

                // Cutting from the last newline drops the final line of the block before
                // splitting.
                string[] contents = receiptData.Remove(receiptData.LastIndexOf("\n")).Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
                for (int count = 0; count < contents.Length; count++)
                {
                    contents[count] = contents[count].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    contents[count] = contents[count].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    contents[count] = specialCharsRegex.Replace(contents[count], "");
                }

                // In "2 Coffee Beans 500g 24.00", qty is 2, itemName is "Coffee Beans 500g" and
                // price is 24.00. The greedy name leaves only the last spaced decimal number as
                // the price. The qty group also accepts decimals and exponents.
                Regex itemRegex = new Regex(@"(?<qty>((?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\s+(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+(?<price>[0-9]*\.[0-9]+)");
                for (int count = 0; count < contents.Length; count++)
                {
                    Item item = new Item();
                    if (itemRegex.IsMatch(contents[count]))
                    {
                        Match itemMatch = itemRegex.Match(contents[count]);
                        // Count is formatted to two decimals, for example "2.00", and parsed back
                        // so the division uses that same value: 24.00 / 2 = "12.00". Lines that do
                        // not match add no item.
                        item.Count = String.Format("{0:F}", Convert.ToDouble(itemMatch.Groups["qty"].Value));
                        double quantity = Convert.ToDouble(item.Count);
                        item.Price = String.Format("{0:F}", Convert.ToDouble(itemMatch.Groups["price"].Value) / quantity);
                        item.Name = itemMatch.Groups["itemName"].Value.Trim();
                        ParserHelper.AddToItems(item, ref items);
                    }
                }

                
                result.Items = JsonConvert.SerializeObject(items);

            }
            catch (Exception)
            {
                result.Items = "";
            }

            return result;
        }
    }
}
