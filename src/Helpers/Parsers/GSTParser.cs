/*
 * Reads a GST amount out of receipt text in one of three ways. The first is a line scan that takes
 * the number after the last label marker on the first "gst" line whose number parses. The second
 * returns the value of the first regex that matches, and the third sums every match of every
 * regex. Both regex methods read the named group "gstNumber", so each pattern passed in must
 * define it. All three swallow exceptions, return the value reached so far, and give 0 when
 * nothing matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Retailer.Helpers.Parsers
{
    class GSTParser
    {
        public static double getGST(string receiptData)
        {
            // -1 means "not found yet": the scan keeps trying later gst lines until one parses,
            // and the value is turned into 0 after the loop.
            double GST = -1;
            receiptData = receiptData.Replace("\r\n", "\n");
            // The class keeps digits, letters, space, ':', '.', '#' and the range '%' to '/'. That
            // range includes parentheses, ',' and '-', so a ')' survives for the bracket check
            // below.
            Regex gstRule = new Regex("[^0-9a-zA-Z :.#%-/]");
            Regex gstRule2 = new Regex("[^0-9.]");
            string[] gstLines = receiptData.Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);

            try
            {
                for (int i = 0; i < gstLines.Length; i++)
                {
                    // Two fixed two-byte control sequences are removed before the character filter
                    // runs.
                    gstLines[i] = gstLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    gstLines[i] = gstLines[i].Replace(System.Text.Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    gstLines[i] = gstRule.Replace(gstLines[i], "");

                    // Lines containing "no." are passed over. Once GST holds a parsed value, later
                    // gst lines are ignored.
                    if ((GST == -1) && gstLines[i].ToLower().Contains("gst") && !gstLines[i].ToLower().Contains("no."))
                    {
                        // The number starts after whichever marker lies furthest right: label end,
                        // colon, '%' or ')'. For "GST 10%: 5.00", labelIndex=3, colon=8 and
                        // percent=7, so subIndex=8 and " 5.00" is parsed, skipping the rate. A
                        // marker that is absent gives IndexOf -1 + 1 = 0, which never wins.
                        int labelIndex = gstLines[i].ToLower().IndexOf("gst") + 3;
                        int colon = gstLines[i].IndexOf(":") + 1;
                        int percentageSign = gstLines[i].IndexOf("%") + 1;
                        int endBracket = gstLines[i].IndexOf(")") + 1;
                        int subIndex = labelIndex;

                        if (colon > labelIndex)
                        {
                            subIndex = colon;
                        }
                        if (percentageSign > subIndex)
                        {
                            subIndex = percentageSign;
                        }
                        if (endBracket > subIndex)
                        {
                            subIndex = endBracket;
                        }

                        // gstRule2 strips everything but digits and dots. A failed TryParse resets
                        // GST to -1, so the next gst line is tried.
                        GST = double.TryParse(gstRule2.Replace(gstLines[i].Substring(subIndex), ""), out double lineGST) ? lineGST : -1;
                    }
                }

                // An exception skips this step, so the method then returns GST as it stood, which
                // can still be -1.
                if (GST == -1)
                {
                    GST = 0; // don't find the gst info from receiptData.
                }
            }
            catch (System.Exception e)
            {
            }

            return GST;
        }

        public static double getGSTByRgx(string receiptData, List<Regex> regices)
        {
            double GST = 0;

            try
            {
                foreach (var regex in regices)
                {
                    if (regex.IsMatch(receiptData))
                    {
                        GST = Convert.ToDouble(regex.Match(receiptData).Groups["gstNumber"].Value);
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
            }

            return GST;
        }

        /// <summary>
        /// Unlike getGSTByRgx, this adds up every match of every regex. Two matches of 1.20 and
        /// 0.80 give 2.00. If a conversion throws, the sum reached so far is returned.
        /// </summary>
        public static double calculateGSTByRgx(string receiptData, List<Regex> regices)
        {
            double GST = 0;

            try
            {
                foreach (var regex in regices)
                {
                    if (regex.IsMatch(receiptData))
                    {
                        var matches = regex.Matches(receiptData);

                        foreach (Match match in matches)
                        {
                            GST += Convert.ToDouble(match.Groups["gstNumber"].Value);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
            }

            return GST;
        }
    }
}
