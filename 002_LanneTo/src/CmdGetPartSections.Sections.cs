/*
 * Builds the Rhino geometry and drawing data for part section drawings. getMake2dObjs points the
 * active construction plane along the requested plane and selects the parts, plus an optional
 * coloured axis legend from addAndSelectCustomDirs. It then runs Make2D and collects the objects
 * it created by runtime serial number. addSelectNavDirs writes text labels at the legend's tagged
 * end points. saveSections fills the part, stiffener and profile ID lists of csDrawingData,
 * optionally adds projection curves for extra parts and stiffeners, then cuts automatic section
 * planes or projects onto manual ones, deleting its temporary breps and curves afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input.Custom;
using Rhino.Input;
using LanneTo.Logic.Objects;
using Rhino.UI;
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Handlers;
using Rhino.DocObjects.Tables;


namespace LanneTo
{
    public partial class CmdGetPartSections : Command
    {
        /// <summary>
        /// For every object carrying an NDISO_CUSTOM_DIR user string, adds a text of that value at
        /// the object's point location and selects it. The text is 2 units high and bottom-centred
        /// on a plane parallel to world XY. The tagged points are the FWD/PS/UP end points created
        /// by addAndSelectCustomDirs, and the code casts each tagged object to PointObject.
        /// </summary>
        internal static void addSelectNavDirs(string viewName, RhinoObject[] m2dObjArray, RhinoDoc doc)
        {
            List<RhinoObject> pointObjs = m2dObjArray.Where(r => r.Attributes.GetUserString("NDISO_CUSTOM_DIR") != null).ToList();

            foreach (RhinoObject pointObj in pointObjs)
            {
                Point3d pt = (pointObj as PointObject).PointGeometry.Location;

                doc.Objects.Select(doc.Objects.AddText(pointObj.Attributes.GetUserString("NDISO_CUSTOM_DIR"),
                    new Plane(pt, Vector3d.XAxis, Vector3d.YAxis), 2, "Arial", false, false,
                    Rhino.Geometry.TextJustification.BottomCenter), true, true);
            }
        }

        /// <summary>
        /// Deletes each given object with Delete's quiet and ignore-modes flags both set to true;
        /// an empty list deletes nothing.
        /// </summary>
        internal static void cleanM2DObjs(List<Rhino.DocObjects.RhinoObject> m2dObjs, RhinoDoc doc)
        {
            foreach (Rhino.DocObjects.RhinoObject m2dObj in m2dObjs)
            {
                doc.Objects.Delete(m2dObj, true, true);
            }
        }

        /// <summary>
        /// Projects the given parts with Make2D in the direction of pln and returns the created
        /// objects plus an "ISO_VIEW" marker text. The construction plane is swapped before the
        /// script runs because Layout defaults to "CPlane", then restored. With isCustom the axis
        /// legend is selected too, so it is projected; it is deleted again only when fromAssembly
        /// is true and otherwise stays in the document.
        /// </summary>
        internal static List<RhinoObject> getMake2dObjs(Plane pln, ObjRef[] sectionPartRefs, RhinoDoc doc, bool isCustom = false,
            string layout = "CPlane", bool fromAssembly = false, double axisLength = 1200)
        {

            // Saved so the user's construction plane can be put back after Make2D.
            Plane origPln = doc.Views.ActiveView.ActiveViewport.GetConstructionPlane().Plane;

            doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(pln);

            foreach (var partRef in sectionPartRefs)
                doc.Objects.Select(partRef.ObjectId, true, true);


            List<Guid> axisCurves = new List<Guid>();
            if (isCustom)
                axisCurves = addAndSelectCustomDirs(doc, sectionPartRefs, axisLength);

            doc.Views.Redraw();

            // Runtime serial numbers grow as objects are added, so every object Make2D creates
            // gets a number from objNum up to objNumAfter - 1, and the loop below finds them by
            // that range.
            uint objNum = RhinoObject.NextRuntimeSerialNumber;

            RhinoApp.RunScript("_-make2d Layout=" + layout
                 + " Properties=MaintainSourceLayers ShowTangentEdges=Yes CreateHiddenLines=No ShowViewRectangle=No GroupOutput=Yes LayerName=Make2D _enter _enter", false);

            uint objNumAfter = RhinoObject.NextRuntimeSerialNumber;

            List<RhinoObject> m2dObjs = new List<RhinoObject>();
            for (uint i = objNum; i < objNumAfter; i++)
            {
                RhinoObject rhinoObject = doc.Objects.Find(i);
                // Numbers in the range that no longer resolve to an object are skipped.
                if (rhinoObject != null)
                    m2dObjs.Add(rhinoObject);
            }

            doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(origPln);

            // The marker is added after objNumAfter was read, so it falls outside the serial range
            // and is appended by hand; its Name "SECTION" identifies it among the outputs.
            Guid isoPointGuid = doc.Objects.AddText("ISO_VIEW", Plane.WorldXY, 4, "Arial", false, false,
                Rhino.Geometry.TextJustification.BottomCenter);
            RhinoObject isoPoint = new ObjRef(isoPointGuid).Object();
            isoPoint.Attributes.Name = "SECTION";
            isoPoint.CommitChanges();
            m2dObjs.Add(isoPoint);

            // The list holds all nine legend objects (axes, end points and plus signs), so all of
            // them are removed here.
            if (fromAssembly)
            {
                foreach (Guid gd in axisCurves) doc.Objects.Delete(new ObjRef(gd), true, true);
            }

            return m2dObjs;
        }

        /// <summary>
        /// Builds a red/green/blue X/Y/Z axis legend of the given length beside the parts' combined
        /// bounding box. Its curves and end points are tagged, all nine objects are selected, and
        /// their ids are returned.
        /// </summary>
        internal static List<Guid> addAndSelectCustomDirs(RhinoDoc doc, ObjRef[] sectionPartRefs, double length = 1200)
        {
            BoundingBox bbox = BoundingBox.Empty;
            foreach (var sectionPartRef in sectionPartRefs)
                bbox.Union(sectionPartRef.Object().Geometry.GetBoundingBox(true));

            Point3d bboxCenter = bbox.Center;

            // Clamping a point far out along +Y to the box gives a point on its max-Y face, so the
            // legend origin sits one length beyond the box in Y.
            Point3d bboxCenterOnYMax = bbox.ClosestPoint(new Point3d(bboxCenter.X, 999999, bboxCenter.Z));

            // Places the legend beyond the box on the camera's side in Z. For example, length 1200
            // and box Z from 0 to 500 with the camera above 500 gives zHeight = 500 + 1400 = 1900;
            // with the camera below, 0 - 1400 = -1400.
            double zHeight = doc.Views.ActiveView.ActiveViewport.CameraLocation.Z < bbox.Max.Z 
                ? bbox.Min.Z - (length + 200)
                : bbox.Max.Z + (length + 200);

            Point3d origin = new Point3d(bboxCenter.X, bboxCenterOnYMax.Y + length, zHeight);


            Curve xAxis = new Line(origin, origin + new Point3d(length, 0, 0)).ToNurbsCurve();
            Curve yAxis = new Line(origin, origin + new Point3d(0, length, 0)).ToNurbsCurve();
            Curve zAxis = new Line(origin, origin + new Point3d(0, 0, length)).ToNurbsCurve();

            Guid xAxisCurveGuid = doc.Objects.AddCurve(xAxis, new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = System.Drawing.Color.Red,
                DisplayOrder = 999
            });

            Guid yAxisCurveGuid = doc.Objects.AddCurve(yAxis, new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = System.Drawing.Color.Green,
                DisplayOrder = 999
            });

            Guid zAxisCurveGuid = doc.Objects.AddCurve(zAxis, new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = System.Drawing.Color.Blue,
                DisplayOrder = 999
            });

            RhinoObject xAxisCurve = new ObjRef(xAxisCurveGuid).Object();
            RhinoObject yAxisCurve = new ObjRef(yAxisCurveGuid).Object();
            RhinoObject zAxisCurve = new ObjRef(zAxisCurveGuid).Object();


            // The value "true" marks these as legend axes, distinct from the "PlusSign" value set
            // in addOriginPlusSign.
            xAxisCurve.Attributes.SetUserString("NDISO_CUSTOM_DIR_CRV", "true");
            xAxisCurve.CommitChanges();

            yAxisCurve.Attributes.SetUserString("NDISO_CUSTOM_DIR_CRV", "true");
            yAxisCurve.CommitChanges();

            zAxisCurve.Attributes.SetUserString("NDISO_CUSTOM_DIR_CRV", "true");
            zAxisCurve.CommitChanges();



            Guid pointXDir = doc.Objects.AddPoint(origin + new Point3d(length, 0, 0),
                new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = System.Drawing.Color.Red,
                    DisplayOrder = 999
                });

            Guid pointYDir = doc.Objects.AddPoint(origin + new Point3d(0, length, 0),
                new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = System.Drawing.Color.Green,
                    DisplayOrder = 999
                });

            Guid pointZDir = doc.Objects.AddPoint(origin + new Point3d(0, 0, length),
                new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = System.Drawing.Color.Blue,
                    DisplayOrder = 999
                });

            #region Guid to object

            var pointXDirObj = new ObjRef(pointXDir).Object();
            var pointYDirObj = new ObjRef(pointYDir).Object();
            var pointZDirObj = new ObjRef(pointZDir).Object();



            // These values become the label texts that addSelectNavDirs writes at each point.
            pointXDirObj.Attributes.SetUserString("NDISO_CUSTOM_DIR", "FWD");
            pointXDirObj.CommitChanges();

            pointYDirObj.Attributes.SetUserString("NDISO_CUSTOM_DIR", "PS");
            pointYDirObj.CommitChanges();

            pointZDirObj.Attributes.SetUserString("NDISO_CUSTOM_DIR", "UP");
            pointZDirObj.CommitChanges();

            #endregion

            (Guid originPlusX, Guid originPlusY, Guid originPlusZ) = addOriginPlusSign(doc);

            // All nine ids go to the layer handler and the selection, and getMake2dObjs deletes
            // the legend through this same list.
            var obGuids = new List<Guid>() { xAxisCurveGuid, pointXDir,
                yAxisCurveGuid, pointYDir,
                zAxisCurveGuid, pointZDir,
                originPlusX, originPlusY, originPlusZ};


            csLayerHandler.setLayerForLegendObjs(obGuids);



            foreach (Guid gt in obGuids) doc.Objects.Select(gt, true, true);
            
            return obGuids;
        }

        /// <summary>
        /// Adds a red, green and blue line, each 100 units long and centred on the world origin
        /// rather than on the legend origin. Each is tagged NDISO_CUSTOM_DIR_CRV = "PlusSign", and
        /// their ids are returned in X, Y, Z order.
        /// </summary>
        internal static (Guid, Guid, Guid) addOriginPlusSign(RhinoDoc doc)
        {

            Guid originPlusXGuid = doc.Objects.AddCurve(new Line(new Point3d(-50, 0, 0), new Point3d(50, 0, 0)).ToNurbsCurve(), new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = System.Drawing.Color.Red,
                DisplayOrder = 999
            });
            Guid originPlusYGuid = doc.Objects.AddCurve(new Line(new Point3d(0, -50, 0), new Point3d(0, 50, 0)).ToNurbsCurve(), new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = System.Drawing.Color.Green,
                DisplayOrder = 999
            });
            Guid originPlusZGuid = doc.Objects.AddCurve(new Line(new Point3d(0, 0, -50), new Point3d(0, 0, 50)).ToNurbsCurve(), new ObjectAttributes()
            {
                ColorSource = ObjectColorSource.ColorFromObject,
                ObjectColor = System.Drawing.Color.Blue,
                DisplayOrder = 999
            });


            RhinoObject originPlusX = new ObjRef(originPlusXGuid).Object();
            RhinoObject originPlusY = new ObjRef(originPlusYGuid).Object();
            RhinoObject originPlusZ = new ObjRef(originPlusZGuid).Object();

            //Set origin "+" signs as custom dir crv
            originPlusX.Attributes.SetUserString("NDISO_CUSTOM_DIR_CRV", "PlusSign");
            originPlusX.CommitChanges();

            originPlusY.Attributes.SetUserString("NDISO_CUSTOM_DIR_CRV", "PlusSign");
            originPlusY.CommitChanges();

            originPlusZ.Attributes.SetUserString("NDISO_CUSTOM_DIR_CRV", "PlusSign");
            originPlusZ.CommitChanges();

            return (originPlusXGuid, originPlusYGuid, originPlusZGuid);
        }

        /// <summary>
        /// Returns the centre of the union of accurate bounding boxes; each reference is read with
        /// Brep(), so every one must refer to a brep.
        /// </summary>
        internal static Point3d getBBoxCenter(ObjRef[] sectionPartRefs)
        {
            BoundingBox bbox = BoundingBox.Empty;

            foreach (ObjRef sectionPartRef in sectionPartRefs)
                bbox.Union(sectionPartRef.Brep().GetBoundingBox(true));

            return bbox.Center;

        }

        /// <summary>
        /// Fills drawingData's ID lists from the selected parts, then produces sections from
        /// automatic planes ("Auto") or from manual cutter planes. With AddPartProjections "Yes",
        /// extra projection curves are created first, passed to both branches and deleted at the
        /// end.
        /// </summary>
        internal static void saveSections(ObjRef[] sectionPartRefs, ObjRef[] crvOriginPartRefs, int padding, RhinoDoc doc, ref csDrawingData drawingData)
        {
            List<Guid> axisCurves = new List<Guid>();

            if (drawingData.AddPartProjections == "Yes")
                axisCurves = getAdditionalCrvGuids(ref drawingData);



            // Each list keeps only references whose object has the key, so a part without a PartID
            // adds no entry at all rather than a null.
            drawingData.PartIDs = sectionPartRefs
                .Where(r => r.Object().Attributes.GetUserString("PartID") != null)
                .Select(r => r.Object().Attributes.GetUserString("PartID")).ToList();

            drawingData.StiffenerIDs = sectionPartRefs
                .Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null)
                .Select(r => r.Object().Attributes.GetUserString("StiffenerID")).ToList();

            drawingData.ProfileIDs = sectionPartRefs
                .Where(r => r.Object().Attributes.GetUserString("NSProfileID") != null)
                .Select(r => r.Object().Attributes.GetUserString("NSProfileID")).ToList();

            if (drawingData.SectionType == "Auto")
            {
                // Each tuple pairs a section plane with the ids of breps to cut for it; those
                // breps are deleted once getPartSections has used them.
                List<(Plane pln, string viewType, List<Guid> brepsToCutGuids, string planeName)> planesAndPartGuids = getPlanesAndToCutGuids(sectionPartRefs, crvOriginPartRefs, axisCurves, null);

                getPartSections(planesAndPartGuids, doc, ref drawingData);

                foreach ((Plane pln, string viewType, List<Guid> brepsToCutGuids, string planeName) planesAndPartGuid in planesAndPartGuids)
                {
                    foreach (Guid gd in planesAndPartGuid.brepsToCutGuids)
                    {
                        // Ids that no longer resolve to an object are skipped. The user strings
                        // are cleared and committed first, and the object is then referenced again
                        // by its id for deletion.
                        ObjRef bRef = new ObjRef(gd);
                        RhinoObject brep = bRef.Object();
                        if (brep == null) continue;
                        brep.Attributes.DeleteAllUserStrings();
                        brep.CommitChanges();
                        bRef = new ObjRef(brep.Id);
                        doc.Objects.Delete(bRef, true, true);
                        
                    }
                }
            }
            else
            {
                // Manual mode makes one projection and one saved section file per cutter plane,
                // all sharing the stiffener records loaded once below.
                List<csManualCrvSectionInput> cutterBrepsProjectPlanes = getCutterBrepsProjectPlanes(ref drawingData);


                List<csStiffener> stiffeners = getStiffenerObjects(sectionPartRefs);

                foreach (csManualCrvSectionInput projectPlaneLine in cutterBrepsProjectPlanes)
                {
                    List<Guid> projectedPoints = getProjectedGuids(projectPlaneLine, sectionPartRefs, stiffeners, axisCurves);

                    saveSectionFile(projectedPoints, projectPlaneLine, ref drawingData);
                }
            }

            // Each plane took its own projected copy of the additional curves, so the curves
            // themselves are deleted here.
            foreach (Guid additionalCrvGuid in axisCurves)
                doc.Objects.Delete(additionalCrvGuid, true);
        }



        /// <summary>
        /// Returns curves to project for extra parts and stiffeners and writes their IDs back into
        /// drawingData. With both stored ID lists empty the user picks breps, and a cancelled pick
        /// returns an empty list with drawingData unchanged. Otherwise breps are matched by their
        /// PartID or StiffenerID user strings, so a later call with the saved IDs needs no pick.
        /// </summary>
        internal static List<Guid> getAdditionalCrvGuids(ref csDrawingData drawingData)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            doc.Views.Redraw();
            ObjRef[] additionalRefs = new ObjRef[0];
            if (drawingData.AdditionalPartIDs.Count == 0 && drawingData.AdditionalStiffenerIDs.Count == 0)
            {
                var res = RhinoGet.GetMultipleObjects("Select additional part(s) and stiffener(s)",
                       false, ObjectType.Brep, out additionalRefs);
                if (res != Result.Success) return new List<Guid>();
            }
            else
            {
                var addtionalPartIDs = drawingData.AdditionalPartIDs;
                if (addtionalPartIDs.Count > 0)
                    additionalRefs = additionalRefs.Union(
                        doc.Objects.FindByObjectType(ObjectType.Brep)
                        .Where(r => addtionalPartIDs.Contains(r.Attributes.GetUserString("PartID")))
                        .Select(r => new ObjRef(r.Id))).ToArray();
                var addtionalStiffenerIDs = drawingData.AdditionalStiffenerIDs;
                if (addtionalStiffenerIDs.Count > 0)
                    additionalRefs = additionalRefs.Union(
                        doc.Objects.FindByObjectType(ObjectType.Brep)
                        .Where(r => addtionalStiffenerIDs.Contains(r.Attributes.GetUserString("StiffenerID")))
                        .Select(r => new ObjRef(r.Id))).ToArray();
            }

            // Picked breps without a non-blank PartID or StiffenerID are dropped here; a brep
            // carrying both keys lands in both lists.
            ObjRef[] partRefs = additionalRefs.Where(r => !String.IsNullOrWhiteSpace(r.Object().Attributes.GetUserString("PartID"))).ToArray();

            List<RhinoObject> stiffenerRefs = additionalRefs.Select(r => r.Object()).Where(r => !String.IsNullOrWhiteSpace(r.Attributes.GetUserString("StiffenerID"))).ToList();

            drawingData.AdditionalPartIDs = partRefs.Select(r => r.Object().Attributes.GetUserString("PartID")).ToList();
            drawingData.AdditionalStiffenerIDs = stiffenerRefs.Select(r => r.Attributes.GetUserString("StiffenerID")).ToList();

            List<Guid> axisCurves = new List<Guid>();
            using (steelerEntities db = new steelerEntities())
            {
                axisCurves.AddRange(getToProjectGuids(partRefs, doc, db));
            }

            
            // Convert.ToInt32 requires every StiffenerID string to be numeric.
            var stiffeners = repoSteelerStiffener.getObjects(stiffenerRefs
                .Select(r => Convert.ToInt32(r.Attributes.GetUserString("StiffenerID"))).ToList());

            foreach (csStiffener stiffener in stiffeners)
            {
                // First throws if no picked object matches; the match is by string, so an ID
                // stored as "042" would not match a database ID of 42.
                RhinoObject stiffenerRhinoObj = stiffenerRefs.First(r => r.Attributes.GetUserString("StiffenerID") == stiffener.ID.ToString());

                Curve largestFace = getLargestFaceCrv(stiffenerRhinoObj);


                Guid largestFaceCrvGuid = doc.Objects.AddCurve(largestFace);

                RhinoObject largestFaceCrv = new ObjRef(largestFaceCrvGuid).Object();
                    

                // The raw profile is stored here, before fixFBformat reformats it for NDLabel2
                // below.
                largestFaceCrv.Attributes.SetUserString("NDStiffenerProfile", stiffener.profile);

                // Falls back to the database ID when Number is null; for example, block "B1",
                // Number null, ID 42 and no custom name gives NDPartName and NDLabel1 "B1-42".
                string stiffenerNumber = stiffener.Number == null ? stiffener.ID.ToString() : stiffener.Number.ToString();
                string stiffenerCustomName = stiffener.CustomName;

                largestFaceCrv.Attributes.SetUserString("NDStiffenerID", stiffener.ID.ToString());
                largestFaceCrv.Attributes.SetUserString("NDStiffenerNumber", stiffenerNumber);
                largestFaceCrv.Attributes.SetUserString("NDPartName", stiffener.partBlock + "-" + (String.IsNullOrWhiteSpace(stiffenerCustomName) ? stiffenerNumber : stiffenerCustomName));
                largestFaceCrv.Attributes.SetUserString("NDLabel1", stiffener.partBlock + "-" + (String.IsNullOrWhiteSpace(stiffenerCustomName) ? stiffenerNumber : stiffenerCustomName));
                largestFaceCrv.Attributes.SetUserString("NDLabelMaterial", stiffener.MaterialName);

                #region makeFBText2

                stiffener.profile = fixFBformat(stiffener.profile);

                largestFaceCrv.Attributes.SetUserString("NDLabel2", stiffener.profile);
                largestFaceCrv.CommitChanges();
                #endregion

                // Add to drafting part layers

                Layer stiffenerLayer = doc.Layers.FindName("Stiffener"); 
                // Without a layer named "Stiffener" the curve stays on the layer it was added to.
                if (stiffenerLayer != null)
                {
                    largestFaceCrv.Attributes.LayerIndex = stiffenerLayer.Index;
                    largestFaceCrv.CommitChanges();
                }
                
                axisCurves.Add(largestFaceCrvGuid);
            }

            return axisCurves;
        }

        /// <summary>
        /// Picks the face with the largest area, duplicates it as a brep and joins its edges with a
        /// 0.1 tolerance. Only the first joined curve is returned, so for a face with openings the
        /// other loops are not included. The object's geometry must be a Brep.
        /// </summary>
        internal static Curve getLargestFaceCrv(RhinoObject stiffenerRhinoObj)
        {
            Brep stiffenerBrep = stiffenerRhinoObj.Geometry as Brep;


            BrepFace largestFace = (from face in stiffenerBrep.Faces
                                    orderby AreaMassProperties.Compute(face, true, false, false, false).Area descending
                                    select face).First();

            Curve outlineCrv = Curve.JoinCurves(largestFace.DuplicateFace(false).Edges, 0.1)[0];

            return outlineCrv;
        }

        /// <summary>
        /// Loads database records for the references that carry a StiffenerID and maps them to
        /// csStiffener; other references are ignored.
        /// </summary>
        internal static List<csStiffener> getStiffenerObjects(ObjRef[] sectionPartRefs)
        {
            ObjRef[] stiffeners = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null).ToArray();

            Expression<Func<SeparateStiffenerTable, bool>> filter = r => false;
            // Splits the references into groups of 400 by index; for example, 950 stiffeners give
            // groups of 400, 400 and 150 and so three queries.
            ObjRef[][] loopStiffeners = stiffeners.Select((s, i) => new { Value = s, Index = i }).GroupBy(x => x.Index / 400).Select(grp => grp.Select(x => x.Value).ToArray()).ToArray();

            List<SeparateStiffenerTable> output = new List<SeparateStiffenerTable>();

            using (steelerEntities db = new steelerEntities())
            {
                foreach (ObjRef[] loopStiffener in loopStiffeners)
                {

                    // Reset for each group so every query ORs only that group's ids; starting from
                    // false means nothing matches until an id is added.
                    filter = r => false;
                    foreach (ObjRef sectionPartRef in loopStiffener)
                    {
                        RhinoObject rObj = sectionPartRef.Object();

                        // Declared inside the loop so each match expression captures its own id
                        // instead of one shared variable.
                        string stiffenerId = rObj.Attributes.GetUserString("StiffenerID");
                        Expression<Func<SeparateStiffenerTable, bool>> match = r => r.ID.ToString() == stiffenerId;
                        filter = filter.Or(match);
                    }

                    output.AddRange(db.SeparateStiffenerTable.Where(filter).ToList());
                }

                // The mapping reads the PartList and nsMaterial navigation properties and is
                // materialized with ToList while the context is still open.
                return output.Select(r => new csStiffener()
                {
                    ID = r.ID,
                    Number = r.Number,
                    partBlock = r.PartList.BlockNo,
                    profile = r.ProfileType,
                    partID = r.PartList.PartID,
                    MaterialName = r.PartList.nsMaterial.Name,
                    CustomName = r.CustomName
                }).ToList();
            }
        }

    }
}
