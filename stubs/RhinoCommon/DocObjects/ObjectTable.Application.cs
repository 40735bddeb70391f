// Part of the stand-in for the Rhino host API (RhinoCommon): object table members for selecting, finding, showing, unlocking, replacing and deleting objects.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public partial class RhinoObject
    {
        public void Dispose() { }
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class ObjectTable
    {
        public bool Select(Guid objectId, bool select, bool syncHighlight) => Select(objectId, select);
        public bool Select(ObjRef objref, bool select, bool syncHighlight) => objref != null && Select(objref.ObjectId, select);
        public int Select(IEnumerable<Guid> objectIds, bool select) => objectIds.Count(id => Select(id, select));


        public bool Delete(ObjRef objref, bool quiet, bool ignoreModes) => Delete(objref?.Object(), quiet, ignoreModes);

        public bool Show(Guid objectId, bool ignoreLayerMode) => SetMode(Find(objectId), ObjectMode.Hidden);
        public bool Unlock(RhinoObject obj, bool ignoreLayerMode) => SetMode(obj, ObjectMode.Locked);

        /// <summary>A hidden (or locked) object becomes normal; other objects are left as they are.</summary>
        private bool SetMode(RhinoObject obj, ObjectMode from)
        {
            if (obj == null || obj.IsDeleted || obj.committedAttributes.Mode != from) return false;
            obj.Attributes.Mode = ObjectMode.Normal;
            return obj.CommitChanges();
        }

        public bool TryFindPoint(Guid id, ref Point3d point)
        {
            if (!(Find(id)?.Geometry is Geometry.Point p)) return false;
            point = p.Location;
            return true;
        }

        /// <summary>Gives the object new geometry: a new object of the geometry's kind, with the same id and attributes, takes its place.</summary>
        public bool Replace(Guid objectId, GeometryBase geometry) => Replace(objectId, geometry, false);
        public bool Replace(Guid objectId, GeometryBase geometry, bool ignoreModes)
        {
            var old = Find(objectId);
            if (old == null || geometry == null || (!ignoreModes && old.IsLocked)) return false;
            var replacement = geometry.Duplicate().CreateObject(old.Attributes.Duplicate());
            replacement.Id = old.Id;
            replacement.Document = doc;
            replacement.committedAttributes = old.committedAttributes.Duplicate();
            objects[objects.IndexOf(old)] = replacement;
            old.IsDeleted = true;
            return true;
        }
    }
}
