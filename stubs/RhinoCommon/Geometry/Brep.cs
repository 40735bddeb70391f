// Stand-in for the Rhino host API (RhinoCommon): Breps in their simple form, a set of planar
// polygon faces (boxes and planar regions). Only the members the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    [Serializable]
    public partial class Brep : GeometryBase
    {
        internal List<List<Point3d>> faceLoops = new List<List<Point3d>>();
        /// <summary>The inner loops (holes) of each face, in the order of faceLoops.</summary>
        internal List<List<List<Point3d>>> faceHoles = new List<List<List<Point3d>>>();
        public Brep() { }
        internal Brep(IEnumerable<IEnumerable<Point3d>> loops)
        {
            faceLoops = loops.Select(l => l.ToList()).ToList();
            faceHoles = faceLoops.Select(_ => new List<List<Point3d>>()).ToList();
        }
        internal List<List<Point3d>> HolesOf(int face)
        {
            if (faceHoles == null) faceHoles = new List<List<List<Point3d>>>();
            while (faceHoles.Count < faceLoops.Count) faceHoles.Add(new List<List<Point3d>>());
            return faceHoles[face];
        }
        internal IEnumerable<List<Point3d>> AllLoops => faceLoops.Concat(faceLoops.SelectMany((_, i) => HolesOf(i)));
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Brep;
        internal override DocObjects.RhinoObject CreateObject(DocObjects.ObjectAttributes attributes) => new DocObjects.BrepObject(this, attributes);
        public Collections.BrepFaceList Faces => new Collections.BrepFaceList(this);
        public Collections.BrepEdgeList Edges => new Collections.BrepEdgeList(this);
        /// <summary>
        /// Only the number of faces counts here: four or more loops make the Brep solid in this
        /// stub, unlike RhinoCommon, where IsSolid tells whether the Brep is closed, whatever its
        /// face count.
        /// </summary>
        public bool IsSolid => faceLoops.Count >= 4;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(faceLoops.SelectMany(l => l));
        public override bool Transform(Transform xform)
        {
            foreach (var loop in AllLoops)
                for (int i = 0; i < loop.Count; i++) loop[i] = xform * loop[i];
            return true;
        }
        public override GeometryBase Duplicate()
        {
            var b = (Brep)base.Duplicate();
            b.faceLoops = faceLoops.Select(l => l.ToList()).ToList();
            b.faceHoles = faceLoops.Select((_, i) => HolesOf(i).Select(h => h.ToList()).ToList()).ToList();
            return b;
        }
        public Brep DuplicateBrep() => (Brep)Duplicate();

        /// <summary>Each distinct polygon edge once, as a line curve.</summary>
        public Curve[] DuplicateEdgeCurves() => Edges.Select(e => (Curve)new LineCurve(e.PointAtStart, e.PointAtEnd)).ToArray();
        /// <summary>
        /// The argument is ignored, so every edge comes back; in RhinoCommon, true gives only the
        /// naked edges.
        /// </summary>
        public Curve[] DuplicateEdgeCurves(bool nakedOnly) => DuplicateEdgeCurves();

        internal IEnumerable<Line> EdgeLines()
        {
            var seen = new List<Line>();
            foreach (var loop in AllLoops)
                for (int i = 0; i < loop.Count; i++)
                {
                    var line = new Line(loop[i], loop[(i + 1) % loop.Count]);
                    if (line.Length < 1e-12) continue;
                    if (seen.Any(s => (s.From.EpsilonEquals(line.From, 1e-9) && s.To.EpsilonEquals(line.To, 1e-9)) || (s.From.EpsilonEquals(line.To, 1e-9) && s.To.EpsilonEquals(line.From, 1e-9))))
                        continue;
                    seen.Add(line);
                }
            return seen;
        }

        public Point3d ClosestPoint(Point3d testPoint)
        {
            Point3d best = Point3d.Unset; double bestD = double.MaxValue;
            for (int f = 0; f < faceLoops.Count; f++)
            {
                var p = BrepFace.ClosestOnPolygon(faceLoops[f], HolesOf(f), testPoint);
                double d = p.DistanceTo(testPoint);
                if (d < bestD) { bestD = d; best = p; }
            }
            return best;
        }

        public static Brep CreateFromBox(BoundingBox box)
        {
            var c = box.GetCorners();
            return new Brep(new[]
            {
                new[] { c[0], c[3], c[2], c[1] }, new[] { c[4], c[5], c[6], c[7] },
                new[] { c[0], c[1], c[5], c[4] }, new[] { c[1], c[2], c[6], c[5] },
                new[] { c[2], c[3], c[7], c[6] }, new[] { c[3], c[0], c[4], c[7] },
            });
        }

        /// <summary>One planar face per closed planar curve; a curve inside another one's face
        /// (in the same plane) becomes a hole of that face.</summary>
        public static Brep[] CreatePlanarBreps(IEnumerable<Curve> inputLoops, double tolerance)
        {
            var loops = inputLoops.Where(c => c != null && c.IsClosed).Select(c => c.Points.Take(c.Points.Count - 1).ToList())
                .OrderByDescending(l => Polygons.Area(l)).ToList();
            var result = new List<Brep>();
            foreach (var loop in loops)
            {
                var owner = result.FirstOrDefault(b =>
                {
                    var face = b.Faces[0];
                    return face.TryGetPlane(out var plane) && loop.All(p => Math.Abs(plane.DistanceTo(p)) <= tolerance)
                        && BrepFace.Inside(b.faceLoops[0], b.HolesOf(0), plane, loop[0]);
                });
                if (owner != null) owner.HolesOf(0).Add(loop);
                else result.Add(new Brep(new[] { loop }));
            }
            return result.Count == 0 ? null : result.ToArray();
        }
        public static Brep[] CreatePlanarBreps(Curve inputLoop, double tolerance) => CreatePlanarBreps(new[] { inputLoop }, tolerance);

        public static Brep TryConvertBrep(GeometryBase geometry)
        {
            switch (geometry)
            {
                case Brep b: return b;
                case Surface s: return s.ToBrep();
                default: return null;
            }
        }
    }

    [Serializable]
    public partial class BrepFace : Surface
    {
        internal readonly List<Point3d> loop;
        internal readonly List<List<Point3d>> holes;
        internal BrepFace(List<Point3d> loop, int index) : this(loop, new List<List<Point3d>>(), index) { }
        internal BrepFace(List<Point3d> loop, List<List<Point3d>> holes, int index) { this.loop = loop; this.holes = holes; FaceIndex = index; }
        public int FaceIndex { get; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(loop);
        public bool TryGetPlane(out Plane plane)
        {
            plane = Plane.Unset;
            if (loop.Count < 3) return false;
            var n = new Vector3d();
            for (int i = 0; i < loop.Count; i++)
                n += Vector3d.CrossProduct(new Vector3d(loop[i]), new Vector3d(loop[(i + 1) % loop.Count]));
            if (n.IsTiny()) return false;
            plane = new Plane(loop[0], n);
            return true;
        }
        /// <summary>
        /// Fixed at true in this stub; RhinoCommon's IsPlanar tests the surface and gives false for
        /// a curved face.
        /// </summary>
        public bool IsPlanar() => true;
        /// <summary>
        /// The argument is ignored here, as this stub keeps no meshes; in RhinoCommon it chooses
        /// whether the face's meshes are copied.
        /// </summary>
        public Brep DuplicateFace(bool duplicateMeshes)
        {
            var b = new Brep(new[] { loop });
            b.HolesOf(0).AddRange(holes.Select(h => h.ToList()));
            return b;
        }
        public Curve OuterLoopCurve => new PolylineCurve(loop.Concat(new[] { loop[0] }));

        internal static Point3d ClosestOnPolygon(List<Point3d> loop, List<List<Point3d>> holes, Point3d p)
        {
            var face = new BrepFace(loop, holes, 0);
            if (face.TryGetPlane(out var plane))
            {
                var onPlane = plane.ClosestPoint(p);
                if (Inside(loop, holes, plane, onPlane)) return onPlane;
            }
            Point3d best = loop[0]; double bestD = double.MaxValue;
            foreach (var l in new[] { loop }.Concat(holes))
                for (int i = 0; i < l.Count; i++)
                {
                    var q = new Line(l[i], l[(i + 1) % l.Count]).ClosestPoint(p, true);
                    if (q.DistanceTo(p) < bestD) { bestD = q.DistanceTo(p); best = q; }
                }
            return best;
        }

        /// <summary>Even-odd test of a point (projected to the plane) against the outer loop and holes.</summary>
        internal static bool Inside(List<Point3d> loop, List<List<Point3d>> holes, Plane plane, Point3d p)
        {
            plane.ClosestParameter(p, out double px, out double py);
            bool inside = false;
            foreach (var l in new[] { loop }.Concat(holes))
                for (int i = 0, j = l.Count - 1; i < l.Count; j = i++)
                {
                    plane.ClosestParameter(l[i], out double xi, out double yi);
                    plane.ClosestParameter(l[j], out double xj, out double yj);
                    if ((yi > py) != (yj > py) && px < (xj - xi) * (py - yi) / (yj - yi) + xi) inside = !inside;
                }
            return inside;
        }
    }

    [Serializable]
    public partial class BrepEdge : Curve
    {
        internal BrepEdge(Line line, int index) : base(new[] { line.From, line.To }) { EdgeIndex = index; }
        public int EdgeIndex { get; }
    }
}

namespace Rhino.Geometry.Collections
{
    public partial class BrepFaceList : IEnumerable<BrepFace>
    {
        private readonly List<BrepFace> faces;
        internal BrepFaceList(Brep brep) { faces = brep.faceLoops.Select((l, i) => new BrepFace(l, brep.HolesOf(i), i)).ToList(); }
        public int Count => faces.Count;
        public BrepFace this[int index] => faces[index];
        public IEnumerator<BrepFace> GetEnumerator() => faces.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public partial class BrepEdgeList : IEnumerable<BrepEdge>
    {
        private readonly List<BrepEdge> edges;
        internal BrepEdgeList(Brep brep) { edges = brep.EdgeLines().Select((l, i) => new BrepEdge(l, i)).ToList(); }
        public int Count => edges.Count;
        public BrepEdge this[int index] => edges[index];
        public IEnumerator<BrepEdge> GetEnumerator() => edges.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
