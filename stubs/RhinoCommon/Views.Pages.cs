// Part of the stand-in for the Rhino host API (RhinoCommon): standard views and their cameras, page views (layouts) with detail views, capture settings and display modes.
using System;
using System.Drawing;
using System.Linq;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace Rhino.Display
{
    public enum DefinedViewportProjection { None = 0, Top = 1, Bottom = 2, Left = 3, Right = 4, Front = 5, Back = 6, Perspective = 7 }

    public partial class RhinoView
    {
        public Rectangle ScreenRectangle { get; internal set; } = new Rectangle(0, 0, 800, 600);
    }

    public partial class RhinoViewport
    {
        /// <summary>Width and height, in model units, of what the (parallel) view shows around its target.</summary>
        internal double frustumWidth = 1000, frustumHeight = 750;

        public DisplayModeDescription DisplayMode { get; set; } = DisplayModeDescription.FindByName("Wireframe");

        internal static DefinedViewportProjection StandardProjection(string name)
        {
            return Enum.TryParse(name, true, out DefinedViewportProjection p) && Enum.IsDefined(typeof(DefinedViewportProjection), p)
                ? p : DefinedViewportProjection.Top;
        }

        /// <summary>Sets the camera of a standard view, keeping the target, and (if asked) its world construction plane.</summary>
        internal void SetProjection(DefinedViewportProjection projection, bool updateConstructionPlane)
        {
            Vector3d x = Vector3d.XAxis, y = Vector3d.YAxis, toCamera;
            switch (projection)
            {
                case DefinedViewportProjection.Bottom: y = -Vector3d.YAxis; break;
                case DefinedViewportProjection.Front: y = Vector3d.ZAxis; break;
                case DefinedViewportProjection.Back: x = -Vector3d.XAxis; y = Vector3d.ZAxis; break;
                case DefinedViewportProjection.Right: x = Vector3d.YAxis; y = Vector3d.ZAxis; break;
                case DefinedViewportProjection.Left: x = -Vector3d.YAxis; y = Vector3d.ZAxis; break;
            }
            toCamera = Vector3d.CrossProduct(x, y);
            var up = y;
            if (projection == DefinedViewportProjection.Perspective)
            {
                toCamera = new Vector3d(1, -1, 1);
                up = Vector3d.ZAxis;
            }
            SetCamera(toCamera, up);
            if (updateConstructionPlane) constructionPlane = new Plane(Point3d.Origin, x, y);
        }

        /// <summary>Looks at the target from the given side, keeping the camera's distance.</summary>
        internal void SetCamera(Vector3d toCamera, Vector3d up)
        {
            toCamera.Unitize();
            double distance = CameraLocation.DistanceTo(CameraTarget);
            if (!(distance > 0)) distance = 1000;
            CameraUp = up;
            CameraLocation = CameraTarget + toCamera * distance;
        }

        internal Plane ViewPlane => new Plane(CameraTarget, CameraX, CameraY);

        private double Aspect => frustumHeight > 0 ? frustumWidth / frustumHeight : 1;

        /// <summary>The box's extents on the view plane, relative to the target.</summary>
        private BoundingBox OnViewPlane(BoundingBox box)
        {
            var toView = Transform.ChangeBasis(Plane.WorldXY, ViewPlane);
            return new BoundingBox(box.GetCorners().Select(c => toView * c));
        }

        public bool ZoomBoundingBox(BoundingBox box)
        {
            if (!box.IsValid) return false;
            var v = OnViewPlane(box);
            var shift = CameraX * ((v.Min.X + v.Max.X) / 2) + CameraY * ((v.Min.Y + v.Max.Y) / 2);
            CameraTarget += shift;
            CameraLocation += shift;
            double w = v.Max.X - v.Min.X, h = v.Max.Y - v.Min.Y;
            if (w > 0 || h > 0)
            {
                double aspect = Aspect;
                frustumWidth = Math.Max(w, h * aspect);
                frustumHeight = frustumWidth / aspect;
            }
            return true;
        }

        /// <summary>Whether any part of the box lies inside what the view shows.</summary>
        public bool IsVisible(BoundingBox bbox)
        {
            if (!bbox.IsValid) return false;
            var v = OnViewPlane(bbox);
            return v.Min.X <= frustumWidth / 2 && v.Max.X >= -frustumWidth / 2 && v.Min.Y <= frustumHeight / 2 && v.Max.Y >= -frustumHeight / 2;
        }
    }

    public partial class RhinoPageView
    {
        public string PageName => MainViewport.Name;

        public void SetPageAsActive() => ActiveViewport = MainViewport;

        public bool SetActiveDetail(Guid detailId)
        {
            if (!(Document.Objects.Find(detailId) is DetailViewObject detail) || detail.Attributes.ViewportId != MainViewport.Id) return false;
            ActiveViewport = detail.Viewport;
            return true;
        }

        /// <summary>Adds a detail showing the model in the page rectangle between the two corners.</summary>
        public DetailViewObject AddDetailView(string title, Point2d corner0, Point2d corner1, DefinedViewportProjection initialProjection)
        {
            var viewport = new RhinoViewport(title);
            viewport.SetProjection(initialProjection, true);
            var detail = new DetailView(new Point3d(corner0.X, corner0.Y, 0), new Point3d(corner1.X, corner1.Y, 0)) { viewport = viewport };
            var box = detail.GetBoundingBox(true);
            viewport.frustumWidth = box.Max.X - box.Min.X;
            viewport.frustumHeight = box.Max.Y - box.Min.Y;
            var attributes = new ObjectAttributes { Name = title, LayerIndex = Document.Layers.CurrentLayerIndex, ViewportId = MainViewport.Id };
            return Document.Objects.Find(Document.Objects.Add(detail, attributes)) as DetailViewObject;
        }
    }

    public partial class DisplayModeDescription
    {
        private DisplayModeDescription(string name) { EnglishName = name; }
        internal string EnglishName { get; }
        /// <summary>
        /// Gives a new description for any name, known or not, in this stub; RhinoCommon returns
        /// null when no display mode has that English name.
        /// </summary>
        public static DisplayModeDescription FindByName(string englishName) => new DisplayModeDescription(englishName);
    }

    public partial class ViewCaptureSettings
    {
        public enum ColorMode { Print = 0, Display = 1, BlackWhite = 2 }

        /// <summary>
        /// The source view is ignored in this stub; RhinoCommon takes the capture's viewport and
        /// contents from it.
        /// </summary>
        public ViewCaptureSettings(RhinoView sourceView, Size mediaSize, double dpi)
        {
            MediaSize = mediaSize;
            Resolution = dpi;
        }
        internal Size MediaSize { get; }
        internal double Resolution { get; }
        public ColorMode OutputColor { get; set; } = ColorMode.Display;
        public bool MatchLinetypePatternDefinition { get; set; }
    }

    public partial class DisplayPipeline
    {
        /// <summary>
        /// Always false in this stub, so callers never see a redraw as interrupted; in Rhino, the
        /// pipeline returns true once the user interrupts drawing.
        /// </summary>
        public bool InterruptDrawing() => false;
        /// <summary>
        /// Draws nothing and ignores all three arguments in this stub, whereas Rhino draws the
        /// surface's wires in the given colour and density.
        /// </summary>
        public void DrawSurface(Surface surface, Color wireColor, int wireDensity) { }
        /// <summary>
        /// Draws nothing in this stub, unlike Rhino, which draws an arrow at the location along the
        /// direction in the given colour.
        /// </summary>
        public void DrawDirectionArrow(Point3d location, Vector3d direction, Color color) { }
    }
}

namespace Rhino.DocObjects
{
    public partial class ViewportInfo
    {
        /// <summary>
        /// Ignores the viewport in this stub, so the info holds none of its camera, unlike
        /// RhinoCommon, which copies the viewport's projection.
        /// </summary>
        public ViewportInfo(Display.RhinoViewport rhinoViewport) { }
    }

    public partial class ConstructionPlane
    {
        internal ConstructionPlane(Plane plane) { Plane = plane; }
        public Plane Plane { get; set; }
    }

    public partial class ObjectAttributes
    {
        /// <summary>The page view's viewport for objects on a page; empty for model space.</summary>
        public Guid ViewportId { get; set; }
        public ActiveSpace Space { get; set; }
    }

    public enum ActiveSpace { None, ModelSpace, PageSpace }

    public partial class DetailViewObject : RhinoObject
    {
        public DetailViewObject(DetailView geometry, ObjectAttributes attributes) : base(geometry, attributes) { }
        public DetailView DetailGeometry => (DetailView)Geometry;
        public Display.RhinoViewport Viewport => DetailGeometry.viewport;
        /// <summary>
        /// Commits nothing in this stub, since Viewport is the detail geometry's own viewport
        /// object; it only reports whether the object is not deleted.
        /// </summary>
        public bool CommitViewportChanges() => !IsDeleted;

        /// <summary>Model coordinates on the detail's view plane, scaled and placed in the detail's page rectangle.</summary>
        public Transform WorldToPageTransform
        {
            get
            {
                var vp = Viewport;
                var box = DetailGeometry.GetBoundingBox(true);
                double scale = (box.Max.X - box.Min.X) / vp.frustumWidth;
                return Transform.Translation(box.Center - Point3d.Origin) * Transform.Scale(Point3d.Origin, scale)
                    * Transform.ChangeBasis(Plane.WorldXY, vp.ViewPlane);
            }
        }

        public Transform PageToWorldTransform
        {
            get
            {
                WorldToPageTransform.TryGetInverse(out var inverse);
                return inverse;
            }
        }
    }

    /// <summary>
    /// Gives the page views' objects their page: new attributes (not copied from a document object) or a Transform
    /// copy's, added while a page, not one of its details, is active put the object on that page, unless they name a
    /// view of this document.
    /// </summary>
    public partial class ObjectAttributes
    {
        [NonSerialized] private bool placed;
        internal ObjectAttributes Unplaced()
        {
            var copy = Duplicate();
            copy.placed = false;
            return copy;
        }
        internal void PlaceInActiveSpace(RhinoDoc doc)
        {
            if (!placed && doc.Views.ActiveView is Display.RhinoPageView page && page.ActiveViewport == page.MainViewport
                && !doc.Views.Any(v => v.MainViewport.Id == ViewportId))
                ViewportId = page.MainViewport.Id;
            placed = true;
        }
    }
}

namespace Rhino.Geometry
{
    /// <summary>The rectangle of a detail on its page; its viewport shows the model.</summary>
    [Serializable]
    public partial class DetailView : GeometryBase
    {
        private Point3d corner0, corner1;
        [NonSerialized] internal Display.RhinoViewport viewport;
        internal DetailView(Point3d corner0, Point3d corner1) { this.corner0 = corner0; this.corner1 = corner1; }
        public bool IsProjectionLocked { get; set; }

        /// <summary>Makes pageLength page units show modelLength model units; the view keeps its centre.</summary>
        public bool SetScale(double modelLength, UnitSystem modelUnits, double pageLength, UnitSystem pageUnits)
        {
            if (viewport == null || !(modelLength > 0) || !(pageLength > 0)) return false;
            var box = GetBoundingBox(true);
            viewport.frustumWidth = (box.Max.X - box.Min.X) * modelLength / pageLength;
            viewport.frustumHeight = (box.Max.Y - box.Min.Y) * modelLength / pageLength;
            return true;
        }

        public override BoundingBox GetBoundingBox(bool accurate) => new BoundingBox(new[] { corner0, corner1 });
        public override bool Transform(Transform xform) { corner0 = xform * corner0; corner1 = xform * corner1; return true; }
        public override DocObjects.ObjectType ObjectType => DocObjects.ObjectType.Detail;
        internal override DocObjects.RhinoObject CreateObject(DocObjects.ObjectAttributes attributes) => new DocObjects.DetailViewObject(this, attributes);
    }
}

namespace Rhino.DocObjects.Tables
{
    using Rhino.Display;

    public partial class ViewTable
    {
        public RhinoPageView[] GetPageViews() => views.OfType<RhinoPageView>().ToArray();

        /// <summary>
        /// pageWidth and pageHeight are ignored in this stub, so the page keeps no size, while
        /// Rhino makes a layout of that size.
        /// </summary>
        public RhinoPageView AddPageView(string title, double pageWidth, double pageHeight)
        {
            var page = new RhinoPageView(doc, title);
            views.Add(page);
            return page;
        }

        /// <summary>
        /// The floating flag is ignored in this stub; Rhino opens the view in a floating window
        /// when it is true.
        /// </summary>
        public RhinoView Add(string title, DefinedViewportProjection projection, Rectangle position, bool floating)
        {
            var view = new RhinoView(doc, title) { ScreenRectangle = position };
            view.MainViewport.SetProjection(projection, true);
            views.Add(view);
            return view;
        }
    }
}
