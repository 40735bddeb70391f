namespace LanneTo
{
    /// <summary>
    /// A Rhino object of a drafting standard (layer, linetype, dimension style, icon) stored as
    /// BinaryFormatter data.
    /// </summary>
    public partial class Serialized
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Standard { get; set; }
        public string Type { get; set; }
        public byte[] Data { get; set; }
    }
}
