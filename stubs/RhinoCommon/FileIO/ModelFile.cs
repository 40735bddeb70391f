// Stand-in for the Rhino host API: the stand-in's own plain model file format, used for .3dm
// and .dwg paths alike by -_Open, -_Save, -_Export, -import and File3dm.Read. It keeps what the
// stand-in's document holds, as the document holds it (committed attributes and geometry).
//
// One line per entry; words split on white space, "double quotes" keep spaces; # starts a comment.
// A word key=value is an option (the keys below); the other words are the entry's own, in order.
//   linetype <name>                      a linetype of the document's table
//   layer <full path> [color=<name or r,g,b>] [linetype=<name>]
//   dimstyle <name> <text height> <dimension scale> [font=<font>]    a dimension style (ModelFile.Annotations.cs)
//   string <key> <value>                 document string (doc.Strings)
//   notes <text>                         document notes
//   page <name>                          a page view (layout); page=<n> puts an object on the file's n-th page
//   block <name>                         a block definition; block=<name> puts an object in it (ModelFile.Layouts.cs)
//   point <x,y,z> [attributes]
//   line <x,y,z> <x,y,z> [attributes]
//   polyline <x,y,z> <x,y,z> ... [attributes]
//   brep face <x,y,z> ... [hole <x,y,z> ...] face ... [attributes]   planar polygon faces, each with its holes
//   box <x,y,z> <x,y,z> [attributes]     a box Brep between two corners (read only: written as a brep)
//   clippingplane <origin x,y,z> <normal x,y,z> <width> <height> [attributes]
//   hatch [attributes]
//   text <origin x,y,z> <text> [height] [annotation options] [justification=<name>] [attributes]  (ModelFile.Annotations.cs)
//   leader <text> <x,y,z> <x,y,z> ... [height=<h>] [annotation options] [attributes]
//   dimension <x,y,z> <x,y,z> <x,y,z> [height=<h>] [text=<text>] [annotation options] [attributes]
//                                        a linear dimension: its two definition points and a point on its line
//   textdot <x,y,z> <text> [attributes]
//   detail <corner x,y,z> <corner x,y,z> <camera x,y,z> <target x,y,z> <up x,y,z> <width> <height> [attributes]
//                                        a detail of a page: its page rectangle and the view it shows (ModelFile.Layouts.cs)
//   instance <block name> <m00,m01,...,m33> [attributes]     a block instance and its transform, row by row
// Annotation options: style=<dimension style> scale=<dimension scale> font=<family>[;bold][;italic]
//   xaxis=<x,y,z> yaxis=<x,y,z> (the plane's axes; world X and Y when left out).
// Attributes: name=<name> layer=<full path> mode=normal|locked|hidden color=<r,g,b> (object colour)
//   linetype=<name> (object linetype) page=<n> group=<name> (one word a group; a new group of the
//   document when read) block=<name> user:<key>=<value> geometry:<key>=<value> (the geometry's user strings)
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.FileIO
{
    internal static partial class ModelFile
    {
        private static readonly CultureInfo inv = CultureInfo.InvariantCulture;

        internal static string Quote(string s) => s.Length == 0 || s.Any(c => char.IsWhiteSpace(c) || c == '#') ? "\"" + s + "\"" : s;
        private static string P(Point3d p) => D(p.X) + "," + D(p.Y) + "," + D(p.Z);
        private static string D(double d) => d.ToString("R", inv);
        private static string C(Color c) => c.R + "," + c.G + "," + c.B;

        private static Point3d ParsePoint(string word)
        {
            if (!Point3d.TryParse(word, out var p)) throw new FormatException("Not a point: " + word);
            return p;
        }

        private static double ParseNumber(string word) => double.Parse(word, inv);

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

        /// <summary>One entry of a file: its kind, its own words in order, and its options.</summary>
        private class Entry
        {
            public string Kind;
            public readonly List<string> Args = new List<string>();
            public readonly List<KeyValuePair<string, string>> Options = new List<KeyValuePair<string, string>>();
            /// <summary>The value of the option, or null when the entry has none.</summary>
            public string Option(string key) => Options.LastOrDefault(o => o.Key == key).Value;
        }

        /// <summary>What one reading keeps between entries: the file's pages in order, its groups and the block definitions it made.</summary>
        private class Reading
        {
            public RhinoDoc Doc;
            public readonly List<RhinoPageView> Pages = new List<RhinoPageView>();
            public readonly Dictionary<string, List<Guid>> Groups = new Dictionary<string, List<Guid>>();
            public readonly HashSet<InstanceDefinition> Blocks = new HashSet<InstanceDefinition>();
        }

        private static readonly string[] optionKeys = { "name", "layer", "mode", "color", "linetype", "page", "group", "block", "style", "scale", "height", "font", "xaxis", "yaxis", "justification", "text" };

        /// <summary>The number of words an entry of this kind takes as its own, whatever they hold (texts may hold '=').</summary>
        private static int OwnWords(string kind)
        {
            switch (kind)
            {
                case "notes": return int.MaxValue;
                case "text": case "textdot": case "string": return 2;
                case "leader": case "layer": case "linetype": case "dimstyle": case "page": case "block": case "instance": return 1;
                default: return 0;
            }
        }

        private static Entry Parse(List<string> words)
        {
            var entry = new Entry { Kind = words[0].ToLowerInvariant() };
            int own = OwnWords(entry.Kind);
            foreach (var word in words.Skip(1))
            {
                int eq = word.IndexOf('=');
                var key = eq > 0 ? word.Substring(0, eq).ToLowerInvariant() : "";
                if (entry.Args.Count < own || !(optionKeys.Contains(key) || key.StartsWith("user:") || key.StartsWith("geometry:")))
                    entry.Args.Add(word);
                else
                    entry.Options.Add(new KeyValuePair<string, string>(key.StartsWith("user:") || key.StartsWith("geometry:") ? word.Substring(0, eq) : key, word.Substring(eq + 1)));
            }
            return entry;
        }

        /// <summary>Reads the file's entries into the document.</summary>
        public static void Read(RhinoDoc doc, string path)
        {
            var reading = new Reading { Doc = doc };
            int lineNo = 0;
            foreach (var raw in File.ReadAllLines(path))
            {
                lineNo++;
                var hash = raw.IndexOf('#');
                var words = Runtime.ScriptEngine.Split(hash >= 0 && !raw.Substring(0, hash).Contains('"') ? raw.Substring(0, hash) : raw);
                if (words.Count == 0) continue;
                try { ReadEntry(reading, Parse(words)); }
                catch (Exception ex) { throw new FormatException(path + ":" + lineNo + ": " + ex.Message, ex); }
            }
            foreach (var ids in reading.Groups.Values) doc.Groups.Add(ids);
        }

        private static void ReadEntry(Reading reading, Entry e)
        {
            var doc = reading.Doc;
            var args = e.Args;
            switch (e.Kind)
            {
                case "linetype":
                    doc.Linetypes.Add(new Linetype { Name = args[0] });
                    return;
                case "layer":
                    var layer = doc.Layers[LayerIndex(doc, args[0])];
                    if (e.Option("color") != null) layer.Color = ParseColor(e.Option("color"));
                    if (e.Option("linetype") != null) layer.LinetypeIndex = doc.Linetypes.FindName(e.Option("linetype")).Index;
                    return;
                case "dimstyle":
                    ReadDimStyle(doc, e);
                    return;
                case "string":
                    doc.Strings.SetString(args[0], args.Count > 1 ? args[1] : "");
                    return;
                case "notes":
                    doc.Notes = string.Join(" ", args).Replace("\\n", "\n");
                    return;
                case "page":
                    reading.Pages.Add(doc.Views.AddPageView(args[0], 0, 0));
                    return;
                case "block":
                    int index = doc.InstanceDefinitions.Add(args[0], "", Point3d.Origin, new GeometryBase[0], null);
                    if (index >= 0) reading.Blocks.Add(doc.InstanceDefinitions[index]);
                    return;
            }
            var geometry = ReadGeometry(reading, e) ?? throw new FormatException("Unknown entry: " + e.Kind);
            var attributes = ReadAttributes(reading, e, geometry);
            var block = e.Option("block");
            if (block != null)
            {
                // Objects of a block the document already had (an import) stay out: the document's block is kept.
                var idef = doc.InstanceDefinitions.Find(block) ?? throw new FormatException("No block " + block);
                if (reading.Blocks.Contains(idef)) idef.objects.Add((geometry, attributes));
                return;
            }
            var id = doc.Objects.Add(geometry, attributes);
            foreach (var group in e.Options.Where(o => o.Key == "group").Select(o => o.Value))
            {
                if (!reading.Groups.TryGetValue(group, out var ids)) reading.Groups[group] = ids = new List<Guid>();
                ids.Add(id);
            }
        }

        private static GeometryBase ReadGeometry(Reading reading, Entry e)
        {
            var args = e.Args;
            switch (e.Kind)
            {
                case "point": return new Geometry.Point(ParsePoint(args[0]));
                case "line": return new LineCurve(ParsePoint(args[0]), ParsePoint(args[1]));
                case "polyline": return new PolylineCurve(args.Select(ParsePoint));
                case "box": return Brep.CreateFromBox(new BoundingBox(ParsePoint(args[0]), ParsePoint(args[1])));
                case "brep": return ReadBrep(args);
                case "clippingplane":
                    return new ClippingPlaneSurface(new Plane(ParsePoint(args[0]), new Vector3d(ParsePoint(args[1]))), ParseNumber(args[2]), ParseNumber(args[3]));
                case "hatch": return new Hatch();
                default: return ReadAnnotation(reading.Doc, e) ?? ReadLayoutGeometry(reading, e);
            }
        }

        /// <summary>Faces of polygon loops: "face" starts a face, "hole" a hole of the face before it.</summary>
        private static Brep ReadBrep(List<string> args)
        {
            var brep = new Brep();
            List<Point3d> loop = null;
            foreach (var word in args)
            {
                if (word.Equals("face", StringComparison.OrdinalIgnoreCase)) brep.faceLoops.Add(loop = new List<Point3d>());
                else if (word.Equals("hole", StringComparison.OrdinalIgnoreCase)) brep.HolesOf(brep.faceLoops.Count - 1).Add(loop = new List<Point3d>());
                else if (loop == null) throw new FormatException("A brep starts with face");
                else loop.Add(ParsePoint(word));
            }
            return brep;
        }

        private static ObjectAttributes ReadAttributes(Reading reading, Entry e, GeometryBase geometry)
        {
            var doc = reading.Doc;
            var attributes = new ObjectAttributes { LayerIndex = doc.Layers.CurrentLayerIndex };
            foreach (var option in e.Options)
            {
                string key = option.Key, value = option.Value;
                if (key.StartsWith("user:", StringComparison.OrdinalIgnoreCase)) attributes.SetUserString(key.Substring(5), value);
                else if (key.StartsWith("geometry:", StringComparison.OrdinalIgnoreCase)) geometry.SetUserString(key.Substring(9), value);
                else if (key == "name") attributes.Name = value;
                else if (key == "layer") attributes.LayerIndex = LayerIndex(doc, value);
                else if (key == "mode") attributes.Mode = (ObjectMode)Enum.Parse(typeof(ObjectMode), value, true);
                else if (key == "color")
                {
                    attributes.ObjectColor = ParseColor(value);
                    attributes.ColorSource = ObjectColorSource.ColorFromObject;
                }
                else if (key == "linetype")
                {
                    attributes.LinetypeIndex = doc.Linetypes.FindName(value).Index;
                    attributes.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject;
                }
                else if (key == "page") attributes.ViewportId = reading.Pages[int.Parse(value, inv) - 1].MainViewport.Id;
            }
            return attributes;
        }

        /// <summary>Writes the document (or only the given objects) in the stand-in's format.</summary>
        public static void Write(RhinoDoc doc, string path, IEnumerable<RhinoObject> objects, bool saveNotes)
        {
            var written = (objects ?? doc.Objects).ToList();
            var sb = new StringBuilder();
            foreach (var linetype in doc.Linetypes)
                sb.AppendLine("linetype " + Quote(linetype.Name));
            foreach (var layer in doc.Layers)
                sb.AppendLine("layer " + Quote(layer.FullPath) + " color=" + C(layer.Color)
                    + (layer.LinetypeIndex >= 0 ? " " + Quote("linetype=" + doc.Linetypes[layer.LinetypeIndex].Name) : ""));
            foreach (var style in doc.DimStyles)
                sb.AppendLine(DimStyleEntry(style));
            foreach (var kv in doc.Strings.All)
                sb.AppendLine("string " + Quote(kv.Key) + " " + Quote(kv.Value));
            if (saveNotes && !string.IsNullOrEmpty(doc.Notes))
                sb.AppendLine("notes " + Quote(doc.Notes.Replace("\r", "").Replace("\n", "\\n")));
            // An export keeps the pages its objects lie on; a save keeps them all.
            var pages = doc.Views.GetPageViews().Where(p => objects == null || written.Any(o => o.committedAttributes.ViewportId == p.MainViewport.Id)).ToList();
            foreach (var page in pages)
                sb.AppendLine("page " + Quote(page.PageName));
            for (int i = 0; i < doc.InstanceDefinitions.Count; i++)
            {
                var idef = doc.InstanceDefinitions[i];
                sb.AppendLine("block " + Quote(idef.Name));
                foreach (var (geometry, attributes) in idef.objects)
                    AppendObject(sb, doc, geometry, attributes, pages, " " + Quote("block=" + idef.Name));
            }
            foreach (var o in written)
                AppendObject(sb, doc, o.DocumentGeometry, o.committedAttributes, pages, "");
            var dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        private static void AppendObject(StringBuilder sb, RhinoDoc doc, GeometryBase geometry, ObjectAttributes a, List<RhinoPageView> pages, string end)
        {
            var entry = GeometryEntry(doc, geometry);
            if (entry == null) return;
            var line = entry + " layer=" + Quote(doc.Layers[a.LayerIndex].FullPath);
            if (!string.IsNullOrEmpty(a.Name)) line += " " + Quote("name=" + a.Name);
            if (a.Mode != ObjectMode.Normal) line += " mode=" + a.Mode.ToString().ToLowerInvariant();
            if (a.ColorSource == ObjectColorSource.ColorFromObject) line += " color=" + C(a.ObjectColor);
            if (a.LinetypeSource == ObjectLinetypeSource.LinetypeFromObject) line += " " + Quote("linetype=" + doc.Linetypes[a.LinetypeIndex].Name);
            int page = pages.FindIndex(p => p.MainViewport.Id == a.ViewportId);
            if (page >= 0) line += " page=" + (page + 1);
            foreach (var group in a.GetGroupList() ?? new int[0])
                line += " " + Quote("group=" + doc.Groups.FindIndex(group)?.Name);
            var us = a.GetUserStrings();
            foreach (string key in us) line += " " + Quote("user:" + key + "=" + us[key]);
            us = geometry.GetUserStrings();
            foreach (string key in us) line += " " + Quote("geometry:" + key + "=" + us[key]);
            sb.AppendLine(line + end);
        }

        private static string GeometryEntry(RhinoDoc doc, GeometryBase g)
        {
            switch (g)
            {
                case Geometry.Point pt: return "point " + P(pt.Location);
                case ClippingPlaneSurface cp:
                    return "clippingplane " + P(cp.Plane.Origin) + " " + P(new Point3d(cp.Plane.ZAxis)) + " " + D(cp.U.Length) + " " + D(cp.V.Length);
                case LineCurve lc: return "line " + P(lc.Line.From) + " " + P(lc.Line.To);
                case Curve c when c.TryGetPolyline(out var pl): return "polyline " + string.Join(" ", pl.Select(P));
                case Hatch _: return "hatch";
                default:
                    if (AnnotationEntry(doc, g) is string annotation) return annotation;
                    if (LayoutEntry(g) is string layout) return layout;
                    if (!(Brep.TryConvertBrep(g) is Brep brep)) return null;
                    return "brep" + string.Concat(brep.faceLoops.Select((loop, i) => " face " + string.Join(" ", loop.Select(P))
                        + string.Concat(brep.HolesOf(i).Select(h => " hole " + string.Join(" ", h.Select(P))))));
            }
        }
    }
}
