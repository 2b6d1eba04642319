using Retailer.Models;
using System;
using Xunit;

namespace Retailer.Tests
{
    /// <summary>
    /// One receipt per parser, laid out as the parser reads it, parsed through ReceiptParser.
    /// Dates read by DateTime.Parse use a day equal to the month, so that they do not depend on
    /// the culture's day/month order.
    /// </summary>
    public class ParsersBTests
    {
        private static readonly int Year = DateTime.Now.Year;

        [Fact]
        public void StarrPOS_ReadsOneAndTwoLineItems()
        {
            string today = DateTime.Now.ToString("d MMM yy");
            string receipt =
                "STARR STORE\n" +
                "TAX INVOICE\n" +
                "* Apple  2.50\n" +
                "* Banana Split  \n" +
                "2 3.00 6.00\n" +
                "SUBTOTAL  8.50\n" +
                "TOTAL  8.50\n" +
                "GST INCLUDED  0.77\n" +
                today + " 14:30\n";

            Receipt r = TestSettings.Parse(POSType.StarrPOS, receipt);

            Assert.Equal(8.50, r.totalAmount);
            Assert.Equal(0.77, r.gst);
            Assert.Equal(DateTime.Today.AddHours(14).AddMinutes(30), r.purchaseDateTime);
            Assert.Equal("Apple|1|2.50;Banana Split|2|3.00", TestSettings.Items(r));
        }

        [Fact]
        public void StarrPOS_ReadsDateOfAnotherDay()
        {
            Receipt r = TestSettings.Parse(POSType.StarrPOS, "STARR STORE\n* Apple  2.50\nTOTAL  2.50\n5 Mar 24 14:30\n");
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), r.purchaseDateTime);
        }

        [Fact]
        public void DepotPOS_ReadsItemsBetweenHeaderAndRule()
        {
            string receipt =
                "DEPOT HARDWARE\n" +
                "Sale Date: 03/03/2026\n" +
                "Sale Time: 14:30:00\n" +
                "Qty     Description          Price   Amount\n" +
                "===========================================\n" +
                "2 Hammer Claw 4.50 9.00\n" +
                "1 Nails 3.00 3.00\n" +
                "-------------------------------------------\n" +
                "TOTAL 12.00\n" +
                "GST Included 1.09\n";

            Receipt r = TestSettings.Parse(POSType.DepotPOS, receipt);

            Assert.Equal(12.00, r.totalAmount);
            Assert.Equal(1.09, r.gst);
            Assert.Equal(new DateTime(2026, 3, 3, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal("Hammer Claw|2.00|4.50;Nails|1.00|3.00", TestSettings.Items(r));
        }

        [Fact]
        public void DepotPOS_KeepsTotalWhateverTheDateLines()
        {
            Receipt r = TestSettings.Parse(POSType.DepotPOS, "DEPOT HARDWARE\nSale Time: 14:30:00\nSale Date: 03/03/2026\nTOTAL 12.00\n");
            Assert.Equal(new DateTime(2026, 3, 3, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal(12.00, r.totalAmount);
            // A date that this culture cannot read.
            r = TestSettings.ParseIn("en-US", POSType.DepotPOS, "DEPOT HARDWARE\nSale Date: 25/03/2026\nSale Time: 14:30:00\nTOTAL 12.00\n");
            Assert.Equal(12.00, r.totalAmount);
        }

        [Fact]
        public void OscarPOS_ReadsPricedBlockAfterHeaderBlock()
        {
            string receipt =
                "OSCAR CAFE\n" +
                "--------------------\n" +
                "Item          Amount\n" +
                "--------------------\n" +
                "3x Flat White  12.00\n" +
                "Banana Bread    5.00\n" +
                "Toasted\n" +
                "Flat White      4.00\n" +
                "--------------------\n" +
                "TOTAL          21.00\n" +
                "GST             1.91\n" +
                "03/03/" + Year + " 2:30:00 PM\n";

            Receipt r = TestSettings.Parse(POSType.OscarPOS, receipt);

            Assert.Equal(21.00, r.totalAmount);
            Assert.Equal(1.91, r.gst);
            Assert.Equal(new DateTime(Year, 3, 3, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal("Flat White|4|4.00;Banana Bread Toasted|1.00|5.00", TestSettings.Items(r));
        }

        [Fact]
        public void OscarPOS_CountsOneForNameEndingInX()
        {
            Receipt r = TestSettings.Parse(POSType.OscarPOS, "OSCAR CAFE\n--------------------\nDetox Juice     6.50\n--------------------\nTOTAL 6.50\n");
            Assert.Equal("Detox Juice|1.00|6.50", TestSettings.Items(r));
        }

        [Fact]
        public void NeoPOS_ReadsDateAfterTaxInvoiceAndQuantityLines()
        {
            string receipt =
                "NEO STORE\n" +
                "TAX INVOICE\n" +
                "03/03/2026 14:05:33\n" +
                "2 Apple 5.00\n" +
                "1 Banana  Split 1.20\n" +
                "TOTAL 6.20\n" +
                "GST 0.56\n";

            Receipt r = TestSettings.Parse(POSType.NeoPOS, receipt);

            Assert.Equal(6.20, r.totalAmount);
            Assert.Equal(0.56, r.gst);
            Assert.Equal(new DateTime(2026, 3, 3, 14, 5, 33), r.purchaseDateTime);
            Assert.Equal("Apple|2|2.5;Banana Split|1|1.2", TestSettings.Items(r));
        }

        [Fact]
        public void NeoPOS_ReadsDayFirstDateAndPassesAddressLine()
        {
            string receipt = "NEO STORE\n12 High St\nTAX INVOICE\n25/03/2026 14:05:33\n2 Apple 5.00\nTOTAL 5.00\n";
            Receipt r = TestSettings.ParseIn("en-US", POSType.NeoPOS, receipt);
            Assert.Equal(new DateTime(2026, 3, 25, 14, 5, 33), r.purchaseDateTime);
            Assert.Equal("Apple|2|2.5", TestSettings.Items(r));
        }

        [Fact]
        public void NPOS_ReadsDollarLinesAfterThirdRule()
        {
            string receipt =
                "NPOS SHOP\n" +
                "--------------------\n" +
                "03/03/" + Year + " 2:30:00 PM\n" +
                "--------------------\n" +
                "Receipt 1001\n" +
                "--------------------\n" +
                "Apple         $2.50\n" +
                "Banana Split  $4.00\n" +
                "Apple         $2.50\n" +
                "Item Count 3\n" +
                "--------------------\n" +
                "TOTAL         $9.00\n" +
                "* Total includes GST  $0.82\n";

            Receipt r = TestSettings.Parse(POSType.NPOS, receipt);

            Assert.Equal(9.00, r.totalAmount);
            Assert.Equal(0.82, r.gst);
            Assert.Equal(new DateTime(Year, 3, 3, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal("Apple|2|2.50;Banana Split|1.00|4.00", TestSettings.Items(r));
        }

        [Fact]
        public void Triniteq_ReadsItemsBetweenPrinterCodes()
        {
            const string start = "\u001B!\0\u001DB\0";
            const string end = "\r\n            \u001B!\b";
            string receipt =
                "TRINITEQ PHARMACY\r\n" +
                "TAX INVOICE\r\n" +
                start + "1 Panadol   2.50" + end + "Code 111\r\n" +
                start + "2 Vitamin C  10.00" + end + "Code 222\r\n" +
                "TOTAL $12.50\r\n" +
                "GST $1.14\r\n" +
                "25-Mar-2026 2:30 PM\r\n";

            Receipt r = TestSettings.Parse(POSType.Triniteq, receipt);

            Assert.Equal(12.50, r.totalAmount);
            Assert.Equal(1.14, r.gst);
            Assert.Equal(new DateTime(2026, 3, 25, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal("Panadol|1.00|2.50;Vitamin C|2.00|5.00", TestSettings.Items(r));
        }

        [Fact]
        public void LotsPOS_ReadsItemsBetweenUnderscoreRules()
        {
            string receipt =
                "LOTS STORE\n" +
                "25 Mar 2026 14:30\n" +
                "________________________\n" +
                "1 Apple        $2.50\n" +
                "2 Banana       $6.00\n" +
                "1 Apple        $2.50\n" +
                "________________________\n" +
                "  TOTAL        $11.00\n" +
                "Total includes GST of $1.00\n";

            Receipt r = TestSettings.Parse(POSType.LotsPOS, receipt);

            Assert.Equal(11.00, r.totalAmount);
            Assert.Equal(1.00, r.gst);
            Assert.Equal(new DateTime(2026, 3, 25, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal("Apple|2|2.50;Banana|2.00|3.00", TestSettings.Items(r));
        }
    }
}
