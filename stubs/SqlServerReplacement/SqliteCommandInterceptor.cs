// Part of the SQL Server replacement (SQL Server can't run here; SQLite replaces it):
// the EF6 SQLite provider's inserts call last_rows_affected(), which the SQLite behind System.Data.SQLite 2.0.4
// does not have; SQLite's changes() gives the same count.
using System.Data.Common;
using System.Data.Entity.Infrastructure.Interception;

namespace SqlServerReplacement
{
    internal sealed class SqliteCommandInterceptor : DbCommandInterceptor
    {
        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext)
        {
            Mend(command);
        }

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext)
        {
            Mend(command);
        }

        public override void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext)
        {
            Mend(command);
        }

        private static void Mend(DbCommand command)
        {
            if (command.CommandText != null && command.CommandText.Contains("last_rows_affected()"))
                command.CommandText = command.CommandText.Replace("last_rows_affected()", "changes()");
        }
    }
}
