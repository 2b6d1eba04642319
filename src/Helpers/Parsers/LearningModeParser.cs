/*
 * Returns a RawReceiptInfo with zero total and GST, the current time as purchase time, and an
 * empty JSON item list, whatever text is passed in.
 */
using Newtonsoft.Json;
using Retailer.Models;
using System;
using System.Collections.Generic;

namespace Retailer.Helpers.Parsers
{
    // Learning Mode
    class LearningModeParser
    {
        public static RawReceiptInfo parseLearningMode(string receiptData)
        {
            RawReceiptInfo rawReceiptInfo = new RawReceiptInfo();
            try
            {
                rawReceiptInfo.TotalAmount = 0;
                // DateTime.Now is local machine time, not a time taken from the receipt.
                rawReceiptInfo.PurchaseDateTime = DateTime.Now;
                rawReceiptInfo.GST = 0;

                List<Item> items = new List<Item>();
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
