/*
 * Plain data holder for a drawing type: its ID, who added it, its number, its parent's number and
 * name, the yacht type, and three boolean flags.
 */
namespace LanneTo.Logic.Objects
{
    internal class csDrawingType
    {
        internal int ID { get; set; }
        internal int AddedBy { get; set; }
        internal int Number { get; set; }
        internal int ParentNumber { get; set; }
        internal string Name { get; set; }
        internal string YachtType { get; set; }
        internal string ParentName { get; set; }
        internal bool CE { get; set; }
        internal bool RINA { get; set; }
        internal bool BV { get; set; }
    }
}
