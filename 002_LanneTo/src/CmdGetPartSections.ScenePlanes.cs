/*
 * Prepares section planes and the geometry to be cut by them, working from the parts a Rhino user
 * has selected. It writes name and label user strings onto parts and builds scene names and
 * bounding values from part extents along one axis. Curve records fetched from the database turn
 * reference parts into section planes, skipping any plane coplanar with one already kept. For each
 * plane it collects the guids of new document objects: helper-added curves or duplicated breps for
 * curve-type parts, shared duplicated breps for the other parts, and projected extra curves. The
 * original parts are hidden. getPlanesAndToCutGuids opens one database context, shared by
 * getPlanes and getPlaneToCutGuids, and the planes must exist before the cut lists are built.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LanneTo.Logic;
using LanneTo.Logic.Objects;
using System.Linq.Expressions;

namespace LanneTo
{
    public partial class CmdGetPartSections : Command
    {
        /// <summary>
        /// Writes label user strings onto each part. The name is NSCustomPartName when it is not
        /// blank, otherwise PartID. NDLabel1 keeps only the first two dash-separated pieces, so
        /// "A12-03-7" gives "A12-03" and "A12" stays "A12". NDLabel2 is "PL" followed by Thickness,
        /// for example "PL10".
        /// </summary>
        internal static void setPartNameAttrs(ref ObjRef[] partRefs, ref csDrawingData drawingData)
        {
            // PartIDs is replaced, not appended to. It keeps the order of partRefs and any
            // duplicates, and it leaves out parts whose PartID is missing or blank.
            drawingData.PartIDs = partRefs.Where(r => !String.IsNullOrWhiteSpace(r.Object().Attributes.GetUserString("PartID"))).Select(r => r.Object().Attributes.GetUserString("PartID")).ToList();

            foreach (ObjRef partRef in partRefs)
            {
                var obj = partRef.Object();
                //set part name attr of parts
                string partName = string.IsNullOrWhiteSpace(obj.Attributes.GetUserString("NSCustomPartName")) ? obj.Attributes.GetUserString("PartID") : obj.Attributes.GetUserString("NSCustomPartName");
                // Only a part with a blank custom name and no PartID at all is skipped and left
                // unchanged. A whitespace-only PartID is still used as the name.
                if (partName == null) continue;
                obj.Attributes.Name = partName;
                obj.Attributes.SetUserString("NDPartName", partName);
                string[] parts = partName.Split('-');
                if (parts.Length > 1)
                    obj.Attributes.SetUserString("NDLabel1", parts[0] + "-" + parts[1]);
                else
                    obj.Attributes.SetUserString("NDLabel1", partName);
                obj.Attributes.SetUserString("NDLabelMaterial", obj.Attributes.GetUserString("Material"));
                obj.Attributes.SetUserString("NDLabel2", "PL" + obj.Attributes.GetUserString("Thickness"));
                // The edited attributes reach the document object only once they are committed.
                obj.CommitChanges();
            }
        }
        /// <summary>
        /// Takes as each part's top the brep point nearest a point far up the Z axis, keeps the
        /// highest Z found and adds 1000. For example, a top at Z 2350.4 returns 3350. With an
        /// empty array maxPoint stays unset, and its huge negative Z makes Convert.ToInt32 throw an
        /// OverflowException.
        /// </summary>
        internal static int getMaxHeight(ObjRef[] partRefs)
        {
            Point3d refPoint = new Point3d(0, 0, 999999);
            Point3d maxPoint = Point3d.Unset;
            foreach (ObjRef partRef in partRefs)
            {
                Point3d closestPoint = partRef.Brep().ClosestPoint(refPoint);
                // The first part seeds the maximum, so parts lying entirely below Z 0 still give a
                // valid result.
                if (maxPoint == Point3d.Unset) { maxPoint = closestPoint; }
                if (closestPoint.Z > maxPoint.Z) maxPoint = closestPoint;
            }
            return Convert.ToInt32(maxPoint.Z + 1000);
        }
        /// <summary>
        /// Finds the overall extent of all parts along the axis and widens it by padding on both
        /// sides. For example, parts spanning Y 1200.4 to 3400 with padding 100 give 1100.4 and
        /// 3500, which yields "POR_1100_3500". An empty list leaves both values NaN, and
        /// Convert.ToInt64 then throws.
        /// </summary>
        internal static string getAutoSceneName(char axis, List<ObjRef> partRefs, int padding)
        {
            double minVal = double.NaN, maxVal = double.NaN;
            foreach (var partRef in partRefs)
            {
                controlUpdateMinMaxVals(ref minVal, ref maxVal, partRef, axis);
            }
            return buildSceneName(axis, minVal - padding, maxVal + padding);
        }
        /// <summary>
        /// The prefix depends on the axis. For Y, the sign of the lower bound picks POR or STB, and
        /// a lower bound of exactly 0 gives STB. Convert.ToInt64 rounds to the nearest integer,
        /// with ties going to the even value, so 2.5 becomes 2. An unknown axis gives an empty
        /// string, which getAutoSceneBBoxVals cannot parse.
        /// </summary>
        internal static string buildSceneName(char axis, double minVal, double maxVal)
        {
            switch (axis)
            {
                case 'X':
                    return "FRO_" + Convert.ToInt64(minVal).ToString() + "_" + Convert.ToInt64(maxVal).ToString();
                case 'Y':
                    if (minVal > 0)
                        return "POR_" + Convert.ToInt64(minVal).ToString() + "_" + Convert.ToInt64(maxVal).ToString();
                    else
                        return "STB_" + Convert.ToInt64(minVal).ToString() + "_" + Convert.ToInt64(maxVal).ToString();
                case 'Z':
                    return "TOP_" + Convert.ToInt64(minVal).ToString() + "_" + Convert.ToInt64(maxVal).ToString();
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// For one part, takes the brep points closest to reference points far out at each end of
        /// the axis and reads their coordinate on that axis. It then widens the running min and
        /// max. NaN in either running value means nothing has been recorded yet.
        /// </summary>
        internal static void controlUpdateMinMaxVals(ref double minVal, ref double maxVal, ObjRef partRef, char axis)
        {
            Brep brps = partRef.Brep();
            Point3d refPtMin = getRefPt(axis, "min");
            Point3d refPtMax = getRefPt(axis, "max");

            Point3d minPt = brps.ClosestPoint(refPtMin);
            Point3d maxPt = brps.ClosestPoint(refPtMax);
            var val = getRecentVals(axis, minPt, maxPt);
            var currentMinVal = val.Item1;
            var currentMaxVal = val.Item2;
            // A NaN current value never passes the comparison, so it can only be stored when the
            // running value is still NaN.
            if (double.IsNaN(minVal) || currentMinVal < minVal) minVal = currentMinVal;
            if (double.IsNaN(maxVal) || currentMaxVal > maxVal) maxVal = currentMaxVal;
        }
        /// <summary>
        /// Selects the axis coordinate from the two closest points. An unknown axis returns NaN for
        /// both.
        /// </summary>
        internal static (double, double) getRecentVals(char axis, Point3d minPt, Point3d maxPt)
        {
            switch (axis)
            {
                case 'X':
                    return (minPt.X, maxPt.X);
                case 'Y':
                    return (minPt.Y, maxPt.Y);
                case 'Z':
                    return (minPt.Z, maxPt.Z);
                default:
                    return (double.NaN, double.NaN);
            }
        }
        /// <summary>
        /// Returns a point 999999 units from the origin along the negative or positive axis. An
        /// axis with no matching case falls through to the final return, as does any type other
        /// than "min" or "max", giving Point3d.Unset.
        /// </summary>
        internal static Point3d getRefPt(char axis, string type)
        {
            if (type == "min")
                switch (axis)
                {
                    case 'X':
                        return new Point3d(-999999, 0, 0);
                    case 'Y':
                        return new Point3d(0, -999999, 0);
                    case 'Z':
                        return new Point3d(0, 0, -999999);
                }
            if (type == "max")
                switch (axis)
                {
                    case 'X':
                        return new Point3d(999999, 0, 0);
                    case 'Y':
                        return new Point3d(0, 999999, 0);
                    case 'Z':
                        return new Point3d(0, 0, 999999);
                }
            return Point3d.Unset;
        }
        /// <summary>
        /// Parses a name such as "POR_1100_3500" into six values, as min/max pairs in X, Y, Z
        /// order. The two numbers bound the named axis and the other axes are left wide open. With
        /// maxHeight 3350, that name gives {-999999, 999999, 1100, 3500, -999999, 3350}. An unknown
        /// prefix returns null. A name with fewer than three pieces, or with non-numeric pieces,
        /// throws.
        /// </summary>
        internal static List<long> getAutoSceneBBoxVals(string sceneName, int maxHeight)
        {
            List<long> boundingBoxVals = new List<long>();
            Char[] delimiter = "_".ToArray<char>();
            // Splitting only on '_' keeps minus signs, so "STB_-3500_-1100" parses to -3500 and
            // -1100.
            string[] parts = sceneName.Split(delimiter);
            long val1 = Convert.ToInt64(parts[1]);
            long val2 = Convert.ToInt64(parts[2]);
            switch (parts[0])
            {
                case "FRO":
                    boundingBoxVals = new List<long>() { val1, val2, -999999, 999999, -999999, maxHeight };
                    break;
                case "POR":
                    boundingBoxVals = new List<long>() { -999999, 999999, val1, val2, -999999, maxHeight };
                    break;
                case "STB":
                    boundingBoxVals = new List<long>() { -999999, 999999, val1, val2, -999999, maxHeight };
                    break;
                case "TOP":
                    // TOP and BTM take their Z range from the name, so maxHeight is not used for
                    // them.
                    boundingBoxVals = new List<long>() { -999999, 999999, -999999, 999999, val1, val2 };
                    break;
                case "BTM":
                    boundingBoxVals = new List<long>() { -999999, 999999, -999999, 999999, val1, val2 };
                    break;
                default:
                    return null;
            }
            return boundingBoxVals;
        }
        /// <summary>
        /// Planes come from crvOriginPartRefs, and the geometry to cut comes from partRefs. When
        /// _planes is given, that same list is extended in place, so the caller sees the added
        /// planes. Its existing entries also take part in the coplanarity check, and they get cut
        /// lists too.
        /// </summary>
        internal static List<(Plane, string, List<Guid>, string)> getPlanesAndToCutGuids(ObjRef[] partRefs, ObjRef[] crvOriginPartRefs, List<Guid> additionalPartCrvGuids, List<(Plane, string, string)> _planes = null)
        {
            csLogger.log("Getting planes..");
            List<(Plane, string, List<Guid>, string)> planesAndCutGuids = new List<(Plane, string, List<Guid>, string)>();
            List<(Plane, string, string)> planes = new List<(Plane, string, string)>();
            if (_planes != null) planes = _planes;

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The context stays open until both steps have finished, because getPlaneToCutGuids
            // queries it again.
            using (steelerEntities db = new steelerEntities())
            {
                getPlanes(ref planes, crvOriginPartRefs, db, doc);
                getPlaneToCutGuids(planes, ref planesAndCutGuids, partRefs, db, doc, additionalPartCrvGuids);
            }
            return planesAndCutGuids;
        }
        /// <summary>
        /// Starts from a predicate that is always false and ORs in one term per part, so a single
        /// query fetches every needed CurveTable row. An empty partRefs therefore fetches nothing.
        /// Each part's record is then matched in memory, and its curve is deserialized and aligned
        /// to a plane.
        /// </summary>
        internal static void getPlanes(ref List<(Plane, string, string)> planes, ObjRef[] partRefs, steelerEntities db, RhinoDoc doc)
        {
            Expression<Func<CurveTable, bool>> predicate = r => false;
            foreach (ObjRef objRef in partRefs)
            {
                var partObj = objRef.Object();
                string partId = partObj.Attributes.GetUserString("PartID");
                string project = partObj.Attributes.GetUserString("Project");
                // partId and project are declared inside the loop, so each expression term
                // captures its own part's values.
                var sbPredi = (Expression<Func<CurveTable, bool>>)(r => r.PartID == partId && r.ProjectList.ProjectName == project);
                predicate = csFilter.Or(predicate, sbPredi);
            }
            var records = db.CurveTable.Where(predicate).ToList();
            foreach (ObjRef objRef in partRefs)
            {
                var partObj = objRef.Object();
                string partId = partObj.Attributes.GetUserString("PartID");
                string project = partObj.Attributes.GetUserString("Project");
                var rec = records.Where(r => r.PartID == partId && r.ProjectList.ProjectName == project).FirstOrDefault<CurveTable>();
                // A missing record only shows a message box, so the remaining parts still produce
                // planes.
                if (rec == null)
                {
                    csLogger.msgBox("Failed to find part '" + partId + "' from project '" + project + "' in the database! Please select another part as a reference!");
                    continue;
                }
                Curve curve = csMethods.DeserializeFromBytes(rec.CurveData) as Curve;
                var alignedPlane = getAlignedPlane(curve);
                var isCoplanar = isCoplanarToPlanes(planes, alignedPlane);
                // A plane coplanar with one already in the list, whether supplied by the caller or
                // added earlier in this loop, is not added again.
                if (isCoplanar.Item1) continue;
                string planeName = getPlaneName(planes, alignedPlane);
                planes.Add((alignedPlane, planeName, partId));
            }
        }
        /// <summary>
        /// Sorts partRefs into three groups. Parts with none of PartID, StiffenerID or NSProfileID
        /// are undefined. Identified parts whose PartType is anything but "Curve", including a
        /// missing one, are brep-origin. Identified parts whose PartType is exactly "Curve" are
        /// curve-origin.
        /// </summary>
        internal static void getPlaneToCutGuids(
            List<(Plane, string, string)> planes,
            ref List<(Plane, string, List<Guid>, string)> planesCrvAndBrepGuids,
            ObjRef[] partRefs,
            steelerEntities db,
            RhinoDoc doc,
            List<Guid> additionalPartCrvGuids
            )
        {
            csLogger.log("Getting to cut guids in planes..");
            // The records are loaded once for all planes. Only parts with PartType "Curve" add
            // query terms.
            var crvOriginedrecords = getCrvOriginedPartRecords(partRefs, db);
            var crvOriginedCurveRecords = crvOriginedrecords.Item1;
            var crvOriginedCutoutRecords = crvOriginedrecords.Item2;
            var crvOriginedMarkerRecords = crvOriginedrecords.Item3;
            ObjRef[] crvOriginedObjRefs = partRefs.Where(r => r.Object().Attributes.GetUserString("PartID") != null | r.Object().Attributes.GetUserString("StiffenerID") != null | r.Object().Attributes.GetUserString("NSProfileID") != null).ToArray();
            ObjRef[] curveOrBrepOriginObjRefs = crvOriginedObjRefs.Where(r => r.Object().Attributes.GetUserString("PartType") != "Curve").ToArray();
            // Except matches here because both arrays hold the same ObjRef instances taken from
            // partRefs.
            ObjRef[] notDefinedRefs = partRefs.Except(crvOriginedObjRefs).ToArray();
            // The brep copies for undefined and brep-origin parts are made once, before the plane
            // loop, so every plane's list shares the same guids.
            List<Guid> notdefinedPartsCutGuids = getNotDefinedPartsCutGuids(notDefinedRefs, doc);
            List<Guid> stiffenerAndBrepOriginCutGuids = getStiffenerAndBrepOriginCutGuids(curveOrBrepOriginObjRefs, doc);
            ObjRef[] crvOriginObjRefs = crvOriginedObjRefs.Except(curveOrBrepOriginObjRefs).ToArray();

            int counter = 1;
            foreach (var plane in planes)
            {
                List<Guid> brepGuids = new List<Guid>();
                #region Parts
                // Curve-origin parts are handled once per plane. A new brep copy is added for each
                // plane the part is not coplanar with.
                foreach (ObjRef objRef in crvOriginObjRefs)
                {
                    var partObj = objRef.Object();
                    string partId = partObj.Attributes.GetUserString("PartID");
                    string customName = partObj.Attributes.GetUserString("NSCustomPartName");
                    string layerName = doc.Layers[partObj.Attributes.LayerIndex].Name;
                    // The normalized layer name is used only when the part is cut as a brep.
                    layerName = fixFBformat(layerName);
                    string layerFullPath = doc.Layers[partObj.Attributes.LayerIndex].FullPath;
                    string project = partObj.Attributes.GetUserString("Project");
                    var rec = crvOriginedCurveRecords.Where(r => r.PartID == partId && r.ProjectList.ProjectName == project).FirstOrDefault<CurveTable>();
                    if (rec == null)
                    {
                        csLogger.msgBox("FAILED TO FIND CURVE DATA OF PART '" + partId + "'");
                        continue;
                    }
                    Curve curve = csMethods.DeserializeFromBytes(rec.CurveData) as Curve;
                    var alignedPlane = getAlignedPlane(curve);
                    var isCoplanar = isCoplanarToPlane(plane.Item1, alignedPlane);
                    // A part lying in the section plane gets its boundary, cutout and marker
                    // curves added from the database records rather than being cut as a brep.
                    if (isCoplanar)
                    {
                        addBCrvToDoc(ref brepGuids, db, partId, customName, project, doc, objRef, crvOriginedCurveRecords);
                        addCutoutCrvsToDoc(ref brepGuids, db, partId, project, doc, objRef, crvOriginedCutoutRecords);
                        addMarkerCrvsToDoc(ref brepGuids, db, partId, project, doc, crvOriginedMarkerRecords);
                    }
                    else addBreptoCutGuids(ref brepGuids, objRef, doc, string.IsNullOrWhiteSpace(customName) ? partId : customName, null, null, layerName, layerFullPath);
                    // The original is hidden in both branches, and again for every plane.
                    hidePartObj(ref partObj);
                }
                #endregion
                brepGuids.AddRange(notdefinedPartsCutGuids);
                brepGuids.AddRange(stiffenerAndBrepOriginCutGuids);
                foreach (var additionalPartGuid in additionalPartCrvGuids)
                {
                    var addtionalObjRef = new ObjRef(additionalPartGuid);
                    var addtionalCurve = addtionalObjRef.Curve();
                    var crv = Curve.ProjectToPlane(addtionalCurve, plane.Item1);
                    // Each plane gets its own copy of the additional curve, projected onto that
                    // plane, and the copy's guid is added to that plane's list.
                    brepGuids.Add(doc.Objects.AddCurve(crv, addtionalObjRef.Object().Attributes));
                }
                // Only the first character of the plane name is stored, so an empty name would
                // throw. Item3 carries the PartID of the reference part that produced the plane.
                planesCrvAndBrepGuids.Add((plane.Item1, plane.Item2.First<char>().ToString(), brepGuids, plane.Item3));
                csLogger.log($"Processed {counter}. plane");
                counter++;
            }
        }
        /// <summary>
        /// For layers named "FB-", puts the larger dimension first, so "FB-10x100" becomes
        /// "FB-100x10" while "FB-100x10" stays as it is. Anything after a second dash is dropped.
        /// The dimensions keep their original text and are only compared as numbers.
        /// </summary>
        internal static string fixFBformat(string layerName)
        {
            if (String.IsNullOrWhiteSpace(layerName))
                return layerName;
            else if (!layerName.StartsWith("FB-"))
                return layerName;

            string[] parts = layerName.Split('-');
            string[] dims = parts[1].Split('x');
            // The invariant culture makes '.' the decimal separator. A piece with no 'x' throws
            // IndexOutOfRangeException, and non-numeric text throws FormatException.
            if (Double.Parse(dims[0], System.Globalization.CultureInfo.InvariantCulture) > Double.Parse(dims[1], System.Globalization.CultureInfo.InvariantCulture))
                layerName = "FB-" + dims[0] + "x" + dims[1];
            else
                layerName = "FB-" + dims[1] + "x" + dims[0];
            return layerName;
        }
        /// <summary>
        /// Duplicates each stiffener or brep-origin part into the document with its labels set,
        /// then hides the original.
        /// </summary>
        internal static List<Guid> getStiffenerAndBrepOriginCutGuids(ObjRef[] stiffenerAndBrepOriginRefs, RhinoDoc doc)
        {
            #region Stiffeners
            List<Guid> stiffenerAndBrepOriginCutGuids = new List<Guid>();
            foreach (ObjRef objRef in stiffenerAndBrepOriginRefs)
            {
                var partObj = objRef.Object();
                string partId = partObj.Attributes.GetUserString("PartID");
                // The stiffener id falls back from NSStiffenerNumber to StiffenerID to
                // NSProfileNumber, moving on whenever a value is blank.
                string stiffenerId = partObj.Attributes.GetUserString("NSStiffenerNumber");
                if (string.IsNullOrWhiteSpace(stiffenerId)) stiffenerId = partObj.Attributes.GetUserString("StiffenerID");
                if (string.IsNullOrWhiteSpace(stiffenerId)) stiffenerId = partObj.Attributes.GetUserString("NSProfileNumber");
                string customName = partObj.Attributes.GetUserString("NSCustomPartName");
                string layerName = doc.Layers[partObj.Attributes.LayerIndex].Name;
                layerName = fixFBformat(layerName);
                string layerFullPath = doc.Layers[partObj.Attributes.LayerIndex].FullPath;

                addBreptoCutGuids(ref stiffenerAndBrepOriginCutGuids, objRef, doc, partId, stiffenerId, customName, layerName, layerFullPath);
                hidePartObj(ref partObj);
            }
            return stiffenerAndBrepOriginCutGuids;
            #endregion
        }
        /// <summary>
        /// Copies each undefined part's brep into the document on the part's layer. When the added
        /// object cannot be resolved, the original is colored red and renamed so it stands out, and
        /// it is left out of the list.
        /// </summary>
        internal static List<Guid> getNotDefinedPartsCutGuids(ObjRef[] notDefinedRefs, RhinoDoc doc)
        {
            List<Guid> notDefinedPartsCutGuids = new List<Guid>();
            foreach (var objRef in notDefinedRefs)
            {
                var partObj = objRef.Object();
                Brep brepDup = objRef.Brep().DuplicateBrep();

                NameValueCollection nvc = brepDup.GetUserStrings();
                // Setting a user string to null removes the key, so the copy carries none of the
                // geometry-level user strings of the source.
                foreach (var key in nvc.AllKeys) brepDup.SetUserString(key, null);

                Guid brepId = doc.Objects.AddBrep(brepDup);
                var brepObj = new ObjRef(brepId).Object();
                if (brepObj == null)
                {
                    partObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                    partObj.Attributes.ObjectColor = Color.Red;
                    partObj.Attributes.Name = "FAILED TO ADD RED COLORED PARTS TO THE SECTION!";
                    partObj.CommitChanges();
                    csLogger.log("FAILED TO ADD RED COLORED PARTS TO THE SECTION!");
                    continue;
                }
                brepObj.Attributes.LayerIndex = objRef.Object().Attributes.LayerIndex;
                brepObj.CommitChanges();
                notDefinedPartsCutGuids.Add(brepId);
            }
            return notDefinedPartsCutGuids;
        }
        /// <summary>
        /// Fetches the curve, cutout and marker rows for parts with PartType "Curve". It works in
        /// chunks of 400 refs, so no single query's OR chain has more than 400 terms. For example,
        /// 950 refs run as chunks of 400, 400 and 150, with three queries per chunk, and the
        /// results are concatenated.
        /// </summary>
        internal static (List<CurveTable>, List<CutoutTable>, List<Marker>) getCrvOriginedPartRecords(ObjRef[] partRefs, steelerEntities db)
        {
            Expression<Func<CurveTable, bool>> crvRecordPredicate = r => false;
            Expression<Func<CutoutTable, bool>> cutoutRecordPredicate = r => false;
            Expression<Func<Marker, bool>> markerRecordPredicate = r => false;

            // Integer division of the index by 400 assigns the chunk, and chunks keep the original
            // order.
            var objRefGroups = partRefs.Select((s, i) => new { Value = s, Index = i }).GroupBy(x => x.Index / 400).Select(grp => grp.Select(x => x.Value).ToArray()).ToArray();

            List<CurveTable> crvOriginedCurveRecords = new List<CurveTable>();
            List<CutoutTable> crvOriginedCutoutRecords = new List<CutoutTable>();
            List<Marker> crvOriginedMarkerRecords = new List<Marker>();
            foreach (var grp in objRefGroups)
            {
                // The predicates are reset for every chunk so that earlier chunks' terms are not
                // queried again. A chunk with no curve-type parts stays false and returns no rows.
                crvRecordPredicate = r => false;
                cutoutRecordPredicate = r => false;
                markerRecordPredicate = r => false;
                foreach (ObjRef objRef in grp)
                {
                    var partObj = objRef.Object();
                    string partId = partObj.Attributes.GetUserString("PartID");
                    string partType = partObj.Attributes.GetUserString("PartType"); if (partType != "Curve") continue;
                    string project = partObj.Attributes.GetUserString("Project");

                    var crvRecordSbPredi = (Expression<Func<CurveTable, bool>>)(r => r.PartID == partId && r.ProjectList.ProjectName == project);
                    crvRecordPredicate = csFilter.Or(crvRecordPredicate, crvRecordSbPredi);

                    var cutoutRecordSbPredi = (Expression<Func<CutoutTable, bool>>)(r => r.PartID == partId && r.ProjectList.ProjectName == project);
                    cutoutRecordPredicate = csFilter.Or(cutoutRecordPredicate, cutoutRecordSbPredi);

                    // Markers are matched on containerPartID rather than PartID.
                    var markerRecordSbPredi = (Expression<Func<Marker, bool>>)(r => r.containerPartID == partId && r.ProjectList.ProjectName == project);
                    markerRecordPredicate = csFilter.Or(markerRecordPredicate, markerRecordSbPredi);
                }
                crvOriginedCurveRecords.AddRange(db.CurveTable.Where(crvRecordPredicate).ToList());
                crvOriginedCutoutRecords.AddRange(db.CutoutTable.Where(cutoutRecordPredicate).ToList());
                crvOriginedMarkerRecords.AddRange(db.Marker.Where(markerRecordPredicate).ToList());
            }
            return (crvOriginedCurveRecords, crvOriginedCutoutRecords, crvOriginedMarkerRecords);
        }
        internal static void hidePartObj(ref Rhino.DocObjects.RhinoObject partObj)
        {
            partObj.Attributes.Mode = Rhino.DocObjects.ObjectMode.Hidden;
            partObj.CommitChanges();
        }
        /// <summary>
        /// Adds a copy of the part's brep, without its geometry user strings, and labels it. A copy
        /// with a PartID gets the same labels as setPartNameAttrs. One with neither PartID nor
        /// stiffener id is logged and returned early, so it keeps its default layer and name. A
        /// stiffener gets a name that depends on the settings, plus labels built from the layer.
        /// </summary>
        internal static void addBreptoCutGuids(ref List<Guid> toCutGuids, ObjRef partRef, RhinoDoc doc, string partId, string stiffenerId, string customName, string layerName, string layerFullPath)
        {
            Brep brepDup = partRef.Brep().DuplicateBrep();

            NameValueCollection nvc = brepDup.GetUserStrings();
            foreach (var key in nvc.AllKeys) brepDup.SetUserString(key, null);

            Guid brepId = doc.Objects.AddBrep(brepDup);
            var brepObj = new ObjRef(brepId).Object();
            brepObj.Attributes.SetUserString("NDPartName", partId);
            // Callers may pass a custom name in partId, so here "part id" means whatever label
            // they chose.
            if (partId == null)
            {
                if (stiffenerId == null)
                {
                    csLogger.log($"THERE IS A NOT DEFINED PART IN LAYER '{layerFullPath}'");
                    toCutGuids.Add(brepId);
                    return;
                }
                if (Properties.Settings.Default.getPartSectionsStiffenerNameFormat == "WithID")
                {
                    brepObj.Attributes.SetUserString("NDPartName", $"{layerName}_{(string.IsNullOrWhiteSpace(customName) ? stiffenerId : customName)}");
                }
                else
                {
                    brepObj.Attributes.SetUserString("NDPartName", $"{layerName}");
                }
                string label1;
                string material = "";
                try
                {
                    // Splitting on ':' with empty entries removed takes the second layer-path
                    // level and drops "BLOCK_" from it. For example, "Ship::BLOCK_B12::FB-100x10"
                    // gives "B12", and label1 becomes "B12-" plus the stiffener id. A one-level
                    // path throws, and the catch falls back to the bare id.
                    string stf = layerFullPath.Split("::".ToArray<char>(), StringSplitOptions.RemoveEmptyEntries)[1].Replace("BLOCK_", "");
                    label1 = stf + "-" + (string.IsNullOrWhiteSpace(customName) ? stiffenerId : customName);
                }
                catch
                {
                    label1 = stiffenerId;
                }
                try
                {
                    // A missing StiffenerID converts to 0. Any failure in the lookup, including
                    // there being no record, leaves the material empty.
                    var stfMatId = DataAccessLayer.repoSteelerStiffener.getObjects(new List<int>() { Convert.ToInt32(partRef.Object().Attributes.GetUserString("StiffenerID")) })[0];
                    material = stfMatId.MaterialName;
                }
                catch { }
                brepObj.Attributes.SetUserString("NDLabel1", label1);
                brepObj.Attributes.SetUserString("NDLabelMaterial", material);
                brepObj.Attributes.SetUserString("NDLabel2", layerName);
            }
            else
            {
                string[] parts = partId.Split('-');
                if (parts.Length > 1)
                    brepObj.Attributes.SetUserString("NDLabel1", parts[0] + "-" + parts[1]);
                else
                    brepObj.Attributes.SetUserString("NDLabel1", partId);
                brepObj.Attributes.SetUserString("NDLabelMaterial", partRef.Object().Attributes.GetUserString("Material"));
                brepObj.Attributes.SetUserString("NDLabel2", "PL" + partRef.Object().Attributes.GetUserString("Thickness"));
            }
            brepObj.Attributes.LayerIndex = partRef.Object().Attributes.LayerIndex;
            brepObj.CommitChanges();
            // The object name is set to the final NDPartName and needs its own commit after the
            // label commit.
            brepObj.Attributes.Name = brepObj.Attributes.GetUserString("NDPartName");
            brepObj.CommitChanges();
            toCutGuids.Add(brepId);
        }
    }
}
