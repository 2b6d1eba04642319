using System;

namespace Retailer.Models
{
    /// <summary>
    /// What a parser reads from a receipt. A total of -1 or a date of DateTime.MinValue means
    /// that it was not found; Items holds the items as a JSON array.
    /// </summary>
    public class RawReceiptInfo
    {
        public double TotalAmount { get; set; } = -1;
        public DateTime PurchaseDateTime { get; set; } = DateTime.MinValue;
        public double GST { get; set; }
        public string Items { get; set; }
    }
}
