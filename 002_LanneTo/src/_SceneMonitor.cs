/*
 * Draws a red marker on one face of a box bounded by six tagged clipping planes, and opens a
 * monitor form on command. On each overlay pass the conduit checks that all six planes exist and
 * reads their origins as whole-number bounds. It then picks the face named by the shared static
 * lookingTo and draws a thin extruded band over that face, plus an arrow pointing at it. Because
 * lookingTo is static, whatever code sets it changes what every conduit instance draws on its next
 * redraw.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Linq;
using LanneTo.Logic.Handlers;

namespace LanneTo
{

    internal class csSceneConduit : DisplayConduit
    {
        /// <summary>
        /// Selects which box face is drawn. It is matched case-sensitively against BACK, FRONT,
        /// STARBOARD, PORT, TOP and BOTTOM, and any other value leaves the rectangle and direction
        /// at their default values.
        /// </summary>
        internal static string lookingTo = "BACK";

        public csSceneConduit() { }

        protected override void DrawOverlay(DrawEventArgs e)
        {
            if (e.Display.InterruptDrawing()) return;
            // Returning early here means GetClipPlaneCoordinates finds a ClippingPlaneObject at
            // index 0 for every tag, so its indexing and casts have something to read.
            if (!ClipPlanesPresent()) return;

            (Rectangle3d viewRectangle, Vector3d viewDirection) = GetViewRectangleAndDirection();

            // The view direction is a unit axis vector, so the rectangle outline is extruded one
            // unit deep along it. The result is a thin band drawn in red with a wire density of
            // 10.
            Surface planeSurface = Surface.CreateExtrusion(viewRectangle.ToNurbsCurve(), viewDirection);
            e.Display.DrawSurface(planeSurface, System.Drawing.Color.Red, 10);

            Point3d localisatorPt1 = viewRectangle.Center;
            // Moves the arrow's base 50 units against the view direction so it sits outside the
            // face and points at it. For BACK, with direction -X and a centre at x2, the base
            // lands at x2 + 50.
            localisatorPt1.Transform(Transform.Translation(-viewDirection * 50));
            e.Display.DrawDirectionArrow(localisatorPt1, viewDirection, System.Drawing.Color.Red);
        }

        private static bool ClipPlanesPresent()
        {
            RhinoDoc rhinoDocument = RhinoDoc.ActiveDoc;
            foreach (string tag in new[] { "x11", "x22", "y11", "y22", "z11", "z22" })
            {
                RhinoObject[] found = rhinoDocument.Objects.FindByUserString("CP", tag, true);
                // Only the first match for each tag is checked. A missing tag, or a first match of
                // another object type, hides the whole overlay.
                if (found.Length == 0 || !(found[0] is ClippingPlaneObject)) return false;
            }
            return true;
        }

        private (Rectangle3d viewRectangle, Vector3d viewDirection) GetViewRectangleAndDirection()
        {
            Rectangle3d viewRectangle = new Rectangle3d();
            Vector3d viewDirection = new Vector3d();

            (long x1, long x2, long y1, long y2, long z1, long z2) = GetClipPlaneCoordinates();

            switch (lookingTo)
            {
                case "BACK":
                    viewDirection = -Vector3d.XAxis;
                    // Centres use long integer division, which truncates: y1 = 0 and y2 = 5 give a
                    // centre y of 2, not 2.5. The plane normal is the view direction, and
                    // Rectangle3d spans the two given opposite corners on that plane.
                    Plane backViewRectanglePlane = new Plane(new Point3d(x2, y1 + (y2 - y1) / 2, z1 + (z2 - z1) / 2), viewDirection);
                    viewRectangle = new Rectangle3d(backViewRectanglePlane, new Point3d(x2, y1, z1), new Point3d(x2, y2, z2));
                    break;

                case "FRONT":
                    viewDirection = Vector3d.XAxis;
                    Plane frontViewRectanglePlane = new Plane(new Point3d(x1, y1 + (y2 - y1) / 2, z1 + (z2 - z1) / 2), viewDirection);
                    viewRectangle = new Rectangle3d(frontViewRectanglePlane, new Point3d(x1, y1, z1), new Point3d(x1, y2, z2));
                    break;

                case "STARBOARD":
                    viewDirection = -Vector3d.YAxis;
                    Plane starboardViewRectanglePlane = new Plane(new Point3d(x1 + (x2 - x1) / 2, y2, z1 + (z2 - z1) / 2), viewDirection);
                    viewRectangle = new Rectangle3d(starboardViewRectanglePlane, new Point3d(x2, y2, z1), new Point3d(x1, y2, z2));
                    break;

                case "PORT":
                    viewDirection = Vector3d.YAxis;
                    Plane portViewRectanglePlane = new Plane(new Point3d(x1 + (x2 - x1) / 2, y1, z1 + (z2 - z1) / 2), viewDirection);
                    viewRectangle = new Rectangle3d(portViewRectanglePlane, new Point3d(x2, y1, z1), new Point3d(x1, y1, z2));
                    break;

                case "TOP":
                    viewDirection = -Vector3d.ZAxis;
                    Plane topViewRectanglePlane = new Plane(new Point3d(x1 + (x2 - x1) / 2, y1 + (y2 - y1) / 2, z2), viewDirection);
                    viewRectangle = new Rectangle3d(topViewRectanglePlane, new Point3d(x2, y2, z2), new Point3d(x1, y1, z2));
                    break;

                case "BOTTOM":
                    viewDirection = Vector3d.ZAxis;
                    Plane bottomViewRectanglePlane = new Plane(new Point3d(x1 + (x2 - x1) / 2, y1 + (y2 - y1) / 2, z1), viewDirection);
                    viewRectangle = new Rectangle3d(bottomViewRectanglePlane, new Point3d(x2, y2, z2), new Point3d(x1, y1, z2));
                    break;
            }

            return (viewRectangle, viewDirection);
        }


        /// <summary>
        /// Reads the section box from clipping planes tagged with the user string key "CP" and
        /// values x11/x22, y11/y22, z11/z22, taking the X, Y or Z of each plane's origin. The draw
        /// calls it only after ClipPlanesPresent has found all six.
        /// </summary>
        private (long x1, long x2, long y1, long y2, long z1, long z2) GetClipPlaneCoordinates()
        {

            // Convert.ToInt64 rounds each origin coordinate to the nearest whole number, with
            // halves going to even, so 2.5 becomes 2 and 3.5 becomes 4.
            RhinoDoc rhinoDocument = RhinoDoc.ActiveDoc;
            long x1 = Convert.ToInt64((rhinoDocument.Objects.FindByUserString("CP", "x11", true)[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin.X);
            long x2 = Convert.ToInt64((rhinoDocument.Objects.FindByUserString("CP", "x22", true)[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin.X);
            long y1 = Convert.ToInt64((rhinoDocument.Objects.FindByUserString("CP", "y11", true)[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin.Y);
            long y2 = Convert.ToInt64((rhinoDocument.Objects.FindByUserString("CP", "y22", true)[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin.Y);
            long z1 = Convert.ToInt64((rhinoDocument.Objects.FindByUserString("CP", "z11", true)[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin.Z);
            long z2 = Convert.ToInt64((rhinoDocument.Objects.FindByUserString("CP", "z22", true)[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin.Z);

            return (x1, x2, y1, y2, z1, z2);
        }
    }

    [CommandStyleAttribute(Style.ScriptRunner)]
    public class CmdSceneMonitor : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdSceneMonitor _instance;

        public CmdSceneMonitor()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdSceneMonitor command.</summary>
        public static CmdSceneMonitor Instance
        {
            get { return _instance; }
        }

        public override string EnglishName => "ndSceneMonitor";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // When the handler reports a form of that name already open, the command succeeds
            // without creating a second window.
            csFormHandler.CheckOpenForm("FormSceneMonitor", out bool formExists);
            if (formExists) return Result.Success;

            var sm = new FormSceneMonitor(false);
            sm.BringToFront();
            sm.Show();

            return Result.Success;
        }
    }
}
