/*
 * Formats and converts doubles independently of the machine's locale.
 */
using System;
using System.Globalization;

namespace LanneTo.Logic.Extensions
{
    public static class DoubleExtensions
    {
        public static string ToStr(this double input)
        {
            return input.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rounds halves to even: 2.5 gives 2, 3.5 gives 4.
        /// </summary>
        public static int ToInt(this double input) => Convert.ToInt32(input, CultureInfo.InvariantCulture);
    }
}
