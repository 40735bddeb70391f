// Stand-in for the Rhino host API (RhinoCommon): document objects, their attributes and layers,
// kept in memory. Only the members the plug-in and ClipperManager call.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    [Flags]
    public enum ObjectType : uint
    {
        None = 0, Point = 1, PointSet = 2, Curve = 4, Surface = 8, Brep = 0x10, Mesh = 0x20, Light = 0x100,
        Annotation = 0x200, InstanceDefinition = 0x800, InstanceReference = 0x1000, TextDot = 0x2000,
        Grip = 0x4000, Detail = 0x8000, Hatch = 0x10000, MorphControl = 0x20000, SubD = 0x40000,
        BrepLoop = 0x80000, PolysrfFilter = 0x200000, EdgeFilter = 0x400000, PolyedgeFilter = 0x800000,
        MeshVertex = 0x01000000, MeshEdge = 0x02000000, MeshFace = 0x04000000, Cage = 0x08000000,
        Phantom = 0x10000000, ClipPlane = 0x20000000, ClippingPlane = 0x20000000, Extrusion = 0x40000000,
        AnyObject = 0xFFFFFFFF
    }

    public enum ObjectMode { Normal = 0, Hidden = 1, Locked = 2, InstanceDefinitionObject = 3 }

    [Serializable]
    public partial class ObjectAttributes
    {
        private NameValueCollection userStrings = new NameValueCollection();
        public string Name { get; set; } = "";
        public int LayerIndex { get; set; }
        public ObjectMode Mode { get; set; } = ObjectMode.Normal;
        public bool Visible { get => Mode != ObjectMode.Hidden; set => Mode = value ? ObjectMode.Normal : ObjectMode.Hidden; }
        public Color ObjectColor { get; set; } = Color.Black;
        public ObjectColorSource ColorSource { get; set; } = ObjectColorSource.ColorFromLayer;
        public Guid ObjectId { get; internal set; }
        public int UserStringCount => userStrings.Count;
        public bool SetUserString(string key, string value)
        {
            if (value == null) userStrings.Remove(key); else userStrings[key] = value;
            return true;
        }
        public string GetUserString(string key) => userStrings[key];
        public NameValueCollection GetUserStrings() => new NameValueCollection(userStrings);
        public bool DeleteUserString(string key) { userStrings.Remove(key); return true; }
        public void DeleteAllUserStrings() => userStrings.Clear();
        public ObjectAttributes Duplicate()
        {
            var copy = (ObjectAttributes)MemberwiseClone();
            copy.userStrings = new NameValueCollection(userStrings);
            return copy;
        }
        internal bool SameAs(ObjectAttributes other)
        {
            if (Name != other.Name || LayerIndex != other.LayerIndex || Mode != other.Mode || ObjectColor != other.ObjectColor
                || ColorSource != other.ColorSource || userStrings.Count != other.userStrings.Count)
                return false;
            foreach (string key in userStrings)
                if (userStrings[key] != other.userStrings[key]) return false;
            return true;
        }
    }

    public enum ObjectColorSource { ColorFromLayer = 0, ColorFromObject = 1, ColorFromMaterial = 2, ColorFromParent = 3 }

    /// <summary>An object of a document: geometry with attributes. Attribute and geometry changes take effect on CommitChanges.</summary>
    public partial class RhinoObject
    {
        private static uint nextSerial = 1;
        internal ObjectAttributes committedAttributes;
        public RhinoObject(GeometryBase geometry, ObjectAttributes attributes)
        {
            Geometry = geometry;
            Attributes = attributes;
            committedAttributes = attributes.Duplicate();
            RuntimeSerialNumber = nextSerial++;
        }
        public static uint NextRuntimeSerialNumber => nextSerial;
        public uint RuntimeSerialNumber { get; }
        public RhinoDoc Document { get; internal set; }
        public Guid Id { get; internal set; }
        /// <summary>In the document, a copy to edit: edits count on CommitChanges (RhinoObject.Edits.cs).</summary>
        public GeometryBase Geometry { get => EditableGeometry(); internal set => SetGeometry(value); }
        public ObjectAttributes Attributes { get; set; }
        public ObjectType ObjectType => Geometry.ObjectType;
        public string Name { get => Attributes.Name; set => Attributes.Name = value; }
        public bool IsDeleted { get; internal set; }
        public bool IsLocked => committedAttributes.Mode == ObjectMode.Locked;
        public bool IsHidden => committedAttributes.Mode == ObjectMode.Hidden;
        /// <summary>
        /// The argument is ignored and a bool is returned in this stub, unlike RhinoCommon, where
        /// IsSelected gives an int selection state.
        /// </summary>
        public bool IsSelected(bool checkSubObjects) => Document != null && Document.Objects.selected.Contains(Id);
        public int Select(bool on) => Document != null && Document.Objects.Select(Id, on) ? 1 : 0;
        /// <summary>
        /// This stub counts any object that is not deleted as valid; RhinoCommon checks the object
        /// itself for validity.
        /// </summary>
        public bool IsValid => !IsDeleted;
        /// <summary>
        /// This stub builds the text from the lower-cased ObjectType name plus "s", not the
        /// descriptions RhinoCommon gives (a Brep reads "brep" here).
        /// </summary>
        public string ShortDescription(bool plural) => ObjectType.ToString().ToLowerInvariant() + (plural ? "s" : "");
        public GeometryBase DuplicateGeometry() => Geometry.Duplicate();
        /// <summary>Applies changed attributes; fires RhinoDoc.ModifyObjectAttributes when they differ from the committed ones.</summary>
        public bool CommitChanges()
        {
            if (Document == null || IsDeleted) return false;
            CommitGeometry();
            if (!Attributes.SameAs(committedAttributes))
            {
                var old = committedAttributes;
                committedAttributes = Attributes.Duplicate();
                RhinoDoc.OnModifyObjectAttributes(new RhinoModifyObjectAttributesEventArgs(Document, this, old, committedAttributes));
            }
            return true;
        }
    }

    public partial class CurveObject : RhinoObject
    {
        public CurveObject(Curve geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public Curve CurveGeometry => (Curve)Geometry;
    }

    public partial class BrepObject : RhinoObject
    {
        public BrepObject(Brep geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public Brep BrepGeometry => (Brep)Geometry;
    }

    public partial class PointObject : RhinoObject
    {
        public PointObject(Geometry.Point geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public Geometry.Point PointGeometry => (Geometry.Point)Geometry;
    }

    public partial class ClippingPlaneObject : RhinoObject
    {
        public ClippingPlaneObject(ClippingPlaneSurface geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public ClippingPlaneSurface ClippingPlaneGeometry => (ClippingPlaneSurface)Geometry;
    }

    public partial class ObjectEnumeratorSettings
    {
        public bool NormalObjects { get; set; } = true;
        public bool LockedObjects { get; set; } = true;
        public bool HiddenObjects { get; set; }
        public bool ReferenceObjects { get; set; } = true;
        public bool DeletedObjects { get; set; }
        public bool IncludeLights { get; set; }
        public bool IncludeGrips { get; set; }
        public bool IncludePhantoms { get; set; }
        public bool SelectedObjectsFilter { get; set; }
        public bool VisibleFilter { get; set; }
        public bool ActiveObjects { get; set; } = true;
        public ObjectType ObjectTypeFilter { get; set; } = ObjectType.AnyObject;
        public int LayerIndexFilter { get; set; } = -1;
        public string NameFilter { get; set; }

        /// <summary>
        /// VisibleFilter, ActiveObjects, ReferenceObjects and the Include flags are never read
        /// here, unlike RhinoCommon, where lights, grips and phantoms are left out unless their
        /// Include flag is set.
        /// </summary>
        internal bool Accepts(RhinoObject o)
        {
            if (o.IsDeleted && !DeletedObjects) return false;
            if ((ObjectTypeFilter & o.ObjectType) == 0) return false;
            var mode = o.committedAttributes.Mode;
            if (mode == ObjectMode.Normal && !NormalObjects) return false;
            if (mode == ObjectMode.Locked && !LockedObjects) return false;
            if (mode == ObjectMode.Hidden && !HiddenObjects) return false;
            if (LayerIndexFilter >= 0 && o.committedAttributes.LayerIndex != LayerIndexFilter) return false;
            if (NameFilter != null && !string.Equals(NameFilter, o.committedAttributes.Name)) return false;
            if (SelectedObjectsFilter && !o.IsSelected(false)) return false;
            return true;
        }
    }

    /// <summary>Base of the document's table entries (layers, linetypes, dimension styles, ...).</summary>
    [Serializable]
    public abstract partial class ModelComponent
    {
        public string Name { get; set; } = "";
        public Guid Id { get; set; } = Guid.NewGuid();
        public int Index { get; internal set; } = -1;
    }

    [Serializable]
    public partial class Layer : ModelComponent
    {
        public Guid ParentLayerId { get; set; } = Guid.Empty;
        public Color Color { get; set; } = Color.Black;
        public Color PlotColor { get; set; } = Color.Black;
        public double PlotWeight { get; set; }
        public int LinetypeIndex { get; set; } = -1;
        public bool IsVisible { get; set; } = true;
        public bool IsLocked { get; set; }
        public bool IsDeleted { get; internal set; }
        [NonSerialized] internal RhinoDoc doc;
        public string FullPath
        {
            get
            {
                if (ParentLayerId == Guid.Empty || doc == null) return Name;
                var parent = doc.Layers.FindId(ParentLayerId);
                return parent == null ? Name : parent.FullPath + "::" + Name;
            }
        }
        internal Layer MemberwiseCloneLayer() => (Layer)MemberwiseClone();
        /// <summary>
        /// Does nothing and reports success in this stub; in RhinoCommon it writes the layer's
        /// changed settings back to the document's layer table.
        /// </summary>
        public bool CommitChanges() => true;
        public static Layer GetDefaultLayerProperties() => new Layer();
        public override string ToString() => FullPath;
    }
}

namespace Rhino
{
    public partial class RhinoModifyObjectAttributesEventArgs : EventArgs
    {
        internal RhinoModifyObjectAttributesEventArgs(RhinoDoc doc, DocObjects.RhinoObject obj, DocObjects.ObjectAttributes oldAttributes, DocObjects.ObjectAttributes newAttributes)
        {
            Document = doc; RhinoObject = obj; OldAttributes = oldAttributes; NewAttributes = newAttributes;
        }
        public RhinoDoc Document { get; }
        public DocObjects.RhinoObject RhinoObject { get; }
        public DocObjects.ObjectAttributes OldAttributes { get; }
        public DocObjects.ObjectAttributes NewAttributes { get; }
    }
}
