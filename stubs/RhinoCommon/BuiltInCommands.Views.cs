// Part of the stand-in for the Rhino host: Rhino's own view commands that the plug-in scripts, _SetView and -_Isometric, acting on the active viewport,
// and -_SetActiveView, for typed input, which makes a model view or page active by name.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Runtime;

namespace Rhino
{
    internal static partial class BuiltInCommands
    {
        private static List<string> ViewWords() => ScriptEngine.RestOfLine().Select(w => ScriptEngine.Clean(w).ToLowerInvariant()).ToList();

        /// <summary>_SetView [World] view [Zoom Extents]: the active viewport looks at the target along the standard view, and takes its construction plane.</summary>
        private static Result SetView(RhinoDoc doc)
        {
            var words = ViewWords();
            var rest = words.SkipWhile(w => w == "w" || w == "world").ToList();
            if (rest.Count == 0 || !Enum.TryParse(rest[0], true, out DefinedViewportProjection projection) || projection == DefinedViewportProjection.None)
            {
                RhinoApp.WriteLine("setview " + string.Join(" ", words) + ": unknown view");
                return Result.Failure;
            }
            var viewport = doc.Views.ActiveView.ActiveViewport;
            viewport.SetProjection(projection, true);
            if (rest.Skip(1).SequenceEqual(new[] { "z", "e" }) || rest.Skip(1).SequenceEqual(new[] { "zoom", "extents" }))
                ZoomExtents(doc, viewport);
            RhinoApp.WriteLine("setview: " + viewport.Name + " looks " + projection);
            return Result.Success;
        }

        /// <summary>-_Isometric SE|SW|NE|NW: the active viewport looks down at the target from that corner, Z up.</summary>
        private static Result Isometric(RhinoDoc doc)
        {
            var words = ViewWords();
            var corner = words.FirstOrDefault(w => w.Length == 2) ?? "";
            double x = corner.EndsWith("e") ? 1 : corner.EndsWith("w") ? -1 : 0, y = corner.StartsWith("n") ? 1 : corner.StartsWith("s") ? -1 : 0;
            if (x == 0 || y == 0)
            {
                RhinoApp.WriteLine("isometric " + string.Join(" ", words) + ": unknown corner");
                return Result.Failure;
            }
            doc.Views.ActiveView.ActiveViewport.SetCamera(new Vector3d(x, y, 1), Vector3d.ZAxis);
            RhinoApp.WriteLine("isometric: looks from " + corner.ToUpperInvariant());
            return Result.Success;
        }

        /// <summary>-_SetActiveView name: the model view or page of that name becomes the active view.</summary>
        private static Result SetActiveView(RhinoDoc doc)
        {
            var name = ScriptEngine.NextWord();
            if (ScriptEngine.IsCancel(name)) return Result.Cancel;
            var view = doc.Views.Find(name, false);
            if (view == null)
            {
                RhinoApp.WriteLine("setactiveview " + name + ": no such view");
                return Result.Failure;
            }
            doc.Views.ActiveView = view;
            RhinoApp.WriteLine("setactiveview: " + view.MainViewport.Name + " is active");
            return Result.Success;
        }

        private static void ZoomExtents(RhinoDoc doc, RhinoViewport viewport)
        {
            var box = BoundingBox.Empty;
            foreach (var o in doc.Objects.Where(o => !o.IsHidden && o.committedAttributes.ViewportId == Guid.Empty))
                box.Union(o.DocumentGeometry.GetBoundingBox(true));
            viewport.ZoomBoundingBox(box);
        }
    }
}
