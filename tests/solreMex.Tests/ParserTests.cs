/*
 * Feeds one receipt per POS type through TestSettings.Parse, or through TestSettings.ParseIn with
 * a named culture, and checks the total, GST, purchase time and item list. TestSettings.Items
 * renders the items as name|quantity|price entries joined by semicolons, so each expected string
 * pins the exact text of every number, including whether a quantity prints as 3 or 3.00. Money is
 * compared to two decimals in some tests and exactly, with no precision argument, in others. Tests
 * share nothing but the Year field, and several take their year or day from the clock when they
 * run.
 */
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
    public class ParserTests
    {
        // The line scan of PurchaseDateTimeParser only finds dates in the current year.
        private static readonly int Year = DateTime.Now.Year;

        [Fact]
        public void MPOS_ReadsHeaderColumns()
        {
            // Items sit between the column header and the dashed rule as quantity, description,
            // unit price and extension; the expected entries keep the unit price, so Milk 1L is 2
            // at 2.50 rather than 5.00.
            string data =
                "MPOS STORE\n" +
                "Date: 04/04/" + Year + " 2:30 PM\n" +
                "Qty Description Price Extend\n" +
                "----------------------------\n" +
                "2 Milk 1L 2.50 5.00\n" +
                "1 Bread 3.00 3.00\n" +
                "----------------------------\n" +
                "TOTAL 8.00\n";
            Receipt r = TestSettings.Parse(POSType.MPOS, data);
            Assert.Equal(8.00, r.totalAmount, 2);
            Assert.Equal(new DateTime(Year, 4, 4, 14, 30, 0), r.purchaseDateTime);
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
            // The total is the SALE TOTAL figure; the CASH 20.00 and CHANGE 3.00 lines below it
            // must not take its place.
            Assert.Equal(17.00, r.totalAmount, 2);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 15), r.purchaseDateTime);
            // The amount is 1.55, not the 10 of the 'GST 10%' label.
            Assert.Equal(1.55, r.gst, 2);
            // The two Coffee lines merge: 9.00 for 2 and 4.50 for 1 give quantity 3 at 4.50, the
            // merged count printing as 3 while the single Muffin prints as 1.00.
            Assert.Equal("Coffee|3|4.50;Muffin|1.00|3.50", TestSettings.Items(r));

            // Its date separator and AM/PM markers are not the receipt's.
            Receipt jp = TestSettings.ParseIn("ja-JP", POSType.Swiftpos, data);
            // The ja-JP parse must give the same purchase time and the same GST as the default
            // one.
            Assert.Equal(r.purchaseDateTime, jp.purchaseDateTime);
            Assert.Equal(1.55, jp.gst, 2);
        }

        [Fact]
        public void Surpass_JoinsWrappedLines()
        {
            // Three item layouts appear: quantity, name and amount; a name whose amount follows a
            // carriage return on the same line (WHITE BREAD); and amount first (6.00 3 EGGS). The
            // closing rule also starts with a carriage return.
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
            // MILK 2 for 5.00 and 1 for 2.50 merge into 3 at 2.50; EGGS 6.00 over 3 gives 2.00
            // each.
            Assert.Equal("MILK|3|2.50;WHITE BREAD|1.00|3.50;EGGS|3.00|2.00", TestSettings.Items(r));
        }

        [Fact]
        public void Aronium_ReadsNameAndCountLines()
        {
            // Each item is a name line followed by a 'quantity x unit price amount' line.
            string data =
                "ARONIUM SHOP\n" +
                "Date: 04/04/" + Year + " 2:30:15 PM\n" +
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
            Assert.Equal(new DateTime(Year, 4, 4, 14, 30, 15), r.purchaseDateTime);
            Assert.Equal(1.14, r.gst, 2);
            // The prices are built with double.ToString, so the expected text uses the current
            // culture's decimal separator and no trailing zero, 4.5 rather than 4.50.
            Assert.Equal("Coffee|2|" + (4.5).ToString() + ";Muffin|1|" + (3.5).ToString(), TestSettings.Items(r));
        }

        [Fact]
        public void Aronium_PassesOneLineBlockAndTotalWordInName()
        {
            // The shop name starts with TOTAL and a one-line block, 'Receipt 1001', sits between
            // the first two rules; the expected total 9.00 and the single Coffee item require that
            // neither is taken for the total or an item.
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
            // Every value is an attribute: txTotal, txEndDate in year-month-day order joined with
            // txEndTime, txTaxAmts for GST, and one item_detail element per item with description,
            // quantity and unit price.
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
            // Each item is a '* NAME' line with trailing spaces followed by an indented SKU line
            // of unit price, 'x', quantity, 'units' and amount; escape sequences sit in the
            // heading and the summary lines. The date follows store, register and transaction
            // fields on the line after 'Date/Time'.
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
            // The total comes from 'Total Inc Tax', not from 'Total Units 4', and each amount is
            // followed by 'Aud'.
            Assert.Equal(154.85, r.totalAmount, 2);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal(14.08, r.gst, 2);
            // BLUE SHIRT 2 and 1 at 49.95 merge into 3; RED SOCKS stays 1.00 at 5.00.
            Assert.Equal("BLUE SHIRT|3|49.95;RED SOCKS|1.00|5.00", TestSettings.Items(r));
        }

        [Fact]
        public void Minfos_ReadsItemsBetweenRules()
        {
            // The item block runs from the 40-dash rule to the indented 10-dash rule, and '20PK'
            // must stay part of its name.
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
            // 11.90 for 2 gives a unit price of 5.95.
            Assert.Equal("PANADOL 20PK|2.00|5.95;VITAMIN C|1.00|15.00", TestSettings.Items(r));
        }

        [Fact]
        public void StarrPOS_ReadsOneAndTwoLineItems()
        {
            // Today in day, short month name and two-digit year, formatted with the current
            // culture, so the expected time is today at 14:30.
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

            // Without a precision argument these doubles must equal 8.50 and 0.77 exactly;
            // SUBTOTAL and TOTAL both read 8.50 here.
            Assert.Equal(8.50, r.totalAmount);
            Assert.Equal(0.77, r.gst);
            Assert.Equal(DateTime.Today.AddHours(14).AddMinutes(30), r.purchaseDateTime);
            // The one-line item counts 1 at its price; the two-line item takes quantity 2 and unit
            // price 3.00 from '2 3.00 6.00' below its name.
            Assert.Equal("Apple|1|2.50;Banana Split|2|3.00", TestSettings.Items(r));
        }

        [Fact]
        public void StarrPOS_ReadsDateOfAnotherDay()
        {
            // A day other than today, '5 Mar 24', must give 5 March 2024 at 14:30.
            Receipt r = TestSettings.Parse(POSType.StarrPOS, "STARR STORE\n* Apple  2.50\nTOTAL  2.50\n5 Mar 24 14:30\n");
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0), r.purchaseDateTime);
        }

        [Fact]
        public void DepotPOS_ReadsItemsBetweenHeaderAndRule()
        {
            // Date and time come from separate Sale Date and Sale Time lines; items lie between
            // the '=' rule under the column header and the dashed rule.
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
            // Quantities print as 2.00 and 1.00 with unit prices, 9.00 over 2 giving 4.50 for
            // Hammer Claw.
            Assert.Equal("Hammer Claw|2.00|4.50;Nails|1.00|3.00", TestSettings.Items(r));
        }

        [Fact]
        public void DepotPOS_KeepsTotalWhateverTheDateLines()
        {
            // The time line comes before the date line here and still combines to 14:30 on 3 March
            // 2026.
            Receipt r = TestSettings.Parse(POSType.DepotPOS, "DEPOT HARDWARE\nSale Time: 14:30:00\nSale Date: 03/03/2026\nTOTAL 12.00\n");
            Assert.Equal(new DateTime(2026, 3, 3, 14, 30, 0), r.purchaseDateTime);
            Assert.Equal(12.00, r.totalAmount);
            // A date that this culture cannot read.
            r = TestSettings.ParseIn("en-US", POSType.DepotPOS, "DEPOT HARDWARE\nSale Date: 25/03/2026\nSale Time: 14:30:00\nTOTAL 12.00\n");
            // The total must still be 12.00; purchaseDateTime is not checked for this receipt.
            Assert.Equal(12.00, r.totalAmount);
        }

        [Fact]
        public void OscarPOS_ReadsPricedBlockAfterHeaderBlock()
        {
            // A header block ('Item Amount') between the first two rules comes before the priced
            // block, which holds a 'qty x name' line, plain name-and-price lines and an unpriced
            // continuation line.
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
            // 3x Flat White for 12.00 gives 3 at 4.00 and the later Flat White 4.00 adds one,
            // making 4; 'Toasted' has no price and joins the name above it.
            Assert.Equal("Flat White|4|4.00;Banana Bread Toasted|1.00|5.00", TestSettings.Items(r));
        }

        [Fact]
        public void OscarPOS_CountsOneForNameEndingInX()
        {
            // Detox ends in x but carries no number, so the item is 1.00 at 6.50 with the full
            // name kept.
            Receipt r = TestSettings.Parse(POSType.OscarPOS, "OSCAR CAFE\n--------------------\nDetox Juice     6.50\n--------------------\nTOTAL 6.50\n");
            Assert.Equal("Detox Juice|1.00|6.50", TestSettings.Items(r));
        }

        [Fact]
        public void NeoPOS_ReadsDateAfterTaxInvoiceAndQuantityLines()
        {
            // The date line follows TAX INVOICE, and item lines are quantity, name and amount.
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
            // Apple's 5.00 over 2 gives 2.5, prices appear without trailing zeros, and the double
            // space in 'Banana  Split' becomes one.
            Assert.Equal("Apple|2|2.5;Banana Split|1|1.2", TestSettings.Items(r));
        }

        [Fact]
        public void NeoPOS_ReadsDayFirstDateAndPassesAddressLine()
        {
            string receipt = "NEO STORE\n12 High St\nTAX INVOICE\n25/03/2026 14:05:33\n2 Apple 5.00\nTOTAL 5.00\n";
            // Under en-US, 25/03/2026 must still give 25 March, and the '12 High St' line before
            // TAX INVOICE must not become an item.
            Receipt r = TestSettings.ParseIn("en-US", POSType.NeoPOS, receipt);
            Assert.Equal(new DateTime(2026, 3, 25, 14, 5, 33), r.purchaseDateTime);
            Assert.Equal("Apple|2|2.5", TestSettings.Items(r));
        }

        [Fact]
        public void NPOS_ReadsDollarLinesAfterThirdRule()
        {
            // The items are the name-and-dollar lines after the third rule; 'Receipt 1001' sits
            // between the second and third rules, and 'Item Count 3' before the fourth must not
            // become an item.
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
            // GST comes from the '* Total includes GST' line, yet that line's word Total must not
            // change the total of 9.00.
            Assert.Equal(0.82, r.gst);
            Assert.Equal(new DateTime(Year, 3, 3, 14, 30, 0), r.purchaseDateTime);
            // The two Apple lines merge into 2 at 2.50; Banana Split stays 1.00 at 4.00.
            Assert.Equal("Apple|2|2.50;Banana Split|1.00|4.00", TestSettings.Items(r));
        }

        [Fact]
        public void Triniteq_ReadsItemsBetweenPrinterCodes()
        {
            // Each item sits between these printer sequences, and the 'Code' line after the end
            // sequence is expected to give no item.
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
            // Day, short month name and four-digit year joined by hyphens, with 2:30 PM, gives 25
            // March 14:30.
            Assert.Equal(new DateTime(2026, 3, 25, 14, 30, 0), r.purchaseDateTime);
            // Vitamin C 10.00 for 2 gives 2.00 at 5.00; the spaces before each amount are not part
            // of the name.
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

            // The indented TOTAL line gives 11.00, and the GST line, which also starts with Total,
            // gives 1.00.
            Assert.Equal(11.00, r.totalAmount);
            Assert.Equal(1.00, r.gst);
            Assert.Equal(new DateTime(2026, 3, 25, 14, 30, 0), r.purchaseDateTime);
            // The two Apple lines merge into 2 at 2.50; Banana 6.00 for 2 gives 2.00 at 3.00.
            Assert.Equal("Apple|2|2.50;Banana|2.00|3.00", TestSettings.Items(r));
        }

        [Fact]
        public void HikePOS_ReadsTotalDateGstAndItems()
        {
            // The year-first date comes before the shop name; items follow ItemSales as 'qty x
            // name $amount', and Discount and Subtotal lines come before the Total.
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
            // The expected price is the line amount as printed, 9.00 for two Flat Whites, not
            // 4.50; 'Tax(GST)$1.23' has no space before its amount.
            Assert.Equal("Flat White|2|9.00;Blueberry Muffin|1|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void HikePOS_PassesTwoWordLine()
        {
            // 'Table 5' between ItemSales and the first item must not become an item.
            string data = "2025/03/12 10:30 AM\r\nItemSales\r\nTable 5\r\n2 x Flat White $9.00\r\nDiscount $0.00\r\nTotal $9.00\r\n";
            Assert.Equal("Flat White|2|9.00", TestSettings.Items(TestSettings.Parse(POSType.HikePOS, data)));
        }

        [Fact]
        public void WPOS_ReadsTotalDateGstAndItems()
        {
            // The quantity stands alone as '2 x' above each name and amount; the '*' after
            // Muffin's price marks a taxable item, and GST comes from the '* 10% 2.05' line.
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
            // The two Flat White lines of 2 for 9.00 merge into 4 at 4.50 (18.00 over 4), and the
            // '*' leaves Muffin's name and price untouched.
            Assert.Equal("Flat White|4|4.50;Muffin|1.00|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void WPOS_ReadsDayFirstDateUnderMonthFirstCulture()
        {
            string data = "WPOS Store\n25/3/2025 2:30:00 PM\n--------------------\n1 x\nMuffin 4.50\n--------------------\nTotal 4.50\n";
            // Under en-US, 25/3/2025 must still give 25 March, with 2:30:00 PM as 14:30.
            Assert.Equal(new DateTime(2025, 3, 25, 14, 30, 0), TestSettings.ParseIn("en-US", POSType.WPOS, data).purchaseDateTime);
        }

        [Fact]
        public void POSWAY_ReadsTotalDateGstAndItems()
        {
            // Items are either a name line followed by 'QTY n @ $unit $amount' or a one-line name
            // and price; the total line starts with a printer escape, and the GST line also starts
            // with TOTAL.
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
            // Flat White 2 and 1 at 4.50 merge into 3, while Muffin stays 1.00 at 4.50; 12-03-2025
            // is read day first.
            Assert.Equal("Flat White|3|4.50;Muffin|1.00|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void POSWAY_PassesLinesThatAreNoItems()
        {
            string data = "POSWAY Store\n--------------------\nMuffin   $4.50\nTable 12\nFlat White\n  QTY 2 @ $4.50   $9.00\nThank you\n--------------------\n";
            // 'Table 12' and 'Thank you' lie inside the rules but give no item, and without
            // merging the quantities print as 1.00 and 2.00.
            Assert.Equal("Muffin|1.00|4.50;Flat White|2.00|4.50", TestSettings.Items(TestSettings.Parse(POSType.POSWAY, data)));
        }

        [Fact]
        public void RetailTouch_ReadsTotalDateGstAndItems()
        {
            // A priced name line may be followed by a '2 @ $4.50' quantity line or by an unpriced
            // continuation of the name, as 'Muffin' after Blueberry.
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
            // '12-Mar-2025 @ 2:30 pm', with a lower-case pm, gives 14:30.
            Assert.Equal(new DateTime(2025, 3, 12, 14, 30, 0), receipt.purchaseDateTime);
            Assert.Equal(1.23, receipt.gst, 2);
            // Flat White takes 2.00 at 4.50 from the line below it; Blueberry and Muffin join into
            // one name at 1.00 and 4.50.
            Assert.Equal("Flat White|2.00|4.50;Blueberry Muffin|1.00|4.50", TestSettings.Items(receipt));
        }

        [Fact]
        public void HLPOS_ReadsTotalDateGstAndItems()
        {
            int year = DateTime.Now.Year;
            // The date has ' at ' between date and time; Flat White's quantity comes from the
            // 'Quantity: 2 @ $4.50 each' line below it, and the GST label ends in '///'.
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
            // The date is on the 'Time:' line, items lie between the column header's rule and the
            // next rule, and the GST amount is in parentheses.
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
            // The parenthesised (1.64) is expected as a positive 1.64.
            Assert.Equal(1.64, receipt.gst, 2);
            // Flat White 9.00 for 2 and 4.50 for 1 merge into 3 at 4.5, printed without a trailing
            // zero.
            Assert.Equal("Flat White|3|4.5;Muffin|1|4.5", TestSettings.Items(receipt));
        }

        [Fact]
        public void ImPOS_ReadsMonthFirstDateUnderDayFirstCulture()
        {
            // Under en-GB, 03/25/2025 must still give 25 March; the receipt holds nothing but the
            // date line.
            Receipt receipt = TestSettings.ParseIn("en-GB", POSType.ImPOS, "ImPOS Store\nTime: 03/25/2025 2:30:00 PM\n");
            Assert.Equal(new DateTime(2025, 3, 25, 14, 30, 0), receipt.purchaseDateTime);
        }

        [Fact]
        public void MountaintopPOS_ReadsTotalDateGstAndItems()
        {
            // The date shares a line with the receipt number, and the 'Tax Invoice ABN' line, full
            // of numbers, must not become an item.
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
            // 03/12/2025 is read month first as 12 March, unlike the day-first dates of several
            // other parsers.
            Assert.Equal(new DateTime(2025, 3, 12, 14, 30, 45), receipt.purchaseDateTime);
            Assert.Equal(1.23, receipt.gst, 2);
            // Unmerged items print quantities as 2.00 and 1.00, Flat White's 9.00 over 2 giving
            // 4.50.
            Assert.Equal("Flat White|2.00|4.50;Muffin|1.00|4.50", TestSettings.Items(receipt));
        }
    }
}
