/*
 * Labels structural parts in a Rhino drawing and edits those labels. Selected section curves are
 * filtered down to the structure types enabled for the project and for the diagram type read from
 * the nearest text named SECTION. Parts from the part list that have no matching text in the
 * document are reported as missing. Labels are drawn as a leader or text for the first label, a
 * closed outline around it and a smaller second text below it, and these objects are linked
 * through user strings that transformLabels and filterLabelObjs read back. Sizes scale with the
 * current dimension style's DimensionScale, which controlManualScale can switch, and seam and
 * extension markers are block instances whose definitions are created once from serialized
 * geometry and then reused by name.
 */
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace LanneTo.Logic.Handlers
{
    /// <summary>
    /// Holds only static members. The state they share is the active document, Settings.Default and
    /// the scales list.
    /// </summary>
    class csStructureLabelingHandler
    {

        #region FilterRefs

        /// <summary>
        /// Replaces sectionRefs with only those refs whose layer full path contains the name of an
        /// enabled structure type. The match is by substring, so an enabled name "BEAM" keeps a
        /// curve on any layer whose path contains "BEAM". If no diagram type is found, the array is
        /// left unchanged. If the project has no enabled types for that diagram, the array becomes
        /// empty.
        /// </summary>
        internal static void filterSectionRefsWRTTypeFilters(ref ObjRef[] sectionRefs, RhinoDoc doc)
        {
            int projectID = Settings.Default.projectDbID;

            // The diagram type is taken from the SECTION text object nearest the first curve in
            // the selection. An ID of -1 means that no such text exists.
            csDiagramType diagramType = getDiagramId(doc, sectionRefs);
            if (diagramType.ID == -1)
            {
                csLogger.msgBox($"FAILED TO FIND TEXT OBJECT NAMED 'SECTION' TO GET DIAGRAM TYPE!");
                return;
            }


            List<csDiagramPartType> enabledTypes = repoDiagramPartType.getDiagramTypes(projectID, diagramType.ID);
            List<string> enabledStructureNames = enabledTypes.Where(r => r.isEnabled == true).Select(r => r.structureTypeName).ToList();
            if (enabledStructureNames.Count == 0)
            {
                csLogger.msgBox($"There is no structure type selected for this project '{Settings.Default.projectName}' and diagram type '{diagramType.Name}' ! Please enable structure types from settings.");

                // The array is emptied so that the caller has nothing left to label.
                sectionRefs = new ObjRef[0];
                return;
            }
            List<ObjRef> outList = new List<ObjRef>();
            foreach (ObjRef objRef in sectionRefs)
            {
                foreach (string enabledStructType in enabledStructureNames)
                {
                    // The break after a match adds each ref at most once, even when several
                    // enabled names occur in its layer path.
                    if (doc.Layers[objRef.Object().Attributes.LayerIndex].FullPath.Contains(enabledStructType))
                    {
                        outList.Add(objRef);
                        break;
                    }
                }
            }
            // The user is warned here, but sectionRefs is still replaced, with an empty array.
            if (outList.Count == 0)
            {
                csLogger.msgBox("Structure type(s) in selected curve(s) are not enabled to set part information! Please enable them from settings.");
            }

            sectionRefs = outList.ToArray();
        }
        /// <summary>
        /// Returns the parts that have no label in the drawing, together with the project name and
        /// the block prefixes of the remaining parts. The project is looked up by company and by
        /// part names. The parts of the document's blocks are then loaded, optionally narrowed to
        /// parts drawn in this document, and removed wherever some text or leader in the document
        /// already names them.
        /// </summary>
        internal static (List<csPart>, string, List<string>) getMissingParts(RhinoDoc doc)
        {

            string companyName = repoCompany.getCompanyName();

            // The project is identified from the NDPartName values of at most 40 objects whose
            // NDLabel2 contains "PL". The & operator evaluates both GetUserString checks before
            // the Contains call runs.
            ProjectList projectList = repoSteelerPartList.getProject(companyName, doc.Objects.Where(r => r.Attributes.GetUserString("NDPartName") != null & r.Attributes.GetUserString("NDLabel2") != null).Where(r => r.Attributes.GetUserString("NDLabel2").Contains("PL")).Take(40).Select(r => r.Attributes.GetUserString("NDPartName")).ToList());
            List<string> blocks = getBlockListOfParts(doc);


            List<csPart> partList = repoSteelerPartList.getPartObjectsOfBlocks(projectList.ID, blocks);
            // With "OnlyDrawingParts", parts whose PartID is on no curve in the document are
            // dropped before the comparison.
            if (Settings.Default.controlMissingPartsControlType== "OnlyDrawingParts")
                RemoveNotInDocParts(ref partList, doc);

            // The block list is rebuilt from the surviving parts, so the returned blocks match the
            // filtered part list rather than every prefix found in the document.
            blocks = partList.Select(r => r.Block).Distinct().ToList();

            List<string> structureTexts = getStructureTexts(doc);

            // A part counts as labelled when some text equals its PartID exactly.
            List<csPart> missingPartList = partList.Except(partList.Where(r => structureTexts.Contains(r.PartID))).ToList();
            // This second pass also treats a part as labelled when a text equals Block + "-" +
            // PartNumber, for example Block "B12" with PartNumber "5" matches "B12-5". Otherwise
            // the PartNumber alone is compared, with null handled as an empty string.
            if (Settings.Default.controlMissingPartsWithBlock == "Yes")
                missingPartList = missingPartList.Except(missingPartList.Where(r => structureTexts.Contains(r.Block + "-" + r.PartNumber))).ToList();
            else
                missingPartList = missingPartList.Except(missingPartList.Where(r => structureTexts.Contains(r.PartNumber??""))).ToList();


            return (missingPartList,projectList.ProjectName, blocks);
        }

        /// <summary>
        /// Keeps only the parts whose PartID appears as the NDPartName of a curve object in the
        /// document. Blank names are ignored.
        /// </summary>
        private static void RemoveNotInDocParts(ref List<csPart> parts, RhinoDoc doc)
        {
            List<string> partIDs = doc.Objects.FindByObjectType(ObjectType.Curve).Select(r => r.Attributes.GetUserString("NDPartName")).Where(r => !string.IsNullOrWhiteSpace(r)).Distinct().ToList();
            parts =parts.Where(r => partIDs.Contains(r.PartID)).ToList();
        }

        /// <summary>
        /// Collects the plain text of every text object and of every leader. Spaces are stripped
        /// from leader texts but not from text objects, so a text object must match a part name
        /// exactly, spaces included.
        /// </summary>
        private static List<string> getStructureTexts(RhinoDoc doc)
        {
            List<string> initTexts = doc.Objects.Where(r => r is TextObject)
                .Where(r => (r as TextObject).TextGeometry != null)
                .Select(r => (r as TextObject).TextGeometry.Text).ToList();

            initTexts.AddRange(doc.Objects.Where(r => r is LeaderObject).Select(r => ((LeaderObject)r as LeaderObject).AnnotationGeometry.Text.Replace(" ", "")).ToList());
            return initTexts;
        }

        /// <summary>
        /// Returns each distinct first segment of the NDPartName values split on '-'. For example
        /// "B12-5" gives "B12", and a name without '-' is kept whole.
        /// </summary>
        private static List<string> getBlockListOfParts(RhinoDoc doc)
        {

            return doc.Objects.Where(r =>  r.Attributes.GetUserString("NDPartName") != null ).Select(r => r.Attributes.GetUserString("NDPartName").Split('-').FirstOrDefault() ).Distinct().Where(r => !string.IsNullOrWhiteSpace(r)).ToList();
        }

        /// <summary>
        /// Finds the text object named SECTION that lies closest to the bounding-box center of the
        /// first curve in sectionRefs. Its insertGroup user string is used as the lookup key when
        /// present, and its text otherwise.
        /// </summary>
        private static csDiagramType getDiagramId(RhinoDoc doc, ObjRef[] sectionRefs)
        {
            Point3d boundCenter = sectionRefs.Where(r => r.Curve() != null).FirstOrDefault().Geometry().GetBoundingBox(true).Center;

            RhinoObject textObj = doc.Objects.FindByObjectType(ObjectType.AnyObject)
                .Where(r => r is TextObject)
                .Where(r => r.Name == "SECTION")
                .OrderBy(r => r.Geometry.GetBoundingBox(true).Center.DistanceTo(boundCenter)).FirstOrDefault();

            // This sentinel, with ID -1, is the value filterSectionRefsWRTTypeFilters checks for.
            if (textObj == null) return new csDiagramType()
            {
                ID = -1,
                Name = "Unknown"
            };

            string insertGroup = textObj.Attributes.GetUserString("insertGroup");
            string Text = (textObj as TextObject).TextGeometry.Text;
            if (insertGroup != null)
                return repoDiagramType.GetObject(insertGroup);
            else
                return repoDiagramType.GetObject(Text);
        }

        #endregion

        /// <summary>
        /// Inserts the BlockIntSeamPointIcon block at the seam end point in the active document.
        /// The block is rotated by mapping the world XY plane onto the plane chosen from the seam
        /// direction.
        /// </summary>
        internal static void addBlockSeamIcon(Point3d seamStartPt, Point3d seamEndPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            var iDef = getBlockIntSeamBlockDefinition(doc);

            Plane iPlane = getBlockIntSeamPlane(seamStartPt, seamEndPt);

            Guid newBlockGuid = doc.Objects.AddInstanceObject(iDef.Index, Transform.PlaneToPlane(Plane.WorldXY, iPlane));
        }

        /// <summary>
        /// Picks a plane at the seam end point, with its axes rotated to match the seam direction.
        /// Any orientation other than "Horizontal" is treated as vertical.
        /// </summary>
        private static Plane getBlockIntSeamPlane(Point3d seamStartPt, Point3d seamEndPt)
        {
            var line = (new Line(seamStartPt, seamEndPt)).ToNurbsCurve();
            string lineOrientation = csMethods.getOrientation(line.PointAtNormalizedLength(0.5), line);

            if (lineOrientation == "Horizontal")
            {
                // Toward -X the plane is the world rotated 90 degrees counter-clockwise (X to +Y).
                // Toward +X it is rotated 90 degrees clockwise.
                if(seamStartPt.X > seamEndPt.X)//-X
                {
                    return new Plane(seamEndPt, Vector3d.YAxis, -Vector3d.XAxis);
                }
                else//+X
                {
                    return new Plane(seamEndPt, -Vector3d.YAxis, Vector3d.XAxis);
                }
            }
            else
            {
                // Toward -Y the world is turned 180 degrees. Toward +Y the world axes are used
                // unchanged.
                if(seamStartPt.Y > seamEndPt.Y)//-Y
                {
                    return new Plane(seamEndPt, -Vector3d.XAxis, -Vector3d.YAxis);
                }
                else//+Y
                {
                    return new Plane(seamEndPt, Vector3d.XAxis, Vector3d.YAxis);
                }
            }


        }

        /// <summary>
        /// Returns the SeamPointIcon block definition, creating it only on first use. The
        /// serialized record is deserialized into a map from geometry to attributes, added as a
        /// definition with its base point at the origin, and then found again by name.
        /// </summary>
        internal static InstanceDefinition getSeamBlockDefinition(RhinoDoc doc)
        {
            var iDef = doc.InstanceDefinitions.Find("SeamPointIcon");
            if (iDef != null)
                return iDef;

            using (var ctx = new draftingEntities())
            {

                var blockSerialized = ctx.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "Icon" & r.Name == "SeamPoint").FirstOrDefault();

                var iDictionary = csMethods.DeserializeFromBytes(blockSerialized.Data) as Dictionary<GeometryBase, ObjectAttributes>;

                int idefIndex = doc.InstanceDefinitions.Add("SeamPointIcon", "", Point3d.Origin, iDictionary.Keys, iDictionary.Values);

                // The definition is looked up again by name to return the InstanceDefinition
                // object rather than its index.
                return doc.InstanceDefinitions.Find("SeamPointIcon");
            }
        }
        /// <summary>
        /// Same scheme as getSeamBlockDefinition, but for the BlockIntSeamPointIcon definition that
        /// addBlockSeamIcon inserts.
        /// </summary>
        internal static InstanceDefinition getBlockIntSeamBlockDefinition(RhinoDoc doc)
        {

            var iDef = doc.InstanceDefinitions.Find("BlockIntSeamPointIcon");
            if (iDef != null)
                return iDef;

            using (var ctx = new draftingEntities())
            {
                var blockSerialized = ctx.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "Icon" & r.Name == "BlockIntSeamPoint").FirstOrDefault();

                var iDictionary = csMethods.DeserializeFromBytes(blockSerialized.Data) as Dictionary<GeometryBase, ObjectAttributes>;

                int idefIndex = doc.InstanceDefinitions.Add("BlockIntSeamPointIcon", "", Point3d.Origin, iDictionary.Keys, iDictionary.Values);

                return doc.InstanceDefinitions.Find("BlockIntSeamPointIcon");
            }
        }

        /// <summary>
        /// Marks a block extension in the active document with a leader that has blank text from
        /// the start point to the end point, plus a text showing the configured extension value
        /// near the end point. The dimension style is switched first, using the scale selected in
        /// the settings.
        /// </summary>
        internal static void addBlockExtensionInfo(Point3d extStartPt, Point3d extEndPt)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            csMethods.GetLookingToText(extStartPt, true, null);
            // blockIntScaleIndex indexes the scales list. An index that selects "Auto" leaves the
            // current style unchanged.
            controlManualScale(doc, csStructureLabelingHandler.scales[Settings.Default.blockIntScaleIndex]);
            // The end point is repeated as the third leader point, so the leader's path stops at
            // extEndPt.
            doc.Objects.AddLeader(" " , Plane.WorldXY,new List<Point2d>() { new Point2d(extStartPt), new Point2d(extEndPt), new Point2d(extEndPt) });

            var(iPlane, doubleJustification) = getExtValTextPlane(extStartPt, extEndPt);

            string extText = getExtText(Settings.Default.blockIntExtValue);

            // The text is created at a fixed height of 2, with the plane and justification chosen
            // by getExtValTextPlane.
            doc.Objects.AddText(extText, iPlane, 2, "Arial", false, false, doubleJustification);
            doc.Views.Redraw();
        }

        /// <summary>
        /// Formats the extension value with a sign for positive numbers and without decimals for
        /// whole numbers. For example 3.0 gives "+3", 2.5 gives "+2.5", -4.0 gives "-4" and 0 gives
        /// "0". Fractions use the current culture's ToString.
        /// </summary>
        private static string getExtText(double blockIntExtValue)
        {
            if (blockIntExtValue > 0)
            {
                if (blockIntExtValue % 1 == 0)
                {
                    return "+" + Convert.ToInt32(blockIntExtValue).ToString();
                }
                else
                    return "+" + blockIntExtValue.ToString();
            }
            else
            {
                if (blockIntExtValue % 1 == 0)
                {
                    return Convert.ToInt32(blockIntExtValue).ToString();
                }
                else
                    return blockIntExtValue.ToString();
            }
        }

        /// <summary>
        /// Places the extension text 10 units diagonally off the leader end point, choosing the
        /// side and justification from the leader direction. Adding a Point3d adds its coordinates,
        /// so for an end point at (100,0) on a leftward horizontal leader the text origin is
        /// (110,10).
        /// </summary>
        private static (Plane, TextJustification) getExtValTextPlane(Point3d extStartPt, Point3d extEndPt)
        {
            double offsetVal = 10;
            var line = (new Line(extStartPt, extEndPt)).ToNurbsCurve();
            string lineOrientation = csMethods.getOrientation(line.PointAtNormalizedLength(0.5), line);

            if (lineOrientation == "Horizontal")
            {
                if(extStartPt.X > extEndPt.X)//-X
                {
                    return (new Plane(extEndPt+ new Point3d(offsetVal, offsetVal, 0), Vector3d.XAxis, Vector3d.YAxis), TextJustification.Left|TextJustification.Bottom);
                }
                else//+X
                {
                    // For a rightward horizontal leader the text sits up and to the left and is
                    // right-justified, so it ends at that origin.
                    return (new Plane(extEndPt + new Point3d(-offsetVal, offsetVal, 0), Vector3d.XAxis, Vector3d.YAxis), TextJustification.Right | TextJustification.Bottom);
                }
            }
            else
            {
                if(extStartPt.Y > extEndPt.Y)//-Y
                {
                    return (new Plane(extEndPt + new Point3d(offsetVal, offsetVal, 0), Vector3d.XAxis, Vector3d.YAxis), TextJustification.Left | TextJustification.Bottom);
                }
                else//+Y
                {
                    // For an upward vertical leader the origin goes below and to the right, with
                    // top justification so the text hangs down from it.
                    return (new Plane(extEndPt + new Point3d(offsetVal, -offsetVal, 0), Vector3d.XAxis, Vector3d.YAxis), TextJustification.Left | TextJustification.Top);
                }
            }

        }

        /// <summary>
        /// Draws a closed outline around label1 with finalPt2 as its anchor and returns the label
        /// center with the outline's Id. Plates (label2 containing "PL", or label1 starting with
        /// "PL" with a blank label2) get a rectangle, and other parts get a stadium shape. The
        /// shape is rotated for vertical orientation and mirrored to the left on the negative X
        /// side. The curve is tagged NDLeaderBoundingCurve so the label tools can find it.
        /// </summary>
        internal static (Point3d, Guid) addBoundingGeometry(RhinoDoc doc, bool isXNegSide, bool isYNegSide, Point3d finalPt2, string label1, string label2, bool isLabel = false)
        {
            var(lengthVal, heightVal)=getTextLengthHeightInMM(label1, Settings.Default.manualStructureLeaderHeight);
            // For a free label (isLabel), finalPt2 arrives as the text center and is moved back by
            // half the text length, so the outline starting there is centered on the text.
            if(isLabel)
            {
                if (Settings.Default.setPartInfoOrientation == "Horizontal")
                    finalPt2 += new Point3d(-lengthVal / 2, 0, 0);
                else
                    finalPt2 += new Point3d(0, -lengthVal / 2, 0);
            }
            double labelLength = lengthVal;
            double docScale = getDocScale();
            Guid pGuid;
            Curve labelBounadary;
            Point3d labelCenter;

            if (label2.Contains("PL") || (label1.StartsWith("PL") && string.IsNullOrWhiteSpace(label2)))
            {
                // Half-height of the plate rectangle. With a leader height of 2.5 and a scale of
                // 25 it is 30 * 1.25 * 25 / 25 = 37.5, giving a box 75 units tall.
                double plateFactor = 30 * (Settings.Default.manualStructureLeaderHeight / 2) * docScale / 25;

                // The rectangle is 10% longer than the measured text, so a text 100 units long
                // gives a box 110 units long.
                labelLength = labelLength + labelLength / 10;

                // The corners run upper-left, upper-right, lower-right, lower-left and back to
                // upper-left, which closes the polyline.
                Polyline polyline = new Polyline(new List<Point3d>() { finalPt2 + new Point3d(0, plateFactor, 0), finalPt2 + new Point3d(0, plateFactor, 0) + new Point3d(labelLength, 0, 0), finalPt2 + new Point3d(0, -plateFactor, 0) + new Point3d(labelLength, 0, 0), finalPt2 + new Point3d(0, -plateFactor, 0), finalPt2 + new Point3d(0, plateFactor, 0) });
                labelBounadary = polyline.ToNurbsCurve();
                labelCenter=finalPt2 + new Point3d(labelLength / 2, 0, 0);
            }
            else
            {
                // The cap radius is half of 110% of the text height. A text 50 units high gives a
                // radius of 27.5.
                double increaseFactor =( heightVal +heightVal/10) / 2;

                labelLength = labelLength - 4;
                Point3d startPt1 = finalPt2 + new Point3d(increaseFactor, -increaseFactor, 0);
                Point3d endPt1 = finalPt2 + new Point3d(increaseFactor, -increaseFactor, 0) + new Point3d(labelLength-increaseFactor, 0, 0);
                Point3d startPt2 = finalPt2 + new Point3d(increaseFactor, increaseFactor, 0);
                Point3d endPt2 = finalPt2 + new Point3d(increaseFactor, increaseFactor, 0) + new Point3d(labelLength-increaseFactor, 0, 0);
                Point3d endPt3 = finalPt2 + new Point3d(increaseFactor + labelLength, 0, 0);

                // Each cap is an arc through three points. finalPt2 is the leftmost point of the
                // left cap, and endPt3 is the rightmost point of the right cap.
                Curve arc1 = (new Arc(startPt1, finalPt2, startPt2)).ToNurbsCurve();
                Curve line1 = (new Line(startPt1, endPt1)).ToNurbsCurve();
                Curve line2 = (new Line(startPt2, endPt2)).ToNurbsCurve();
                Curve arc2 = (new Arc(endPt1, endPt3, endPt2)).ToNurbsCurve();

                // The two lines and two arcs are joined with a 0.1 tolerance, and the first joined
                // curve is used as the outline.
                labelBounadary = Curve.JoinCurves(new List<Curve>() { arc1, line1, line2, arc2 }, 0.1)[0];

                labelCenter = finalPt2 + new Point3d(labelLength / 2, 0, 0);
            }


            // The rotation turns about finalPt2: -90 degrees on the negative Y side and +90
            // degrees otherwise. labelCenter is not rotated here, because it is recomputed after
            // this step.
            if (Settings.Default.setPartInfoOrientation == "Vertical")
            {
                if (isYNegSide)
                    labelBounadary.Transform(Transform.Rotation(-(Math.PI / 2.0), Vector3d.ZAxis, finalPt2));
                else
                    labelBounadary.Transform(Transform.Rotation((Math.PI / 2.0), Vector3d.ZAxis, finalPt2));
            }

            if (isXNegSide)
            {
                // Mirroring in a plane through finalPt2 with an X normal flips the outline and its
                // center to the left of the leader end.
                labelBounadary.Transform(Transform.Mirror(new Plane(finalPt2, Vector3d.XAxis)));
                labelCenter.Transform(Transform.Mirror(new Plane(finalPt2, Vector3d.XAxis)));
            }

            if (Settings.Default.setPartInfoOrientation == "Vertical")
            {
                // In vertical mode the center is taken from the rotated outline's bounding box,
                // since the stored center was never rotated.
                labelCenter = labelBounadary.GetBoundingBox(true).Center;
            }


            pGuid = doc.Objects.AddCurve(labelBounadary);
            RhinoObject pBoundaryObj = new ObjRef(pGuid).Object();
            pBoundaryObj.Attributes.SetUserString("NDLeaderBoundingCurve", "true");
            pBoundaryObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
            pBoundaryObj.CommitChanges();

            return (labelCenter, pGuid);
        }

        /// <summary>
        /// Measures the width and height of label1 as Arial outlines at textHeight times the
        /// document scale. Each outline curve is queried for its closest point to four reference
        /// points far out along -X, +X, +Y and -Y, and over all curves the point nearest each
        /// reference is kept. Because the references are so distant, the nearest point is close to
        /// the text's extreme along that axis.
        /// </summary>
        internal static (double,double)  getTextLengthHeightInMM(string label1, double textHeight)
        {

            double docScale = getDocScale();
            double aLabelHeight = textHeight * docScale;
            var outline2 = Curve.CreateTextOutlines(label1, "Arial", aLabelHeight, 0, false, Plane.WorldXY, 1, 0.1);

            Point3d maxXpt = Point3d.Unset;
            Point3d minXpt = Point3d.Unset;
            Point3d minYpt = Point3d.Unset;
            Point3d maxYpt = Point3d.Unset;
            // These reference points lie far outside any text, so that distance to them is
            // dominated by a single coordinate.
            Point3d refMaxXpt = new Point3d(-999999, 0, 0);
            Point3d refMinXpt = new Point3d(999999, 0, 0);
            Point3d refMinYpt = new Point3d(0, 999999, 0);
            Point3d refMaxYpt = new Point3d(0, -999999, 0);

            foreach (Curve crv in outline2)
            {

                double refMaxTOut;
                crv.ClosestPoint(refMaxXpt, out refMaxTOut);
                double refMinTOut;
                crv.ClosestPoint(refMinXpt, out refMinTOut);
                double refMaxYTOut;
                crv.ClosestPoint(refMinYpt, out refMaxYTOut);
                double refMinYTOut;
                crv.ClosestPoint(refMaxYpt, out refMinYTOut);

                Point3d maxPtOut = crv.PointAt(refMaxTOut);
                Point3d minPtOut = crv.PointAt(refMinTOut);
                Point3d minPtOut2 = crv.PointAt(refMaxYTOut);
                Point3d maxPtOut2 = crv.PointAt(refMinYTOut);


                if (maxXpt == Point3d.Unset)
                    maxXpt = maxPtOut;
                else
                {
                    if (maxXpt.DistanceTo(refMaxXpt) > maxPtOut.DistanceTo(refMaxXpt))
                        maxXpt = maxPtOut;
                }

                if (minXpt == Point3d.Unset)
                    minXpt = minPtOut;
                else
                {
                    if (minXpt.DistanceTo(refMinXpt) > minPtOut.DistanceTo(refMinXpt))
                        minXpt = minPtOut;
                }

                if (minYpt == Point3d.Unset)
                    minYpt = minPtOut2;
                else
                {
                    if (minYpt.DistanceTo(refMinYpt) > minPtOut2.DistanceTo(refMinYpt))
                        minYpt = minPtOut2;
                }

                if (maxYpt == Point3d.Unset)
                    maxYpt = maxPtOut2;
                else
                {
                    if (maxYpt.DistanceTo(refMaxYpt) > maxPtOut2.DistanceTo(refMaxYpt))
                        maxYpt = maxPtOut2;
                }

            }

            // maxXpt holds the leftmost point and minXpt the rightmost point, so for outlines
            // spanning X 0 to 40 the length is 40. The height is the top minus the bottom in the
            // same way.
            double len = minXpt.X - maxXpt.X;
            double height = minYpt.Y - maxYpt.Y;
            return (len, height);
        }

        /// <summary>
        /// Reads DimensionScale from the active document's current dimension style. Every label
        /// size in this class is multiplied by this value, so it changes when controlManualScale
        /// sets a new current style.
        /// </summary>
        internal static double getDocScale()
        {
            double scale = RhinoDoc.ActiveDoc.DimStyles.Current.DimensionScale;

            return scale;
        }

        /// <summary>
        /// Adds the second label line at 75% of the leader height, top-center justified, offset
        /// from the label center. It is tagged NDLabel2Of with the owning object's Id, which is how
        /// filterLabelObjs and transformLabels find it again.
        /// </summary>
        internal static Guid addLabel2(RhinoDoc doc, Point3d label1Center, string label2, RhinoObject leaderObj)
        {
            Point3d pt;
            Plane labelPlane;

            if (Settings.Default.setPartInfoOrientation == "Horizontal")
            {
                // The offset is 35 * (height / 2) * scale / 25. With a height of 2.5 and a scale
                // of 25 that is 43.75 units below the center.
                pt = label1Center + new Point3d(0, -35 * (Settings.Default.manualStructureLeaderHeight / 2) * getDocScale() / 25, 0);
                labelPlane = new Plane(pt, Vector3d.XAxis, Vector3d.YAxis);
            }
            else
            {
                pt = label1Center + new Point3d(35 * (Settings.Default.manualStructureLeaderHeight / 2) * getDocScale() / 25, 0, 0);
                // In vertical mode the text goes to the right of the center, on a plane turned 90
                // degrees counter-clockwise so it reads upward.
                labelPlane = new Plane(pt, Vector3d.YAxis, -Vector3d.XAxis);
            }

            Guid pTxtId = doc.Objects.AddText(label2, labelPlane, Settings.Default.manualStructureLeaderHeight * 0.75, "Arial", false, false, TextJustification.Top | TextJustification.Center,
                new ObjectAttributes()
                {
                    ColorSource = ObjectColorSource.ColorFromObject,
                    ObjectColor = Color.FromName(Settings.Default.LeaderColor),
                    PlotColorSource = ObjectPlotColorSource.PlotColorFromObject,
                    PlotColor = Color.FromName(Settings.Default.LeaderColor)
                });
            // If the text could not be added, Guid.Empty is returned and no attributes are set.
            if (pTxtId == Guid.Empty)
                return Guid.Empty;

            RhinoObject txtObj = new ObjRef(pTxtId).Object();
            txtObj.Attributes.SetUserString("NDLabel2Of", leaderObj.Id.ToString());
            txtObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
            txtObj.CommitChanges();
            return pTxtId;
        }

        /// <summary>
        /// Draws a full part label: a leader from pt through finalPt to finalPt2 carrying label1,
        /// then its outline and the label2 text. The ids come back in the order leader, outline,
        /// label2. The leader is tagged with labelInfoType so that transformLabels can rebuild the
        /// same kind of text later.
        /// </summary>
        internal static List<Guid> addStructureLeader(RhinoDoc doc, Point3d pt, Point3d finalPt, Point3d finalPt2, string label1, string label2, bool isXNegSide, bool isYNegSide
            , string labelInfoType)
        {
            Guid pLeaderId = doc.Objects.AddLeader(label1, Plane.WorldXY, new List<Point2d>() {  new Point2d(pt.X, pt.Y), new Point2d(finalPt.X, finalPt.Y), new Point2d(finalPt2.X, finalPt2.Y) });
            RhinoObject leaderObj = new ObjRef(pLeaderId).Object();
            leaderObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
            leaderObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            leaderObj.Attributes.ObjectColor = Color.FromName(Settings.Default.LeaderColor);
            leaderObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            leaderObj.Attributes.PlotColor = Color.FromName(Settings.Default.LeaderColor);
            leaderObj.Attributes.SetUserString("NDLabelInfoType", labelInfoType);
            leaderObj.CommitChanges();

            // The cast refers to the same object, and it is needed to reach AnnotationGeometry and
            // set the text height from the settings.
            LeaderObject leaderLabel = leaderObj as LeaderObject;
            leaderLabel.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            leaderLabel.Attributes.ObjectColor = Color.FromName(Settings.Default.LeaderColor);
            leaderLabel.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            leaderLabel.Attributes.PlotColor = Color.FromName(Settings.Default.LeaderColor);

            leaderLabel.AnnotationGeometry.TextHeight = Settings.Default.manualStructureLeaderHeight;
            leaderLabel.CommitChanges();

            leaderObj.CommitChanges();

            (var label1Center, Guid pGaugeBoundingCurveId) = csStructureLabelingHandler.addBoundingGeometry(doc, isXNegSide, isYNegSide, finalPt2, label1, label2);
            var pTxtGuid = csStructureLabelingHandler.addLabel2(doc, label1Center, label2, leaderObj);
            return new List<Guid>() { pLeaderId, pGaugeBoundingCurveId, pTxtGuid };
        }


        /// <summary>
        /// Switches the current dimension style to one whose scale comes from a scales entry. The
        /// style is copied from "NTL-DIM-1/25" and named after the scale: "sc5" becomes "05", which
        /// gives DimensionScale 5 and the name "NTL-DIM-1/05", while "sc25" stays "25". "Auto"
        /// leaves the style unchanged.
        /// </summary>
        internal static void controlManualScale(RhinoDoc doc, string scale)
        {
            if (scale == "Auto")
                return;

            scale = scale.Replace("sc", "");
            // Count() on a string counts its characters, so single-digit scales get a leading zero
            // and every style name has at least two digits.
            if (scale.Count() == 1)
                scale = "0" + scale;

            var curStyle = new DimensionStyle();
            curStyle.CopyFrom(doc.DimStyles.FindName("NTL-DIM-1/25"));
            curStyle.DimensionScale = double.Parse(scale, CultureInfo.InvariantCulture);
            curStyle.Name = "NTL-DIM-1/" + scale;
            doc.DimStyles.Add(curStyle, false);
            var result = doc.DimStyles.SetCurrent(doc.DimStyles.FindName("NTL-DIM-1/" + scale).Index, true);
            if (result)
                csLogger.log("Current DimStyle set to NTL-DIM-1/" + scale);
            else
                csLogger.log("Setting DimStyle Failed");

        }




        /// <summary>
        /// Scale choices indexed by Settings.Default.blockIntScaleIndex, so the order of the
        /// entries is what a stored index refers to.
        /// </summary>
        internal static List<string> scales = new List<string>() { "sc1", "sc2", "sc3", "sc4", "sc5", "sc10", "sc15", "sc20", "sc25"
            , "sc30", "sc35", "sc40", "sc50", "Auto"  };



        /// <summary>
        /// Keeps only the refs that belong to labels: outline curves tagged NDLeaderBoundingCurve,
        /// label2 texts tagged NDLabel2Of, and any leader object. All other refs are dropped.
        /// </summary>
        internal static List<ObjRef> filterLabelObjs(ObjRef[] labelRefs)
        {
            List<ObjRef> outList = new List<ObjRef>();
            foreach (ObjRef @ref in labelRefs)
            {
                RhinoObject rObj = @ref.Object();
                if (rObj.Attributes.GetUserString("NDLeaderBoundingCurve") == "true")
                    outList.Add(@ref);
                else if (!string.IsNullOrWhiteSpace(rObj.Attributes.GetUserString("NDLabel2Of")))
                    outList.Add(@ref);
                else if (rObj is LeaderObject)
                    outList.Add(@ref);
            }

            return outList;
        }




        /// <summary>
        /// Adds transformed copies of the selected labels. Outline curves are copied as they are.
        /// Each leader is copied with its text recomputed from the nearest part curve at its new
        /// arrow point. Its label2 text is copied with the new second line and relinked to the new
        /// leader's Id. The original objects are not touched here.
        /// </summary>
        internal static void transformLabels(RhinoDoc doc, List<ObjRef> labelRefs, Transform xform)
        {
            // first get bounding curves form list, we need to recalculate bounding curves
            List<ObjRef> bCurveRefs = labelRefs.Where(r => r.Object().Attributes.GetUserString("NDLeaderBoundingCurve") == "true").ToList();
            foreach (ObjRef boundRef in bCurveRefs)
            {
                Curve bCurve = boundRef.Curve().DuplicateCurve();
                bCurve.Transform(xform);
                Guid newGaugeBoundingCurveId = doc.Objects.AddCurve(bCurve);
                RhinoObject newGaugeBoundingCurveObj = new ObjRef(newGaugeBoundingCurveId).Object();
                newGaugeBoundingCurveObj.Attributes.SetUserString("NDLeaderBoundingCurve", "true");
                newGaugeBoundingCurveObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
                newGaugeBoundingCurveObj.CommitChanges();
            }

            //now get leader objects
            List<RhinoObject> leaderObjs = labelRefs.Select(r => r.Object()).Where(r => r is LeaderObject).ToList();
            // The candidates for recomputing texts are the curves carrying NDLabel2, meaning the
            // part curves themselves and not text objects.
            List<RhinoObject> label2TextObjs = doc.Objects.FindByObjectType(ObjectType.Curve).Where(r => !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NDLabel2"))).ToList();
            foreach (RhinoObject leaderObj in leaderObjs)
            {
                Color objColor = leaderObj.Attributes.ObjectColor;
                // Leaders without an NDLabelInfoType tag fall back to the current global
                // label-info setting.
                string labelInfoType = leaderObj.Attributes.GetUserString("NDLabelInfoType");
                if (string.IsNullOrWhiteSpace(labelInfoType))
                    labelInfoType = Settings.Default.setPartInfoLabelInfo;

                GeometryBase gB = (leaderObj as LeaderObject).DuplicateGeometry();
                gB.Transform(xform);
                //update the leader text
                (string newText, string label2, Point3d labelTargetCenter) = getTransformedLabelText((gB as Leader).Points3D[0], doc, label2TextObjs, labelInfoType);

                Leader newLeader = gB as Leader;

                // The arrow point moves only when getTransformedLabelText found two equally near
                // curves. Otherwise the transformed point is kept.
                if (labelTargetCenter != Point3d.Unset)
                {
                    Point3d[] tmp = newLeader.Points3D;
                    tmp[0] = labelTargetCenter;
                    newLeader.Points3D = tmp;
                }

                newLeader.Text = newText;
                Guid newLeaderId = doc.Objects.AddLeader(newLeader);

                RhinoObject newLeaderObj = new ObjRef(newLeaderId).Object();
                newLeaderObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                newLeaderObj.Attributes.ObjectColor = objColor;
                newLeaderObj.Attributes.SetUserString("NDLabelInfoType", labelInfoType);

                newLeaderObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
                newLeaderObj.CommitChanges();

                // A leader's label2 is found only among the refs passed in, by its NDLabel2Of Id,
                // so it is updated only if it was part of the selection.
                ObjRef textObjRef = labelRefs.Where(r => r.Object().Attributes.GetUserString("NDLabel2Of") == leaderObj.Id.ToString()).FirstOrDefault();
                if (textObjRef == null)
                { /* possible but not anticipated so just proceed*/}
                else
                {
                    //update the label2 text
                    RhinoObject txt2Obj = textObjRef.Object();
                    // The text geometry is transformed and given the new second line, then added
                    // as a new text object.
                    TextEntity txt2 = (txt2Obj as TextObject).TextGeometry;
                    txt2.Transform(xform);
                    txt2.Text = label2;
                    Guid newtxtId = doc.Objects.AddText(txt2);
                    RhinoObject newtxt2Obj = new ObjRef(newtxtId).Object();
                    // The link is moved to the new leader, so a later transform can find this text
                    // again.
                    newtxt2Obj.Attributes.SetUserString("NDLabel2Of", newLeaderId.ToString());
                    newtxt2Obj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                    newtxt2Obj.Attributes.ObjectColor = objColor;
                    newtxt2Obj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
                    newtxt2Obj.CommitChanges();
                }

            }


        }

        /// <summary>
        /// Picks the part curve nearest refPt and builds the label texts from its user strings. It
        /// also returns a relocated arrow point, or Point3d.Unset when no relocation is needed.
        /// crvObjs must not be empty, because First() is called on the ordered distances.
        /// </summary>
        internal static (string, string, Point3d) getTransformedLabelText(Point3d refPt, RhinoDoc doc, List<RhinoObject> crvObjs, string labelInfoType)
        {
            Dictionary<RhinoObject, double> ptList = new Dictionary<RhinoObject, double>();
            foreach (RhinoObject tmpCrv in crvObjs)
            {
                Curve crv = tmpCrv.Geometry as Curve;
                double tmpClosestOut;
                crv.ClosestPoint(refPt, out tmpClosestOut);
                ptList.Add(tmpCrv, crv.PointAt(tmpClosestOut).DistanceTo(refPt));
            }

            var ptListOrdered = ptList.OrderBy(r => r.Value);

            RhinoObject textObjRef = ptListOrdered.First().Key;
            Point3d relocatedCenter = Point3d.Unset;
            // The arrow snaps onto the nearest curve when the two nearest distances differ by less
            // than 0.1, for example 3.00 and 3.05. With a single candidate, Take(2).Last() is that
            // same curve, so the difference is 0 and the arrow is always snapped.
            if (Math.Abs(ptListOrdered.First().Value - ptListOrdered.Take(2).Last().Value) < 0.1)
            {
                //there are overlapped block names so do not change their locations, just update texts
                Curve crvTmp = ptListOrdered.First().Key.Geometry as Curve;
                double closestTmp;
                crvTmp.ClosestPoint(refPt, out closestTmp);
                relocatedCenter = crvTmp.PointAt(closestTmp);
            }

            string label2 = textObjRef.Attributes.GetUserString("NDLabel2");
            string label1 = textObjRef.Attributes.GetUserString("NDLabel1");
            // With "No", the block prefix is removed, so "B12-5" becomes "5".
            if (Settings.Default.setPartInfoAddBlockInfo == "No")
                label1 = label1.Split('-').Last();


            // Material uses NDLabelMaterial. Assembly uses the stored assembly name, or looks it
            // up by part name, and blanks label2. OnlyThickness moves label2 into label1. Any
            // other type keeps the default texts.
            if (labelInfoType == "Material")
                label1 = textObjRef.Attributes.GetUserString("NDLabelMaterial");
            else if (labelInfoType == "Assembly")
            {
                label1 = textObjRef.Attributes.GetUserString("NDAssemblyName");
                if (string.IsNullOrWhiteSpace(label1))
                    label1 = repoAssemblyPart.GetAssemblyName(textObjRef.Attributes.GetUserString("NDPartName"));
                label2 = " ";
            }
            else if (labelInfoType == "OnlyThickness")
            {
                label1 = label2;
                label2 = " ";
            }


            (string, string, Point3d) obj = (label1, label2, relocatedCenter);

            return obj;
        }


        /// <summary>
        /// Places a free-standing label1 text centered on labelPt, then its outline and label2.
        /// Only the text's Id is returned. The outline and label2 stay linked through their tags.
        /// </summary>
        internal static Guid addStructureLabel(RhinoDoc doc, Point3d partPt, string label1, string label2, Point3d labelPt)
        {
            TextJustification txtJst = TextJustification.Middle | TextJustification.Center;
            Plane labelPlane = new Plane(labelPt, Vector3d.XAxis, Vector3d.YAxis);
            if (Settings.Default.setPartInfoOrientation == "Vertical")
            {
                txtJst = TextJustification.Middle | TextJustification.Center;
                // Vertical labels use a plane turned 90 degrees counter-clockwise. The
                // justification stays middle-center in both cases.
                labelPlane = new Plane(labelPt, Vector3d.YAxis, -Vector3d.XAxis);
            }
            Guid pTxtId = doc.Objects.AddText(label1, labelPlane, 2, "Arial", false, false, txtJst);
            RhinoObject txtObj = new ObjRef(pTxtId).Object();
            txtObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
            txtObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            txtObj.Attributes.ObjectColor = Color.FromName(Settings.Default.LeaderColor);
            txtObj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            txtObj.Attributes.PlotColor = Color.FromName(Settings.Default.LeaderColor);
            txtObj.CommitChanges();

            TextObject txt = txtObj as TextObject;
            txt.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            txt.Attributes.ObjectColor = Color.FromName(Settings.Default.LeaderColor);
            txt.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            txt.Attributes.PlotColor = Color.FromName(Settings.Default.LeaderColor);


            // The height of 2 passed to AddText is replaced here by the configured leader height.
            txt.AnnotationGeometry.TextHeight = Settings.Default.manualStructureLeaderHeight;
            txt.CommitChanges();
            txtObj.CommitChanges();


            (var label1Center, Guid pGaugeBoundingCurveId) = csStructureLabelingHandler.addBoundingGeometry(doc, false, false, labelPt, label1, label2,true);
            // The outline is built with isLabel true, so labelPt is treated as the text center
            // rather than as a leader end.
            csStructureLabelingHandler.addLabel2(doc, label1Center, label2, txtObj);




            return pTxtId;


        }

        /// <summary>
        /// Moves the custom axis curves and direction points to the right of the other objects,
        /// then replaces each direction point whose color matches some axis curve with a text of
        /// its NDISO_CUSTOM_DIR value. The new texts are appended to objs, and every direction
        /// point is deleted.
        /// </summary>
        internal static void AddAxisTexts(ref List<RhinoObject> objs, RhinoDoc doc)
        {
            List<RhinoObject> axisCrvs = objs.Where(r => r.Attributes.GetUserString("NDISO_CUSTOM_DIR_CRV") == "true").ToList();
            List<RhinoObject> axisPts = objs.Where(r => r.Attributes.GetUserString("NDISO_CUSTOM_DIR") != null).ToList();

            BoundingBox allAxisBox = BoundingBox.Empty;
            foreach (RhinoObject crv in axisCrvs)
                allAxisBox.Union(crv.Geometry.GetBoundingBox(true));

            // The left-middle of the axis curves' bounding box is the point that gets moved.
            Point3d placePtForAxisPts = new Point3d(allAxisBox.Min.X, allAxisBox.Center.Y, allAxisBox.Center.Z);
            var remaining = objs.Except(axisCrvs).Except(axisPts).ToList();
            BoundingBox remainingBBox = BoundingBox.Empty;
            foreach (RhinoObject obj in remaining)
                remainingBBox.Union(obj.Geometry.GetBoundingBox(true));

            // The target X is Center.X + 2 * (Max.X - Center.X). For remaining objects spanning X
            // 0 to 100, that puts the axis at X 150.
            Point3d pAxisTxt = new Point3d(remainingBBox.Center.X + 2 * (remainingBBox.Max.X - remainingBBox.Center.X), remainingBBox.Center.Y, remainingBBox.Center.Z);
            Vector3d travelVect = pAxisTxt - placePtForAxisPts;

            foreach (RhinoObject crv in axisCrvs)
                doc.Objects.Transform(crv.Id, Transform.Translation(travelVect), true);


            foreach (RhinoObject pt in axisPts)
                doc.Objects.Transform(pt.Id, Transform.Translation(travelVect), true);

            // Objects are fetched again by Id to pick up their transformed state. Ids that no
            // longer resolve are dropped.
            objs = objs.Select(r => new ObjRef(r.Id).Object()).Where(r => r != null).ToList();
            axisPts = axisPts.Select(r => new ObjRef(r.Id).Object()).Where(r => r != null).ToList();

            List<RhinoObject> toProcess = new List<RhinoObject>();

            // A direction point is kept only if some axis curve has the same object color.
            // Unmatched points are deleted.
            foreach (RhinoObject pt in axisPts)
            {
                Color ptColor = pt.Attributes.ObjectColor;
                if (axisCrvs.Where(r => r.Attributes.ObjectColor == ptColor).FirstOrDefault() != null)
                    toProcess.Add(pt);
            }

            List<RhinoObject> toDelete = axisPts.Except(toProcess).ToList();
            foreach (RhinoObject obj in toDelete)
                doc.Objects.Delete(obj, true, true);



            if (toProcess.Count == 0)
                return;

            List<Point3d> points = toProcess.Select(r => (r as PointObject).PointGeometry.Location).ToList();
            // Sums the kept point locations and divides by their count to get their average.
            Point3d pAveragePt = points[0];
            for (int i = 1; i < points.Count; i++)
                pAveragePt += points[i];

            pAveragePt /= points.Count;

            foreach (RhinoObject obj in toProcess)
            {
                string axisDir = obj.Attributes.GetUserString("NDISO_CUSTOM_DIR");

                Point3d oPtLoc = (obj as PointObject).PointGeometry.Location;
                Vector3d axisVect = oPtLoc - pAveragePt;
                axisVect.Unitize();
                // Each text sits 5 units beyond its point, moving away from the average. For an
                // average at (0,0) and a point at (10,0), the text is placed at (15,0).
                Guid pObjId = doc.Objects.AddText(axisDir, new Plane(oPtLoc + (5) * axisVect, Vector3d.XAxis, Vector3d.YAxis), 2, "Arial", false, false);
                objs.Add(new ObjRef(pObjId).Object());
            }

            foreach (RhinoObject pt in toProcess)
                doc.Objects.Delete(pt, true, true);


        }

        /// <summary>
        /// Adds a free label at the bounding-box center of each sub-assembly's objects, named after
        /// the sub-assembly, with a blank second line. An object belongs to a sub-assembly if a
        /// child part name equals its NDPartName, or equals the last '-' segment of that name plus
        /// "_" plus NDLabel2, for example "5_PL10" for "B12-5" and "PL10". The returned list holds
        /// one text Id per sub-assembly.
        /// </summary>
        internal static List<Guid> LabelSubAssemblies(List<RhinoObject> subAssemblyObjs, csAssembly assembly)
        {
            List<Guid> guids = new List<Guid>();
            foreach (csAssembly subAssembly in assembly.SubAssemblies)
            {
                var subAssemblyparts = repoAssemblyPart.GetAllChildParts(new List<int>() { subAssembly.RecID });
                List<string> partNames = subAssemblyparts.Select(r => r.Name).ToList();
                List<RhinoObject> objs = subAssemblyObjs.Where(r => partNames.Contains(r.Attributes.GetUserString("NDPartName"))|partNames.Contains((string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NDPartName"))?"": r.Attributes.GetUserString("NDPartName").Split('-').Last()) + "_"+r.Attributes.GetUserString("NDLabel2"))).ToList();
                BoundingBox subAssemblyBoundingBox = BoundingBox.Empty;
                foreach (RhinoObject obj in objs)
                    subAssemblyBoundingBox.Union(obj.Geometry.GetBoundingBox(true));


                guids.Add(addStructureLabel(
                                            RhinoDoc.ActiveDoc,
                                            Point3d.Unset,
                                            subAssembly.Name,
                                            " ",
                                            subAssemblyBoundingBox.Center
                                            ));


            }
            return guids;
        }
    }
}
