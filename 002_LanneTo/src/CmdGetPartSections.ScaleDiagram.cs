/*
 * Moves the annotation objects around a generated 2D section drawing so they fit the extent of the
 * drawn scene, and drives the generation of those scenes. reArrangeScaleObjs finds the drawing's
 * annotations by their NDDrawingObjectType user string or object name. It then deletes the
 * reference-line set, leaves everything as is, or rebuilds the reference line from the scene's
 * bounding box and moves the frame lines, level texts and title texts to match. Plan scenes that
 * have no reference line only get their title texts centred, by ArrangeTitleTexts. Frame lines are
 * handed to UpdateFRLinesOnRefLine, which aligns them to the line and deletes those that fall off
 * it, shrinking the by-ref scaleObjs array so the caller sees the removals. saveScenes makes one
 * 2D scene per group of planar parts and then restores the saved view.
 */
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using Rhino.UI;
using System.Linq;
using Rhino.DocObjects;
using ClipperManager;

namespace LanneTo {
    public partial class CmdGetPartSections : Command {

        /// <summary>
        /// Changes both the document objects and scaleObjs; status selects the mode, where "Manual"
        /// keeps the layout, "Off" strips the reference-line set and any other value rebuilds it
        /// from the scene extent.
        /// </summary>
        internal static void reArrangeScaleObjs(ref RhinoObject[] scaleObjs, List<ObjRef> sceneRefs, string sceneName, string status) {
            if (sceneRefs == null) return;

            if (status == "Manual") {
                return;
            }
            if (status == "Off") {
                // The four NDDrawingObjectType values cover the reference line, its frame lines
                // and both kinds of text, so "Off" removes the whole reference annotation set
                // together.
                List<RhinoObject> referenceLineRhinoObjects = scaleObjs.Where(r => r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceLine"
                | r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceLineText"
                | r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceFrameLine"
                | r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceFrameLineText").ToList();

                // The array is trimmed before the deletes, so the caller's array never holds
                // objects that were just deleted from the document.
                scaleObjs = scaleObjs.Except(referenceLineRhinoObjects).ToArray();

                foreach (RhinoObject rhinoObject in referenceLineRhinoObjects) {
                    RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(rhinoObject.Id), true, true);
                }
            }
            else {
                RhinoObject reflineRhObj = scaleObjs.Where(r => r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceLine").FirstOrDefault();

                // Without a reference line there is nothing to align; only scenes named with the
                // TOP prefix still get their title texts centred.
                if (reflineRhObj == null) {

                    if (sceneName.StartsWith("TOP")) {
                        ArrangeTitleTexts(ref scaleObjs, sceneRefs);
                    }
                    return;
                }

                // The extent is the union of the bounding boxes of every scene object's geometry.
                BoundingBox sceneBbox = BoundingBox.Empty;

                foreach (ObjRef item in sceneRefs) {
                    sceneBbox.Union(item.Geometry().GetBoundingBox(true));
                }

                // In the Piping configuration the clipping-plane box replaces the geometry extent;
                // if reading it throws, the failure is logged and the geometry extent is kept.
                if (LanneTo.Properties.Settings.Default.configuration == "Piping") {
                    try {
                        sceneBbox = csCPManager.GetClipPlanesBBox();
                    }
                    catch {
                        csLogger.log("FAILED TO RECEIVE CLIPPING PLANE VALUES FOR DRAWING AUTO SIZE!");
                    }
                }

                // Section views draw model Z as drawing Y, so the texts go 200 above the top of
                // the scene and the level line goes below its bottom.
                double refLineYVal = sceneBbox.Max.Z + 200;
                // The C# remainder takes the sign of the dividend, so the level is truncated
                // toward zero to a multiple of 250: Min.Z 1130 gives 930 % 250 = 180 and a level
                // of 750, while Min.Z -130 gives -330 % 250 = -80 and a level of -250.
                double halfYearVal = (sceneBbox.Min.Z - 200) % 250;
                double centerYearVal = (sceneBbox.Min.Z - 200) - halfYearVal;

                double refLineStartX = 0;
                double refLineEndX = 0;

                Point3d frTextPt = Point3d.Unset;

                // Front and back views draw model Y mirrored, so the line runs from -Max.Y to
                // -Min.Y.
                if (sceneName.StartsWith("FRO") || sceneName.StartsWith("BAC")
                    || sceneName.StartsWith("FR")) {
                    refLineStartX = -sceneBbox.Max.Y;
                    refLineEndX = -sceneBbox.Min.Y;
                    frTextPt = new Point3d(-sceneBbox.Max.Y + ((sceneBbox.Max.Y - sceneBbox.Min.Y) / 2), refLineYVal, 0);
                }
                else if (sceneName.StartsWith("POR")) {
                    // Port views keep model X as is, so the line runs from Min.X to Max.X with the
                    // title point at its middle.
                    refLineStartX = sceneBbox.Min.X;
                    refLineEndX = sceneBbox.Max.X;
                    frTextPt = new Point3d(sceneBbox.Min.X + ((sceneBbox.Max.X - sceneBbox.Min.X) / 2), refLineYVal, 0);
                }
                else if (sceneName.StartsWith("STB")) {
                    // Starboard views mirror X, so the line runs from -Min.X to -Max.X and the
                    // title midpoint is taken on the negated side.
                    refLineStartX = -sceneBbox.Min.X;
                    refLineEndX = -sceneBbox.Max.X;
                    frTextPt = new Point3d(-sceneBbox.Min.X - ((sceneBbox.Max.X - sceneBbox.Min.X) / 2), refLineYVal, 0);
                }
                else if (sceneName.StartsWith("CL")) {
                    // Centre-line scenes follow the port layout when the name ends in PS and the
                    // mirrored starboard layout otherwise.
                    if (sceneName.EndsWith("PS")) {
                        refLineStartX = sceneBbox.Min.X;
                        refLineEndX = sceneBbox.Max.X;
                        frTextPt = new Point3d(sceneBbox.Min.X + ((sceneBbox.Max.X - sceneBbox.Min.X) / 2), refLineYVal, 0);
                    }
                    else {
                        refLineStartX = -sceneBbox.Min.X;
                        refLineEndX = -sceneBbox.Max.X;
                        frTextPt = new Point3d(-sceneBbox.Min.X - ((sceneBbox.Max.X - sceneBbox.Min.X) / 2), refLineYVal, 0);
                    }
                }

                // The new reference line is horizontal at the rounded level, spanning the scene's
                // horizontal extent for this view direction.
                Curve autoRefLine = new Line(new Point3d(refLineStartX, centerYearVal, 0), new Point3d(refLineEndX, centerYearVal, 0)).ToNurbsCurve();

                RhinoDoc doc = RhinoDoc.ActiveDoc;

                if (autoRefLine == null) return;
                // Replacing the geometry under the existing Id keeps the object's attributes,
                // including its NDDrawingObjectType tag.
                doc.Objects.Replace(reflineRhObj.Id, autoRefLine);

                // BoundingBox.Unset turns off the extent filter in UpdateFRLinesOnRefLine, so
                // frame lines are dropped only when they miss the new line.
                UpdateFRLinesOnRefLine(ref scaleObjs, autoRefLine, frTextPt, centerYearVal, BoundingBox.Unset);

                RhinoObject refNumYearText = scaleObjs.Where(r => r.Attributes.Name == "y11").FirstOrDefault();


                // The texts named y11 and y22 each move to whichever end of the new line lies
                // nearer to their current origin, raised by 40, which keeps them on the side of
                // the line where they already sat.
                if (refNumYearText != null) {


                    RhinoObject refNumYearTextTitle = scaleObjs.Where(r => r.Attributes.Name == "y22").FirstOrDefault();

                    Point3d yearTxtPt = ((refNumYearText as TextObject).TextGeometry as AnnotationBase).Plane.Origin;
                    Point3d yearTxtTitlePt = ((refNumYearTextTitle as TextObject).TextGeometry as AnnotationBase).Plane.Origin;

                    // On a tie in distance the start point is used.
                    Point3d yearTxtTransformPt = yearTxtPt.DistanceTo(autoRefLine.PointAtStart) > yearTxtPt.DistanceTo(autoRefLine.PointAtEnd) ? autoRefLine.PointAtEnd : autoRefLine.PointAtStart;
                    Point3d yearTxtTitleTransformPt = yearTxtTitlePt.DistanceTo(autoRefLine.PointAtStart) > yearTxtTitlePt.DistanceTo(autoRefLine.PointAtEnd) ? autoRefLine.PointAtEnd : autoRefLine.PointAtStart;

                    yearTxtTransformPt += new Point3d(0, 40, 0);
                    yearTxtTitleTransformPt += new Point3d(0, 40, 0);

                    ((refNumYearText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(yearTxtTransformPt, Vector3d.XAxis, Vector3d.YAxis);
                    refNumYearText.CommitChanges();

                    ((refNumYearTextTitle as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(yearTxtTitleTransformPt, Vector3d.XAxis, Vector3d.YAxis);
                    refNumYearTextTitle.CommitChanges();

                }

                RhinoObject refLinePartText = scaleObjs.Where(r => r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceLineText").FirstOrDefault();
                Point3d refLiText = ((refLinePartText as TextObject).TextGeometry as AnnotationBase).Plane.Origin;
                // The part text goes 40 above the line midpoint and is then snapped in X to a
                // frame position.
                Point3d refMidPart = autoRefLine.PointAtNormalizedLength(0.5) + new Point3d(0, 40, 0);

                double closestFramePos = csFramePositionHandler.getClosestFramePosition(refMidPart.X);
                // Starboard scenes use mirrored X, so the position is negated before the frame
                // lookup and the result is negated back.
                if (sceneName.StartsWith("STB") || (sceneName.StartsWith("CL") && sceneName.EndsWith("STB"))) {
                    closestFramePos = -csFramePositionHandler.getClosestFramePosition(-refMidPart.X);
                }
                // For example, with a closest frame at 3200 the text origin X becomes 3250.
                refMidPart.X = closestFramePos + 50;
                ((refLinePartText as TextObject).TextGeometry as AnnotationBase).Text = $"{Convert.ToInt32(centerYearVal)} A.B.";
                ((refLinePartText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(refMidPart, Vector3d.XAxis, Vector3d.YAxis);
                refLinePartText.CommitChanges();


                // First() throws if any of these three title texts is missing, so every drawing
                // that reaches this point needs objects named ScaleText, Looking and SECTION.
                RhinoObject scaleText = scaleObjs.Where(r => r.Attributes.Name == "ScaleText").First();
                RhinoObject lookingText = scaleObjs.Where(r => r.Attributes.Name == "Looking").First();

                RhinoObject sectionText = scaleObjs.Where(r => r.Attributes.Name == "SECTION").First();


                RhinoObject reflineTopTextVert = scaleObjs.Where(r => r.Attributes.GetUserString("NDDrawingObjectType") == "CenterLine").FirstOrDefault();
                RhinoObject reflineTopText = scaleObjs.Where(r => r.Attributes.GetUserString("NDDrawingObjectType") == "CenterLineTextTop").FirstOrDefault();
                // With a vertical centre line, its lower-Y end stays fixed and the line is
                // stretched to the title height; the title texts then move by the same vector as
                // the line's upper-Y end, so their offset from that end is kept.
                if(reflineTopTextVert != null) {
                    Curve refLinetTextVerLine = reflineTopTextVert.Geometry as Curve;
                    // "TopEnd" is the end with the smaller Y, and "BottomEnd" is the end with the
                    // larger Y.
                    Point3d refLinetTextVerLineTopEnd = refLinetTextVerLine.PointAtStart.Y > refLinetTextVerLine.PointAtEnd.Y ? refLinetTextVerLine.PointAtEnd : refLinetTextVerLine.PointAtStart;
                    Point3d refLinetTextVerLineBottomEnd = refLinetTextVerLine.PointAtStart.Y > refLinetTextVerLine.PointAtEnd.Y ? refLinetTextVerLine.PointAtStart : refLinetTextVerLine.PointAtEnd;
                    Point3d drawingLineTopEnd = new Point3d(refLinetTextVerLineTopEnd.X, refLineYVal, refLinetTextVerLineTopEnd.Z);
                    doc.Objects.Replace(reflineTopTextVert.Id, new Line(refLinetTextVerLineTopEnd, drawingLineTopEnd).ToNurbsCurve());
                    Vector3d verLineTxtTransformVec = drawingLineTopEnd - refLinetTextVerLineBottomEnd;
                    ((reflineTopText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((reflineTopText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + verLineTxtTransformVec, Vector3d.XAxis, Vector3d.YAxis);
                    reflineTopText.CommitChanges();

                    ((scaleText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((scaleText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + verLineTxtTransformVec, Vector3d.XAxis, Vector3d.YAxis);
                    scaleText.CommitChanges();

                    ((lookingText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((lookingText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + verLineTxtTransformVec, Vector3d.XAxis, Vector3d.YAxis);
                    lookingText.CommitChanges();

                    ((sectionText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((sectionText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + verLineTxtTransformVec, Vector3d.XAxis, Vector3d.YAxis);
                    sectionText.CommitChanges();
                }
                else {
                    // With no centre line, the shift moves the ScaleText origin exactly onto the
                    // centred title point, and Looking and SECTION move by the same vector, which
                    // keeps their spacing relative to ScaleText.
                    Vector3d textTransformVector = frTextPt - ((scaleText as TextObject).TextGeometry as AnnotationBase).Plane.Origin;
                    ((scaleText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((scaleText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + textTransformVector, Vector3d.XAxis, Vector3d.YAxis);
                    scaleText.CommitChanges();

                    ((lookingText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((lookingText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + textTransformVector, Vector3d.XAxis, Vector3d.YAxis);
                    lookingText.CommitChanges();

                    ((sectionText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((sectionText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + textTransformVector, Vector3d.XAxis, Vector3d.YAxis);
                    sectionText.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Plan-view version of the title layout: model Y is drawing Y here, so the box's Y range
        /// is used and the texts are centred above it. Any exception, including a missing title
        /// text or a failed clipping-plane read, is swallowed and leaves the layout partly updated.
        /// </summary>
        private static void ArrangeTitleTexts(ref RhinoObject[] scaleObjs, List<ObjRef> sceneRefs) {

            try {

                BoundingBox sceneBbox = BoundingBox.Empty;

                foreach (ObjRef item in sceneRefs) {
                    sceneBbox.Union(item.Geometry().GetBoundingBox(true));
                }

                if (LanneTo.Properties.Settings.Default.configuration == "Piping") {
                    sceneBbox = csCPManager.GetClipPlanesBBox();
                }

                // Same offsets as in section views, but taken from Y: texts go 200 above Max.Y and
                // the level is truncated toward zero to a multiple of 250.
                double refLineYVal = sceneBbox.Max.Y + 200;
                double halfYearVal = (sceneBbox.Min.Y - 200) % 250;
                double centerYearVal = (sceneBbox.Min.Y - 200) - halfYearVal;

                double refLineStartX = 0;
                double refLineEndX = 0;

                Point3d frTextPt = Point3d.Unset;

                refLineStartX = sceneBbox.Min.X;
                refLineEndX = sceneBbox.Max.X;
                frTextPt = new Point3d(sceneBbox.Min.X + ((sceneBbox.Max.X - sceneBbox.Min.X) / 2), refLineYVal, 0);

                RhinoObject scaleText = scaleObjs.Where(r => r.Attributes.Name == "ScaleText").First();
                RhinoObject lookingText = scaleObjs.Where(r => r.Attributes.Name == "Looking").First();

                RhinoObject sectionText = scaleObjs.Where(r => r.Attributes.Name == "SECTION").First();

                // The whole shift is measured on ScaleText; Looking and SECTION move by the same
                // vector, so all three keep their spacing.
                Vector3d textTransformVector = frTextPt - ((scaleText as TextObject).TextGeometry as AnnotationBase).Plane.Origin;
                ((scaleText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((scaleText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + textTransformVector, Vector3d.XAxis, Vector3d.YAxis);
                scaleText.CommitChanges();

                ((lookingText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((lookingText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + textTransformVector, Vector3d.XAxis, Vector3d.YAxis);
                lookingText.CommitChanges();

                ((sectionText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((sectionText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + textTransformVector, Vector3d.XAxis, Vector3d.YAxis);
                sectionText.CommitChanges();


                // Only Piping drawings realign frame lines here. The first element of scaleObjs
                // stands in as the reference curve, and the scene box is passed so that frame
                // lines outside its X range get removed.
                if (LanneTo.Properties.Settings.Default.configuration == "Piping") {
                    UpdateFRLinesOnRefLine(ref scaleObjs, (scaleObjs[0].Geometry as Curve), frTextPt, centerYearVal, sceneBbox);
                }

            }
            catch {

            }
        }

        /// <summary>
        /// Each ReferenceFrameLine is matched to its texts through an equal NDDrawingObjectIndex
        /// user string. The refLineYVal parameter receives the rounded level value from both
        /// callers.
        /// </summary>
        private static void UpdateFRLinesOnRefLine(ref RhinoObject[] scaleObjs, Curve autoRefLine, Point3d titlePt, double refLineYVal, BoundingBox bb) {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            List<RhinoObject> frLines = scaleObjs.Where(r => r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceFrameLine").ToList();
            // With no frame lines the method returns early and the array is left unchanged.
            if (frLines.Count == 0) return;
            List<RhinoObject> frSTexts = scaleObjs.Where(r => r.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceFrameLineText").ToList();

            List<RhinoObject> removeObjs = new List<RhinoObject>();

            foreach (RhinoObject frLineObj in frLines) {
                Curve frLine = frLineObj.Geometry as Curve;

                // The shift is vertical only and moves the frame line's midpoint to the Y of the
                // reference line's midpoint.
                Vector3d transformVec = new Vector3d(0, autoRefLine.PointAtNormalizedLength(0.5).Y - (frLineObj.Geometry as Curve).PointAtNormalizedLength(0.5).Y, 0);
                string objIndex = frLineObj.Attributes.GetUserString("NDDrawingObjectIndex");
                doc.Objects.Transform(frLineObj, Transform.Translation(transformVec), true);
                // frLine is the curve taken before the document transform, so it is translated by
                // the same vector to keep the later position and intersection checks in step with
                // the moved object.
                frLine.Translate(transformVec);
                frLineObj.CommitChanges();

                // Piping frame lines are rebuilt as vertical lines from 250 below the level up to
                // the title height, at the line's start X. The first matching text goes to the
                // bottom end and the last matching text goes to the top end.
                if (frLineObj.Attributes.GetUserString("NDIsPipingFrameLine") == "true") {
                    doc.Objects.Replace(frLineObj.Id, new Line(new Point3d(frLine.PointAtStart.X, refLineYVal - 250, 0), new Point3d(frLine.PointAtStart.X, titlePt.Y, 0)).ToNurbsCurve());
                    frLineObj.CommitChanges();
                    RhinoObject frSTextDepth = frSTexts.Where(r => r.Attributes.GetUserString("NDDrawingObjectIndex") == objIndex).First();
                    ((frSTextDepth as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(new Point3d(frLine.PointAtStart.X, refLineYVal - 250, 0), Vector3d.XAxis, Vector3d.YAxis);
                    frSTextDepth.CommitChanges();
                    RhinoObject frSText = frSTexts.Where(r => r.Attributes.GetUserString("NDDrawingObjectIndex") == objIndex).Last();
                    ((frSText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(new Point3d(frLine.PointAtStart.X, titlePt.Y, 0), Vector3d.XAxis, Vector3d.YAxis);
                    frSText.CommitChanges();
                }
                else {
                    // Other frame lines carry their first matching text by the same vertical
                    // shift.
                    RhinoObject frSText = frSTexts.Where(r => r.Attributes.GetUserString("NDDrawingObjectIndex") == objIndex).First();
                    ((frSText as TextObject).TextGeometry as AnnotationBase).Plane = new Plane(((frSText as TextObject).TextGeometry as AnnotationBase).Plane.Origin + transformVec, Vector3d.XAxis, Vector3d.YAxis);
                    frSText.CommitChanges();
                }

                // The intersection test uses a tolerance of 0.1 and checks whether the shifted
                // frame line meets the reference line at all.
                CurveIntersections intersections = Intersection.CurveCurve(autoRefLine, frLine, 0.1, 0.1);

                // When a box is given, any line whose start X lies outside the box's X range is
                // dropped with all its texts. The continue keeps it from being added a second time
                // by the intersection check below.
                if (!bb.Equals(BoundingBox.Unset)) {
                    
                    if(bb.Min.X > frLine.PointAtStart.X || bb.Max.X < frLine.PointAtStart.X) {
                        removeObjs.Add(frLineObj);
                        removeObjs.AddRange(frSTexts.Where(r => r.Attributes.GetUserString("NDDrawingObjectIndex") == objIndex).ToList());
                        continue;
                    }
                }

                // A frame line that misses the reference line is removed along with every text
                // that shares its index.
                if (intersections.Count == 0) {
                    removeObjs.Add(frLineObj);
                    removeObjs.AddRange(frSTexts.Where(r => r.Attributes.GetUserString("NDDrawingObjectIndex") == objIndex).ToList());
                }
                
            }

            // The array is updated before the objects are deleted from the document, so later
            // lookups in the callers skip the removed objects.
            scaleObjs = scaleObjs.Except(removeObjs).ToArray();

            foreach (RhinoObject removeObj in removeObjs) {
                var deleted = doc.Objects.Delete(new ObjRef(removeObj.Id), true, true);
            }

            // The frame-line RhinoObject references gathered at the start are disposed once all
            // replacements and deletions are finished.
            foreach (RhinoObject frLineObj in frLines) {
                frLineObj.Dispose();
            }
        }

        /// <summary>
        /// The current view settings are captured first and reapplied at the end, so generating the
        /// scenes leaves the user's view as it was.
        /// </summary>
        internal static void saveScenes(ObjRef[] partRefs, ObjRef[] getScenePartRefs, int padding, ref csDrawingData drawingData) {
            csViewInfo viewInfo = csViewHandler.GetViewInfo();
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            // The part names are set before the height scan and scene generation, and drawingData
            // is passed by ref so those changes reach the caller.
            setPartNameAttrs(ref partRefs, ref drawingData);
            int maxHeight = getMaxHeight(partRefs);

            using (steelerEntities dbContext = new steelerEntities()) {

                // Each returned tuple describes one planar group: Item2 supplies the part used for
                // the scene name, and Item3 holds the group's parts.
                var planePartRefs = getPlanePartRefs(getScenePartRefs, dbContext, doc);

                foreach (var item in planePartRefs) {

                    // The first part of the group becomes the planar reference in drawingData
                    // before its scene is made.
                    drawingData.PlanarRefPartID = item.Item3[0].Object().Attributes.GetUserString("PartID");

                    // The auto name feeds the scale info, the bounding box values and the
                    // Make2dScene call, so all three match the same scene.
                    string autoName = getAutoSceneName(item.Item2.First(), item.Item3, padding);
                    var autoScaleInfo = getAutoSceneInfo(new List<string> { autoName }, partRefs.ToList());
                    var autoBBox = getAutoSceneBBoxVals(autoName, maxHeight);
                    CmdMake2dAuto.Make2dScene(doc, autoName, autoScaleInfo, "", partRefs.ToList(), autoBBox, drawingData);

                }
            }
            csViewHandler.ApplyViewInfo(viewInfo);
        }
    }
}
