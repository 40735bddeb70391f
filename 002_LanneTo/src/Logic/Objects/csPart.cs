/*
 * Plain data holder for a part: its ID, block, part number and thickness.
 */
namespace LanneTo.Logic.Objects
{
    public class csPart
    {
        internal string PartID { get; set; }
        internal string Block { get; set; }
        internal string PartNumber { get; set; }
        internal double Thickness { get; set; }
    }
}
