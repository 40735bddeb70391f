/*
 * One separately tracked stiffener part of a project: name, block, layout and frame, receive,
 * install and owner states, quantity, audit fields, bend radius and end angles, with end types and
 * custom cutouts linked.
 */
using System;
using System.Collections.Generic;

namespace LanneTo
{
    public partial class SeparateStiffenerTable
    {
        public SeparateStiffenerTable()
        {
            // Cutouts start as an empty HashSet, so a new record can take cutouts without a null
            // check.
            this.StiffenerCustomCutout = new HashSet<StiffenerCustomCutout>();
        }
    
        public int ID { get; set; }
        public int ProjectID { get; set; }
        public string PartName { get; set; }
        public int BlockID { get; set; }
        public int LayoutID { get; set; }
        public string ReceiveState { get; set; }
        public string SteelInstallState { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// Nullable, so a part can exist without an owner.
        /// </summary>
        public Nullable<int> OwnerID { get; set; }
        public string OwnerState { get; set; }
        public System.DateTime CreationDate { get; set; }
        public int LastUpdatedBy { get; set; }
        /// <summary>
        /// LastUpdatedDate may be empty even though LastUpdatedBy is a required int.
        /// </summary>
        public Nullable<System.DateTime> LastUpdatedDate { get; set; }
        public string BrepCode { get; set; }
        /// <summary>
        /// Parameter1 and Parameter2 are optional doubles beside BrepCode.
        /// </summary>
        public Nullable<double> Parameter1 { get; set; }
        public Nullable<double> Parameter2 { get; set; }
        public Nullable<int> FrameID { get; set; }
        public double MinBendingRadius { get; set; }
        public double StartingAngle { get; set; }
        public double EndingAngle { get; set; }
        public double StartAngle1 { get; set; }
        public double StartAngle2 { get; set; }
        public double EndAngle1 { get; set; }
        public double EndAngle2 { get; set; }
        /// <summary>
        /// The class holds two StiffenerEndType references, and nothing in it ties either one to
        /// StartEndTypeID or EndEndTypeID.
        /// </summary>
        public Nullable<int> StartEndTypeID { get; set; }
        public Nullable<int> EndEndTypeID { get; set; }
    
        public virtual nsBlock nsBlock { get; set; }
        public virtual ProjectDB ProjectDB { get; set; }
        public virtual nsSeparateBlock nsSeparateBlock { get; set; }
        public virtual StiffenerEndType StiffenerEndType { get; set; }
        public virtual StiffenerEndType StiffenerEndType1 { get; set; }
        public virtual SeparateState SeparateState { get; set; }
        public virtual SeparateState SeparateState1 { get; set; }
        public virtual Enterprise Enterprise { get; set; }
        public virtual ICollection<StiffenerCustomCutout> StiffenerCustomCutout { get; set; }
    }
}
