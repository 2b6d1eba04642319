/*
 * Turns a Swiftpos receipt into a RawReceiptInfo in one of two layouts, told apart by whether
 * "SALE TOTAL" appears. Regexes pull payment amounts for the total, a Date/Time pair for the
 * purchase time, and every GST line. Item lines lie between a start marker and the first payment
 * marker or "SALE TOTAL". They are cleaned, matched against a layout-specific item pattern, and
 * any name continuation lines are gathered. An exception anywhere stops the whole parse and sets
 * Items to "".
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class SwiftposParser
    {
        public static RawReceiptInfo parseSwiftpos(string receiptData)
        {
            RawReceiptInfo receiptInfo = new RawReceiptInfo();

            try
            {
                // get items
                List<Item> itemList = new List<Item>();
                receiptData = receiptData.Replace("\r\n", "\n");
                // Receipts without "SALE TOTAL" use the second layout, whose items end with a "T"
                // after the price and stop at the first payment marker.
                bool isV2Receipt = receiptData.IndexOf("SALE TOTAL") == -1;

                Regex rgx = new Regex("[^0-9a-zA-Z :.#%-/]");
                Regex rgx2 = new Regex("[^0-9.]");

                // get total amount
                Regex rulTotal = new Regex(@"(?<paymentMethod>CASH|EFTPOS|\$(100|50|20|10|5)|CHANGE)\s*:\s+\$(?<totalNumber>[0-9]*\.[0-9]+)");
                List<Regex> regicesTotal = new List<Regex> {
                    rulTotal,
                };
                receiptInfo.TotalAmount = TotalParser.calculateTotalByRgx(receiptData.Replace("\r", ""), regicesTotal);

                // get datetime
                var rulDateTime = new Regex(@"Date:\s+(?<day>(0?[1-9]|[12][0-9]|3[01]))/(?<month>(0?[1-9]|[1][0-2]))/(?<year>[0-9]{4})\s+"
                                  + @"Time:\s+(?<time>(0?[0-9]|1[0-9]|2[0-3])(:(0?[0-9]|[1-5][0-9])){2} (P|A)M)");
                if (rulDateTime.IsMatch(receiptData))
                {
                    var match = rulDateTime.Match(receiptData);
                    // Day and month are padded to two digits because ParseExact expects "dd" and
                    // "MM": day "5" becomes "05".
                    var dayNumber = ToDoubleNumberString(match.Groups["day"].Value);
                    var monthNumber = ToDoubleNumberString(match.Groups["month"].Value);
                    var yearStr = match.Groups["year"].Value;
                    var timeStr = match.Groups["time"].Value;
                    // A one-digit hour such as "9:05:07 PM" gets a leading zero, becoming
                    // "09:05:07 PM", to fit "hh".
                    if (timeStr.IndexOf(":") == 1)
                    {
                        timeStr = "0" + timeStr;
                    }

                    var dateTimeStr = string.Format("{0}/{1}/{2} {3}", dayNumber, monthNumber, yearStr, timeStr);
                    receiptInfo.PurchaseDateTime = DateTime.ParseExact(dateTimeStr, "dd/MM/yyyy hh:mm:ss tt", CultureInfo.InvariantCulture);
                }

                // get gst
                Regex rulGst = new Regex(@"GST\s*(?<gstName>\(([0-9a-zA-Z :.#%-/]+)\))?\s*(?<percentNumber>[0-9]+)\%\s+\$(?<gstNumber>[0-9]*\.[0-9]+)");
                var regicesGst = new List<Regex> {
                    rulGst,
                };
                receiptInfo.GST = GSTParser.calculateGSTByRgx(receiptData, regicesGst);

                // items start after "--------------" once
                receiptData = isV2Receipt ? receiptData.Substring(receiptData.IndexOf("TAX INVOICE")) : receiptData.Substring(receiptData.IndexOf("--------------"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);

                // items end when "SALE TOTAL"
                var graphStr = isV2Receipt ? receiptData.Remove(GetGraphEndIndex(receiptData)).Trim() : receiptData.Remove(receiptData.IndexOf("SALE TOTAL")).Trim();
                // CleanUpString needs the lone carriage returns, so it must run before the line
                // that strips them.
                graphStr = isV2Receipt ? CleanUpString(graphStr) : graphStr.Replace("#", "");
                graphStr = graphStr.Replace("\r", "");

                string[] itemLines = graphStr.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                // ignore all characters except [0-9a-zA-Z :.#%-/]
                for (int i = 0; i < itemLines.Length; i++)
                {
                    itemLines[i] = itemLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    itemLines[i] = itemLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    itemLines[i] = rgx.Replace(itemLines[i], "");
                }

                // get items
                var itemRgx = isV2Receipt ? new Regex(@"^\s*(?<qty>([+-]?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\s+(?<itemName>[0-9a-zA-Z :.#%-/]+?)\s*(?<price>([+-]?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)T")
                : new Regex(@"^\s*(?<qty>([+-]?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\s+x\s+(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+(?<price>[0-9]*\.[0-9]+)");
                // A line holding a name followed by a decimal counts as a price line. Seeing one
                // stops any later lines from being added to the name.
                var itemRgx1 = new Regex(@"(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+(?<price>[0-9]*\.[0-9]+)");
                for (int i = 0; i < itemLines.Length; i++)
                {
                    Item item = new Item();
                    if (itemRgx.IsMatch(itemLines[i]))
                    {
                        var match = itemRgx.Match(itemLines[i]);
                        item.Count = string.Format("{0:F}", Convert.ToDouble(match.Groups["qty"].Value));
                        var qty = Convert.ToDouble(item.Count);
                        // The captured price is a line total: "2 x Muffin 7.00" gives Count "2.00"
                        // and Price "3.50".
                        item.Price = string.Format("{0:F}", Convert.ToDouble(match.Groups["price"].Value) / qty);
                        item.Name = match.Groups["itemName"].Value.Trim();
                        Console.WriteLine(string.Format(@"Parsing itemLines[{0}]: {1} 
 itemRgx matched: Name({2}) Count({3}) Price({4})", i, itemLines[i], item.Name, item.Count, item.Price));
                    }
                    bool isFoundEnd = false;
                    // This inner loop moves i forward over the lines that follow until the next
                    // item line. The outer i++ then lands on that item line.
                    for (; i < itemLines.Length - 1; i++)
                    {
                        // it means item match next line as well.
                        if (itemRgx.IsMatch(itemLines[i + 1]))
                        {
                            break;
                        }

                        Console.WriteLine(string.Format(@"Parsing itemLines[{0}]: {1} 
 no rgx matched.", i + 1, itemLines[i + 1]));
                        // means it is not end line, and it is not first line, so it is name line.
                        if (!itemRgx1.IsMatch(itemLines[i + 1]) && !isFoundEnd)
                        {
                            // Continuation lines are added only before the first price-like line.
                            // Later lines until the next item are skipped.
                            item.Name = item.Name + " " + itemLines[i + 1].Trim();
                            Console.WriteLine(string.Format(@"item updated: Name({0}) Count({1}) Price({2})", item.Name, item.Count, item.Price));
                        }
                        else
                        {
                            isFoundEnd = true;
                        }
                    }

                    // Even when line i does not match itemRgx, the Item, with its fields unset, is
                    // still handed to AddToItems.
                    ParserHelper.AddToItems(item, ref itemList);
                }

                receiptInfo.Items = JsonConvert.SerializeObject(itemList);
            }
            catch (System.Exception e)
            {
                receiptInfo.Items = "";
            }

            return receiptInfo;
        }

        /// <summary>
        /// Pads a one-character string with a leading "0"; longer strings are returned unchanged.
        /// </summary>
        private static string ToDoubleNumberString(string str)
        {
            if (str.Length == 1)
            {
                str = "0" + str;
            }
            return str;
        }

        /// <summary>
        /// Returns the earliest position of any payment marker, or -1 if none occurs.
        /// </summary>
        private static int GetGraphEndIndex(string receiptData)
        {
            int endIndex = Int32.MaxValue;
            foreach (int index in new int[] {
                receiptData.IndexOf("CASH"),
                receiptData.IndexOf("$100"),
                receiptData.IndexOf("EFTPOS"),
                receiptData.IndexOf("$50)"),
                receiptData.IndexOf("$20"),
                receiptData.IndexOf("$10"),
                receiptData.IndexOf("$5"),
            })
            {
                if (index != -1 && index < endIndex)
                    endIndex = index;
            }
            if (endIndex != Int32.MaxValue)
            {
                return endIndex;
            }
            return -1;
        }

        /// <summary>
        /// Rebuilds a match with the letter run first, then the leading number, then the "T"-ended
        /// number, dropping the whitespace and carriage return between them.
        /// </summary>
        private static string CorrectString(Match match)
        {
            string l1 = match.Groups["l1"].Value;
            string l2 = match.Groups["l2"].Value;
            string l3 = match.Groups["l3"].Value;
            return l2 + l1 + l3;
        }

        /// <summary>
        /// Regex.Replace rewrites only non-overlapping matches, so the method calls itself until no
        /// match remains. Each pass deletes at least the carriage return inside every match, so the
        /// recursion ends.
        /// </summary>
        private static string CleanUpString(string data)
        {
            var regex = new Regex(@"(?<l1>[0-9.]+)\s*\r +(?<l2>[a-zA-Z]+)?(?<l3>[0-9.]+T)");
            data = Regex.Replace(data, @"(?<l1>[0-9.]+)\s*\r +(?<l2>[a-zA-Z]+)?(?<l3>[0-9.]+T)", CorrectString);
            if (regex.IsMatch(data))
            {
                return CleanUpString(data);
            }
            return data;
        }
    }
}
