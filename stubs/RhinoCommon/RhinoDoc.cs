// Stand-in for the Rhino host API (RhinoCommon): the document and its tables, in memory.
// Only the members the plug-in and ClipperManager call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino
{
    public partial class RhinoDoc
    {
        public RhinoDoc()
        {
            Objects = new ObjectTable(this);
            Layers = new LayerTable(this);
            Strings = new StringTable();
            Views = new ViewTable(this);
            Layers.Add(new Layer { Name = "Default" });
        }
        public static RhinoDoc ActiveDoc { get; set; }
        public static event EventHandler<RhinoModifyObjectAttributesEventArgs> ModifyObjectAttributes;
        internal static void OnModifyObjectAttributes(RhinoModifyObjectAttributesEventArgs e) => ModifyObjectAttributes?.Invoke(e.Document, e);
        /// <summary>Makes a new empty document the active one.</summary>
        public static RhinoDoc New() => ActiveDoc = new RhinoDoc();
        public ObjectTable Objects { get; }
        public LayerTable Layers { get; }
        public StringTable Strings { get; }
        public ViewTable Views { get; }
        public string Path { get; set; }
        public string Notes { get; set; } = "";
        public string Name => Path == null ? null : System.IO.Path.GetFileName(Path);
        public double ModelAbsoluteTolerance { get; set; } = 0.001;
        public double ModelAngleToleranceRadians { get; set; } = Math.PI / 180;
        public UnitSystem ModelUnitSystem { get; set; } = UnitSystem.Millimeters;
    }

    public enum UnitSystem { None = 0, Millimeters = 2, Centimeters = 3, Meters = 4, Inches = 8, Feet = 9 }
}

namespace Rhino.DocObjects.Tables
{
    public partial class ObjectTable : IEnumerable<RhinoObject>
    {
        private readonly RhinoDoc doc;
        private readonly List<RhinoObject> objects = new List<RhinoObject>();
        internal readonly HashSet<Guid> selected = new HashSet<Guid>();
        internal ObjectTable(RhinoDoc doc) { this.doc = doc; }
        public int Count => objects.Count(o => !o.IsDeleted);

        public IEnumerator<RhinoObject> GetEnumerator() => objects.Where(o => !o.IsDeleted).Select(o => o.LookedUp()).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>Adds an object made by the caller (or by the file reader) and returns its id. As in Rhino,
        /// a layer index that names no layer of the document puts the object on the current layer.</summary>
        public Guid AddRhinoObject(RhinoObject obj)
        {
            obj.Id = Guid.NewGuid();
            obj.Attributes.ObjectId = obj.Id;
            obj.Attributes.PlaceInActiveSpace(doc);
            if (!doc.Layers.IsLayer(obj.Attributes.LayerIndex)) obj.Attributes.LayerIndex = doc.Layers.CurrentLayerIndex;
            obj.committedAttributes = obj.Attributes.Duplicate();
            obj.Document = doc;
            objects.Add(obj);
            return obj.Id;
        }
        public Guid Add(GeometryBase geometry) => Add(geometry, null);
        public Guid Add(GeometryBase geometry, ObjectAttributes attributes)
        {
            if (geometry == null) return Guid.Empty;
            attributes = attributes?.Duplicate() ?? new ObjectAttributes { LayerIndex = doc.Layers.CurrentLayerIndex };
            return AddRhinoObject(geometry.CreateObject(attributes));
        }
        public Guid AddClippingPlane(Plane plane, double uMagnitude, double vMagnitude, IEnumerable<Guid> clippedViewportIds)
        {
            var surface = new ClippingPlaneSurface(plane, uMagnitude, vMagnitude);
            surface.ViewportIds.AddRange(clippedViewportIds);
            return Add(surface);
        }
        public Guid AddPoint(Point3d point) => Add(new Geometry.Point(point));
        public Guid AddPoint(Point3d point, ObjectAttributes attributes) => Add(new Geometry.Point(point), attributes);

        public RhinoObject Find(Guid id) => objects.FirstOrDefault(o => o.Id == id && !o.IsDeleted)?.LookedUp();
        public RhinoObject FindId(Guid id) => Find(id);
        public RhinoObject[] FindByObjectType(ObjectType filter) => FindByFilter(new ObjectEnumeratorSettings { ObjectTypeFilter = filter });
        public RhinoObject[] FindByFilter(ObjectEnumeratorSettings filter) => objects.Where(filter.Accepts).Select(o => o.LookedUp()).ToArray();
        public IEnumerable<RhinoObject> GetObjectList(ObjectEnumeratorSettings settings) => FindByFilter(settings);
        public IEnumerable<RhinoObject> GetObjectList(ObjectType typeFilter) => FindByObjectType(typeFilter);
        /// <summary>
        /// Here searchGeometry is ignored and only the user strings of the committed attributes are
        /// compared, unlike Rhino, which also searches the geometry's user strings when
        /// searchGeometry is true.
        /// </summary>
        public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive, bool searchGeometry, bool searchAttributes, ObjectEnumeratorSettings filter)
        {
            var cmp = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return objects.Where(o => filter.Accepts(o) && searchAttributes && string.Equals(o.committedAttributes.GetUserString(key), value, cmp)).Select(o => o.LookedUp()).ToArray();
        }
        public RhinoObject[] FindByUserString(string key, string value, bool caseSensitive) =>
            FindByUserString(key, value, caseSensitive, true, true, new ObjectEnumeratorSettings());
        public RhinoObject[] FindByLayer(Layer layer) => FindByFilter(new ObjectEnumeratorSettings { LayerIndexFilter = layer.Index });
        public RhinoObject[] FindByLayer(string layerName)
        {
            var layer = doc.Layers.FindName(layerName);
            return layer == null ? null : FindByLayer(layer);
        }
        public IEnumerable<RhinoObject> GetSelectedObjects(bool includeLights, bool includeGrips) => objects.Where(o => !o.IsDeleted && selected.Contains(o.Id)).Select(o => o.LookedUp()).ToList();

        public bool Delete(RhinoObject obj, bool quiet) => Delete(obj, quiet, false);
        public bool Delete(RhinoObject obj, bool quiet, bool ignoreModes)
        {
            if (obj == null || obj.IsDeleted) return false;
            if (!ignoreModes && obj.IsLocked) return false;
            obj.IsDeleted = true;
            selected.Remove(obj.Id);
            return true;
        }
        public bool Delete(Guid objectId, bool quiet) => Delete(Find(objectId), quiet, false);
        public int Delete(IEnumerable<Guid> objectIds, bool quiet) => objectIds.Count(id => Delete(id, quiet));

        public bool ModifyAttributes(RhinoObject obj, ObjectAttributes newAttributes, bool quiet)
        {
            if (obj == null || obj.IsDeleted) return false;
            obj.Attributes = newAttributes.Duplicate();
            return obj.CommitChanges();
        }
        public bool ModifyAttributes(Guid objectId, ObjectAttributes newAttributes, bool quiet) => ModifyAttributes(Find(objectId), newAttributes, quiet);

        public bool Select(Guid objectId) => Select(objectId, true);
        public bool Select(Guid objectId, bool select)
        {
            var o = Find(objectId);
            // As in Rhino, hidden and locked objects can't be selected.
            if (o == null || (select && (o.IsHidden || o.IsLocked))) return false;
            if (select) selected.Add(objectId); else selected.Remove(objectId);
            return true;
        }
        public int Select(IEnumerable<Guid> objectIds) => objectIds.Count(id => Select(id, true));
        public int UnselectAll() { int n = selected.Count; selected.Clear(); return n; }
        /// <summary>
        /// Here ignorePersistentSelections is ignored and every selection is cleared, unlike Rhino,
        /// where true leaves persistently selected objects selected.
        /// </summary>
        public int UnselectAll(bool ignorePersistentSelections) => UnselectAll();
    }

    public partial class LayerTable : IEnumerable<Layer>
    {
        private readonly RhinoDoc doc;
        private readonly List<Layer> layers = new List<Layer>();
        internal LayerTable(RhinoDoc doc) { this.doc = doc; }
        public int Count => layers.Count;
        public Layer this[int index] => layers[index];
        public int CurrentLayerIndex { get; private set; }
        public Layer CurrentLayer => layers[CurrentLayerIndex];
        public bool SetCurrentLayerIndex(int layerIndex, bool quiet)
        {
            if (layerIndex < 0 || layerIndex >= layers.Count) return false;
            CurrentLayerIndex = layerIndex;
            return true;
        }
        internal bool IsLayer(int index) => index >= 0 && index < layers.Count && !layers[index].IsDeleted;
        public IEnumerator<Layer> GetEnumerator() => layers.Where(l => !l.IsDeleted).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>Adds a copy of the layer; -1 when a sibling of the same name exists.</summary>
        public int Add(Layer layer)
        {
            if (string.IsNullOrWhiteSpace(layer.Name)) return -1;
            if (layers.Any(l => !l.IsDeleted && l.ParentLayerId == layer.ParentLayerId && string.Equals(l.Name, layer.Name, StringComparison.OrdinalIgnoreCase)))
                return -1;
            var copy = (Layer)layer.MemberwiseCloneLayer();
            copy.Index = layers.Count;
            copy.doc = doc;
            if (layers.Any(l => l.Id == copy.Id)) copy.Id = Guid.NewGuid();
            layers.Add(copy);
            return copy.Index;
        }
        public int Add(string layerName, Color layerColor) => Add(new Layer { Name = layerName, Color = layerColor });
        public Layer FindName(string layerName) => layers.FirstOrDefault(l => !l.IsDeleted && string.Equals(l.Name, layerName, StringComparison.OrdinalIgnoreCase));
        public Layer FindId(Guid id) => layers.FirstOrDefault(l => !l.IsDeleted && l.Id == id);
        public int FindByFullPath(string layerPath, int notFoundReturnValue)
        {
            var l = layers.FirstOrDefault(x => !x.IsDeleted && string.Equals(x.FullPath, layerPath, StringComparison.OrdinalIgnoreCase));
            return l == null ? notFoundReturnValue : l.Index;
        }
        public bool Delete(int layerIndex, bool quiet)
        {
            if (layerIndex < 0 || layerIndex >= layers.Count || layerIndex == CurrentLayerIndex) return false;
            layers[layerIndex].IsDeleted = true;
            return true;
        }
    }

    public partial class StringTable
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public int Count => values.Count;
        public string SetString(string key, string value)
        {
            values.TryGetValue(key, out var old);
            if (value == null) values.Remove(key); else values[key] = value;
            return old;
        }
        public string GetValue(string key) => values.TryGetValue(key, out var v) ? v : null;
        public string GetKey(int i) => values.Keys.ElementAt(i);
        public string GetValue(int i) => values.Values.ElementAt(i);
        public void Delete(string key) => values.Remove(key);
        internal IEnumerable<KeyValuePair<string, string>> All => values;
    }

    public partial class ViewTable : IEnumerable<RhinoView>
    {
        private readonly RhinoDoc doc;
        private readonly List<RhinoView> views = new List<RhinoView>();
        internal ViewTable(RhinoDoc doc)
        {
            this.doc = doc;
            foreach (var name in new[] { "Top", "Front", "Right", "Perspective" })
                views.Add(new RhinoView(doc, name));
            ActiveView = views[0];
        }
        public RhinoView ActiveView { get; set; }
        public IEnumerator<RhinoView> GetEnumerator() => views.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>Draws nothing: the stand-in has no display.</summary>
        public void Redraw() { }
        public RhinoView Find(string mainViewportName, bool compareCase) =>
            views.FirstOrDefault(v => string.Equals(v.MainViewport.Name, mainViewportName, compareCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase));
        public RhinoView Find(Guid mainViewportId) => views.FirstOrDefault(v => v.MainViewport.Id == mainViewportId);
    }
}
