// Stand-in for the Rhino host API (RhinoCommon): geometry value types with real math.
// Only the members the plug-in and ClipperManager call.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Rhino.Geometry
{
    [Serializable]
    public partial struct Point3d
    {
        public double X, Y, Z;
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(Point3d p) : this(p.X, p.Y, p.Z) { }
        public Point3d(Vector3d v) : this(v.X, v.Y, v.Z) { }
        public static Point3d Origin => new Point3d(0, 0, 0);
        public static Point3d Unset => new Point3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
        public double DistanceTo(Point3d other) => (this - other).Length;
        public void Transform(Transform xform) { this = xform * this; }
        /// <summary>
        /// Any index other than 0 or 1 reads or writes Z in this stub, whereas the RhinoCommon
        /// Point3d indexer throws IndexOutOfRangeException for an index outside 0 to 2, so a bad
        /// index here silently touches Z instead of failing.
        /// </summary>
        public double this[int i] { get => i == 0 ? X : i == 1 ? Y : Z; set { if (i == 0) X = value; else if (i == 1) Y = value; else Z = value; } }
        public static Point3d operator +(Point3d p, Vector3d v) => new Point3d(p.X + v.X, p.Y + v.Y, p.Z + v.Z);
        public static Point3d operator +(Point3d p, Point3d q) => new Point3d(p.X + q.X, p.Y + q.Y, p.Z + q.Z);
        public static Point3d operator -(Point3d p, Vector3d v) => new Point3d(p.X - v.X, p.Y - v.Y, p.Z - v.Z);
        public static Vector3d operator -(Point3d p, Point3d q) => new Vector3d(p.X - q.X, p.Y - q.Y, p.Z - q.Z);
        public static Point3d operator *(Point3d p, double t) => new Point3d(p.X * t, p.Y * t, p.Z * t);
        public static Point3d operator *(double t, Point3d p) => p * t;
        public static Point3d operator /(Point3d p, double t) => new Point3d(p.X / t, p.Y / t, p.Z / t);
        public static bool operator ==(Point3d a, Point3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Point3d a, Point3d b) => !(a == b);
        public static implicit operator Point3d(Point3f p) => new Point3d(p.X, p.Y, p.Z);
        public static explicit operator Vector3d(Point3d p) => new Vector3d(p.X, p.Y, p.Z);
        public bool EpsilonEquals(Point3d other, double epsilon) => Math.Abs(X - other.X) <= epsilon && Math.Abs(Y - other.Y) <= epsilon && Math.Abs(Z - other.Z) <= epsilon;
        public override bool Equals(object obj) => obj is Point3d p && p == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() * 31 ^ Z.GetHashCode() * 17;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
        public static bool TryParse(string s, out Point3d p)
        {
            p = Unset;
            var parts = s.Split(',');
            if (parts.Length < 2 || parts.Length > 3) return false;
            var v = new double[3];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return false;
            p = new Point3d(v[0], v[1], v[2]);
            return true;
        }
    }

    [Serializable]
    public partial struct Point3f
    {
        public float X, Y, Z;
        public Point3f(float x, float y, float z) { X = x; Y = y; Z = z; }
    }

    [Serializable]
    public partial struct Point2d
    {
        public double X, Y;
        public Point2d(double x, double y) { X = x; Y = y; }
    }

    [Serializable]
    public partial struct Vector3d
    {
        public double X, Y, Z;
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Point3d p) : this(p.X, p.Y, p.Z) { }
        public Vector3d(Vector3d v) : this(v.X, v.Y, v.Z) { }
        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);
        public static Vector3d Zero => new Vector3d(0, 0, 0);
        public static Vector3d Unset => new Vector3d(RhinoMath.UnsetValue, RhinoMath.UnsetValue, RhinoMath.UnsetValue);
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public bool IsValid => RhinoMath.IsValidDouble(X) && RhinoMath.IsValidDouble(Y) && RhinoMath.IsValidDouble(Z);
        public bool IsZero => X == 0 && Y == 0 && Z == 0;
        /// <summary>
        /// This stub's default tolerance is 1e-12, while the parameterless RhinoCommon IsTiny uses
        /// RhinoMath.ZeroTolerance (about 2.3e-10), so a vector with components between those two
        /// sizes counts as tiny in RhinoCommon but not here; Rotation(start, end, center) relies on
        /// this test to spot parallel directions.
        /// </summary>
        public bool IsTiny(double tolerance = 1e-12) => Math.Abs(X) <= tolerance && Math.Abs(Y) <= tolerance && Math.Abs(Z) <= tolerance;
        public bool Unitize()
        {
            double l = Length;
            if (l <= 0) return false;
            X /= l; Y /= l; Z /= l;
            return true;
        }
        public void Reverse() { X = -X; Y = -Y; Z = -Z; }
        public void Transform(Transform xform)
        {
            var x = xform.M00 * X + xform.M01 * Y + xform.M02 * Z;
            var y = xform.M10 * X + xform.M11 * Y + xform.M12 * Z;
            var z = xform.M20 * X + xform.M21 * Y + xform.M22 * Z;
            X = x; Y = y; Z = z;
        }
        public bool Rotate(double angle, Vector3d axis)
        {
            var t = Geometry.Transform.Rotation(angle, axis, Point3d.Origin);
            Transform(t);
            return true;
        }
        public int IsParallelTo(Vector3d other, double angleTolerance = Math.PI / 180)
        {
            double a = Length, b = other.Length;
            if (a == 0 || b == 0) return 0;
            double c = Multiply(this, other) / (a * b);
            if (c >= Math.Cos(angleTolerance)) return 1;
            if (c <= -Math.Cos(angleTolerance)) return -1;
            return 0;
        }
        public bool IsPerpendicularTo(Vector3d other, double angleTolerance = Math.PI / 180)
        {
            double a = Length, b = other.Length;
            if (a == 0 || b == 0) return false;
            return Math.Abs(Multiply(this, other) / (a * b)) <= Math.Sin(angleTolerance);
        }
        public static double Multiply(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d CrossProduct(Vector3d a, Vector3d b) => new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static double VectorAngle(Vector3d a, Vector3d b)
        {
            double la = a.Length, lb = b.Length;
            if (la == 0 || lb == 0) return RhinoMath.UnsetValue;
            double c = Multiply(a, b) / (la * lb);
            return Math.Acos(Math.Max(-1, Math.Min(1, c)));
        }
        /// <summary>Angle from a to b measured counter-clockwise about the plane's normal, 0 to 2 pi.</summary>
        public static double VectorAngle(Vector3d a, Vector3d b, Plane plane)
        {
            double ax = Multiply(a, plane.XAxis), ay = Multiply(a, plane.YAxis);
            double bx = Multiply(b, plane.XAxis), by = Multiply(b, plane.YAxis);
            double angle = Math.Atan2(by, bx) - Math.Atan2(ay, ax);
            if (angle < 0) angle += 2 * Math.PI;
            return angle;
        }
        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double t) => new Vector3d(a.X * t, a.Y * t, a.Z * t);
        public static Vector3d operator *(double t, Vector3d a) => a * t;
        public static double operator *(Vector3d a, Vector3d b) => Multiply(a, b);
        public static Vector3d operator /(Vector3d a, double t) => new Vector3d(a.X / t, a.Y / t, a.Z / t);
        public static bool operator ==(Vector3d a, Vector3d b) => a.X == b.X && a.Y == b.Y && a.Z == b.Z;
        public static bool operator !=(Vector3d a, Vector3d b) => !(a == b);
        public static implicit operator Vector3d(Vector3f v) => new Vector3d(v.X, v.Y, v.Z);
        public override bool Equals(object obj) => obj is Vector3d v && v == this;
        public override int GetHashCode() => X.GetHashCode() ^ Y.GetHashCode() * 31 ^ Z.GetHashCode() * 17;
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", X, Y, Z);
    }

    [Serializable]
    public partial struct Vector3f
    {
        public float X, Y, Z;
        public Vector3f(float x, float y, float z) { X = x; Y = y; Z = z; }
    }

    [Serializable]
    public partial struct Interval
    {
        public double T0, T1;
        public Interval(double t0, double t1) { T0 = t0; T1 = t1; }
        public double Min => Math.Min(T0, T1);
        public double Max => Math.Max(T0, T1);
        public double Length => T1 - T0;
        public double Mid => (T0 + T1) / 2;
        public bool IncludesParameter(double t) => t >= Min && t <= Max;
        public double ParameterAt(double normalized) => T0 + normalized * (T1 - T0);
    }

    [Serializable]
    public partial struct Plane
    {
        public Point3d Origin;
        public Vector3d XAxis, YAxis, ZAxis;
        public Plane(Point3d origin, Vector3d normal)
        {
            Origin = origin;
            ZAxis = normal; ZAxis.Unitize();
            XAxis = Math.Abs(ZAxis.Z) < 0.9 ? Vector3d.CrossProduct(Vector3d.ZAxis, ZAxis) : Vector3d.CrossProduct(ZAxis, Vector3d.XAxis);
            if (Math.Abs(ZAxis.Z) >= 0.9) XAxis = Vector3d.CrossProduct(Vector3d.YAxis, ZAxis);
            XAxis.Unitize();
            YAxis = Vector3d.CrossProduct(ZAxis, XAxis);
            YAxis.Unitize();
        }
        public Plane(Point3d origin, Vector3d xDirection, Vector3d yDirection)
        {
            Origin = origin;
            XAxis = xDirection; XAxis.Unitize();
            ZAxis = Vector3d.CrossProduct(xDirection, yDirection); ZAxis.Unitize();
            YAxis = Vector3d.CrossProduct(ZAxis, XAxis); YAxis.Unitize();
        }
        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }
        public Plane(Plane other) { this = other; }
        public static Plane WorldXY => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.XAxis, YAxis = Vector3d.YAxis, ZAxis = Vector3d.ZAxis };
        public static Plane WorldYZ => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.YAxis, YAxis = Vector3d.ZAxis, ZAxis = Vector3d.XAxis };
        public static Plane WorldZX => new Plane { Origin = Point3d.Origin, XAxis = Vector3d.ZAxis, YAxis = Vector3d.XAxis, ZAxis = Vector3d.YAxis };
        public static Plane Unset => new Plane { Origin = Point3d.Unset, XAxis = Vector3d.Unset, YAxis = Vector3d.Unset, ZAxis = Vector3d.Unset };
        public Vector3d Normal => ZAxis;
        /// <summary>
        /// This stub checks only that the origin and normal are valid and that the normal is not
        /// zero, whereas RhinoCommon's Plane.IsValid also requires the three axes to form a
        /// unit-length, mutually perpendicular frame, so a skewed or unnormalized plane passes here
        /// but fails there.
        /// </summary>
        public bool IsValid => Origin.IsValid && ZAxis.IsValid && !ZAxis.IsZero;
        public void Flip()
        {
            var x = XAxis; XAxis = YAxis; YAxis = x; ZAxis = -ZAxis;
        }
        public Point3d PointAt(double u, double v) => Origin + XAxis * u + YAxis * v;
        public Point3d PointAt(double u, double v, double w) => Origin + XAxis * u + YAxis * v + ZAxis * w;
        public Point3d ClosestPoint(Point3d p) => p - ZAxis * DistanceTo(p);
        public bool ClosestParameter(Point3d p, out double s, out double t)
        {
            var d = p - Origin; s = d * XAxis; t = d * YAxis; return true;
        }
        public double DistanceTo(Point3d p) => (p - Origin) * ZAxis;
        public bool RemapToPlaneSpace(Point3d p, out Point3d mapped)
        {
            var d = p - Origin; mapped = new Point3d(d * XAxis, d * YAxis, d * ZAxis); return true;
        }
        public bool Transform(Transform xform)
        {
            var o = Origin; o.Transform(xform);
            var x = XAxis; x.Transform(xform);
            var y = YAxis; y.Transform(xform);
            this = new Plane(o, x, y);
            return true;
        }
        public bool Translate(Vector3d v) { Origin += v; return true; }
        public bool Rotate(double angle, Vector3d axis) => Rotate(angle, axis, Origin);
        public bool Rotate(double angle, Vector3d axis, Point3d center) => Transform(Geometry.Transform.Rotation(angle, axis, center));
        public double[] GetPlaneEquation() => new[] { ZAxis.X, ZAxis.Y, ZAxis.Z, -(ZAxis * new Vector3d(Origin)) };
        public override string ToString() => "Origin=" + Origin + " XAxis=" + XAxis + " ZAxis=" + ZAxis;
    }

    [Serializable]
    public partial struct Transform
    {
        public double M00, M01, M02, M03, M10, M11, M12, M13, M20, M21, M22, M23, M30, M31, M32, M33;
        public Transform(double diagonal) : this() { M00 = M11 = M22 = diagonal; M33 = 1; }
        public Transform(Transform other) { this = other; }
        public static Transform Identity => new Transform(1);
        public static Transform ZeroTransformation => new Transform();
        /// <summary>
        /// Always true in this stub, whereas RhinoCommon's Transform.IsValid is false when any
        /// matrix entry is not a valid number, so NaN or infinite entries go unnoticed here.
        /// </summary>
        public bool IsValid => true;
        /// <summary>
        /// Any row and column pair outside the 16 named cases falls through to M33 in this stub,
        /// for both reading and writing, whereas the RhinoCommon Transform indexer throws
        /// IndexOutOfRangeException for an out-of-range row or column.
        /// </summary>
        public double this[int row, int col]
        {
            get
            {
                switch (row * 4 + col)
                {
                    case 0: return M00; case 1: return M01; case 2: return M02; case 3: return M03;
                    case 4: return M10; case 5: return M11; case 6: return M12; case 7: return M13;
                    case 8: return M20; case 9: return M21; case 10: return M22; case 11: return M23;
                    case 12: return M30; case 13: return M31; case 14: return M32; default: return M33;
                }
            }
            set
            {
                switch (row * 4 + col)
                {
                    case 0: M00 = value; break; case 1: M01 = value; break; case 2: M02 = value; break; case 3: M03 = value; break;
                    case 4: M10 = value; break; case 5: M11 = value; break; case 6: M12 = value; break; case 7: M13 = value; break;
                    case 8: M20 = value; break; case 9: M21 = value; break; case 10: M22 = value; break; case 11: M23 = value; break;
                    case 12: M30 = value; break; case 13: M31 = value; break; case 14: M32 = value; break; default: M33 = value; break;
                }
            }
        }
        public static Transform Translation(Vector3d v) { var t = Identity; t.M03 = v.X; t.M13 = v.Y; t.M23 = v.Z; return t; }
        public static Transform Translation(double x, double y, double z) => Translation(new Vector3d(x, y, z));
        public static Transform Scale(Point3d anchor, double factor) => Scale(new Plane(anchor, Vector3d.ZAxis), factor, factor, factor);
        public static Transform Scale(Plane plane, double x, double y, double z)
        {
            var toPlane = ChangeBasis(Plane.WorldXY, plane);
            var s = Identity; s.M00 = x; s.M11 = y; s.M22 = z;
            var back = ChangeBasis(plane, Plane.WorldXY);
            return back * s * toPlane;
        }
        public static Transform Rotation(double angle, Point3d center) => Rotation(angle, Vector3d.ZAxis, center);
        public static Transform Rotation(double angle, Vector3d axis, Point3d center)
        {
            axis.Unitize();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c, x = axis.X, y = axis.Y, z = axis.Z;
            var r = Identity;
            r.M00 = t * x * x + c; r.M01 = t * x * y - s * z; r.M02 = t * x * z + s * y;
            r.M10 = t * x * y + s * z; r.M11 = t * y * y + c; r.M12 = t * y * z - s * x;
            r.M20 = t * x * z - s * y; r.M21 = t * y * z + s * x; r.M22 = t * z * z + c;
            return Translation(new Vector3d(center)) * r * Translation(-new Vector3d(center));
        }
        public static Transform Rotation(Vector3d startDirection, Vector3d endDirection, Point3d center)
        {
            var axis = Vector3d.CrossProduct(startDirection, endDirection);
            double angle = Vector3d.VectorAngle(startDirection, endDirection);
            if (axis.IsTiny()) axis = new Plane(center, startDirection).XAxis;
            return Rotation(angle, axis, center);
        }
        public static Transform Mirror(Point3d pointOnMirrorPlane, Vector3d normalToMirrorPlane) => Mirror(new Plane(pointOnMirrorPlane, normalToMirrorPlane));
        public static Transform Mirror(Plane mirrorPlane)
        {
            var n = mirrorPlane.ZAxis; n.Unitize();
            var m = Identity;
            m.M00 = 1 - 2 * n.X * n.X; m.M01 = -2 * n.X * n.Y; m.M02 = -2 * n.X * n.Z;
            m.M10 = -2 * n.Y * n.X; m.M11 = 1 - 2 * n.Y * n.Y; m.M12 = -2 * n.Y * n.Z;
            m.M20 = -2 * n.Z * n.X; m.M21 = -2 * n.Z * n.Y; m.M22 = 1 - 2 * n.Z * n.Z;
            var o = new Vector3d(mirrorPlane.Origin);
            return Translation(o) * m * Translation(-o);
        }
        /// <summary>Maps coordinates in plane0 to the same coordinates in plane1.</summary>
        public static Transform PlaneToPlane(Plane plane0, Plane plane1) => ChangeBasis(plane1, Plane.WorldXY) * ChangeBasis(Plane.WorldXY, plane0);
        /// <summary>Maps a point's coordinates in plane0 to its coordinates in plane1.</summary>
        public static Transform ChangeBasis(Plane plane0, Plane plane1)
        {
            var toWorld = Identity;
            toWorld.M00 = plane0.XAxis.X; toWorld.M01 = plane0.YAxis.X; toWorld.M02 = plane0.ZAxis.X; toWorld.M03 = plane0.Origin.X;
            toWorld.M10 = plane0.XAxis.Y; toWorld.M11 = plane0.YAxis.Y; toWorld.M12 = plane0.ZAxis.Y; toWorld.M13 = plane0.Origin.Y;
            toWorld.M20 = plane0.XAxis.Z; toWorld.M21 = plane0.YAxis.Z; toWorld.M22 = plane0.ZAxis.Z; toWorld.M23 = plane0.Origin.Z;
            var fromWorld = Identity;
            var o = new Vector3d(plane1.Origin);
            fromWorld.M00 = plane1.XAxis.X; fromWorld.M01 = plane1.XAxis.Y; fromWorld.M02 = plane1.XAxis.Z; fromWorld.M03 = -(plane1.XAxis * o);
            fromWorld.M10 = plane1.YAxis.X; fromWorld.M11 = plane1.YAxis.Y; fromWorld.M12 = plane1.YAxis.Z; fromWorld.M13 = -(plane1.YAxis * o);
            fromWorld.M20 = plane1.ZAxis.X; fromWorld.M21 = plane1.ZAxis.Y; fromWorld.M22 = plane1.ZAxis.Z; fromWorld.M23 = -(plane1.ZAxis * o);
            return fromWorld * toWorld;
        }
        /// <summary>Projects points along the plane's normal onto the plane.</summary>
        public static Transform PlanarProjection(Plane plane)
        {
            var n = plane.ZAxis; n.Unitize();
            var p = Identity;
            p.M00 = 1 - n.X * n.X; p.M01 = -n.X * n.Y; p.M02 = -n.X * n.Z;
            p.M10 = -n.Y * n.X; p.M11 = 1 - n.Y * n.Y; p.M12 = -n.Y * n.Z;
            p.M20 = -n.Z * n.X; p.M21 = -n.Z * n.Y; p.M22 = 1 - n.Z * n.Z;
            double d = n * new Vector3d(plane.Origin);
            p.M03 = d * n.X; p.M13 = d * n.Y; p.M23 = d * n.Z;
            return p;
        }
        public bool TryGetInverse(out Transform inverse)
        {
            var a = new double[4, 8];
            for (int r = 0; r < 4; r++) { for (int c = 0; c < 4; c++) a[r, c] = this[r, c]; a[r, r + 4] = 1; }
            for (int c = 0; c < 4; c++)
            {
                int piv = c;
                for (int r = c + 1; r < 4; r++) if (Math.Abs(a[r, c]) > Math.Abs(a[piv, c])) piv = r;
                if (Math.Abs(a[piv, c]) < 1e-14) { inverse = ZeroTransformation; return false; }
                for (int k = 0; k < 8; k++) { var tmp = a[c, k]; a[c, k] = a[piv, k]; a[piv, k] = tmp; }
                double d = a[c, c];
                for (int k = 0; k < 8; k++) a[c, k] /= d;
                for (int r = 0; r < 4; r++)
                    if (r != c) { double f = a[r, c]; for (int k = 0; k < 8; k++) a[r, k] -= f * a[c, k]; }
            }
            inverse = new Transform();
            for (int r = 0; r < 4; r++) for (int c = 0; c < 4; c++) inverse[r, c] = a[r, c + 4];
            return true;
        }
        public static Transform operator *(Transform a, Transform b)
        {
            var r = new Transform();
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += a[i, k] * b[k, j];
                    r[i, j] = s;
                }
            return r;
        }
        public static Point3d operator *(Transform t, Point3d p)
        {
            double x = t.M00 * p.X + t.M01 * p.Y + t.M02 * p.Z + t.M03;
            double y = t.M10 * p.X + t.M11 * p.Y + t.M12 * p.Z + t.M13;
            double z = t.M20 * p.X + t.M21 * p.Y + t.M22 * p.Z + t.M23;
            double w = t.M30 * p.X + t.M31 * p.Y + t.M32 * p.Z + t.M33;
            if (w != 0 && w != 1) { x /= w; y /= w; z /= w; }
            return new Point3d(x, y, z);
        }
        public static Vector3d operator *(Transform t, Vector3d v) { v.Transform(t); return v; }
    }

    [Serializable]
    public partial struct BoundingBox
    {
        public Point3d Min, Max;
        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }
        public BoundingBox(double minX, double minY, double minZ, double maxX, double maxY, double maxZ) : this(new Point3d(minX, minY, minZ), new Point3d(maxX, maxY, maxZ)) { }
        public BoundingBox(IEnumerable<Point3d> points)
        {
            this = Empty;
            foreach (var p in points) Union(p);
        }
        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
        public static BoundingBox Unset => new BoundingBox(Point3d.Unset, Point3d.Unset);
        public bool IsValid => Min.IsValid && Max.IsValid && Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Point3d Center => new Point3d((Min.X + Max.X) / 2, (Min.Y + Max.Y) / 2, (Min.Z + Max.Z) / 2);
        public Vector3d Diagonal => Max - Min;
        /// <summary>Corners 0-3 are the bottom face (min Z) counter-clockwise from Min; 4-7 the top face.</summary>
        public Point3d[] GetCorners()
        {
            return new[]
            {
                new Point3d(Min.X, Min.Y, Min.Z), new Point3d(Max.X, Min.Y, Min.Z), new Point3d(Max.X, Max.Y, Min.Z), new Point3d(Min.X, Max.Y, Min.Z),
                new Point3d(Min.X, Min.Y, Max.Z), new Point3d(Max.X, Min.Y, Max.Z), new Point3d(Max.X, Max.Y, Max.Z), new Point3d(Min.X, Max.Y, Max.Z),
            };
        }
        public Line[] GetEdges()
        {
            var c = GetCorners();
            return new[]
            {
                new Line(c[0], c[1]), new Line(c[1], c[2]), new Line(c[2], c[3]), new Line(c[3], c[0]),
                new Line(c[4], c[5]), new Line(c[5], c[6]), new Line(c[6], c[7]), new Line(c[7], c[4]),
                new Line(c[0], c[4]), new Line(c[1], c[5]), new Line(c[2], c[6]), new Line(c[3], c[7]),
            };
        }
        public void Union(Point3d p)
        {
            if (!IsValid) { Min = p; Max = p; return; }
            Min = new Point3d(Math.Min(Min.X, p.X), Math.Min(Min.Y, p.Y), Math.Min(Min.Z, p.Z));
            Max = new Point3d(Math.Max(Max.X, p.X), Math.Max(Max.Y, p.Y), Math.Max(Max.Z, p.Z));
        }
        public void Union(BoundingBox other)
        {
            if (!other.IsValid) return;
            if (!IsValid) { this = other; return; }
            Union(other.Min); Union(other.Max);
        }
        public static BoundingBox Union(BoundingBox a, BoundingBox b) { a.Union(b); return a; }
        public static BoundingBox Intersection(BoundingBox a, BoundingBox b)
        {
            var r = new BoundingBox(new Point3d(Math.Max(a.Min.X, b.Min.X), Math.Max(a.Min.Y, b.Min.Y), Math.Max(a.Min.Z, b.Min.Z)),
                                    new Point3d(Math.Min(a.Max.X, b.Max.X), Math.Min(a.Max.Y, b.Max.Y), Math.Min(a.Max.Z, b.Max.Z)));
            return r.IsValid ? r : Empty;
        }
        public bool Contains(Point3d p) => Contains(p, false);
        public bool Contains(Point3d p, bool strict) => strict
            ? p.X > Min.X && p.X < Max.X && p.Y > Min.Y && p.Y < Max.Y && p.Z > Min.Z && p.Z < Max.Z
            : p.X >= Min.X && p.X <= Max.X && p.Y >= Min.Y && p.Y <= Max.Y && p.Z >= Min.Z && p.Z <= Max.Z;
        public bool Contains(BoundingBox box) => Contains(box, false);
        public bool Contains(BoundingBox box, bool strict) => Contains(box.Min, strict) && Contains(box.Max, strict);
        public void Inflate(double amount) => Inflate(amount, amount, amount);
        public void Inflate(double x, double y, double z) { Min = new Point3d(Min.X - x, Min.Y - y, Min.Z - z); Max = new Point3d(Max.X + x, Max.Y + y, Max.Z + z); }
        public Point3d ClosestPoint(Point3d p) => new Point3d(Math.Max(Min.X, Math.Min(Max.X, p.X)), Math.Max(Min.Y, Math.Min(Max.Y, p.Y)), Math.Max(Min.Z, Math.Min(Max.Z, p.Z)));
        public bool Transform(Transform xform)
        {
            if (!IsValid) return false;
            var c = GetCorners();
            this = Empty;
            foreach (var p in c) Union(xform * p);
            return true;
        }
    }

    [Serializable]
    public partial struct Line
    {
        public Point3d From, To;
        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Line(Point3d start, Vector3d span) : this(start, start + span) { }
        public Line(Point3d start, Vector3d direction, double length) { From = start; direction.Unitize(); To = start + direction * length; }
        public Line(double x0, double y0, double z0, double x1, double y1, double z1) : this(new Point3d(x0, y0, z0), new Point3d(x1, y1, z1)) { }
        public static Line Unset => new Line(Point3d.Unset, Point3d.Unset);
        public double Length => From.DistanceTo(To);
        public Vector3d Direction => To - From;
        public Vector3d UnitTangent { get { var d = Direction; d.Unitize(); return d; } }
        public bool IsValid => From.IsValid && To.IsValid && From != To;
        public Point3d PointAt(double t) => From + (To - From) * t;
        public double ClosestParameter(Point3d p)
        {
            var d = Direction; double l2 = d * d;
            return l2 == 0 ? 0 : ((p - From) * d) / l2;
        }
        public Point3d ClosestPoint(Point3d p, bool limitToFiniteSegment)
        {
            double t = ClosestParameter(p);
            if (limitToFiniteSegment) t = Math.Max(0, Math.Min(1, t));
            return PointAt(t);
        }
        public double DistanceTo(Point3d p, bool limitToFiniteSegment) => ClosestPoint(p, limitToFiniteSegment).DistanceTo(p);
        public bool Transform(Transform xform) { From = xform * From; To = xform * To; return true; }
        public void Flip() { var t = From; From = To; To = t; }
        public bool Extend(double startLength, double endLength)
        {
            var d = UnitTangent; From -= d * startLength; To += d * endLength; return true;
        }
        public BoundingBox BoundingBox => new BoundingBox(new[] { From, To });
        /// <summary>
        /// This stub returns a LineCurve, whereas RhinoCommon's Line.ToNurbsCurve returns a
        /// NurbsCurve, so code that tests or casts the result to a specific curve type behaves
        /// differently here than in the host.
        /// </summary>
        public LineCurve ToNurbsCurve() => new LineCurve(this);
    }
}

namespace Rhino
{
    public static partial class RhinoMath
    {
        public const double UnsetValue = -1.23432101234321E+308;
        public const double ZeroTolerance = 2.3283064365386963E-10;
        public const double SqrtEpsilon = 1.490116119385E-08;
        public static bool IsValidDouble(double x) => x != UnsetValue && !double.IsNaN(x) && !double.IsInfinity(x);
        public static double ToRadians(double degrees) => degrees * Math.PI / 180.0;
        public static double ToDegrees(double radians) => radians * 180.0 / Math.PI;
        public static bool EpsilonEquals(double a, double b, double epsilon) => Math.Abs(a - b) <= epsilon;
    }
}
