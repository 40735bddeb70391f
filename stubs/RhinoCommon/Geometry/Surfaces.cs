// Stand-in for the Rhino host API (RhinoCommon): surfaces in their simple forms (planar faces,
// plane rectangles, extrusions of polylines), geometry user strings, and area properties.
// Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Rhino.Geometry
{
    public partial class GeometryBase
    {
        private NameValueCollection userStrings;
        public bool SetUserString(string key, string value)
        {
            userStrings = new NameValueCollection(userStrings ?? new NameValueCollection());
            if (value == null) userStrings.Remove(key); else userStrings[key] = value;
            return true;
        }
        public string GetUserString(string key) => userStrings?[key];
        public NameValueCollection GetUserStrings() => new NameValueCollection(userStrings ?? new NameValueCollection());
    }

    public partial class Surface
    {
        /// <summary>
        /// The base stub finds no point and returns false, and PointAt, NormalAt and ToBrep below
        /// give unset values or null; RhinoCommon's surfaces evaluate their actual geometry.
        /// </summary>
        public virtual bool ClosestPoint(Point3d testPoint, out double u, out double v) { u = v = 0; return false; }
        public virtual Point3d PointAt(double u, double v) => Point3d.Unset;
        public virtual Vector3d NormalAt(double u, double v) => Vector3d.Unset;
        public virtual Brep ToBrep() => null;

        /// <summary>The surface swept by the curve along the direction (one planar quad per curve segment).</summary>
        public static Surface CreateExtrusion(Curve profileCurve, Vector3d direction) =>
            profileCurve == null ? null : new Extrusion(profileCurve.Points, direction);
    }

    /// <summary>A polyline swept along a vector: u runs along the polyline (0..1 per segment), v from 0 to 1 along the vector.</summary>
    [Serializable]
    public partial class Extrusion : Surface
    {
        internal List<Point3d> profile;
        internal Vector3d path;
        internal Extrusion(IEnumerable<Point3d> profile, Vector3d path) { this.profile = profile.ToList(); this.path = path; }
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Extrusion;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(profile.Concat(profile.Select(p => p + path)));
        public override bool Transform(Transform xform)
        {
            var end = xform * (profile[0] + path);
            for (int i = 0; i < profile.Count; i++) profile[i] = xform * profile[i];
            path = end - profile[0];
            return true;
        }
        public override GeometryBase Duplicate() { var e = (Extrusion)base.Duplicate(); e.profile = profile.ToList(); return e; }
        private int Segment(double u) => Math.Max(0, Math.Min(profile.Count - 2, (int)Math.Floor(u)));
        public override Point3d PointAt(double u, double v) => new PolylineCurve(profile).PointAt(u) + path * v;
        public override Vector3d NormalAt(double u, double v)
        {
            int i = Segment(u);
            var n = Vector3d.CrossProduct(profile[i + 1] - profile[i], path);
            n.Unitize();
            return n;
        }
        public override bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            u = v = 0;
            double best = double.MaxValue;
            for (int i = 0; i + 1 < profile.Count; i++)
            {
                Polygons.ClosestOnParallelogram(profile[i], profile[i + 1] - profile[i], path, testPoint, out double s, out double t);
                double d = (profile[i] + (profile[i + 1] - profile[i]) * s + path * t).DistanceTo(testPoint);
                if (d < best) { best = d; u = i + s; v = t; }
            }
            return profile.Count > 1;
        }
        public override Brep ToBrep() => new Brep(Enumerable.Range(0, profile.Count - 1)
            .Select(i => new[] { profile[i], profile[i + 1], profile[i + 1] + path, profile[i] + path }));
    }

    public partial class PlaneSurface
    {
        public override Point3d PointAt(double u, double v) => Plane.PointAt(u, v);
        public override Vector3d NormalAt(double u, double v) => Plane.ZAxis;
        public override bool ClosestPoint(Point3d testPoint, out double u, out double v) => Plane.ClosestParameter(testPoint, out u, out v);
        public override Brep ToBrep() => new Brep(new[] { Corners });
    }

    /// <summary>A face's surface parameters are coordinates in its plane.</summary>
    public partial class BrepFace
    {
        public override Point3d PointAt(double u, double v) => TryGetPlane(out var plane) ? plane.PointAt(u, v) : Point3d.Unset;
        public override Vector3d NormalAt(double u, double v) => TryGetPlane(out var plane) ? plane.ZAxis : Vector3d.Unset;
        public override bool ClosestPoint(Point3d testPoint, out double u, out double v)
        {
            u = v = 0;
            return TryGetPlane(out var plane) && plane.ClosestParameter(ClosestOnPolygon(loop, holes, testPoint), out u, out v);
        }
        public override Brep ToBrep() => DuplicateFace(false);
    }

    /// <summary>Area and area centroid of closed planar curves and of planar faces.</summary>
    public partial class AreaMassProperties
    {
        private AreaMassProperties(double area, Point3d centroid) { Area = area; Centroid = centroid; }
        public double Area { get; }
        public Point3d Centroid { get; }

        public static AreaMassProperties Compute(Curve closedPlanarCurve) => Compute(closedPlanarCurve, 1e-6);
        public static AreaMassProperties Compute(Curve closedPlanarCurve, double planarTolerance)
        {
            // planarTolerance is never read, and the curve is measured as the polygon of its
            // points; RhinoCommon uses the tolerance and the exact curve.
            if (closedPlanarCurve == null || !closedPlanarCurve.IsClosed) return null;
            return Of(new[] { (closedPlanarCurve.Points.Take(closedPlanarCurve.Points.Count - 1).ToList(), new List<List<Point3d>>()) });
        }
        public static AreaMassProperties Compute(Brep brep) => brep == null ? null : Of(brep.faceLoops.Select((l, i) => (l, brep.HolesOf(i))));
        /// <summary>
        /// The four flags are ignored here, whereas RhinoCommon computes only the quantities they
        /// ask for.
        /// </summary>
        public static AreaMassProperties Compute(Brep brep, bool area, bool firstMoments, bool secondMoments, bool productMoments) => Compute(brep);
        public static AreaMassProperties Compute(Surface surface) => Compute(surface?.ToBrep());
        /// <summary>
        /// The flags are ignored here too.
        /// </summary>
        public static AreaMassProperties Compute(Surface surface, bool area, bool firstMoments, bool secondMoments, bool productMoments) => Compute(surface);

        private static AreaMassProperties Of(IEnumerable<(List<Point3d> outer, List<List<Point3d>> holes)> faces)
        {
            double total = 0;
            var moment = new Vector3d();
            foreach (var (outer, holes) in faces)
            {
                double a = Polygons.Area(outer);
                total += a; moment += new Vector3d(Polygons.Centroid(outer)) * a;
                foreach (var h in holes)
                {
                    double ah = Polygons.Area(h);
                    total -= ah; moment -= new Vector3d(Polygons.Centroid(h)) * ah;
                }
            }
            return total <= 0 ? null : new AreaMassProperties(total, new Point3d(moment / total));
        }
    }
}
