// Stand-in for the Rhino host API (RhinoCommon): texts, leaders, dimensions and their styles.
// Text has no glyphs here: a character is a box 0.6 * height wide and one height tall (the height
// being TextHeight * DimensionScale), so boxes and outlines of texts follow from their plane,
// height, justification and character count. Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public enum TextJustification
    {
        None = 0, Left = 1, Center = 2, Right = 4, Bottom = 0x10000, Middle = 0x20000, Top = 0x40000,
        BottomLeft = Bottom | Left, BottomCenter = Bottom | Center, BottomRight = Bottom | Right,
        MiddleLeft = Middle | Left, MiddleCenter = Middle | Center, MiddleRight = Middle | Right,
        TopLeft = Top | Left, TopCenter = Top | Center, TopRight = Top | Right,
    }

    [Serializable]
    public abstract partial class AnnotationBase : GeometryBase
    {
        internal const double CharWidth = 0.6, LineSpacing = 1.6;
        private string text = "";
        public Plane Plane { get; set; } = Plane.WorldXY;
        public virtual string Text { get => text; set => text = value ?? ""; }
        /// <summary>
        /// Returns Text unchanged in this stub, whereas RhinoCommon's PlainText gives the text with
        /// its rich-text formatting removed.
        /// </summary>
        public string PlainText => Text;
        public double TextHeight { get; set; } = 1;
        public double DimensionScale { get; set; } = 1;
        public Guid DimensionStyleId { get; set; }
        public DocObjects.Font Font { get; set; } = new DocObjects.Font("Arial");
        public DimensionStyle.MaskType MaskColorSource { get; set; }
        public Color MaskColor { get; set; } = Color.White;
        public bool IsAllBold() => Font.Bold;
        public bool IsAllItalic() => Font.Italic;
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Annotation;

        /// <summary>Takes the style's text settings, as an override of this annotation only.</summary>
        public bool SetOverrideDimStyle(DimensionStyle overrideStyle)
        {
            if (overrideStyle == null) return false;
            DimensionStyleId = overrideStyle.Id;
            TextHeight = overrideStyle.TextHeight;
            DimensionScale = overrideStyle.DimensionScale;
            Font = overrideStyle.Font;
            MaskColorSource = overrideStyle.MaskColorSource;
            MaskColor = overrideStyle.MaskColor;
            return true;
        }

        internal void ApplyStyle(DimensionStyle style)
        {
            DimensionStyleId = style.Id;
            TextHeight = style.TextHeight;
            DimensionScale = style.DimensionScale;
            Font = style.Font;
            MaskColorSource = style.MaskColorSource;
            MaskColor = style.MaskColor;
        }

        /// <summary>The corners of the box of a text on a plane, moved by its justification.</summary>
        internal static Point3d[] TextBox(Plane plane, string text, double height, TextJustification justification)
        {
            var lines = (text ?? "").Replace("\r", "").Split('\n');
            double w = CharWidth * height * lines.Max(l => l.Length);
            double h = height * (1 + LineSpacing * (lines.Length - 1));
            double x0 = (justification & TextJustification.Center) != 0 ? -w / 2 : (justification & TextJustification.Right) != 0 ? -w : 0;
            double y0 = (justification & TextJustification.Middle) != 0 ? -h / 2 : (justification & TextJustification.Top) != 0 ? -h : 0;
            return new[] { plane.PointAt(x0, y0), plane.PointAt(x0 + w, y0), plane.PointAt(x0 + w, y0 + h), plane.PointAt(x0, y0 + h) };
        }

        internal double ModelTextHeight => TextHeight * DimensionScale;

        /// <summary>The factor by which the transform stretches lengths in the annotation's plane.</summary>
        protected double ScaleOf(Transform xform)
        {
            var x = Plane.XAxis;
            x.Transform(xform);
            return x.Length;
        }

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(TextBox(Plane, Text, ModelTextHeight, TextJustification.BottomLeft));

        public override bool Transform(Transform xform)
        {
            TextHeight *= ScaleOf(xform);
            var plane = Plane;
            plane.Transform(xform);
            Plane = plane;
            return true;
        }
    }

    [Serializable]
    public partial class TextEntity : AnnotationBase
    {
        public TextEntity() { }
        public TextJustification Justification { get; set; } = TextJustification.BottomLeft;
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(TextBox(Plane, Text, ModelTextHeight, Justification));
        internal override RhinoObject CreateObject(ObjectAttributes attributes) => new TextObject(this, attributes);
    }

    /// <summary>A polyline of points with its text at the last point.</summary>
    [Serializable]
    public partial class Leader : AnnotationBase
    {
        private Point3d[] points = new Point3d[0];
        public Leader() { }
        public Point3d[] Points3D { get => (Point3d[])points.Clone(); set => points = (value ?? new Point3d[0]).ToArray(); }

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            var box = new BoundingBox(points);
            if (points.Length == 0 || Text.Trim().Length == 0) return box;
            var end = points[points.Length - 1];
            bool left = points.Length > 1 && (end - points[points.Length - 2]) * Plane.XAxis < 0;
            var plane = Plane;
            plane.Origin = end;
            box.Union(new BoundingBox(TextBox(plane, Text, ModelTextHeight, TextJustification.Middle | (left ? TextJustification.Right : TextJustification.Left))));
            return box;
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < points.Length; i++) points[i] = xform * points[i];
            return base.Transform(xform);
        }

        public override GeometryBase Duplicate()
        {
            var copy = (Leader)base.Duplicate();
            copy.points = (Point3d[])points.Clone();
            return copy;
        }

        internal override RhinoObject CreateObject(ObjectAttributes attributes) => new LeaderObject(this, attributes);
    }

    /// <summary>A dimension shows its measured value unless its text is set.</summary>
    [Serializable]
    public abstract partial class Dimension : AnnotationBase
    {
        internal string textOverride;
        public abstract double NumericValue { get; }
        public override string Text
        {
            // With no override, the measured value is written here with at most two decimals in
            // the invariant culture; RhinoCommon formats it by the dimension style's length
            // settings.
            get => textOverride ?? NumericValue.ToString("0.##", CultureInfo.InvariantCulture);
            set => textOverride = string.IsNullOrEmpty(value) || value == "<>" ? null : value;
        }
    }

    /// <summary>
    /// Two definition points and a point on the dimension line, in the dimension's plane; the value
    /// is the distance between the definition points along the plane's X axis.
    /// </summary>
    [Serializable]
    public partial class LinearDimension : Dimension
    {
        private Point2d ext1, ext2, dimLine;
        public LinearDimension() { }
        public LinearDimension(Plane dimensionPlane, Point2d extensionLine1End, Point2d extensionLine2End, Point2d pointOnDimensionLine)
        {
            Plane = dimensionPlane;
            SetLocations(extensionLine1End, extensionLine2End, pointOnDimensionLine);
        }

        public override double NumericValue => Math.Abs(ext2.X - ext1.X);

        public bool SetLocations(Point2d extensionLine1End, Point2d extensionLine2End, Point2d pointOnDimensionLine)
        {
            ext1 = extensionLine1End;
            ext2 = extensionLine2End;
            dimLine = pointOnDimensionLine;
            return true;
        }

        public bool Get3dPoints(out Point3d extensionLine1End, out Point3d extensionLine2End, out Point3d arrowhead1End, out Point3d arrowhead2End, out Point3d dimlinepoint, out Point3d textpoint)
        {
            extensionLine1End = Plane.PointAt(ext1.X, ext1.Y);
            extensionLine2End = Plane.PointAt(ext2.X, ext2.Y);
            arrowhead1End = Plane.PointAt(ext1.X, dimLine.Y);
            arrowhead2End = Plane.PointAt(ext2.X, dimLine.Y);
            dimlinepoint = Plane.PointAt(dimLine.X, dimLine.Y);
            textpoint = Plane.PointAt((ext1.X + ext2.X) / 2, dimLine.Y);
            return true;
        }

        public override BoundingBox GetBoundingBox(bool accurate)
        {
            Get3dPoints(out var e1, out var e2, out var a1, out var a2, out _, out var t);
            var box = new BoundingBox(new[] { e1, e2, a1, a2 });
            var plane = Plane;
            plane.Origin = t;
            box.Union(new BoundingBox(TextBox(plane, Text, ModelTextHeight, TextJustification.BottomCenter)));
            return box;
        }

        public override bool Transform(Transform xform)
        {
            Get3dPoints(out var e1, out var e2, out _, out _, out var d, out _);
            base.Transform(xform);
            Point2d Local(Point3d p)
            {
                Plane.ClosestParameter(xform * p, out double s, out double t);
                return new Point2d(s, t);
            }
            return SetLocations(Local(e1), Local(e2), Local(d));
        }

        internal override RhinoObject CreateObject(ObjectAttributes attributes) => new LinearDimensionObject(this, attributes);
    }

    [Serializable]
    public partial class AngularDimension : Dimension
    {
        /// <summary>
        /// Always 0 in this stub, whereas RhinoCommon gives the measured angle.
        /// </summary>
        public override double NumericValue => 0;
        internal override RhinoObject CreateObject(ObjectAttributes attributes) => new AngularDimensionObject(this, attributes);
    }

    [Serializable]
    public partial class RadialDimension : Dimension
    {
        /// <summary>
        /// Always 0 in this stub, whereas RhinoCommon gives the measured radius or diameter.
        /// </summary>
        public override double NumericValue => 0;
        internal override RhinoObject CreateObject(ObjectAttributes attributes) => new RadialDimensionObject(this, attributes);
    }

    [Serializable]
    public partial class TextDot : GeometryBase
    {
        public TextDot(string text, Point3d location) { Text = text; Point = location; }
        public string Text { get; set; }
        public Point3d Point { get; set; }
        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(Point, Point);
        public override bool Transform(Transform xform) { Point = xform * Point; return true; }
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.TextDot;
        internal override RhinoObject CreateObject(ObjectAttributes attributes) => new TextDotObject(this, attributes);
    }

    /// <summary>Only known by its type here: the plug-in reads hatches from stored layouts and adds them back.</summary>
    [Serializable]
    public partial class Hatch : GeometryBase
    {
        /// <summary>
        /// Always empty in this stub, whereas a RhinoCommon hatch has a box around its boundary
        /// loops.
        /// </summary>
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;
        /// <summary>
        /// Moves nothing in this stub, whereas RhinoCommon transforms the hatch's plane and loops.
        /// </summary>
        public override bool Transform(Transform xform) => true;
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Hatch;
    }

    public abstract partial class Curve
    {
        /// <summary>One closed box per visible character, on the plane from its origin (bottom left).</summary>
        public static Curve[] CreateTextOutlines(string text, string font, double textHeight, int textStyle, bool closeLoops, Plane plane, double smallCapsScale, double tolerance)
        {
            // The font, textStyle, closeLoops, smallCapsScale and tolerance arguments are ignored
            // here, and each character is a plain box; RhinoCommon returns outlines of the font's
            // glyphs shaped by these settings.
            var curves = new List<Curve>();
            var lines = (text ?? "").Replace("\r", "").Split('\n');
            double w = AnnotationBase.CharWidth * textHeight;
            for (int row = 0; row < lines.Length; row++)
            {
                double y = -row * AnnotationBase.LineSpacing * textHeight;
                for (int i = 0; i < lines[row].Length; i++)
                {
                    if (char.IsWhiteSpace(lines[row][i])) continue;
                    double x = i * w;
                    curves.Add(new PolylineCurve(new[] { plane.PointAt(x, y), plane.PointAt(x + w, y), plane.PointAt(x + w, y + textHeight), plane.PointAt(x, y + textHeight), plane.PointAt(x, y) }));
                }
            }
            return curves.ToArray();
        }
    }
}

namespace Rhino.DocObjects
{
    public enum ObjectLinetypeSource { LinetypeFromLayer = 0, LinetypeFromObject = 1, LinetypeFromParent = 3 }
    public enum ObjectPlotColorSource { PlotColorFromLayer = 0, PlotColorFromObject = 1, PlotColorFromDisplay = 2, PlotColorFromParent = 3 }
    public enum ObjectPlotWeightSource { PlotWeightFromLayer = 0, PlotWeightFromObject = 1, PlotWeightFromParent = 3 }

    [Serializable]
    public partial class Font
    {
        public Font(string familyName) { FamilyName = familyName ?? "Arial"; }
        internal Font(string familyName, bool bold, bool italic) : this(familyName) { Bold = bold; Italic = italic; }
        public string FamilyName { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public string EnglishFaceName => FamilyName;
        public string Description => FamilyName;
        public override string ToString() => Description;
    }

    [Serializable]
    public partial class DimensionStyle : ModelComponent
    {
        public enum MaskType { BackgroundColor = 0, MaskColor = 1 }
        public double TextHeight { get; set; } = 2.5;
        public double DimensionScale { get; set; } = 1;
        public Font Font { get; set; } = new Font("Arial");
        public MaskType MaskColorSource { get; set; }
        public Color MaskColor { get; set; } = Color.White;

        /// <summary>Copies the settings and the name of another style; the id and index stay.</summary>
        public void CopyFrom(DimensionStyle source)
        {
            Name = source.Name;
            TextHeight = source.TextHeight;
            DimensionScale = source.DimensionScale;
            Font = source.Font;
            MaskColorSource = source.MaskColorSource;
            MaskColor = source.MaskColor;
        }

        internal DimensionStyle Copy() => (DimensionStyle)MemberwiseClone();
    }
}
