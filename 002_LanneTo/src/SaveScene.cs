using System;

namespace LanneTo
{
    /// <summary>
    /// A saved scene of a project: the systems shown, the view direction and the clipping box
    /// (x1..z2), with the serialized model points of the scene.
    /// </summary>
    public partial class SaveScene
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Systems { get; set; }
        public string LookingTo { get; set; }
        public DateTime Date { get; set; }
        public int ProjectID { get; set; }
        public double x1 { get; set; }
        public double x2 { get; set; }
        public double y1 { get; set; }
        public double y2 { get; set; }
        public double z1 { get; set; }
        public double z2 { get; set; }
        public string BlockName { get; set; }
        public byte[] ModelPoints { get; set; }
        public byte[] PointList { get; set; }

        public virtual DraftingProject DraftingProject { get; set; }
    }
}
