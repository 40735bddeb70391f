// Stand-in for the Rhino host API (RhinoCommon): intersections of the simple forms the stand-in
// holds (polyline curves, lines, planes, planar polygon Breps, meshes). Only the members the
// plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public partial class IntersectionEvent
    {
        public bool IsPoint => !IsOverlap;
        public bool IsOverlap { get; internal set; }
        public Point3d PointA { get; internal set; }
        public Point3d PointA2 { get; internal set; }
        public Point3d PointB { get; internal set; }
        public Point3d PointB2 { get; internal set; }
        public double ParameterA { get; internal set; }
        public double ParameterB { get; internal set; }
        public Interval OverlapA { get; internal set; }
        public Interval OverlapB { get; internal set; }
    }

    public partial class CurveIntersections : IEnumerable<IntersectionEvent>
    {
        private readonly List<IntersectionEvent> events;
        internal CurveIntersections(IEnumerable<IntersectionEvent> events) { this.events = events.OrderBy(e => e.ParameterA).ToList(); }
        public int Count => events.Count;
        public IntersectionEvent this[int index] => events[index];
        public IEnumerator<IntersectionEvent> GetEnumerator() => events.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static partial class Intersection
    {
        /// <summary>Crossings and overlaps of the two polylines; an empty collection when they miss.</summary>
        public static CurveIntersections CurveCurve(Curve curveA, Curve curveB, double tolerance, double overlapTolerance)
        {
            // Both curves are taken as polylines through their Points, and overlapTolerance is
            // never read here; RhinoCommon intersects the exact curves and uses overlapTolerance
            // to decide overlaps.
            var a = curveA.Points; var b = curveB.Points;
            var events = new List<IntersectionEvent>();
            for (int i = 0; i + 1 < a.Count; i++)
                for (int j = 0; j + 1 < b.Count; j++)
                {
                    var e = SegmentSegment(a[i], a[i + 1], b[j], b[j + 1], tolerance);
                    if (e == null) continue;
                    e.ParameterA += i; e.ParameterB += j;
                    if (e.IsOverlap)
                    {
                        e.OverlapA = new Interval(e.OverlapA.T0 + i, e.OverlapA.T1 + i);
                        e.OverlapB = new Interval(e.OverlapB.T0 + j, e.OverlapB.T1 + j);
                    }
                    events.Add(e);
                }
            return new CurveIntersections(MergeEvents(events, curveA, tolerance));
        }

        private static IntersectionEvent SegmentSegment(Point3d a0, Point3d a1, Point3d b0, Point3d b1, double tol)
        {
            Vector3d u = a1 - a0, v = b1 - b0;
            double lu = u.Length, lv = v.Length;
            if (lu < 1e-12 || lv < 1e-12) return null;
            var cross = Vector3d.CrossProduct(u, v);
            if (cross.Length <= 1e-9 * lu * lv)
            {
                var lineA = new Line(a0, a1);
                if (lineA.DistanceTo(b0, false) > tol) return null;
                double s0 = lineA.ClosestParameter(b0), s1 = lineA.ClosestParameter(b1);
                double lo = Math.Max(0, Math.Min(s0, s1)), hi = Math.Min(1, Math.Max(s0, s1));
                if ((hi - lo) * lu < -tol) return null;
                var lineB = new Line(b0, b1);
                if ((hi - lo) * lu <= tol)
                {
                    var p = a0 + u * Math.Max(0, Math.Min(1, (lo + hi) / 2));
                    return new IntersectionEvent { PointA = p, PointB = lineB.ClosestPoint(p, true), ParameterA = Math.Max(0, Math.Min(1, (lo + hi) / 2)), ParameterB = Math.Max(0, Math.Min(1, lineB.ClosestParameter(p))) };
                }
                Point3d pa = a0 + u * lo, pa2 = a0 + u * hi;
                double t0 = lineB.ClosestParameter(pa), t1 = lineB.ClosestParameter(pa2);
                return new IntersectionEvent
                {
                    IsOverlap = true, PointA = pa, PointA2 = pa2, PointB = lineB.PointAt(t0), PointB2 = lineB.PointAt(t1),
                    ParameterA = lo, ParameterB = t0, OverlapA = new Interval(lo, hi), OverlapB = new Interval(t0, t1),
                };
            }
            Polygons.SegmentClosestParameters(a0, u, b0, v, out double s, out double t);
            Point3d qa = a0 + u * s, qb = b0 + v * t;
            if (qa.DistanceTo(qb) > tol) return null;
            return new IntersectionEvent { PointA = qa, PointB = qb, ParameterA = s, ParameterB = t };
        }

        /// <summary>Joins touching overlaps and drops points repeated at shared vertices or lying in an overlap.</summary>
        private static List<IntersectionEvent> MergeEvents(List<IntersectionEvent> events, Curve curveA, double tol)
        {
            var overlaps = new List<IntersectionEvent>();
            foreach (var e in events.Where(e => e.IsOverlap).OrderBy(e => e.OverlapA.T0))
            {
                var last = overlaps.LastOrDefault();
                if (last != null && last.PointA2.DistanceTo(e.PointA) <= tol)
                {
                    last.OverlapA = new Interval(last.OverlapA.T0, e.OverlapA.T1);
                    last.OverlapB = new Interval(last.OverlapB.T0, e.OverlapB.T1);
                    last.PointA2 = e.PointA2; last.PointB2 = e.PointB2;
                }
                else overlaps.Add(e);
            }
            var result = new List<IntersectionEvent>(overlaps);
            foreach (var e in events.Where(e => e.IsPoint))
            {
                if (overlaps.Any(o => o.OverlapA.Min - 1e-9 <= e.ParameterA && e.ParameterA <= o.OverlapA.Max + 1e-9)) continue;
                if (result.Any(r => r.IsPoint && r.PointA.DistanceTo(e.PointA) <= tol)) continue;
                result.Add(e);
            }
            return result;
        }

        /// <summary>Points where the polyline crosses the plane and pieces lying in it; null when there are none.</summary>
        public static CurveIntersections CurvePlane(Curve curve, Plane plane, double tolerance)
        {
            var pts = curve.Points;
            var events = new List<IntersectionEvent>();
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                double da = plane.DistanceTo(pts[i]), db = plane.DistanceTo(pts[i + 1]);
                if (Math.Abs(da) <= tolerance && Math.Abs(db) <= tolerance)
                {
                    events.Add(new IntersectionEvent
                    {
                        IsOverlap = true, PointA = pts[i], PointA2 = pts[i + 1], PointB = plane.ClosestPoint(pts[i]), PointB2 = plane.ClosestPoint(pts[i + 1]),
                        ParameterA = i, OverlapA = new Interval(i, i + 1),
                    });
                    continue;
                }
                double s;
                if (Math.Abs(da) <= tolerance) s = 0;
                else if (Math.Abs(db) <= tolerance) s = 1;
                else if ((da > 0) != (db > 0)) s = da / (da - db);
                else continue;
                var p = new Line(pts[i], pts[i + 1]).PointAt(s);
                var q = plane.ClosestPoint(p);
                plane.ClosestParameter(q, out double pu, out _);
                events.Add(new IntersectionEvent { PointA = p, PointB = q, ParameterA = i + s, ParameterB = pu });
            }
            var merged = MergeEvents(events, curve, tolerance);
            return merged.Count == 0 ? null : new CurveIntersections(merged);
        }

        /// <summary>Points where the curve crosses faces of the Brep, and the curve's pieces lying on faces.</summary>
        public static bool CurveBrep(Curve curve, Brep brep, double tolerance, out Curve[] overlapCurves, out Point3d[] intersectionPoints)
        {
            var points = new List<Point3d>();
            var overlaps = new List<Curve>();
            foreach (var face in brep.Faces)
            {
                // Faces without a plane are skipped, and the curve is handled as a polyline
                // through its points; RhinoCommon intersects curves with faces of any shape.
                if (!face.TryGetPlane(out var plane)) continue;
                var hits = CurvePlane(curve, plane, tolerance);
                if (hits == null) continue;
                foreach (var e in hits)
                {
                    if (e.IsPoint)
                    {
                        if (Polygons.OnFace(face, plane, e.PointA, tolerance) && !points.Any(p => p.DistanceTo(e.PointA) <= tolerance)) points.Add(e.PointA);
                        continue;
                    }
                    var dir = e.PointA2 - e.PointA;
                    foreach (var (t0, t1) in Polygons.IntersectIntervals(Polygons.LineIntervals(face.Loops, plane, e.PointA, dir), new List<(double, double)> { (0, 1) }))
                        if ((t1 - t0) * dir.Length > tolerance) overlaps.Add(new LineCurve(e.PointA + dir * t0, e.PointA + dir * t1));
                }
            }
            overlapCurves = overlaps.ToArray();
            intersectionPoints = points.ToArray();
            return overlaps.Count > 0 || points.Count > 0;
        }

        /// <summary>The section of the Brep's faces by the plane, joined into polylines.
        /// Returns whether there is any; the arrays are empty when there is none.</summary>
        public static bool BrepPlane(Brep brep, Plane plane, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            var segments = new List<Line>();
            foreach (var face in brep.Faces)
            {
                // Only planar faces are cut here, whereas RhinoCommon also sections curved faces.
                if (!face.TryGetPlane(out var facePlane)) continue;
                if (!Polygons.PlanePlaneLine(facePlane, plane, out var point, out var dir)) continue;
                foreach (var (t0, t1) in Polygons.LineIntervals(face.Loops, facePlane, point, dir))
                    segments.Add(new Line(point + dir * t0, point + dir * t1));
            }
            intersectionCurves = Polygons.JoinSegments(segments, tolerance);
            // Always empty in this stub, whereas RhinoCommon can report isolated points where the
            // plane only touches the Brep.
            intersectionPoints = new Point3d[0];
            return intersectionCurves.Length > 0;
        }

        /// <summary>The segments where faces of the two Breps meet (for faces in one plane, the
        /// boundary of their overlap), joined into polylines. Returns whether there is any; the
        /// arrays are empty when there is none.</summary>
        public static bool BrepBrep(Brep brepA, Brep brepB, double tolerance, out Curve[] intersectionCurves, out Point3d[] intersectionPoints)
        {
            var segments = new List<Line>();
            // Only planar faces can meet here, since FaceFace yields nothing for a face without a
            // plane; RhinoCommon intersects faces of any shape.
            if (brepA != null && brepB != null && BoundingBox.Intersection(Inflated(brepA, tolerance), Inflated(brepB, tolerance)).IsValid)
                foreach (var fa in brepA.Faces)
                    foreach (var fb in brepB.Faces)
                        segments.AddRange(Polygons.FaceFace(fa, fb, tolerance));
            intersectionCurves = Polygons.JoinSegments(segments, tolerance);
            // Always empty in this stub, whereas RhinoCommon can return isolated points where the
            // Breps only touch.
            intersectionPoints = new Point3d[0];
            return intersectionCurves.Length > 0;
        }

        private static BoundingBox Inflated(Brep brep, double amount)
        {
            var box = brep.GetBoundingBox(true);
            box.Inflate(amount);
            return box;
        }

        /// <summary>The planes' common line (From on it, To one unit further); false and an unset line when they are parallel.</summary>
        public static bool PlanePlane(Plane planeA, Plane planeB, out Line intersectionLine)
        {
            intersectionLine = Line.Unset;
            if (!Polygons.PlanePlaneLine(planeA, planeB, out var point, out var dir)) return false;
            dir.Unitize();
            intersectionLine = new Line(point, point + dir);
            return true;
        }

        /// <summary>Parameters of the closest points of the two infinite lines; false when they are parallel.</summary>
        public static bool LineLine(Line lineA, Line lineB, out double a, out double b)
        {
            Vector3d u = lineA.Direction, v = lineB.Direction, w = lineA.From - lineB.From;
            double uu = u * u, uv = u * v, vv = v * v, uw = u * w, vw = v * w;
            double den = uu * vv - uv * uv;
            if (Math.Abs(den) <= 1e-12 * uu * vv) { a = 0; b = vv == 0 ? 0 : vw / vv; return false; }
            a = (uv * vw - vv * uw) / den;
            b = (uu * vw - uv * uw) / den;
            return true;
        }

        /// <summary>The section of the mesh's faces by the plane, joined into polylines; null when there is none.</summary>
        public static Polyline[] MeshPlane(Mesh mesh, Plane plane)
        {
            var segments = new List<Line>();
            foreach (var f in mesh.faces)
            {
                var pts = f.Select(i => mesh.vertices[i]).ToList();
                var cuts = new List<Point3d>();
                for (int i = 0; i < pts.Count; i++)
                {
                    Point3d p = pts[i], q = pts[(i + 1) % pts.Count];
                    double dp = plane.DistanceTo(p), dq = plane.DistanceTo(q);
                    if ((dp > 0) != (dq > 0)) cuts.Add(new Line(p, q).PointAt(dp / (dp - dq)));
                }
                if (cuts.Count == 2) segments.Add(new Line(cuts[0], cuts[1]));
            }
            var joined = Polygons.JoinSegments(segments, RhinoMath.SqrtEpsilon);
            return joined.Length == 0 ? null : joined.Select(c => new Polyline(c.Points)).ToArray();
        }
    }
}

namespace Rhino.Geometry
{
    /// <summary>Plane-polygon arithmetic shared by the intersections, joins and area properties.</summary>
    internal static class Polygons
    {
        internal static Vector3d Normal(IList<Point3d> loop)
        {
            var n = new Vector3d();
            for (int i = 0; i < loop.Count; i++)
            {
                Point3d p = loop[i], q = loop[(i + 1) % loop.Count];
                n += new Vector3d((p.Y - q.Y) * (p.Z + q.Z), (p.Z - q.Z) * (p.X + q.X), (p.X - q.X) * (p.Y + q.Y));
            }
            return n;
        }

        internal static double Area(IList<Point3d> loop) => Normal(loop).Length / 2;

        internal static Point3d Centroid(IList<Point3d> loop)
        {
            var n = Normal(loop);
            if (!n.Unitize()) return new Point3d(loop.Average(p => p.X), loop.Average(p => p.Y), loop.Average(p => p.Z));
            double total = 0;
            var m = new Vector3d();
            for (int i = 1; i + 1 < loop.Count; i++)
            {
                double a = Vector3d.CrossProduct(loop[i] - loop[0], loop[i + 1] - loop[0]) * n / 2;
                total += a;
                m += (new Vector3d(loop[0]) + new Vector3d(loop[i]) + new Vector3d(loop[i + 1])) / 3 * a;
            }
            return new Point3d(m / total);
        }

        /// <summary>Parameters s, t in 0..1 of the closest points of segments p+s*u and q+t*v.</summary>
        internal static void SegmentClosestParameters(Point3d p, Vector3d u, Point3d q, Vector3d v, out double s, out double t)
        {
            Vector3d w = p - q;
            double a = u * u, b = u * v, c = v * v, d = u * w, e = v * w;
            double den = a * c - b * b;
            s = den > 1e-12 * a * c ? Clamp((b * e - c * d) / den) : 0;
            t = Clamp((b * s + e) / c);
            s = Clamp((b * t - d) / a);
        }

        private static double Clamp(double x) => Math.Max(0, Math.Min(1, x));

        internal static void ClosestOnParallelogram(Point3d origin, Vector3d e1, Vector3d e2, Point3d p, out double s, out double t)
        {
            var w = p - origin;
            double a = e1 * e1, b = e1 * e2, c = e2 * e2, d = e1 * w, e = e2 * w;
            double den = a * c - b * b;
            s = (c * d - b * e) / den; t = (a * e - b * d) / den;
            if (s >= 0 && s <= 1 && t >= 0 && t <= 1) return;
            double best = double.MaxValue, bs = 0, bt = 0;
            foreach (var (start, dir, fixedS, fixedT) in new[] { (origin, e1, -1.0, 0.0), (origin + e2, e1, -1.0, 1.0), (origin, e2, 0.0, -1.0), (origin + e1, e2, 1.0, -1.0) })
            {
                double k = Clamp(new Line(start, start + dir).ClosestParameter(p));
                double dist = (start + dir * k).DistanceTo(p);
                if (dist < best) { best = dist; bs = fixedS < 0 ? k : fixedS; bt = fixedT < 0 ? k : fixedT; }
            }
            s = bs; t = bt;
        }

        /// <summary>A point and direction of the planes' common line; false when they are parallel.</summary>
        internal static bool PlanePlaneLine(Plane a, Plane b, out Point3d point, out Vector3d dir)
        {
            Vector3d n1 = a.ZAxis, n2 = b.ZAxis;
            dir = Vector3d.CrossProduct(n1, n2);
            point = Point3d.Unset;
            double dd = dir * dir;
            if (dd <= 1e-18 * (n1 * n1) * (n2 * n2)) return false;
            double h1 = n1 * new Vector3d(a.Origin), h2 = n2 * new Vector3d(b.Origin), n12 = n1 * n2;
            point = new Point3d((n1 * (h1 * (n2 * n2) - h2 * n12) + n2 * (h2 * (n1 * n1) - h1 * n12)) / dd);
            return true;
        }

        /// <summary>Parameter intervals of the line point + t*dir (lying in the plane) inside the
        /// region bounded by the loops, by the even-odd rule.</summary>
        internal static List<(double, double)> LineIntervals(IEnumerable<List<Point3d>> loops, Plane plane, Point3d point, Vector3d dir)
        {
            plane.ClosestParameter(point, out double px, out double py);
            double dx = dir * plane.XAxis, dy = dir * plane.YAxis, d2 = dx * dx + dy * dy;
            var ts = new List<double>();
            if (d2 == 0) return new List<(double, double)>();
            foreach (var loop in loops)
                for (int i = 0; i < loop.Count; i++)
                {
                    plane.ClosestParameter(loop[i], out double ax, out double ay);
                    plane.ClosestParameter(loop[(i + 1) % loop.Count], out double bx, out double by);
                    double sa = dx * (ay - py) - dy * (ax - px), sb = dx * (by - py) - dy * (bx - px);
                    if ((sa > 0) == (sb > 0)) continue;
                    double k = sa / (sa - sb);
                    double x = ax + (bx - ax) * k, y = ay + (by - ay) * k;
                    ts.Add(((x - px) * dx + (y - py) * dy) / d2);
                }
            ts.Sort();
            var result = new List<(double, double)>();
            for (int i = 0; i + 1 < ts.Count; i += 2) result.Add((ts[i], ts[i + 1]));
            return result;
        }

        internal static List<(double, double)> IntersectIntervals(List<(double, double)> a, List<(double, double)> b)
        {
            var result = new List<(double, double)>();
            foreach (var (a0, a1) in a)
                foreach (var (b0, b1) in b)
                {
                    double lo = Math.Max(a0, b0), hi = Math.Min(a1, b1);
                    if (hi > lo) result.Add((lo, hi));
                }
            return result;
        }

        internal static bool OnFace(BrepFace face, Plane plane, Point3d p, double tolerance) =>
            BrepFace.Inside(face.loop, face.holes, plane, p) || face.Loops.Any(l => l.Select((q, i) => new Line(q, l[(i + 1) % l.Count])).Any(e => e.DistanceTo(p, true) <= tolerance));

        /// <summary>The segments where two planar faces meet; for faces in one plane, the parts of
        /// each face's edges that lie on the other face.</summary>
        internal static IEnumerable<Line> FaceFace(BrepFace fa, BrepFace fb, double tolerance)
        {
            if (!fa.TryGetPlane(out var pa) || !fb.TryGetPlane(out var pb)) yield break;
            if (PlanePlaneLine(pa, pb, out var point, out var dir))
            {
                foreach (var (t0, t1) in IntersectIntervals(LineIntervals(fa.Loops, pa, point, dir), LineIntervals(fb.Loops, pb, point, dir)))
                    if ((t1 - t0) * dir.Length > tolerance) yield return new Line(point + dir * t0, point + dir * t1);
                yield break;
            }
            if (Math.Abs(pa.DistanceTo(pb.Origin)) > tolerance) yield break;
            foreach (var (f, other) in new[] { (fa, fb), (fb, fa) })
                foreach (var loop in f.Loops)
                    for (int i = 0; i < loop.Count; i++)
                    {
                        Point3d p = loop[i]; var d = loop[(i + 1) % loop.Count] - p;
                        foreach (var (t0, t1) in IntersectIntervals(LineIntervals(other.Loops, pa, p, d), new List<(double, double)> { (0, 1) }))
                            if ((t1 - t0) * d.Length > tolerance) yield return new Line(p + d * t0, p + d * t1);
                    }
        }

        /// <summary>Drops repeated segments and joins the rest end to end into polyline curves.</summary>
        internal static Curve[] JoinSegments(IEnumerable<Line> segments, double tolerance)
        {
            var unique = new List<Line>();
            foreach (var s in segments)
                if (!unique.Any(u => (u.From.DistanceTo(s.From) <= tolerance && u.To.DistanceTo(s.To) <= tolerance) || (u.From.DistanceTo(s.To) <= tolerance && u.To.DistanceTo(s.From) <= tolerance)))
                    unique.Add(s);
            return Join(unique.Select(l => new List<Point3d> { l.From, l.To }).ToList(), tolerance).Select(p => (Curve)new PolylineCurve(p)).ToArray();
        }

        /// <summary>Joins point chains whose ends meet within the tolerance, reversing chains as
        /// needed, in input order; a chain whose ends meet is closed exactly.</summary>
        internal static List<List<Point3d>> Join(List<List<Point3d>> pieces, double tolerance)
        {
            var left = pieces.Where(p => p.Count > 1).Select(p => p.ToList()).ToList();
            var result = new List<List<Point3d>>();
            while (left.Count > 0)
            {
                var chain = left[0];
                left.RemoveAt(0);
                bool grown = true;
                while (grown && !(chain.Count > 2 && chain[0].DistanceTo(chain[chain.Count - 1]) <= tolerance))
                {
                    grown = false;
                    for (int i = 0; i < left.Count; i++)
                    {
                        var p = left[i];
                        Point3d start = chain[0], end = chain[chain.Count - 1];
                        if (end.DistanceTo(p[0]) <= tolerance) chain.AddRange(p.Skip(1));
                        else if (end.DistanceTo(p[p.Count - 1]) <= tolerance) chain.AddRange(Enumerable.Reverse(p).Skip(1));
                        else if (start.DistanceTo(p[p.Count - 1]) <= tolerance) chain.InsertRange(0, p.Take(p.Count - 1));
                        else if (start.DistanceTo(p[0]) <= tolerance) chain.InsertRange(0, Enumerable.Reverse(p).Take(p.Count - 1));
                        else continue;
                        left.RemoveAt(i);
                        grown = true;
                        break;
                    }
                }
                if (chain.Count > 2 && chain[0].DistanceTo(chain[chain.Count - 1]) <= tolerance) chain[chain.Count - 1] = chain[0];
                result.Add(chain);
            }
            return result;
        }
    }

    public partial class BrepFace
    {
        internal IEnumerable<List<Point3d>> Loops => new[] { loop }.Concat(holes);
    }
}
