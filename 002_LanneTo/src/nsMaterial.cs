namespace LanneTo
{
    /// <summary>
    /// A plate material with its density.
    /// </summary>
    public partial class nsMaterial
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public double Density { get; set; }
    }
}
