// Stand-in for the Rhino host API: texts and leaders in the stand-in's model file format.
//   text <origin x,y,z> <text> [height] [attributes]   a text on the world XY plane moved to the origin
//   leader <text> <x,y,z> <x,y,z> ... [attributes]      a leader through the points, its text at the last
// A line break in a text is written \n.
// Texts and leaders take the current dimension style, as when added by the plug-in.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    internal static partial class ModelFile
    {
        private static GeometryBase ReadAnnotation(RhinoDoc doc, string kind, List<string> args)
        {
            AnnotationBase annotation;
            switch (kind)
            {
                case "text":
                    annotation = new TextEntity { Plane = new Plane(ParsePoint(args[0]), Vector3d.XAxis, Vector3d.YAxis) };
                    annotation.ApplyStyle(doc.DimStyles.Current);
                    annotation.Text = args[1].Replace("\\n", "\n");
                    if (args.Count > 2) annotation.TextHeight = double.Parse(args[2], inv);
                    return annotation;
                case "leader":
                    annotation = new Leader { Points3D = args.Skip(1).Select(ParsePoint).ToArray() };
                    annotation.ApplyStyle(doc.DimStyles.Current);
                    annotation.Text = args[0].Replace("\\n", "\n");
                    return annotation;
                default: return null;
            }
        }

        /// <summary>Line breaks of a text are kept as \n on its one line in the file.</summary>
        private static string Line1(string text) => text.Replace("\r", "").Replace("\n", "\\n");

        private static string AnnotationEntry(GeometryBase g)
        {
            switch (g)
            {
                case TextEntity t: return "text " + P(t.Plane.Origin) + " " + Quote(Line1(t.Text)) + " " + D(t.TextHeight);
                case Leader l: return "leader " + Quote(Line1(l.Text)) + " " + string.Join(" ", l.Points3D.Select(P));
                default: return null;
            }
        }
    }
}
