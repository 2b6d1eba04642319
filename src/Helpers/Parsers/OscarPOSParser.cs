/*
 * Turns an Oscar POS receipt into a RawReceiptInfo. The amount, purchase time and GST come from
 * the shared parsers. Items come from the first block between two dashed rules whose first line
 * contains a '.'. Each item line gives an optional "Nx" count, a name and a line total, and the
 * unit price is that total divided by the count. A following line without a price is added to the
 * name.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Retailer.Helpers.Parsers
{
    class OscarPOSParser
    {
        public static RawReceiptInfo parseOscarPOS(string receiptData)
        {
            RawReceiptInfo receiptInfo = new RawReceiptInfo();

            // get total amount
            receiptInfo.TotalAmount = TotalParser.getTotal(receiptData);

            // get purchase datetime
            receiptInfo.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTime(receiptData);

            // get GST
            receiptInfo.GST = GSTParser.getGST(receiptData);

            try
            {
                // get items
                List<Item> itemList = new List<Item>();
                receiptData = receiptData.Replace("\r\n", "\n");
                Regex rgx = new Regex("[^0-9a-zA-Z :.#%-/]");
                Regex rgx2 = new Regex("[^0-9.]");
                bool endOfNext = false;

                // Each pass moves to the next dashed rule and tests the block that follows it. If
                // no block qualifies, IndexOf returns -1, Substring throws, and Items ends as "".
                while (endOfNext == false)
                {
                    // remove header
                    receiptData = receiptData.Substring(receiptData.IndexOf("--------------"));
                    receiptData = receiptData.Substring(receiptData.IndexOf("\n") + 1);

                    string[] items = receiptData.Substring(0, receiptData.IndexOf("--------------"))
                        .Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                    // A '.' in the first line is taken as a price, marking the item block rather
                    // than a header block.
                    if (items[0].Contains("."))
                    {
                        endOfNext = true;
                    }

                    if (endOfNext == true)
                    {
                        // ignore all characters except [0-9a-zA-Z :.#%-/]
                        for (int i = 0; i < items.Length; i++)
                        {
                            // Cleaning touches only the chosen block's lines; the searches above
                            // run on the raw text.
                            items[i] = items[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                            items[i] = items[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                            items[i] = rgx.Replace(items[i], "");
                        }

                        // get items
                        for (int i = 0; i < items.Length; i++)
                        {
                            string[] elements = items[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);

                            Item item = new Item();

                            int validNameElementIndex = 0;
                            int validNameElementIndexTail = elements.Length - 1;

                            // get "xN" info and count
                            if (elements[0].EndsWith("x") && elements[0].Length > 1)
                            {
                                string temp = elements[0].Remove(elements[0].Length - 1);

                                // "xn"
                                if (RawReceiptInfoParser.isInteger(temp))
                                {
                                    item.Count = string.Format("{0:F}", Convert.ToDouble(temp));
                                    validNameElementIndex++;
                                }
                            }
                            if (item.Count == null)
                            {
                                // "n", or a first word ending in x that is not a count
                                item.Count = string.Format("{0:F}", Convert.ToDouble(1));
                            }
                            // The last token is the line total, so "2x Flat White 9.00" gives
                            // Count "2.00", Price "4.50" and Name "Flat White".
                            item.Price = string.Format("{0:F}", Convert.ToDouble(elements[elements.Length - 1]) / Convert.ToDouble(item.Count));

                            string addition = "";

                            // name is separated into two lines
                            if (i + 1 < items.Length)
                            {
                                string[] nextElements = items[i + 1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                // A next line whose last token has no '.' is taken as the rest of
                                // this item's name. It is added to the name, and i++ keeps it from
                                // being parsed as an item.
                                if (!nextElements[nextElements.Length - 1].Contains("."))
                                {
                                    for (int j = 0; j < nextElements.Length; j++)
                                    {
                                        addition = addition + nextElements[j] + " ";
                                    }
                                    addition = addition.Remove(addition.Length - 1);
                                    i++;
                                }
                            }

                            item.Name = "";

                            // The end bound leaves out the last token, which is the price.
                            for (int j = validNameElementIndex; j < validNameElementIndexTail; j++)
                            {
                                item.Name = item.Name + elements[j] + " ";
                            }

                            // Without an addition the trailing space is trimmed. Otherwise it
                            // becomes the separator before the added text.
                            if (addition == "")
                            {
                                item.Name = item.Name.Remove(item.Name.Length - 1);
                            }
                            else
                            {
                                item.Name += addition;
                            }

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
