/*
 * Formats integers as text that does not depend on the machine's locale.
 */
using System.Globalization;

namespace LanneTo.Logic.Extensions
{
    internal static class IntegerExtensions
    {
        internal static string ToStr(this int input)
        {
            return input.ToString(CultureInfo.InvariantCulture);
        }
    }
}
