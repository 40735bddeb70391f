// Part of the SQL Server replacement (SQL Server can't run here; SQLite replaces it):
// the EF6 SQLite provider services, with the provider manifest built here because the manifest's own
// constructor calls SQLiteConnection.ParseConnectionString(string,bool,bool), which System.Data.SQLite 2.0.4 lacks.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.SQLite;
using System.Data.SQLite.EF6;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace SqlServerReplacement
{
    internal sealed class SqliteProviderServices : DbProviderServices
    {
        public static readonly SqliteProviderServices Instance = new SqliteProviderServices();

        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        private static readonly DbProviderServices Inner =
            (DbProviderServices)((IServiceProvider)SQLiteProviderFactory.Instance).GetService(typeof(DbProviderServices));

        private static readonly Type ManifestType =
            typeof(SQLiteProviderFactory).Assembly.GetType("System.Data.SQLite.EF6.SQLiteProviderManifest", true);

        private SqliteProviderServices()
        {
        }

        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Inner.GetProviderManifestToken(connection);
        }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            return Inner.CreateCommandDefinition(providerManifest, commandTree);
        }

        /// <summary>Does what SQLiteProviderManifest(string) does, with the parser overload 2.0.4 has.</summary>
        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            var manifest = FormatterServices.GetUninitializedObject(ManifestType);
            var xml = (XmlReader)ManifestType.GetMethod("GetProviderManifest", Hidden).Invoke(null, null);
            typeof(DbXmlEnabledProviderManifest)
                .GetConstructor(Hidden, null, new[] { typeof(XmlReader) }, null)
                .Invoke(manifest, new object[] { xml });
            var options = typeof(SQLiteConnection)
                .GetMethod("ParseConnectionString", Hidden, null, new[] { typeof(string), typeof(bool), typeof(bool), typeof(bool) }, null)
                .Invoke(null, new object[] { manifestToken, false, true, false });
            ManifestType.GetMethod("SetFromOptions", Hidden).Invoke(manifest, new[] { options });
            return (DbProviderManifest)manifest;
        }
    }
}
