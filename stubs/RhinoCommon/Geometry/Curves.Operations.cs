// Stand-in for the Rhino host API (RhinoCommon): curve operations (join, split, project, fillet,
// plane fitting) on the polyline form of curves. Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class Curve
    {
        /// <summary>Joins curves whose ends meet within the tolerance into polyline curves.</summary>
        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance) =>
            Polygons.Join(inputCurves.Where(c => c != null).Select(c => c.points.ToList()).ToList(), joinTolerance)
                .Select(p => (Curve)new PolylineCurve(p)).ToArray();

        /// <summary>The curve's points moved along the plane's normal onto it.</summary>
        public static Curve ProjectToPlane(Curve curve, Plane plane)
        {
            var dup = curve.DuplicateCurve();
            dup.Transform(Geometry.Transform.PlanarProjection(plane));
            return dup;
        }

        /// <summary>The pieces between the parameters; a closed curve's last piece runs over its
        /// seam, which is also a place to split it.</summary>
        public Curve[] Split(IEnumerable<double> t)
        {
            double end = points.Count - 1;
            bool closed = IsClosed;
            var cuts = t.Select(x => closed && x >= end - 1e-9 ? 0 : x).Where(x => x > (closed ? -1e-9 : 1e-9) && x < end - 1e-9)
                .Select(x => Math.Max(0, x)).OrderBy(x => x).ToList();
            cuts = cuts.Where((x, i) => i == 0 || x - cuts[i - 1] > 1e-9).ToList();
            if (cuts.Count == 0 || (closed && cuts.Count == 1 && cuts[0] == 0)) return new[] { DuplicateCurve() };
            var pieces = new List<Curve>();
            var bounds = closed ? cuts : new[] { 0.0 }.Concat(cuts).Concat(new[] { end }).ToList();
            for (int i = 0; i + 1 < bounds.Count; i++) pieces.Add(Piece(SubPoints(bounds[i], bounds[i + 1])));
            if (closed)
            {
                var wrap = SubPoints(cuts[cuts.Count - 1], end);
                if (cuts[0] > 0) wrap.AddRange(SubPoints(0, cuts[0]).Skip(1));
                pieces.Add(Piece(wrap));
            }
            return pieces.ToArray();
        }

        public Curve[] Split(double t) => Split(new[] { t });

        private Curve Piece(List<Point3d> pts)
        {
            var c = DuplicateCurve();
            c.points = pts;
            return c;
        }

        private List<Point3d> SubPoints(double t0, double t1)
        {
            var result = new List<Point3d> { PointAt(t0) };
            for (int i = (int)Math.Floor(t0) + 1; i < t1; i++)
                if (i > t0) result.Add(points[i]);
            result.Add(PointAt(t1));
            return result;
        }

        public bool TryGetPlane(out Plane plane) => TryGetPlane(out plane, RhinoMath.ZeroTolerance);

        /// <summary>The plane of the curve's points (for a straight curve, one through it); false
        /// when a point is farther from it than the tolerance.</summary>
        public bool TryGetPlane(out Plane plane, double tolerance)
        {
            plane = Plane.Unset;
            if (points.Count < 2) return false;
            var n = Polygons.Normal(points);
            var start = PointAtStart;
            if (n.IsTiny(1e-12))
            {
                var far = points.OrderByDescending(p => p.DistanceTo(start)).First();
                var dir = far - start;
                if (dir.IsTiny(1e-12)) return false;
                var other = points.OrderByDescending(p => new Line(start, far).DistanceTo(p, false)).First();
                if (new Line(start, far).DistanceTo(other, false) > 1e-9)
                    n = Vector3d.CrossProduct(dir, other - start);
                else
                    n = Vector3d.CrossProduct(dir, Math.Abs(dir.Z) < 0.9 * dir.Length ? Vector3d.ZAxis : Vector3d.XAxis);
            }
            var fit = new Plane(start, n);
            plane = fit;
            return points.All(p => Math.Abs(fit.DistanceTo(p)) <= tolerance);
        }

        /// <summary>The arc of the radius tangent to the two curves' straight pieces at the given
        /// parameters, on the side of those points; it starts on curve0 and ends on curve1.</summary>
        public static Arc CreateFillet(Curve curve0, Curve curve1, double radius, double t0, double t1)
        {
            Point3d p0 = curve0.PointAt(t0), p1 = curve1.PointAt(t1);
            var la = new Line(p0, p0 + curve0.TangentAt(t0));
            var lb = new Line(p1, p1 + curve1.TangentAt(t1));
            Intersect.Intersection.LineLine(la, lb, out double a, out _);
            var x = la.PointAt(a);
            var u0 = SideDirection(curve0, p0, x);
            var u1 = SideDirection(curve1, p1, x);
            double half = Vector3d.VectorAngle(u0, u1) / 2;
            double along = radius / Math.Tan(half);
            var bisector = u0 + u1; bisector.Unitize();
            var center = x + bisector * (radius / Math.Sin(half));
            var mid = x - center; mid.Unitize();
            return new Arc(x + u0 * along, center + mid * radius, x + u1 * along);
        }

        private static Vector3d SideDirection(Curve curve, Point3d pick, Point3d corner)
        {
            var d = pick - corner;
            if (d.Length < 1e-9)
                d = (curve.PointAtStart.DistanceTo(corner) > curve.PointAtEnd.DistanceTo(corner) ? curve.PointAtStart : curve.PointAtEnd) - corner;
            d.Unitize();
            return d;
        }
    }
}
