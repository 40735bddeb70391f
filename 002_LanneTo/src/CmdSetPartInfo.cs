/*
 * Implements a Rhino command that lets the user select section curves and points, adjust persisted
 * labeling options in a prompt loop, and then annotate the drawing with part labels or leaders,
 * end-detail cut polylines and seam block icons. Every option lives in Properties.Settings.Default
 * and is saved as soon as it is toggled, so later runs start from the last choice. After a valid
 * selection, RunCommand sets scaling, filters the references, then calls putPartNames,
 * putEndDetailInfo, putSeamPtIcons and cleanPoints in that order. The last step deletes helper
 * points that the earlier steps still read through their user strings, so it has to stay last.
 */
using System;
using System.Linq;
using Rhino;

using System.Data.Entity.Validation;
using Rhino.Commands;

using Rhino.Input;
using Rhino.Input.Custom;

using LanneTo.Logic.Handlers;

using Rhino.DocObjects;

using System.Collections.Generic;

using Rhino.Geometry;
using LanneTo.DataAccessLayer;

namespace LanneTo
{
    public class CmdSetPartInfo : Command
    {
        /// <summary>
        /// Stored settings keep a position in this list (setPartInfoScaleIndex), not the text
        /// itself, and both the Scale prompt option and putPartNames index into it. Inserting or
        /// reordering entries changes what every saved index means, and an index outside 0 to 13
        /// makes putPartNames throw.
        /// </summary>
        internal static List<string> scales = new List<string>()
        {
            "sc1",
            "sc2",
            "sc3",
            "sc4",
            "sc5",
            "sc10",
            "sc15",
            "sc20",
            "sc25",
            "sc30",
            "sc35",
            "sc40",
            "sc50",
            "Auto"
        };

        public CmdSetPartInfo()
        {
            // Instance returns the most recently constructed object and stays null until this
            // constructor has run.
            _instance = this;
        }
        private static CmdSetPartInfo _instance;
        public static CmdSetPartInfo Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            // This is the name the user types at the command line to start the command.
            get { return "ndSetPartInfo"; }
        }

        /// <summary>
        /// Runs a prompt loop in which choosing an option changes one saved setting and shows the
        /// prompt again, selecting objects ends the loop, and any other result cancels the command.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] sectionRefs;
            while (true)
            {
                // The GetObject is rebuilt on every pass because some options appear only for
                // certain settings; after Placement is switched to Manual, for example, the next
                // prompt offers WithLeader.
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select section curves & points");
                go.AcceptNothing(false);
                // OptionIndex numbers options from 1 in the order they are added, which gives the
                // switch below IncludeHidden=1, Scale=2, Height=3, AddBlockInfo=4, Placement=5 and
                // LabelInfo=6.
                go.AddOption("IncludeHidden", Properties.Settings.Default.partNameIncludeHidden);
                go.AddOptionList("Scale", scales, Properties.Settings.Default.setPartInfoScaleIndex);
                go.AddOption("Height", Properties.Settings.Default.manualStructureLeaderHeight.ToString());
                go.AddOption("AddBlockInfo", Properties.Settings.Default.setPartInfoAddBlockInfo);
                go.AddOption("Placement", Properties.Settings.Default.setPartInfoPlacement);
                go.AddOption("LabelInfo", Properties.Settings.Default.setPartInfoLabelInfo);

                // WithLeader is option 7, and it is added only in Manual placement.
                if (Properties.Settings.Default.setPartInfoPlacement == "Manual")
                    go.AddOption("WithLeader", Properties.Settings.Default.setPartInfoWithLeader);

                // SelectArrowPoints (8) and Orientation (9) are added only when placement is
                // Manual and WithLeader is Yes. When they are missing, the switch cases for them
                // cannot be reached.
                if (Properties.Settings.Default.setPartInfoPlacement == "Manual" &&
                    Properties.Settings.Default.setPartInfoWithLeader == "Yes")
                    go.AddOption("SelectArrowPoints", Properties.Settings.Default.setPartInfoSelArrPts);

                if (Properties.Settings.Default.setPartInfoPlacement == "Manual" &&
                    Properties.Settings.Default.setPartInfoWithLeader == "Yes")
                    go.AddOption("Orientation", Properties.Settings.Default.setPartInfoOrientation);

                // The arguments 1 and 0 require at least one object and set no upper limit.
                GetResult res = go.GetMultiple(1, 0);

                if (res == GetResult.Option)
                {
                    switch (go.OptionIndex())
                    {
                        case 1:
                            // Any value other than "Yes", including an unset one, becomes "Yes".
                            if (Properties.Settings.Default.partNameIncludeHidden == "Yes")
                                Properties.Settings.Default.partNameIncludeHidden = "No";
                            else Properties.Settings.Default.partNameIncludeHidden = "Yes";
                            Properties.Settings.Default.Save();
                            break;

                        case 2:
                            // The chosen position in the Scale list is saved, and putPartNames
                            // resolves it later through the scales list.
                            Properties.Settings.Default.setPartInfoScaleIndex =
                                go.Option().CurrentListOptionIndex;
                            Properties.Settings.Default.Save();
                            break;

                        case 3:
                            double height = Properties.Settings.Default.manualStructureLeaderHeight;

                            // The Result of GetNumber is not inspected, so whatever value height
                            // holds afterwards is stored and saved.
                            RhinoGet.GetNumber("Text Height", true, ref height);
                            Properties.Settings.Default.manualStructureLeaderHeight = height;

                            Properties.Settings.Default.Save();
                            break;

                        case 4:
                            if (Properties.Settings.Default.setPartInfoAddBlockInfo == "Yes")
                                Properties.Settings.Default.setPartInfoAddBlockInfo = "No";
                            else Properties.Settings.Default.setPartInfoAddBlockInfo = "Yes";
                            Properties.Settings.Default.Save();

                            break;

                        case 5:
                            // Placement flips between two states, and any value that is not "Auto"
                            // becomes "Auto".
                            if (Properties.Settings.Default.setPartInfoPlacement == "Auto")
                                Properties.Settings.Default.setPartInfoPlacement = "Manual";
                            else Properties.Settings.Default.setPartInfoPlacement = "Auto";

                            Properties.Settings.Default.Save();

                            break;

                        case 6:
                            // LabelInfo cycles PartNumber to Material to OnlyThickness to Assembly
                            // and back to PartNumber. An unrecognised value restarts the cycle at
                            // PartNumber.
                            if (Properties.Settings.Default.setPartInfoLabelInfo == "PartNumber")
                                Properties.Settings.Default.setPartInfoLabelInfo = "Material";
                            else if (Properties.Settings.Default.setPartInfoLabelInfo == "Material")
                                Properties.Settings.Default.setPartInfoLabelInfo = "OnlyThickness";
                            else if (Properties.Settings.Default.setPartInfoLabelInfo == "OnlyThickness")
                                Properties.Settings.Default.setPartInfoLabelInfo = "Assembly";
                            else Properties.Settings.Default.setPartInfoLabelInfo = "PartNumber";

                            Properties.Settings.Default.Save();

                            break;

                        case 7:
                            // Any value other than "No" switches WithLeader to "No".
                            if (Properties.Settings.Default.setPartInfoWithLeader == "No")
                                Properties.Settings.Default.setPartInfoWithLeader = "Yes";
                            else Properties.Settings.Default.setPartInfoWithLeader = "No";

                            Properties.Settings.Default.Save();

                            break;

                        case 8:
                            if (Properties.Settings.Default.setPartInfoSelArrPts == "No")
                                Properties.Settings.Default.setPartInfoSelArrPts = "Yes";
                            else Properties.Settings.Default.setPartInfoSelArrPts = "No";

                            Properties.Settings.Default.Save();

                            break;

                        case 9:
                            // Any value other than "Horizontal" becomes "Horizontal".
                            if (Properties.Settings.Default.setPartInfoOrientation == "Horizontal")
                                Properties.Settings.Default.setPartInfoOrientation = "Vertical";
                            else Properties.Settings.Default.setPartInfoOrientation = "Horizontal";

                            Properties.Settings.Default.Save();

                            break;

                        default:
                            break;
                    }
                }
                else if (res == GetResult.Object)
                {
                    // The references can mix curves and points, and the steps below each pick out
                    // the object types they need.
                    sectionRefs = go.Objects();
                    break;
                }
                else return Result.Cancel;
            }

            // A selection made only of points is rejected because labels are placed from curves.
            if (!SelectionIsValid(sectionRefs))
            {
                csLogger.msgBox("Please select structure drawing curve(s) to set part information!");
                return Result.Failure;
            }

            csMethods.setSpaceScalingVariables(ref doc);

            // sectionRefs is passed by ref, so every later step sees only the references that
            // survive the filter.
            csStructureLabelingHandler.filterSectionRefsWRTTypeFilters(ref sectionRefs, doc);
            putPartNames(doc, sectionRefs);
            putEndDetailInfo(doc, sectionRefs);
            putSeamPtIcons(doc, sectionRefs);

            // This runs after the labeling steps because putEndDetailInfo and putSeamPtIcons read
            // the cut and seam points that it deletes.
            cleanPoints(doc, sectionRefs);

            doc.Views.Redraw();

            csLogger.log("Done.");

            return Result.Success;
        }

        /// <summary>
        /// Returns true when at least one reference resolves to a curve.
        /// </summary>
        private bool SelectionIsValid(ObjRef[] sectionRefs)
        {
            return sectionRefs.Where(r => r.Curve() != null).Count() != 0;
        }

        private void cleanPoints(RhinoDoc doc, ObjRef[] sectionRefs)
        {
            // Searches the whole document rather than only the selection. It deletes every point
            // tagged NDCutPos, NDCutType or NDSeamPoint, and the first two lists are collected
            // before any deletion.
            var cutPositions = doc.Objects.FindByObjectType(ObjectType.Point).Where(r => r.Attributes.GetUserString("NDCutType") != null).ToList();
            var seamPoints = doc.Objects.FindByObjectType(ObjectType.Point).Where(r => r.Attributes.GetUserString("NDSeamPoint") != null).ToList();
            foreach (var pt in doc.Objects.FindByObjectType(ObjectType.Point).Where(r => r.Attributes.GetUserString("NDCutPos") != null))
                doc.Objects.Delete(pt, true, true);

            foreach (var pt in cutPositions)
                doc.Objects.Delete(pt, true, true);

            foreach (var pt in seamPoints)
                doc.Objects.Delete(pt, true, true);
        }
        /// <summary>
        /// Places one seam block instance on each selected object whose NDSeamPoint value is
        /// exactly "true" (the code treats such an object as a point). The block is oriented by
        /// NDSeamOrientation and scaled by the document scale.
        /// </summary>
        private void putSeamPtIcons(RhinoDoc doc, ObjRef[] sectionRefs)
        {
            var ptObjs = sectionRefs
                 .Select(r => r.Object())
                 .Where(r => r.Attributes.GetUserString("NDSeamPoint") == "true")
                 .ToList();

            // Returning early here avoids looking up the scale and block definition when there are
            // no seam points.
            if (ptObjs.Count == 0) return;

            double scale = csStructureLabelingHandler.getDocScale();

            var seamBlock = csStructureLabelingHandler.getSeamBlockDefinition(doc);

            foreach (var obj in ptObjs)
            {
                var pt = (obj as PointObject).PointGeometry.Location;

                // The default plane keeps the block axis-aligned. In the Vertical case the block's
                // X axis is mapped to world Y, which rotates it 90 degrees counter-clockwise.
                var plane = new Plane(pt, Vector3d.XAxis, Vector3d.YAxis);
                if (obj.Attributes.GetUserString("NDSeamOrientation") == "Vertical")
                    plane = new Plane(pt, Vector3d.YAxis, -Vector3d.XAxis);

                Guid blockGuid = doc.Objects.AddInstanceObject(seamBlock.Index, Transform.PlaneToPlane(Plane.WorldXY, plane));

                // Moving to the origin, scaling and moving back scales the block about pt, so its
                // insertion point stays put. With a scale of 20, for example, a block one unit
                // wide becomes 20 units wide, still centred on its insertion.
                doc.Objects.Transform(blockGuid, Transform.Translation(Point3d.Origin - pt), true);
                doc.Objects.Transform(blockGuid, Transform.Scale(Point3d.Origin, scale), true);
                doc.Objects.Transform(blockGuid, Transform.Translation(pt - Point3d.Origin), true);
            }
        }

        /// <summary>
        /// For each selected point with an NDCutType, draws a two-segment polyline: first 40 units
        /// along the web's up direction, then a 40-unit leg turned by plus or minus 60 degrees.
        /// </summary>
        private void putEndDetailInfo(RhinoDoc doc, ObjRef[] sectionRefs)
        {
            var ptObjs = sectionRefs
                            .Select(r => r.Object())
                            .Where(r => r.ObjectType == ObjectType.Point
                                      & r.Attributes.GetUserString("NDCutType") != null)
                            .ToList();

            foreach (var obj in ptObjs)
            {
                // Any exception for one point, such as a missing web curve or geometry that is not
                // a point, is swallowed so the remaining points are still processed.
                try
                {
                    Point3d pt = (obj.Geometry as Point).Location;
                    Plane plane = new Plane(pt + new Point3d(10, 10, 0), Vector3d.XAxis, Vector3d.YAxis);

                    string cutType = obj.Attributes.GetUserString("NDCutType");

                    double cutAngle = getCutRotateAngle(obj); // cut leader direction

                    // NaN means no cut point was found for the opposite end of the same part, so
                    // this point gets no polyline.
                    if (double.IsNaN(cutAngle))
                    {
                        continue;
                    }

                    if (cutType != "" && cutType != "None")
                    {
                        // upVec is a unit vector, so both legs are exactly 40 units long whatever
                        // the drawing scale.
                        var upVec = getUpsideVec(obj, pt);

                        Point3d endPt = new Point3d(pt);
                        // Example with pt (0,0), upVec (0,1) and cutAngle -π/3: endPt becomes
                        // (0,40), midPt starts at (0,80), and rotating it -60° about endPt gives
                        // about (34.64,60).
                        endPt.Transform(Transform.Translation(upVec * 40));

                        Point3d midPt = new Point3d(endPt);
                        midPt.Transform(Transform.Translation(upVec * 40));
                        midPt.Transform(Transform.Rotation(cutAngle, Vector3d.ZAxis, endPt));

                        var playline = new Polyline() { pt, endPt, midPt };

                        doc.Objects.AddCurve(playline.ToNurbsCurve());
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Finds the web curve whose NDStiffenerID matches this point's NDCutOf and takes its unit
        /// tangent at the closest point. It turns that tangent 90° counter-clockwise into vecZ and
        /// then picks vecZ or its opposite according to which world axis vecZ lies closest to.
        /// </summary>
        private Vector3d getUpsideVec(RhinoObject obj, Point3d pt)
        {
            var web = RhinoDoc.ActiveDoc.Objects.FindByUserString("NDStiffenerID",
                                                                obj.Attributes.GetUserString("NDCutOf"),
                                                                true)
                                                                .FirstOrDefault();

            // If no object matches, web is null and this line throws, which putEndDetailInfo
            // catches.
            Curve webCrv = web.Geometry as Curve;
            double t;
            webCrv.ClosestPoint(pt, out t);

            Vector3d tmpTan = webCrv.TangentAt(t);

            Vector3d tan = new Vector3d(tmpTan);

            Vector3d vecZ = new Vector3d(tan);
            vecZ.Rotate(Math.PI / 2, Vector3d.ZAxis);

            var angX = Math.Abs(Vector3d.VectorAngle(tan, Vector3d.XAxis));
            var angXvecZ = Math.Abs(Vector3d.VectorAngle(vecZ, Vector3d.XAxis));
            var angnegX = Math.Abs(Vector3d.VectorAngle(tan, -Vector3d.XAxis));
            var angnegXvecZ = Math.Abs(Vector3d.VectorAngle(vecZ, -Vector3d.XAxis));
            var angY = Math.Abs(Vector3d.VectorAngle(tan, Vector3d.YAxis));
            var angYvecZ = Math.Abs(Vector3d.VectorAngle(vecZ, Vector3d.YAxis));
            var angnegY = Math.Abs(Vector3d.VectorAngle(tan, -Vector3d.YAxis));
            var angnegYvecZ = Math.Abs(Vector3d.VectorAngle(vecZ, -Vector3d.YAxis));

            // Only the angles measured from vecZ take part in the choice.
            double minAng = new double[] { angXvecZ, angnegXvecZ, angYvecZ, angnegYvecZ }.Min();

            // When vecZ is closest to -X or +Y it is kept, and when it is closest to +X or -Y it
            // is reversed. A tangent of (1,0) gives vecZ (0,1), which is kept, while a tangent of
            // (-1,0) gives vecZ (0,-1), which is flipped to (0,1). Horizontal webs therefore yield
            // up and vertical webs yield -X. On a tie, the order of these checks decides.
            if (minAng == angnegXvecZ)
            {
                return vecZ;
            }
            else if (minAng == angYvecZ)
            {
                return vecZ;
            }
            else if (minAng == angXvecZ)
            {
                return -vecZ;
            }
            else if (minAng == angnegYvecZ)
            {
                return -vecZ;
            }

            return vecZ;
        }

        /// <summary>
        /// Returns ±60° as the turn for the second leg of the end-detail polyline. The sign depends
        /// on which world axis is nearest to the direction from this cut point to the cut at the
        /// other end of the same part.
        /// </summary>
        private double getCutRotateAngle(RhinoObject obj)
        {
            double angle = Math.PI / 3;
            string cutPos = obj.Attributes.GetUserString("NDCutPos");
            string cutOf = obj.Attributes.GetUserString("NDCutOf");

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // Any NDCutPos other than "Start", including null, looks for a "Start" partner.
            var otherCutPos = cutPos == "Start" ? "End" : "Start";

            // The search matches NDCutOf case-sensitively and then keeps the first object whose
            // NDCutPos is the opposite end.
            RhinoObject otherCut = doc.Objects.FindByUserString("NDCutOf", cutOf, true)
                                   .Where(r => r.Attributes.GetUserString("NDCutPos") == otherCutPos)
                                   .FirstOrDefault();

            if (otherCut == null) return double.NaN;

            Vector3d dirVec = (otherCut.Geometry as Point).Location
                            - (obj.Geometry as Point).Location;

            double angX = Math.Abs(Vector3d.VectorAngle(dirVec, Vector3d.XAxis));
            double angnegX = Math.Abs(Vector3d.VectorAngle(dirVec, -Vector3d.XAxis));
            double angY = Math.Abs(Vector3d.VectorAngle(dirVec, Vector3d.YAxis));
            double angnegY = Math.Abs(Vector3d.VectorAngle(dirVec, -Vector3d.YAxis));

            double minAng = new double[] { angX, angnegX, angY, angnegY }.Min();

            // A direction nearest +X or +Y returns -60° and one nearest -X or -Y returns +60°. For
            // example, with this point at (0,0) and the other at (1000,5), +X is nearest and the
            // result is -π/3.
            if (minAng == angX)
            {
                return -angle;
            }
            else if (minAng == angnegX)
            {
                return angle;
            }
            else if (minAng == angY)
            {
                return -angle;
            }
            else if (minAng == angnegY)
            {
                return angle;
            }

            return angle;
        }

        /// <summary>
        /// Writes the NDStiffenerProfile text beside each selected curve that carries one, with the
        /// NDStiffenerID appended after an underscore when the name format setting is "WithID".
        /// </summary>
        private void putStiffenerInfo(RhinoDoc doc, ObjRef[] sectionRefs)
        {
            var ptObjs = sectionRefs
                            .Select(r => r.Object())
                            .Where(r => r.ObjectType == ObjectType.Curve
                                      & r.Attributes.GetUserString("NDStiffenerProfile") != null)
                            .ToList();

            foreach (var obj in ptObjs)
            {
                Curve crv = obj.Geometry as Curve;
                Point3d pt = crv.PointAtNormalizedLength(0.5);

                Vector3d tan = crv.TangentAtStart;
                Vector3d vecZ = new Vector3d(tan);
                // vecZ still equals the tangent at this point, so the text anchor is moved 5 units
                // along the curve direction, and only after that is vecZ turned into the plane's Y
                // axis.
                pt.Transform(Transform.Translation(vecZ * 5));
                vecZ.Rotate(Math.PI / 2, Vector3d.ZAxis);

                Plane plane = new Plane(pt, tan, vecZ);

                string name = obj.Attributes.GetUserString("NDStiffenerProfile");
                if (Properties.Settings.Default.getPartSectionsStiffenerNameFormat == "WithID")
                    name = name + "_" + obj.Attributes.GetUserString("NDStiffenerID");

                // The text is 2 units high in Arial, bottom-left justified, and aligned with the
                // curve's start tangent.
                doc.Objects.AddText(name, plane, 2, "Arial", false, false, TextJustification.BottomLeft);
            }
        }

        /// <summary>
        /// Makes one temporary point per distinct part name at the midpoint of its curve and copies
        /// the label user strings onto it. It sorts the points roughly left to right, hands them to
        /// automatic or manual placement, then deletes them and returns the GUIDs of the labels
        /// created.
        /// </summary>
        internal static List<Guid> putPartNames(RhinoDoc doc, ObjRef[] sectionRefs)
        {
            var crvObjs = sectionRefs
                            .Select(r => r.Object())
                            .Where(r => r.ObjectType == ObjectType.Curve
                                      & r.Attributes.GetUserString("NDPartName") != null)
                            .ToList();

            List<string> partNames = new List<string>();

            List<(RhinoObject, RhinoObject)> ptObjs = new List<(RhinoObject, RhinoObject)>();

            // The midpoint of the first selected curve is the reference point handed to
            // GetLookingToText.
            Point3d refPt = getTextDistRefPt(sectionRefs);
            csMethods.GetLookingToText(refPt, true, null);

            // The saved index is resolved to its text here; "Auto" is the last entry.
            string setPartInfoScale = scales[Properties.Settings.Default.setPartInfoScaleIndex];

            csStructureLabelingHandler.controlManualScale(doc, setPartInfoScale);

            foreach (var obj in crvObjs)
            {
                string partName = obj.Attributes.GetUserString("NDPartName");

                if (partName == null) continue;

                // A layer path containing "Hidden" anywhere adds the "-OS" suffix, so "P1" on a
                // visible layer and on a hidden layer count as two separate labels.
                if (doc.Layers[obj.Attributes.LayerIndex].FullPath.Contains("Hidden")) partName += "-OS";

                // Direction markers get their text right away and are not deduplicated, so each
                // "Aft" curve receives its own text. Because the suffix is added first, a hidden
                // "Aft" becomes "Aft-OS" and is labelled as a normal part.
                if (isDirMarker(partName, obj, doc))
                {
                    continue;
                }
                else
                {
                    // Only the first curve with a given name, in selection order, gets a label.
                    if (partNames.Contains(partName))
                    {
                        continue;
                    }
                    else
                    {
                        Curve c = obj.Geometry as Curve;
                        if (c == null) continue;

                        Point3d pt = c.PointAtNormalizedLength(0.5);

                        Guid guid = doc.Objects.AddPoint(pt);
                        RhinoObject ptObj = doc.Objects.FindId(guid);
                        if (ptObj == null) continue;

                        ptObj.Attributes.SetUserString("Label", partName);
                        ptObj.Attributes.SetUserString("NDPartName", obj.Attributes.GetUserString("NDPartName"));
                        ptObj.Attributes.SetUserString("NDLabel1", obj.Attributes.GetUserString("NDLabel1"));
                        // With AddBlockInfo set to "No", only the text after the last '-' is kept,
                        // so "B12-P3" becomes "P3".
                        if (Properties.Settings.Default.setPartInfoAddBlockInfo == "No")
                            ptObj.Attributes.SetUserString("NDLabel1", obj.Attributes.GetUserString("NDLabel1").Split('-').Last());
                        ptObj.Attributes.SetUserString("NDLabel2", obj.Attributes.GetUserString("NDLabel2"));
                        ptObj.Attributes.SetUserString("NDLabelMaterial", obj.Attributes.GetUserString("NDLabelMaterial"));

                        // The point inherits the curve's layer, which lets setLabelsManually apply
                        // the Hidden filter by looking at the point's layer. CommitChanges writes
                        // the edited attributes back to the document.
                        ptObj.Attributes.LayerIndex = obj.Attributes.LayerIndex;
                        ptObj.CommitChanges();

                        ptObjs.Add((ptObj, obj));
                        partNames.Add(partName);
                    }
                }
            }

            // Sorting by distance from a far-left point orders the labels roughly by increasing X.
            // Points at (10,0) and (20,0) are about 1000009 and 1000019 away, so (10,0) comes
            // first, and the second key only breaks exact ties.
            ptObjs = ptObjs
                        .OrderBy(r => (r.Item1 as PointObject).PointGeometry.Location.DistanceTo(new Point3d(-999999, 0, 0)))
                        .ThenBy(r => (r.Item1 as PointObject).PointGeometry.Location.DistanceTo(new Point3d(0, -999999, 0)))
                        .ToList();

            List<Guid> labelGuids = new List<Guid>();

            // Auto placement receives only the points, while manual placement also gets each
            // source curve so it can zoom to it.
            if (Properties.Settings.Default.setPartInfoPlacement == "Auto")
                labelGuids = CmdAddPartNames.drawLeadersOutOfCenter(ptObjs.Select(r => r.Item1).ToList(), doc);
            else labelGuids = setLabelsManually(ptObjs, doc);

            // The temporary points are deleted whichever placement path ran.
            foreach (var ptObj in ptObjs.Select(r => r.Item1).ToList())
                doc.Objects.Delete(ptObj, true, true);

            return labelGuids;
        }

        /// <summary>
        /// Returns the midpoint of the first curve reference and throws if there is none.
        /// RunCommand's SelectionIsValid check runs before this.
        /// </summary>
        internal static Point3d getTextDistRefPt(ObjRef[] sectionRefs)
        {
            return
                sectionRefs.Where(r => r.Curve() != null)
                .FirstOrDefault().Curve().PointAtNormalizedLength(0.5);
        }

        /// <summary>
        /// Walks through each point and curve pair, highlighting both and zooming to them, builds
        /// the label text from LabelInfo, and then asks for arrow and elbow points or a single
        /// label point. Pressing Enter skips a part, while cancelling stops the loop but still
        /// returns the labels already made.
        /// </summary>
        internal static List<Guid> setLabelsManually(List<(RhinoObject, RhinoObject)> ptObjs, RhinoDoc doc)
        {
            if (Properties.Settings.Default.partNameIncludeHidden == "No")
            {
                // The filter looks at the point's layer, which putPartNames copied from the source
                // curve.
                ptObjs = ptObjs.Where(r => !doc.Layers[r.Item1.Attributes.LayerIndex].FullPath.Contains("Hidden")).ToList();
            }

            List<Guid> labelGuids = new List<Guid>();

            foreach (var ptTuple in ptObjs)
            {
                doc.Objects.UnselectAll();
                doc.Objects.Select(ptTuple.Item1.Id, true, true);
                doc.Objects.Select(ptTuple.Item2.Id, true, true);

                BoundingBox bBox = ptTuple.Item2.Geometry.GetBoundingBox(true);

                var pt = (ptTuple.Item1 as PointObject).PointGeometry.Location;

                bBox.Union(pt);
                // Inflate grows the box by 500 units on every side, so the curve and its
                // surroundings stay in view.
                bBox.Inflate(500.0);

                doc.Views.ActiveView.ActiveViewport.ZoomBoundingBox(bBox);
                doc.Views.Redraw();

                // PartNumber shows NDLabel1 with NDLabel2 as the thickness, Material replaces the
                // name with NDLabelMaterial, and OnlyThickness moves the thickness into the name.
                // Assembly and OnlyThickness pass a single space as the thickness.
                string partName = ptTuple.Item1.Attributes.GetUserString("NDLabel1");
                string partThickness = ptTuple.Item1.Attributes.GetUserString("NDLabel2");
                if (Properties.Settings.Default.setPartInfoLabelInfo == "Material")
                    partName = ptTuple.Item1.Attributes.GetUserString("NDLabelMaterial");
                else if (Properties.Settings.Default.setPartInfoLabelInfo == "Assembly")
                {
                    partName = ptTuple.Item1.Attributes.GetUserString("NDAssemblyName");
                    if (String.IsNullOrWhiteSpace(partName))
                        partName = repoAssemblyPart.GetAssemblyName(ptTuple.Item1.Attributes.GetUserString("NDPartName"));
                    partThickness = " ";
                }
                else if (Properties.Settings.Default.setPartInfoLabelInfo == "OnlyThickness")
                {
                    partName = partThickness;
                    partThickness = " ";
                }

                Guid leaderTmpGuid = Guid.Empty;

                if (Properties.Settings.Default.setPartInfoWithLeader == "Yes")
                {
                    if (Properties.Settings.Default.setPartInfoSelArrPts == "Yes")
                    {
                        var arrowRes = RhinoGet.GetPoint("Select Arrow Point for '" + partName + "'", true, out Point3d arrPt);

                        if (arrowRes != Result.Nothing & arrowRes != Result.Cancel)
                        {
                            // The temporary point is moved to the picked arrow point and the
                            // returned GUID is saved so that copy can be deleted at the end of
                            // this pass. The leader then starts at the arrow point instead of the
                            // curve midpoint.
                            leaderTmpGuid = doc.Objects.Transform(ptTuple.Item1, Transform.Translation(arrPt - (ptTuple.Item1 as PointObject).PointGeometry.Location), true);
                            doc.Objects.Select(ptTuple.Item1.Id, true, true);
                            doc.Views.Redraw();

                            pt = arrPt;
                        }
                    }

                    Result elbowRes = RhinoGet.GetPoint("Select Elbow Point for '" + partName + "'", true, out Point3d elbPt);

                    // Pressing Enter skips this part, while cancelling ends the whole loop.
                    if (elbowRes == Result.Nothing) continue;
                    else if (elbowRes == Result.Cancel) break;

                    // The elbow's position relative to the leader start sets the direction of the
                    // 100-unit landing. With pt (0,0), an elbow at (-30,50) and Horizontal
                    // orientation, the elbow is to the left, so xPt is (-130,50). An elbow
                    // directly above pt counts as to the right.
                    bool elbowIsToLeft = elbPt.X < pt.X;
                    bool elbowIsDown = elbPt.Y < pt.Y;

                    Point3d xPt;

                    if (Properties.Settings.Default.setPartInfoOrientation == "Horizontal")
                        xPt = elbowIsToLeft ? elbPt + new Point3d(-100, 0, 0) : elbPt + new Point3d(100, 0, 0);
                    else xPt = elbowIsDown ? elbPt + new Point3d(0, -100, 0) : elbPt + new Point3d(0, 100, 0);

                    labelGuids.AddRange(csStructureLabelingHandler.addStructureLeader(doc, pt, elbPt, xPt, partName, partThickness,
                                                                                        elbowIsToLeft, elbowIsDown,
                                                                                        Properties.Settings.Default.setPartInfoLabelInfo));
                }
                else
                {
                    // Without a leader, the label goes where the user clicks, and the anchor pt is
                    // passed along as well.
                    Result ptRes = RhinoGet.GetPoint("Select Label Point for '" + partName + "'", true, out Point3d labelPt);
                    if (ptRes == Result.Nothing) continue;
                    else if (ptRes == Result.Cancel) break;

                    labelGuids.Add(csStructureLabelingHandler.addStructureLabel(doc, pt, partName, partThickness, labelPt));
                }

                // This removes the moved point copy created for the arrow point, if there was one.
                if (leaderTmpGuid != Guid.Empty) doc.Objects.Delete(new ObjRef(leaderTmpGuid), true, true);
            }

            return labelGuids;
        }

        /// <summary>
        /// If the name exactly matches one of the six direction words, writes the name as 2-unit
        /// text at the curve midpoint aligned with its start tangent and returns true so the caller
        /// skips labeling it; otherwise it adds nothing.
        /// </summary>
        internal static bool isDirMarker(string name, RhinoObject obj, RhinoDoc doc)
        {
            if (new string[] { "Aft", "Fwd", "Up", "Down", "Ps", "Stb" }.Contains(name))
            {
                Curve crv = obj.Geometry as Curve;

                Vector3d tan = crv.TangentAtStart;
                Vector3d vecZ = new Vector3d(tan);
                vecZ.Rotate(Math.PI / 2, Vector3d.ZAxis);
                Plane plane = new Plane(crv.PointAtNormalizedLength(0.5), tan, vecZ);

                doc.Objects.AddText(name, plane, 2, "Arial", false, false, TextJustification.BottomLeft);

                return true;
            }
            else return false;
        }
    }
}
