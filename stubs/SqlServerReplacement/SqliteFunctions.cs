// Part of the SQL Server replacement (SQL Server can't run here; SQLite replaces it):
// SQL functions that the EF6 SQLite provider's SQL uses for string queries but plain SQLite lacks.
using System;
using System.Data.SQLite;
using System.Linq;

namespace SqlServerReplacement
{
    internal static class SqliteFunctions
    {
        /// <summary>Makes the functions known to every SQLite connection opened afterwards.</summary>
        public static void Register()
        {
            SQLiteFunction.RegisterFunction(typeof(CharIndex));
            SQLiteFunction.RegisterFunction(typeof(Reverse));
            SQLiteFunction.RegisterFunction(typeof(LeftStr));
            SQLiteFunction.RegisterFunction(typeof(RightStr));
        }

        private static bool IsNull(object value) => value == null || value is DBNull;

        /// <summary>CHARINDEX(needle, haystack [, start]): 1-based position of needle at or after start, 0 if absent.</summary>
        [SQLiteFunction(Name = "CHARINDEX", Arguments = -1, FuncType = FunctionType.Scalar)]
        private sealed class CharIndex : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args.Length < 2 || args.Take(3).Any(IsNull))
                    return DBNull.Value;
                var needle = Convert.ToString(args[0]);
                var haystack = Convert.ToString(args[1]);
                var start = args.Length > 2 ? Math.Max(Convert.ToInt32(args[2]) - 1, 0) : 0;
                if (start > haystack.Length)
                    return 0L;
                return (long)haystack.IndexOf(needle, start, StringComparison.Ordinal) + 1;
            }
        }

        /// <summary>reverse(text): the characters in reverse order.</summary>
        [SQLiteFunction(Name = "reverse", Arguments = 1, FuncType = FunctionType.Scalar)]
        private sealed class Reverse : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]))
                    return DBNull.Value;
                var chars = Convert.ToString(args[0]).ToCharArray();
                Array.Reverse(chars);
                return new string(chars);
            }
        }

        /// <summary>leftstr(text, count): the first count characters.</summary>
        [SQLiteFunction(Name = "leftstr", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class LeftStr : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                    return DBNull.Value;
                var text = Convert.ToString(args[0]);
                return text.Substring(0, Math.Max(0, Math.Min(Convert.ToInt32(args[1]), text.Length)));
            }
        }

        /// <summary>rightstr(text, count): the last count characters.</summary>
        [SQLiteFunction(Name = "rightstr", Arguments = 2, FuncType = FunctionType.Scalar)]
        private sealed class RightStr : SQLiteFunction
        {
            public override object Invoke(object[] args)
            {
                if (IsNull(args[0]) || IsNull(args[1]))
                    return DBNull.Value;
                var text = Convert.ToString(args[0]);
                var count = Math.Max(0, Math.Min(Convert.ToInt32(args[1]), text.Length));
                return text.Substring(text.Length - count);
            }
        }
    }
}
