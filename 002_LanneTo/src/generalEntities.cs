using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace LanneTo
{
    /// <summary>
    /// The general database: the company codes of the plug-ins. Connects by the name
    /// "generalEntities" in the host's config.
    /// </summary>
    public partial class generalEntities : DbContext
    {
        public generalEntities() : base("name=generalEntities")
        {
        }

        public virtual DbSet<EntityCompanyCode> EntityCompanyCode { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
        }
    }
}
