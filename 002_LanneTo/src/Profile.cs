/*
 * A profile row for a block: plane, curve and end-point geometry stored as byte arrays, cut names
 * and optional extensions at each end, plus material and profile type links.
 */
using System;

namespace LanneTo
{
    public class Profile
    {
        public int ID { get; set; }
        public int ProfileID { get; set; }
        public int BlockID { get; set; }
        public byte[] PlaneData { get; set; }
        public byte[] CurveData { get; set; }
        public int MaterialID { get; set; }
        public int Number { get; set; }
        public byte[] StartPointData { get; set; }
        public byte[] EndPointData { get; set; }
        public string StartCut { get; set; }
        public string EndCut { get; set; }
        /// <summary>
        /// Nullable, so a missing extension is distinct from zero.
        /// </summary>
        public Nullable<double> StartExtension { get; set; }
        public Nullable<double> EndExtension { get; set; }

        public virtual nsBlock nsBlock { get; set; }
        public virtual nsMaterial nsMaterial { get; set; }
        public virtual ProfileTypes ProfileTypes { get; set; }
    }
}
