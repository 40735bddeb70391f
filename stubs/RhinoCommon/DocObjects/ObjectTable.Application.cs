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
    }
}
