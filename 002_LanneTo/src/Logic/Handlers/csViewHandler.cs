/*
 * Saves and restores the active view's camera together with a clipping box defined by six objects
 * tagged under the user string key CP (x11, x22, y11, y22, z11, z22). GetViewInfo reads the camera
 * and the box extents into a csViewInfo. ApplyViewInfo later makes that view active again, resets
 * its camera and, when the box was found, passes the box to csCPManager once for each tag. Both
 * methods use the same enumerator settings, so locked and hidden tagged objects are included.
 */
#region    • Usings
using ClipperManager;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System.Data.Entity;
using System.Linq;
using System.Runtime.ConstrainedExecution;
using System.Windows.Forms;
#endregion 

namespace LanneTo.Logic.Handlers
{
    internal class csViewHandler
    {
        internal static void ApplyViewInfo(csViewInfo viewInfo)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // These settings match the ones GetViewInfo uses to find the tagged objects.
            Rhino.DocObjects.ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            
            doc.Views.ActiveView = viewInfo.view;
            // The saved view must be made active first, since the camera calls below go through
            // ActiveView.
            doc.Views.ActiveView.ActiveViewport.SetCameraDirection(viewInfo.cameraDirection, true);
            doc.Views.ActiveView.ActiveViewport.SetCameraTarget(viewInfo.cameraTarget, true);
            doc.Views.ActiveView.ActiveViewport.SetCameraLocation(viewInfo.cameraLocation, true);
            if (viewInfo.cpEnabled)
            {
                // Union with both stored points rebuilds a valid box whichever point holds the
                // smaller values.
                BoundingBox bBox = BoundingBox.Empty;
                bBox.Union(new Point3d(viewInfo.cpX1, viewInfo.cpY1, viewInfo.cpZ1));
                bBox.Union(new Point3d(viewInfo.cpX2, viewInfo.cpY2, viewInfo.cpZ2));
                csCPManager.setClipPlane("x11", settings, doc, bBox);
                csCPManager.setClipPlane("x22", settings, doc, bBox);
                csCPManager.setClipPlane("y11", settings, doc, bBox);
                csCPManager.setClipPlane("y22", settings, doc, bBox);
                csCPManager.setClipPlane("z11", settings, doc, bBox);
                csCPManager.setClipPlane("z22", settings, doc, bBox);
            }
            doc.Views.Redraw();
            return;

        }

        internal static csViewInfo GetViewInfo()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            double cpX1 = 0;
            double cpX2 = 0;
            double cpY1 = 0;
            double cpY2 = 0;
            double cpZ1 = 0;
            double cpZ2 = 0;
            bool cpEnabled = true;
            Rhino.DocObjects.ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            try
            {
                // GetCorners index 0 is the box minimum, index 2 has the maximum X and Y, and
                // index 4 has the maximum Z. The x11/y11/z11 objects therefore give lower bounds,
                // and x22/y22/z22 give upper bounds.
                cpX1 = doc.Objects.FindByUserString("CP", "x11", true, true, true, settings).First().Geometry.GetBoundingBox(true).GetCorners()[0].X;
                cpX2 = doc.Objects.FindByUserString("CP", "x22", true, true, true, settings).First().Geometry.GetBoundingBox(true).GetCorners()[2].X;
                cpY1 = doc.Objects.FindByUserString("CP", "y11", true, true, true, settings).First().Geometry.GetBoundingBox(true).GetCorners()[0].Y;
                cpY2 = doc.Objects.FindByUserString("CP", "y22", true, true, true, settings).First().Geometry.GetBoundingBox(true).GetCorners()[2].Y;
                cpZ1 = doc.Objects.FindByUserString("CP", "z11", true, true, true, settings).First().Geometry.GetBoundingBox(true).GetCorners()[0].Z;
                cpZ2 = doc.Objects.FindByUserString("CP", "z22", true, true, true, settings).First().Geometry.GetBoundingBox(true).GetCorners()[4].Z;
            }
            catch
            {
                // If any tag is missing, First throws and the whole box is marked unusable, though
                // values read before the failure stay in the result.
                cpEnabled = false;
            }
            // The view reference and current camera are captured whether or not the clipping box
            // was found.
            csViewInfo vInfo = new csViewInfo()
            {
                view = doc.Views.ActiveView,
                cameraDirection = doc.Views.ActiveView.ActiveViewport.CameraDirection,
                cameraLocation = doc.Views.ActiveView.ActiveViewport.CameraLocation,
                cameraTarget = doc.Views.ActiveView.ActiveViewport.CameraTarget,
                cpEnabled = cpEnabled,
                cpX1 = cpX1,
                cpX2 = cpX2,
                cpY1 = cpY1,
                cpY2 = cpY2,
                cpZ1 = cpZ1,
                cpZ2 = cpZ2
            };
            return vInfo;
        }
    }
}
