// Stand-in for the Rhino host: Rhino's _Dim command as the plug-in scripts it, with two points.
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Runtime;

namespace Rhino
{
    internal static partial class BuiltInCommands
    {
        /// <summary>_Dim first second: a linear dimension between the points in the active view's construction plane.</summary>
        private static Result Dim(RhinoDoc doc)
        {
            if (!Point3d.TryParse(ScriptEngine.NextWord() ?? "", out var first) || !Point3d.TryParse(ScriptEngine.NextWord() ?? "", out var second))
            {
                RhinoApp.WriteLine("Dim: two points expected");
                return Result.Failure;
            }
            var plane = doc.Views.ActiveView?.ActiveViewport.ConstructionPlane() ?? Plane.WorldXY;
            doc.AddDimension(plane, first, second);
            RhinoApp.WriteLine("Dim: added a linear dimension from " + first + " to " + second);
            return Result.Success;
        }
    }
}
