/*
 * Maps the drafting database's tables to entity sets through Entity Framework 6. OnModelCreating
 * keeps table names equal to class names and declares the foreign keys. Rows owned by a company
 * link to DraftingCompany through an optional AddedBy, while frames, scenes, diagram types and
 * assemblies require their project. Required links keep EF's default cascade delete, except the
 * two SubAssembly links, which turn it off.
 */
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace LanneTo
{
    /// <summary>
    /// The drafting database: companies, shipyards, projects with their frames, scenes, drawing
    /// systems and types, assemblies and the drafting standards. Connects by the name
    /// "draftingEntities" in the host's config.
    /// </summary>
    public partial class draftingEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes EF take the connection string from the config only; a missing
        /// entry throws instead of falling back to a database named by convention.
        /// </summary>
        public draftingEntities() : base("name=draftingEntities")
        {
        }

        public virtual DbSet<Assembly> Assembly { get; set; }
        public virtual DbSet<AssemblyPart> AssemblyPart { get; set; }
        public virtual DbSet<DraftingCompany> DraftingCompany { get; set; }
        public virtual DbSet<DraftingFrame> DraftingFrame { get; set; }
        public virtual DbSet<DraftingParameter> DraftingParameter { get; set; }
        public virtual DbSet<DraftingProject> DraftingProject { get; set; }
        public virtual DbSet<DraftingShipyard> DraftingShipyard { get; set; }
        public virtual DbSet<DraftingUser> DraftingUser { get; set; }
        public virtual DbSet<DrawingSystem> DrawingSystem { get; set; }
        public virtual DbSet<DrawingType> DrawingType { get; set; }
        public virtual DbSet<SaveScene> SaveScene { get; set; }
        public virtual DbSet<Serialized> Serialized { get; set; }
        public virtual DbSet<SubAssembly> SubAssembly { get; set; }
        public virtual DbSet<ndDiagramType> ndDiagramType { get; set; }
        public virtual DbSet<ndProjectDiagramType> ndProjectDiagramType { get; set; }
        public virtual DbSet<ndStructureType> ndStructureType { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // With pluralizing removed, each set maps to a table of its own singular name, e.g.
            // DraftingUser to table DraftingUser rather than DraftingUsers.
            modelBuilder.Conventions.Remove<PluralizingTableNameConvention>();
            // AddedBy is the company that a row belongs to.
            modelBuilder.Entity<DraftingProject>().HasOptional(r => r.DraftingCompany).WithMany(r => r.DraftingProject).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<DraftingProject>().HasRequired(r => r.DraftingShipyard).WithMany(r => r.DraftingProject).HasForeignKey(r => r.ShipyardID);
            modelBuilder.Entity<DraftingShipyard>().HasOptional(r => r.DraftingCompany).WithMany(r => r.DraftingShipyard).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<DraftingUser>().HasOptional(r => r.DraftingCompany).WithMany(r => r.DraftingUser).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<DrawingSystem>().HasOptional(r => r.DraftingCompany).WithMany(r => r.DrawingSystem).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<DrawingType>().HasOptional(r => r.DraftingCompany).WithMany(r => r.DrawingType).HasForeignKey(r => r.AddedBy);
            modelBuilder.Entity<DraftingFrame>().HasRequired(r => r.DraftingProject).WithMany(r => r.DraftingFrame).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<SaveScene>().HasRequired(r => r.DraftingProject).WithMany(r => r.SaveScene).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<ndProjectDiagramType>().HasRequired(r => r.DraftingProject).WithMany(r => r.ndProjectDiagramType).HasForeignKey(r => r.ProjectID);
            // WithMany() has no argument because a structure type keeps no collection of project
            // rows. DiagramTypeID has no navigation, so EF keeps it as a plain column with no link
            // to ndDiagramType.
            modelBuilder.Entity<ndProjectDiagramType>().HasRequired(r => r.ndStructureType).WithMany().HasForeignKey(r => r.StructureTypeID);
            modelBuilder.Entity<Assembly>().HasRequired(r => r.DraftingProject).WithMany(r => r.Assembly).HasForeignKey(r => r.ProjectID);
            modelBuilder.Entity<AssemblyPart>().HasRequired(r => r.Assembly).WithMany(r => r.AssemblyPart).HasForeignKey(r => r.AssemblyID);
            // Assembly is the master end of a nesting link, Assembly1 the child end.
            modelBuilder.Entity<SubAssembly>().HasRequired(r => r.Assembly).WithMany(r => r.SubAssembly).HasForeignKey(r => r.MasterAssemblyID).WillCascadeOnDelete(false);
            // Both ends point at Assembly. With cascade on, an assembly delete would reach
            // SubAssembly by two paths, which SQL Server refuses when the schema is created.
            // Neither link cascades, so nesting rows have to be removed before the assembly they
            // name.
            modelBuilder.Entity<SubAssembly>().HasRequired(r => r.Assembly1).WithMany(r => r.SubAssembly1).HasForeignKey(r => r.ChildAssemblyID).WillCascadeOnDelete(false);
        }
    }
}
