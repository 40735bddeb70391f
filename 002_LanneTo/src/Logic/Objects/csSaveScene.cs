/*
 * Plain data holder for a named scene with a System string and six doubles, paired by x, y and z.
 */
namespace LanneTo.Logic.Objects
{
    internal class csSaveScene
    {
        internal string Name { get; set; }
        internal string System { get; set; }
        internal double x1 { get; set; }
        internal double x2 { get; set; }
        internal double y1 { get; set; }
        internal double y2 { get; set; }
        internal double z1 { get; set; }
        internal double z2 { get; set; }
    }
}
