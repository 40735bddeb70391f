// Stand-in for the Rhino host API (RhinoCommon): intersections of the simple forms the stand-in
// holds (polyline curves, planes, planar polygon Breps). Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public static partial class Intersection
    {
    }
}
