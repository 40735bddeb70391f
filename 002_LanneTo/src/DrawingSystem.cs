namespace LanneTo
{
    /// <summary>
    /// A drawing (section) system of a company, such as Structure or Piping.
    /// </summary>
    public partial class DrawingSystem
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public int? AddedBy { get; set; }

        public virtual DraftingCompany DraftingCompany { get; set; }
    }
}
