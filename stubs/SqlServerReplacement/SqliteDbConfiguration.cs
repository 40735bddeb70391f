// Part of the SQL Server replacement (SQL Server can't run here; SQLite replaces it):
// the EF6 code-based configuration that puts every context on System.Data.SQLite.
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace SqlServerReplacement
{
    /// <summary>Select it with &lt;entityFramework codeConfigurationType="SqlServerReplacement.SqliteDbConfiguration, SqlServerReplacement" /&gt;.</summary>
    public class SqliteDbConfiguration : DbConfiguration
    {
        static SqliteDbConfiguration()
        {
            SqliteFunctions.Register();
        }

        public SqliteDbConfiguration()
        {
            Register("System.Data.SQLite", SQLiteFactory.Instance);
            Register("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            AddInterceptor(new SqliteCommandInterceptor());
        }

        private void Register(string invariantName, DbProviderFactory factory)
        {
            SetProviderFactory(invariantName, factory);
            SetProviderServices(invariantName, SqliteProviderServices.Instance);
            AddDependencyResolver(new SingletonDependencyResolver<IProviderInvariantName>(
                new InvariantName(invariantName), key => key == factory));
        }

        private sealed class InvariantName : IProviderInvariantName
        {
            public InvariantName(string name) { Name = name; }

            public string Name { get; }
        }
    }
}
