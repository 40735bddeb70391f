// Stand-in for the Rhino host API (RhinoCommon): views and viewports with camera and
// construction plane, and display pieces that draw nothing. Only the members the plug-in calls.
using System;
using Rhino.Geometry;

namespace Rhino.Display
{
    public partial class RhinoView
    {
        internal RhinoView(RhinoDoc doc, string name)
        {
            Document = doc;
            MainViewport = new RhinoViewport(name);
            ActiveViewport = MainViewport;
        }
        public RhinoDoc Document { get; }
        public RhinoViewport MainViewport { get; }
        public RhinoViewport ActiveViewport { get; set; }
        public Guid ActiveViewportID => ActiveViewport.Id;
        /// <summary>Draws nothing: the stand-in has no display.</summary>
        public void Redraw() { }
    }

    public partial class RhinoViewport
    {
        private Plane constructionPlane = Plane.WorldXY;
        internal RhinoViewport(string name)
        {
            Name = name;
            SetProjection(StandardProjection(name), true);
        }
        public Guid Id { get; } = Guid.NewGuid();
        public string Name { get; set; }
        public Point3d CameraLocation { get; internal set; }
        public Point3d CameraTarget { get; internal set; }
        public Vector3d CameraDirection => CameraTarget - CameraLocation;
        public Vector3d CameraUp { get; internal set; } = Vector3d.YAxis;
        public Vector3d CameraX { get { var x = Vector3d.CrossProduct(CameraDirection, CameraUp); x.Unitize(); return x; } }
        public Vector3d CameraY { get { var y = Vector3d.CrossProduct(CameraX, CameraDirection); y.Unitize(); return y; } }
        public Vector3d CameraZ { get { var z = -CameraDirection; z.Unitize(); return z; } }
        public Plane ConstructionPlane() => constructionPlane;
        public DocObjects.ConstructionPlane GetConstructionPlane() => new DocObjects.ConstructionPlane(constructionPlane);
        public void SetConstructionPlane(Plane plane) { constructionPlane = plane; }
        public void SetCameraLocation(Point3d cameraLocation, bool updateTargetLocation)
        {
            if (updateTargetLocation) CameraTarget += cameraLocation - CameraLocation;
            CameraLocation = cameraLocation;
        }
        public void SetCameraTarget(Point3d targetLocation, bool updateCameraLocation)
        {
            if (updateCameraLocation) CameraLocation += targetLocation - CameraTarget;
            CameraTarget = targetLocation;
        }
        /// <summary>
        /// The updateTargetLocation argument is ignored in this stub: the target always moves onto
        /// the new direction, whereas RhinoCommon leaves it in place when the argument is false.
        /// </summary>
        public void SetCameraDirection(Vector3d cameraDirection, bool updateTargetLocation)
        {
            var d = cameraDirection; d.Unitize();
            double dist = Math.Max(CameraLocation.DistanceTo(CameraTarget), 1);
            CameraTarget = CameraLocation + d * dist;
            if (Vector3d.CrossProduct(d, CameraUp).IsZero) CameraUp = Math.Abs(d.Z) < 0.9 ? Vector3d.ZAxis : Vector3d.YAxis;
        }
        /// <summary>
        /// Returns true without moving the camera, unlike RhinoCommon, which zooms to the extents
        /// of the visible objects.
        /// </summary>
        public bool ZoomExtents() => true;
    }
}

namespace Rhino.Display
{
    /// <summary>Draws nothing: the stand-in has no display.</summary>
    public partial class DisplayPipeline
    {
    }
}
