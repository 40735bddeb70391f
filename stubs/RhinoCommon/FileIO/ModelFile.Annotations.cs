// Stand-in for the Rhino host API: dimension styles, texts, leaders, linear dimensions and text
// dots in the stand-in's model file format (entries and options in ModelFile.cs). An annotation
// takes its style's settings (the current style when the file names none), then the height, scale
// and font the entry gives; its plane lies along world X and Y unless axes are given. A line break
// in a text is written \n.
using System;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    internal static partial class ModelFile
    {
        private static void ReadDimStyle(RhinoDoc doc, Entry e)
        {
            var style = new DimensionStyle { Name = e.Args[0], TextHeight = ParseNumber(e.Args[1]), DimensionScale = ParseNumber(e.Args[2]) };
            if (e.Option("font") != null) style.Font = ParseFont(e.Option("font"));
            doc.DimStyles.Add(style, false);
        }

        private static string DimStyleEntry(DimensionStyle style) =>
            "dimstyle " + Quote(style.Name) + " " + D(style.TextHeight) + " " + D(style.DimensionScale) + " " + Quote("font=" + FontWord(style.Font));

        private static string FontWord(Font font) => font.FamilyName + (font.Bold ? ";bold" : "") + (font.Italic ? ";italic" : "");

        private static Font ParseFont(string word)
        {
            var parts = word.Split(';');
            return new Font(parts[0], parts.Contains("bold"), parts.Contains("italic"));
        }

        private static Plane ReadPlane(Point3d origin, Entry e) => e.Option("xaxis") == null ? new Plane(origin, Vector3d.XAxis, Vector3d.YAxis)
            : new Plane(origin, new Vector3d(ParsePoint(e.Option("xaxis"))), new Vector3d(ParsePoint(e.Option("yaxis"))));

        /// <summary>The style (by name, else the current one), then the height, scale and font the entry gives.</summary>
        private static T WithOptions<T>(RhinoDoc doc, T annotation, Entry e) where T : AnnotationBase
        {
            annotation.ApplyStyle((e.Option("style") == null ? null : doc.DimStyles.FindName(e.Option("style"))) ?? doc.DimStyles.Current);
            if (e.Option("height") != null) annotation.TextHeight = ParseNumber(e.Option("height"));
            if (e.Option("scale") != null) annotation.DimensionScale = ParseNumber(e.Option("scale"));
            if (e.Option("font") != null) annotation.Font = ParseFont(e.Option("font"));
            return annotation;
        }

        private static GeometryBase ReadAnnotation(RhinoDoc doc, Entry e)
        {
            var args = e.Args;
            switch (e.Kind)
            {
                case "text":
                    var text = WithOptions(doc, new TextEntity { Plane = ReadPlane(ParsePoint(args[0]), e) }, e);
                    text.Text = args[1].Replace("\\n", "\n");
                    if (args.Count > 2) text.TextHeight = ParseNumber(args[2]);
                    if (e.Option("justification") != null) text.Justification = (TextJustification)Enum.Parse(typeof(TextJustification), e.Option("justification"), true);
                    return text;
                case "leader":
                    var leader = WithOptions(doc, new Leader { Plane = ReadPlane(Point3d.Origin, e), Points3D = args.Skip(1).Select(ParsePoint).ToArray() }, e);
                    leader.Text = args[0].Replace("\\n", "\n");
                    return leader;
                case "dimension":
                    var plane = ReadPlane(ParsePoint(args[0]), e);
                    Point2d OnPlane(string word)
                    {
                        plane.ClosestParameter(ParsePoint(word), out double x, out double y);
                        return new Point2d(x, y);
                    }
                    var dimension = WithOptions(doc, new LinearDimension(plane, OnPlane(args[0]), OnPlane(args[1]), OnPlane(args[2])), e);
                    dimension.Text = e.Option("text")?.Replace("\\n", "\n");
                    return dimension;
                case "textdot":
                    return new TextDot(args[1].Replace("\\n", "\n"), ParsePoint(args[0]));
                default: return null;
            }
        }

        /// <summary>Line breaks of a text are kept as \n on its one line in the file.</summary>
        private static string Line1(string text) => text.Replace("\r", "").Replace("\n", "\\n");

        private static string AnnotationOptions(RhinoDoc doc, AnnotationBase a)
        {
            var style = doc.DimStyles.FirstOrDefault(s => s.Id == a.DimensionStyleId);
            var line = (style == null ? "" : " " + Quote("style=" + style.Name)) + " scale=" + D(a.DimensionScale) + " " + Quote("font=" + FontWord(a.Font));
            if (a.Plane.XAxis != Vector3d.XAxis || a.Plane.YAxis != Vector3d.YAxis) line += " xaxis=" + P(new Point3d(a.Plane.XAxis)) + " yaxis=" + P(new Point3d(a.Plane.YAxis));
            return line;
        }

        private static string AnnotationEntry(RhinoDoc doc, GeometryBase g)
        {
            switch (g)
            {
                case TextEntity t:
                    return "text " + P(t.Plane.Origin) + " " + Quote(Line1(t.Text)) + " " + D(t.TextHeight) + AnnotationOptions(doc, t)
                        + (t.Justification == TextJustification.BottomLeft ? "" : " justification=" + t.Justification);
                case Leader l:
                    return "leader " + Quote(Line1(l.Text)) + " " + string.Join(" ", l.Points3D.Select(P)) + " height=" + D(l.TextHeight) + AnnotationOptions(doc, l);
                case LinearDimension d:
                    d.Get3dPoints(out var e1, out var e2, out _, out _, out var onLine, out _);
                    return "dimension " + P(e1) + " " + P(e2) + " " + P(onLine) + " height=" + D(d.TextHeight)
                        + (d.textOverride == null ? "" : " " + Quote("text=" + Line1(d.textOverride))) + AnnotationOptions(doc, d);
                case TextDot dot: return "textdot " + P(dot.Point) + " " + Quote(Line1(dot.Text));
                default: return null;
            }
        }
    }
}
