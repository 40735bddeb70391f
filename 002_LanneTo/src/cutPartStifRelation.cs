/*
 * Links a stiffener to a part by their ids, with an optional collar flag, a cutout type text and
 * references to both related records.
 */
namespace LanneTo
{
    using System;
    
    public partial class cutPartStifRelation
    {
        public int ID { get; set; }
        public int StiffenerID { get; set; }
        public int PartID { get; set; }
        public Nullable<bool> isCollar { get; set; }
        public string CutoutType { get; set; }
    
        public virtual SeparateStiffenerTable SeparateStiffenerTable { get; set; }
        public virtual PartList PartList { get; set; }
    }
}
