/*
 * Builds section drawings from hull parts cut by user-chosen curves. getCutterBrepsProjectPlanes
 * turns each section curve into an extruded cutting surface and a world-axis-aligned projection
 * plane. getProjectedGuids intersects part Breps with that surface, projects the resulting curves
 * onto the plane, adds them to the document and labels them from the parts' user strings.
 * saveSectionFile then sets static fields on CmdSaveSection and csScaleDiagGenerator, arranges a
 * scale diagram, rotates the curves onto world XY and passes everything to
 * CmdSaveSection.ExportSection. drawingData is passed by reference so the section curve and width
 * direction chosen once can be reused by later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using Microsoft.Win32;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Display;

using System.Windows.Forms;
using LanneTo.Logic.Objects;

namespace LanneTo
{
    public partial class CmdGetPartSections : Command
    {
        #region outputSectionDrawing

        /// <summary>
        /// The cutter plane, axis and clip height are assigned before GetScaleDiagram is called,
        /// and the diagram is arranged against the projected curves while they still lie in the cut
        /// plane, before mapToXY moves them.
        /// </summary>
        internal static void saveSectionFile(List<Guid> projectedGuids, csManualCrvSectionInput input, ref csDrawingData drawingData)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            #region getScaleDiagramParameters
            CmdSaveSection.cutterPlane = input.CutPlane;
            CmdSaveSection.FilenameAxis = input.Axis;
            // Clip height is 500 above the highest projected geometry; for a top at Z = 12345.6 it
            // becomes 12346 + 500 = 12846, and a failed measurement (-500) gives 0.
            csScaleDiagGenerator.clipHeight = getMaxZValueofGuids(projectedGuids) + 500;
            
            var shipInfoScale = CmdSaveSection.GetScaleDiagram();
            // reArrangeScaleObjs takes the RhinoObject array by ref, so the Guid list is rebuilt
            // from that array afterwards rather than reusing the ids returned by GetScaleDiagram.
            var shipInfoScaleObjArr = shipInfoScale.Select(r => new ObjRef(r).Object()).ToArray();
            reArrangeScaleObjs(ref shipInfoScaleObjArr, projectedGuids.Select(r => new ObjRef(r)).ToList(), CmdSaveSection.filename, Properties.Settings.Default.getPartSectionsRefLine);
            shipInfoScale = shipInfoScaleObjArr.Select(r => r.Id).ToList();
            #endregion

            #region mapToXYPlane
            mapToXY(projectedGuids, input.CutPlane); //rotating section to XY Plane
            #endregion

            drawingData.SectionManualCurve = input.SectionCurve;
            #region AddLineToTop
            Guid guidAdditionalLine = Guid.Empty;
            // The optional top line is a document copy of the section curve, tagged with
            // NDIsManualSectionCrv, exported with the section and deleted once ExportSection
            // returns.
            if (Properties.Settings.Default.getPartSectionsManualCrvAddLineToTop == "Yes")
            {
                guidAdditionalLine = doc.Objects.AddCurve(input.SectionCurve);
                var addCrvObj = new ObjRef(guidAdditionalLine).Object();
                addCrvObj.Attributes.SetUserString("NDIsManualSectionCrv", "true");
                addCrvObj.CommitChanges();
                projectedGuids.Add(guidAdditionalLine);
            }
            #endregion

            csLogger.log("Exporting section");
            // ExportSection receives the projected curves (plus the top line when added) and the
            // scale diagram ids together with drawingData.
            CmdSaveSection.ExportSection(projectedGuids, shipInfoScale, doc, drawingData);
            doc.Views.Redraw();

            //delete added line to top
            if (guidAdditionalLine != Guid.Empty)
                doc.Objects.Delete(new ObjRef(guidAdditionalLine), true, true);

        }

        /// <summary>
        /// Unions the tight bounding boxes of all objects and rounds the top Z with
        /// Convert.ToInt32, which rounds halves to even (12.5 gives 12, 13.5 gives 14). Any
        /// exception, such as an id without geometry or a Z beyond the int range, yields -500.
        /// </summary>
        internal static int getMaxZValueofGuids(List<Guid> projectedGuids)
        {
            try
            {
                BoundingBox bBox = BoundingBox.Empty;
                foreach (var guid in projectedGuids)
                {
                    bBox.Union(new ObjRef(guid).Geometry().GetBoundingBox(true));
                }
                var maxPoint = bBox.Max;
                var maxZ = Convert.ToInt32(maxPoint.Z);
                return maxZ;
            }
            catch
            {
                return -500;
            }
        }

        /// <summary>
        /// Each object gets part-identification user strings removed, then is transformed so the
        /// cut plane lands on world XY: plane origin goes to the world origin and the plane's X and
        /// Y axes to world X and Y. For the "X" plane (origin (cx,0,0), X axis -Y, Y axis Z), a
        /// point (cx,-5,3) ends at (5,3,0).
        /// </summary>
        internal static void mapToXY(List<Guid> projectedGuids, Rhino.Geometry.Plane cutterPlane)
        {
            foreach (Guid guid in projectedGuids)
            {
                var obj = new ObjRef(guid).Object();
                //clean user strings
                if (obj != null)
                {
                    // Additional curves are added with their source attributes in
                    // getProjectedGuids, so projected copies can carry these part keys; they are
                    // cleared before export.
                    obj.Attributes.DeleteUserString("PLK");
                    obj.Attributes.DeleteUserString("NPCurveGuid");
                    obj.Attributes.DeleteUserString("NPDimension");
                    obj.Attributes.DeleteUserString("CAP");
                    obj.Attributes.DeleteUserString("PartID");
                    obj.Attributes.DeleteUserString("PartType");
                    obj.CommitChanges();
                }

                if (obj is null)
                    continue;

                //map sections to XY plane
                bool status = obj.Geometry.Transform(Transform.PlaneToPlane(cutterPlane, Plane.WorldXY));

                // A failed transform is only logged; the object is still committed and the loop
                // continues with the next id.
                if (!status)
                csLogger.log("Can not map object{" + guid.ToString() + "} to XY plane!");

                obj.CommitChanges();
            }
        }

        /// <summary>
        /// For each part Brep, intersects it with the cutting surface at 0.1 tolerance, projects
        /// each joined result onto the cut plane, adds it to the document and labels it from the
        /// part. References that are not Breps are skipped. Additional curves are projected as they
        /// are, keeping their source attributes but getting no labels.
        /// </summary>
        internal static List<Guid> getProjectedGuids(csManualCrvSectionInput pair, ObjRef[] sectionPartRefs, List<csStiffener> stiffeners, List<Guid> additionalPartCrvGuids)
        {
            List<Guid> projectedGuids = new List<Guid>();
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            #region Projecting objs
            foreach (ObjRef partRef in sectionPartRefs)
            {
                Brep partBrep = partRef.Brep();
                if (partBrep is null)
                    continue;


                Curve[] intcurves;
                Point3d[] intpoints;
                var status = Rhino.Geometry.Intersect.Intersection.BrepBrep(pair.CutSurfaceBrep, partBrep, 0.1, out intcurves, out intpoints);
                // Intersection pieces are joined at the same 0.1 tolerance so each contiguous
                // outline of a part becomes one curve and one label set instead of many fragments.
                intcurves = Curve.JoinCurves(intcurves, 0.1);
                foreach (var curve in intcurves)
                {
                    // The cutting surface can be curved, so intersection curves are 3D; projecting
                    // flattens them onto the single plane chosen for this section.
                    Guid curveGuid = doc.Objects.AddCurve(Curve.ProjectToPlane(curve, pair.CutPlane));
                    var crvObj = new ObjRef(curveGuid).Object();
                    setLabelsToCrvObj(ref crvObj, stiffeners, partRef);
                    projectedGuids.Add(curveGuid);
                }

            }

            //project additional curves
            foreach (var additionalPartCrvGuid in additionalPartCrvGuids)
            {
                var additionalPartCrvRef = new ObjRef(additionalPartCrvGuid);
                var projectedCrv = Curve.ProjectToPlane(additionalPartCrvRef.Curve(), pair.CutPlane);
                projectedGuids.Add(doc.Objects.AddCurve(projectedCrv, additionalPartCrvRef.Object().Attributes));
            }
            #endregion

            return projectedGuids;
        }

        /// <summary>
        /// The layer is copied first and committed even when a branch returns early. Labels are
        /// then chosen by priority: a StiffenerID wins, then NSProfileID, otherwise the part is
        /// treated as a panel.
        /// </summary>
        internal static void setLabelsToCrvObj(ref RhinoObject crvObj, List<csStiffener> stiffeners, ObjRef partRef)
        {
            #region Defining labels
            //layer
            crvObj.Attributes.LayerIndex = partRef.Object().Attributes.LayerIndex;
            crvObj.CommitChanges();


            var stiffenerId = partRef.Object().Attributes.GetUserString("StiffenerID");
            var profileID = partRef.Object().Attributes.GetUserString("NSProfileID");
            //Stiffeners
            if (!String.IsNullOrWhiteSpace(stiffenerId))
            {
                // Stiffeners are matched by comparing ID.ToString() with the stored string; with
                // no match the curve keeps only its layer.
                var stiffener = stiffeners.Where(r => r.ID.ToString() == stiffenerId).FirstOrDefault();
                if (stiffener == null)
                    return;

                string partBlock = stiffener.partBlock;
                // The name part is CustomName if set, else Number, else ID; block "B12" with
                // Number 7 and no custom name gives "B12-7" for both NDLabel1 and NDPartName.
                string pNumber = (stiffener.Number == null) ? stiffener.ID.ToString() : stiffener.Number.ToString();
                var label = stiffener.CustomName;
                crvObj.Attributes.SetUserString("NDLabel1", partBlock + "-" + ((String.IsNullOrWhiteSpace(label)) ? pNumber : label));
                crvObj.Attributes.SetUserString("NDLabelMaterial", stiffener.MaterialName);
                crvObj.Attributes.SetUserString("NDPartName", partBlock + "-" + ((String.IsNullOrWhiteSpace(label)) ? pNumber : label));


                string profElem = stiffener.profile;
                profElem = fixFBformat(profElem);
                crvObj.Attributes.SetUserString("NDLabel2", profElem);
                crvObj.CommitChanges();
            }
            else if (!string.IsNullOrWhiteSpace(profileID))
            {
                var profElemRef = partRef.Object();
                // Profile labels come straight from the source part's user strings; a missing
                // block name concatenates as empty, so profile number 12 gives "-12".
                var partBlock = profElemRef.Attributes.GetUserString("NSBlockName");
                var pNumber = profElemRef.Attributes.GetUserString("NSProfileNumber");
                crvObj.Attributes.SetUserString("NDLabel1", partBlock + "-" + pNumber);
                crvObj.Attributes.SetUserString("NDLabelMaterial", profElemRef.Attributes.GetUserString("NSMaterialName"));
                crvObj.Attributes.SetUserString("NDPartName", partBlock + "-" + pNumber);
                string profElem = profElemRef.Attributes.GetUserString("NSProfileName");
                profElem = fixFBformat(profElem);
                crvObj.Attributes.SetUserString("NDLabel2", profElem);
                crvObj.CommitChanges();
            }
            else
            //Panels
            {
                string name = partRef.Object().Attributes.GetUserString("PartID");
                string customName = partRef.Object().Attributes.GetUserString("NSCustomPartName");
                // A non-blank custom name overrides PartID; when both are missing, name is null
                // and no labels are written.
                name = String.IsNullOrWhiteSpace(customName) ? name : customName;
                if (name == null)
                    return;
                crvObj.Attributes.Name = name;
                crvObj.Attributes.SetUserString("NDPartName", name);
                // NDLabel1 keeps only the first two dash-separated fields: "B12-P3-A" gives
                // "B12-P3", while a name without a dash is used whole.
                var nameArr = name.Split('-');
                if (nameArr.Length > 1)
                    crvObj.Attributes.SetUserString("NDLabel1", nameArr[0] + "-" + nameArr[1]);
                else
                    crvObj.Attributes.SetUserString("NDLabel1", name);
                crvObj.Attributes.SetUserString("NDLabelMaterial", partRef.Object().Attributes.GetUserString("Material"));
                // Thickness "10" yields NDLabel2 "PL10".
                crvObj.Attributes.SetUserString("NDLabel2", "PL" + partRef.Object().Attributes.GetUserString("Thickness"));
                crvObj.CommitChanges();
            }
            #endregion

        }

        /// <summary>
        /// Either prompts for one or more curves or, when drawingData already holds a section
        /// curve, adds it to the document temporarily so both paths work on ObjRefs. Returns an
        /// empty list if the selection is not completed.
        /// </summary>
        internal static List<csManualCrvSectionInput> getCutterBrepsProjectPlanes(ref csDrawingData drawingData)
        {
            //get curve from user
            ObjRef[] crvRefs;

            if (drawingData.SectionManualCurve is null)
            {
                var getCrvObj = new GetObject();
                getCrvObj.SetCommandPrompt("Select section curve(s)");
                getCrvObj.AcceptNothing(false);
                getCrvObj.GeometryFilter = ObjectType.Curve;
                var getCrvResult = getCrvObj.GetMultiple(1, 0);
                if (getCrvResult != GetResult.Object)
                    return new List<csManualCrvSectionInput>();
                crvRefs = getCrvObj.Objects();

            }
            else
            {
                Guid sectionCrvGuid = RhinoDoc.ActiveDoc.Objects.AddCurve(drawingData.SectionManualCurve);
                crvRefs = new ObjRef[] { new ObjRef(sectionCrvGuid) };
            }
            List<csManualCrvSectionInput> lines = new List<csManualCrvSectionInput>();
            // The width direction is taken once, from drawingData or the active construction plane
            // normal, and stored back so later calls cut along the same direction.
            Vector3d widthDir = drawingData.SectionManualCurveWidthDirection == Vector3d.Unset ? getSectionCrvWidthDir() : drawingData.SectionManualCurveWidthDirection;
            drawingData.SectionManualCurveWidthDirection = widthDir;
            foreach (ObjRef crvRef in crvRefs)
            {
                //extrude section polyline
                var secCurve = crvRef.Curve();
                // The curve is moved 100000 back along the width direction and extruded 900000
                // forward, so the cut surface spans from -100000 to +800000 around the original
                // curve position, covering parts on both sides. This shifted curve is what ends up
                // in SectionCurve.
                secCurve.Translate(-widthDir * 100000);
                // The straight chord from start to end is extruded separately; its flat surface
                // gives one normal for choosing the projection plane even when the section curve
                // bends.
                var startEndLine = new Line(secCurve.PointAtStart, secCurve.PointAtEnd).ToNurbsCurve();
                var cutSurface = Surface.CreateExtrusion(secCurve, widthDir * 900000);
                var startEndSurface = Surface.CreateExtrusion(startEndLine, widthDir * 900000);

                #region get cutter plane
                var projectPlaneInfo = getProjectPlane(startEndSurface);
                Plane cutterPlane = projectPlaneInfo.Item1;
                string axis = projectPlaneInfo.Item2;
                #endregion

                lines.Add(new csManualCrvSectionInput()
                {
                    CutSurfaceBrep = cutSurface.ToBrep(),
                    CutPlane = cutterPlane,
                    Axis = axis,
                    SectionCurve = secCurve
                });
            }
            // Removes the temporary copy added for the stored curve; only index 0 exists on that
            // path.
            if (drawingData.SectionManualCurve != null)
                RhinoDoc.ActiveDoc.Objects.Delete(crvRefs[0], true, true);
            return lines;
        }

        /// <summary>
        /// Takes the surface normal at the point closest to the bounding-box centre and compares
        /// its angle with ±X, ±Y and ±Z; the smallest angle picks the plane, with X tested before Y
        /// on ties. A unit normal (0.6,0.8,0) is 36.87° from Y and 53.13° from X, so the Y branch
        /// is used.
        /// </summary>
        internal static (Plane, string) getProjectPlane(Surface surface)
        {
            var center = surface.GetBoundingBox(true).Center;
            surface.ClosestPoint(center, out double uCenter, out double vCenter);
            var direction = surface.NormalAt(uCenter, vCenter);
            double xyAngle = Math.Abs(Vector3d.VectorAngle(direction, Vector3d.XAxis));
            double zyAngle = Math.Abs(Vector3d.VectorAngle(direction, -Vector3d.XAxis));


            double yzAngle = Math.Abs(Vector3d.VectorAngle(direction, Vector3d.YAxis));
            double xzAngle = Math.Abs(Vector3d.VectorAngle(direction, -Vector3d.YAxis));


            double xyzAngle = Math.Abs(Vector3d.VectorAngle(direction, Vector3d.ZAxis));
            double yxzAngle = Math.Abs(Vector3d.VectorAngle(direction, -Vector3d.ZAxis));

            double[] allAngles = { xyAngle, zyAngle, yzAngle, xzAngle, xyzAngle, yxzAngle };
            if (allAngles.Min() == xyAngle || allAngles.Min() == zyAngle)
                return (new Plane(new Point3d(center.X, 0, 0), -Vector3d.YAxis, Vector3d.ZAxis), "X");

            else if (allAngles.Min() == yzAngle || allAngles.Min() == xzAngle)
            {

                // Sections on the positive Y side use +X as the horizontal axis and "Y"; those at
                // Y = 0 or below use -X and "Y-", flipping the horizontal direction of the
                // drawing.
                if (center.Y > 0)
                    return (new Plane(new Point3d(0, center.Y, 0), Vector3d.XAxis, Vector3d.ZAxis), "Y");
                else
                    return (new Plane(new Point3d(0, center.Y, 0), -Vector3d.XAxis, Vector3d.ZAxis), "Y-");
            }
            else
                return (new Plane(new Point3d(0, 0, center.Z), Vector3d.XAxis, Vector3d.YAxis), "Z");
        }

        /// <summary>
        /// Returns the normal of the active viewport's construction plane, used as the extrusion
        /// direction of section curves.
        /// </summary>
        internal static Vector3d getSectionCrvWidthDir()
        {
            var doc = RhinoDoc.ActiveDoc;
            var activeView = doc.Views.ActiveView.ActiveViewport;
            var dir = activeView.ConstructionPlane().Normal;
            return dir;
        }

        /// <summary>
        /// Collects parts carrying a StiffenerID user string and records their ids in drawingData
        /// (an empty list when none), calling CmdSetStiffenerNames only if at least one stiffener
        /// is present.
        /// </summary>
        internal static void setStiffenerNames(ref ObjRef[] sectionPartRefs, RhinoDoc doc, ref csDrawingData drawingData)
        {
            List<ObjRef> stiffenerRefs = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null).ToList();
            drawingData.StiffenerIDs = stiffenerRefs.Select(r => r.Object().Attributes.GetUserString("StiffenerID")).ToList();
            if (stiffenerRefs.Count != 0)
            {
                CmdSetStiffenerNames.setStiffenerNames(stiffenerRefs, doc);
            }
        }
        #endregion


        /// <summary>
        /// Scene names already handled are skipped, so each distinct name inserts its block once
        /// and is arranged against sceneRefs, which may be null.
        /// </summary>
        internal static Dictionary<string, CmdMake2dAuto.sceneScaleInfo> getAutoSceneInfo(List<string> sceneNames,
                  List<ObjRef> sceneRefs = null)
        {

            Dictionary<string, CmdMake2dAuto.sceneScaleInfo> autoSceneInfos = new Dictionary<string, CmdMake2dAuto.sceneScaleInfo>();
            foreach (string sceneName in sceneNames)
            {
                if (autoSceneInfos.Keys.Contains(sceneName))
                {
                    continue;
                }
                var scaleObjs = csMethods.InsertBlock(sceneName);

                #region arrange positions
                reArrangeScaleObjs(ref scaleObjs, sceneRefs, sceneName,
                        Properties.Settings.Default.getPartSectionsRefLine);

                #endregion
                // Every entry copies the current settings values, so scenes from one call differ
                // only in their inserted scale objects.
                autoSceneInfos.Add(sceneName, new CmdMake2dAuto.sceneScaleInfo()
                {
                    scaleObjs = scaleObjs,
                    diagram = Properties.Settings.Default.Diagram,
                    scale = Properties.Settings.Default.Scale,
                    length = Properties.Settings.Default.Length,
                    beam = Properties.Settings.Default.Beam,
                    height = Properties.Settings.Default.Height,
                    draught = Properties.Settings.Default.Draught,
                    refLineHeight = Properties.Settings.Default.RefLineHeight,
                    padding = Properties.Settings.Default.Padding,
                    frameSp = Properties.Settings.Default.FrameSpacing,
                    drawDraught = Properties.Settings.Default.drawDraught,
                    drawRefLine = Properties.Settings.Default.drawRefLine,
                    drawBaseline = Properties.Settings.Default.drawBaseline
                });
            }
            return autoSceneInfos;
        }

    }
}
