// Example of ClipperManager's calls: in a new document with a few objects it makes the six clipping
// planes around a box (SetClipPlanes), fits them to the model (ResizeClipPlanes) and moves them to
// the box shifted by an offset (SetClipPlanesWithoutOffsetting), printing the planes and
// GetClipPlanesBBox after each step.
// Usage: ClipperManagerExample.exe [<box min> <box max> <offset>]   each x,y,z; defaults below
using System;
using System.Globalization;
using ClipperManager;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace ClipperManagerExample
{
    public static class Program
    {
        private static readonly string[] Directions = { "x11", "x22", "y11", "y22", "z11", "z22" };

        public static int Main(string[] args)
        {
            var input = args.Length > 0 ? args : new[] { "1000,-1000,500", "8000,1000,2500", "2000,0,0" };
            if (input.Length != 3 || !Point3d.TryParse(input[0], out var min) || !Point3d.TryParse(input[1], out var max) || !Point3d.TryParse(input[2], out var offset))
            {
                Console.Error.WriteLine("usage: ClipperManagerExample.exe [<box min> <box max> <offset>]   each x,y,z");
                return 2;
            }
            Console.WriteLine("box " + min + " to " + max + ", offset " + offset);

            // A new document, as the host makes, with a block, a deck line and a point below the keel.
            RhinoDoc doc = RhinoDoc.New();
            doc.Objects.AddBrep(Brep.CreateFromBox(new BoundingBox(0, -2500, 0, 12000, 2500, 3000)));
            doc.Objects.AddLine(new Line(new Point3d(-500, 0, 4000), new Point3d(12000, 0, 4000)));
            doc.Objects.AddPoint(new Point3d(6000, 2500, -300));

            // SetClipPlanes makes the missing planes through AddClipPlanes, which places them at the
            // positions stored in the "cpp" strings: the plug-in stores them first, and so does this.
            var box = new BoundingBox(min, max);
            double[] values = { min.X, max.X, min.Y, max.Y, min.Z, max.Z };
            for (int i = 0; i < 6; i++)
                doc.Strings.SetString("cpp" + Directions[i], values[i].ToString(CultureInfo.InvariantCulture));
            csCPManager.SetClipPlanes(box, true, true);
            Print("SetClipPlanes(box)", doc);

            csCPManager.ResizeClipPlanes(true);
            Print("ResizeClipPlanes", doc);

            csCPManager.SetClipPlanesWithoutOffsetting(new BoundingBox(min + (Vector3d)offset, max + (Vector3d)offset), true);
            Print("SetClipPlanesWithoutOffsetting(box + offset)", doc);
            return 0;
        }

        private static void Print(string step, RhinoDoc doc)
        {
            Console.WriteLine(step + ":");
            var settings = new ObjectEnumeratorSettings { LockedObjects = true, HiddenObjects = true };
            foreach (var direction in Directions)
                foreach (var plane in doc.Objects.FindByUserString("CP", direction, true, true, true, settings))
                {
                    var p = ((ClippingPlaneObject)plane).ClippingPlaneGeometry.Plane;
                    Console.WriteLine("  " + direction + " origin " + Format(p.Origin) + " normal " + p.Normal);
                }
            BoundingBox bb = csCPManager.GetClipPlanesBBox();
            Console.WriteLine("  GetClipPlanesBBox " + Format(bb.Min) + " to " + Format(bb.Max));
        }

        private static string Format(Point3d p) => string.Format(CultureInfo.InvariantCulture, "{0:0.###},{1:0.###},{2:0.###}", p.X, p.Y, p.Z);
    }
}
