// Stand-in for the Rhino host API (RhinoCommon): rectangles, circles, arcs and meshes. Arcs and
// circles turn into curves as sampled polylines. Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    /// <summary>A rectangle on a plane: X and Y are its extents in the plane's coordinates.</summary>
    [Serializable]
    public partial struct Rectangle3d
    {
        public Plane Plane;
        public Interval X, Y;
        public Rectangle3d(Plane plane, Interval width, Interval height) { Plane = plane; X = width; Y = height; }
        public Rectangle3d(Plane plane, double width, double height) : this(plane, new Interval(0, width), new Interval(0, height)) { }
        public Rectangle3d(Plane plane, Point3d cornerA, Point3d cornerB)
        {
            Plane = plane;
            plane.ClosestParameter(cornerA, out double x0, out double y0);
            plane.ClosestParameter(cornerB, out double x1, out double y1);
            X = new Interval(x0, x1);
            Y = new Interval(y0, y1);
        }
        public double Width => Math.Abs(X.Length);
        public double Height => Math.Abs(Y.Length);
        public Point3d Center => Plane.PointAt(X.Mid, Y.Mid);
        /// <summary>Corners 0-3 counter-clockwise from (X.T0, Y.T0).</summary>
        public Point3d Corner(int index)
        {
            switch (index)
            {
                case 0: return Plane.PointAt(X.T0, Y.T0);
                case 1: return Plane.PointAt(X.T1, Y.T0);
                case 2: return Plane.PointAt(X.T1, Y.T1);
                default: return Plane.PointAt(X.T0, Y.T1);
            }
        }
        public Polyline ToPolyline() => new Polyline(new[] { Corner(0), Corner(1), Corner(2), Corner(3), Corner(0) });
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(ToPolyline());
    }

    /// <summary>A circle: its plane's origin is the centre.</summary>
    [Serializable]
    public partial struct Circle
    {
        public Plane Plane;
        public double Radius;
        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        public Circle(Plane plane, Point3d center, double radius) { Plane = plane; Plane.Origin = center; Radius = radius; }
        public Circle(Point3d center, double radius) : this(Plane.WorldXY, center, radius) { }
        public Point3d Center => Plane.Origin;
        public NurbsCurve ToNurbsCurve()
        {
            // Rhino's Circle.ToNurbsCurve gives an exact rational NURBS circle, but this stub
            // gives a closed polyline of 128 straight segments, with the last point set to the
            // first so the curve closes exactly.
            var pts = Arc.Sample(Plane, Radius, 2 * Math.PI);
            pts[pts.Count - 1] = pts[0];
            return new NurbsCurve(pts);
        }
    }

    /// <summary>An arc: its plane's origin is the centre, it starts on the plane's X axis and runs
    /// counter-clockwise through Angle radians.</summary>
    [Serializable]
    public partial struct Arc
    {
        public Plane Plane;
        public double Radius;
        public double Angle;
        public Arc(Point3d startPoint, Point3d pointOnInterior, Point3d endPoint)
        {
            Vector3d a = startPoint - endPoint, b = pointOnInterior - endPoint;
            var axb = Vector3d.CrossProduct(a, b);
            var center = endPoint + Vector3d.CrossProduct(b * (a * a) - a * (b * b), axb) / (2 * (axb * axb));
            var normal = Vector3d.CrossProduct(pointOnInterior - startPoint, endPoint - startPoint);
            var x = startPoint - center;
            Plane = new Plane(center, x, Vector3d.CrossProduct(normal, x));
            Radius = x.Length;
            Angle = Vector3d.VectorAngle(x, endPoint - center, Plane);
        }
        public Point3d Center => Plane.Origin;
        public Point3d PointAt(double angle) => Plane.PointAt(Radius * Math.Cos(angle), Radius * Math.Sin(angle));
        public Point3d StartPoint => PointAt(0);
        public Point3d EndPoint => PointAt(Angle);
        public Point3d MidPoint => PointAt(Angle / 2);
        public double Length => Radius * Angle;
        /// <summary>
        /// Rhino gives an exact rational NURBS arc here, but this stub gives a polyline with
        /// segments of at most 2π/128 radians and at least two segments, so its length is a little
        /// shorter than Length.
        /// </summary>
        public NurbsCurve ToNurbsCurve() => new NurbsCurve(Sample(Plane, Radius, Angle));

        /// <summary>Points along the arc, at most 360/128 degrees apart, both ends included.</summary>
        internal static List<Point3d> Sample(Plane plane, double radius, double angle)
        {
            int n = Math.Max(2, (int)Math.Ceiling(Math.Abs(angle) / (2 * Math.PI / 128)));
            var arc = new Arc { Plane = plane, Radius = radius, Angle = angle };
            return Enumerable.Range(0, n + 1).Select(i => arc.PointAt(angle * i / n)).ToList();
        }
    }

    /// <summary>Vertices and polygon faces (three or four vertex indices each).</summary>
    [Serializable]
    public partial class Mesh : GeometryBase
    {
        internal List<Point3d> vertices = new List<Point3d>();
        internal List<int[]> faces = new List<int[]>();
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Mesh;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(vertices);
        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < vertices.Count; i++) vertices[i] = xform * vertices[i];
            return true;
        }
        public override GeometryBase Duplicate()
        {
            var m = (Mesh)MemberwiseClone();
            m.vertices = new List<Point3d>(vertices);
            m.faces = faces.Select(f => (int[])f.Clone()).ToList();
            return m;
        }
    }
}
