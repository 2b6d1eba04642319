/*
 * Turns an MPOS receipt into a RawReceiptInfo. The amount and purchase time come from the shared
 * parsers, and GST is set to 0. Items are found by locating a column header holding at least two
 * of Qty, Description, Price and Extend. Each following line is read as an item until a total,
 * paid, discount or rule line appears. How a row maps to fields depends on the header: without a
 * Description column each item takes two lines, and otherwise the columns on either side of
 * Description are matched to the row's tokens from the left and from the right.
 */
using Retailer.Models;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Retailer.Helpers.Parsers
{
    class MPOSParser
    {
        public static RawReceiptInfo parseMPOS(string receiptData)
        {
            RawReceiptInfo receiptInfo = new RawReceiptInfo();

            // get total amount
            receiptInfo.TotalAmount = TotalParser.getTotal(receiptData);

            // get purchase datetime
            receiptInfo.PurchaseDateTime = PurchaseDateTimeParser.getPurchaseDateTime(receiptData);

            // GST = 0
            receiptInfo.GST = 0;

            try
            {
                // get items
                List<Item> itemList = new List<Item>();
                // Any exception from here on, including a read past the last line, leaves Items as
                // "" while the values set above are kept.
                receiptData = receiptData.Replace("\r\n", "\n");
                Regex rgx = new Regex("[^0-9a-zA-Z :.#%-/]");
                string[] receiptLines = receiptData.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

                // Get header
                bool startOfItem = false;
                // Once set, endOfItem is never cleared, so later lines are still cleaned but never
                // read as items.
                bool endOfItem = false;
                string header = "";
                bool customerIncluded = false;
                for (int i = 0; i < receiptLines.Length; i++)
                {
                    // ignore all characters except [0-9a-zA-Z :.#%-/]
                    receiptLines[i] = receiptLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    receiptLines[i] = receiptLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    receiptLines[i] = rgx.Replace(receiptLines[i], "");

                    if (startOfItem == false)
                    {
                        int keywordCount = 0; // number of keywords to find
                        if (receiptLines[i].Contains("Qty"))
                            keywordCount++;
                        if (receiptLines[i].Contains("Description"))
                            keywordCount++;
                        if (receiptLines[i].Contains("Price"))
                            keywordCount++;
                        if (receiptLines[i].Contains("Extend"))
                            keywordCount++;

                        //Find headder
                        if (keywordCount > 1)
                        {
                            startOfItem = true;
                            header = receiptLines[i];

                            // Without a Description column, each item is a name line followed by a
                            // values line.
                            if (!receiptLines[i].Contains("Description"))
                                customerIncluded = true;

                            // The separator is skipped by the extra i++ here plus the loop's own
                            // increment.
                            if (receiptLines[i + 1].Contains("----------") || receiptLines[i + 1].Contains("======")) // pass lines of "----------" or "======" after the header
                            {
                                i++;
                            }
                        }
                    }
                    else
                    {
                        // Matched as substrings in lower case, so any line with "total" in it,
                        // including "subtotal", ends the item list.
                        if (receiptLines[i].ToLower().Contains("subtotal") ||
                            receiptLines[i].ToLower().Contains("total") ||
                            receiptLines[i].ToLower().Contains("paid") ||
                            receiptLines[i].ToLower().Contains("discount") ||
                            receiptLines[i].ToLower().Contains("-------") ||
                            receiptLines[i].ToLower().Contains("=======")
                            ) // end of items
                        {
                            endOfItem = true;
                        }

                        if (endOfItem == false)
                        {
                            // The header tokens are the column names, and each is matched by
                            // position to a token in the row.
                            string[] keywords = header.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                            Item item = new Item();
                            item.Count = "";
                            item.Price = "";

                            if (customerIncluded)
                            {
                                item.Name = receiptLines[i].Trim();

                                // The values line is read by header position: with header "Qty
                                // Price Extend" and values "2 3.50 7.00", Count is "2" and Price
                                // is "3.50". The i++ below then skips the values line.
                                string[] values = receiptLines[i + 1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                for (int j = 0; j < keywords.Length; j++)
                                {
                                    if (keywords[j] == "Qty")
                                    {
                                        item.Count = values[j];
                                    }
                                    else if (keywords[j] == "Price")
                                    {
                                        item.Price = values[j];
                                    }
                                }
                                i++;
                            }
                            else
                            {
                                // handle cases that name goes separately
                                string[] nameElements = receiptLines[i].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                // A last token without '.' means the price moved to the next line.
                                // The first token is the count, the rest is the name, and the next
                                // line's second token is the price.
                                if (!nameElements[nameElements.Length - 1].Contains(".")) // name goes to the next line
                                {
                                    item.Count = nameElements[0];
                                    item.Name = "";
                                    for (int j = 1; j < nameElements.Length; j++)
                                    {
                                        item.Name = item.Name + nameElements[j] + " ";
                                    }
                                    item.Name = item.Name.Remove(item.Name.Length - 1);

                                    string[] priceElements = receiptLines[i + 1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                    item.Price = priceElements[1];
                                    i++;
                                }
                                else
                                {
                                    // head counts tokens taken from the left of Description and
                                    // tail counts tokens taken from the right, one token per
                                    // column. Whatever lies between is the name, so the name may
                                    // span any number of tokens.
                                    int head = 0;
                                    int tail = 0;

                                    //Get keywords from HD
                                    while (keywords[head] != "Description")
                                    {
                                        if (keywords[head] == "Qty")
                                        {
                                            item.Count = nameElements[head];
                                            head++;
                                        }
                                        else if (keywords[head] == "Price")
                                        {
                                            item.Price = nameElements[head];
                                            head++;
                                        }
                                        else if (keywords[head] == "Extend")
                                        {
                                            head++;
                                        }
                                        else if (keywords[head] == "Item#")
                                        {
                                            head++;
                                        }
                                        else
                                        {
                                            head++;
                                        }
                                    }

                                    // Columns are walked right to left. With header "Qty
                                    // Description Price Extend", Extend is reached first and fills
                                    // Price from Extend/Count. The Price column, reached next,
                                    // then overwrites it with its own value.
                                    while (keywords[keywords.Length - 1 - tail] != "Description")
                                    {
                                        if (keywords[keywords.Length - 1 - tail] == "Qty")
                                        {
                                            item.Count = nameElements[nameElements.Length - 1 - tail];
                                            tail++;
                                        }
                                        else if (keywords[keywords.Length - 1 - tail] == "Price")
                                        {
                                            item.Price = nameElements[nameElements.Length - 1 - tail];
                                            tail++;
                                        }
                                        else if (keywords[keywords.Length - 1 - tail] == "Extend")
                                        {
                                            if (item.Price.Length == 0)
                                            {
                                                if (item.Count.Length > 0)
                                                {
                                                    // The unit price is derived from the extended
                                                    // amount. With Count "2" and Extend "7.00" it is
                                                    // 7.00/2, formatted with two decimals as "3.50".
                                                    item.Price = string.Format("{0:F}", double.Parse(nameElements[nameElements.Length - 1 - tail]) / double.Parse(item.Count));
                                                }
                                                else
                                                {
                                                    item.Price = string.Format("{0:F}", double.Parse(nameElements[nameElements.Length - 1 - tail]));
                                                }
                                            }
                                            tail++;
                                        }
                                        else if (keywords[keywords.Length - 1 - tail].ToLower().Contains("item"))
                                        {
                                            tail++;
                                        }
                                        else if (keywords[keywords.Length - 1 - tail].ToLower().Contains("gst"))
                                        {
                                            tail++;
                                        }
                                        else
                                        {
                                            tail++;
                                        }
                                    }

                                    item.Name = "";
                                    // With header "Qty Description Extend" and line "2 Blue Widget
                                    // 7.00", head=1 and tail=1, so the name is "Blue Widget".
                                    for (int j = head; j < nameElements.Length - tail; j++)
                                    {
                                        item.Name = item.Name + nameElements[j] + " ";
                                    }
                                    item.Name = item.Name.Remove(item.Name.Length - 1);
                                }
                            }

                            // A row without a quantity column counts as one unit.
                            if (item.Count.Length == 0)
                            {
                                item.Count = "1.00";
                            }

                            itemList.Add(item);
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
