namespace LanneTo
{
    /// <summary>
    /// A kind of structure part that a diagram can show.
    /// </summary>
    public partial class ndStructureType
    {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
