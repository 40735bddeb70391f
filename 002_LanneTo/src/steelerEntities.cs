/*
 * Maps the steeler database's tables to entity sets through Entity Framework 6. OnModelCreating
 * keeps table names equal to class names, leaves four types out of the model and declares the
 * foreign keys by hand. Projects belong to a SteelerCompany. Curves, cutouts, surfaces and
 * stiffeners may exist without a project, while markers, blocks, frames and parts require one.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace LanneTo
{
    /// <summary>
    /// The steeler database: steel projects with their parts, stiffeners, profiles, curves,
    /// markers, blocks and frames. Connects by the name "steelerEntities" in the host's config.
    /// </summary>
    public partial class steelerEntities : DbContext
    {
        public steelerEntities() : base("name=steelerEntities")
        {
        }

        public virtual DbSet<CurveTable> CurveTable { get; set; }
        public virtual DbSet<CutoutTable> CutoutTable { get; set; }
        public virtual DbSet<Marker> Marker { get; set; }
        public virtual DbSet<PartList> PartList { get; set; }
        public virtual DbSet<Profile> Profile { get; set; }
        public virtual DbSet<ProfileTypes> ProfileTypes { get; set; }
        public virtual DbSet<ProjectList> ProjectList { get; set; }
        public virtual DbSet<SeparateStiffenerTable> SeparateStiffenerTable { get; set; }
        public virtual DbSet<SteelerCompany> SteelerCompany { get; set; }
        public virtual DbSet<SteelerFrame> SteelerFrame { get; set; }
        public virtual DbSet<SurfaceTable> SurfaceTable { get; set; }
        public virtual DbSet<nsBlock> nsBlock { get; set; }
        public virtual DbSet<nsMaterial> nsMaterial { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // Reached only through navigations that the plug-in never reads.
            modelBuilder.Ignore<Plate>();
            // Ignoring a type also leaves out the navigation properties that point to it, so EF
            // never loads those navigations.
            modelBuilder.Ignore<Thickness>();
            modelBuilder.Ignore<StiffenerEndType>();
            modelBuilder.Ignore<cutPartStifRelation>();
            modelBuilder.Entity<ProjectList>().HasRequired(r => r.SteelerCompany).WithMany(r => r.ProjectList).HasForeignKey(r => r.CompanyID);
            modelBuilder.Entity<CurveTable>().HasOptional(r => r.ProjectList).WithMany(r => r.CurveTable).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<CutoutTable>().HasOptional(r => r.ProjectList).WithMany(r => r.CutoutTable).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<SurfaceTable>().HasOptional(r => r.ProjectList).WithMany(r => r.SurfaceTable).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<Marker>().HasRequired(r => r.ProjectList).WithMany(r => r.Marker).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<nsBlock>().HasRequired(r => r.ProjectList).WithMany(r => r.nsBlock).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<SteelerFrame>().HasRequired(r => r.ProjectList).WithMany(r => r.SteelerFrame).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<PartList>().HasRequired(r => r.ProjectList).WithMany(r => r.PartList).HasForeignKey(r => r.ProjectID);
            // MaterialID is a nullable int, so a part may have no material; nsMaterial keeps no
            // collection of parts.
            modelBuilder.Entity<PartList>().HasOptional(r => r.nsMaterial).WithMany().HasForeignKey(r => r.MaterialID);
            // PartListID refers to the stiffener's part. PartList has no collection of stiffeners,
            // which is why WithMany() takes no argument.
            modelBuilder.Entity<SeparateStiffenerTable>().HasRequired(r => r.PartList).WithMany().HasForeignKey(r => r.PartListID);
            // A stiffener thus reaches its project both directly and through its part. Being
            // optional, this link does not cascade, so deletes reach a stiffener only through
            // PartList.
            modelBuilder.Entity<SeparateStiffenerTable>().HasOptional(r => r.ProjectList).WithMany(r => r.SeparateStiffenerTable).HasForeignKey(r => r.ProjectID);
            // StiffenerCustomCutout has no DbSet. This link brings it into the model, so its rows
            // are read through SeparateStiffenerTable.StiffenerCustomCutout.
            modelBuilder.Entity<StiffenerCustomCutout>().HasRequired(r => r.SeparateStiffenerTable).WithMany(r => r.StiffenerCustomCutout).HasForeignKey(r => r.StiffenerID);
            // ProfileID is the key of the profile's type, not the profile's own ID.
            modelBuilder.Entity<Profile>().HasRequired(r => r.ProfileTypes).WithMany(r => r.Profile).HasForeignKey(r => r.ProfileID);
            modelBuilder.Entity<Profile>().HasRequired(r => r.nsBlock).WithMany().HasForeignKey(r => r.BlockID);
            modelBuilder.Entity<Profile>().HasRequired(r => r.nsMaterial).WithMany().HasForeignKey(r => r.MaterialID);
            // AddedBy is the company that made a profile type, ShowTo the company it is shown to.
            modelBuilder.Entity<ProfileTypes>().HasOptional(r => r.SteelerCompany).WithMany(r => r.ProfileTypes).HasForeignKey(r => r.AddedBy);
            // With two links between the same types, EF cannot pair the navigations itself. Each
            // pair is tied to its column here: ProfileTypes1 goes with ShowTo.
            modelBuilder.Entity<ProfileTypes>().HasOptional(r => r.SteelerCompany1).WithMany(r => r.ProfileTypes1).HasForeignKey(r => r.ShowTo);
        }
    }
}
