/*
 * Keeps six tagged clipping planes, one on each side of an axis-aligned box, fitted either to the
 * document's geometry or to stored positions. Each plane carries a "CP" user string naming its
 * side, and its position along its axis is saved in document strings keyed "cp"+tag and "cpp"+tag.
 * AddClipPlanes creates the planes at the origin and moves them to the box rebuilt from the "cpp"
 * strings. ResizeClipPlanes and SetClipPlanes move existing planes, and recreate all six through
 * FixClippingPlanes when the x11 plane is missing. Every move detaches
 * csClipperHandlers.onAttrModify, unlocks the plane, translates it, relocks it and then reattaches
 * the handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.DocObjects;
using ClipperManager;
using Rhino.Display;
using System.Globalization;

namespace ClipperManager
{
    public class csCPManager
    {
        /// <summary>
        /// Tag values stored under each plane's "CP" user string and appended to the "cp"/"cpp"
        /// document string keys; x, y and z name the axis the plane moves along, 11 marks the
        /// minimum face of the box and 22 the maximum face.
        /// </summary>
        private const string DIRECTIONS_AFT = "x11";
        private const string DIRECTIONS_FWD = "x22";
        private const string DIRECTIONS_STB = "y11";
        private const string DIRECTIONS_PS = "y22";
        private const string DIRECTIONS_DOWN = "z11";
        private const string DIRECTIONS_UP = "z22";
        public static string baseStr = "";
        /// <summary>
        /// Counts clipping planes in every mode, including reference, locked and hidden ones, and
        /// returns true only for exactly six; five or seven both give false, whatever their tags.
        /// </summary>
        public static bool cpExist()
        {
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            var settings = new Rhino.DocObjects.ObjectEnumeratorSettings();
            settings.ReferenceObjects = true;
            settings.ObjectTypeFilter = Rhino.DocObjects.ObjectType.ClippingPlane;
            settings.NormalObjects = true;
            settings.LockedObjects = true;
            settings.HiddenObjects = true; // Gizli objeleri sorgu işlemine dahil et 
            RhinoObject[] objs = doc.Objects.FindByFilter(settings);
            if (objs.Count() == 6)
                return true;
            else return false;
        }
        /// <summary>
        /// Unions the bounding boxes of every object except clipping planes, so the planes' own
        /// positions do not widen the box they are fitted to.
        /// </summary>
        public static void ResizeClipPlanes(bool applyToAll, bool fromClosing = false)
        {
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            var settings = new Rhino.DocObjects.ObjectEnumeratorSettings();
            settings.ReferenceObjects = true;
            settings.ObjectTypeFilter = Rhino.DocObjects.ObjectType.AnyObject;
            settings.NormalObjects = true;
            settings.LockedObjects = true;
            settings.HiddenObjects = true; // Gizli objeleri sorgu işlemine dahil et 
            RhinoObject[] objs = doc.Objects.FindByFilter(settings).Where(o => o.ObjectType != ObjectType.ClippingPlane).ToArray();
            // With no geometry other than clipping planes there is no box to fit, so the planes
            // are left where they are.
            if (objs.Count() == 0) {
                RhinoApp.WriteLine("[ValvivelClipper] No objects to get boundingbox");
                return;
            }
                // The box is seeded from the first object so the unions start from a valid box;
                // the loop unions that object again, which leaves the result unchanged.
                BoundingBox bb = objs[0].Geometry.GetBoundingBox(true);
            foreach (var obj in objs)
                bb.Union(obj.Geometry.GetBoundingBox(true));
            // fromClosing is passed on as SetClipPlanes' fromResize, so the default false takes
            // the SetSliderOffset path, which updates only the "cpp" strings, while true also
            // rewrites the "cp" strings through setClipPlane.
            SetClipPlanes(bb, fromClosing, applyToAll);
            if (applyToAll)
                doc.Views.Redraw();
            else RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();
        }
        /// <summary>
        /// Moves the six planes to the faces of bb. The x11 plane stands for the whole set: if it
        /// cannot be found even among hidden and locked objects, all clipping planes are deleted
        /// and rebuilt first, and that rebuild calls back into this method once a new x11 plane
        /// exists.
        /// </summary>
        public static void SetClipPlanes(BoundingBox bb, bool fromResize, bool applyToAll)
        {
            var settings = new Rhino.DocObjects.ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            Rhino.DocObjects.RhinoObject[] objsx11 = doc.Objects.FindByUserString("CP", DIRECTIONS_AFT, true, true, true, settings);
            if (objsx11.Count() == 0)// gizli bir clippingplane silinmiş
            {
                FixClippingPlanes(fromResize, applyToAll);
            }



            // fromResize decides what is written to the document strings: setClipPlane records
            // each new face position as both the "cp" and the "cpp" value, while SetSliderOffset
            // records it only as the "cpp" value.
            if (fromResize)
            {
                setClipPlane(DIRECTIONS_AFT, settings, doc, bb);
                setClipPlane(DIRECTIONS_FWD, settings, doc, bb);
                setClipPlane(DIRECTIONS_STB, settings, doc, bb);
                setClipPlane(DIRECTIONS_PS, settings, doc, bb);
                setClipPlane(DIRECTIONS_DOWN, settings, doc, bb);
                setClipPlane(DIRECTIONS_UP, settings, doc, bb);
            }
            else
            {
                SetSliderOffset(DIRECTIONS_AFT, settings, doc, bb);
                SetSliderOffset(DIRECTIONS_FWD, settings, doc, bb);
                SetSliderOffset(DIRECTIONS_STB, settings, doc, bb);
                SetSliderOffset(DIRECTIONS_PS, settings, doc, bb);
                SetSliderOffset(DIRECTIONS_DOWN, settings, doc, bb);
                SetSliderOffset(DIRECTIONS_UP, settings, doc, bb);
            }
        }
        /// <summary>
        /// state false deletes every clipping plane in the document, tagged or not; state true adds
        /// a fresh tagged set. The two branches are separate ifs, so FixClippingPlanes calls this
        /// twice to rebuild.
        /// </summary>
        private static void toggleEnable(bool state, bool applyToAll)
        {
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            RhinoView activeView = doc.Views.ActiveView;

            if (state == false)
            {
                var settings = new Rhino.DocObjects.ObjectEnumeratorSettings();
                settings.IncludeLights = false;
                settings.IncludeGrips = false;
                settings.LockedObjects = true;
                settings.HiddenObjects = true;
                settings.ObjectTypeFilter = ObjectType.ClippingPlane;
                Rhino.DocObjects.RhinoObject[] objs = doc.Objects.FindByFilter(settings);

                // Planes without a "CP" tag were not made by this class, so the user is asked
                // before they are deleted; any answer but Yes throws, and nothing has been deleted
                // at that point.
                if (objs.Any(r => String.IsNullOrWhiteSpace(r.Attributes.GetUserString("CP"))))
                {
                    var result = csLogger.ask("Previously created clipping planes will be deleted! Do you want to continue?");
                    if (result != DialogResult.Yes)
                        throw new Exception();
                }
                // Each plane is set back to Normal mode and committed before deletion, so locked
                // tagged planes are removed too; the last argument to Delete asks it to ignore
                // object modes as well.
                foreach (Rhino.DocObjects.ClippingPlaneObject cpo in objs)
                {
                    ((RhinoObject)cpo).Attributes.Mode = Rhino.DocObjects.ObjectMode.Normal;
                    ((RhinoObject)cpo).CommitChanges();
                    doc.Objects.Delete(cpo, true, true);
                }

                if (applyToAll)
                    doc.Views.Redraw();
                else RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();

            }
            if (state == true)
            {
                AddClipPlanes(applyToAll);
            }
        }
        /// <summary>
        /// Rebuilds the set from scratch: delete all planes, add six new tagged ones that
        /// AddClipPlanes already places from the "cpp" strings, then fit them again to a box around
        /// every object.
        /// </summary>
        private static void FixClippingPlanes(bool fromResize, bool applyToAll)
        {
            toggleEnable(false, applyToAll);
            toggleEnable(true, applyToAll);
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            var settings = new Rhino.DocObjects.ObjectEnumeratorSettings();
            settings.ReferenceObjects = true;
            settings.ObjectTypeFilter = Rhino.DocObjects.ObjectType.AnyObject;
            settings.NormalObjects = true;
            settings.LockedObjects = true;
            settings.HiddenObjects = true; // Gizli objeleri sorgu işlemine dahil et 
            // Unlike ResizeClipPlanes, this box does not leave out clipping planes, so the six
            // planes just added count toward it as well.
            RhinoObject[] objs = doc.Objects.FindByFilter(settings);
            BoundingBox bb = objs[0].Geometry.GetBoundingBox(true);
            foreach (var obj in objs)
                bb.Union(obj.Geometry.GetBoundingBox(true));
            // The new x11 plane now exists, so this call goes straight to moving the planes
            // instead of rebuilding again.
            SetClipPlanes(bb, fromResize, applyToAll);
            if (applyToAll)
                doc.Views.Redraw();
            else RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();
        }

        /// <summary>
        /// Moves one tagged plane to its face of bb and records the new position only under
        /// "cpp"+tag. p0 is the plane's current coordinate on its axis, read from a corner of the
        /// plane's own bounding box and rounded to a whole number.
        /// </summary>
        private static void SetSliderOffset(String cpText, ObjectEnumeratorSettings settings, RhinoDoc doc, BoundingBox bb)
        {
            RhinoObject[] objs = doc.Objects.FindByUserString("CP", cpText, true, true, true, settings);
            int p0 = 0;
            // Corner 0 of a Rhino box is its minimum point, corner 2 has the maximum X and Y, and
            // corner 4 has the maximum Z; a plane lying across its axis is flat along that axis,
            // so either end gives the same coordinate.
            switch (cpText)
            {
                case DIRECTIONS_AFT:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].X);
                    break;
                case DIRECTIONS_FWD:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[2].X);
                    break;
                case DIRECTIONS_STB:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].Y);
                    break; ;
                case DIRECTIONS_PS:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[2].Y);
                    break;
                case DIRECTIONS_DOWN:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].Z);
                    break;
                case DIRECTIONS_UP:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[4].Z);
                    break;
            }
            // The handler is detached while the plane is unlocked, moved and relocked, so these
            // mode changes do not reach csClipperHandlers.onAttrModify; it is added back at the
            // end.
            RhinoDoc.ModifyObjectAttributes -= csClipperHandlers.onAttrModify;
            objs[0].Attributes.Mode = Rhino.DocObjects.ObjectMode.Normal;
            objs[0].CommitChanges();
            Point3d[] corners = bb.GetCorners();

            double blt = 0;
            Vector3d vect = new Vector3d();
            // In bb, corner 0 is the minimum point, corner 1 has the maximum X, corner 3 the
            // maximum Y and corner 4 the maximum Z, so 11 tags go to minimum faces and 22 tags to
            // maximum faces. Example: an aft plane at p0 = 3 and a box starting at X = -10.4 give
            // a shift of (-13.4, 0, 0).
            switch (cpText)
            {
                case DIRECTIONS_AFT:
                    blt = corners[0].X;
                    vect = new Vector3d(blt - p0, 0, 0);
                    break;
                case DIRECTIONS_FWD:
                    blt = corners[1].X;
                    vect = new Vector3d(blt - p0, 0, 0);
                    break;
                case DIRECTIONS_STB:
                    blt = corners[0].Y;
                    vect = new Vector3d(0, blt - p0, 0);
                    break;
                case DIRECTIONS_PS:
                    blt = corners[3].Y;
                    vect = new Vector3d(0, blt - p0, 0);
                    break;
                case DIRECTIONS_DOWN:
                    blt = corners[0].Z;
                    vect = new Vector3d(0, 0, blt - p0);
                    break;
                case DIRECTIONS_UP:
                    blt = corners[4].Z;
                    vect = new Vector3d(0, 0, blt - p0);
                    break;
            }
            bool status = objs[0].Geometry.Translate(vect);
            objs[0].Attributes.Mode = Rhino.DocObjects.ObjectMode.Locked;
            objs[0].CommitChanges();
            // The stored position is rounded, so -10.4 is saved as "-10".
            doc.Strings.SetString("cpp" + cpText, Convert.ToInt32(blt).ToString());
            RhinoDoc.ModifyObjectAttributes += csClipperHandlers.onAttrModify;
        }

        /// <summary>
        /// Makes the same move as SetSliderOffset, but p0 keeps full precision, so the plane lands
        /// exactly on the box face, and the position is saved under both "cp"+tag and "cpp"+tag.
        /// </summary>
        public static void setClipPlane(String cpText, ObjectEnumeratorSettings settings, RhinoDoc doc, BoundingBox bb)
        {
            RhinoObject[] objs = doc.Objects.FindByUserString("CP", cpText, true, true, true, settings);
            double p0 = 0;
            switch (cpText)
            {
                case DIRECTIONS_AFT:
                    p0 = objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].X;
                    break;
                case DIRECTIONS_FWD:
                    p0 = objs[0].Geometry.GetBoundingBox(true).GetCorners()[2].X;
                    break;
                case DIRECTIONS_STB:
                    p0 = objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].Y;
                    break; ;
                case DIRECTIONS_PS:
                    p0 = objs[0].Geometry.GetBoundingBox(true).GetCorners()[2].Y;
                    break;
                case DIRECTIONS_DOWN:
                    p0 = objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].Z;
                    break;
                case DIRECTIONS_UP:
                    p0 = objs[0].Geometry.GetBoundingBox(true).GetCorners()[4].Z;
                    break;
            }
            RhinoDoc.ModifyObjectAttributes -= csClipperHandlers.onAttrModify;
            objs[0].Attributes.Mode = Rhino.DocObjects.ObjectMode.Normal;
            objs[0].CommitChanges();
            Point3d[] corners = bb.GetCorners();

            double blt = 0;
            Vector3d vect = new Vector3d();
            switch (cpText)
            {
                case DIRECTIONS_AFT:
                    blt = corners[0].X;
                    vect = new Vector3d(blt - p0, 0, 0);
                    break;
                case DIRECTIONS_FWD:
                    blt = corners[1].X;
                    vect = new Vector3d(blt - p0, 0, 0);
                    break;
                case DIRECTIONS_STB:
                    blt = corners[0].Y;
                    vect = new Vector3d(0, blt - p0, 0);
                    break;
                case DIRECTIONS_PS:
                    blt = corners[3].Y;
                    vect = new Vector3d(0, blt - p0, 0);
                    break;
                case DIRECTIONS_DOWN:
                    blt = corners[0].Z;
                    vect = new Vector3d(0, 0, blt - p0);
                    break;
                case DIRECTIONS_UP:
                    blt = corners[4].Z;
                    vect = new Vector3d(0, 0, blt - p0);
                    break;
            }
            bool status = objs[0].Geometry.Translate(vect);
            objs[0].Attributes.Mode = Rhino.DocObjects.ObjectMode.Locked;
            objs[0].CommitChanges();
            RhinoDoc.ModifyObjectAttributes += csClipperHandlers.onAttrModify;
            // Positions beyond the Int32 maximum cannot go through Convert.ToInt32, so the plane
            // stays moved but neither string is updated.
            if (blt > 2147483647)
            {
                csLogger.devLog("PLEASE CHECK OBJECT LOCATIONS, BOUNDING BOX EXTENDS MAX VALUE!");
                return;
            }
            doc.Strings.SetString("cp" + cpText, Convert.ToInt32(blt).ToString());
            doc.Strings.SetString("cpp" + cpText, Convert.ToInt32(blt).ToString());
        }
        /// <summary>
        /// Rebuilds a box from the six "cpp" strings, parsed with the invariant culture and floored
        /// to integers. Each point sits at the middle of one face, and the middles lie inside the
        /// ranges, so the box spans exactly min to max on each axis. Example: "-10" and "5" give
        /// mid_x = -5/2 = -2 by integer division and an X range from -10 to 5. All six strings must
        /// already be stored.
        /// </summary>
        public static BoundingBox GetClipPlanesBBox()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            List<Point3d> points = new List<Point3d>();
            int min_x = Convert.ToInt32(Math.Floor(double.Parse(doc.Strings.GetValue("cppx11"), CultureInfo.InvariantCulture)));
            int max_x = Convert.ToInt32(Math.Floor(double.Parse(doc.Strings.GetValue("cppx22"), CultureInfo.InvariantCulture)));
            int min_y = Convert.ToInt32(Math.Floor(double.Parse(doc.Strings.GetValue("cppy11"), CultureInfo.InvariantCulture)));
            int max_y = Convert.ToInt32(Math.Floor(double.Parse(doc.Strings.GetValue("cppy22"), CultureInfo.InvariantCulture)));
            int min_z = Convert.ToInt32(Math.Floor(double.Parse(doc.Strings.GetValue("cppz11"), CultureInfo.InvariantCulture)));
            int max_z = Convert.ToInt32(Math.Floor(double.Parse(doc.Strings.GetValue("cppz22"), CultureInfo.InvariantCulture)));
            int mid_x = (min_x + max_x) / 2;
            int mid_y = (min_y + max_y) / 2;
            int mid_z = (min_z + max_z) / 2;
            points.Add(new Point3d(min_x, mid_y, mid_z));
            points.Add(new Point3d(max_x, mid_y, mid_z));
            points.Add(new Point3d(mid_x, min_y, mid_z));
            points.Add(new Point3d(mid_x, max_y, mid_z));
            points.Add(new Point3d(mid_x, mid_y, min_z));
            points.Add(new Point3d(mid_x, mid_y, max_z));
            return new BoundingBox(points);
        }
        /// <summary>
        /// Adds a 100 by 100 clipping plane on pl that clips the active viewport of every open
        /// view, then tags it with yon under "CP" and locks it; an empty id means the add failed,
        /// and nothing is tagged.
        /// </summary>
        public static void AddClipPlane(RhinoDoc doc, Plane pl, string yon)
        {
            var id = doc.Objects.AddClippingPlane(pl, 100.0, 100.0, Rhino.RhinoDoc.ActiveDoc.Views.Select(r => r.ActiveViewportID).ToList());

            if (id != Guid.Empty)
            {
                var rh = doc.Objects.Find(id);
                rh.Attributes.SetUserString("CP", yon);
                rh.Attributes.Mode = Rhino.DocObjects.ObjectMode.Locked;
                rh.CommitChanges();
            }
        }
        /// <summary>
        /// Each axis gets one world plane and a flipped copy, so the two planes of a pair face
        /// opposite ways. All six start at the origin and are then moved to the box of the stored
        /// "cpp" positions.
        /// </summary>
        public static void AddClipPlanes(bool applyToAll)
        {
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            AddClipPlane(doc, Plane.WorldYZ, (DIRECTIONS_AFT));
            Plane aft_opp = Plane.WorldYZ;
            aft_opp.Flip();
            AddClipPlane(doc, aft_opp, (DIRECTIONS_FWD));
            AddClipPlane(doc, Plane.WorldZX, (DIRECTIONS_STB));
            Plane stb_opp = Plane.WorldZX;
            stb_opp.Flip();
            AddClipPlane(doc, stb_opp, (DIRECTIONS_PS));
            AddClipPlane(doc, Plane.WorldXY, (DIRECTIONS_DOWN));
            Plane down_opp = Plane.WorldXY;
            down_opp.Flip();
            AddClipPlane(doc, down_opp, (DIRECTIONS_UP));
            BoundingBox _bb = GetClipPlanesBBox();
            // false takes the SetSliderOffset path, so the planes are moved and the "cpp" strings
            // are rewritten from this box, while the "cp" strings keep their values.
            SetClipPlanes(_bb, false, applyToAll);
            if (applyToAll)
                doc.Views.Redraw();
            else RhinoDoc.ActiveDoc.Views.ActiveView.Redraw();
        }
        /// <summary>
        /// Fits the six planes to bb like SetClipPlanes but writes no document strings, so the
        /// stored positions keep their old values unless a rebuild through FixClippingPlanes runs
        /// first.
        /// </summary>
        public static void SetClipPlanesWithoutOffsetting(BoundingBox bb, bool applyToAll)
        {
            var settings = new Rhino.DocObjects.ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            Rhino.DocObjects.RhinoObject[] objsx11 = doc.Objects.FindByUserString("CP", DIRECTIONS_AFT, true, true, true, settings);
            if (objsx11.Count() == 0)// gizli bir clippingplane silinmiş
            {
                FixClippingPlanes(true, applyToAll);
            }

            setClipPlaneWithoutOffsetting(DIRECTIONS_AFT, settings, doc, bb);
            setClipPlaneWithoutOffsetting(DIRECTIONS_FWD, settings, doc, bb);
            setClipPlaneWithoutOffsetting(DIRECTIONS_STB, settings, doc, bb);
            setClipPlaneWithoutOffsetting(DIRECTIONS_PS, settings, doc, bb);
            setClipPlaneWithoutOffsetting(DIRECTIONS_DOWN, settings, doc, bb);
            setClipPlaneWithoutOffsetting(DIRECTIONS_UP, settings, doc, bb);
        }
        /// <summary>
        /// Uses the same corner choice and translation as SetSliderOffset, with p0 rounded to a
        /// whole number, but stores no string afterwards.
        /// </summary>
        private static void setClipPlaneWithoutOffsetting(String cpText, ObjectEnumeratorSettings settings, RhinoDoc doc, BoundingBox bb)
        {
            RhinoObject[] objs = doc.Objects.FindByUserString("CP", cpText, true, true, true, settings);
            int p0 = 0;
            switch (cpText)
            {
                case DIRECTIONS_AFT:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].X);
                    break;
                case DIRECTIONS_FWD:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[2].X);
                    break;
                case DIRECTIONS_STB:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].Y);
                    break; ;
                case DIRECTIONS_PS:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[2].Y);
                    break;
                case DIRECTIONS_DOWN:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[0].Z);
                    break;
                case DIRECTIONS_UP:
                    p0 = Convert.ToInt32(objs[0].Geometry.GetBoundingBox(true).GetCorners()[4].Z);
                    break;
            }
            RhinoDoc.ModifyObjectAttributes -= csClipperHandlers.onAttrModify;
            objs[0].Attributes.Mode = Rhino.DocObjects.ObjectMode.Normal;
            objs[0].CommitChanges();
            Point3d[] corners = bb.GetCorners();

            double blt = 0;
            Vector3d vect = new Vector3d();
            switch (cpText)
            {
                case DIRECTIONS_AFT:
                    blt = corners[0].X;
                    vect = new Vector3d(blt - p0, 0, 0);
                    break;
                case DIRECTIONS_FWD:
                    blt = corners[1].X;
                    vect = new Vector3d(blt - p0, 0, 0);
                    break;
                case DIRECTIONS_STB:
                    blt = corners[0].Y;
                    vect = new Vector3d(0, blt - p0, 0);
                    break;
                case DIRECTIONS_PS:
                    blt = corners[3].Y;
                    vect = new Vector3d(0, blt - p0, 0);
                    break;
                case DIRECTIONS_DOWN:
                    blt = corners[0].Z;
                    vect = new Vector3d(0, 0, blt - p0);
                    break;
                case DIRECTIONS_UP:
                    blt = corners[4].Z;
                    vect = new Vector3d(0, 0, blt - p0);
                    break;
            }
            bool status = objs[0].Geometry.Translate(vect);
            objs[0].Attributes.Mode = Rhino.DocObjects.ObjectMode.Locked;
            objs[0].CommitChanges();
            RhinoDoc.ModifyObjectAttributes += csClipperHandlers.onAttrModify;
        }
    }
}
