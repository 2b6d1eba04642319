/*
 * Reads a receipt whose lines carry quoted attributes. Each line containing "item_detail" becomes
 * an Item built from itemDesc, itemQty and itemUnitPrc. A line containing "txHeader_detail"
 * supplies the total, the end date and time, and the tax amount stored as GST. Values are cut out
 * by text position, and the items are returned as a JSON array string, or as "" if any line
 * throws.
 */
using System;
using System.Collections.Generic;

using Retailer.Models;

using Newtonsoft.Json;

namespace Retailer.Helpers.Parsers
{
    class FutureNetParser
    {
        public static RawReceiptInfo parseFutureNet(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();


            List<Item> items = new List<Item>();
            try
            {
                string[] receiptLines = receiptData.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < receiptLines.Length; i++)
                {
                    if (receiptLines[i].Contains("item_detail"))
                    {
                        Item item = new Item();
                        // Each offset is the attribute name's length plus one for the opening
                        // quote, and the value runs to the next quote: with itemDesc="Milk 2L" the
                        // offset of 10 skips 'itemDesc="' and yields "Milk 2L".
                        string tempStr = receiptLines[i].Substring(receiptLines[i].IndexOf("itemDesc=") + 10);
                        item.Name = tempStr.Remove(tempStr.IndexOf("\""));

                        tempStr = receiptLines[i].Substring(receiptLines[i].IndexOf("itemQty=") + 9);
                        item.Count = tempStr.Remove(tempStr.IndexOf("\""));

                        tempStr = receiptLines[i].Substring(receiptLines[i].IndexOf("itemUnitPrc=") + 13);
                        // Price is the printed unit price as it stands, with no division by the
                        // quantity.
                        item.Price = tempStr.Remove(tempStr.IndexOf("\""));

                        items.Add(item);
                    }
                    else if (receiptLines[i].Contains("txHeader_detail"))
                    {
                        string tempStr = receiptLines[i].Substring(receiptLines[i].IndexOf("txTotal=") + 9);
                        // If several header lines appear, each overwrites these fields, so the
                        // last one wins.
                        rawReceiptInfo.TotalAmount = Double.Parse(tempStr.Remove(tempStr.IndexOf("\"")));

                        tempStr = receiptLines[i].Substring(receiptLines[i].IndexOf("txEndDate=") + 11);
                        string endDateString = tempStr.Remove(tempStr.IndexOf("\""));

                        tempStr = receiptLines[i].Substring(receiptLines[i].IndexOf("txEndTime=") + 11);
                        string endTimeString = tempStr.Remove(tempStr.IndexOf("\""));

                        // Date and time are joined with a space and read by DateTime.Parse in the
                        // current culture.
                        rawReceiptInfo.PurchaseDateTime = DateTime.Parse(endDateString + " " + endTimeString);

                        tempStr = receiptLines[i].Substring(receiptLines[i].IndexOf("txTaxAmts=") + 11);
                        rawReceiptInfo.GST = Convert.ToDouble(tempStr.Remove(tempStr.IndexOf("\"")));
                    }
                }

                rawReceiptInfo.Items = JsonConvert.SerializeObject(items);

            }
            catch (Exception)
            {
                // A throw on any line discards all items, but header fields already set are kept.
                rawReceiptInfo.Items = "";
            }


            return rawReceiptInfo;
        }
    }
}
