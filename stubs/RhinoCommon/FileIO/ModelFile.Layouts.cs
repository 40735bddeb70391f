// Stand-in for the Rhino host API: page views with their details, and block definitions with
// their instances, in the stand-in's model file format (entries in ModelFile.cs). A detail's width
// and height are the model extents its view shows; a block's objects are placed relative to the
// definition's base point.
using System;
using System.Linq;
using Rhino.Display;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    internal static partial class ModelFile
    {
        private static GeometryBase ReadLayoutGeometry(Reading reading, Entry e)
        {
            var args = e.Args;
            switch (e.Kind)
            {
                case "detail":
                    var viewport = new RhinoViewport(e.Option("name") ?? "")
                    {
                        CameraLocation = ParsePoint(args[2]), CameraTarget = ParsePoint(args[3]), CameraUp = new Vector3d(ParsePoint(args[4])),
                        frustumWidth = ParseNumber(args[5]), frustumHeight = ParseNumber(args[6]),
                    };
                    return new DetailView(ParsePoint(args[0]), ParsePoint(args[1])) { viewport = viewport };
                case "instance":
                    var idef = reading.Doc.InstanceDefinitions.Find(args[0]) ?? throw new FormatException("No block " + args[0]);
                    var m = args[1].Split(',').Select(ParseNumber).ToArray();
                    var xform = new Transform();
                    for (int i = 0; i < 16; i++) xform[i / 4, i % 4] = m[i];
                    return new InstanceReferenceGeometry(idef.Id, xform) { definition = idef };
                default: return null;
            }
        }

        private static string LayoutEntry(GeometryBase g)
        {
            switch (g)
            {
                case DetailView d:
                    var box = d.GetBoundingBox(true);
                    var v = d.viewport;
                    return "detail " + P(box.Min) + " " + P(box.Max) + " " + P(v.CameraLocation) + " " + P(v.CameraTarget) + " " + P(new Point3d(v.CameraUp))
                        + " " + D(v.frustumWidth) + " " + D(v.frustumHeight);
                case InstanceReferenceGeometry i:
                    return "instance " + Quote(i.definition.Name) + " " + string.Join(",", Enumerable.Range(0, 16).Select(k => D(i.Xform[k / 4, k % 4])));
                default: return null;
            }
        }
    }
}
