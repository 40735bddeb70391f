namespace LanneTo
{
    /// <summary>
    /// A structure type enabled for a diagram type in a project.
    /// </summary>
    public partial class ndProjectDiagramType
    {
        public int ID { get; set; }
        public int ProjectID { get; set; }
        public int DiagramTypeID { get; set; }
        public int StructureTypeID { get; set; }

        public virtual DraftingProject DraftingProject { get; set; }
        public virtual ndStructureType ndStructureType { get; set; }
    }
}
