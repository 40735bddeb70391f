/*
 * Adds dimensions and leaders to the active Rhino document, one pass per insert group of objects.
 * For each group it collects the objects on the center, frame and reference layers and imports
 * points with csMethods.ImportPtsOfScene. It moves those points onto the center of a closed curve
 * on the NTL_TEXTS layer and can add points at joined penetration outlines. The points are then
 * sorted by side and coordinate, and a view code picks csMethods.DimFrames, DimTop or DimSide.
 * Afterwards the temporary points are deleted, leaders are drawn from the label points, and a
 * final sweep removes leftover tagged points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace LanneTo
{
    public class CmdDimAuto : Command
    {
        /// <summary>
        /// Holds the most recently constructed instance, which Instance returns; it stays null
        /// until Rhino constructs the command.
        /// </summary>
        private static CmdDimAuto _instance;

        public CmdDimAuto()
        {
            _instance = this;
        }

        public static CmdDimAuto Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndDimAuto"; }
        }

        /// <summary>
        /// Returns Failure as soon as a group lacks a center circle or has no points to dimension.
        /// Groups already handled keep their dimensions, and the closing leftover-point sweep does
        /// not run.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Get Objects (ignores assembly groups)
            var noAssGroups = (from r in doc.Objects.FindByObjectType(ObjectType.AnyObject)
                group r by r.Attributes.GetUserString("insertGroup")
                into g
                select new
                {
                    // GetUserString yields null for objects without an insertGroup string, so all
                    // such objects share one group whose key is null.
                    groupId = g.Key,
                    objects = g.ToList()
                }).ToList();

            // When any group has a non-blank id, the null-keyed group is dropped. For example,
            // keys null, "A" and "B" give two passes, while a document with no tags keeps one pass
            // over every object.
            if (noAssGroups.Any(r => !string.IsNullOrWhiteSpace(r.groupId)))
            {
                var ungrouped = noAssGroups.FirstOrDefault(r => r.groupId == null);
                if (ungrouped != null)
                {
                    noAssGroups = noAssGroups.Where(r => r.groupId != null).ToList();
                }
            }

            // Used only to decide whether a label point already sits at a penetration center.
            var tol = doc.ModelAbsoluteTolerance;
            // start of command
            //Pause command
            RhinoApp.Wait();

            //Start Command
            csLogger.log("Starting DimAuto command");

            //get layers
            csLogger.log("Getting layer references");
            RhinoObject[] refObjects = null;
            RhinoObject[] centObjects = null;
            RhinoObject[] framObjects = null;

            // Each lookup takes the first layer whose name contains the text, so longer names also
            // match. A layer that is not found leaves its array null for every group, and that
            // null is passed on to the csMethods calls.
            var refLayer = doc.Layers.Where(m => m.Name != null)
                .FirstOrDefault(l => l.Name.Contains("NTL_REFERENCE"));
            var centerLayer = doc.Layers.Where(m => m.Name != null)
                .FirstOrDefault(l => l.Name.Contains("NTL_CENTER"));
            var frameLayer = doc.Layers.Where(m => m.Name != null)
                .FirstOrDefault(l => l.Name.Contains("NTL_FRAMES"));

            foreach (var group in noAssGroups)
            {
                var objects = group.objects;

                // Recomputed for each group when the layer exists, so each pass sees only its own
                // group's objects.
                if (centerLayer != null)
                    centObjects = objects.Where(r => r.Attributes.LayerIndex == centerLayer.LayerIndex).ToArray();

                if (frameLayer != null)
                    framObjects = objects.Where(r => r.Attributes.LayerIndex == frameLayer.LayerIndex).ToArray();

                if (refLayer != null)
                    refObjects = objects.Where(r => r.Attributes.LayerIndex == refLayer.LayerIndex).ToArray();

                var viewCode = csMethods.GetLookingToText(Point3d.Origin, false, objects);
                // Points are imported again on every pass, and each failure exit deletes them so
                // none stay in the document.
                var importPts = csMethods.ImportPtsOfScene(0, true);

                // Move points from original location to center circle element
                var centerObj =
                    objects.FirstOrDefault(r => doc.Layers[r.Attributes.LayerIndex].Name == "NTL_TEXTS"
                                                && r.Geometry as Curve != null
                                                && ((Curve) r.Geometry).IsClosed);
                if (centerObj == null)
                {
                    foreach (var guid in importPts)
                        doc.Objects.Delete(guid, true);
                    csLogger.msgBox("Failed to find center circle object!");
                    return Result.Failure;
                }
                // The translation vector is this center minus the origin; e.g. a center at (100,
                // 50, 0) moves an imported point at (-5, 0, 0) to (95, 50, 0).
                var centerPt = ((Curve) centerObj.Geometry).GetBoundingBox(true).Center;

                foreach (var guid in importPts)
                {
                    doc.Objects.Transform(guid, Transform.Translation((centerPt - Point3d.Origin)), true);
                }

                //Get a reference to the objects I just moved
                var importPtRhObj = importPts.Select(r => new ObjRef(r).Object()).ToArray();

                var ptRhinoObjs = new List<RhinoObject>();
                var labelPts = new List<RhinoObject>();

                // Imported points with a Label string become leader anchors; all others are
                // candidates for dimensions.
                foreach (var rObj in importPtRhObj)
                {
                    if (rObj.Attributes.GetUserString("Label") != null)
                        labelPts.Add(rObj);
                    else
                        ptRhinoObjs.Add(rObj);
                }

                if (LanneTo.Properties.Settings.Default.autoDimPenetrations)
                {
                    // find all penetrations layers
                    var penLayers = objects.Where(r => r.Geometry is Curve)
                        .Where(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Contains("Penetration"))
                        .Select(r => doc.Layers[r.Attributes.LayerIndex].Name).Distinct().ToArray();

                    // join penetrations
                    var penCrvGuid = new List<Guid>();
                    foreach (var penLayerName in penLayers)
                    {
                        var pens = objects.Where(r => r.Geometry is Curve)
                            .Where(r => doc.Layers[r.Attributes.LayerIndex].Name == penLayerName)
                            .ToArray();
                        // Joins each penetration layer's curves with a fixed tolerance of 1.0, not
                        // the model tolerance. Only closed results are added, on the first curve's
                        // layer, and these outlines are not deleted later.
                        var joined = Curve.JoinCurves(pens.Select(r => r.Geometry as Curve), 1.0);
                        var closed = joined.Where(r => r.IsClosed);
                        foreach (var crv in closed)
                            penCrvGuid.Add(doc.Objects.AddCurve(crv,
                                new ObjectAttributes {LayerIndex = pens[0].Attributes.LayerIndex}));
                    }

                    // Add points in center and place strings
                    foreach (var rObj in penCrvGuid.Select(r => new ObjRef(r).Object()))
                    {
                        // The empty-GUID CurveGuid tag lets the query below keep this center
                        // point; it is deleted with the other temporary points.
                        var id = doc.Objects.AddPoint(rObj.Geometry.GetBoundingBox(true).Center);
                        var obj = new ObjRef(id).Object();
                        obj.Attributes.SetUserString("CurveGuid", System.Guid.Empty.ToString());
                        obj.CommitChanges();
                        ptRhinoObjs.Add(new ObjRef(id).Object());


                        // Label
                        var layername = doc.Layers[rObj.Attributes.LayerIndex].Name;
                        // Skips adding a label when one with the same layer name already lies
                        // within model tolerance of this center, so a penetration gets only one
                        // leader.
                        var labelexists = labelPts.Where(r =>
                                              r.Attributes.GetUserString("Label") == layername &&
                                              ((Point) r.Geometry).Location.DistanceTo(
                                                  rObj.Geometry.GetBoundingBox(true).Center) < tol)
                                          .Count() > 0;
                        if (labelexists) continue;

                        var newid = doc.Objects.AddPoint(rObj.Geometry.GetBoundingBox(true).Center);
                        var newobj = new ObjRef(newid).Object();
                        newobj.Attributes.SetUserString("Label", layername);
                        newobj.CommitChanges();
                        labelPts.Add(new ObjRef(newid).Object());
                    }
                }

                if (ptRhinoObjs.Count == 0)
                {
                    foreach (var guid in importPts)
                        doc.Objects.Delete(guid, true);
                    csLogger.log("Couldn't find any point reference");
                    return Result.Failure;
                }


                //Create List of Points sorted by quadrant
                var movedPointsWithGuid = (from m in ptRhinoObjs
                    where m.Attributes.GetUserString("CurveGuid") != null
                    select (
                        p: ((Point) m.Geometry).Location,
                        g: new Guid(m.Attributes.GetUserString("CurveGuid"))
                    )).ToList();


                // The query above keeps only points with a CurveGuid and parses it with new Guid,
                // which throws on a non-GUID string. Here, points are grouped by exact coordinate
                // equality and only the first in each group is kept, so points that differ by any
                // amount all stay.
                var uniqueMovedPointsWithGuid = (from m in movedPointsWithGuid
                    group m by new Point3d(m.p.X, m.p.Y, m.p.Z)
                    into g
                    select g.First()).ToList();

                var MovedPt_PtsWithGuid_NEG = new List<(Point3d p, Guid g)>();
                var MovedPt_PtsWithGuid_POS = new List<(Point3d p, Guid g)>();

                foreach (var mptg in uniqueMovedPointsWithGuid)
                {
                    var pt = mptg.p;
                    // The test uses world X after the move, and X exactly 0 goes to the POS list.
                    if (pt.X < 0)
                        MovedPt_PtsWithGuid_NEG.Add(mptg); //split points by left or right of Z
                    else
                        MovedPt_PtsWithGuid_POS.Add(mptg);
                }


                //Front to Back 
                var _1Pt_PtsWithGuid_POS = (from pt in MovedPt_PtsWithGuid_POS
                    orderby pt.p.X ascending
                    select pt).ToList();

                //Back to Front 
                var _2Pt_PtsWithGuid_POS = (from pt in MovedPt_PtsWithGuid_NEG
                    orderby pt.p.X ascending
                    select pt).ToList();


                //Left to Right 
                var ptPtsR2L = (from pt in MovedPt_PtsWithGuid_POS
                    orderby pt.p.Y ascending
                    select pt).ToList();

                //Right to Left 
                var ptPtsL2R = (from pt in MovedPt_PtsWithGuid_NEG
                    orderby pt.p.Y ascending
                    select pt).ToList();


                //Place dims logic
                csLogger.log("Placing dimensions");

                // If the scene's view code is not one of the six named views, it is taken from the
                // NDViewName string of a TextObject named SECTION, up to the first underscore;
                // e.g. "FR12_A" gives "FR12".
                if (!new[] {"FRO", "BAC", "TOP", "BOT", "POR", "STB"}.Contains(viewCode))
                {
                    var blocks = objects.Where(r => r.Name == "SECTION").ToArray();
                    var blockLabel = blocks.FirstOrDefault(r => r is TextObject);
                    viewCode = blockLabel.Attributes.GetUserString("NDViewName").Split('_')[0];
                }

                // FRO and BAC both call DimFrames, TOP and BOT call DimTop, and POR and STB call
                // DimSide, with only the final flag differing.
                switch (viewCode)
                {
                    case "FRO":
                        csMethods.DimFrames(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                            refObjects, doc);
                        break;
                    case "BAC":
                        csMethods.DimFrames(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                            refObjects, doc);
                        break;

                    case "TOP":
                        csMethods.DimTop(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                            framObjects, refObjects, doc);
                        break;
                    case "BOT":
                        csMethods.DimTop(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                            framObjects, refObjects, doc);
                        break;

                    case "POR":
                        csMethods.DimSide(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                            framObjects, refObjects, doc, false);
                        break;
                    case "STB":
                        csMethods.DimSide(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                            framObjects, refObjects, doc, true);
                        break;
                }

                // Codes from a section label are matched by substring, and the first match wins.
                // "FR12" runs DimFrames, a code containing CL runs DimSide, and one containing Z
                // runs DimTop. FRO is excluded here so a front view is not dimensioned twice; the
                // other named codes contain none of these substrings, and a code that matches
                // nothing gets no dimensions.
                if (viewCode.Contains("FR") && viewCode != "FRO")
                    csMethods.DimFrames(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                        refObjects, doc);
                else if (viewCode.Contains("CL"))
                    csMethods.DimSide(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                        framObjects, refObjects, doc, false);
                else if (viewCode.Contains("Z"))
                    csMethods.DimTop(_1Pt_PtsWithGuid_POS, ptPtsR2L, _2Pt_PtsWithGuid_POS, ptPtsL2R, centObjects,
                        framObjects, refObjects, doc);

                // Delete points
                foreach (var o in importPtRhObj.Union(ptRhinoObjs))
                    doc.Objects.Delete(o, true, true);

                csLogger.log("Placing leaders");

                // Uses the label points gathered for this group, both imported ones and those
                // added at penetration centers.
                csMethods.DrawLeaders(labelPts, doc, false);

                doc.Views.Redraw(); // show changes

            }

            // delete left over label points
            var leftoverLabelPoints = doc.Objects.FindByObjectType(ObjectType.Point).Where(r =>
                    !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("Label")) ||
                    !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("Guid")))
                .ToList();
            // Runs once after all groups and deletes every point in the document that has a
            // non-blank Label or Guid string.
            foreach (var r in leftoverLabelPoints)
                doc.Objects.Delete(r, true, true);

            csLogger.log("Done");
            doc.Views.Redraw(); // show changes
            return Result.Success;
        }
    }
}
