using Retailer.Models;
using System;
using Xunit;

namespace Retailer.Tests
{
    /// <summary>
    /// One receipt per parser, laid out as that parser's code expects, read through
    /// ReceiptParser.Parse. Parsers that read the date with DateTime.Parse get a day equal to the
    /// month, so the test does not hang on the culture's day/month order.
    /// </summary>
    public class ParsersATests
    {
        // The line scan of PurchaseDateTimeParser only finds dates in the current year.
        static readonly int Y = DateTime.Now.Year;

        [Fact]
        public void MPOS_ReadsHeaderColumns()
        {
            string data =
                "MPOS STORE\n" +
                "Date: 04/04/" + Y + " 2:30 PM\n" +
                "Qty Description Price Extend\n" +
                "----------------------------\n" +
                "2 Milk 1L 2.50 5.00\n" +
                "1 Bread 3.00 3.00\n" +
                "----------------------------\n" +
                "TOTAL 8.00\n";
            Receipt r = TestSettings.Parse(POSType.MPOS, data);
            Assert.Equal(8.00, r.totalAmount, 2);
            Assert.Equal(new DateTime(Y, 4, 4, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal(0, r.gst, 2);
            Assert.Equal("Milk 1L|2|2.50;Bread|1|3.00", TestSettings.Items(r));
        }

        [Fact]
        public void Swiftpos_SaleTotalLayout()
        {
            string data =
                "SWIFT CAFE\n" +
                "--------------\n" +
                "2 x Coffee 9.00\n" +
                "1 x Muffin 3.50\n" +
                "1 x Coffee 4.50\n" +
                "SALE TOTAL $17.00\n" +
                "GST 10% $1.55\n" +
                "CASH : $20.00\n" +
                "CHANGE : $3.00\n" +
                "Date: 5/03/2024 Time: 2:30:15 PM\n";
            Receipt r = TestSettings.Parse(POSType.Swiftpos, data);
            Assert.Equal(17.00, r.totalAmount, 2);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 15), r.purchaseDateTime);
            Assert.Equal(1.55, r.gst, 2);
            Assert.Equal("Coffee|3|4.50;Muffin|1.00|3.50", TestSettings.Items(r));

            // Its date separator and AM/PM markers are not the receipt's.
            Receipt jp = TestSettings.ParseIn("ja-JP", POSType.Swiftpos, data);
            Assert.Equal(r.purchaseDateTime, jp.purchaseDateTime);
            Assert.Equal(1.55, jp.gst, 2);
        }

        [Fact]
        public void Surpass_JoinsWrappedLines()
        {
            string data =
                "SURPASS STORE\n" +
                "Date 05/03/2024 14:30:15\n" +
                "_________________________\n" +
                "2 MILK 5.00\n" +
                "1 WHITE BREAD     \r     3.50\n" +
                "6.00 3 EGGS\n" +
                "1 MILK 2.50\n" +
                "\r_________________________\n" +
                "TOTAL $17.00\n" +
                "GST 1.55\n";
            Receipt r = TestSettings.Parse(POSType.Surpass, data);
            Assert.Equal(17.00, r.totalAmount, 2);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 15), r.purchaseDateTime);
            Assert.Equal(1.55, r.gst, 2);
            Assert.Equal("MILK|3|2.50;WHITE BREAD|1.00|3.50;EGGS|3.00|2.00", TestSettings.Items(r));
        }

        [Fact]
        public void Aronium_ReadsNameAndCountLines()
        {
            string data =
                "ARONIUM SHOP\n" +
                "Date: 04/04/" + Y + " 2:30:15 PM\n" +
                "--------------------------\n" +
                "Coffee\n" +
                "2 x $4.50   $9.00\n" +
                "Muffin\n" +
                "1 x $3.50   $3.50\n" +
                "--------------------------\n" +
                "TOTAL: $12.50\n" +
                "Tax 10%: $1.14\n";
            Receipt r = TestSettings.Parse(POSType.Aronium, data);
            Assert.Equal(12.50, r.totalAmount, 2);
            Assert.Equal(new DateTime(Y, 4, 4, 14, 30, 15), r.purchaseDateTime);
            Assert.Equal(1.14, r.gst, 2);
            Assert.Equal("Coffee|2|" + (4.5).ToString() + ";Muffin|1|" + (3.5).ToString(), TestSettings.Items(r));
        }

        [Fact]
        public void Aronium_PassesOneLineBlockAndTotalWordInName()
        {
            string data =
                "TOTALLY FRESH\n" +
                "--------------------------\n" +
                "Receipt 1001\n" +
                "--------------------------\n" +
                "Coffee\n" +
                "2 x $4.50   $9.00\n" +
                "--------------------------\n" +
                "TOTAL: $9.00\n";
            Receipt r = TestSettings.Parse(POSType.Aronium, data);
            Assert.Equal(9.00, r.totalAmount, 2);
            Assert.Equal("Coffee|2|" + (4.5).ToString(), TestSettings.Items(r));
        }

        [Fact]
        public void FutureNet_ReadsAttributes()
        {
            string data =
                "<txHeader_detail txTotal=\"12.50\" txEndDate=\"2024-03-05\" txEndTime=\"14:30:15\" txTaxAmts=\"1.14\" />\n" +
                "<item_detail itemDesc=\"Coffee\" itemQty=\"2\" itemUnitPrc=\"4.50\" />\n" +
                "<item_detail itemDesc=\"Muffin\" itemQty=\"1\" itemUnitPrc=\"3.50\" />\n";
            Receipt r = TestSettings.Parse(POSType.FutureNet, data);
            Assert.Equal(12.50, r.totalAmount, 2);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 15), r.purchaseDateTime);
            Assert.Equal(1.14, r.gst, 2);
            Assert.Equal("Coffee|2|4.50;Muffin|1|3.50", TestSettings.Items(r));
        }

        [Fact]
        public void Apparel21_ReadsEachItem()
        {
            string data =
                "APPAREL STORE\n" +
                "Date/Time\nStore-01 Reg-2 T12345 05/03/2024 2:30 PM\n" +
                "Product Description:\u001b!\u0001\n" +
                "* BLUE SHIRT  \n" +
                "    SKU-100 49.95 x 2 units 99.90\n" +
                "* RED SOCKS  \n" +
                "    SKU-200 5.00 x 1 units 5.00\n" +
                "* BLUE SHIRT  \n" +
                "    SKU-100 49.95 x 1 units 49.95\n" +
                "\n\u001b!\t  Total Units 4\n" +
                "\u001b!\t  Total Inc Tax $154.85 Aud\n" +
                "\u001b!\u0001  Tax $14.08 Aud\n";
            Receipt r = TestSettings.Parse(POSType.Apparel21, data);
            Assert.Equal(154.85, r.totalAmount, 2);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal(14.08, r.gst, 2);
            Assert.Equal("BLUE SHIRT|3|49.95;RED SOCKS|1.00|5.00", TestSettings.Items(r));
        }

        [Fact]
        public void Minfos_ReadsItemsBetweenRules()
        {
            string data =
                "MINFOS PHARMACY\n" +
                "Sale Date : 05/03/2024 Time : 14:30:15\n" +
                new string('-', 40) + "\n" +
                "2 PANADOL 20PK 11.90\n" +
                "1 VITAMIN C 15.00\n" +
                new string(' ', 30) + new string('-', 10) + "\n" +
                "TOTAL $26.90\n" +
                "GST amount included in total $ 1.36\n";
            Receipt r = TestSettings.Parse(POSType.Minfos, data);
            Assert.Equal(26.90, r.totalAmount, 2);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 15), r.purchaseDateTime);
            Assert.Equal(1.36, r.gst, 2);
            Assert.Equal("PANADOL 20PK|2.00|5.95;VITAMIN C|1.00|15.00", TestSettings.Items(r));
        }
    }
}
