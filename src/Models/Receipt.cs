using System;

namespace Retailer.Models
{
    /// <summary>
    /// The receipt as it is sent to the retailer service.
    /// </summary>
    public class Receipt
    {
        public string id { get; set; }
        public string shopperId { get; set; }
        public double totalAmount { get; set; }
        public double gst { get; set; }
        public string items { get; set; }
        public DateTime purchaseDateTime { get; set; }
    }
}
