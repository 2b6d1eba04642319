using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

using Retailer.Models;

using Newtonsoft.Json;

namespace Retailer.Helpers.Parsers
{
    /// <summary>
    /// Parses receipt text printed by a NeoPOS terminal; GST and total come from the shared
    /// parsers.
    /// </summary>
    class NeoPOSParser
    {
        public static RawReceiptInfo parseNeoPOS(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();
            rawReceiptInfo.GST = GSTParser.getGST(receiptData);
            rawReceiptInfo.TotalAmount = TotalParser.getTotal(receiptData);
            List<Item> items = new List<Item>();

            receiptData = receiptData.Replace("\r\n", "\n");
            Regex patternBadCharacters = new Regex("[^0-9a-zA-Z :.#%-/]");
            string receiptYear = DateTime.Now.Year.ToString().Substring(2);
            // The date and time must sit on the line after "TAX INVOICE" with nothing else on it,
            // for example "\nTAX INVOICE 12/03/2024 14:05:33\n", with the day first.
            Regex patternPDT = new Regex(@"\nTAX\s+INVOICE\s+(?<pdt>([0-9]+(/[0-9]+)+)\s+[0-9]{2}:[0-9]{2}:[0-9]{2}(\.[0-9]{1,3})?)\n");
            if (patternPDT.IsMatch(receiptData))
            {
                Match matchPDT = patternPDT.Match(receiptData);
                DateTime.TryParseExact(matchPDT.Groups["pdt"].Value, new[] { "d/M/yyyy HH:mm:ss.FFF", "d/M/yy HH:mm:ss.FFF" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime pdt);
                rawReceiptInfo.PurchaseDateTime = pdt;
            }


            string[] receiptLines = receiptData.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Starts at index 1, so the first non-empty line is never read as an item.
                for (int i = 1; i < receiptLines.Length; i++)
                {
                    string[] receiptLineWords = receiptLines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Any line whose first word is an integer and last word a number is treated as
                    // an item: the quantity, then the name, then the line total.
                    if (receiptLineWords.Length != 0 && RawReceiptInfoParser.isInteger(receiptLineWords[0]) && double.TryParse(receiptLineWords[receiptLineWords.Length - 1], out _))
                    {
                        Item item = new Item();
                        item.Name = "";
                        for (int j = 1; j < receiptLineWords.Length - 1; j++)
                        {
                            // Name words are joined with single spaces.
                            item.Name += (j > 1 ? " " : "") + receiptLineWords[j];
                        }
                        item.Count = receiptLineWords[0];
                        // Unit price is the line total divided by the quantity, with no rounding;
                        // a quantity of 0 gives an infinite or NaN price.
                        item.Price = (Convert.ToDouble(receiptLineWords[receiptLineWords.Length - 1]) / Convert.ToDouble(item.Count)).ToString();
                        items.Add(item);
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
