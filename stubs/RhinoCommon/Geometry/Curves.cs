// Stand-in for the Rhino host API (RhinoCommon): curves. Every curve is held as a polyline of
// points (arcs and circles are sampled), with the parameter running 0..1 along each segment.
// Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    [Serializable]
    public partial class Polyline : List<Point3d>
    {
        public Polyline() { }
        public Polyline(IEnumerable<Point3d> points) : base(points) { }
        public int SegmentCount => Math.Max(0, Count - 1);
        public bool IsClosed => Count > 2 && this[0].DistanceTo(this[Count - 1]) < 1e-9;
        public double Length { get { double l = 0; for (int i = 1; i < Count; i++) l += this[i - 1].DistanceTo(this[i]); return l; } }
        public Line[] GetSegments() => Enumerable.Range(0, SegmentCount).Select(i => new Line(this[i], this[i + 1])).ToArray();
        public Line SegmentAt(int index) => new Line(this[index], this[index + 1]);
        public PolylineCurve ToPolylineCurve() => new PolylineCurve(this);
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(this);
        public Point3d CenterPoint() => Count == 0 ? Point3d.Unset : new Point3d(this.Average(p => p.X), this.Average(p => p.Y), this.Average(p => p.Z));
        public BoundingBox BoundingBox => new BoundingBox(this);
        public void Transform(Transform xform) { for (int i = 0; i < Count; i++) this[i] = xform * this[i]; }
    }

    [Serializable]
    public abstract partial class Curve : GeometryBase
    {
        protected List<Point3d> points = new List<Point3d>();
        protected Curve() { }
        protected Curve(IEnumerable<Point3d> pts) { points = pts.ToList(); }
        internal IReadOnlyList<Point3d> Points => points;
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Curve;
        internal override DocObjects.RhinoObject CreateObject(DocObjects.ObjectAttributes attributes) => new DocObjects.CurveObject(this, attributes);
        public Interval Domain => new Interval(0, Math.Max(1, points.Count - 1));
        public Point3d PointAtStart => points.Count == 0 ? Point3d.Unset : points[0];
        public Point3d PointAtEnd => points.Count == 0 ? Point3d.Unset : points[points.Count - 1];
        public bool IsClosed => points.Count > 2 && PointAtStart.DistanceTo(PointAtEnd) < 1e-9;
        public bool IsLinear() => IsLinear(1e-9);
        public bool IsLinear(double tolerance)
        {
            if (points.Count < 2) return false;
            var line = new Line(PointAtStart, PointAtEnd);
            return points.All(p => line.DistanceTo(p, true) <= tolerance);
        }
        /// <summary>
        /// Fixed at true in this stub, unlike RhinoCommon, which gives false when the curve's
        /// points do not lie in one plane.
        /// </summary>
        public bool IsPlanar() => true;
        public int SpanCount => Math.Max(1, points.Count - 1);
        public double GetLength() { double l = 0; for (int i = 1; i < points.Count; i++) l += points[i - 1].DistanceTo(points[i]); return l; }
        public Point3d PointAt(double t)
        {
            if (points.Count == 0) return Point3d.Unset;
            if (points.Count == 1) return points[0];
            int i = (int)Math.Floor(t);
            i = Math.Max(0, Math.Min(points.Count - 2, i));
            return new Line(points[i], points[i + 1]).PointAt(t - i);
        }
        public Point3d PointAtNormalizedLength(double s) => PointAtLength(s * GetLength());
        public Point3d PointAtLength(double length) => PointAt(LengthParameterInternal(length));
        /// <summary>
        /// Always returns true here; in RhinoCommon the result reports whether a parameter was
        /// found.
        /// </summary>
        public bool LengthParameter(double segmentLength, out double t) { t = LengthParameterInternal(segmentLength); return true; }
        private double LengthParameterInternal(double length)
        {
            for (int i = 1; i < points.Count; i++)
            {
                double seg = points[i - 1].DistanceTo(points[i]);
                if (length <= seg || i == points.Count - 1) return i - 1 + (seg == 0 ? 0 : Math.Min(1, length / seg));
                length -= seg;
            }
            return 0;
        }
        public Vector3d TangentAt(double t)
        {
            if (points.Count < 2) return Vector3d.Unset;
            int i = Math.Max(0, Math.Min(points.Count - 2, (int)Math.Floor(t)));
            var d = points[i + 1] - points[i]; d.Unitize(); return d;
        }
        public Vector3d TangentAtStart => TangentAt(0);
        public Vector3d TangentAtEnd => TangentAt(points.Count - 1);
        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            t = 0; double best = double.MaxValue;
            if (points.Count == 1) return true;
            for (int i = 0; i + 1 < points.Count; i++)
            {
                var line = new Line(points[i], points[i + 1]);
                double s = Math.Max(0, Math.Min(1, line.ClosestParameter(testPoint)));
                double d = line.PointAt(s).DistanceTo(testPoint);
                if (d < best) { best = d; t = i + s; }
            }
            return points.Count > 0;
        }
        public bool TryGetPolyline(out Polyline polyline) { polyline = new Polyline(points); return points.Count > 1; }
        public bool Reverse() { points.Reverse(); return true; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(points);
        public override bool Transform(Transform xform) { for (int i = 0; i < points.Count; i++) points[i] = xform * points[i]; return true; }
        public override GeometryBase Duplicate() { var c = (Curve)MemberwiseClone(); c.points = new List<Point3d>(points); return c; }
        public Curve DuplicateCurve() => (Curve)Duplicate();
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(points);
        public bool SetStartPoint(Point3d point) { if (points.Count > 0) points[0] = point; return true; }
        public bool SetEndPoint(Point3d point) { if (points.Count > 0) points[points.Count - 1] = point; return true; }
    }

    [Serializable]
    public partial class LineCurve : Curve
    {
        public LineCurve(Line line) : base(new[] { line.From, line.To }) { }
        public LineCurve(Point3d from, Point3d to) : this(new Line(from, to)) { }
        public Line Line
        {
            get => new Line(PointAtStart, PointAtEnd);
            set { points = new List<Point3d> { value.From, value.To }; }
        }
    }

    [Serializable]
    public partial class PolylineCurve : Curve
    {
        public PolylineCurve() { }
        public PolylineCurve(IEnumerable<Point3d> points) : base(points) { }
        public int PointCount => points.Count;
        public Point3d Point(int index) => points[index];
        public Polyline ToPolyline() => new Polyline(points);
    }

    /// <summary>Held as its control polygon (degree 1).</summary>
    [Serializable]
    public partial class NurbsCurve : Curve
    {
        public NurbsCurve(IEnumerable<Point3d> points) : base(points) { }
        /// <summary>
        /// Fixed at 1 because this stub holds every curve as a polyline; a RhinoCommon NurbsCurve
        /// keeps the degree it was built with.
        /// </summary>
        public int Degree => 1;
        public IReadOnlyList<Point3d> GetPoints() => points;
    }
}
