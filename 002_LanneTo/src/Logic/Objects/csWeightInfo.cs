/*
 * Plain data holder for one part's weight data: its name, weightKg and lengthM, an extension,
 * start and end cut texts, its material, and three doubles: LCGM, TCGM and VCGM.
 */
namespace LanneTo.Logic.Objects
{
    internal class csWeightInfo
    {
        internal string partName { get; set; }
        internal double weightKg { get; set; }
        internal double lengthM { get; set; }
        internal double extension { get; set; }
        internal string startCut { get; set; }
        internal string endCut { get; set; }
        internal string material { get; set; }
        internal double LCGM { get; set; }
        internal double TCGM { get; set; }
        internal double VCGM { get; set; }
    }
}
