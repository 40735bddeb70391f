/*
 * Curve record for a part: its curve and unrolled data as byte arrays, an optional project id and
 * the linked ProjectList.
 */
namespace LanneTo
{
    using System;
    
    public partial class CurveTable
    {
        public string PartID { get; set; }
        public string CurveID { get; set; }
        public byte[] CurveData { get; set; }
        public int ID { get; set; }
        public byte[] UnrolledData { get; set; }
        public Nullable<int> ProjectID { get; set; }
    
        public virtual ProjectList ProjectList { get; set; }
    }
}
