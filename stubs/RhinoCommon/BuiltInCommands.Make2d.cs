// Stand-in for the Rhino host: Rhino's -_Make2D as the plug-in scripts it, without hidden-line
// removal: the selected objects' curves, Brep edges and points (not clipping planes), projected
// onto the active view's construction plane.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino
{
    internal static partial class BuiltInCommands
    {
        /// <summary>Adds the projections on layers LayerName::Visible::Curves (or ::Points); with
        /// Properties=MaintainSourceLayers each source layer is repeated under that layer. The output
        /// is left selected, as Rhino leaves it. Everything is visible: nothing is hidden.</summary>
        private static void Make2d(RhinoDoc doc, List<string> args)
        {
            var options = args.Where(a => a.Contains('=')).ToDictionary(a => a.Substring(0, a.IndexOf('=')).TrimStart('_'), a => a.Substring(a.IndexOf('=') + 1), StringComparer.OrdinalIgnoreCase);
            options.TryGetValue("LayerName", out var root);
            options.TryGetValue("Properties", out var properties);
            bool sourceLayers = string.Equals(properties, "MaintainSourceLayers", StringComparison.OrdinalIgnoreCase);
            var plane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            // Projects straight along the construction plane's normal, whatever the camera looks
            // at, while Rhino's Make2D draws the objects as the view's camera sees them, in
            // perspective for a perspective view.
            var projection = Transform.PlanarProjection(plane);
            double tol = doc.ModelAbsoluteTolerance;
            var added = new List<Guid>();
            var sources = doc.Objects.GetSelectedObjects(false, false).ToList();
            foreach (var obj in sources)
            {
                var output = new List<GeometryBase>();
                if (obj.DocumentGeometry is Geometry.Point point)
                    output.Add(new Geometry.Point(projection * point.Location));
                else if (obj.DocumentGeometry is Curve curve)
                    output.Add(Curve.ProjectToPlane(curve, plane));
                else if (!(obj.DocumentGeometry is ClippingPlaneSurface) && Brep.TryConvertBrep(obj.DocumentGeometry) is Brep brep)
                {
                    var lines = new List<Line>();
                    foreach (var edge in brep.EdgeLines())
                    {
                        var line = new Line(projection * edge.From, projection * edge.To);
                        if (line.Length > tol && !lines.Any(l => (l.From.DistanceTo(line.From) <= tol && l.To.DistanceTo(line.To) <= tol) || (l.From.DistanceTo(line.To) <= tol && l.To.DistanceTo(line.From) <= tol)))
                            lines.Add(line);
                    }
                    output.AddRange(lines.Select(l => new LineCurve(l)));
                }
                foreach (var g in output)
                {
                    if (g is Curve c && c.GetLength() <= tol) continue;
                    var kind = g is Geometry.Point ? "Points" : "Curves";
                    var attributes = obj.committedAttributes.Duplicate();
                    attributes.LayerIndex = Make2dLayer(doc, (string.IsNullOrEmpty(root) ? "Make2D" : root) + "::Visible::" + kind, sourceLayers ? doc.Layers[attributes.LayerIndex] : null);
                    added.Add(doc.Objects.Add(g, attributes));
                }
            }
            doc.Objects.UnselectAll();
            doc.Objects.Select(added);
            if (options.TryGetValue("GroupOutput", out var group) && group.Equals("Yes", StringComparison.OrdinalIgnoreCase))
                RhinoApp.WriteLine("make2d: GroupOutput is not done here (no group table)");
            RhinoApp.WriteLine("make2d: " + added.Count + " objects from " + sources.Count + " selected");
        }

        /// <summary>The layer of the path (made when missing), with the source layer's path and
        /// properties repeated under it when a source layer is given.</summary>
        private static int Make2dLayer(RhinoDoc doc, string path, Layer source)
        {
            var parts = path.Split(new[] { "::" }, StringSplitOptions.None).Select(n => (name: n, like: (Layer)null)).ToList();
            if (source != null)
            {
                var chain = new List<Layer>();
                for (var l = source; l != null; l = l.ParentLayerId == Guid.Empty ? null : doc.Layers.FindId(l.ParentLayerId)) chain.Insert(0, l);
                parts.AddRange(chain.Select(l => (l.Name, l)));
            }
            int index = -1;
            var parent = Guid.Empty;
            for (int i = 0; i < parts.Count; i++)
            {
                index = doc.Layers.FindByFullPath(string.Join("::", parts.Take(i + 1).Select(p => p.name)), -1);
                if (index < 0)
                {
                    var like = parts[i].like;
                    var layer = new Layer { Name = parts[i].name, ParentLayerId = parent };
                    if (like != null) { layer.Color = like.Color; layer.PlotColor = like.PlotColor; layer.PlotWeight = like.PlotWeight; layer.LinetypeIndex = like.LinetypeIndex; }
                    index = doc.Layers.Add(layer);
                }
                parent = doc.Layers[index].Id;
            }
            return index;
        }
    }
}
