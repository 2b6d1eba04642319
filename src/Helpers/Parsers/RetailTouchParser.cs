/*
 * Reads a receipt into a RawReceiptInfo, taking the total from the shared default parser and the
 * date-time and GST from local patterns. The date is rebuilt from a day, a three-letter month, a
 * year and a 12-hour time, then parsed with an exact format. Items come from the block between the
 * first two dash lines. Each line starting with '#' or '*' opens an item priced at one unit. Lines
 * after it that open no item either set its count and unit price when they match a "qty @ $price"
 * pattern or are appended to its name. Items are merged through ParserHelper.AddToItems and stored
 * as JSON; any exception while reading them leaves Items empty.
 */
using Retailer.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class RetailTouchParser
    {
        public static RawReceiptInfo parseRetailTouch(String receiptData)
        {
            RawReceiptInfo result = new RawReceiptInfo();

            // Line endings are normalized before any matching, so the total, date, GST and item
            // steps all see only '\n'.
            receiptData = receiptData.Replace("\r\n", "\n");
            result.TotalAmount = TotalParser.getTotal(receiptData);

            try
            {
                DateTime purchaseDateTime = DateTime.MinValue;
                List<Item> items = new List<Item>();
                // Expects "Sale", then day-month-year with a three-letter month, then "@", then
                // hour:minute and a lower-case "am" or "pm".
                Regex pdtNumber = new Regex(@"Sale\s+(?<day>(0?[1-9]|[12][0-9]|3[01]))-(?<month>([a-zA-Z]{3}))-(?<year>[0-9]{4})\s+@\s+(?<hour>(0?[0-9]|1[0-9]|2[0-3])):(?<minute>(0?[0-9]|[1-5][0-9])) (?<tt>(p|a)m)");
                if (pdtNumber.IsMatch(receiptData))
                {
                    Match pdtMatch = pdtNumber.Match(receiptData);
                    // The parts pass through PurchaseDateTimeParser helpers and are joined for the
                    // format "dd/MM/yyyy hh:mm:ss tt", with seconds fixed at 00 and am/pm
                    // upper-cased.
                    String dayStr = PurchaseDateTimeParser.ToDoubleNumberString(pdtMatch.Groups["day"].Value);
                    String monthStr = PurchaseDateTimeParser.ToDoubleNumberString(PurchaseDateTimeParser.ToNumberMonth(pdtMatch.Groups["month"].Value));
                    String yearStr = pdtMatch.Groups["year"].Value;
                    String hourStr = PurchaseDateTimeParser.ToDoubleNumberString(pdtMatch.Groups["hour"].Value);
                    String minuteStr = PurchaseDateTimeParser.ToDoubleNumberString(pdtMatch.Groups["minute"].Value);
                    String ttStr = pdtMatch.Groups["tt"].Value.ToUpper();
                    // If the exact parse fails, for example on an hour above 12, TryParseExact
                    // leaves purchaseDateTime at DateTime.MinValue, and that value is stored.
                    DateTime.TryParseExact($"{dayStr}/{monthStr}/{yearStr} {hourStr}:{minuteStr}:00 {ttStr}", "dd/MM/yyyy hh:mm:ss tt", System.Globalization.CultureInfo.InvariantCulture, DateTimeStyles.None, out purchaseDateTime);
                    result.PurchaseDateTime = purchaseDateTime;
                }

                // The GST amount must directly follow "TOTAL INCLUDES GST OF $", and it may carry
                // a sign, a decimal part and an exponent.
                Regex gstRgx = new Regex(@"TOTAL INCLUDES GST OF \$(?<gstNumber>([+-]?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)");
                List<Regex> gstRgxs = new List<Regex>() { gstRgx };
                result.GST = GSTParser.getGSTByRgx(receiptData, gstRgxs);

                receiptData = receiptData.Substring(receiptData.IndexOf("------------"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                // The block ends at the newline before the next dash line. Remove throws when none
                // follows, which empties Items.
                receiptData = receiptData.Remove(receiptData.IndexOf("\n------------")).Trim();

                string[] itemLines = receiptData.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

                // "# Apples $3.00" gives name "Apples" and price 3.00, with Count set to "1.00"
                // below.
                Regex itemRgx = new Regex(@"^(#|\*)\s*(?<itemName>[0-9a-zA-Z :.#%-/]+)\s+\$(?<price>[0-9,]*\.[0-9,]+)");
                // A detail line such as "2.5 kg @ $4.00" gives qty 2.5, an optional unit that goes
                // unused, and unit price 4.00.
                Regex itemInfoRgx = new Regex(@"(?<qty>([+-]?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)(?<unit>\s+[0-9a-zA-Z :.#%-/]+)?\s+@\s+\$(?<price>[0-9,]*\.[0-9,]+)");


                for (int count = 0; count < itemLines.Length; count++)
                {
                    Item addingItem = new Item();
                    
                    if (itemRgx.IsMatch(itemLines[count]))
                    {
                        Match itemMatch = itemRgx.Match(itemLines[count]);
                        addingItem.Count = "1.00";
                        addingItem.Price = String.Format("{0:F}", Convert.ToDouble(itemMatch.Groups["price"].Value));
                        addingItem.Name = itemMatch.Groups["itemName"].Value.Trim();
                    }

                    Boolean isNext = false;
                    // Pulls following lines into the current item until the next '#' or '*' line
                    // or the end. Advancing count makes the outer loop resume at the next item
                    // line.
                    while (count < itemLines.Length - 1)
                    {
                        if (!itemRgx.IsMatch(itemLines[count + 1]))
                        {
                            if (!itemInfoRgx.IsMatch(itemLines[count + 1]) && !isNext)
                            {
                                // A line that is neither an item nor a detail line is treated as a
                                // wrapped name, so "Apples" followed by "Granny Smith" gives
                                // "Apples Granny Smith".
                                addingItem.Name += " " + itemLines[count + 1].Trim();
                            }
                            else
                            {
                                Match itemInfoMatch = itemInfoRgx.Match(itemLines[count + 1]);
                                // A detail line replaces the one-unit defaults: "2.5 kg @ $4.00"
                                // makes Count "2.50" and Price "4.00".
                                addingItem.Count = String.Format("{0:F}", Convert.ToDouble(itemInfoMatch.Groups["qty"].Value));
                                addingItem.Price = String.Format("{0:F}", Convert.ToDouble(itemInfoMatch.Groups["price"].Value));
                            }
                            count++;
                        }
                        else
                        {
                            isNext = true;
                            break;
                        }
                    }
                    ParserHelper.AddToItems(addingItem, ref items);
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
