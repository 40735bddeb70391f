using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LanneTo.Logic.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Replaces every number in the text with its inch value and keeps the surrounding text,
        /// e.g. "25.4 x 10" becomes "1.000 inch x 0.394 inch". A minus sign is not matched, so it
        /// stays in front of the converted number.
        /// </summary>
        public static string ToInchDim(this string input)
        {
            // Regex to find numbers in the mm.
            var output = Regex.Replace(input, @"\d+(\.\d+)?", match =>
            {
                // One number found...
                // Parse it to get the mm value.
                var mm = double.Parse(match.Value, CultureInfo.InvariantCulture);

                // Convert the value to inch dims.
                return Math.Round(mm * 0.0393701, 3).ToString("F3", CultureInfo.InvariantCulture) + " inch";
            });


            return output;
        }


        /// <summary>
        /// Returns NaN instead of throwing on text that does not parse, and on null. Callers must
        /// test with double.IsNaN, because NaN never equals itself.
        /// </summary>
        public static double ToNum(this string input)
        {
            try
            {
                return double.Parse(input, CultureInfo.InvariantCulture);
            }
            catch
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Null gives 0, and text with a decimal point throws FormatException.
        /// </summary>
        public static int ToInt(this string input)
            => Convert.ToInt32(input, CultureInfo.InvariantCulture);
    }
}
