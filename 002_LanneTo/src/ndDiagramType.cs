namespace LanneTo
{
    /// <summary>
    /// A kind of scale diagram.
    /// </summary>
    public partial class ndDiagramType
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
