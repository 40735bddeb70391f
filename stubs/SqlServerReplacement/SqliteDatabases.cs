// Part of the SQL Server replacement (SQL Server can't run here; SQLite replaces it):
// creates the SQLite database files named by the configured connection strings from SQL scripts.
using System;
using System.Configuration;
using System.Data.SQLite;
using System.IO;

namespace SqlServerReplacement
{
    public static class SqliteDatabases
    {
        private static readonly string[] DatabaseNames = { "draftingEntities", "steelerEntities", "generalEntities" };

        /// <summary>
        /// Creates each configured SQLite database file that does not exist yet,
        /// from the script schemaDirectory/&lt;connection string name&gt;.sql.
        /// </summary>
        public static void CreateMissing(string schemaDirectory)
        {
            foreach (ConnectionStringSettings settings in ConfigurationManager.ConnectionStrings)
            {
                if (settings.ProviderName != "System.Data.SQLite" && Array.IndexOf(DatabaseNames, settings.Name) < 0)
                    continue;
                var file = new SQLiteConnectionStringBuilder(settings.ConnectionString).DataSource;
                if (string.IsNullOrEmpty(file) || File.Exists(file))
                    continue;
                Create(file, Path.Combine(schemaDirectory, settings.Name + ".sql"));
            }
        }

        /// <summary>(Re)creates the database file from a script of SQLite statements separated by ';'.</summary>
        public static void Create(string file, string sqlScriptPath)
        {
            var script = File.ReadAllText(sqlScriptPath);
            if (File.Exists(file))
                File.Delete(file);
            var directory = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(directory);
            var connectionString = new SQLiteConnectionStringBuilder { DataSource = file }.ConnectionString;
            using (var connection = new SQLiteConnection(connectionString))
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                using (var command = new SQLiteCommand(script, connection, transaction))
                {
                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
            }
        }
    }
}
