/*
 * Reads a receipt whose date line has the form d/m/yyyy at h:mm am or pm. Total comes from
 * TotalParser.getTotal, the date is rebuilt and parsed here, and GST comes from GSTParser with one
 * pattern, all outside the try block. The item block is then found by the parsed year followed by
 * " at", so item parsing depends on the date step having run first. Receipts containing TABLE
 * ACCOUNT use a "qty x name $total" layout. Other receipts use "name $price" lines, each
 * optionally followed by a Quantity line that overrides count and price.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    // HLPOS
    class HLPOSParser
    {
        public static RawReceiptInfo parseHLPOS(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();

            /// Parse Total
            rawReceiptInfo.TotalAmount = TotalParser.getTotal(receiptData);

            /// Parse PDT
            Regex purchaseDateTimeRgx1 = new Regex(@"\s*(?<day>(0?[1-9]|[12][0-9]|3[01]))/(?<month>(0?[1-9]|[1][0-2]))/(?<year>[0-9]{4}) at (?<hour>[0-9]{1,2}):(?<minute>[0-9]{2}) (?<tt>(am|pm))");
            if (purchaseDateTimeRgx1.IsMatch(receiptData))
            {
                Match match = purchaseDateTimeRgx1.Match(receiptData);
                // Each part is padded to two digits so the rebuilt string fits the dd/MM/yyyy
                // hh:mm:ss tt pattern, e.g. 5/3/2021 at 9:07 pm becomes 05/03/2021 09:07:.. PM.
                string month = PurchaseDateTimeParser.ToDoubleNumberString(PurchaseDateTimeParser.ToNumberMonth(match.Groups["month"].Value));
                string day = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["day"].Value);
                string year = match.Groups["year"].Value;
                string hour = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["hour"].Value);
                string minute = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["minute"].Value);
                string second = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["second"].Value);
                string tt = match.Groups["tt"].Value.ToUpper();
                string formattedDateTimeString = $"{day}/{month}/{year} {hour}:{minute}:{second} {tt}";
                // If the rebuilt string does not fit, TryParseExact sets pdt to DateTime.MinValue,
                // and that value is what gets stored.
                DateTime.TryParseExact(formattedDateTimeString, "dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime pdt);
                rawReceiptInfo.PurchaseDateTime = pdt;
            }

            /// Parse GST
            Regex gstRgx1 = new Regex(@"TOTAL includes GST/// +\$(?<gstNumber>[0-9]+\.[0-9]+)");
            List<Regex> gstRgxes = new List<Regex>() { gstRgx1 };
            rawReceiptInfo.GST = GSTParser.getGSTByRgx(receiptData, gstRgxes);


            // Parse Items
            try
            {
                List<Item> items = new List<Item>();
                // Line endings are normalised first, so the later \n searches and the split see a
                // single separator.
                receiptData = receiptData.Replace("\r\n", "\n");
                bool table = receiptData.Contains("TABLE ACCOUNT");
                // The item block starts on the line after the date; if the year followed by " at"
                // is not found, Substring(-1) throws and the catch sets Items to an empty string.
                receiptData = receiptData.Substring(receiptData.IndexOf(rawReceiptInfo.PurchaseDateTime.Year.ToString() + " at"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                if (table)
                {
                    // Table receipts carry an extra dashed section before the items, so the cut
                    // first moves past the line holding the first dashes.
                    receiptData = receiptData.Substring(receiptData.IndexOf("-----"));
                    receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                }
                // Items end at the next dashed line; if none remains, Substring throws and Items
                // becomes an empty string.
                receiptData = receiptData.Substring(0, receiptData.IndexOf("-----"));

                string[] itemLines = receiptData.Trim().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                // Table lines read like 3 x Soup $12.00, with the price as a line total; other
                // lines read like Widget $4.00, with no quantity.
                Regex itemRgx = table ? new Regex(@"\s*(?<qty>([0-9]+)) x (?<itemName>[0-9a-zA-Z :.#%-/]+)\s+\$(?<price>[0-9,]*\.[0-9]+)")
                                      : new Regex(@"(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+\$(?<price>[0-9,]*\.[0-9]+)");

                Regex discountRgx = new Regex(@"Quantity: (?<qty>([0-9]+)) @ \$(?<price>[0-9,]*\.[0-9]+) each");

                for (int i = 0; i < itemLines.Length; i++)
                {
                    Item currentItem = new Item();
                    if (itemRgx.IsMatch(itemLines[i]))
                    {
                        Match match = itemRgx.Match(itemLines[i]);
                        currentItem.Name = match.Groups["itemName"].Value.Trim();
                        // In table mode Count is the matched quantity and Price is the total
                        // divided by it, so 3 x Soup $12.00 gives 3.00 and 4.00; otherwise Count
                        // is 1.00 and Price is the amount as printed.
                        currentItem.Count = table ? string.Format("{0:F}", Convert.ToDouble(match.Groups["qty"].Value)) : string.Format("{0:F}", 1.0d);
                        currentItem.Price = table ? string.Format("{0:F}", Convert.ToDouble(match.Groups["price"].Value) / Convert.ToDouble(currentItem.Count))
                                                  : string.Format("{0:F}", Convert.ToDouble(match.Groups["price"].Value));

                        // Add-on, discount and zero-priced lines are dropped here, before any
                        // following Quantity line is looked at.
                        if (currentItem.Name.StartsWith("Add") || currentItem.Name.StartsWith("DISCOUNT") || currentItem.Price == "0.00")
                            continue;

                        // In non-table mode, a following line such as Quantity: 3 @ $2.00 each
                        // replaces Count and Price with 3.00 and 2.00, and i++ consumes that line
                        // so it is not parsed again.
                        if (i < itemLines.Length - 1 && !table && discountRgx.IsMatch(itemLines[i + 1]))
                        {
                            Match matchD = discountRgx.Match(itemLines[i + 1]);
                            currentItem.Count = string.Format("{0:F}", Convert.ToDouble(matchD.Groups["qty"].Value));
                            currentItem.Price = string.Format("{0:F}", Convert.ToDouble(matchD.Groups["price"].Value));
                            i++;
                        }
                        Console.WriteLine($"Parsing itemLines[{i}]: {itemLines[i]} \n itemRgx matched: Name({currentItem.Name}) Count({currentItem.Count}) Price({currentItem.Price})");
                        ParserHelper.AddToItems(currentItem, ref items);
                    }
                    else
                    {
                        Console.WriteLine($"Parsing itemLines[{i}]: {itemLines[i]} \n no itemRgx matched.");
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
