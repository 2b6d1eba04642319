/*
 * Turns a WPOS receipt into a RawReceiptInfo. The amount and purchase time come from the shared
 * parsers, and GST comes from a "Taxable Items" regex. Items come from the first block between
 * dashed rules that looks like a count line followed by a price within two lines. Items are read
 * as line pairs: a count line, then a name-and-price line, with the price sometimes taken from a
 * third line.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class WPOSParser
    {
        public static RawReceiptInfo parseWPOS(string receiptData)
        {
            RawReceiptInfo receiptInfo = new RawReceiptInfo();

            // get total amount
            receiptInfo.TotalAmount = TotalParser.getTotal(receiptData);

            // get purchase datetime
            receiptInfo.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTimeByRgx(receiptData);

            try
            {
                // get items
                List<Item> itemList = new List<Item>();
                receiptData = receiptData.Replace("\r\n", "\n");
                Regex rgx = new Regex("[^0-9a-zA-Z :.#%-/]");
                Regex rgx2 = new Regex("[^0-9.]");

                // get gst
                Regex rulGst = new Regex(@"\n\* Taxable Items\n\* ([+-]?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?%\s+(?<gstNumber>([+-]?(?=\.\d|\d)(?:\d+)?(?:\.?\d*))(?:[eE]([+-]?\d+))?)\n");
                var regicesGst = new List<Regex> {
                    rulGst,
                };
                receiptInfo.GST = GSTParser.getGSTByRgx(receiptData, regicesGst);

                bool succeed = false;

                // If no block passes the test, IndexOf returns -1, Substring throws, and Items
                // ends as "".
                while (succeed == false)
                {
                    // remove header
                    receiptData = receiptData.Substring(receiptData.IndexOf("--------------"));
                    receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);

                    string[] items = receiptData.Substring(0, receiptData.IndexOf("--------------"))
                        .Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                    // A block qualifies when its first line contains an 'x', as in "2 x", and its
                    // second or third line contains a '.'.
                    if (items.Length > 1 && items[0].ToLower().Contains("x") && items[1].Contains("."))
                    {
                        succeed = true;
                    }
                    else if (items.Length > 2 && items[0].ToLower().Contains("x") && items[2].Contains("."))
                    {
                        succeed = true;
                    }

                    if (succeed == true)
                    {
                        // ignore all characters except [0-9a-zA-Z :.#%-/]
                        for (int i = 0; i < items.Length; i++)
                        {
                            items[i] = items[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                            items[i] = items[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                            items[i] = rgx.Replace(items[i], "");
                        }

                        // get items
                        for (int i = 0; i < items.Length - 1; i = i + 2)
                        {
                            Item item = new Item();

                            //get count
                            string tempCount = items[i].Remove(items[i].IndexOf(" "));
                            item.Count = string.Format("{0:F}", Convert.ToDouble(tempCount));

                            //get name
                            string[] nameElements = items[i + 1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                            double tempPrice;
                            int tail = nameElements.Length - 1;
                            string priceString = nameElements[tail];
                            // A trailing "*" token is skipped, so the price is the token before it
                            // and the name stops before both.
                            if (priceString == "*")
                            {
                                priceString = nameElements[tail - 1];
                                tail--;
                            }
                            if (priceString.Contains(".") && double.TryParse(priceString, out tempPrice))
                            {
                                double qty = Convert.ToDouble(item.Count);
                                // The parsed value is a line total: "Latte 9.00" with Count "2.00"
                                // gives Price "4.50".
                                item.Price = string.Format("{0:F}", tempPrice / qty);
                            }
                            else
                            {
                                // When the name line has no price, the next line is reduced to
                                // numbers. Its second-to-last number is the price and its first is
                                // the count. tail++ keeps the whole name line as the name, and i++
                                // skips the extra line.
                                items[i + 2] = rgx2.Replace(items[i + 2], " ");
                                string[] nameElements2 = items[i + 2].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                priceString = nameElements2[nameElements2.Length - 2];

                                if (priceString.Contains(".") && double.TryParse(priceString, out tempPrice))
                                {
                                    item.Price = tempPrice.ToString();
                                    item.Count = nameElements2[0];
                                    tail++;
                                    i++;
                                }
                            }

                            item.Name = "";

                            // skip the last element which is "price"
                            for (int j = 0; j < tail; j++)
                            {
                                item.Name = item.Name + nameElements[j] + " ";
                            }

                            // Tokens before tail form the name, and the trailing space added by
                            // the loop is trimmed.
                            item.Name = item.Name.TrimEnd(' ');

                            ParserHelper.AddToItems(item, ref itemList);
                        }
                    }
                }

                receiptInfo.Items = JsonConvert.SerializeObject(itemList);
            }
            catch (System.Exception e)
            {
                receiptInfo.Items = "";
            }

            return receiptInfo;
        }
    }
}
