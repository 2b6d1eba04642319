/*
 * Parses a receipt into a RawReceiptInfo. The total comes from the shared default parser, while
 * the day-first date-time and GST use local patterns, with GST trying two layouts. Items come from
 * the text between the first two underscore rules. Bare carriage returns left after CRLF
 * normalization are rewritten by CorrectString before the text is split on '\n'. Each line
 * matching a quantity-first or price-first pattern starts an item, priced by dividing by the
 * quantity, and following lines that match neither extend its name. Items are merged through
 * ParserHelper.AddToItems and stored as JSON; any exception while reading them leaves Items empty.
 */
using Retailer.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class SurpassParser
    {
        public static RawReceiptInfo parseSurpass(String receiptData)
        {
            RawReceiptInfo result = new RawReceiptInfo();
            result.TotalAmount = TotalParser.getTotal(receiptData);

            try
            {
                List<Item> items = new List<Item>();

                receiptData = receiptData.Replace("\r\n", "\n");
                Regex specialCharsRegex = new Regex("[^0-9a-zA-Z :.#%-/]");
                Regex nonNumbersRegex = new Regex("[^0-9.]");

                // Day comes before month, and whitespace may surround each slash.
                Regex pdtRgx = new Regex(@"Date\s*(?<day>(0?[1-9]|[12][0-9]|3[01]))\s*/\s*(?<month>(0?[1-9]|[1][0-2]))\s*/\s*(?<year>[0-9]{4})\s+(?<hour>[0-9]{1,2}):(?<minute>[0-9]{2}):(?<second>[0-9]{2})");
                List<Regex> pdtRgxs = new List<Regex>() { pdtRgx };
                result.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTimeByRgx(receiptData, pdtRgxs);

                Regex gstRgx1 = new Regex(@"GST\s*(?<gstNumber>[0-9]*\.[0-9]+)");
                // The second layout takes an amount printed before a carriage return and "GST".
                // Because CRLF pairs become '\n' earlier, only a bare '\r' satisfies it.
                Regex gstRgx2 = new Regex(@"(?<gstNumber>[0-9]*\.[0-9]+)\s*\r\s*GST");
                List<Regex> gstRgxs = new List<Regex>() { gstRgx1, gstRgx2 };
                result.GST = GSTParser.getGSTByRgx(receiptData, gstRgxs);

                receiptData = receiptData.Substring(receiptData.IndexOf("_________"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                // The block stops at a rule preceded by a bare '\r'. Remove throws when there is
                // none, so Items ends empty.
                receiptData = receiptData.Remove(receiptData.IndexOf("\r_________")).Trim();

                // Collapses the spaces around each bare '\r' to one on each side, so "12   \r
                // Milk" becomes "12 \r Milk".
                Regex multiLineRgx = new Regex(@" +\r +");
                String formatString = multiLineRgx.Replace(receiptData, " \r ");
                Regex wrongRgx = new Regex(@" \r [a-zA-Z]");
                // Each '\r' with one character before it and two after it is passed to
                // CorrectString, which rewrites those four characters.
                String formatString2 = Regex.Replace(formatString, @"(?<l1>.{1})\r(?<l2>.{1})(?<l3>.{1})", new MatchEvaluator(CorrectString));

                // Quantity first: "2 Milk 1L 7.00" gives qty 2, name "Milk 1L" and line price
                // 7.00, so Price becomes "3.50".
                Regex itemRgx1 = new Regex(@"^(?<qty>[0-9]+)\s*(?<itemName>[0-9a-zA-Z :.#%-/]+?)\s*(?<price>[0-9]+\.[0-9]{2})$");
                // Price first: "7.00 2 Milk 1L" gives the same item as the quantity-first layout.
                Regex itemRgx2 = new Regex(@"^(?<price>[0-9]+\.[0-9]{2})\s*(?<qty>[0-9]+)\s*(?<itemName>[0-9a-zA-Z :.#%-/]+)$");
                string[] itemLines = formatString2.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < itemLines.Length; i++)
                {
                    // Trimming lets the ^ and $ anchors ignore surrounding spaces. Lines before
                    // the first item line that match neither pattern are skipped.
                    itemLines[i] = itemLines[i].Trim();
                    Item item = new Item();

                    if (itemRgx1.IsMatch(itemLines[i]))
                    {
                        Match itemRgxMatch = itemRgx1.Match(itemLines[i]);
                        item.Count = String.Format("{0:F}", Convert.ToDouble(itemRgxMatch.Groups["qty"].Value));
                        // The count is parsed back from its two-decimal form, so the division uses
                        // the same value that was stored.
                        double quantity = Convert.ToDouble(item.Count);
                        item.Price = String.Format("{0:F}", Convert.ToDouble(itemRgxMatch.Groups["price"].Value)/quantity);
                        item.Name = itemRgxMatch.Groups["itemName"].Value.Trim();
                    }
                    else if (itemRgx2.IsMatch(itemLines[i]))
                    {
                        Match itemRgxMatch = itemRgx2.Match(itemLines[i]);
                        item.Count = String.Format("{0:F}", Convert.ToDouble(itemRgxMatch.Groups["qty"].Value));
                        double quantity = Convert.ToDouble(item.Count);
                        item.Price = String.Format("{0:F}", Convert.ToDouble(itemRgxMatch.Groups["price"].Value)/quantity);
                        item.Name = itemRgxMatch.Groups["itemName"].Value.Trim();
                    }
                    else continue;
                    // Lines that match neither pattern are appended to the name and consumed by
                    // advancing i. The next item line ends the run and is handled by the outer
                    // loop.
                    while (i < itemLines.Length - 1)
                    {
                        itemLines[i + 1] = itemLines[i + 1].Trim();
                        if (!itemRgx1.IsMatch(itemLines[i + 1]) && !itemRgx2.IsMatch(itemLines[i + 1]))
                        {
                            item.Name = item.Name + " " + itemLines[i + 1].Trim();
                            i++;
                        }
                        else break;

                    }
                    ParserHelper.AddToItems(item, ref items);

                }

                result.Items = JsonConvert.SerializeObject(items);
            }
            catch (Exception)
            {
                result.Items = "";
            }

            return result;
        }

        /// <summary>
        /// When the '\r' has a space on each side, the '\r' and both spaces are dropped before a
        /// non-digit, so "ab \r cd" becomes "abcd". Before a digit a single space is kept, so "ab
        /// \r 5" becomes "ab 5". In every other case the '\r' becomes a space, so "a\rbc" becomes
        /// "a bc".
        /// </summary>
        private static String CorrectString(Match match)
        {
            Regex isNumberRegex = new Regex("[0-9]");

            String l1 = match.Groups["l1"].Value;
            String l2 = match.Groups["l2"].Value;
            String l3 = match.Groups["l3"].Value;

            if (l1 == " " && l2 == " ")
            {
                if (isNumberRegex.IsMatch(l3))
                {
                    return " " + l3;
                }
                return l3;
            }

            return l1 + " " + l2 + l3;
        }
    }
}
