// Stand-in for the Rhino host API: the stand-in's own plain model file format, used for .3dm
// and .dwg paths alike by -_Open, -_Save, -_Export, -import and File3dm.Read.
//
// One line per entry; words split on white space, "double quotes" keep spaces; # starts a comment.
//   layer <full path> [color=<name or r,g,b>]
//   string <key> <value>                 document string (doc.Strings)
//   notes <text>                         document notes
//   point <x,y,z> [attributes]
//   line <x,y,z> <x,y,z> [attributes]
//   polyline <x,y,z> <x,y,z> ... [attributes]
//   clippingplane <origin x,y,z> <normal x,y,z> <width> <height> [attributes]
//   text <origin x,y,z> <text> [height] [attributes]        (ModelFile.Annotations.cs)
//   leader <text> <x,y,z> <x,y,z> ... [attributes]
// Attributes: name=<name> layer=<full path> mode=normal|locked|hidden user:<key>=<value>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    internal static partial class ModelFile
    {
        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        internal static string Quote(string s) => s.Length == 0 || s.Any(c => char.IsWhiteSpace(c) || c == '#') ? "\"" + s + "\"" : s;
        private static string P(Point3d p) => p.ToString();
        private static string D(double d) => d.ToString("R", inv);

        private static Point3d ParsePoint(string word)
        {
            if (!Point3d.TryParse(word, out var p)) throw new FormatException("Not a point: " + word);
            return p;
        }

        private static int LayerIndex(RhinoDoc doc, string path)
        {
            int index = doc.Layers.FindByFullPath(path, -1);
            if (index >= 0) return index;
            var parts = path.Split(new[] { "::" }, StringSplitOptions.None);
            Guid parent = Guid.Empty;
            for (int i = 0; i < parts.Length; i++)
            {
                var sub = string.Join("::", parts.Take(i + 1));
                index = doc.Layers.FindByFullPath(sub, -1);
                if (index < 0) index = doc.Layers.Add(new Layer { Name = parts[i], ParentLayerId = parent });
                parent = doc.Layers[index].Id;
            }
            return index;
        }

        internal static Color ParseColor(string s)
        {
            var parts = s.Split(',');
            if (parts.Length == 3) return Color.FromArgb(int.Parse(parts[0], inv), int.Parse(parts[1], inv), int.Parse(parts[2], inv));
            return Color.FromName(s);
        }

        /// <summary>Reads the file's entries into the document.</summary>
        public static void Read(RhinoDoc doc, string path)
        {
            int lineNo = 0;
            foreach (var raw in File.ReadAllLines(path))
            {
                lineNo++;
                var hash = raw.IndexOf('#');
                var words = Runtime.ScriptEngine.Split(hash >= 0 && !raw.Substring(0, hash).Contains('"') ? raw.Substring(0, hash) : raw);
                if (words.Count == 0) continue;
                try { ReadEntry(doc, words); }
                catch (Exception ex) { throw new FormatException(path + ":" + lineNo + ": " + ex.Message, ex); }
            }
        }

        private static void ReadEntry(RhinoDoc doc, List<string> words)
        {
            var kind = words[0].ToLowerInvariant();
            var args = words.Skip(1).Where(w => !IsAttribute(w)).ToList();
            var attrWords = words.Skip(1).Where(IsAttribute).ToList();
            switch (kind)
            {
                case "layer":
                    int li = LayerIndex(doc, args[0]);
                    foreach (var a in attrWords)
                        if (a.StartsWith("color=", StringComparison.OrdinalIgnoreCase)) doc.Layers[li].Color = ParseColor(a.Substring(6));
                    return;
                case "string":
                    doc.Strings.SetString(args[0], args.Count > 1 ? args[1] : "");
                    return;
                case "notes":
                    doc.Notes = string.Join(" ", args).Replace("\\n", "\n");
                    return;
            }
            GeometryBase geometry;
            switch (kind)
            {
                case "point": geometry = new Geometry.Point(ParsePoint(args[0])); break;
                case "line": geometry = new LineCurve(ParsePoint(args[0]), ParsePoint(args[1])); break;
                case "polyline": geometry = new PolylineCurve(args.Select(ParsePoint)); break;
                case "box": geometry = Brep.CreateFromBox(new BoundingBox(ParsePoint(args[0]), ParsePoint(args[1]))); break;
                case "clippingplane":
                    geometry = new ClippingPlaneSurface(new Plane(ParsePoint(args[0]), new Vector3d(ParsePoint(args[1]))),
                        double.Parse(args[2], inv), double.Parse(args[3], inv));
                    break;
                default: geometry = ReadAnnotation(doc, kind, args) ?? throw new FormatException("Unknown entry: " + words[0]); break;
            }
            var attributes = new ObjectAttributes { LayerIndex = doc.Layers.CurrentLayerIndex };
            foreach (var a in attrWords)
            {
                int eq = a.IndexOf('=');
                string key = a.Substring(0, eq), value = a.Substring(eq + 1);
                if (key.StartsWith("user:", StringComparison.OrdinalIgnoreCase)) attributes.SetUserString(key.Substring(5), value);
                else if (key.Equals("name", StringComparison.OrdinalIgnoreCase)) attributes.Name = value;
                else if (key.Equals("layer", StringComparison.OrdinalIgnoreCase)) attributes.LayerIndex = LayerIndex(doc, value);
                else if (key.Equals("mode", StringComparison.OrdinalIgnoreCase)) attributes.Mode = (ObjectMode)Enum.Parse(typeof(ObjectMode), value, true);
            }
            doc.Objects.Add(geometry, attributes);
        }

        private static bool IsAttribute(string word)
        {
            int eq = word.IndexOf('=');
            if (eq <= 0) return false;
            var key = word.Substring(0, eq).ToLowerInvariant();
            return key == "name" || key == "layer" || key == "mode" || key == "color" || key.StartsWith("user:");
        }

        /// <summary>Writes the document (or only the given objects) in the stand-in's format.</summary>
        public static void Write(RhinoDoc doc, string path, IEnumerable<RhinoObject> objects, bool saveNotes)
        {
            var sb = new StringBuilder();
            foreach (var layer in doc.Layers)
                sb.AppendLine("layer " + Quote(layer.FullPath) + " color=" + layer.Color.R + "," + layer.Color.G + "," + layer.Color.B);
            foreach (var kv in doc.Strings.All)
                sb.AppendLine("string " + Quote(kv.Key) + " " + Quote(kv.Value));
            if (saveNotes && !string.IsNullOrEmpty(doc.Notes))
                sb.AppendLine("notes " + Quote(doc.Notes.Replace("\r", "").Replace("\n", "\\n")));
            foreach (var o in objects ?? doc.Objects)
            {
                var entry = Entry(o.Geometry);
                if (entry == null) continue;
                var a = o.Attributes;
                var line = entry + " layer=" + Quote(doc.Layers[a.LayerIndex].FullPath);
                if (!string.IsNullOrEmpty(a.Name)) line += " " + Quote("name=" + a.Name);
                if (a.Mode != ObjectMode.Normal) line += " mode=" + a.Mode.ToString().ToLowerInvariant();
                var us = a.GetUserStrings();
                foreach (string key in us) line += " " + Quote("user:" + key + "=" + us[key]);
                sb.AppendLine(line);
            }
            var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        private static string Entry(GeometryBase g)
        {
            switch (g)
            {
                case Geometry.Point pt: return "point " + P(pt.Location);
                case ClippingPlaneSurface cp:
                    return "clippingplane " + P(cp.Plane.Origin) + " " + P(new Point3d(cp.Plane.ZAxis)) + " " + D(cp.U.Length) + " " + D(cp.V.Length);
                case LineCurve lc: return "line " + P(lc.Line.From) + " " + P(lc.Line.To);
                case Curve c when c.TryGetPolyline(out var pl): return "polyline " + string.Join(" ", pl.Select(P));
                default: return AnnotationEntry(g);
            }
        }
    }
}
