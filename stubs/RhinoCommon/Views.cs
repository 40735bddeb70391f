// Stand-in for the Rhino host API (RhinoCommon): page views (layouts) with their detail views,
// block definitions, and display conduits that draw nothing. Only the members the plug-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;

namespace Rhino.Display
{
    public partial class RhinoPageView : RhinoView
    {
        internal RhinoPageView(RhinoDoc doc, string name) : base(doc, name) { }
    }

    /// <summary>Draws nothing: the stand-in has no display.</summary>
    public abstract partial class DisplayConduit
    {
        public bool Enabled { get; set; }
        protected virtual void DrawForeground(DrawEventArgs e) { }
        protected virtual void PostDrawObjects(DrawEventArgs e) { }
        protected virtual void DrawOverlay(DrawEventArgs e) { }
    }

    public partial class DrawEventArgs : EventArgs
    {
        public DisplayPipeline Display { get; } = new DisplayPipeline();
    }
}

namespace Rhino.DocObjects
{
    public partial class InstanceDefinition : ModelComponent
    {
    }
}
