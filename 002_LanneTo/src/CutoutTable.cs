/*
 * Cutout record for a part: its cutout and unrolled data as byte arrays, an optional project id
 * and the linked ProjectList.
 */
namespace LanneTo
{
    using System;
    
    public partial class CutoutTable
    {
        public string PartID { get; set; }
        public string CutoutID { get; set; }
        public byte[] CutoutData { get; set; }
        public int ID { get; set; }
        public byte[] UnrolledData { get; set; }
        public Nullable<int> ProjectID { get; set; }
    
        public virtual ProjectList ProjectList { get; set; }
    }
}
