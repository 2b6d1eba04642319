/*
 * Builds a RawReceiptInfo for a receipt whose item lines sit after the third dash line and before
 * "Item Count". Total and date come from the shared default parsers, and GST from a local pattern.
 * Each line with a "$" and no "discount" is cleaned and split on spaces: the last token is the
 * price and the rest form the name, with a fixed count of one. Items are merged through
 * ParserHelper.AddToItems and stored as JSON, and any exception while reading them leaves Items
 * empty.
 */
using Retailer.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class NPOSParser
    {
        public static RawReceiptInfo parseNPOS(String receiptData)
        {
            RawReceiptInfo result = new RawReceiptInfo();

            result.TotalAmount = TotalParser.getTotal(receiptData);
            result.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTime(receiptData);

            //GST
            Regex gstRgx = new Regex(@"\n* Total includes GST +\$(?<gstNumber>[0-9]+\.[0-9]+)");
            List<Regex> gstRgxs = new List<Regex>() { gstRgx };
            result.GST = GSTParser.getGSTByRgx(receiptData, gstRgxs);

            try
            {
                List<Item> items = new List<Item>();

                receiptData = receiptData.Replace("\r\n", "\n");
                Regex specialCharsRegex = new Regex("[^0-9a-zA-Z :.#%-/]");

                // Each pass moves to just after the next dash line, so the block starts after the
                // third one. With fewer than three dash lines, Substring throws and Items ends
                // empty.
                for (int i = 0; i < 3; i++)
                {
                    receiptData = receiptData.Substring(receiptData.IndexOf("--------------"));
                    receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                }

                // Substring throws when "Item Count" does not follow, which also empties Items.
                receiptData = receiptData.Substring(0, receiptData.IndexOf("Item Count"));

                string[] contents = receiptData.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);



                for (int count = 0; count < contents.Length; count++)
                {
                    // Skips lines without "$" and any line mentioning discount in any letter case,
                    // so discount lines never become items.
                    if(contents[count].ToLower().Contains("discount") || !contents[count].Contains("$") ) { continue; }
                    contents[count] = contents[count].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    contents[count] = contents[count].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    // '$' lies outside the kept character set, so "$4.50" becomes "4.50" before
                    // the price is taken.
                    contents[count] = specialCharsRegex.Replace(contents[count], "");

                    string[] specificContents = contents[count].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

                    // For "Bread 4.50", Name becomes "Bread" and Price "4.50" as printed, with no
                    // division. Count is fixed at "1.00".
                    Item item = new Item { Name = "", Count = "1.00", Price = specificContents[specificContents.Length - 1] };

                    for (int countSpecificContents = 0; countSpecificContents < specificContents.Length - 1; countSpecificContents++)
                    {
                        item.Name = item.Name + specificContents[countSpecificContents] + " ";
                    }
                    // Drops the trailing space added by the loop. A single-token line leaves Name
                    // empty, so Remove(-1) throws and Items ends empty.
                    item.Name = item.Name.Remove(item.Name.Length - 1);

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
    }
}
