// Stand-in for the Rhino host API (RhinoCommon): geometry objects in their simple forms
// (lines, polylines, arcs, points, planar surfaces). Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    [Serializable]
    public abstract partial class GeometryBase
    {
        public abstract BoundingBox GetBoundingBox(bool accurate);
        public BoundingBox GetBoundingBox(Plane plane)
        {
            var toPlane = Geometry.Transform.ChangeBasis(Plane.WorldXY, plane);
            return GetBoundingBox(toPlane);
        }
        public BoundingBox GetBoundingBox(Transform xform)
        {
            var dup = Duplicate();
            dup.Transform(xform);
            return dup.GetBoundingBox(true);
        }
        public abstract bool Transform(Transform xform);
        public bool Translate(Vector3d v) => Transform(Geometry.Transform.Translation(v));
        public bool Translate(double x, double y, double z) => Translate(new Vector3d(x, y, z));
        public bool Rotate(double angle, Vector3d axis, Point3d center) => Transform(Geometry.Transform.Rotation(angle, axis, center));
        public bool Scale(double factor) => Transform(Geometry.Transform.Scale(Point3d.Origin, factor));
        public virtual GeometryBase Duplicate() => (GeometryBase)MemberwiseClone();
        /// <summary>
        /// Always true in this stub, whereas RhinoCommon's IsValid checks the geometry and can be
        /// false.
        /// </summary>
        public bool IsValid => true;
        public virtual DocObjects.ObjectType ObjectType => DocObjects.ObjectType.None;
        /// <summary>The document object that holds this geometry: each geometry type makes its own kind.</summary>
        internal virtual DocObjects.RhinoObject CreateObject(DocObjects.ObjectAttributes attributes) => new DocObjects.RhinoObject(this, attributes);
        /// <summary>
        /// Does nothing here, whereas in RhinoCommon, Dispose frees the native object behind the
        /// geometry.
        /// </summary>
        public void Dispose() { }
    }

    [Serializable]
    public partial class Point : GeometryBase
    {
        public Point3d Location;
        public Point(Point3d location) { Location = location; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Location, Location);
        public override bool Transform(Transform xform) { Location = xform * Location; return true; }
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Point;
        internal override DocObjects.RhinoObject CreateObject(DocObjects.ObjectAttributes attributes) => new DocObjects.PointObject(this, attributes);
    }

    [Serializable]
    public partial class Surface : GeometryBase
    {
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;
        public override bool Transform(Transform xform) => true;
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Surface;
    }

    /// <summary>A rectangle on a plane, given by its plane and its two extents.</summary>
    [Serializable]
    public partial class PlaneSurface : Surface
    {
        public Plane Plane;
        public Interval U, V;
        public PlaneSurface(Plane plane, Interval xExtents, Interval yExtents) { Plane = plane; U = xExtents; V = yExtents; }
        public Point3d[] Corners => new[] { Plane.PointAt(U.T0, V.T0), Plane.PointAt(U.T1, V.T0), Plane.PointAt(U.T1, V.T1), Plane.PointAt(U.T0, V.T1) };
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Corners);
        public override bool Transform(Transform xform) { Plane.Transform(xform); return true; }
        public bool TryGetPlane(out Plane plane) { plane = Plane; return true; }
    }

    [Serializable]
    public partial class ClippingPlaneSurface : PlaneSurface
    {
        public ClippingPlaneSurface(Plane plane, double uMagnitude, double vMagnitude)
            : base(plane, new Interval(-uMagnitude / 2, uMagnitude / 2), new Interval(-vMagnitude / 2, vMagnitude / 2)) { }
        public List<Guid> ViewportIds { get; } = new List<Guid>();
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.ClippingPlane;
        internal override DocObjects.RhinoObject CreateObject(DocObjects.ObjectAttributes attributes) => new DocObjects.ClippingPlaneObject(this, attributes);
    }
}
