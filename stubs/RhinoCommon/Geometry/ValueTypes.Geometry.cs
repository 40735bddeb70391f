// Stand-in for the Rhino host API (RhinoCommon): more members of the geometry value types.
// Only the members the plug-in calls.
using System;
using System.Globalization;

namespace Rhino.Geometry
{
    public partial struct Point2d
    {
        public Point2d(Point3d point) : this(point.X, point.Y) { }
        public double DistanceTo(Point2d other) => Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y));
        public void Transform(Transform xform)
        {
            var p = xform * new Point3d(X, Y, 0);
            X = p.X; Y = p.Y;
        }
        public static Point2d operator +(Point2d a, Point2d b) => new Point2d(a.X + b.X, a.Y + b.Y);
        /// <summary>Compares X first, then Y.</summary>
        public static bool operator >(Point2d a, Point2d b) => a.X > b.X || (a.X == b.X && a.Y > b.Y);
        public static bool operator <(Point2d a, Point2d b) => b > a;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", X, Y);
    }

    public partial struct Line
    {
        public double FromX { get => From.X; set => From.X = value; }
        public double FromY { get => From.Y; set => From.Y = value; }
        public double FromZ { get => From.Z; set => From.Z = value; }
        public double ToX { get => To.X; set => To.X = value; }
        public double ToY { get => To.Y; set => To.Y = value; }
        public double ToZ { get => To.Z; set => To.Z = value; }
        public static bool operator ==(Line a, Line b) => a.From == b.From && a.To == b.To;
        public static bool operator !=(Line a, Line b) => !(a == b);
        public override bool Equals(object obj) => obj is Line l && l == this;
        public override int GetHashCode() => From.GetHashCode() ^ To.GetHashCode() * 7;
    }

    public partial struct Plane
    {
        public double OriginX { get => Origin.X; set => Origin.X = value; }
        public double OriginY { get => Origin.Y; set => Origin.Y = value; }
        public double OriginZ { get => Origin.Z; set => Origin.Z = value; }
        /// <summary>Exact comparison of origin and axes.</summary>
        public static bool operator ==(Plane a, Plane b) => a.Origin == b.Origin && a.XAxis == b.XAxis && a.YAxis == b.YAxis && a.ZAxis == b.ZAxis;
        public static bool operator !=(Plane a, Plane b) => !(a == b);
        public override bool Equals(object obj) => obj is Plane p && p == this;
        public override int GetHashCode() => Origin.GetHashCode() ^ ZAxis.GetHashCode() * 7;
    }

    public partial struct BoundingBox
    {
        public Brep ToBrep() => Brep.CreateFromBox(this);
    }
}
