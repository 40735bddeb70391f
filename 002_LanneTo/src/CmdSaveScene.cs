/*
 * Runs a Rhino command that checks for clipping planes, reads the origins of six tagged clipping
 * planes into static fields, rebuilds six static view planes and opens a scene form without
 * waiting for it. The stored origins are shared static state. ViewChanged builds a scene name from
 * them, so GetClipPlaneCenters must run first. setClipPlaneTexts then adds a scene name to a user
 * string, keyed by a system code, on each clipping plane in the active document, including locked
 * and hidden ones.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using ClipperManager;
using System;
using System.Linq;

namespace LanneTo
{
    /// <summary>
    /// Rhino identifies the command by this GUID, so changing it makes Rhino treat it as a
    /// different command.
    /// </summary>
    [System.Runtime.InteropServices.Guid("031A8107-C26F-4083-816F-12CAF61D44F7")]
    public class CmdSaveScene : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command, or
        /// null before any exists.
        /// </summary>
        static CmdSaveScene _instance;

        /// <summary>
        /// Origins of the clipping planes tagged x11, x22, y11, y22, z11 and z22. They are static,
        /// so they keep the last run's values until GetClipPlaneCenters runs again.
        /// </summary>
        public static Point3d centerX1;
        public static Point3d centerX2;
        public static Point3d centerY1;
        public static Point3d centerY2;
        public static Point3d centerZ1;
        public static Point3d centerZ2;

        /// <summary>
        /// Rebuilt on each run through the world origin. A plane's normal is its X axis crossed
        /// with its Y axis, so front faces -Y, back +Y, right +X, left -X, top +Z and bottom -Z.
        /// </summary>
        public static Plane front;
        public static Plane back;
        public static Plane right;
        public static Plane left;
        public static Plane top;
        public static Plane bottom;
        /// <summary>
        /// Holds every clipping plane found by the last GetClipPlaneCenters call, locked and hidden
        /// ones included.
        /// </summary>
        public static Rhino.DocObjects.RhinoObject[] cPlaneObjs;
        public class ListItem
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public bool Checked { get; set; }
        }
        public CmdSaveScene()
        {
            _instance = this;
              
        }
        public static CmdSaveScene Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            // Name the user types to run the command.
            get { return "ndSaveScene"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csMethods.ControlProjectID();

            // This check comes before any center is read, because GetClipPlaneCenters reads
            // element zero of each search result.
            if(!csCPManager.cpExist())
            {
                csLogger.msgBox("Please check clipping planes!");
                return Result.Failure;
            }

            GetClipPlaneCenters(doc);

            front = new Plane(new Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.ZAxis);
            back = new Plane(new Point3d(0, 0, 0), -Vector3d.XAxis, Vector3d.ZAxis);
            right = new Plane(new Point3d(0, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
            left = new Plane(new Point3d(0, 0, 0), -Vector3d.YAxis, Vector3d.ZAxis);
            top = new Plane(new Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
            bottom = new Plane(new Point3d(0, 0, 0), Vector3d.XAxis, -Vector3d.YAxis);

            // Show is non-modal, so the command returns Success while the form stays open.
            FormSaveScene form = new FormSaveScene();
            form.BringToFront();
            form.Show();
            return Result.Success;
        }

        /// <summary>
        /// Searches user string CP case-sensitively for six tag values and keeps the origin of the
        /// first match for each. Each tag must match at least one object, and that object must be a
        /// clipping plane. Otherwise the indexing or the use of the cast result throws.
        /// </summary>
        internal static void GetClipPlaneCenters(RhinoDoc doc)
        {
            csLogger.log("Getting clip plane centers");
            RhinoObject[] cPlaneX1 = doc.Objects.FindByUserString("CP", "x11", true);
            RhinoObject[] cPlaneX2 = doc.Objects.FindByUserString("CP", "x22", true);
            RhinoObject[] cPlaneY1 = doc.Objects.FindByUserString("CP", "y11", true);
            RhinoObject[] cPlaneY2 = doc.Objects.FindByUserString("CP", "y22", true);
            RhinoObject[] cPlaneZ1 = doc.Objects.FindByUserString("CP", "z11", true);
            RhinoObject[] cPlaneZ2 = doc.Objects.FindByUserString("CP", "z22", true);

            var settings = new ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            settings.ObjectTypeFilter = ObjectType.ClipPlane;

            cPlaneObjs = doc.Objects.FindByFilter(settings);
           
            centerX1 = (cPlaneX1[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin;
            centerX2 = (cPlaneX2[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin;
            centerY1 = (cPlaneY1[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin;
            centerY2 = (cPlaneY2[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin;
            centerZ1 = (cPlaneZ1[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin;
            centerZ2 = (cPlaneZ2[0] as ClippingPlaneObject).ClippingPlaneGeometry.Plane.Origin;
        }

        /// <summary>
        /// Queries the active document, not the document passed to the command. The local array
        /// hides the static cPlaneObjs, which this method leaves unchanged.
        /// </summary>
        internal static void setClipPlaneTexts(string sceneName, string systemCode)
        {
            csLogger.log("Setting clip plane texts");

            var settings = new ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            settings.ObjectTypeFilter = ObjectType.ClipPlane;

            RhinoObject[] cPlaneObjs = RhinoDoc.ActiveDoc.Objects.FindByFilter(settings);
            foreach (var cPlaneObj in cPlaneObjs) setClipPlaneText(cPlaneObj, systemCode, sceneName);
        }
        /// <summary>
        /// Appends sceneName to the user string under key. A missing value becomes sceneName. With
        /// sceneName TOP_5_0, a value of FRO_0_10 becomes FRO_0_10TOP_5_0, with no separator. A
        /// value of 'A', 'B' loses its quotes, spaces and commas to become AB, and then becomes
        /// ABTOP_5_0.
        /// </summary>
        private static void setClipPlaneText(RhinoObject obj, string key, string sceneName)
        {
            string value = obj.Attributes.GetUserString(key);
            if (value == null)
            {
                obj.Attributes.SetUserString(key, sceneName);
            }
            else if (!value.Contains(","))
            {
                value = value + sceneName;
                obj.Attributes.SetUserString(key, value);
            }
            else
            {
                value = value.Replace("'", "");
                value = value.Replace(" ", "");
                value = value.Replace(",", "");
                value = value + sceneName;
                obj.Attributes.SetUserString(key, value);
            }
        }

        /// <summary>
        /// Maps a view label to a three-letter prefix and two rounded center coordinates, and
        /// opposite views swap the pair. For example, centerX1.X 1234.6 and centerX2.X -500.2 give
        /// FRO_1235_-500 and BAC_-500_1235. Convert.ToInt64 rounds halves to even, so 2.5 becomes
        /// 2.
        /// </summary>
        internal static string ViewChanged(string text)
        {
            string sceneName = "";
            switch (text)
            {
                case "FRONT":
                    sceneName = "FRO_" + Convert.ToInt64(centerX1.X, System.Globalization.CultureInfo.InvariantCulture).ToString() + "_" + Convert.ToInt64(centerX2.X, System.Globalization.CultureInfo.InvariantCulture).ToString();
                    break;
                case "BACK":
                    sceneName = "BAC_" + Convert.ToInt64(centerX2.X, System.Globalization.CultureInfo.InvariantCulture).ToString() + "_" + Convert.ToInt64(centerX1.X, System.Globalization.CultureInfo.InvariantCulture).ToString();
                    break;
                case "STARBOARD":
                    sceneName = "STB_" + Convert.ToInt64(centerY2.Y, System.Globalization.CultureInfo.InvariantCulture).ToString() + "_" + Convert.ToInt64(centerY1.Y, System.Globalization.CultureInfo.InvariantCulture).ToString();
                    break;
                case "PORT":
                    sceneName = "POR_" + Convert.ToInt64(centerY1.Y, System.Globalization.CultureInfo.InvariantCulture).ToString() + "_" + Convert.ToInt64(centerY2.Y, System.Globalization.CultureInfo.InvariantCulture).ToString();
                    break;
                case "TOP":
                    sceneName = "TOP_" + Convert.ToInt64(centerZ2.Z, System.Globalization.CultureInfo.InvariantCulture).ToString() + "_" + Convert.ToInt64(centerZ1.Z, System.Globalization.CultureInfo.InvariantCulture).ToString();
                    break;
                case "BOTTOM":
                    sceneName = "BTM_" + Convert.ToInt64(centerZ1.Z, System.Globalization.CultureInfo.InvariantCulture).ToString() + "_" + Convert.ToInt64(centerZ2.Z, System.Globalization.CultureInfo.InvariantCulture).ToString();
                    break;
                default:
                    // Any other label, lowercase ones included, throws instead of returning an
                    // empty name.
                    throw new ArgumentOutOfRangeException(nameof(text));
            }
            // Redraws the active document's views before returning the name.
            RhinoDoc.ActiveDoc.Views.Redraw();
            csLogger.log("Scene name : " + sceneName);
            return sceneName;
        }
    }
}
