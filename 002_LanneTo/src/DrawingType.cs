namespace LanneTo
{
    /// <summary>
    /// A drawing type of a company, numbered under its parent type, with the yacht type and the
    /// classification societies it applies to.
    /// </summary>
    public partial class DrawingType
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int Number { get; set; }
        public int? AddedBy { get; set; }
        public int ParentNumber { get; set; }
        public string ParentName { get; set; }
        public string YachtType { get; set; }
        public bool CE { get; set; }
        public bool RINA { get; set; }
        public bool BV { get; set; }

        public virtual DraftingCompany DraftingCompany { get; set; }
    }
}
