// Stand-in for the Rhino host API (RhinoCommon): the document objects of texts, leaders and
// dimensions, the dimension style and linetype tables, and the attributes about linetype, plot
// color, plot weight and display order. Only the members the plug-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public partial class AnnotationObjectBase : RhinoObject
    {
        public AnnotationObjectBase(AnnotationBase geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public AnnotationBase AnnotationGeometry => (AnnotationBase)Geometry;
    }

    public partial class TextObject : AnnotationObjectBase
    {
        public TextObject(TextEntity geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public TextEntity TextGeometry => (TextEntity)Geometry;
    }

    public partial class LeaderObject : AnnotationObjectBase
    {
        public LeaderObject(Leader geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public Leader LeaderGeometry => (Leader)Geometry;
    }

    public partial class LinearDimensionObject : AnnotationObjectBase
    {
        public LinearDimensionObject(LinearDimension geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public LinearDimension LinearDimensionGeometry => (LinearDimension)Geometry;
    }

    public partial class AngularDimensionObject : AnnotationObjectBase
    {
        public AngularDimensionObject(AngularDimension geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public AngularDimension AngularDimensionGeometry => (AngularDimension)Geometry;
    }

    public partial class RadialDimensionObject : AnnotationObjectBase
    {
        public RadialDimensionObject(RadialDimension geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public RadialDimension RadialDimensionGeometry => (RadialDimension)Geometry;
    }

    public partial class TextDotObject : RhinoObject
    {
        public TextDotObject(TextDot geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public TextDot TextDotGeometry => (TextDot)Geometry;
    }

    public partial class ObjectAttributes
    {
        public int LinetypeIndex { get; set; } = -1;
        public ObjectLinetypeSource LinetypeSource { get; set; } = ObjectLinetypeSource.LinetypeFromLayer;
        public Color PlotColor { get; set; } = Color.Black;
        public ObjectPlotColorSource PlotColorSource { get; set; } = ObjectPlotColorSource.PlotColorFromLayer;
        public double PlotWeight { get; set; }
        public ObjectPlotWeightSource PlotWeightSource { get; set; } = ObjectPlotWeightSource.PlotWeightFromLayer;
        public int DisplayOrder { get; set; }
    }

    public partial class Layer
    {
        public int LayerIndex => Index;
        /// <summary>
        /// Does nothing in this stub, whereas in RhinoCommon Dispose frees the unmanaged layer the
        /// wrapper holds.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>A named line pattern; index -1 is the built-in Continuous.</summary>
    [Serializable]
    public partial class Linetype : ModelComponent
    {
        public int LinetypeIndex => Index;
        public void ClearId() => Id = Guid.Empty;
        public void ClearIndex() => Index = -1;
        public void ClearName() => Name = "";
        /// <summary>
        /// Leaves the name changeable in this stub, unlike RhinoCommon, where a locked name can no
        /// longer be changed.
        /// </summary>
        public void LockName() { }
        /// <summary>
        /// Always true and writes nothing back in this stub, because the table's indexer and
        /// FindIndex hand out its stored instances, so edits to them already count; RhinoCommon
        /// instead commits the changes to the document's table.
        /// </summary>
        public bool CommitChanges() => true;
        internal Linetype Copy() => (Linetype)MemberwiseClone();
    }

    public partial class ObjRef
    {
        public TextEntity TextEntity() => Geometry() as TextEntity;
    }
}

namespace Rhino.DocObjects.Tables
{
    public partial class DimStyleTable : IEnumerable<DimensionStyle>
    {
        private readonly List<DimensionStyle> styles = new List<DimensionStyle>();
        private int currentIndex;
        internal DimStyleTable() { Add(new DimensionStyle { Name = "Default" }, false); }
        public int Count => styles.Count;
        public DimensionStyle this[int index] => styles[index];
        public DimensionStyle Current => styles[currentIndex];
        public IEnumerator<DimensionStyle> GetEnumerator() => styles.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public DimensionStyle FindName(string name) => styles.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase));
        /// <summary>Adds a copy of the style; -1 when it has no name or the name is taken.</summary>
        public int Add(DimensionStyle dimstyle, bool reference)
        {
            if (string.IsNullOrWhiteSpace(dimstyle.Name) || FindName(dimstyle.Name) != null) return -1;
            var copy = dimstyle.Copy();
            copy.Index = styles.Count;
            if (copy.Id == Guid.Empty || styles.Any(s => s.Id == copy.Id)) copy.Id = Guid.NewGuid();
            styles.Add(copy);
            return copy.Index;
        }
        public bool SetCurrent(int index, bool quiet)
        {
            if (index < 0 || index >= styles.Count) return false;
            currentIndex = index;
            return true;
        }
    }

    public partial class LinetypeTable : IEnumerable<Linetype>
    {
        private readonly List<Linetype> linetypes = new List<Linetype>();
        private readonly Linetype continuous = new Linetype { Name = "Continuous" };
        internal LinetypeTable()
        {
            foreach (var name in new[] { "Border", "Center", "DashDot", "Dashed", "Dots", "Hidden" })
                Add(new Linetype { Name = name });
        }
        public double LinetypeScale { get; set; } = 1;
        public int Count => linetypes.Count;
        /// <summary>An index that names no linetype of the document gives Continuous, as in Rhino.</summary>
        public Linetype this[int index] => index < 0 || index >= linetypes.Count ? continuous : linetypes[index];
        public IEnumerator<Linetype> GetEnumerator() => linetypes.ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>The linetype of that name; Continuous, or an unnamed one of index -1 when there is none.</summary>
        public Linetype FindName(string name)
        {
            if (string.Equals(name, continuous.Name, StringComparison.OrdinalIgnoreCase)) return continuous;
            return linetypes.FirstOrDefault(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase)) ?? new Linetype();
        }
        public Linetype FindIndex(int index) => index >= 0 && index < linetypes.Count ? linetypes[index] : null;
        /// <summary>Adds a copy of the linetype; -1 when its name is taken.</summary>
        public int Add(Linetype linetype)
        {
            if (!string.IsNullOrEmpty(linetype.Name) && FindName(linetype.Name).Index != -1) return -1;
            var copy = linetype.Copy();
            copy.Index = linetypes.Count;
            if (copy.Id == Guid.Empty || linetypes.Any(l => l.Id == copy.Id)) copy.Id = Guid.NewGuid();
            linetypes.Add(copy);
            return copy.Index;
        }
    }

    public partial class ObjectTable
    {
        public RhinoObject Find(uint runtimeSerialNumber) => objects.FirstOrDefault(o => o.RuntimeSerialNumber == runtimeSerialNumber && !o.IsDeleted)?.LookedUp();

        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic) =>
            AddText(text, plane, height, fontName, bold, italic, TextJustification.None, null);
        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic, TextJustification justification) =>
            AddText(text, plane, height, fontName, bold, italic, justification, null);
        public Guid AddText(string text, Plane plane, double height, string fontName, bool bold, bool italic, TextJustification justification, ObjectAttributes attributes)
        {
            if (string.IsNullOrEmpty(text)) return Guid.Empty;
            var entity = new TextEntity { Text = text, Plane = plane };
            entity.ApplyStyle(doc.DimStyles.Current);
            entity.TextHeight = height;
            entity.Font = new Font(fontName, bold, italic);
            entity.Justification = justification == TextJustification.None ? TextJustification.BottomLeft : justification;
            return Add(entity, attributes);
        }
        public Guid AddText(TextEntity text) => Add(text.Duplicate(), null);

        public Guid AddLeader(Plane plane, IEnumerable<Point2d> points) => AddLeader("", plane, points);
        public Guid AddLeader(string text, Plane plane, IEnumerable<Point2d> points)
        {
            var leader = new Leader { Plane = plane, Points3D = points.Select(p => plane.PointAt(p.X, p.Y)).ToArray() };
            leader.ApplyStyle(doc.DimStyles.Current);
            leader.Text = text;
            return Add(leader, null);
        }
        public Guid AddLeader(Leader leader) => Add(leader.Duplicate(), null);

        public Guid AddLinearDimension(LinearDimension dimension) => AddLinearDimension(dimension, null);
        public Guid AddLinearDimension(LinearDimension dimension, ObjectAttributes attributes)
        {
            var copy = (LinearDimension)dimension.Duplicate();
            // As in Rhino, a dimension naming no style of the document takes the current style.
            if (doc.DimStyles.All(s => s.Id != copy.DimensionStyleId)) copy.ApplyStyle(doc.DimStyles.Current);
            return Add(copy, attributes);
        }

        public Guid AddTextDot(string text, Point3d location, ObjectAttributes attributes) => Add(new TextDot(text, location), attributes);

        public bool Replace(Guid objectId, LinearDimension dimension)
        {
            var obj = Find(objectId);
            if (obj == null || dimension == null) return false;
            obj.Geometry = dimension.Duplicate();
            return true;
        }
    }
}

namespace Rhino
{
    public partial class RhinoDoc
    {
        private DimStyleTable dimStyles;
        private LinetypeTable linetypes;
        public DimStyleTable DimStyles => dimStyles ?? (dimStyles = new DimStyleTable());
        public LinetypeTable Linetypes => linetypes ?? (linetypes = new LinetypeTable());
        public bool ModelSpaceAnnotationScalingEnabled { get; set; } = true;
        public bool LayoutSpaceAnnotationScalingEnabled { get; set; } = true;

        /// <summary>A linear dimension between two points, horizontal or vertical in the plane by the larger extent, its line through the second point.</summary>
        internal Guid AddDimension(Plane plane, Point3d first, Point3d second)
        {
            plane.ClosestParameter(first, out double x1, out double y1);
            plane.ClosestParameter(second, out double x2, out double y2);
            if (Math.Abs(y2 - y1) > Math.Abs(x2 - x1))
                plane = new Plane(plane.Origin, plane.YAxis, -plane.XAxis);
            plane.Origin = plane.ClosestPoint(first);
            plane.ClosestParameter(second, out x2, out y2);
            var dimension = new LinearDimension(plane, new Point2d(0, 0), new Point2d(x2, y2), new Point2d(x2, y2));
            dimension.ApplyStyle(DimStyles.Current);
            return Objects.AddLinearDimension(dimension);
        }
    }
}
