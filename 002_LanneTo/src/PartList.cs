using System;

namespace LanneTo
{
    /// <summary>
    /// A plate part of a steeler project with its block, thickness, material, weight and centre of
    /// gravity in metres.
    /// </summary>
    public partial class PartList
    {
        public int ID { get; set; }
        public string PartID { get; set; }
        public string BlockNo { get; set; }
        public int ProjectID { get; set; }
        public Nullable<double> Thickness { get; set; }
        public Nullable<double> Weight { get; set; }
        public Nullable<double> lcgM { get; set; }
        public Nullable<double> tcgM { get; set; }
        public Nullable<double> vcgM { get; set; }
        public Nullable<int> MaterialID { get; set; }

        public virtual ProjectList ProjectList { get; set; }
        public virtual nsMaterial nsMaterial { get; set; }
    }
}
