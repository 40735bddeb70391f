/*
 * Two field-only data holders. The first ties a project and diagram to a structure type, with an
 * enabled flag. The second carries a project's numeric dimensions, some of them nullable, its
 * identifiers and its names.
 */
using Rhino;



namespace LanneTo.Logic.Objects
{
    internal class csDiagramPartType
    {
        internal int projId;
        internal int diagramId;
        internal int structureTypeID;
        internal string structureTypeName;
        internal bool isEnabled;
    }
    internal class csProject
    {
        
        internal System.Nullable<double> FrameSpacing;
        internal double Length;
        internal double Beam;
        internal double Draught;
        internal System.Nullable<int> xMin;
        internal int zMin;
       
        internal int mastori;
        internal int ServerID;
        internal string Name;
        internal string ShipyardName;
    }
}
