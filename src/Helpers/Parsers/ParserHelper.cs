using Retailer.Models;
using System.Collections.Generic;
using System.Globalization;

namespace Retailer.Helpers.Parsers
{
    class ParserHelper
    {
        /// <summary>
        /// Adds the item, or adds its count to an item already listed with the same name and price.
        /// </summary>
        public static void AddToItems(Item item, ref List<Item> items)
        {
            Item same = items.Find(i => i.Name == item.Name && i.Price == item.Price);
            if (same == null)
            {
                items.Add(item);
                return;
            }
            same.Count = (ToNumber(same.Count) + ToNumber(item.Count)).ToString(CultureInfo.CurrentCulture);
        }

        // An empty count, as in an item whose first line did not match, counts as none.
        private static double ToNumber(string count)
        {
            double number;
            return double.TryParse(count, out number) ? number : 0;
        }
    }
}
