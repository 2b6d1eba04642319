/*
 * Reads a receipt into a RawReceiptInfo. Total and GST use local patterns passed to the shared
 * helpers, and the purchase time is parsed directly. Items come from the block between the second
 * and third dash lines. The text between the first dash line and "QTY" is kept as a header and
 * removed wherever it appears in that block. Each remaining line splits on spaces into quantity,
 * name words and line total, is merged through ParserHelper.AddToItems and stored as JSON. Any
 * exception while reading items leaves Items empty.
 */
using Retailer.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class ImPOSParser
    {
        
        public static RawReceiptInfo parseImPOS(String receiptData)
        {
            
            RawReceiptInfo result = new RawReceiptInfo();
            
            //TotalRgx
            Regex totalRgx = new Regex(@"TOTAL.*?(?<totalNumber>[0-9]*\.[0-9]+) *\n");
            List<Regex> totalRgxs = new List<Regex>() { totalRgx };
            result.TotalAmount = TotalParser.getTotalByRgx(receiptData, totalRgxs);

            //DateTimeRgx
            Regex pdtNumber = new Regex(@"Time:.*?(?<pdtNumber>([0-9]+(/[0-9]+)+) ([0-9]+(:[0-9]+)+) (AM|PM))");
            // Only the first match is used, and the date must sit on a line containing "Time:"
            // followed by a 12-hour time with AM or PM.
            if (pdtNumber.IsMatch(receiptData))
            {
                MatchCollection pdtMatches = pdtNumber.Matches(receiptData);
                // The date is printed month first or year first, as the invariant culture reads it.
                result.PurchaseDateTime = DateTime.Parse(pdtMatches[0].Groups["pdtNumber"].Value, CultureInfo.InvariantCulture);
            }
            else
            {
                // Without a time line the date falls back to DateTime.MinValue; no shared date
                // helper is consulted.
                result.PurchaseDateTime = DateTime.MinValue;
            }

            //GST
            Regex gstRgx = new Regex(@"\(inc\. GST\)\:\$ *\( *(?<gstNumber>[0-9]+\.[0-9]+)\)");
            List<Regex> gstRgxs = new List<Regex>() { gstRgx };
            result.GST = GSTParser.getGSTByRgx(receiptData, gstRgxs);

            try
            {
                List<Item> items = new List<Item>();

                receiptData = receiptData.Replace("\r\n", "\n");
                receiptData = receiptData.Substring(receiptData.IndexOf("--------------"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                // Remove throws when "QTY" is absent, which sends control to the catch.
                string headerRegion = receiptData.Remove(receiptData.IndexOf("QTY"));

                

                receiptData = receiptData.Substring(receiptData.IndexOf("--------------"));
                receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);
                receiptData = receiptData.Remove(receiptData.IndexOf("--------------"));
                

                // Cuts from the last newline onward, so a trailing newline is removed along with
                // any text after it.
                receiptData = receiptData.Remove(receiptData.LastIndexOf("\n"));
                receiptData = receiptData.Replace(headerRegion, "");

                string[] contents = receiptData.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);



                for (int count = 0; count < contents.Length; count++)
                {
                    // Lines containing "--" inside the block are separators and add no item.
                    if(contents[count].Contains("--")) { continue; }
                    // Two fixed two-byte sequences are stripped so they do not stick to the
                    // quantity or price tokens.
                    contents[count] = contents[count].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    contents[count] = contents[count].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");

                    string[] specificContents = contents[count].Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);

                    // The line "2 Milk 1L 5.00" splits into ["2", "Milk", "1L", "5.00"]. This
                    // gives Count "2" and Price 5.00 / 2 = "2.5", and the words between the first
                    // and last tokens become the name.
                    Item item = new Item { Name = "", Count = specificContents[0], Price = ((Convert.ToDouble(specificContents[specificContents.Length - 1])) / (Convert.ToDouble(specificContents[0]))).ToString() };

                    for (int countSpecificContents = 1; countSpecificContents < specificContents.Length - 1; countSpecificContents++)
                    {
                        item.Name = item.Name + specificContents[countSpecificContents] + " ";
                    }
                    // Removes the trailing space the loop adds. With fewer than three tokens Name
                    // is still empty, so Remove(-1) throws and Items ends empty.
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
