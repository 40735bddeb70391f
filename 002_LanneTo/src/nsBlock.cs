namespace LanneTo
{
    /// <summary>
    /// A block of a steeler project.
    /// </summary>
    public partial class nsBlock
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int ProjectID { get; set; }

        public virtual ProjectList ProjectList { get; set; }
    }
}
