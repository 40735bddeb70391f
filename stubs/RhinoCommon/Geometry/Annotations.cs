// Stand-in for the Rhino host API (RhinoCommon): texts, leaders, dimensions and their styles.
// Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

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
    }

    [Serializable]
    public partial class TextEntity : AnnotationBase
    {
        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Empty;
        public override bool Transform(Transform xform) => true;
    }
}

namespace Rhino.DocObjects
{
    public enum ObjectLinetypeSource { LinetypeFromLayer = 0, LinetypeFromObject = 1, LinetypeFromParent = 3 }
    public enum ObjectPlotColorSource { PlotColorFromLayer = 0, PlotColorFromObject = 1, PlotColorFromDisplay = 2, PlotColorFromParent = 3 }
    public enum ObjectPlotWeightSource { PlotWeightFromLayer = 0, PlotWeightFromObject = 1, PlotWeightFromParent = 3 }

    [Serializable]
    public partial class DimensionStyle : ModelComponent
    {
    }
}
