// Stand-in for the Rhino host API (RhinoCommon): a reference to an object of the active document.
// Only the members the plug-in calls.
using System;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public partial struct ComponentIndex
    {
        public int Index;
        public static ComponentIndex Unset => new ComponentIndex { Index = -1 };
    }

    public partial class ObjRef : IDisposable
    {
        private readonly RhinoObject obj;
        public ObjRef(Guid id) { ObjectId = id; obj = RhinoDoc.ActiveDoc?.Objects.Find(id); }
        public ObjRef(RhinoObject rhinoObject) { obj = rhinoObject; ObjectId = rhinoObject?.Id ?? Guid.Empty; }
        public ObjRef(RhinoDoc doc, Guid id) { ObjectId = id; obj = doc.Objects.Find(id); }
        public Guid ObjectId { get; }
        /// <summary>The object, or null when it is not (or no longer) in the document.</summary>
        public RhinoObject Object() => obj == null || obj.IsDeleted ? null : obj;
        public GeometryBase Geometry() => Object()?.Geometry;
        public Curve Curve() => Geometry() as Curve;
        public Brep Brep() => Brep_(Geometry());
        private static Brep Brep_(GeometryBase g) => Rhino.Geometry.Brep.TryConvertBrep(g);
        public Geometry.Point Point() => Geometry() as Geometry.Point;
        public Surface Surface() => Geometry() as Surface;
        public Point3d SelectionPoint() => Geometry() == null ? Point3d.Unset : Geometry().GetBoundingBox(true).Center;
        public RhinoDoc Document => Object()?.Document;
        public void Dispose() { }
    }
}
