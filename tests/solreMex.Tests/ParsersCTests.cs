using Retailer.Models;
using System;
using Xunit;

namespace Retailer.Tests
{
    public class ParsersCTests
    {
        [Fact]
        public void HikePOS_ReadsTotalDateGstAndItems()
        {
            string data = "2025/03/12 10:30 AM\r\n" +
                          "Hike Cafe\r\n" +
                          "ItemSales\r\n" +
                          "2 x Flat White $9.00\r\n" +
                          "1 x Blueberry Muffin $4.50\r\n" +
                          "Discount $0.00\r\n" +
                          "Subtotal $13.50\r\n" +
                          "Tax(GST)$1.23\r\n" +
                          "Total $13.50\r\n";
            Receipt receipt = TestSettings.Parse(POSType.HikePOS, data);
            Assert.Equal(13.50, receipt.totalAmount, 2);
            Assert.Equal(new DateTime(2025, 3, 12, 10, 30, 0), receipt.purchaseDateTime);
            Assert.Equal(1.23, receipt.gst, 2);
            Assert.Equal("Flat White|2|9.00;Blueberry Muffin|1|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void HikePOS_PassesTwoWordLine()
        {
            string data = "2025/03/12 10:30 AM\r\nItemSales\r\nTable 5\r\n2 x Flat White $9.00\r\nDiscount $0.00\r\nTotal $9.00\r\n";
            Assert.Equal("Flat White|2|9.00", TestSettings.Items(TestSettings.Parse(POSType.HikePOS, data)));
        }

        [Fact]
        public void WPOS_ReadsTotalDateGstAndItems()
        {
            string data = "WPOS Store\n" +
                          "2025/3/12 14:30:00\n" +
                          "--------------------\n" +
                          "2 x\n" +
                          "Flat White 9.00\n" +
                          "1 x\n" +
                          "Muffin 4.50 *\n" +
                          "2 x\n" +
                          "Flat White 9.00\n" +
                          "--------------------\n" +
                          "Total 22.50\n" +
                          "* Taxable Items\n" +
                          "* 10% 2.05\n";
            Receipt receipt = TestSettings.Parse(POSType.WPOS, data);
            Assert.Equal(22.50, receipt.totalAmount, 2);
            Assert.Equal(new DateTime(2025, 3, 12, 14, 30, 0), receipt.purchaseDateTime);
            Assert.Equal(2.05, receipt.gst, 2);
            Assert.Equal("Flat White|4|4.50;Muffin|1.00|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void WPOS_ReadsDayFirstDateUnderMonthFirstCulture()
        {
            string data = "WPOS Store\n25/3/2025 2:30:00 PM\n--------------------\n1 x\nMuffin 4.50\n--------------------\nTotal 4.50\n";
            Assert.Equal(new DateTime(2025, 3, 25, 14, 30, 0), TestSettings.ParseIn("en-US", POSType.WPOS, data).purchaseDateTime);
        }

        [Fact]
        public void POSWAY_ReadsTotalDateGstAndItems()
        {
            string data = "POSWAY Store\n" +
                          "Date Issued: 12-03-2025 14:30:05\n" +
                          "--------------------\n" +
                          "Flat White\n" +
                          "  QTY 2 @ $4.50   $9.00\n" +
                          "Muffin   $4.50\n" +
                          "Flat White\n" +
                          "  QTY 1 @ $4.50   $4.50\n" +
                          "--------------------\n" +
                          "\u001b!\u0010TOTAL (INC. GST) $18.00\n" +
                          "TOTAL INCLUDES GST $1.64\n";
            Receipt receipt = TestSettings.Parse(POSType.POSWAY, data);
            Assert.Equal(18.00, receipt.totalAmount, 2);
            Assert.Equal(new DateTime(2025, 3, 12, 14, 30, 5), receipt.purchaseDateTime);
            Assert.Equal(1.64, receipt.gst, 2);
            Assert.Equal("Flat White|3|4.50;Muffin|1.00|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void POSWAY_PassesLinesThatAreNoItems()
        {
            string data = "POSWAY Store\n--------------------\nMuffin   $4.50\nTable 12\nFlat White\n  QTY 2 @ $4.50   $9.00\nThank you\n--------------------\n";
            Assert.Equal("Muffin|1.00|4.50;Flat White|2.00|4.50", TestSettings.Items(TestSettings.Parse(POSType.POSWAY, data)));
        }

        [Fact]
        public void RetailTouch_ReadsTotalDateGstAndItems()
        {
            string data = "RetailTouch Store\n" +
                          "Sale 12-Mar-2025 @ 2:30 pm\n" +
                          "------------\n" +
                          "# Flat White   $9.00\n" +
                          "2 @ $4.50\n" +
                          "* Blueberry   $4.50\n" +
                          "Muffin\n" +
                          "------------\n" +
                          "TOTAL $13.50\n" +
                          "TOTAL INCLUDES GST OF $1.23\n";
            Receipt receipt = TestSettings.Parse(POSType.RetailTouch, data);
            Assert.Equal(13.50, receipt.totalAmount, 2);
            Assert.Equal(new DateTime(2025, 3, 12, 14, 30, 0), receipt.purchaseDateTime);
            Assert.Equal(1.23, receipt.gst, 2);
            Assert.Equal("Flat White|2.00|4.50;Blueberry Muffin|1.00|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void HLPOS_ReadsTotalDateGstAndItems()
        {
            int year = DateTime.Now.Year;
            string data = "HL Cafe\n" +
                          "TAX INVOICE\n" +
                          "12/03/" + year + " at 2:30 pm\n" +
                          "Flat White   $9.00\n" +
                          "Quantity: 2 @ $4.50 each\n" +
                          "Muffin   $4.50\n" +
                          "-----\n" +
                          "TOTAL $13.50\n" +
                          "TOTAL includes GST/// $1.23\n";
            Receipt receipt = TestSettings.Parse(POSType.HLPOS, data);
            Assert.Equal(13.50, receipt.totalAmount, 2);
            Assert.Equal(new DateTime(year, 3, 12, 14, 30, 0), receipt.purchaseDateTime);
            Assert.Equal(1.23, receipt.gst, 2);
            Assert.Equal("Flat White|2.00|4.50;Muffin|1.00|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void ImPOS_ReadsTotalDateGstAndItems()
        {
            string data = "ImPOS Store\n" +
                          "--------------------\n" +
                          "Invoice: 1001\n" +
                          "Time: 2025/03/12 2:30:00 PM\n" +
                          "QTY  DESCRIPTION  AMOUNT\n" +
                          "--------------------\n" +
                          "2 Flat White 9.00\n" +
                          "1 Muffin 4.50\n" +
                          "1 Flat White 4.50\n" +
                          "--------------------\n" +
                          "TOTAL (inc. GST):$ 18.00\n" +
                          "GST (inc. GST):$ (1.64)\n";
            Receipt receipt = TestSettings.Parse(POSType.ImPOS, data);
            Assert.Equal(18.00, receipt.totalAmount, 2);
            Assert.Equal(new DateTime(2025, 3, 12, 14, 30, 0), receipt.purchaseDateTime);
            Assert.Equal(1.64, receipt.gst, 2);
            Assert.Equal("Flat White|3|4.5;Muffin|1|4.5", TestSettings.Items(receipt));
        }

        [Fact]
        public void ImPOS_ReadsMonthFirstDateUnderDayFirstCulture()
        {
            Receipt receipt = TestSettings.ParseIn("en-GB", POSType.ImPOS, "ImPOS Store\nTime: 03/25/2025 2:30:00 PM\n");
            Assert.Equal(new DateTime(2025, 3, 25, 14, 30, 0), receipt.purchaseDateTime);
        }

        [Fact]
        public void MountaintopPOS_ReadsTotalDateGstAndItems()
        {
            string data = "Mountaintop Store\r\n" +
                          "Receipt# 1001  03/12/2025  2:30:45 PM\r\n" +
                          "Tax Invoice  ABN 12 345 678 901\r\n" +
                          "2 Flat White 9.00\r\n" +
                          "1 Muffin 4.50\r\n" +
                          "----------\r\n" +
                          "TOTAL   13.50\r\n" +
                          "Total GST = 1.23\r\n";
            Receipt receipt = TestSettings.Parse(POSType.MountaintopPOS, data);
            Assert.Equal(13.50, receipt.totalAmount, 2);
            Assert.Equal(new DateTime(2025, 3, 12, 14, 30, 45), receipt.purchaseDateTime);
            Assert.Equal(1.23, receipt.gst, 2);
            Assert.Equal("Flat White|2.00|4.50;Muffin|1.00|4.50", TestSettings.Items(receipt));
        }
    }
}
