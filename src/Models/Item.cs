/*
 * A receipt line; count and price stay as the text read.
 */
namespace Retailer.Models
{
    public class Item
    {
        public string Name { get; set; }
        public string Count { get; set; }
        public string Price { get; set; }
    }
}
