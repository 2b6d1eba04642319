using Retailer.Models;

namespace Retailer.Helpers
{
    public class ReceiptParser
    {
        /// <summary>
        /// Reads a printed receipt for the POS type in the settings. A print that is not a receipt
        /// comes back with a total of -1. The id holds "placeholder" until the shopper ID is known.
        /// </summary>
        public static Receipt Parse(string receiptData, string username, ref bool hasNoUsername)
        {
            Receipt receipt = new Receipt();
            hasNoUsername = string.IsNullOrEmpty(username);
            if (!ReceiptFilter.IsValidReceipt(receiptData))
            {
                receipt.totalAmount = -1;
                return receipt;
            }

            POSType type = Settings.CurrentSettings.LearningMode ? POSType.LearningMode : Settings.CurrentSettings.POSType;
            RawReceiptInfo info = RawReceiptInfoParser.parse(receiptData, type);
            receipt.id = username + "_placeholder";
            receipt.totalAmount = info.TotalAmount;
            receipt.gst = info.GST;
            receipt.items = info.Items;
            receipt.purchaseDateTime = info.PurchaseDateTime;
            return receipt;
        }
    }
}
