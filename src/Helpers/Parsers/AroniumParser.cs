/*
 * Builds a RawReceiptInfo from receipt text. Total and purchase time come from the shared default
 * parsers, and GST comes from a local tax-line pattern. Items are read from the first block
 * between two dash lines whose second line contains both "x" and ".". That block is read as pairs
 * of lines: a name, then a quantity and line total. Items are stored as JSON, and any exception
 * while reading them leaves Items as an empty string while the other fields keep their values.
 */
using Retailer.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class AroniumParser
    {
        public static RawReceiptInfo parseAronium(String receiptData)
        {
            RawReceiptInfo result = new RawReceiptInfo();

            result.TotalAmount = TotalParser.getTotal(receiptData);
            result.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTime(receiptData);
            
            // Matches a line such as "Tax 10%: $1.00"; \w+ accepts any word after "Tax".
            Regex gstRgx = new Regex(@"\nTax \w+%?: +\$(?<gstNumber>[0-9]+\.[0-9]+)");
            List<Regex> gstRgxs = new List<Regex>() { gstRgx };
            result.GST = GSTParser.getGSTByRgx(receiptData, gstRgxs);

            try
            {
                List<Item> itemsWithDuplicates = new List<Item>();

                // Normalizes line endings so splitting on '\n' and searching for "\n" work on CRLF
                // text.
                receiptData = receiptData.Replace("\r\n", "\n");

                Boolean itemsFound = false;
                // Each pass moves past the next dash line and tests the block up to the following
                // one, so header blocks are skipped. If no block passes, IndexOf returns -1,
                // Substring throws, and the catch leaves Items empty.
                while (!itemsFound)
                {
                    receiptData = receiptData.Substring(receiptData.IndexOf("--------------"));
                    receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                    string[] contents = receiptData.Substring(0, receiptData.IndexOf("--------------")).Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);

                    if (contents.Length > 1 && contents[1].Contains("x") && contents[1].Contains("."))
                    {
                        itemsFound = true;

                        // The block is read in pairs: contents[count] is the name and
                        // contents[count + 1] is its quantity line. An odd line count indexes past
                        // the end, which throws and empties Items.
                        for (int count = 0; count < contents.Length; count += 2)
                        {
                            Item item = new Item();
                            item.Name = contents[count];

                            // Splitting on 'x' and space turns "2 x $6.00" into ["2", "$6.00"].
                            // The unit price is then 6.00 / 2, stored as "3".
                            string[] specificContents = contents[count + 1].Split(new char[] { 'x', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

                            item.Count = specificContents[0];
                            item.Price = ((Convert.ToDouble(specificContents[specificContents.Length - 1].Replace("$", ""))) / (Convert.ToDouble(item.Count))).ToString();
                            // Items are appended directly, not through ParserHelper.AddToItems, so
                            // repeated names stay as separate entries.
                            itemsWithDuplicates.Add(item);

                        }
                    }
                }

                result.Items = JsonConvert.SerializeObject(itemsWithDuplicates);
            }
            catch (Exception)
            {
                result.Items = "";
            }

            return result;
        }
    }

}
