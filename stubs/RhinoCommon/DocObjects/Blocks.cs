// Part of the stand-in for the Rhino host API (RhinoCommon): block definitions (instance definitions) and block instances.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino
{
    public partial class RhinoDoc
    {
        private DocObjects.Tables.InstanceDefinitionTable instanceDefinitions;
        public DocObjects.Tables.InstanceDefinitionTable InstanceDefinitions =>
            instanceDefinitions ?? (instanceDefinitions = new DocObjects.Tables.InstanceDefinitionTable(this));
    }
}

namespace Rhino.DocObjects
{
    /// <summary>A block definition: geometry with attributes, placed relative to the definition's base point.</summary>
    public partial class InstanceDefinition
    {
        internal readonly List<(GeometryBase geometry, ObjectAttributes attributes)> objects = new List<(GeometryBase, ObjectAttributes)>();
    }

    public partial class InstanceObject : RhinoObject
    {
        public InstanceObject(InstanceReferenceGeometry geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        internal InstanceReferenceGeometry InstanceGeometry => (InstanceReferenceGeometry)Geometry;
        internal InstanceDefinition InstanceDefinition => InstanceGeometry.definition;
        internal Transform InstanceXform => InstanceGeometry.Xform;

        /// <summary>Copies of the definition's objects placed by this instance; they are not in the document.</summary>
        public RhinoObject[] GetSubObjects() => InstanceDefinition.objects.Select(o =>
        {
            var g = o.geometry.Duplicate();
            g.Transform(InstanceXform);
            var sub = g.CreateObject(o.attributes.Duplicate());
            sub.Document = Document;
            return sub;
        }).ToArray();
    }
}

namespace Rhino.Geometry
{
    [Serializable]
    public partial class InstanceReferenceGeometry : GeometryBase
    {
        [NonSerialized] internal DocObjects.InstanceDefinition definition;
        internal InstanceReferenceGeometry(Guid instanceDefinitionId, Transform transform)
        {
            ParentIdefId = instanceDefinitionId;
            Xform = transform;
        }
        internal Guid ParentIdefId { get; }
        internal Transform Xform { get; private set; }
        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var box = BoundingBox.Empty;
            if (definition != null)
                foreach (var o in definition.objects) box.Union(o.geometry.GetBoundingBox(Xform));
            return box;
        }
        public override bool Transform(Transform xform) { Xform = xform * Xform; return true; }
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.InstanceReference;
        internal override DocObjects.RhinoObject CreateObject(DocObjects.ObjectAttributes attributes) => new DocObjects.InstanceObject(this, attributes);
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class InstanceDefinitionTable
    {
        private readonly RhinoDoc doc;
        private readonly List<InstanceDefinition> definitions = new List<InstanceDefinition>();
        internal InstanceDefinitionTable(RhinoDoc doc) { this.doc = doc; }
        internal int Count => definitions.Count;
        internal InstanceDefinition this[int index] => definitions[index];

        /// <summary>Adds a definition from copies of the geometry, moved so that the base point is the origin; -1 when the name is taken.</summary>
        public int Add(string name, string description, Point3d basePoint, IEnumerable<GeometryBase> geometry, IEnumerable<ObjectAttributes> attributes)
        {
            if (string.IsNullOrEmpty(name) || Find(name) != null) return -1;
            var idef = new InstanceDefinition { Name = name, Index = definitions.Count };
            var toOrigin = Transform.Translation(Point3d.Origin - basePoint);
            var attrs = attributes?.ToList() ?? new List<ObjectAttributes>();
            int i = 0;
            foreach (var g in geometry)
            {
                var copy = g.Duplicate();
                copy.Transform(toOrigin);
                var a = i < attrs.Count && attrs[i] != null ? attrs[i].Duplicate() : new ObjectAttributes { LayerIndex = doc.Layers.CurrentLayerIndex };
                if (!doc.Layers.IsLayer(a.LayerIndex)) a.LayerIndex = doc.Layers.CurrentLayerIndex;
                idef.objects.Add((copy, a));
                i++;
            }
            definitions.Add(idef);
            return idef.Index;
        }

        public InstanceDefinition Find(string instanceDefinitionName) =>
            definitions.FirstOrDefault(d => string.Equals(d.Name, instanceDefinitionName, StringComparison.OrdinalIgnoreCase));
        /// <summary>
        /// The flag is ignored in this stub, which keeps no deleted definitions; in RhinoCommon it
        /// decides whether deleted definitions are skipped by the search.
        /// </summary>
        public InstanceDefinition Find(string instanceDefinitionName, bool ignoreDeletedInstanceDefinitions) => Find(instanceDefinitionName);
    }

    public partial class ObjectTable
    {
        public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform) => AddInstanceObject(instanceDefinitionIndex, instanceXform, null);
        public Guid AddInstanceObject(int instanceDefinitionIndex, Transform instanceXform, ObjectAttributes attributes)
        {
            if (instanceDefinitionIndex < 0 || instanceDefinitionIndex >= doc.InstanceDefinitions.Count) return Guid.Empty;
            var idef = doc.InstanceDefinitions[instanceDefinitionIndex];
            return Add(new InstanceReferenceGeometry(idef.Id, instanceXform) { definition = idef }, attributes);
        }
    }
}
