/*
 * Captures a view's camera direction, location and target, its name and its RhinoView. It also
 * holds cpEnabled and six doubles, paired by X, Y and Z.
 */
namespace LanneTo.Logic.Objects
{
    using Rhino.Display;
    using Rhino.Geometry;

    internal class csViewInfo
    {
        internal Vector3d cameraDirection { get; set; }
        internal Point3d cameraLocation { get; set; }
        internal Point3d cameraTarget { get; set; }
        internal string viewName { get; set; }
        internal RhinoView view { get; set; }
        internal bool cpEnabled { get; set; }
        internal double cpX1 { get; set; }
        internal double cpX2 { get; set; }
        internal double cpY1 { get; set; }
        internal double cpY2 { get; set; }
        internal double cpZ1 { get; set; }
        internal double cpZ2 { get; set; }
    }
}
