/*
 * Groups a cut surface Brep, a cut plane, an axis string and a section curve.
 */
using Rhino.Geometry;

namespace LanneTo.Logic.Objects
{
    internal class csManualCrvSectionInput
    {
        internal Brep CutSurfaceBrep;
        internal Plane CutPlane;
        internal string Axis;
        internal Curve SectionCurve;
    }
}
