/*
 * Plain data classes that describe database rows and are handled through System.Data.Entity. Each
 * class holds scalar column values, and relations are exposed as virtual navigation properties,
 * which Entity Framework needs in order to put lazy-loading proxies in their place. Constructors
 * set every collection navigation to an empty HashSet, so a new instance can take related rows
 * without a null check. Several pairs of classes declare the same columns: Shipyard and Shipyards,
 * User and Users, and Version and Versions.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;


namespace LanneTo
{
    /// <summary>
    /// Row for one stiffener of a part. Unlike the other classes here it is not partial, so every
    /// member it has is declared in this block.
    /// </summary>
    public class SeparateStiffenerTable
    {
        /// <summary>
        /// Both child collections start empty, so a new stiffener can have cutouts or relations
        /// added before it is saved.
        /// </summary>
        public SeparateStiffenerTable()
        {
            this.cutPartStifRelation = new HashSet<cutPartStifRelation>();
            this.StiffenerCustomCutout = new HashSet<StiffenerCustomCutout>();
        }
        public string PartID { get; set; }
        public string ProfileType { get; set; }
        public string Throw { get; set; }
        public string InOut { get; set; }
        /// <summary>
        /// The reference curve is kept as raw bytes, and nothing in this class reads or writes
        /// their contents.
        /// </summary>
        public byte[] refCurve { get; set; }
        public int StiffenerID { get; set; }
        public int ID { get; set; }
        public int PartListID { get; set; }
        public bool onSweepLine { get; set; }
        /// <summary>
        /// The project key can be null, so a stiffener row does not need a project; ProjectList is
        /// the matching navigation.
        /// </summary>
        public Nullable<int> ProjectID { get; set; }
        public Nullable<int> StartPos { get; set; }
        public Nullable<int> EndPos { get; set; }
        public string RefCrvAxis { get; set; }
        public string StartCutType { get; set; }
        public string EndCutType { get; set; }
        public double? facePlateMoveAmount { get; set; }
        public string Orientation { get; set; }
        public string LimberCutType { get; set; }
        public double? Extension { get; set; }
        public int? Number { get; set; }
        public double? ExtensionStart { get; set; }
        /// <summary>
        /// The double StartPosV2 and EndPosV2 sit beside the int StartPos and EndPos, and nothing
        /// here keeps the two pairs in step.
        /// </summary>
        public Nullable<double> StartPosV2 { get; set; }
        public Nullable<double> EndPosV2 { get; set; }
        public Nullable<double> NeutralAxisLength { get; set; }
        public string Document { get; set; }
        public string CustomName { get; set; }
        public string CustomNameType { get; set; }

        /// <summary>
        /// Virtual so the collection can be replaced by a lazy-loading proxy when the row is read
        /// from the context.
        /// </summary>
        public virtual ICollection<cutPartStifRelation> cutPartStifRelation { get; set; }
        public virtual PartList PartList { get; set; }
        public virtual ProjectList ProjectList { get; set; }
        public virtual ICollection<StiffenerCustomCutout> StiffenerCustomCutout { get; set; }
    }
    
    public partial class Shipyard
    {
        /// <summary>
        /// Shipyards has these same four columns, and no conversion between the two classes is
        /// declared.
        /// </summary>
        public int ID { get; set; }
        public string Name { get; set; }
        public int ServerID { get; set; }
        public string UiName { get; set; }
    }
    
    public partial class Shipyards
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int ServerID { get; set; }
        public string UiName { get; set; }
    }
    
    public partial class SteelerCompany
    {
        /// <summary>
        /// All seven collections start empty. ProfileTypes, Thickness and StiffenerEndType each
        /// appear twice because the related type refers to a company through two separate
        /// navigations, as Thickness does with SteelerCompany and SteelerCompany1.
        /// </summary>
        public SteelerCompany()
        {
            this.ProjectList = new HashSet<ProjectList>();
            this.ProfileTypes = new HashSet<ProfileTypes>();
            this.ProfileTypes1 = new HashSet<ProfileTypes>();
            this.Thickness = new HashSet<Thickness>();
            this.Thickness1 = new HashSet<Thickness>();
            this.StiffenerEndType = new HashSet<StiffenerEndType>();
            this.StiffenerEndType1 = new HashSet<StiffenerEndType>();
        }

        public int ID { get; set; }
        public string Name { get; set; }

        public virtual ICollection<ProjectList> ProjectList { get; set; }
        public virtual ICollection<ProfileTypes> ProfileTypes { get; set; }
        public virtual ICollection<ProfileTypes> ProfileTypes1 { get; set; }
        public virtual ICollection<Thickness> Thickness { get; set; }
        public virtual ICollection<Thickness> Thickness1 { get; set; }
        public virtual ICollection<StiffenerEndType> StiffenerEndType { get; set; }
        public virtual ICollection<StiffenerEndType> StiffenerEndType1 { get; set; }
    }
    
    public partial class SurfaceTable
    {
        public string PartID { get; set; }
        /// <summary>
        /// Surface and unroll geometry are opaque byte arrays, and SurfaceID is a text key that is
        /// separate from the integer ID.
        /// </summary>
        public byte[] SurfaceData { get; set; }
        public byte[] UnrollData { get; set; }
        public string SurfaceID { get; set; }
        public int ID { get; set; }
        public Nullable<int> ProjectID { get; set; }

        public virtual ProjectList ProjectList { get; set; }
    }

    public partial class Thickness
    {
        public int ID { get; set; }
        /// <summary>
        /// The value is text and carries the suffix because C# does not allow a member to share the
        /// name of its enclosing class.
        /// </summary>
        public string Thickness1 { get; set; }
        /// <summary>
        /// Both are nullable company keys, so a thickness row may have neither set.
        /// </summary>
        public Nullable<int> AddedBy { get; set; }
        public Nullable<int> ShowTo { get; set; }

        public virtual SteelerCompany SteelerCompany { get; set; }
        public virtual SteelerCompany SteelerCompany1 { get; set; }
    }
    
    public partial class Types
    {
        public int ID { get; set; }
        public string Type { get; set; }
        public string Code { get; set; }
    }
    
    public partial class User
    {
        /// <summary>
        /// Users declares the same three columns.
        /// </summary>
        public int ID { get; set; }
        public string FullName { get; set; }
        public string FirstLetters { get; set; }
    }
    
    public partial class Users
    {
        public int ID { get; set; }
        public string FullName { get; set; }
        public string FirstLetters { get; set; }
    }
    
    public partial class Version
    {
        /// <summary>
        /// Number is a string, so any ordering of versions done on it is textual. For example, "10"
        /// sorts before "9".
        /// </summary>
        public string Plugin { get; set; }
        public string Number { get; set; }
        public string Info { get; set; }
        public int ID { get; set; }
    }
    
    public partial class Versions
    {
        public int ID { get; set; }
        public string Plugin { get; set; }
        public string Number { get; set; }
        public string Info { get; set; }
    }
}
