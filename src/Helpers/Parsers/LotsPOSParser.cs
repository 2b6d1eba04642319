/*
 * Parses a receipt whose date reads d Mon yyyy H:mm in 24-hour time, reading the total through
 * TotalParser.getTotal and GST through GSTParser. It then cuts out the item block between
 * underscore rules. Each item line gives a quantity, a name and a line total, and the total is
 * turned into a per-unit price. RemoveBarcode is a separate text pass that drops the line after a
 * Served by line, unless that next line is a ____ rule or there is none.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    // LotsPOS
    class LotsPOSParser
    {
        public static RawReceiptInfo parseLotsPOS(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();

            /// Parse Total
            rawReceiptInfo.TotalAmount = TotalParser.getTotal(receiptData);

            /// Parse PDT
            Regex purchaseDateTimeRgx1 = new Regex(@"\s*(?<day>(0?[1-9]|[12][0-9]|3[01]))\s(?<month>(\w{3}))\s(?<year>[0-9]{4})\s(?<hour>[0-9]{1,2}):(?<minute>[0-9]{2})");

            if (purchaseDateTimeRgx1.IsMatch(receiptData))
            {
                Match match = purchaseDateTimeRgx1.Match(receiptData);
                // The three-letter month name is turned into a number by
                // PurchaseDateTimeParser.ToNumberMonth and padded to two digits for the MM slot.
                string month = PurchaseDateTimeParser.ToDoubleNumberString(PurchaseDateTimeParser.ToNumberMonth(match.Groups["month"].Value));
                string day = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["day"].Value);
                string year = match.Groups["year"].Value;
                string hour = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["hour"].Value);
                string minute = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["minute"].Value);
                string second = PurchaseDateTimeParser.ToDoubleNumberString(match.Groups["second"].Value);
                string formattedDateTimeString = $"{day}/{month}/{year} {hour}:{minute}:{second}";
                // HH makes this a 24-hour parse, since this date carries no AM or PM marker; 14:05
                // stays 14:05.
                rawReceiptInfo.PurchaseDateTime = DateTime.ParseExact(formattedDateTimeString, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            }

            /// Parse GST
            Regex gstRgx1 = new Regex(@"Total includes GST of +\$(?<gstNumber>[0-9,]+\.[0-9]+)");
            List<Regex> gstRgxes = new List<Regex>() { gstRgx1 };
            rawReceiptInfo.GST = GSTParser.getGSTByRgx(receiptData, gstRgxes);


            // Parse Items
            try
            {
                List<Item> items = new List<Item>();
                receiptData = receiptData.Replace("\r\n", "\n");
                // The cut runs in order: drop the first line, jump to the first long underscore
                // rule, drop that rule's line, then stop at the short rule right above the TOTAL
                // line.
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                receiptData = receiptData.Substring(receiptData.IndexOf("_____________"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                receiptData = receiptData.Substring(0, receiptData.IndexOf("_____\n  TOTAL"));
                // The text left after the final \n is only the start of the TOTAL rule's line, so
                // it is removed before splitting; with no \n at all, Remove(-1) throws and Items
                // becomes empty.
                string[] itemLines = receiptData.Remove(receiptData.LastIndexOf("\n")).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

                // A line such as 2 Widget $10.00 matches with qty 2, name Widget and price 10.00.
                Regex itemRgx = new Regex(@"(?<qty>([0-9]+))\s(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+\$(?<price>[0-9,]*\.[0-9]+)");

                for (int i = 0; i < itemLines.Length; i++)
                {
                    Item currentItem = new Item();
                    if (itemRgx.IsMatch(itemLines[i]))
                    {
                        Match match = itemRgx.Match(itemLines[i]);
                        currentItem.Count = string.Format("{0:F}", Convert.ToDouble(match.Groups["qty"].Value));
                        double tempCount = Convert.ToDouble(currentItem.Count);
                        // The price is stored per unit, so 10.00 over 2.00 gives 5.00.
                        currentItem.Price = string.Format("{0:F}", Convert.ToDouble(match.Groups["price"].Value) / tempCount);
                        currentItem.Name = match.Groups["itemName"].Value.Trim();
                        ParserHelper.AddToItems(currentItem, ref items);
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
        /// <summary>
        /// Splits only on \r\n, and every kept line is prefixed with \r\n, so the result starts
        /// with an empty line even for one-line input.
        /// </summary>
        public static string RemoveBarcode(string receiptData)
        {
            string receiptUpdated = "";
            string[] lines = receiptData.Split(new[] { "\r\n" }, StringSplitOptions.None);
            for (int i = 0; i < lines.Length; i++)
            {
                receiptUpdated += "\r\n" + lines[i];
                if (lines[i].Contains("Served by"))
                {
                    // Moving i one step further, plus the loop's own increment, skips exactly one
                    // line; keeping i when the next line is absent or starts with ____ skips
                    // nothing. For example, Served by X, 12345, ____ yields Served by X followed
                    // by ____.
                    i = (i + 1 == lines.Length || lines[i + 1].StartsWith("____") ? i : i + 1);
                }
            }
            return receiptUpdated;
        }
    }
}
