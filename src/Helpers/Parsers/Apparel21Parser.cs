/*
 * Turns one raw receipt print string into a RawReceiptInfo. Total, purchase date/time and GST are
 * each read with a single pattern through the shared TotalParser, PurchaseDateTimeParser and
 * GSTParser helpers. Then the item block between the product header and the Total Units line is
 * cut out, stripped of control sequences and matched item by item. Each item goes to
 * ParserHelper.AddToItems, and the list is stored as a JSON string. An exception inside the try
 * sets Items to an empty string, while fields set before it keep their values.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    // Apparel21
    class Apparel21Parser
    {
        public static RawReceiptInfo parseApparel21(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();
            try
            {
                /// Parse Total
                Regex totalRgx1 = new Regex(@"[\t]\s+Total\s+Inc\s+Tax\s+\$(?<totalNumber>[0-9]*\.[0-9]+)\s+Aud");
                List<Regex> totalRgxes = new List<Regex>() { totalRgx1 };
                rawReceiptInfo.TotalAmount = TotalParser.calculateTotalByRgx(receiptData, totalRgxes);

                /// Parse PDT
                Regex purchaseDateTimeRgx1 = new Regex(@"Date/Time\n[\w-]+\s+[\w-]+\s+[\w-]+\s+(?<day>(0?[1-9]|[12][0-9]|3[01]))/(?<month>(0?[1-9]|[1][0-2]))/(?<year>[0-9]{4})\s+(?<hour>[0-9]{1,2}):(?<minute>[0-9]{2})\s+(?<tt>(A|P)M)");
                List<Regex> purchaseDateTimeRgxes = new List<Regex>() { purchaseDateTimeRgx1 };
                rawReceiptInfo.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTimeByRgx(receiptData, purchaseDateTimeRgxes);

                /// Parse GST
                Regex gstRgx1 = new Regex(@"\u0001\s+Tax\s+\$(?<gstNumber>[0-9]+\.[0-9]+)\s+Aud");
                List<Regex> gstRgxes = new List<Regex>() { gstRgx1 };
                rawReceiptInfo.GST = GSTParser.getGSTByRgx(receiptData, gstRgxes);

                /// Parse Items
                List<Item> items = new List<Item>();
                Regex cleanItemLineRgx = new Regex(@"[^0-9a-zA-Z :.#%-/\n]");
                // Adding 23 skips the 24-character header marker except its closing newline, so
                // the first item still begins with the \n that itemRgx requires.
                string itemLines = receiptData.Substring(receiptData.IndexOf("Product Description:\u001b!\u0001\n") + 23);
                // The block ends before the blank line that precedes the Total Units line; if that
                // text is absent, Substring throws and the catch clears Items.
                itemLines = itemLines.Substring(0, itemLines.IndexOf("\n\n\u001b!\t  Total Units"));
                itemLines = itemLines.Replace("\r\n", "\n");
                itemLines = itemLines.Replace(Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                itemLines = itemLines.Replace(Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                // The class range %-/ keeps every character from % to /, so *, +, ( and ) survive
                // the cleaning; the * matters because itemRgx expects each item to start with it.
                itemLines = cleanItemLineRgx.Replace(itemLines, "");
                Console.WriteLine(JsonConvert.SerializeObject(itemLines));

                // An item is a * line holding the name, then a line with a decimal number, x, the
                // quantity, units and the line price; qty accepts forms such as 2, 1.5 or .5, with
                // an optional exponent.
                Regex itemRgx = new Regex(@"\n\*\s+(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+\n\s+.*?\s+[0-9]*\.[0-9]+\s+x\s+(?<qty>((?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\s+units\s+(?<price>[0-9]*\.[0-9]+)");
                if (itemRgx.IsMatch(itemLines))
                {
                    MatchCollection mc = itemRgx.Matches(itemLines);
                    for (int i = 0; i < mc.Count; i++)
                    {
                        Match m = mc[i];
                        Item currItem = new Item();
                        currItem.Count = string.Format("{0:F}", Convert.ToDouble(m.Groups["qty"].Value));
                        double tempCount = Convert.ToDouble(currItem.Count);
                        // Unit price is the matched price divided by the quantity read back from
                        // the two-decimal Count; for example qty 2 and price 25.90 give Count 2.00
                        // and Price 12.95.
                        currItem.Price = string.Format("{0:F}", Convert.ToDouble(m.Groups["price"].Value) / tempCount);
                        currItem.Name = m.Groups["itemName"].Value.Trim();

                        // Parser correct (8/3/2021): revert the names to single #
                        var nameLen = currItem.Name.Length;
                        // A name ending in ## loses both characters and any spaces before them, so
                        // "Cap ##" becomes "Cap".
                        if (currItem.Name[nameLen - 2] == '#' && currItem.Name[nameLen - 1] == '#')
                            currItem.Name = currItem.Name.Substring(0, nameLen - 2).Trim();

                        ParserHelper.AddToItems(currItem, ref items);
                    }
                }

                // With no matches this stores "[]", which differs from the empty string the catch
                // stores.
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
