/*
 * Turns raw receipt text into a RawReceiptInfo by choosing a parser from the POS type, and offers
 * two checks for whether a string is a number written in its plain form. parse sends each listed
 * POSType to its own static parser and returns whatever that parser builds; TestPrinter gets a
 * fixed empty receipt, and any type without a case throws.
 */
using System;
using Newtonsoft.Json.Linq;
using Retailer.Helpers.Parsers;
using Retailer.Models;

namespace Retailer
{
    internal static class RawReceiptInfoParser
    {

        /// <summary>
        /// True only when the text survives a round trip through Int32 unchanged: "42" gives 42 and
        /// back "42", so true; "042" and "+42" come back as "42", so false; "abc" and "3000000000"
        /// throw and give false. A null string converts to 0, whose text differs from null, so it
        /// is false too.
        /// </summary>
        public static bool isInteger(string str)
        {
            try
            {
                if (Convert.ToInt32(str).ToString() == str)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Uses the same round-trip rule for doubles, with the current culture both ways: "1.5" is
        /// true, but "1.50" becomes "1.5" and is false, and where the culture's decimal separator
        /// is a comma the result changes, so the same text can pass on one machine and fail on
        /// another.
        /// </summary>
        public static bool isDouble(string str)
        {
            try
            {
                if (Convert.ToDouble(str).ToString() == str)
                    return true;
                else
                    return false;
            }

            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The switch only picks the parser; the result is returned unchanged.
        /// </summary>
        public static RawReceiptInfo parse(string receiptData, POSType type)
        {
            RawReceiptInfo rawReceiptInfo;

            switch (type)
            {
                case POSType.Aronium:
                    rawReceiptInfo = AroniumParser.parseAronium(receiptData);
                    break;

                case POSType.FutureNet:
                    rawReceiptInfo = FutureNetParser.parseFutureNet(receiptData);
                    break;
                case POSType.NeoPOS:
                    rawReceiptInfo = NeoPOSParser.parseNeoPOS(receiptData);
                    break;
                case POSType.DepotPOS:
                    rawReceiptInfo = DepotPOSParser.parseDepotPOS(receiptData);
                    break;
                case POSType.StarrPOS:
                    rawReceiptInfo = StarrPOSParser.parseStarrPOS(receiptData);
                    break;

                case POSType.HikePOS:
                    rawReceiptInfo = HikePOSParser.parseHikePOS(receiptData);
                    break;
                case POSType.MPOS:
                    rawReceiptInfo = MPOSParser.parseMPOS(receiptData);
                    break;
                case POSType.WPOS:
                    rawReceiptInfo = WPOSParser.parseWPOS(receiptData);
                    break;
                case POSType.OscarPOS:
                    rawReceiptInfo = OscarPOSParser.parseOscarPOS(receiptData);
                    break;
                case POSType.NPOS:
                    rawReceiptInfo = NPOSParser.parseNPOS(receiptData);
                    break;
                case POSType.ImPOS:
                    rawReceiptInfo = ImPOSParser.parseImPOS(receiptData);
                    break;

                case POSType.Swiftpos:
                    rawReceiptInfo = SwiftposParser.parseSwiftpos(receiptData);
                    break;
                case POSType.Surpass:
                    rawReceiptInfo = SurpassParser.parseSurpass(receiptData);
                    break;
                case POSType.MountaintopPOS:
                    rawReceiptInfo = MountaintopPOSParser.parseMountaintopPOS(receiptData);
                    break;
                case POSType.LotsPOS:
                    rawReceiptInfo = LotsPOSParser.parseLotsPOS(receiptData);
                    break;
                case POSType.HLPOS:
                    rawReceiptInfo = HLPOSParser.parseHLPOS(receiptData);
                    break;
                case POSType.RetailTouch:
                    rawReceiptInfo = RetailTouchParser.parseRetailTouch(receiptData);
                    break;
                case POSType.Triniteq:
                    rawReceiptInfo = TriniteqParser.parseTriniteq(receiptData);
                    break;

                case POSType.POSWAY:
                    rawReceiptInfo = POSWAYParser.parsePOSWAY(receiptData);
                    break;
                case POSType.Minfos:
                    rawReceiptInfo = MinfosParser.parseMinfos(receiptData);
                    break;
                case POSType.Apparel21:
                    rawReceiptInfo = Apparel21Parser.parseApparel21(receiptData);
                    break;
                case POSType.LearningMode:
                    rawReceiptInfo = LearningModeParser.parseLearningMode(receiptData);
                    break;
                // TestPrinter needs no parsing: it yields a zero total, the current time and an
                // empty JSON object as items.
                case POSType.TestPrinter:
                    rawReceiptInfo = new RawReceiptInfo();
                    rawReceiptInfo.TotalAmount = 0.0;
                    rawReceiptInfo.PurchaseDateTime = DateTime.Now;
                    rawReceiptInfo.Items = "{}";
                    break;
                // A POSType with no case here, including any value added to the enum later, ends
                // in this exception rather than a null result.
                default:
                    throw new Exception("This POS is not supported");
            }

            return rawReceiptInfo;
        }


    }
}
