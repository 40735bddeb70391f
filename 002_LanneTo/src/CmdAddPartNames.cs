/*
 * Places a labelled leader for each named curve the user picks. RunCommand loops on a curve prompt
 * whose options persist in application settings. It drops a temporary point at each distinct
 * name's curve midpoint with label strings on it, passes the points to one of two leader routines,
 * then deletes them. The OutOfCenter routine aims each leader diagonally away from the centre of
 * all points, then steps it vertically and tries mirrored placements until neither its text
 * rectangle nor its leader crosses outlines placed earlier in the run. Objects tied to labels that
 * find no room are painted red, selected and reported.
 */
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Extensions;
using LanneTo.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo
{
    public class CmdAddPartNames : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object, or null before any.
        /// </summary>
        static CmdAddPartNames _instance;
        public CmdAddPartNames()
        {
            _instance = this;
        }

        public static CmdAddPartNames Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndAddPartNames"; }
        }

        /// <summary>
        /// Returns Success once a pick has been processed, prompts again after each option change,
        /// and returns Failure on any other result such as a cancel.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csMethods.setSpaceScalingVariables(ref doc);
            // The saved partNameAlgoIx indexes this array both as the list option's default and
            // when choosing the routine, so the order here must stay in step with that setting: 0
            // is Standard, 1 is OutOfCenter.
            string[] algorithmChoices = new string[] { "Standard", "OutOfCenter" };
            while (true)
            {
                // The getter is rebuilt on every pass so its options show the values the Option
                // branch has just saved.
                Rhino.Input.Custom.GetObject go = new Rhino.Input.Custom.GetObject();
                go.SetCommandPrompt("Select objects to add part name leaders");
                go.AcceptNothing(false);
                go.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;
                go.AddOptionList("Algorithm", algorithmChoices, Properties.Settings.Default.partNameAlgoIx);
                go.AddOption("IncludeHidden", Properties.Settings.Default.partNameIncludeHidden);
                go.AddOption("LabelInfo", Properties.Settings.Default.setPartInfoLabelInfo);

                // Minimum one object and a maximum of 0, which Rhino treats as no upper limit;
                // clicking a command option returns Option instead of Object.
                Rhino.Input.GetResult res = go.GetMultiple(1, 0);
                if (res == Rhino.Input.GetResult.Object)
                {
                    Rhino.DocObjects.ObjRef[] objRefs = go.Objects();
                    Rhino.DocObjects.RhinoObject[] allObjs = objRefs.Select(m => m.Object()).ToArray();
                    // Unnamed curves are dropped because the object name is the only label text
                    // this command writes.
                    Rhino.DocObjects.RhinoObject[] validObjs = allObjs.Where(r => r.Name != "" && r.Name != null).ToArray();
                    List<string> placedNames = new List<string>();
                    List<Rhino.DocObjects.RhinoObject> objs = new List<Rhino.DocObjects.RhinoObject>();
                    foreach (Rhino.DocObjects.RhinoObject rhObj in validObjs)
                    {
                        string name = rhObj.Name;
                        // Only the first picked curve of each name gets a point, so a name shared
                        // by several curves yields one leader.
                        if (placedNames.Contains(name)) continue;
                        Curve crv = rhObj.Geometry as Curve;
                        if (crv == null) continue;
                        // Midpoint by arc length, not by parameter: half of the normalized length
                        // lies halfway along the curve even when its parameterisation is uneven.
                        Point3d midPt = crv.PointAtNormalizedLength(0.5);
                        Guid ptGuid = doc.Objects.AddPoint(midPt);
                        Rhino.DocObjects.RhinoObject ptObj = doc.Objects.FindId(ptGuid);
                        // The leader code reads the label back from these user strings, not from
                        // the curve: "Label" for the standard placement, "NDLabel1" and "NDLabel2"
                        // (its second line, a single space: the name alone) for OutOfCenter; no
                        // NDLabel2 for OnlyThickness, as a name has no thickness.
                        ptObj.Attributes.SetUserString("Label", name);
                        ptObj.Attributes.SetUserString("NDLabel1", name);
                        if (Properties.Settings.Default.setPartInfoLabelInfo != "OnlyThickness")
                            ptObj.Attributes.SetUserString("NDLabel2", " ");
                        // The point takes the curve's layer, so the hidden-layer filter in
                        // drawLeadersOutOfCenter judges it by the curve's layer path.
                        ptObj.Attributes.LayerIndex = rhObj.Attributes.LayerIndex;
                        ptObj.CommitChanges();
                        objs.Add(ptObj);
                        placedNames.Add(name);
                    }
                    // Origin is used when no point was made, for example when every picked curve
                    // was unnamed.
                    Point3d ptLook = Point3d.Origin;
                    if (objs.Count > 0)
                        ptLook = (objs.FirstOrDefault() as Rhino.DocObjects.PointObject).PointGeometry.Location;
                    csMethods.GetLookingToText(ptLook);
                    // Index 1 runs the local OutOfCenter search; index 0 hands the points to
                    // csMethods.DrawLeaders.
                    if (algorithmChoices[Properties.Settings.Default.partNameAlgoIx] == "OutOfCenter")
                        drawLeadersOutOfCenter(objs, doc);
                    else if (algorithmChoices[Properties.Settings.Default.partNameAlgoIx] == "Standard")
                        csMethods.DrawLeaders(objs, doc);

                    // The points only carry positions and text for the leader routines; deleting
                    // them leaves just the leaders. The two true flags are Rhino's quiet and
                    // ignore-modes switches.
                    foreach (Rhino.DocObjects.RhinoObject obj in objs)
                        doc.Objects.Delete(obj, true, true);
                    doc.Views.Redraw();
                    csLogger.log("Part name leaders added.");
                    return Result.Success;
                }
                else if (res == Rhino.Input.GetResult.Option)
                {
                    // Option indices start at 1 and follow the order the options were added: 1
                    // Algorithm, 2 IncludeHidden, 3 LabelInfo.
                    if (go.OptionIndex() == 1)
                    {
                        Properties.Settings.Default.partNameAlgoIx = go.Option().CurrentListOptionIndex;
                        Properties.Settings.Default.Save();
                    }
                    else if (go.OptionIndex() == 2)
                    {
                        // Toggles between Yes and No; any other stored value becomes Yes.
                        if (Properties.Settings.Default.partNameIncludeHidden == "Yes")
                            Properties.Settings.Default.partNameIncludeHidden = "No";
                        else
                            Properties.Settings.Default.partNameIncludeHidden = "Yes";
                        Properties.Settings.Default.Save();
                    }
                    else if (go.OptionIndex() == 3)
                    {
                        // Each press advances PartNumber, Material, OnlyThickness, Assembly and
                        // back to PartNumber; an unrecognised stored value restarts at PartNumber.
                        if (Properties.Settings.Default.setPartInfoLabelInfo == "PartNumber")
                            Properties.Settings.Default.setPartInfoLabelInfo = "Material";
                        else if (Properties.Settings.Default.setPartInfoLabelInfo == "Material")
                            Properties.Settings.Default.setPartInfoLabelInfo = "OnlyThickness";
                        else if (Properties.Settings.Default.setPartInfoLabelInfo == "OnlyThickness")
                            Properties.Settings.Default.setPartInfoLabelInfo = "Assembly";
                        else
                            Properties.Settings.Default.setPartInfoLabelInfo = "PartNumber";
                        Properties.Settings.Default.Save();
                    }
                }
                else
                    return Result.Failure;
            }
        }

        /// <summary>
        /// Works through the points in list order, so earlier labels claim space first and later
        /// ones must avoid them. Returns the ids of every leader object added; RunCommand ignores
        /// them.
        /// </summary>
        internal static List<Guid> drawLeadersOutOfCenter(List<Rhino.DocObjects.RhinoObject> ptObjs, RhinoDoc doc)
        {
            // Only the exact string No filters. Points whose layer full path contains Hidden
            // anywhere, parent layers included, are dropped before the bounding box is built, so
            // they do not move the centre either.
            if (Properties.Settings.Default.partNameIncludeHidden == "No")
            {
                ptObjs = ptObjs.Where(r => !doc.Layers[r.Attributes.LayerIndex].FullPath.Contains("Hidden")).ToList();
            }

            // Union grows the box over every point, so its centre is the midpoint of the points'
            // X, Y and Z extents.
            BoundingBox bbAll = BoundingBox.Empty;
            foreach (Rhino.DocObjects.RhinoObject ptObj in ptObjs)
                bbAll.Union(ptObj.Geometry.GetBoundingBox(true));

            // Counts points for log messages only, including points that are later skipped.
            int counter = 0;
            Point3d ptPt = bbAll.Center;
            List<Curve> textRectCrvs = new List<Curve>();
            List<Curve> leaderLineCrvs = new List<Curve>();
            List<Rhino.DocObjects.RhinoObject> failedObjs = new List<Rhino.DocObjects.RhinoObject>();
            List<Guid> addedGuids = new List<Guid>();
            foreach (Rhino.DocObjects.RhinoObject ptObj in ptObjs)
            {
                counter++;
                csLogger.log("Processing " + (counter).ToString() + ". label point");

                Point3d pt = (ptObj.Geometry as Rhino.Geometry.Point).Location;
                Point3d pt1 = new Point3d(pt);
                Point3d pt2 = new Point3d(pt);
                Point3d pt3 = new Point3d(pt);
                Point3d pt4 = new Point3d(pt);
                // distAway is the 200-unit diagonal offset of the elbow in X and Y, and distAway2
                // is the 100-unit horizontal run to the text; both are model units and are not
                // multiplied by getDocScale.
                double distAway = 200;
                double distAway2 = 100;

                pt1.Transform(Transform.Translation(new Vector3d(distAway, distAway, 0)));
                pt2.Transform(Transform.Translation(new Vector3d(distAway, -distAway, 0)));
                pt3.Transform(Transform.Translation(new Vector3d(-distAway, distAway, 0)));
                pt4.Transform(Transform.Translation(new Vector3d(-distAway, -distAway, 0)));

                double dist1 = pt1.DistanceTo(ptPt);
                double dist2 = pt2.DistanceTo(ptPt);
                double dist3 = pt3.DistanceTo(ptPt);
                double dist4 = pt4.DistanceTo(ptPt);

                double[] distArr = new double[] { dist1, dist2, dist3, dist4 };

                Point3d finalPt = Point3d.Unset;
                bool isXNegSide = false;
                bool isYNegSide = false;
                // The elbow farthest from the centre wins, so the leader points away from the
                // cluster; on an exact tie the earlier candidate is kept. Example: point (0,0),
                // centre (50,50): the elbows (200,200), (200,-200), (-200,200) and (-200,-200) lie
                // about 212, 292, 292 and 354 away, so the fourth wins and both sides are
                // negative.
                if (distArr.Max() == dist1)
                    finalPt = pt1;
                else if (distArr.Max() == dist2)
                {
                    finalPt = pt2;
                    isYNegSide = true;
                }
                else if (distArr.Max() == dist3)
                {
                    finalPt = pt3;
                    isXNegSide = true;
                }
                else if (distArr.Max() == dist4)
                {
                    finalPt = pt4;
                    isXNegSide = true;
                    isYNegSide = true;
                }
                // The shoulder continues 100 units horizontally outward on the chosen X side, so
                // an elbow at (-200,-200) gives a shoulder at (-300,-200).
                Point3d finalPt2 = new Point3d(finalPt);
                if (isXNegSide == false)
                    finalPt2.Transform(Transform.Translation(new Vector3d(distAway2, 0, 0)));
                else
                    finalPt2.Transform(Transform.Translation(new Vector3d(-distAway2, 0, 0)));


                // label keeps the Label string for the failure log and the failed-object lookup,
                // even when text1 is replaced below.
                string label = ptObj.Attributes.GetUserString("Label");

                string text1 = ptObj.Attributes.GetUserString("NDLabel1");
                string text2 = ptObj.Attributes.GetUserString("NDLabel2");

                // PartNumber, and any value not named here, keeps NDLabel1 and NDLabel2 as read
                // above.
                if (Properties.Settings.Default.setPartInfoLabelInfo == "Material")
                    text1 = ptObj.Attributes.GetUserString("NDLabelMaterial");
                else if (Properties.Settings.Default.setPartInfoLabelInfo == "Assembly")
                {
                    text1 = ptObj.Attributes.GetUserString("NDAssemblyName");
                    // An empty or whitespace stored assembly name falls back to a lookup through
                    // repoAssemblyPart by the point's NDPartName.
                    if (string.IsNullOrWhiteSpace(text1))
                        text1 = repoAssemblyPart.GetAssemblyName(ptObj.Attributes.GetUserString("NDPartName"));
                    text2 = " ";
                }
                else if (Properties.Settings.Default.setPartInfoLabelInfo == "OnlyThickness")
                {
                    // The second line, NDLabel2, becomes the only text and the second line turns
                    // into a single space.
                    text1 = text2;
                    text2 = " ";
                }

                // Only null counts as missing; an empty string still goes on to placement.
                if (text1 == null)
                {
                    csLogger.log("There is no information for label type '" + Properties.Settings.Default.setPartInfoLabelInfo + "' on " + counter.ToStr() + ". label point!");
                    continue;
                }
                // The refs let getValidArea move the elbow and shoulder, flip isXNegSide, grow the
                // shared outline lists and record failures. isYNegSide goes in by value, so the
                // leader is drawn with the quadrant's original Y side.
                getValidArea(ref finalPt, ref finalPt2, isYNegSide, ref textRectCrvs, doc, ref isXNegSide, label, ref leaderLineCrvs,
                    pt, ref failedObjs);
                // Point3d.Unset is the failure signal from getValidArea; no outlines were stored
                // for this label.
                if (finalPt == Point3d.Unset)
                {
                    continue;
                }

                // Draws with the settled elbow, shoulder and final isXNegSide; the returned ids
                // are gathered for the caller.
                addedGuids.AddRange(csStructureLabelingHandler.addStructureLeader(doc, pt, finalPt, finalPt2, text1, text2, isXNegSide, isYNegSide, Properties.Settings.Default.setPartInfoLabelInfo));
            }
            // Failures are reported once, after every point has been tried, so one message covers
            // them all.
            warnForFailedObjs(failedObjs, doc);
            return addedGuids;
        }

        /// <summary>
        /// Does nothing for an empty list. Otherwise it replaces the selection with the failed
        /// objects and sets their colour to red at object level, which stays after the message box
        /// closes.
        /// </summary>
        private static void warnForFailedObjs(List<Rhino.DocObjects.RhinoObject> failedObjs, RhinoDoc doc)
        {
            if (failedObjs.Count > 0)
            {
                doc.Objects.UnselectAll();
                foreach (var rh in failedObjs)
                {
                    rh.Attributes.ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject;
                    rh.Attributes.ObjectColor = System.Drawing.Color.Red;
                    rh.CommitChanges();
                    doc.Objects.Select(rh.Id, true, true);
                }
                doc.Views.Redraw();
                csLogger.msgBox("FAILED TO ADD LEADER FOR SELECTED OBJECTS!");
            }
        }

        /// <summary>
        /// Searches for a free spot for one label, working on the caller's points in place. On
        /// success the text rectangle and the leader are appended to textRectCrvs and
        /// leaderLineCrvs. After more than 200 attempts finalPt becomes Unset and matching objects
        /// are added to failedObjs.
        /// </summary>
        private static void getValidArea(ref Point3d finalPt, ref Point3d finalPt2, bool isYNegSide, ref List<Curve> textRectCrvs, RhinoDoc doc,
            ref bool isXNegSide, string label,
            ref List<Curve> leaderLineCrvs, Point3d pt, ref List<Rhino.DocObjects.RhinoObject> failedObjs)
        {
            bool doIntersect = true;
            double tol = doc.ModelAbsoluteTolerance;
            
            
            int counter = 0;
            // Vertical step size in model units, not multiplied by getDocScale.
            double dist2Check = 30;

            // Shifts one step against the search direction, so the first loop pass cancels it and
            // tests the starting spot. Example: with isYNegSide false an elbow Y of 200 becomes
            // 170, then the loop tests 200, 230, 260 and so on.
            if (isYNegSide)
            {
                finalPt.Y += dist2Check;
                finalPt2.Y += dist2Check;
            }
            else
            {
                finalPt.Y -= dist2Check;
                finalPt2.Y -= dist2Check;
            }


            // The loop always ends by break: every intersection check rewrites doIntersect, and it
            // stays true only while positions keep clashing.
            while (doIntersect)
            {
                counter++;
                // Steps move away from the centre in Y, downward for a point on the negative side
                // and upward otherwise, while X stays fixed.
                if (isYNegSide)
                {
                    finalPt.Y -= dist2Check;
                    finalPt2.Y -= dist2Check;
                }
                else
                {
                    finalPt.Y += dist2Check;
                    finalPt2.Y += dist2Check;
                }

                Rectangle3d recInit = new Rectangle3d();
                // Sizes scale linearly with getDocScale and equal the literals when it returns 25:
                // 119 below the shoulder, 39 above it, 600 along X. At a scale of 50 they double
                // to 238, 78 and 1200.
                double textHeight = 119 * csStructureLabelingHandler.getDocScale() / 25;
                double yNegSpaceScaled = 39 * csStructureLabelingHandler.getDocScale() / 25;
                double xSpaceScaled = 600 * csStructureLabelingHandler.getDocScale() / 25;
                // The rectangle reaches outward from the shoulder on the label's X side, away from
                // the leader.
                if (isXNegSide)
                    recInit = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt2.X, finalPt2.Y - textHeight, 0),
                        new Point3d(finalPt2.X - xSpaceScaled, finalPt2.Y + yNegSpaceScaled, 0));
                else
                    recInit = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt2.X, finalPt2.Y - textHeight, 0),
                        new Point3d(finalPt2.X + xSpaceScaled, finalPt2.Y + yNegSpaceScaled, 0));
                Curve rectCrv = recInit.ToNurbsCurve();

                // The leader runs from the label point to the elbow and then to the shoulder, the
                // same path that is drawn.
                Curve leaderCrv = new Polyline(new List<Point3d>() { pt, finalPt, finalPt2 }).ToNurbsCurve();

                // A free spot stores both outlines so that later labels avoid them.
                if (controlIntersections(ref doIntersect, textRectCrvs, rectCrv, leaderLineCrvs, leaderCrv, tol) == false)
                {
                    textRectCrvs.Add(recInit.ToNurbsCurve());
                    leaderLineCrvs.Add(leaderCrv);
                    break;
                }
                else
                {
                    // On a clash, mirror images of the current position are tried before stepping
                    // further.
                    if (hasValidWithOtherDirs(pt, ref finalPt, ref finalPt2, ref isXNegSide, ref textRectCrvs, ref leaderLineCrvs,
                        ref doIntersect, tol, textHeight, yNegSpaceScaled, xSpaceScaled))
                        break;
                    // counter > 200 allows 201 vertical positions, the last one 6000 units from
                    // the start.
                    if (counter > 200)
                    {
                        csLogger.log("FAILED TO ADD LEADER FOR '" + label + "' !");
                        finalPt = Point3d.Unset;
                        // Objects whose NDPartName user string equals label, compared
                        // case-sensitively, are collected for the warning.
                        failedObjs.AddRange(doc.Objects.FindByUserString("NDPartName", label, true));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Tries three reflections of the current elbow and shoulder about the label point, in the
        /// order Y-flip, X-flip, then both, and takes the first that clashes with nothing. It
        /// receives the caller's textHeight as yNegSpaceScaled and the caller's yNegSpaceScaled as
        /// yPosSpaceScaled, so each rectangle spans the same band as in getValidArea.
        /// </summary>
        private static bool hasValidWithOtherDirs(Point3d pt, ref Point3d finalPt, ref Point3d finalPt2, ref bool isXNegSide, ref List<Curve> textRectCrvs, 
            ref List<Curve> leaderLineCrvs, ref bool doIntersect, double tol, double yNegSpaceScaled, double yPosSpaceScaled,double xSpaceScaled)
        {
            Point3d finalPt31 = new Point3d(finalPt);
            Point3d finalPt32 = new Point3d(finalPt);
            Point3d finalPt33 = new Point3d(finalPt);
            Point3d finalPt21 = new Point3d(finalPt2);
            Point3d finalPt22 = new Point3d(finalPt2);
            Point3d finalPt23 = new Point3d(finalPt2);

            // mirror1 reflects across the horizontal line through pt, flipping Y; mirror2 reflects
            // across the vertical line through pt, flipping X.
            Transform mirror1 = Transform.Mirror(new Plane(pt, Vector3d.XAxis, Vector3d.ZAxis));
            Transform mirror2 = Transform.Mirror(new Plane(pt, Vector3d.YAxis, Vector3d.ZAxis));

            finalPt31.Transform(mirror1);
            finalPt21.Transform(mirror1);
            finalPt32.Transform(mirror2);
            finalPt22.Transform(mirror2);
            // Applying both mirrors gives a point reflection through pt. Example: pt (0,0) with
            // shoulder (-300,-200) gives the shoulders (-300,200), (300,-200) and (300,200).
            finalPt33.Transform(mirror1);
            finalPt23.Transform(mirror1);
            finalPt33.Transform(mirror2);
            finalPt23.Transform(mirror2);

            Rectangle3d recInit, recInit1, recInit2;
            // Only the Y-flip keeps the original X side; the two X-flipped rectangles open the
            // other way, so they still reach outward from their leaders.
            if (isXNegSide)
            {
                recInit = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt21.X, finalPt21.Y - yNegSpaceScaled, 0),
                    new Point3d(finalPt21.X - xSpaceScaled, finalPt21.Y + yPosSpaceScaled, 0));
                recInit1 = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt22.X, finalPt22.Y - yNegSpaceScaled, 0),
                    new Point3d(finalPt22.X + xSpaceScaled, finalPt22.Y + yPosSpaceScaled, 0));
                recInit2 = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt23.X, finalPt23.Y - yNegSpaceScaled, 0),
                    new Point3d(finalPt23.X + xSpaceScaled, finalPt23.Y + yPosSpaceScaled, 0));
            }
            else
            {
                recInit = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt21.X, finalPt21.Y - yNegSpaceScaled, 0),
                    new Point3d(finalPt21.X + xSpaceScaled , finalPt21.Y + yPosSpaceScaled, 0));
                recInit1 = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt22.X, finalPt22.Y - yNegSpaceScaled, 0),
                    new Point3d(finalPt22.X - xSpaceScaled, finalPt22.Y + yPosSpaceScaled, 0));
                recInit2 = new Rectangle3d(Plane.WorldXY, new Point3d(finalPt23.X, finalPt23.Y - yNegSpaceScaled, 0),
                    new Point3d(finalPt23.X - xSpaceScaled, finalPt23.Y + yPosSpaceScaled, 0));
            }

            Curve rectCrv = recInit.ToNurbsCurve();
            Curve rectCrv1 = recInit1.ToNurbsCurve();
            Curve rectCrv2 = recInit2.ToNurbsCurve();

            Curve leaderCrv = new Polyline(new List<Point3d>() { pt, finalPt31, finalPt21 }).ToNurbsCurve();
            Curve leaderCrv1 = new Polyline(new List<Point3d>() { pt, finalPt32, finalPt22 }).ToNurbsCurve();
            Curve leaderCrv2 = new Polyline(new List<Point3d>() { pt, finalPt33, finalPt23 }).ToNurbsCurve();

            if (controlIntersections(ref doIntersect, textRectCrvs, rectCrv, leaderLineCrvs, leaderCrv, tol) == false)
            {
                textRectCrvs.Add(rectCrv);
                leaderLineCrvs.Add(leaderCrv);
                finalPt = finalPt31;
                finalPt2 = finalPt21;
                return true;
            }
            else if (controlIntersections(ref doIntersect, textRectCrvs, rectCrv1, leaderLineCrvs, leaderCrv1, tol) == false)
            {
                textRectCrvs.Add(rectCrv1);
                leaderLineCrvs.Add(leaderCrv1);
                finalPt = finalPt32;
                finalPt2 = finalPt22;
                // X-flipped placements report the new side, so the leader is drawn with its text
                // on the matching side.
                isXNegSide = !isXNegSide;
                return true;
            }
            else if (controlIntersections(ref doIntersect, textRectCrvs, rectCrv2, leaderLineCrvs, leaderCrv2, tol) == false)
            {
                textRectCrvs.Add(rectCrv2);
                leaderLineCrvs.Add(leaderCrv2);
                finalPt = finalPt33;
                finalPt2 = finalPt23;
                isXNegSide = !isXNegSide;
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Returns true when the new rectangle or the new leader crosses any stored rectangle or
        /// leader within tol, and writes the same result to doIntersect. Only crossing outlines
        /// count, so a rectangle lying wholly inside another has no curve intersection.
        /// </summary>
        private static bool controlIntersections(ref bool doIntersect, List<Curve> textRectCrvs, Curve rectCrv,List<Curve> leaderLineCrvs,
             Curve leaderCrv, double tol)
        {
            // Reset first, so a result from an earlier call cannot carry over.
            doIntersect = false;
            foreach (Curve crv in textRectCrvs)
            {
                Rhino.Geometry.Intersect.CurveIntersections c1 = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, rectCrv, tol, tol);
                // Any intersection event, whether a point or an overlap, counts as a clash.
                if (c1.Count() > 0)
                {
                    doIntersect = true;
                    // break leaves only this loop; the leader list is still scanned, but it can
                    // only set the flag, never clear it.
                    break;
                }
                Rhino.Geometry.Intersect.CurveIntersections c2 = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, leaderCrv, tol, tol);
                if (c2.Count() > 0)
                {
                    doIntersect = true;
                    break;
                }
            }
            foreach (Curve crv in leaderLineCrvs)
            {
                Rhino.Geometry.Intersect.CurveIntersections c1 = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, rectCrv, tol, tol);
                if (c1.Count() > 0)
                {
                    doIntersect = true;
                    break;
                }
                Rhino.Geometry.Intersect.CurveIntersections c2 = Rhino.Geometry.Intersect.Intersection.CurveCurve(crv, leaderCrv, tol, tol);
                if (c2.Count() > 0)
                {
                    doIntersect = true;
                    break;
                }
            }
            return doIntersect;
        }
    }
}
