
/*
 * A named, coded stiffener end type, with AddedBy and ShowTo IDs and two SteelerCompany
 * references.
 */
namespace LanneTo
{
    public class StiffenerEndType
    {
        public int ID { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public int AddedBy { get; set; }
        public int ShowTo { get; set; }

        public virtual SteelerCompany SteelerCompany { get; set; }
        public virtual SteelerCompany SteelerCompany1 { get; set; }
    }
}
