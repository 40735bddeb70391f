/*
 * Groups selected parts by the plane each lies in, and adds each part's drawing geometry to the
 * Rhino document. getPlanePartRefs reads each object's PartID and Project user strings and gets a
 * plane from the part's stored surface or, failing that, from its stored curve snapped to the
 * nearest world axis. It then merges parts whose planes are coplanar within 0.1 and names each
 * group, for example "Z_VIEW_2". The add* methods either deserialize curves from database records
 * or copy breps already in the document. They tag each new object with ND* user strings for
 * labels, material, part name and cut data, and append its Guid to the caller's list. For
 * stiffener markers, getRefCrvInterval and getCrvInterval trim a reference curve between two axis
 * positions, and addEndPtsWithCutInfo marks the two trimmed ends with their cut types.
 */
#region Namespaces
using iTextSharp.text;
using iTextSharp.text.pdf;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.Geometry.Collections;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.Eventing.Reader;
using System.Dynamic;
using System.Linq;
using System.Security.Cryptography;
using static System.Net.Mime.MediaTypeNames;
#endregion

namespace LanneTo
{
    public partial class CmdGetPartSections : Command
    {
        /// <summary>
        /// Returns one entry per distinct plane, in the order the planes were first met, each with
        /// its view name and every ObjRef that falls on it. Parts whose plane comes back as
        /// Plane.Unset are dropped and appear in no group.
        /// </summary>
        internal static List<(Plane plane, string viewName, List<ObjRef> objRefs)> getPlanePartRefs(ObjRef[] crvOriginPartRefs, steelerEntities db, RhinoDoc doc)
        {
            // A list is kept beside the dictionary so that plane order and view names survive.
            // getPlaneName counts entries already in this list.
            List<(Plane plane, string viewName, string partId)> planes = new List<(Plane plane, string viewName, string partId)>();
            var planePartRefs = new Dictionary<Plane, List<ObjRef>>();
            foreach (ObjRef objRef in crvOriginPartRefs)
            {
                RhinoObject obj = objRef.Object();
                string partId = obj.Attributes.GetUserString("PartID");
                string project = obj.Attributes.GetUserString("Project");
                // Unset when the part has no PartID or has no surface or curve record for this
                // project.
                Plane plane = getPartPlane(partId, project, db);
                if (plane == Plane.Unset)
                    continue;

                (bool result, Plane refPlane) = isCoplanarToPlanes(planes, plane);
                if (result)
                {
                    // refPlane is the exact Plane value taken from the list, so it is the same key
                    // that was used when the group was created.
                    planePartRefs[refPlane].Add(objRef);
                }
                else
                {
                    // Named before the plane is added, so the count inside getPlaneName covers
                    // only the earlier planes of the same axis.
                    string viewName = getPlaneName(planes, plane);
                    planes.Add((plane, viewName, partId));
                    planePartRefs.Add(plane, new List<ObjRef>() { objRef });
                }
            }

            // Instead of Dictionaty
            List<(Plane plane, string viewName, List<ObjRef> objRefs)> retList = new List<(Plane plane, string viewName, List<ObjRef> objRefs)>();
            // Walking the list rather than the dictionary gives the result a fixed, first-seen
            // order.
            foreach (var item in planes)
                retList.Add((item.plane, item.viewName, planePartRefs[item.plane]));

            return retList;
        }

        /// <summary>
        /// Looks up the surface record first and the curve record only if no surface exists. With a
        /// surface, it returns a plane through a point on the brep nearest its area centroid, with
        /// the face normal at that point. With a curve, it returns getAlignedPlane of the curve.
        /// </summary>
        internal static Plane getPartPlane(string partId, string project, steelerEntities db)
        {
            if (partId == null)
                return Plane.Unset;

            // Matches on both PartID and project name, because the same PartID can exist in
            // several projects.
            SurfaceTable rec = db.SurfaceTable.Where(r => r.PartID == partId & r.ProjectList.ProjectName == project).FirstOrDefault();

            if (rec == null)
            {
                CurveTable rec2 = db.CurveTable.Where(r => r.PartID == partId & r.ProjectList.ProjectName == project).FirstOrDefault();
                if (rec2 == null)
                {
                    // Shows a message box, then returns Unset so the caller skips the part and
                    // carries on.
                    csLogger.msgBox($"Failed to find part '{partId}' in database! Please be sure that database path is correct in settings!");
                    return Plane.Unset;
                }

                Curve curve = csMethods.DeserializeFromBytes(rec2.CurveData) as Curve;

                return getAlignedPlane(curve);
            }
            else
            {
                Brep brep = csMethods.DeserializeFromBytes(rec.SurfaceData) as Brep;
                // SurfaceData may hold either a single Brep or a Brep array. In the array case
                // only the first brep is used.
                if (brep == null)
                    brep = (csMethods.DeserializeFromBytes(rec.SurfaceData) as Brep[])[0];

                // The centroid of a bent or multi-face brep can lie off the surface, so it is
                // pulled back onto the brep before a face is chosen.
                Point3d centerPt = AreaMassProperties.Compute(brep).Centroid;
                Point3d pointOnPlane = brep.ClosestPoint(centerPt);
                // Finds which face carries the projected point, so the normal is read from the
                // right face.
                BrepFace brepFace = getIntBrepFace(brep, pointOnPlane);
                brepFace.ClosestPoint(pointOnPlane, out double u, out double v);

                return new Plane(pointOnPlane, brepFace.NormalAt(u, v));
            }
        }

        /// <summary>
        /// Returns the first face, in Faces order, whose closest point lies within 0.1 of the given
        /// point, or null when no face is that close. At a shared edge the earlier face is chosen.
        /// </summary>
        internal static BrepFace getIntBrepFace(Brep brep, Point3d centerPt)
        {
            BrepFaceList brepFaces = brep.Faces;
            foreach (BrepFace brepFace in brepFaces)
            {
                brepFace.ClosestPoint(centerPt, out double u2, out double v2);
                if (brepFace.PointAt(u2, v2).DistanceTo(centerPt) < 0.1)
                    return brepFace;
            }

            return null;
        }

        /// <summary>
        /// Builds a section plane for a boundary curve. The plane starts from a world plane
        /// perpendicular to the curve's dominant axis, is moved to the curve plane's coordinate on
        /// that axis, and is then tilted by two rotations. Each rotation angle is measured in a
        /// world plane, so the result follows the curve's tilt. If no dominant axis is matched,
        /// Plane.Unset is returned.
        /// </summary>
        internal static Plane getAlignedPlane(Curve bCrv)
        {
            // The boolean result is not checked. The fit tolerance is 0.1.
            bCrv.TryGetPlane(out Plane origPlane, 0.1);
            Plane finalPlane = Plane.Unset;

            string normalAxis = getNormalAxis(origPlane);

            // A start plane with X axis −Y and Y axis Z has normal (−Y)×Z = −X. For that reason
            // the reference normal is chosen against −X.
            if (normalAxis == "X")
            {
                // Position
                finalPlane = new Plane(Point3d.Origin, -Vector3d.YAxis, Vector3d.ZAxis);
                // Only the X coordinate of the curve plane's origin is kept, so the section passes
                // through the curve at the world YZ plane shifted along X.
                finalPlane.Translate(new Vector3d(origPlane.Origin.X, 0, 0));

                // Rotate For Z
                {
                    // The normal is flipped toward −X, so curves with opposite winding give the
                    // same rotation.
                    Vector3d refNormal = getRefNormal(origPlane, -Vector3d.XAxis, Plane.WorldXY);
                    double angleToGo = Vector3d.VectorAngle(-Vector3d.XAxis, refNormal, Plane.WorldXY);
                    finalPlane.Rotate(angleToGo, Vector3d.ZAxis);

                    // The second angle is measured after the first rotation, so the two rotations
                    // must stay in this order.
                    double angleToGo2 = Vector3d.VectorAngle(finalPlane.Normal, refNormal, Plane.WorldZX);
                    finalPlane.Rotate(angleToGo2, Vector3d.YAxis);
                }
            }
            else if (normalAxis == "Y")
            {
                // Position
                finalPlane = new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.ZAxis);
                finalPlane.Translate(new Vector3d(0, origPlane.Origin.Y, 0));

                // Rotate For Z
                {
                    Vector3d refNormal = getRefNormal(origPlane, Vector3d.YAxis, Plane.WorldYZ);
                    double angleToGo = Vector3d.VectorAngle(Vector3d.YAxis, refNormal, Plane.WorldYZ);
                    finalPlane.Rotate(angleToGo, Vector3d.XAxis, finalPlane.Origin);

                    // Both rotations in this branch pass the plane's own origin, so the Y offset
                    // set above is kept.
                    double angleToGo2 = Vector3d.VectorAngle(finalPlane.Normal, refNormal, Plane.WorldXY);
                    finalPlane.Rotate(angleToGo2, Vector3d.ZAxis, finalPlane.Origin);
                    // 90 degree for XZ
                    finalPlane.Rotate(Math.PI / 2, finalPlane.Normal, Point3d.Origin);
                }
            }
            else if (normalAxis == "Z")
            {
                // Position
                finalPlane = Plane.WorldXY;
                // Starts from WorldXY, so its normal is +Z, and lifts it to the curve plane's Z.
                finalPlane.Translate(new Vector3d(0, 0, origPlane.Origin.Z));

                // Rotate For Z
                {
                    Vector3d refNormal = getRefNormal(origPlane, Vector3d.ZAxis, Plane.WorldZX);
                    double angleToGo = Vector3d.VectorAngle(Vector3d.ZAxis, refNormal, Plane.WorldZX);
                    finalPlane.Rotate(angleToGo, Vector3d.YAxis);

                    double angleToGo2 = Vector3d.VectorAngle(finalPlane.Normal, refNormal, Plane.WorldYZ);
                    finalPlane.Rotate(angleToGo2, Vector3d.XAxis);
                }
            }

            return finalPlane;
        }

        // ax means axis
        internal static Vector3d getRefNormal(Plane plane, Vector3d ax, Plane anglePlane)
        {
            double angle = Math.Abs(Vector3d.VectorAngle(plane.Normal, ax, anglePlane));
            double angle2 = Math.Abs(Vector3d.VectorAngle(-plane.Normal, ax, anglePlane));

            if (angle < angle2)
                return plane.Normal;
            else
                return -plane.Normal;
        }

        /// <summary>
        /// Returns the world axis most nearly parallel to the normal, sign ignored. Ties go to X,
        /// then Y, then Z. For example, normal (0.6,0,0.8) is about 36.9° from Z and 53.1° from X,
        /// so the result is "Z".
        /// </summary>
        internal static string getNormalAxis(Plane plane)
        {
            Vector3d normal = plane.Normal;

            double xAngle = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.XAxis));
            double yAngle = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.YAxis));
            double zAngle = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.ZAxis));

            double xAngle2 = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.XAxis));
            double yAngle2 = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.YAxis));
            double zAngle2 = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.ZAxis));

            // minAngle is always exactly one of the six values, so the equality tests below match
            // it without any tolerance.
            double minAngle = new double[] { xAngle, yAngle, zAngle, xAngle2, yAngle2, zAngle2 }.Min();

            if (minAngle == xAngle || minAngle == xAngle2)
                return "X";
            else if (minAngle == yAngle || minAngle == yAngle2)
                return "Y";
            else if (minAngle == zAngle || minAngle == zAngle2)
                return "Z";
            else
                return "X";
        }

        /// <summary>
        /// Adds marker geometry for one container part and appends each new object's Guid to
        /// crvGuids. Stiffener markers become trimmed reference curves with two cut-info end
        /// points. Other markers become copies of an existing brep that carries the marked PartID.
        /// </summary>
        internal static void addMarkerCrvsToDoc(ref List<Guid> crvGuids, steelerEntities db, string partId, string project, RhinoDoc doc, List<Marker> markerRecs)
        {
            // Filter marker records because same marker can seen more than one time in constructional drawing in doors for example
            Marker[] markerRecords = markerRecs.Where(r => r.containerPartID == partId & r.ProjectList.ProjectName == project).ToArray();
            // Unlike markerRecords, this filter runs over the whole markerRecs list. All stiffener
            // rows are then loaded in a single query instead of one query per marker.
            List<Marker> stfnerMarkerRecords = markerRecs.Where(r => r.fromStiffener).ToList();
            List<string> stiffenerIds = stfnerMarkerRecords.Select(m => m.markingPartID).ToList();
            // ID is compared as a string because markingPartID holds the stiffener ID as text.
            List<SeparateStiffenerTable> separateStfnerRecords = db.SeparateStiffenerTable.Where(r => stiffenerIds.Contains(r.ID.ToString())).ToList();

            foreach (Marker markerRec in markerRecords)
            {
                if (markerRec.fromStiffener)
                {
                    SeparateStiffenerTable stfnerRec = separateStfnerRecords.Where(r => r.ID.ToString() == markerRec.markingPartID).FirstOrDefault();
                    if (stfnerRec == null)
                        continue;

                    string stfnerTxt = stfnerRec.ProfileType;
                    // Runs before NDStiffenerProfile is written, so that attribute holds the
                    // LB-converted text. NDLabel2 receives the text after fixFBformat as well.
                    fixLBformat(ref stfnerTxt);
                    Curve crv = getRefCrvInterval(stfnerRec);

                    // The end points are added before the curve, so in crvGuids their Guids come
                    // before the curve's Guid.
                    addEndPtsWithCutInfo(stfnerRec, doc, ref crvGuids, crv);

                    Guid crvId = doc.Objects.AddCurve(crv);
                    RhinoObject obj = new ObjRef(crvId).Object();
                    obj.Attributes.SetUserString("NDStiffenerProfile", stfnerTxt);
                    // The stiffener's Number, when present, is preferred over its database ID.
                    // That value goes into NDStiffenerID and, when there is no custom name, into
                    // the labels.
                    string stfnerId = stfnerRec.Number == null ? stfnerRec.ID.ToString() : stfnerRec.Number.ToString();
                    string stfnerCustomName = stfnerRec.CustomName;
                    obj.Attributes.SetUserString("NDStiffenerID", stfnerId);
                    obj.Attributes.SetUserString("NDLabel1", $"{stfnerRec.PartList.BlockNo}-" + (String.IsNullOrWhiteSpace(stfnerCustomName) ? stfnerId : stfnerCustomName));
                    obj.Attributes.SetUserString("NDLabelMaterial", stfnerRec.PartList.nsMaterial.Name);
                    obj.Attributes.SetUserString("NDPartName", $"{stfnerRec.PartList.BlockNo}-" + (String.IsNullOrWhiteSpace(stfnerCustomName) ? stfnerId : stfnerCustomName));
                    stfnerTxt = fixFBformat(stfnerTxt);
                    obj.Attributes.SetUserString("NDLabel2", stfnerTxt);
                    // The curve stays on the current layer when no layer is named "Stiffener".
                    Layer layer = doc.Layers.FindName("Stiffener");
                    if (layer != null)
                        obj.Attributes.LayerIndex = layer.Index;
                    obj.CommitChanges();

                    // If stiffener is defined as 'not on sweepline', give 'Dashed' linetype.
                    if (!stfnerRec.onSweepLine)
                    {
                        obj.Attributes.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject;
                        obj.Attributes.LinetypeIndex = doc.Linetypes.FindName("Dashed").LinetypeIndex;
                        // A second commit is needed because the attributes were changed after the
                        // first one.
                        obj.CommitChanges();
                    }

                    crvGuids.Add(crvId);
                    // Skips the plate path below, which applies only to markers that do not come
                    // from stiffeners.
                    continue;
                }

                // In sub structure
                if (new string[] { "Aft", "Fwd", "Ps", "Stb", "Up", "Down" }.Contains(markerRec.markingPartID))
                    continue;

                // Searches the document for objects whose PartID user string matches. Only brep
                // objects are kept, and only the first match is copied.
                RhinoObject[] objs = doc.Objects.FindByUserString("PartID", markerRec.markingPartID, true).Where(r => r.Geometry is Brep).ToArray();
                if (objs.Count() == 0)
                    continue;

                Guid tmpCrvId = doc.Objects.AddBrep(objs[0].Geometry as Brep);
                RhinoObject newObj = new ObjRef(tmpCrvId).Object();
                string partName = String.IsNullOrWhiteSpace(markerRec.markingPartCustomName) ? markerRec.markingPartID : markerRec.markingPartCustomName;
                newObj.Attributes.SetUserString("NDPartName", partName);
                // NDLabel1 keeps the first two dash-separated pieces. For example, "B12-P3-7"
                // becomes "B12-P3", and a name with no dash is used whole.
                string[] partIdNoData = partName.Split('-');
                string pTemp = objs[0].Attributes.GetUserString("Thickness");
                if (partIdNoData.Length > 1)
                    newObj.Attributes.SetUserString("NDLabel1", partIdNoData[0] + "-" + partIdNoData[1]);
                else
                    newObj.Attributes.SetUserString("NDLabel1", partName);
                newObj.Attributes.SetUserString("NDLabelMaterial", objs[0].Attributes.GetUserString("Material"));
                // Thickness and Material are read from the source brep's user strings.
                newObj.Attributes.SetUserString("NDLabel2", "PL" + pTemp);
                newObj.Attributes.LayerIndex = objs[0].Attributes.LayerIndex;
                newObj.CommitChanges();
                // The name is set and committed after the user strings, so it is a separate
                // commit.
                newObj.Attributes.Name = partName;
                newObj.CommitChanges();


                crvGuids.Add(tmpCrvId);
            }
        }

        /// <summary>
        /// StartPosV2 and EndPosV2 take priority when they are set. Otherwise StartPos and EndPos
        /// must have values.
        /// </summary>
        internal static Curve getRefCrvInterval(SeparateStiffenerTable stfnerRec)
        {
            Curve refCrv = csMethods.DeserializeFromBytes(stfnerRec.refCurve) as Curve;

            double startPos = stfnerRec.StartPosV2 == null ? stfnerRec.StartPos.Value : stfnerRec.StartPosV2.Value;
            double endPos = stfnerRec.EndPosV2 == null ? stfnerRec.EndPos.Value : stfnerRec.EndPosV2.Value;

            return getCrvInterval(refCrv, stfnerRec.RefCrvAxis, startPos, endPos);
        }

        /// <summary>
        /// Trims the curve to the part lying between two coordinates on the given axis. It cuts
        /// with world planes perpendicular to that axis at startPos and endPos. For example, a line
        /// along X from 0 to 100 with startPos 20 and endPos 60 splits into pieces with midpoints
        /// at 10, 40 and 80. The piece from 20 to 60 is returned because 40 is strictly between 20
        /// and 60.
        /// </summary>
        internal static Curve getCrvInterval(Curve _sweepLineCurve, string refCrvAxis, double startPos, double endPos)
        {
            double sweepLineCurveEpsilon = 0.1;

            Plane startPlane = new Plane(), endPlane = new Plane();

            switch (refCrvAxis)
            {
                case "X":
                    // The three points share x = startPos, so the plane is the world YZ plane
                    // moved to that X. The Y and Z cases below build planes the same way.
                    startPlane = new Plane(new Point3d(startPos, 0, 0), new Point3d(startPos, 10, 0), new Point3d(startPos, 0, 10));
                    endPlane = new Plane(new Point3d(endPos, 0, 0), new Point3d(endPos, 10, 0), new Point3d(endPos, 0, 10));
                    break;
                case "Y":
                    startPlane = new Plane(new Point3d(0, startPos, 0), new Point3d(10, startPos, 0), new Point3d(0, startPos, 10));
                    endPlane = new Plane(new Point3d(0, endPos, 0), new Point3d(10, endPos, 0), new Point3d(0, endPos, 10));
                    break;
                case "Z":
                    startPlane = new Plane(new Point3d(0, 0, startPos), new Point3d(10, 0, startPos), new Point3d(0, 10, startPos));
                    endPlane = new Plane(new Point3d(0, 0, endPos), new Point3d(10, 0, endPos), new Point3d(0, 10, endPos));
                    break;
            }

            // Only the first intersection of each plane is used, so a curve that crosses a plane
            // more than once is cut at whichever hit comes first.
            CurveIntersections startInt = Intersection.CurvePlane(_sweepLineCurve, startPlane, sweepLineCurveEpsilon);
            CurveIntersections endInt = Intersection.CurvePlane(_sweepLineCurve, endPlane, sweepLineCurveEpsilon);

            double startPosOnCrv = 0, endPosOnCrv = 0;

            if (startInt != null)
                _sweepLineCurve.ClosestPoint(startInt[0].PointA, out startPosOnCrv);
            else
            {
                // When the call returns null, the curve end nearer the plane's origin is taken
                // instead. The distance is measured to a point on the axis, not to the plane.
                if (_sweepLineCurve.PointAtStart.DistanceTo(startPlane.Origin) < _sweepLineCurve.PointAtEnd.DistanceTo(startPlane.Origin))
                    _sweepLineCurve.ClosestPoint(_sweepLineCurve.PointAtStart, out startPosOnCrv);
                else
                    _sweepLineCurve.ClosestPoint(_sweepLineCurve.PointAtEnd, out startPosOnCrv);
            }
            if (endInt != null)
                _sweepLineCurve.ClosestPoint(endInt[0].PointA, out endPosOnCrv);
            else
            {
                if (_sweepLineCurve.PointAtStart.DistanceTo(endPlane.Origin) < _sweepLineCurve.PointAtEnd.DistanceTo(endPlane.Origin))
                    _sweepLineCurve.ClosestPoint(_sweepLineCurve.PointAtStart, out endPosOnCrv);
                else
                    _sweepLineCurve.ClosestPoint(_sweepLineCurve.PointAtEnd, out endPosOnCrv);
            }

            // Split returns the pieces in parameter order.
            Curve[] splitCurves = _sweepLineCurve.Split(new double[] { startPosOnCrv, endPosOnCrv });

            foreach (Curve tmpCrv in splitCurves)
            {
                double test = 0;
                switch (refCrvAxis)
                {
                    case "X":
                        test = tmpCrv.PointAtNormalizedLength(0.5).X;
                        break;
                    case "Y":
                        test = tmpCrv.PointAtNormalizedLength(0.5).Y;
                        break;
                    case "Z":
                        test = tmpCrv.PointAtNormalizedLength(0.5).Z;
                        break;
                }

                // The test is strict, so it can only succeed when startPos < endPos.
                if (startPos < test && test < endPos)
                    return tmpCrv;
            }

            // If no piece's midpoint falls strictly inside the range, the first piece is returned.
            return splitCurves[0];
        }

        /// <summary>
        /// Adds a point at each end of the trimmed curve, tagged with its cut type, "Start" or
        /// "End", and the stiffener ID. "Start" always goes to the end with the lower coordinate on
        /// RefCrvAxis, whatever the curve's direction.
        /// </summary>
        internal static void addEndPtsWithCutInfo(SeparateStiffenerTable stfnerRec, RhinoDoc doc, ref List<Guid> crvGuids, Curve refCrvInterval)
        {
            Point3d startPtOrg = refCrvInterval.PointAtStart;
            Point3d endPtOrg = refCrvInterval.PointAtEnd;
            Point3d startPt = Point3d.Unset, endPt = Point3d.Unset;

            if (stfnerRec.RefCrvAxis == "X")
            {
                startPt = startPtOrg.X < endPtOrg.X ? startPtOrg : endPtOrg;
                endPt = startPtOrg.X < endPtOrg.X ? endPtOrg : startPtOrg;
            }
            else if (stfnerRec.RefCrvAxis == "Y")
            {
                startPt = startPtOrg.Y < endPtOrg.Y ? startPtOrg : endPtOrg;
                endPt = startPtOrg.Y < endPtOrg.Y ? endPtOrg : startPtOrg;
            }
            else if (stfnerRec.RefCrvAxis == "Z")
            {
                startPt = startPtOrg.Z < endPtOrg.Z ? startPtOrg : endPtOrg;
                endPt = startPtOrg.Z < endPtOrg.Z ? endPtOrg : startPtOrg;
            }

            // When no layer is named "Stiffener", the points stay on the current layer.
            Layer stfnerLayer = doc.Layers.FindName("Stiffener");

            Guid startPtGuid = doc.Objects.AddPoint(startPt);
            RhinoObject startPtRObj = new ObjRef(startPtGuid).Object();
            startPtRObj.Attributes.SetUserString("NDCutType", stfnerRec.StartCutType);
            startPtRObj.Attributes.SetUserString("NDCutPos", "Start");
            startPtRObj.Attributes.SetUserString("NDCutOf", stfnerRec.ID.ToString());
            if (stfnerLayer != null)
                startPtRObj.Attributes.LayerIndex = stfnerLayer.Index;
            startPtRObj.CommitChanges();

            Guid endPtGuid = doc.Objects.AddPoint(endPt);
            RhinoObject endPtRObj = new ObjRef(endPtGuid).Object();
            endPtRObj.Attributes.SetUserString("NDCutType", stfnerRec.EndCutType);
            endPtRObj.Attributes.SetUserString("NDCutPos", "End");
            endPtRObj.Attributes.SetUserString("NDCutOf", stfnerRec.ID.ToString());
            if (stfnerLayer != null)
                endPtRObj.Attributes.LayerIndex = stfnerLayer.Index;
            endPtRObj.CommitChanges();

            // Both points are appended after they have been added to the document and committed.
            crvGuids.Add(startPtGuid);
            crvGuids.Add(endPtGuid);
        }

        /// <summary>
        /// Rewrites an LB profile text in place and leaves any other text unchanged. Spaces are
        /// removed first. For example, "OS-LB-200x10+30x15" gives "OS-L10x30x15": the part after
        /// the last dash is split at "+", the value after the first "x" is taken from the left
        /// side, and both values are taken from the right side.
        /// </summary>
        internal static void fixLBformat(ref string markaText)
        {
            if (markaText.Contains("LB")) //LB(Trapezoidal Bulb Flat)
            {
                markaText = markaText.Replace(" ", "");
                string[] baslangic = markaText.Split("-".ToArray());
                string[] son = baslangic.Last().Split("+".ToArray());
                string[] birinciSon = son.First().Split("x".ToArray());
                string[] ikinciSon = son.Last().Split("x".ToArray());

                string markaTextNew = "";     //LB(OS_12_ Trapezoidal Bulb Flat)

                // Only the piece before the first dash is checked for "OS".
                if (baslangic[0].Contains("OS"))
                    markaTextNew += "OS-";

                markaTextNew += "L" + birinciSon.Last() + "x" + ikinciSon.First() + "x" + ikinciSon.Last();
                markaText = markaTextNew;
            }
        }

        /// <summary>
        /// Adds every cutout curve recorded for this part and project, each on the part object's
        /// layer. It adds nothing when no records match.
        /// </summary>
        internal static void addCutoutCrvsToDoc(ref List<Guid> crvGuids, steelerEntities db, string partId, string project, RhinoDoc doc, ObjRef partRef, List<CutoutTable> ctTableRecs)
        {
            CutoutTable[] recs = ctTableRecs.Where(r => r.PartID == partId & r.ProjectList.ProjectName == project).ToArray();
            foreach (var rec in recs)
            {
                Guid cutoutCrvId = doc.Objects.AddCurve(csMethods.DeserializeFromBytes(rec.CutoutData) as Curve);
                RhinoObject newObj = new ObjRef(cutoutCrvId).Object();
                newObj.Attributes.LayerIndex = partRef.Object().Attributes.LayerIndex;
                newObj.CommitChanges();
                crvGuids.Add(cutoutCrvId);
            }
        }

        /// <summary>
        /// Adds the part's boundary curve with the same label attributes used for plate markers. It
        /// expects a matching curve record and returns the deserialized curve, for example so a
        /// plane can be taken from it.
        /// </summary>
        internal static Curve addBCrvToDoc(ref List<Guid> crvGuids, steelerEntities db, string partId, string partCustomName, string project, RhinoDoc doc, ObjRef partRef, List<CurveTable> crvTableRecs)
        {
            CurveTable rec = crvTableRecs.Where(r => r.PartID == partId & r.ProjectList.ProjectName == project).FirstOrDefault();
            Curve bCrv = csMethods.DeserializeFromBytes(rec.CurveData) as Curve;
            Guid bCrvId = doc.Objects.AddCurve(bCrv);
            RhinoObject newObj = new ObjRef(bCrvId).Object();
            // From this line on, partId holds the display name, so the labels and the object name
            // all use the custom name when one is set.
            partId = String.IsNullOrWhiteSpace(partCustomName) ? partId : partCustomName; // If exist give custom name
            newObj.Attributes.SetUserString("NDPartName", partId);
            string[] partIdNoData = partId.Split('-');
            if (partIdNoData.Length > 1)
                newObj.Attributes.SetUserString("NDLabel1", partIdNoData[0] + "-" + partIdNoData[1]);
            else
                newObj.Attributes.SetUserString("NDLabel1", partId);
            newObj.Attributes.SetUserString("NDLabelMaterial", partRef.Object().Attributes.GetUserString("Material"));
            // Material, thickness and layer are taken from the selected part object, not from the
            // database record.
            newObj.Attributes.SetUserString("NDLabel2", "PL" + partRef.Object().Attributes.GetUserString("Thickness"));
            newObj.Attributes.LayerIndex = partRef.Object().Attributes.LayerIndex;
            newObj.CommitChanges();
            newObj.Attributes.Name = partId;      // In order to listing it In plugins Assembly List
            newObj.CommitChanges();

            crvGuids.Add(bCrvId);

            return bCrv;
        }

        /// <summary>
        /// Builds the next view name for the plane's axis by counting existing names that contain
        /// the same prefix. For example, a new Z plane after "Z_VIEW_1" and "Z_VIEW_2" gets
        /// "Z_VIEW_3".
        /// </summary>
        internal static string getPlaneName(List<(Plane plane, string viewNumber, string partId)> planes, Plane plane)
        {
            Vector3d norm = plane.Normal;
            string axis = getAxisOfNormal(norm);
            string viewName = axis + "_VIEW_";

            int order = planes.Where(r => r.viewNumber.Contains(viewName)).Count();

            return viewName + (order + 1).ToString();
        }


        /// <summary>
        /// Gives the same result as getNormalAxis. Angles to both signs of each axis are compared,
        /// and ties are settled X, then Y, then Z.
        /// </summary>
        internal static string getAxisOfNormal(Vector3d normal)
        {
            double xAngle = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.XAxis));
            double xAngle2 = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.XAxis));
            double yAngle = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.YAxis));
            double yAngle2 = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.YAxis));
            double zAngle = Math.Abs(Vector3d.VectorAngle(normal, Vector3d.ZAxis));
            double zAngle2 = Math.Abs(Vector3d.VectorAngle(normal, -Vector3d.ZAxis));

            double minimum = new double[] { xAngle, xAngle2, yAngle, yAngle2, zAngle, zAngle2 }.Min();

            if (minimum == xAngle || minimum == xAngle2)
                return "X";
            else if (minimum == yAngle || minimum == yAngle2)
                return "Y";
            else
                return "Z";
        }


        /// <summary>
        /// Scans the planes in list order and returns the first one coplanar with plane. When none
        /// matches, it returns (false, Plane.Unset).
        /// </summary>
        internal static (bool, Plane) isCoplanarToPlanes(List<(Plane plane, string viewNumber, string partId)> planes, Plane plane)
        {
            foreach ((Plane refPlane, string viewNumber, string partId) in planes)
            {
                if (isCoplanarToPlane(refPlane, plane))
                {
                    return (true, refPlane);
                }
            }

            return (false, Plane.Unset);
        }

        /// <summary>
        /// Treats two planes as coplanar when refPlane's origin lies within 0.1 of plane and their
        /// normals are parallel or opposite. For example, two planes at z = 5 with normals +Z and
        /// −Z count as coplanar.
        /// </summary>
        internal static bool isCoplanarToPlane(Plane refPlane, Plane plane)
        {
            if (plane.ClosestPoint(refPlane.Origin).DistanceTo(refPlane.Origin) < 0.1)
            {
                Line intLine;
                // The plane-plane intersection fails when the planes are parallel. Since the
                // origin check has already passed, the planes coincide.
                if (!Intersection.PlanePlane(refPlane, plane, out intLine))
                {
                    return true;
                }
                else if (refPlane.Normal.IsParallelTo(plane.Normal) == 0)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }
    }
}
