/*
 * Reads a receipt's total amount and returns -1 when none is found. getTotal scans cleaned lines
 * for a total keyword. getTotalByRgx reads a named group from patterns the caller supplies.
 * calculateTotalByRgx adds up every payment match and subtracts change. All three swallow
 * exceptions and return what they held at that point.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

using Retailer.Models;

namespace Retailer.Helpers.Parsers
{
    class TotalParser
    {
        public static double getTotal(string receiptData)
        {
            double totalAmount = -1;


            receiptData = receiptData.Replace("\r\n", "\n");
            Regex patternBadCharacters = new Regex("[^0-9a-zA-Z :.#%-/]");
            Regex patternNumber = new Regex("[^0-9.]");


            string[] receiptLines = receiptData.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                for (int i = 0; i < receiptLines.Length; i++)
                {
                    receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 97 }), "");
                    receiptLines[i] = receiptLines[i].Replace(Encoding.ASCII.GetString(new byte[] { 27, 105 }), "");
                    receiptLines[i] = patternBadCharacters.Replace(receiptLines[i], "");

                    // Only the first line with "total" and none of "sub", "discount" or "qty" (any
                    // case) is used, and only while the result is still -1.
                    if (totalAmount == -1 &&
                        receiptLines[i].ToLower().Contains("total") &&
                        !receiptLines[i].ToLower().Contains("sub") &&
                        !receiptLines[i].ToLower().Contains("discount") &&
                        !receiptLines[i].ToLower().Contains("qty"))
                    {
                        // The number is read from after the word "total", with every character
                        // that is not a digit or '.' removed. Example: "TOTAL $12.50" gives 12.50. A
                        // line with no number there is passed over.
                        int expectNumberStartIndex = receiptLines[i].ToLower().IndexOf("total") + 5;
                        totalAmount = double.TryParse(patternNumber.Replace(receiptLines[i].Substring(expectNumberStartIndex), ""), out double lineTotal) ? lineTotal : -1;
                    }
                }
            }
            catch (Exception )
            {
            }


            return totalAmount;

        }

        /// <summary>
        /// Each pattern must define a named group totalNumber. Only its first match is read, and
        /// the last matching pattern in the list decides. '-' is kept, so a negative amount
        /// survives.
        /// </summary>
        public static double getTotalByRgx(string receiptData, List<Regex> regices)
        {
            Regex patternNumber = new Regex("[^-0-9.]");
            double totalAmount = -1;

            try
            {
                foreach (Regex pattern in regices)
                {
                    if (pattern.IsMatch(receiptData))
                    {
                        Match match = pattern.Match(receiptData);
                        totalAmount = Convert.ToDouble(patternNumber.Replace(match.Groups["totalNumber"].Value, ""));
                    }
                }
            }
            catch (Exception )
            {
            }


            return totalAmount;
        }

        /// <summary>
        /// Sums over every match of every matching pattern, starting from 0 at the first match. A
        /// totalNumber is subtracted when paymentMethod is exactly "CHANGE" and added otherwise:
        /// "CASH 50.00" and "CHANGE 7.50" give 42.50. An unparsable number stops the sum and
        /// returns the partial result.
        /// </summary>
        public static double calculateTotalByRgx(string receiptData, List<Regex> regices)
        {
            Regex patternNumber = new Regex("[^-0-9.]");
            double totalAmount = -1;

            try
            {
                foreach (Regex pattern in regices)
                {
                    if (pattern.IsMatch(receiptData))
                    {
                        foreach (Match match in pattern.Matches(receiptData))
                        {
                            if (totalAmount == -1)
                            {
                                totalAmount = 0;
                            }


                            if (match.Groups["paymentMethod"].Value == "CHANGE")
                            {
                                totalAmount -= Convert.ToDouble(patternNumber.Replace(match.Groups["totalNumber"].Value, ""));
                            }
                            else
                            {
                                totalAmount += Convert.ToDouble(patternNumber.Replace(match.Groups["totalNumber"].Value, ""));
                            }
                        }
                    }
                }
            }
            catch (Exception )
            {
            }


            return totalAmount;
        }


    }
}
