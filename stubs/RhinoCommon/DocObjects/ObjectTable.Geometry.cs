// Stand-in for the Rhino host API (RhinoCommon): the object table's members that add, transform
// and replace geometry. Added geometry is copied, as Rhino does. Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects.Tables
{
    public partial class ObjectTable
    {
        public Guid AddCurve(Curve curve) => AddCurve(curve, null);
        public Guid AddCurve(Curve curve, ObjectAttributes attributes) => curve == null ? Guid.Empty : Add(curve.DuplicateCurve(), attributes);
        public Guid AddLine(Line line) => AddLine(line, null);
        public Guid AddLine(Line line, ObjectAttributes attributes) => Add(new LineCurve(line), attributes);
        public Guid AddPolyline(IEnumerable<Point3d> points, ObjectAttributes attributes) => Add(new PolylineCurve(points), attributes);
        public Guid AddCircle(Circle circle, ObjectAttributes attributes) => Add(circle.ToNurbsCurve(), attributes);
        public Guid AddBrep(Brep brep) => brep == null ? Guid.Empty : Add(brep.DuplicateBrep(), null);

        public bool TryFindPoint(Guid id, ref Point3d point)
        {
            if (!(Find(id)?.Geometry is Geometry.Point p)) return false;
            point = p.Location;
            return true;
        }

        /// <summary>Transforms the object's geometry: in place (same id) when deleteOriginal, else
        /// into a new object with a copy of its attributes, placed as a new object is (on the page
        /// when a page is active). Returns the resulting id, or Guid.Empty.</summary>
        public Guid Transform(Guid objectId, Transform xform, bool deleteOriginal) => Transform(Find(objectId), xform, deleteOriginal);
        public Guid Transform(ObjRef objref, Transform xform, bool deleteOriginal) => Transform(objref?.Object(), xform, deleteOriginal);
        public Guid Transform(RhinoObject obj, Transform xform, bool deleteOriginal)
        {
            if (obj == null || obj.IsDeleted || obj.Document != doc) return Guid.Empty;
            var geometry = obj.DocumentGeometry.Duplicate();
            if (!geometry.Transform(xform)) return Guid.Empty;
            if (!deleteOriginal) return Add(geometry, obj.committedAttributes.Unplaced());
            return ReplaceGeometry(obj, geometry, true) ? obj.Id : Guid.Empty;
        }

        public bool Replace(Guid objectId, GeometryBase geometry) => Replace(objectId, geometry, false);
        public bool Replace(Guid objectId, Curve curve) => ReplaceGeometry(Find(objectId), curve?.DuplicateCurve(), false);
        public bool Replace(Guid objectId, GeometryBase geometry, bool ignoreModes) => ReplaceGeometry(Find(objectId), geometry?.Duplicate(), ignoreModes);

        /// <summary>Gives the object new geometry under the same id; an object of another kind
        /// takes its place when the geometry needs one (a curve replacing a point, ...).</summary>
        internal bool ReplaceGeometry(RhinoObject obj, GeometryBase geometry, bool ignoreModes)
        {
            if (obj == null || geometry == null || obj.IsDeleted) return false;
            if (!ignoreModes && obj.IsLocked) return false;
            var replacement = geometry.CreateObject(obj.Attributes);
            if (replacement.GetType() == obj.GetType())
            {
                obj.Geometry = geometry;
                return true;
            }
            replacement.Id = obj.Id;
            replacement.Document = doc;
            replacement.committedAttributes = obj.committedAttributes;
            objects[objects.IndexOf(obj)] = replacement;
            return true;
        }
    }
}
