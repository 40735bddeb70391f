/*
 * Shared static database settings: connection string parts, a phrase and a company id that starts
 * at -1.
 */
using System.Data.SqlClient;

namespace LanneTo
{
    internal class csDbConfig
    {
        internal static string baseStr = "";
        internal static string encryptedStr;
        internal static string phrase;

        internal static string generalBaseStr = "";
        internal static string steelerBaseStr = "";

        internal static int CompanyID = -1;
    }
}
