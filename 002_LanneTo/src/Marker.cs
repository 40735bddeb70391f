namespace LanneTo
{
    /// <summary>
    /// A marking line of one part (or stiffener) drawn on the part that contains it.
    /// </summary>
    public partial class Marker
    {
        public int ID { get; set; }
        public string markingPartID { get; set; }
        public string containerPartID { get; set; }
        public bool fromStiffener { get; set; }
        public string markingPartCustomName { get; set; }
        public int ProjectID { get; set; }

        public virtual ProjectList ProjectList { get; set; }
    }
}
