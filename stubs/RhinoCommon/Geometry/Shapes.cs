// Stand-in for the Rhino host API (RhinoCommon): rectangles, circles, arcs and meshes.
// Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    [Serializable]
    public partial struct Rectangle3d
    {
    }

    [Serializable]
    public partial class Mesh : GeometryBase
    {
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;
        public override bool Transform(Transform xform) => true;
    }
}
