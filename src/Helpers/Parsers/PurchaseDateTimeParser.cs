using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using System.Globalization;

using Retailer.Models;

namespace Retailer.Helpers.Parsers
{
    class PurchaseDateTimeParser
    {
        /// <summary>
        /// The first line that parses ends the search; a parse error stops the whole scan and
        /// returns MinValue.
        /// </summary>
        public static DateTime getPurchaseDateTime(string receiptData)
        {
            DateTime purchaseDateTime = DateTime.MinValue;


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

                    // A candidate line needs ':' and '/', no "reprint" in any case, and the
                    // current year's four digits, so a receipt printed in an earlier year is never
                    // matched here.
                    if (purchaseDateTime == DateTime.MinValue &&
                        receiptLines[i].Contains(":") &&
                        receiptLines[i].Contains("/") &&
                        !receiptLines[i].ToLower().Contains("reprint"))
                    {
                        if (receiptLines[i].Contains(DateTime.Now.Year.ToString()))
                        {
                            string dateTimeString = "";
                            string[] receiptLinesWords = receiptLines[i].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // Only words before the last two are checked, so the year word has two
                            // words after it: "12/03/2024 2:05 P" yields all three. If the year
                            // sits in the last two words, the string stays empty and Parse throws.
                            for (int j = 0; j < receiptLinesWords.Length - 2; j++)
                            {
                                if (receiptLinesWords[j].Contains(DateTime.Now.Year.ToString()))
                                {
                                    dateTimeString = receiptLinesWords[j] + " " + receiptLinesWords[j + 1] + " " + receiptLinesWords[j + 2];
                                    break;
                                }
                            }

                            // A bare 'A' or 'P' is completed to "AM" or "PM" so DateTime.Parse can
                            // read it; Parse orders day and month by the current culture.
                            if (dateTimeString.EndsWith("A") || dateTimeString.EndsWith("P"))
                            {
                                dateTimeString += "M";
                            }

                            purchaseDateTime = DateTime.Parse(dateTimeString);

                        }
                    }
                }
            }
            catch(Exception )
            {
            }


            return purchaseDateTime;

        }

        /// <summary>
        /// Every matching pattern is applied in list order, so the last one decides. Each pattern
        /// needs named groups day, month, year, hour, minute, second and tt. An exception stops
        /// later patterns but keeps an earlier result.
        /// </summary>
        public static DateTime getPurchaseDateTimeByRgx(string receiptData, List<Regex> regices)
        {
            DateTime purchaseDateTime = DateTime.MinValue;

            try
            {
                foreach (Regex pattern in regices)
                {
                    if (pattern.IsMatch(receiptData))
                    {
                        Match match = pattern.Match(receiptData);
                        string day = ToDoubleNumberString(match.Groups["day"].Value);
                        string month = ToDoubleNumberString(ToNumberMonth(match.Groups["month"].Value));
                        string year = match.Groups["year"].Value;
                        string minute = ToDoubleNumberString(match.Groups["minute"].Value);
                        string second = ToDoubleNumberString(match.Groups["second"].Value);
                        string TT = match.Groups["tt"].Value.ToUpper();
                        int hour = Convert.ToInt32(match.Groups["hour"].Value);
                        // Converts 12-hour readings to 24-hour: 2 PM gives 14, 12 AM gives 0 and
                        // 12 PM stays 12. With no tt, the hour is used as printed.
                        if ((TT == "P" || TT == "PM") && hour < 12)
                        {
                            hour += 12;
                        }
                        else if ((TT == "A" || TT == "AM") && hour == 12)
                        {
                            hour = 0;
                        }
                        string hourString = ToDoubleNumberString(hour.ToString());

                        // Example: day "5", month "Mar", year "2024", hour "2", minute "05", an
                        // empty second and tt "pm" give "03/05/2024 14:05:00". The year group must
                        // hold four digits to satisfy yyyy.
                        string pdtString = string.Format("{0}/{1}/{2} {3}:{4}:{5}", month, day, year, hourString, minute, second);
                        Console.WriteLine("pdt string: " + pdtString);
                        purchaseDateTime = System.DateTime.ParseExact(pdtString, "MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        Console.WriteLine("PDT: " + purchaseDateTime.ToString());
                    }
                }
            }
            catch (Exception )
            {
            }


            return purchaseDateTime;
        }

        /// <summary>
        /// Both patterns need a bare '\n' on each side, so a date on the first line, on an
        /// unterminated last line, or followed by '\r' is not found.
        /// </summary>
        public static DateTime getPurchaseDateTimeByRgx(string receiptData)
        {
            DateTime purchaseDateTime = DateTime.MinValue;

            // Each pattern must match a whole line in yyyy/m/d HH:mm:ss form, or d/m/yyyy h:mm:ss
            // AM/PM form; the date is then read in that form.
            Regex patternYearStart = new Regex(@"\n[0-9]{4}/[1-2]?[0-9]/[1-3]?[0-9] [0-2][0-9](:[0-5][0-9]){2}\n");
            Regex patternDayStart = new Regex(@"\n[1-3]?[0-9]/[1-2]?[0-9]/[0-9]{4} [0-2]?[0-9](:[0-5][0-9]){2} (A|P)M\n");


            // When both patterns match, the second is applied last and its result is returned.
            List<Regex> patterns = new List<Regex> { patternYearStart, patternDayStart };

            try
            {
                foreach (Regex pattern in patterns)
                {
                    if (pattern.IsMatch(receiptData))
                    {
                        Match match = pattern.Match(receiptData);
                        // Trim drops the surrounding newlines and both formats are tried on each
                        // match; text that fits neither throws, which keeps the earlier result.
                        purchaseDateTime = DateTime.ParseExact(match.Value.Trim(), new[] { "yyyy/M/d HH:mm:ss", "d/M/yyyy h:mm:ss tt" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
                    }
                }
            }
            catch (Exception)
            {
            }


            return purchaseDateTime;
        }

        /// <summary>
        /// Pads to two characters: "" gives "00", "7" gives "07", and longer strings come back
        /// unchanged.
        /// </summary>
        public static string ToDoubleNumberString(string str)
        {
            int numberOfCharacter = str.Length;

            switch (numberOfCharacter)
            {
                case 0:
                    return "00";
                case 1:
                    return "0" + str;
                default:
                    return str;
            }
        }

        /// <summary>
        /// Matches on the first three letters in any case, so "September" and "SEP" both give "9";
        /// anything else, such as a numeric "03", is returned unchanged.
        /// </summary>
        public static string ToNumberMonth(string str)
        {
            string lowerCaseMonthString = str.ToLower();
            if (lowerCaseMonthString.Length > 3)
            {
                lowerCaseMonthString = lowerCaseMonthString.Substring(0, 3);
            }

            switch (lowerCaseMonthString)
            {
                case "jan":
                    return "1";
                case "feb":
                    return "2";
                case "mar":
                    return "3";
                case "apr":
                    return "4";
                case "may":
                    return "5";
                case "jun":
                    return "6";
                case "jul":
                    return "7";
                case "aug":
                    return "8";
                case "sep":
                    return "9";
                case "oct":
                    return "10";
                case "nov":
                    return "11";
                case "dec":
                    return "12";
                default:
                    return str;
            }
        }
    }
}
