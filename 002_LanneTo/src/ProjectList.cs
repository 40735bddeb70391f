/*
 * Holds one project list record: scalar values such as ProjectName, Lenght, Beam, BlockCount and
 * CompanyID, an optional CreateDate, one SteelerCompany reference and nine collections of related
 * items. The constructor fills each collection with an empty HashSet, so each one can be iterated
 * or added to at once. The SteelerCompany reference stays null until it is set.
 */
using System;
using System.Collections.Generic;

namespace LanneTo
{
    public class ProjectList
    {
        public ProjectList()
        {
            // A HashSet keeps one copy of items that its element type treats as equal, so adding a
            // duplicate has no effect.
            this.CurveTable = new HashSet<CurveTable>();
            this.CutoutTable = new HashSet<CutoutTable>();
            this.Marker = new HashSet<Marker>();
            this.nsBlock = new HashSet<nsBlock>();
            this.PartList = new HashSet<PartList>();
            this.Plate = new HashSet<Plate>();
            this.SeparateStiffenerTable = new HashSet<SeparateStiffenerTable>();
            this.SurfaceTable = new HashSet<SurfaceTable>();
            this.SteelerFrame = new HashSet<SteelerFrame>();
        }
    
        public int ID { get; set; }
        public string ProjectName { get; set; }
        public double Lenght { get; set; }
        public double Beam { get; set; }
        public double Draught { get; set; }
        public int BlockCount { get; set; }
        public double Mastori { get; set; }
        public double FrameSpacing { get; set; }
        public string HullNumber { get; set; }
        public string Number { get; set; }
        public int CompanyID { get; set; }
        public string Shipyard { get; set; }
        /// <summary>
        /// Null when no creation date is known. The other scalars default to zero, or to null for
        /// strings.
        /// </summary>
        public Nullable<System.DateTime> CreateDate { get; set; }
    
        public virtual ICollection<CurveTable> CurveTable { get; set; }
        public virtual ICollection<CutoutTable> CutoutTable { get; set; }
        public virtual ICollection<Marker> Marker { get; set; }
        public virtual ICollection<nsBlock> nsBlock { get; set; }
        public virtual ICollection<PartList> PartList { get; set; }
        public virtual ICollection<Plate> Plate { get; set; }
        public virtual SteelerCompany SteelerCompany { get; set; }
        public virtual ICollection<SeparateStiffenerTable> SeparateStiffenerTable { get; set; }
        public virtual ICollection<SurfaceTable> SurfaceTable { get; set; }
        public virtual ICollection<SteelerFrame> SteelerFrame { get; set; }
    }
}
