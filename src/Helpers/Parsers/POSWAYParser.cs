/*
 * Parses a receipt into a RawReceiptInfo. Total, GST and a day-first date-time are each found by a
 * local pattern passed to the shared helpers before the items are read. Items come from the block
 * between the first two dash lines, where an item is either one line ending in a dollar amount or
 * a name line followed by a "QTY n @ $price" line. Discount lines are skipped, and a negative
 * single-line amount becomes a count of -1 with a positive price. Each item goes through
 * ParserHelper.AddToItems, progress is written to the console, and the list is stored as JSON; any
 * exception while reading items leaves Items empty.
 */
using Retailer.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class POSWAYParser
    {
        public static RawReceiptInfo parsePOSWAY(String receiptData)
        {
            RawReceiptInfo result = new RawReceiptInfo();

            // pre find total amount
            Regex totalRgx = new Regex(@"\u001b!\u0010TOTAL\s*\(INC.\s*GST\)\s*(?<totalNumber>-?\$[0-9,]*\.[0-9]+)");
            List<Regex> totalRgxs = new List<Regex>() { totalRgx };
            result.TotalAmount = TotalParser.getTotalByRgx(receiptData, totalRgxs);



            // pre find GST
            Regex gstRgx = new Regex(@"TOTAL\s*INCLUDES\s*GST\s*\$(?<gstNumber>[0-9,]*\.[0-9]+)");
            List<Regex> gstRgxs = new List<Regex>() { gstRgx };
            result.GST = GSTParser.getGSTByRgx(receiptData, gstRgxs);



            // pre find date time
            // DD-MM-YYYY
            Regex pdtNumber = new Regex(@"Date\s*Issued\s*:\s*(?<day>(0?[1-9]|[12][0-9]|3[01]))-(?<month>(0?[1-9]|[1][0-2]))-(?<year>[0-9]{4})\s*(?<hour>[0-9]{1,2}):(?<minute>[0-9]{2}):(?<second>[0-9]{2})");
            List<Regex> pdtRgxs = new List<Regex>() { pdtNumber };
            result.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTimeByRgx(receiptData, pdtRgxs);



            try
            {
                List<Item> items = new List<Item>();
                receiptData = receiptData.Replace("\r\n", "\n");
                // Keeps digits, '.' and '-', so "-$1,234.50" becomes "-1234.50" and the sign
                // survives for the check below.
                Regex nonNumbersRegex = new Regex("[^-0-9.]");

                receiptData = receiptData.Substring(receiptData.IndexOf("--------------"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                // Substring throws when no second dash line exists, which leaves Items empty.
                string itemsPartReceiptData = receiptData.Substring(0, receiptData.IndexOf("--------------"));

                string[] itemLines = itemsPartReceiptData.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

                Console.WriteLine("data: " + itemsPartReceiptData);

                // The lazy name and the anchored two-decimal amount split "Milk 2L $3.50" into
                // name "Milk 2L" and price "$3.50". Because this pattern is tried first, any line
                // ending in such an amount is read as a complete item.
                Regex itemRegex = new Regex(@"^(?<itemName>[0-9a-zA-Z :.#%-/]+?)\s*(?<price>-?\$[0-9,]+\.[0-9]{2})$");
                Regex itemRegexSecLine = new Regex(@"^\s*QTY\s*(?<qty>-?[0-9]+)\s*@\s*\$(?<price>[0-9,]+\.[0-9]{2})\s*(?<totalPrice>-?\$[0-9,]+\.[0-9]{2})$");

                


                for (int count = 0; count < itemLines.Length; count++)
                {
                    // Any line containing "DISCOUNT" is skipped before matching, so discount lines
                    // never become items.
                    if (itemLines[count].Contains("DISCOUNT")) { continue; }
                    Item addingItem = new Item();

                    if (itemRegex.IsMatch(itemLines[count]))
                    {
                        Match itemRgxMatch = itemRegex.Match(itemLines[count]);

                        double itemPrice = Convert.ToDouble(nonNumbersRegex.Replace(itemRgxMatch.Groups["price"].Value, ""));
                        // A negative amount such as "-$3.50" is stored as Price "3.50" with Count
                        // "-1.00", so count times price still gives the signed line total.
                        if(itemPrice < 0)
                        {
                            addingItem.Price = String.Format("{0:F}", -itemPrice);
                            addingItem.Count = "-1.00";
                        }
                        else
                        {
                            addingItem.Price = String.Format("{0:F}", itemPrice);
                            addingItem.Count = "1.00";
                        }
                        
                        addingItem.Name = itemRgxMatch.Groups["itemName"].Value.Trim();
                        Console.WriteLine(String.Format("Parsing itemLines[{0}]: {1} \n itemRgx matched: Name({2}) Count({3}) Price({4})", count, itemLines[count], addingItem.Name, addingItem.Count, addingItem.Price));

                    }
                    else if (count + 1 < itemLines.Length && itemRegexSecLine.IsMatch(itemLines[count + 1]))
                    {
                        Match itemRgxSecLineMatch = itemRegexSecLine.Match(itemLines[count + 1]);
                        // "QTY 3 @ $2.00 $6.00" gives Count "3.00" and Price "2.00". The line
                        // total is matched but not used.
                        addingItem.Count = String.Format("{0:F}", Convert.ToDouble(itemRgxSecLineMatch.Groups["qty"].Value));
                        addingItem.Price = String.Format("{0:F}", Convert.ToDouble(itemRgxSecLineMatch.Groups["price"].Value));
                        addingItem.Name = itemLines[count].Trim();

                        Console.WriteLine(String.Format("Parsing itemLines[{0}]: {1} \n itemLines[{2}]: {3}\n itemRgx matched: Name({4}) Count({5}) Price({6})", count, itemLines[count], count + 1, itemLines[count + 1], addingItem.Name, addingItem.Count, addingItem.Price));

                        // Steps over the quantity line so the next pass does not read it as a
                        // name.
                        count++;
                    }
                    // A line that matches neither pattern, such as a note, adds no item.
                    else { continue; }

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
