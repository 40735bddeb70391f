/*
 * Draws 2D reference diagrams into the active Rhino document: side, reversed-side, top and
 * frame-section views, section-arrow blocks, and arrows on a user-drawn curve. Each diagram builds
 * its lines and texts through DrawLine and DrawText. These look up per-scale linetypes and
 * dimension styles, and call ControlStandards to import layers, linetypes and dimension styles
 * from serialized database rows when a target layer or style is missing. The Generate methods
 * collect the Guids of what they add, group some of them, then resolve the Guids to RhinoObjects
 * and store them in the shared genObjects field. The static topScale and clipHeight fields are
 * read during drawing, so callers set them before calling any draw method.
 */
using LanneTo.Logic.Extensions;
using LanneTo.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace LanneTo
{
    /// <summary>
    /// Holds only static members; the drawing methods work on RhinoDoc.ActiveDoc or the doc passed
    /// in and share state through the three static fields below.
    /// </summary>
    class csScaleDiagGenerator
    {
        /// <summary>
        /// Scale in "1/N" form that drawViewBBlock, drawViewStbBlock and AddManualCrv use in place
        /// of their scaleText argument; the part after the slash sets marker size, e.g. "1/100"
        /// gives a multiplier of 0.5 and markers of 262 by 452.
        /// </summary>
        internal static string topScale = "1/50";
        /// <summary>
        /// When nonzero, replaces the parsed height in both side diagrams and clHeight in
        /// GenerateFrames; zero means the caller's text value is used.
        /// </summary>
        internal static double clipHeight = 0;

        /// <summary>
        /// Objects made by the most recent GenerateSideDiagram, GenerateSideReverseDiagram,
        /// GenerateTopDiagram or GenerateFrames call; each of them overwrites it, while the block
        /// methods and AddManualCrv return their objects instead.
        /// </summary>
        internal static RhinoObject[] genObjects;

        /// <summary>
        /// Draws a center line along Y and a lettered triangular marker at each end, then returns
        /// the added objects; the ends are ±Beam/2 from the Beam setting unless a scene supplies y1
        /// and y2.
        /// </summary>
        internal static RhinoObject[] drawViewBBlock(string scaleText = "1/50", string letter = "Q", csSaveScene scene = null)
        {
            var doc = RhinoDoc.ActiveDoc;

            List<Guid> drawnObjIds = new List<Guid>();
            // The argument is overwritten here, so marker size always follows topScale.
            scaleText = topScale;
            var beam = Convert.ToDouble(Properties.Settings.Default.Beam);
            // The multiplier is 50 over the scale denominator: "1/50" gives 1, "1/25" gives 2;
            // text without a slash makes the [1] index throw.
            double multiplier = 50 / double.Parse(scaleText.Split("/".ToArray())[1], System.Globalization.CultureInfo.InvariantCulture);
            // Marker sizes shrink as the multiplier grows, so at "1/50" the half-width is 131 and
            // the depth 226, and at "1/25" they are 65.5 and 113.
            double arrowLength = (double)131 / multiplier;
            double sideWidth = (double)226 / multiplier;
            double tabHeight = (double)156 / multiplier;
            double angleDim = 15 * multiplier;

            // The default span is centered on the origin; a supplied scene replaces both ends.
            var y1 = -beam / 2;
            var y2 = beam / 2;
            if (scene != null)
            {
                y1 = scene.y1;
                y2 = scene.y2;
            }

            //center line
            drawnObjIds.Add(DrawLine(new Point3d(0, y1, 0), new Point3d(0, y2, 0), doc, scaleText));

            //top left
            var p1 = new Point3d(sideWidth, y2 + arrowLength, 0);
            var p2 = new Point3d(sideWidth, y2 - arrowLength, 0);
            var p3 = new Point3d(0, y2, 0);
            // The apex p3 sits on the line end and the base runs parallel to Y at x = sideWidth;
            // at "1/50" with y2 = 1000 the base runs from (226, 869) to (226, 1131).
            drawnObjIds.Add(DrawLine(p3, p1, doc, scaleText));
            drawnObjIds.Add(DrawLine(p1, p2, doc, scaleText));
            drawnObjIds.Add(DrawLine(p2, p3, doc, scaleText));
            // The letter goes at the triangle centroid, (2 * sideWidth / 3, y2), about x = 150.7
            // at "1/50", centered by MiddleCenter justification.
            drawnObjIds.Add(DrawText(doc, scaleText, (p1 + p2 + p3) / 3, letter, "", "NTL_CENTER", TextJustification.MiddleCenter));

            //top right            
            p1 = new Point3d(sideWidth, y1 + arrowLength, 0);
            p2 = new Point3d(sideWidth, y1 - arrowLength, 0);
            p3 = new Point3d(0, y1, 0);
            // Same marker at the y1 end; both markers open toward +X.
            drawnObjIds.Add(DrawLine(p3, p1, doc, scaleText));
            drawnObjIds.Add(DrawLine(p1, p2, doc, scaleText));
            drawnObjIds.Add(DrawLine(p2, p3, doc, scaleText));
            drawnObjIds.Add(DrawText(doc, scaleText, (p1 + p2 + p3) / 3, letter, "", "NTL_CENTER", TextJustification.MiddleCenter));

            // Guids are resolved to RhinoObjects so callers such as drawViewFBlock can transform
            // and commit them.
            return drawnObjIds.Select(m => new ObjRef(m).Object()).ToArray();

        }
        /// <summary>
        /// Horizontal counterpart of drawViewBBlock: a center line along X from 0 to the Length
        /// setting, or the scene's x1 and x2, with a lettered triangle at each end whose base lies
        /// at y = sideWidth.
        /// </summary>
        internal static RhinoObject[] drawViewStbBlock(string scaleText = "1/50", string letter = "Q", csSaveScene scene = null)
        {
            var doc = RhinoDoc.ActiveDoc;

            List<Guid> drawnObjIds = new List<Guid>();
            scaleText = topScale;
            var Length = Convert.ToDouble(Properties.Settings.Default.Length);
            double multiplier = 50 / double.Parse(scaleText.Split("/".ToArray())[1], System.Globalization.CultureInfo.InvariantCulture);
            double arrowLength = (double)131 / multiplier;
            double sideWidth = (double)226 / multiplier;
            double tabHeight = (double)162 / multiplier;

            var x1 = 0.0;
            var x2 = Length;
            if (scene != null)
            {
                x1 = scene.x1;
                x2 = scene.x2;
            }
            //center line
            drawnObjIds.Add(DrawLine(new Point3d(x1, 0, 0), new Point3d(x2, 0, 0), doc, scaleText));

            //bottom center
            var p1 = new Point3d(x2 + arrowLength, sideWidth, 0);
            var p2 = new Point3d(x2 - arrowLength, sideWidth, 0);
            var p3 = new Point3d(x2, 0, 0);
            // The apex is at (x2, 0) and the base runs from x2 - arrowLength to x2 + arrowLength
            // at y = sideWidth, so the marker points toward -Y onto the line.
            drawnObjIds.Add(DrawLine(p3, p1, doc, scaleText));
            drawnObjIds.Add(DrawLine(p1, p2, doc, scaleText));
            drawnObjIds.Add(DrawLine(p2, p3, doc, scaleText));
            drawnObjIds.Add(DrawText(doc, scaleText, (p1 + p2 + p3) / 3, letter, "", "NTL_CENTER", TextJustification.MiddleCenter));

            //bottom side
            p1 = new Point3d(x1 - arrowLength, sideWidth, 0);
            p2 = new Point3d(x1 + arrowLength, sideWidth, 0);
            p3 = new Point3d(x1, 0, 0);
            // Same marker at the x1 end; the base points are listed in the other order but give
            // the same triangle.
            drawnObjIds.Add(DrawLine(p3, p1, doc, scaleText));
            drawnObjIds.Add(DrawLine(p1, p2, doc, scaleText));
            drawnObjIds.Add(DrawLine(p2, p3, doc, scaleText));
            drawnObjIds.Add(DrawText(doc, scaleText, (p1 + p2 + p3) / 3, letter, "", "NTL_CENTER", TextJustification.MiddleCenter));

            return drawnObjIds.Select(m => new ObjRef(m).Object()).ToArray();

        }
        /// <summary>
        /// Builds the drawViewStbBlock figure from topScale and mirrors every object across the
        /// world ZX plane, which negates Y, so the markers end up at y = -sideWidth.
        /// </summary>
        internal static RhinoObject[] drawViewPsBlock(string scaleText = "1/50", string letter = "Q", csSaveScene scene = null)
        {
            RhinoObject[] objs = drawViewStbBlock(topScale, letter, scene);
            foreach (var obj in objs)
            {
                obj.Geometry.Transform(Transform.Mirror(Plane.WorldZX));
                obj.CommitChanges();
            }
            return objs;
        }
        /// <summary>
        /// Builds the drawViewBBlock figure from topScale and mirrors it across the world YZ plane,
        /// which negates X, so both markers open toward -X.
        /// </summary>
        internal static RhinoObject[] drawViewFBlock(string scaleText = "1/50", string letter = "Q", csSaveScene scene = null)
        {
            RhinoObject[] objs = drawViewBBlock(topScale, letter, scene);
            foreach (var obj in objs)
            {
                obj.Geometry.Transform(Transform.Mirror(Plane.WorldYZ));
                obj.CommitChanges();
            }
            return objs;
        }
        /// <summary>
        /// Draws a side elevation along X. It places optional baseline, draught and reference lines
        /// from 610 units before the first frame to the last frame, an origin circle, frame lines
        /// or ticks at each frame Position, and three title texts above the top. Numeric texts are
        /// parsed with the invariant culture, so "2500.5" parses under any locale and malformed
        /// text throws FormatException. frames must be non-empty, because First() throws on an
        /// empty list; First and Last set the horizontal extents. It always returns true.
        /// </summary>
        internal static bool GenerateSideDiagram(string lengthText, List<csFrame> frames, string refLineText, string draughtText, string heightText, string scaleText, bool drawRefLine, bool DrawDraught, bool drawBaseline)
        {
            csLogger.log("Generating side diagram");

            //creating scale and offsets values
            var doc = RhinoDoc.ActiveDoc;

            var length = double.Parse(lengthText, System.Globalization.CultureInfo.InvariantCulture);
            var draught = double.Parse(draughtText, System.Globalization.CultureInfo.InvariantCulture);
            var refLine = double.Parse(refLineText, System.Globalization.CultureInfo.InvariantCulture);
            var height = double.Parse(heightText, System.Globalization.CultureInfo.InvariantCulture);
            // xMin and zMin come from saved settings; zMin shifts every vertical coordinate, so
            // the baseline sits at y = zMin.
            var xMin = Properties.Settings.Default.xMin;
            var zMin = Properties.Settings.Default.zMin;

            if (clipHeight != 0) height = clipHeight;

            // drawnObjIds collects everything for genObjects; the other two lists each become a
            // separate document group, one for baseline items and one for reference-line items.
            List<Guid> drawnObjIds = new List<Guid>();
            List<Guid> baselineObjIds = new List<Guid>();
            List<Guid> refLineGroupIds = new List<Guid>();
            if (drawBaseline)
            {
                // Example: with the first frame at 0, the line runs from x = -610 to the last
                // frame's Position at y = zMin.
                drawnObjIds.Add(DrawLine(new Point3d((-610 + frames.First().Position), zMin, 0), new Point3d((frames.Last().Position), zMin, 0), doc, scaleText));
                // The label starts at 572 + first Position + xMin, 20 above the baseline; with
                // both at 0 it starts at x = 572.
                drawnObjIds.Add(DrawText(doc, scaleText, new Point3d((572 + frames.First().Position + xMin), (20 + zMin), 0), "BASE LINE", "", "NTL_CENTER", TextJustification.BottomLeft));
            }

            // AddRange copies every id drawn so far (baseline, its label and the origin circle)
            // into the baseline group. It must run before the draught and reference lines are
            // added, or those would join that group.
            drawnObjIds.Add(drawOriginCircle(doc, scaleText, zMin));
            baselineObjIds.AddRange(drawnObjIds);

            if (DrawDraught)
            {
                drawnObjIds.Add(DrawLine(new Point3d((-610 + frames.First().Position), (draught + zMin), 0), new Point3d((frames.Last().Position), (draught + zMin), 0), doc, scaleText));
                // draught.ToString() uses the current culture, so the decimal separator in this
                // label follows the system settings.
                drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(572 + frames.First().Position, (draught + 20 + zMin), 0), "DRAUGHT LINE - " + draught.ToString() + " A.B.", "", "NTL_CENTER", TextJustification.BottomLeft));
            }
            if (drawRefLine)
            {
                var refLineObjId = DrawLine(new Point3d((-610 + frames.First().Position), (refLine + zMin), 0), new Point3d((frames.Last().Position), (refLine + zMin), 0), doc, scaleText);
                var refLineObj = new ObjRef(refLineObjId).Object();
                // NDDrawingObjectType stores the object's role as a user string on its attributes;
                // CommitChanges writes the changed attributes back to the document.
                refLineObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceLine");
                refLineObj.CommitChanges();
                drawnObjIds.Add(refLineObjId);
                refLineGroupIds.Add(refLineObjId);

                // Convert.ToInt64 rounds to the nearest whole number with ties to even, so 2500.5
                // is labelled "2500 A.B." and 2501.5 "2502 A.B.".
                var refLineTextId = DrawText(doc, scaleText, new Point3d(x: 572 + frames.First().Position, y: refLine + 20 + zMin, z: 0), Convert.ToInt64(refLine, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture) + " A.B.", "", "NTL_CENTER", TextJustification.BottomLeft);
                var refLineTextObj = new ObjRef(refLineTextId).Object();
                refLineTextObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceLineText");
                refLineTextObj.CommitChanges();
                drawnObjIds.Add(refLineTextId);
                refLineGroupIds.Add(refLineTextId);
            }

            // In the Piping configuration each frame gets a full-height line on NTL_FRAMES (Hidden
            // linetype via DrawLine), from 70 below zMin to height above it, labelled "FR n" at
            // both ends. Otherwise frames get only 200-unit ticks on the baseline and/or reference
            // line.
            if (Properties.Settings.Default.configuration == "Piping")
            {
                foreach (csFrame frame in frames)
                {
                    var frameLineId = DrawLine(new Point3d(frame.Position, (-70 + zMin), 0), new Point3d(frame.Position, (height + zMin), 0), doc, scaleText, "NTL_FRAMES");
                    var frameLine = new ObjRef(frameLineId).Object();
                    frameLine.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLine");
                    // NDIsPipingFrameLine marks the line as a piping frame line, and
                    // NDDrawingObjectIndex records the frame number from NumberV2.ToStr().
                    frameLine.Attributes.SetUserString("NDIsPipingFrameLine", "true");
                    frameLine.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLine.CommitChanges();
                    drawnObjIds.Add(frameLineId);

                    // Both labels use TopLeft justification 5 units right of the line, so the
                    // lower one hangs below y = -70 + zMin and the upper one hangs below the
                    // line's top end.
                    var frameLineTextId = DrawText(doc, scaleText, new Point3d((frame.Position + 5), (-70 + zMin), 0), "FR " + frame.NumberV2.ToStr(), "", "NTL_FRAMES", TextJustification.TopLeft);
                    var frameLineText = new ObjRef(frameLineTextId).Object();
                    frameLineText.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                    frameLineText.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLineText.CommitChanges();
                    drawnObjIds.Add(frameLineTextId);

                    frameLineTextId = DrawText(doc, scaleText, new Point3d((frame.Position + 5), (height + zMin), 0), "FR " + frame.NumberV2.ToStr(), "", "NTL_FRAMES", TextJustification.TopLeft);
                    frameLineText = new ObjRef(frameLineTextId).Object();
                    frameLineText.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                    frameLineText.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLineText.CommitChanges();
                    drawnObjIds.Add(frameLineTextId);
                }
            }
            else
            {
                foreach (csFrame frame in frames)
                {
                    // Baseline ticks run from zMin - 100 to zMin + 100, with the frame number
                    // hanging below the lower end; they join the baseline group.
                    if (drawBaseline)
                    {
                        var frameLineId = DrawLine(new Point3d(frame.Position, (-100 + zMin), 0), new Point3d(frame.Position, (100 + zMin), 0), doc, scaleText, "NTL_CENTER");
                        drawnObjIds.Add(frameLineId);
                        baselineObjIds.Add(frameLineId);

                        var frameTextId = DrawText(doc, scaleText, new Point3d((frame.Position + 5), (-100 + zMin), 0), frame.NumberV2.ToStr(), "", "NTL_CENTER", TextJustification.TopLeft);
                        drawnObjIds.Add(frameTextId);
                        baselineObjIds.Add(frameTextId);
                    }

                    if (drawRefLine)
                    {
                        // Reference ticks are the same 200-unit marks centered on refLine + zMin.
                        // They carry the same type and index tags as the Piping frame lines but no
                        // NDIsPipingFrameLine, and they join the reference group.
                        var refLineId = DrawLine(new Point3d(frame.Position, (-100 + zMin + refLine), 0), new Point3d(frame.Position, (100 + zMin + refLine), 0), doc, scaleText, "NTL_CENTER");
                        var refLineObj = new ObjRef(refLineId).Object();
                        refLineObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLine");
                        refLineObj.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                        refLineObj.CommitChanges();
                        drawnObjIds.Add(refLineId);
                        refLineGroupIds.Add(refLineId);

                        var refLineTextId = DrawText(doc, scaleText, new Point3d((frame.Position + 5), (-100 + zMin + refLine), 0), frame.NumberV2.ToStr(), "", "NTL_CENTER", TextJustification.TopLeft);
                        var refLineTextObj = new ObjRef(refLineTextId).Object();
                        refLineTextObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                        refLineTextObj.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                        refLineTextObj.CommitChanges();
                        drawnObjIds.Add(refLineTextId);
                        refLineGroupIds.Add(refLineTextId);
                    }
                }
            }


            // Groups are made after all drawing; in the Piping configuration the baseline group
            // holds only what was drawn before the frame loop.
            doc.Groups.Add(baselineObjIds);
            doc.Groups.Add(refLineGroupIds);

            // Titles are centered between the first and last frame and stacked 130, 290 and 450
            // above height + zMin. For example, frames 0 and 10000 with height 5000 and zMin 0 put
            // them at x 5000, y 5130, 5290 and 5450. The textName argument sets their object
            // names.
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((frames.First().Position + frames.Last().Position) / 2), (height + zMin + 100 + 30), 0), "Scale " + scaleText, "ScaleText", "NTL_TEXTS", TextJustification.BottomCenter));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((frames.First().Position + frames.Last().Position) / 2), (height + zMin + 260 + 30), 0), " LOOKING TO ", "Looking", "NTL_TEXTS", TextJustification.BottomCenter));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((frames.First().Position + frames.Last().Position) / 2), (height + zMin + 420 + 30), 0), " SECTION NAME ", "SECTION", "NTL_TEXTS", TextJustification.BottomCenter));

            // Ids are resolved only after all adds and grouping, and the result replaces whatever
            // the previous diagram stored.
            genObjects = drawnObjIds.Select(m => new ObjRef(m).Object()).ToArray();

            doc.Views.Redraw();


            csLogger.log("Side diagram generated");
            return true;
        }

        /// <summary>
        /// Turns an existing curve object into a section line. It moves the curve to
        /// NTL_DRAFTING_::NTL_REFERENCE with the scale's Center linetype, then draws a lettered
        /// triangle at the curve's start and end points. The geometry must be a Curve, or the
        /// as-cast gives null and PointAtStart throws. It returns the curve followed by the eight
        /// added objects.
        /// </summary>
        internal static RhinoObject[] AddManualCrv(RhinoObject manualCrvObj, string tangentAxis, string scaleText = "1/50", string letter = "Q")
        {
            var doc = RhinoDoc.ActiveDoc;

            List<Guid> drawnObjIds = new List<Guid>();
            // scaleText always becomes topScale, so the argument never reaches the drawing calls.
            scaleText = topScale;
            var beam = Convert.ToDouble(Properties.Settings.Default.Beam);
            double multiplier = 50 / double.Parse(scaleText.Split("/".ToArray())[1], System.Globalization.CultureInfo.InvariantCulture);
            double arrowLength = (double)131 / multiplier;
            double sideWidth = (double)226 / multiplier;
            double tabHeight = (double)156 / multiplier;
            double angleDim = 15 * multiplier;

            // Removing a "Center " or "Hidden " prefix leaves the bare scale used to build the
            // linetype name "Center " + scale.
            scaleText = scaleText.Replace("Center ", "");
            scaleText = scaleText.Replace("Hidden ", "");
            // A missing reference layer triggers the standards import before the layer index and
            // linetype are looked up.
            if (doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_REFERENCE", -2) == -2) ControlStandards(doc);
            var linetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Center " + scaleText).Index;
            manualCrvObj.Attributes.LayerIndex = RhinoDoc.ActiveDoc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_REFERENCE", -1);
            // LinetypeFromObject makes the curve use its own LinetypeIndex rather than its layer's
            // linetype.
            manualCrvObj.Attributes.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject;
            manualCrvObj.Attributes.LinetypeIndex = linetypeIndex;
            manualCrvObj.CommitChanges();
            drawnObjIds.Add(manualCrvObj.Id);

            var pt1 = (manualCrvObj.Geometry as Curve).PointAtStart;

            Point3d p1, p2, p3;

            // With tangentAxis "Y" the triangle's base lies sideWidth to the left in X, so it
            // opens toward -X; any other value takes the X branch.
            if (tangentAxis == "Y")
            {
                p1 = pt1 + new Point3d(-sideWidth, arrowLength, 0);
                p2 = pt1 + new Point3d(-sideWidth, -arrowLength, 0);
                p3 = pt1;
            }
            else // "X"
            {
                // In the X branch the base goes toward Y = 0: a point with positive Y gets its
                // base sideWidth below it, and a point with zero or negative Y gets it above. At
                // "1/50", a start point (1000, 500) gets a base from (869, 274) to (1131, 274).
                if (pt1.Y > 0)
                {
                    p1 = pt1 + new Point3d(arrowLength, -sideWidth, 0);
                    p2 = pt1 + new Point3d(-arrowLength, -sideWidth, 0);
                }
                else
                {
                    p1 = pt1 + new Point3d(arrowLength, sideWidth, 0);
                    p2 = pt1 + new Point3d(-arrowLength, sideWidth, 0);
                }
                p3 = pt1;
            }


            drawnObjIds.Add(DrawLine(p3, p1, doc, scaleText));
            drawnObjIds.Add(DrawLine(p1, p2, doc, scaleText));
            drawnObjIds.Add(DrawLine(p2, p3, doc, scaleText));
            drawnObjIds.Add(DrawText(doc, scaleText, (p1 + p2 + p3) / 3, letter, "", "NTL_CENTER", TextJustification.MiddleCenter));

            // The end point gets the same marker logic, with the side chosen from its own Y sign.
            var pt2 = (manualCrvObj.Geometry as Curve).PointAtEnd;

            if (tangentAxis == "Y")
            {
                p1 = pt2 + new Point3d(-sideWidth, arrowLength, 0);
                p2 = pt2 + new Point3d(-sideWidth, -arrowLength, 0);
                p3 = pt2;
            }
            else // "X"
            {
                if (pt2.Y > 0)
                {
                    p1 = pt2 + new Point3d(arrowLength, -sideWidth, 0);
                    p2 = pt2 + new Point3d(-arrowLength, -sideWidth, 0);
                }
                else
                {
                    p1 = pt2 + new Point3d(arrowLength, sideWidth, 0);
                    p2 = pt2 + new Point3d(-arrowLength, sideWidth, 0);
                }
                p3 = pt2;
            }

            drawnObjIds.Add(DrawLine(p3, p1, doc, scaleText));
            drawnObjIds.Add(DrawLine(p1, p2, doc, scaleText));
            drawnObjIds.Add(DrawLine(p2, p3, doc, scaleText));
            drawnObjIds.Add(DrawText(doc, scaleText, (p1 + p2 + p3) / 3, letter, "", "NTL_CENTER", TextJustification.MiddleCenter));

            return drawnObjIds.Select(m => new ObjRef(m).Object()).ToArray();

        }

        /// <summary>
        /// Mirrors GenerateSideDiagram with X negated. Frames are drawn at -Position, and
        /// horizontal lines run from 610 - first Position to -last Position, each shifted by xMin.
        /// Groups, tags, ticks and titles follow the same scheme as the forward view, and no value
        /// is returned.
        /// </summary>
        internal static void GenerateSideReverseDiagram(string lengthText, List<csFrame> frames, string refLineText, string draughtText, string heightText, string scaleText, bool drawRefLine, bool DrawDraught, bool drawBaseline)
        {
            csLogger.log("Generating side reverse diagram");

            //creating scale and offsets values
            var doc = RhinoDoc.ActiveDoc;

            var length = double.Parse(lengthText, System.Globalization.CultureInfo.InvariantCulture);
            var draught = double.Parse(draughtText, System.Globalization.CultureInfo.InvariantCulture);
            var refLine = double.Parse(refLineText, System.Globalization.CultureInfo.InvariantCulture);
            var height = double.Parse(heightText, System.Globalization.CultureInfo.InvariantCulture);
            var xMin = Properties.Settings.Default.xMin;
            var zMin = Properties.Settings.Default.zMin;

            if (clipHeight != 0) height = clipHeight;

            List<Guid> drawnObjIds = new List<Guid>();
            List<Guid> baselineObjIds = new List<Guid>();
            List<Guid> refLineGroupIds = new List<Guid>();
            if (drawBaseline)
            {
                // With xMin 0 and frames from 0 to 10000, the baseline runs from x = 610 to x =
                // -10000, and its label starts at x = -900.
                drawnObjIds.Add(DrawLine(new Point3d(610 - frames.First().Position + xMin, zMin, 0), new Point3d((-frames.Last().Position - xMin), zMin, 0), doc, scaleText));
                drawnObjIds.Add(DrawText(doc, scaleText, new Point3d((-900 - xMin - frames.First().Position), (20 + zMin), 0), "BASE LINE", "", "NTL_CENTER", TextJustification.BottomLeft));
            }


            drawnObjIds.Add(drawOriginCircle(doc, scaleText, zMin));
            // As in the forward view, the baseline group takes everything drawn up to and
            // including the origin circle.
            baselineObjIds.AddRange(drawnObjIds);

            if (DrawDraught)
            {
                drawnObjIds.Add(DrawLine(new Point3d((610 - xMin) - frames.First().Position, (draught + zMin), 0), new Point3d((-frames.Last().Position - xMin), (draught + zMin), 0), doc, scaleText));
                drawnObjIds.Add(DrawText(doc, scaleText, new Point3d((-900 - xMin - frames.First().Position), (draught + 20 + zMin), 0), "DRAUGHT LINE - " + draught.ToString() + " A.B.", "", "NTL_CENTER", TextJustification.BottomLeft));
            }
            if (drawRefLine)
            {
                var refLineObjId = DrawLine(new Point3d((610 - xMin) - frames.First().Position, (refLine + zMin), 0), new Point3d((-frames.Last().Position - xMin), (refLine + zMin), 0), doc, scaleText);
                var refLineObj = new ObjRef(refLineObjId).Object();
                refLineObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceLine");
                refLineObj.CommitChanges();
                drawnObjIds.Add(refLineObjId);
                refLineGroupIds.Add(refLineObjId);

                // This label is formatted with the current culture; Convert.ToInt64 still rounds
                // ties to even.
                var refLineTextId = DrawText(doc, scaleText, new Point3d(x: -900 - xMin - frames.First().Position, y: refLine + 20 + zMin, z: 0), Convert.ToInt64(refLine).ToString() + " A.B.", "", "NTL_CENTER", TextJustification.BottomLeft);
                var refLineTextObj = new ObjRef(refLineTextId).Object();
                refLineTextObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceLineText");
                refLineTextObj.CommitChanges();
                drawnObjIds.Add(refLineTextId);
                refLineGroupIds.Add(refLineTextId);
            }

            if (Properties.Settings.Default.configuration == "Piping")
            {
                foreach (csFrame frame in frames)
                {
                    // Piping frame lines sit at -Position; their labels stay 5 units to the right
                    // of each line rather than being mirrored.
                    var frameLineId = DrawLine(new Point3d(-frame.Position, (-70 + zMin), 0), new Point3d(-frame.Position, (height + zMin), 0), doc, scaleText, "NTL_FRAMES");
                    var frameLine = new ObjRef(frameLineId).Object();
                    frameLine.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLine");
                    frameLine.Attributes.SetUserString("NDIsPipingFrameLine", "true");
                    frameLine.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLine.CommitChanges();
                    drawnObjIds.Add(frameLineId);

                    var frameLineTextId = DrawText(doc, scaleText, new Point3d((-frame.Position + 5), (-70 + zMin), 0), "FR " + frame.NumberV2.ToStr(), "", "NTL_FRAMES", TextJustification.TopLeft);
                    var frameLineText = new ObjRef(frameLineTextId).Object();
                    frameLineText.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                    frameLineText.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLineText.CommitChanges();
                    drawnObjIds.Add(frameLineTextId);

                    frameLineTextId = DrawText(doc, scaleText, new Point3d((-frame.Position + 5), (height + zMin), 0), "FR " + frame.NumberV2.ToStr(), "", "NTL_FRAMES", TextJustification.TopLeft);
                    frameLineText = new ObjRef(frameLineTextId).Object();
                    frameLineText.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                    frameLineText.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLineText.CommitChanges();
                    drawnObjIds.Add(frameLineTextId);
                }
            }
            else
            {
                foreach (csFrame frame in frames)
                {
                    if (drawBaseline)
                    {
                        // Ticks and frame numbers match the forward view with X negated, and join
                        // the same two groups.
                        var frameLineId = DrawLine(new Point3d(-frame.Position, (-100 + zMin), 0), new Point3d(-frame.Position, (100 + zMin), 0), doc, scaleText, "NTL_CENTER");
                        drawnObjIds.Add(frameLineId);
                        baselineObjIds.Add(frameLineId);

                        var frameTextId = DrawText(doc, scaleText, new Point3d((-frame.Position + 5), (-100 + zMin), 0), frame.NumberV2.ToStr(), "", "NTL_CENTER", TextJustification.TopLeft);
                        drawnObjIds.Add(frameTextId);
                        baselineObjIds.Add(frameTextId);
                    }

                    if (drawRefLine)
                    {
                        var refLineId = DrawLine(new Point3d(-frame.Position, (-100 + zMin + refLine), 0), new Point3d(-frame.Position, (100 + zMin + refLine), 0), doc, scaleText, "NTL_CENTER");
                        var refLineObj = new ObjRef(refLineId).Object();
                        refLineObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLine");
                        refLineObj.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                        refLineObj.CommitChanges();
                        drawnObjIds.Add(refLineId);
                        refLineGroupIds.Add(refLineId);

                        var refLineTextId = DrawText(doc, scaleText, new Point3d((-frame.Position + 5), (-100 + zMin + refLine), 0), frame.NumberV2.ToStr(), "", "NTL_CENTER", TextJustification.TopLeft);
                        var refLineTextObj = new ObjRef(refLineTextId).Object();
                        refLineTextObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                        refLineTextObj.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                        refLineTextObj.CommitChanges();
                        drawnObjIds.Add(refLineTextId);
                        refLineGroupIds.Add(refLineTextId);
                    }
                }
            }
            doc.Groups.Add(baselineObjIds);
            doc.Groups.Add(refLineGroupIds);

            // Title x is (-(first + last) - xMin) / 2; frames 0 and 10000 with xMin 200 give x =
            // -5100.
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((-(frames.First().Position + frames.Last().Position) - xMin) / 2), (height + zMin + 100 + 30), 0), "Scale " + scaleText, "ScaleText", "NTL_TEXTS", TextJustification.BottomCenter));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((-(frames.First().Position + frames.Last().Position) - xMin) / 2), (height + zMin + 260 + 30), 0), " LOOKING TO ", "Looking", "NTL_TEXTS", TextJustification.BottomCenter));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((-(frames.First().Position + frames.Last().Position) - xMin) / 2), (height + zMin + 420 + 30), 0), " SECTION NAME ", "SECTION", "NTL_TEXTS", TextJustification.BottomCenter));

            genObjects = drawnObjIds.Select(m => new ObjRef(m).Object()).ToArray();


            doc.Views.Redraw();

            csLogger.log("Side reverse diagram generated");
        }

        /// <summary>
        /// Draws a plan view. It places a center line on y = 0 from 180 before the first frame to
        /// the last frame, "CL" labels at both ends, an origin circle at the world origin, frame
        /// lines or ticks, and titles above beam / 2 + padding. isBottom changes only the log
        /// messages.
        /// </summary>
        internal static void GenerateTopDiagram(string lengthText, List<csFrame> frames, string beamText, string scaleText, string paddingText, bool isBottom = false)
        {
            if (isBottom) csLogger.log("Generating bottom diagram");
            else csLogger.log("Generating top diagram");

            var doc = RhinoDoc.ActiveDoc;

            var length = double.Parse(lengthText, System.Globalization.CultureInfo.InvariantCulture);
            var beam = double.Parse(beamText, System.Globalization.CultureInfo.InvariantCulture);
            var padding = double.Parse(paddingText, System.Globalization.CultureInfo.InvariantCulture);
            var xMin = Properties.Settings.Default.xMin;
            var zMin = Properties.Settings.Default.zMin;

            List<Guid> drawnObjIds = new List<Guid>();

            // NTL_CENTER makes DrawLine give this line the Center linetype for the scale.
            drawnObjIds.Add(DrawLine(new Point3d((-180 + frames.First().Position), 0, 0), new Point3d((frames.Last().Position), 0, 0), doc, scaleText, "NTL_CENTER"));


            // Passing 0 as zMin centers the circle at the origin rather than at the settings'
            // zMin.
            drawnObjIds.Add(drawOriginCircle(doc, scaleText, 0));

            // The line starts at first Position - 180, and the left "CL" starts 80 units before it
            // at first Position - 260.
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d((-260 + frames.First().Position), 0, 0), "CL", "", "NTL_CENTER", TextJustification.MiddleLeft));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(frames.Last().Position + 20, 0, 0), "CL", "", "NTL_CENTER", TextJustification.MiddleLeft));


            if (Properties.Settings.Default.configuration == "Piping")
            {
                foreach (csFrame frame in frames)
                {
                    // Piping frame lines span the beam plus padding on each side; beam 2000 and
                    // padding 300 give a line from y = -1300 to y = 1300, with "FR n" labels at
                    // both ends.
                    var frameLineId = DrawLine(new Point3d(frame.Position, (-beam / 2) + -padding, 0), new Point3d(frame.Position, (beam / 2) + padding, 0), doc, scaleText, "NTL_FRAMES");
                    var frameLine = new ObjRef(frameLineId).Object();
                    frameLine.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLine");
                    frameLine.Attributes.SetUserString("NDIsPipingFrameLine", "true");
                    frameLine.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLine.CommitChanges();
                    drawnObjIds.Add(frameLineId);

                    var frameLineTextId = DrawText(doc, scaleText, new Point3d((frame.Position + 5), (-beam / 2) + -padding, 0), "FR " + frame.NumberV2.ToStr(), "", "NTL_FRAMES", TextJustification.TopLeft);
                    var frameLineText = new ObjRef(frameLineTextId).Object();
                    frameLineText.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                    frameLineText.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLineText.CommitChanges();
                    drawnObjIds.Add(frameLineTextId);

                    frameLineTextId = DrawText(doc, scaleText, new Point3d((frame.Position + 5), (beam / 2) + padding, 0), "FR " + frame.NumberV2.ToStr(), "", "NTL_FRAMES", TextJustification.TopLeft);
                    frameLineText = new ObjRef(frameLineTextId).Object();
                    frameLineText.Attributes.SetUserString("NDDrawingObjectType", "ReferenceFrameLineText");
                    frameLineText.Attributes.SetUserString("NDDrawingObjectIndex", frame.NumberV2.ToStr());
                    frameLineText.CommitChanges();
                    drawnObjIds.Add(frameLineTextId);
                }
            }
            else
            {
                foreach (csFrame frame in frames)
                {
                    // Outside Piping, each frame gets a tick from y = -100 to y = 100 across the
                    // center line, with its number hanging below.
                    drawnObjIds.Add(DrawLine(new Point3d((frame.Position), -100, 0), new Point3d((frame.Position), 100, 0), doc, scaleText, "NTL_CENTER"));
                    drawnObjIds.Add(DrawText(doc, scaleText, new Point3d((frame.Position + 5), -100, 0), frame.NumberV2.ToStr(), "", "NTL_CENTER", TextJustification.TopLeft));
                }
            }
            // Everything drawn so far becomes one group before the titles are added, so the titles
            // stay outside it.
            doc.Groups.Add(drawnObjIds);

            // Titles sit 130, 290 and 450 above beam / 2 + padding, centered between the first and
            // last frame.
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((frames.First().Position + frames.Last().Position) / 2), beam / 2 + padding + 100 + 30, 0), "Scale " + scaleText, "ScaleText", "NTL_TEXTS", TextJustification.BottomCenter));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((frames.First().Position + frames.Last().Position) / 2), beam / 2 + padding + 260 + 30, 0), " LOOKING TO ", "Looking", "NTL_TEXTS", TextJustification.BottomCenter));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(((frames.First().Position + frames.Last().Position) / 2), beam / 2 + padding + 420 + 30, 0), " SECTION NAME ", "SECTION", "NTL_TEXTS", TextJustification.BottomCenter));

            genObjects = drawnObjIds.Select(m => new ObjRef(m).Object()).ToArray();


            doc.Views.Redraw();

            if (isBottom) csLogger.log("Bottom diagram generated");
            else csLogger.log("Top diagram generated");
        }



        /// <summary>
        /// Draws a transverse section. It places a baseline across the beam and a vertical center
        /// line from 110 below zMin to clHeight above it, with "CL" texts at both ends. It adds
        /// named placeholder texts at each side above the reference line, optional draught and
        /// reference lines spanning ±(beam / 2 + padding), and titles above clHeight. Everything
        /// except the titles is grouped, and the method always returns true.
        /// </summary>
        internal static bool GenerateFrames(string beamText, string draughtText, string refLineText, string clHeightText, string scaleText, bool drawRefLine, bool drawDraught, string paddingText, bool drawBaseline)
        {
            csLogger.log("Generating frames diagram");


            //creating scale and offsets values
            var doc = RhinoDoc.ActiveDoc;

            List<Guid> drawnObjIds = new List<Guid>();

            var beam = double.Parse(beamText, System.Globalization.CultureInfo.InvariantCulture);
            var draught = double.Parse(draughtText, System.Globalization.CultureInfo.InvariantCulture);
            var refLine = double.Parse(refLineText, System.Globalization.CultureInfo.InvariantCulture);
            var clHeight = double.Parse(clHeightText, System.Globalization.CultureInfo.InvariantCulture);
            var padding = double.Parse(paddingText, System.Globalization.CultureInfo.InvariantCulture);
            var xMin = Properties.Settings.Default.xMin;
            var zMin = Properties.Settings.Default.zMin;

            // A nonzero clipHeight replaces the parsed clHeightText for the center line top and
            // the title positions.
            if (clipHeight != 0) clHeight = clipHeight;

            if (drawBaseline)
            {
                //base line
                drawnObjIds.Add(drawBaseLine(beam, doc, scaleText, zMin));
                // drawBaseLine spans -beam/2 to beam/2 at zMin without padding, and its label
                // starts at x = -700.
                drawnObjIds.Add(drawBaseLineText(doc, scaleText, zMin));
            }

            //center line
            var centerLineId = DrawLine(new Point3d(0, (-110 + zMin), 0), new Point3d(0, (clHeight + zMin), 0), doc, scaleText, "NTL_CENTER");
            // The center line is tagged CenterLine; DrawLine gives it the Center linetype because
            // its layer is NTL_CENTER.
            var centerLine = new ObjRef(centerLineId).Object();
            centerLine.Attributes.SetUserString("NDDrawingObjectType", "CenterLine");
            centerLine.CommitChanges();
            drawnObjIds.Add(centerLineId);

            //origin circle
            drawnObjIds.Add(drawOriginCircle(doc, scaleText, zMin));

            //CL text
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(0, (-170 + zMin), 0), "CL", "", "NTL_CENTER", TextJustification.BottomCenter));

            //CL text top
            var topCLId = DrawText(doc, scaleText, new Point3d(-10, (clHeight + 20 + zMin), 0), "CL", "", "NTL_CENTER", TextJustification.BottomCenter);
            // Only the top CL text is tagged, as CenterLineTextTop; the bottom CL text carries no
            // tag.
            var topCL = new ObjRef(topCLId).Object();
            topCL.Attributes.SetUserString("NDDrawingObjectType", "CenterLineTextTop");
            topCL.CommitChanges();
            // Next come " - - - " placeholder texts named y22 and y11 at the left and right padded
            // edges, 40 above the reference line. BottomLeft and BottomRight justification make
            // each read inward from its edge.
            drawnObjIds.Add(topCLId);

            //Y line text left
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(-beam / 2 + -padding, refLine + 40 + zMin, 0), " - - - ", "y22", "NTL_CENTER", TextJustification.BottomLeft));

            //Y line text right
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(beam / 2 + padding, refLine + 40 + zMin, 0), " - - - ", "y11", "NTL_CENTER", TextJustification.BottomRight));

            // The draught line spans ±(beam / 2 + padding) at draught + zMin; beam 2000, padding
            // 300, draught 500 and zMin 0 give a line from (-1300, 500) to (1300, 500), labelled
            // from x = -700 at y = 540.
            if (drawDraught)
            {
                //draught line
                drawnObjIds.Add(DrawLine(new Point3d(-beam / 2 + -padding, (draught + zMin), 0), new Point3d(beam / 2 + padding, (draught + zMin), 0), doc, scaleText));

                //draught line text
                drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(-700, (draught + 40 + zMin), 0), "DRAUGHT LINE - " + draught.ToString() + " A.B.", "", "NTL_CENTER", TextJustification.BottomLeft));
            }

            if (drawRefLine)
            {
                //ref line
                var refLineId = DrawLine(new Point3d(-beam / 2 + -padding, (refLine + zMin), 0), new Point3d(beam / 2 + padding, (refLine + zMin), 0), doc, scaleText);
                // The reference line uses DrawLine's default NTL_REFERENCE layer and is tagged
                // ReferenceLine, as in the side views.
                var refLineObj = new ObjRef(refLineId).Object();
                refLineObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceLine");
                refLineObj.CommitChanges();
                drawnObjIds.Add(refLineId);


                //ref line text
                var refLineTextId = DrawText(doc, scaleText, new Point3d(-700, (refLine + 20 + 20 + zMin), 0), Convert.ToInt64(refLine).ToString() + " A.B.", "", "NTL_CENTER", TextJustification.BottomLeft);
                // The label sits 40 above the reference line and shows its value rounded by
                // Convert.ToInt64, with ties going to even.
                var refLineTextObj = new ObjRef(refLineTextId).Object();
                refLineTextObj.Attributes.SetUserString("NDDrawingObjectType", "ReferenceLineText");
                refLineTextObj.CommitChanges();
                drawnObjIds.Add(refLineTextId);
            }

            // Grouping happens before the titles are appended, so the three titles are not in the
            // group.
            doc.Groups.Add(drawnObjIds);

            //scale text
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(0, (clHeight + 130 + zMin), 0), "Scale " + scaleText, "ScaleText", "NTL_TEXTS", TextJustification.BottomCenter));
            // Titles stack at clHeight + 130, 290 and 450 above zMin, centered on x = 0.
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(0, (clHeight + 290 + zMin), 0), "LOOKING TO", "Looking", "NTL_TEXTS", TextJustification.BottomCenter));
            drawnObjIds.Add(DrawText(doc, scaleText, new Point3d(0, (clHeight + 450 + zMin), 0), "SECTION NAME", "SECTION", "NTL_TEXTS", TextJustification.BottomCenter));

            doc.Views.Redraw();

            genObjects = drawnObjIds.Select(m => new ObjRef(m).Object()).ToArray();

            csLogger.log("Frames diagram generated");
            return true;
        }

        /// <summary>
        /// Adds a radius-100 circle centered at (0, zMin) on NTL_DRAFTING_::NTL_TEXTS with the
        /// scale's Center linetype. scaleText is joined to "Center " as given, so it must already
        /// be a bare scale such as "1/50". Unlike DrawLine, this method strips no prefix and
        /// imports no missing layer.
        /// </summary>
        private static Guid drawOriginCircle(RhinoDoc doc, string scaleText, int zMin)
        {
            var c = new Circle(Plane.WorldXY, new Point3d(0, zMin, 0), 100);
            int index = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_TEXTS", -1);

            var oA = new ObjectAttributes { LayerIndex = index, LinetypeSource = ObjectLinetypeSource.LinetypeFromObject, LinetypeIndex = doc.Linetypes.FindName("Center " + scaleText).Index };

            var guid = doc.Objects.AddCircle(c, oA);
            return guid;
        }

        /// <summary>
        /// Draws a vertical line at x = 0 between fixed y values on the default NTL_REFERENCE
        /// layer, which gives it the Center linetype.
        /// </summary>
        private static Guid drawCenterLine(RhinoDoc doc, string scaleText)
        {
            var ptA = new Point3d(0, -112, 0);
            var ptB = new Point3d(0, 5721, 0);

            return DrawLine(ptA, ptB, doc, scaleText);
        }

        /// <summary>
        /// Adds a straight line on NTL_DRAFTING_::layerName and returns its Guid. The linetype is
        /// chosen by layer name, with later checks overriding earlier ones: start with "Center " +
        /// scale, switch to Continuous for names without CENTER, to "Hidden " + scale for names
        /// with FRAMES, and back to Center for names with REFERENCE. So NTL_CENTER and
        /// NTL_REFERENCE get Center, NTL_FRAMES gets Hidden, and any other layer gets Continuous.
        /// </summary>
        private static Guid DrawLine(Point3d pt1, Point3d pt2, RhinoDoc doc, string scaleText, string layerName = "NTL_REFERENCE", ObjectLinetypeSource objLineSource = ObjectLinetypeSource.LinetypeFromObject)
        {
            // Stripping both prefixes lets callers pass either "1/50" or a linetype name such as
            // "Hidden 1/50"; both become "1/50".
            scaleText = scaleText.Replace("Center ", "");
            scaleText = scaleText.Replace("Hidden ", "");
            var line = new Line(pt1, pt2);

            // FindByFullPath returns the given not-found value, -2 here, so a missing layer
            // triggers the standards import before the lookups below.
            if (doc.Layers.FindByFullPath("NTL_DRAFTING_::" + layerName, -2) == -2) ControlStandards(doc, layerName);
            var linetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Center " + scaleText).Index;
            if (!layerName.Contains("CENTER")) linetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Continuous").Index;
            if (layerName.Contains("FRAMES")) linetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Hidden " + scaleText).Index;
            if (layerName.Contains("REFERENCE")) linetypeIndex = RhinoDoc.ActiveDoc.Linetypes.FindName("Center " + scaleText).Index;

            // objLineSource defaults to LinetypeFromObject, which makes the chosen index take
            // effect; another source lets the layer or parent decide the linetype instead.
            var oA = new ObjectAttributes() { LayerIndex = RhinoDoc.ActiveDoc.Layers.FindByFullPath("NTL_DRAFTING_::" + layerName, -1), LinetypeSource = objLineSource, LinetypeIndex = linetypeIndex };
            return RhinoDoc.ActiveDoc.Objects.AddLine(line, oA);
        }

        /// <summary>
        /// Imports the drafting standard from the database. Linetypes, layers and dimension styles
        /// are stored as serialized rows, filtered by a fixed standard name and a Type, and only
        /// items the document lacks are added. The method then unhides and unlocks the
        /// NTL_DRAFTING_ root and every layer below it, does the same for a Make2D tree, and
        /// redraws. DrawLine, DrawText, getDimStyle and AddManualCrv call it when a layer or
        /// dimension style is missing, so the first drawing in a fresh document triggers the
        /// import.
        /// </summary>
        internal static void ControlStandards(RhinoDoc doc, string layerName = "NTL_REFERENCE")
        {
            // The document-wide linetype scale is reset to 1 before the per-scale linetypes are
            // added.
            RhinoDoc.ActiveDoc.Linetypes.LinetypeScale = 1;
            csLogger.log("Importing standards");

            // The database context is disposed after the three imports; the layer activation after
            // it uses only the document.
            using (var db = new draftingEntities())
            {
                csLogger.log("Adding line types");

                var linetypesList = db.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "LineType").ToList();
                foreach (var ltl in linetypesList)
                {
                    // Each row's Data is deserialized and cast with as, and the linetype's name is
                    // then taken from the row rather than from the stored object.
                    var linetype = DeserializeFromBytes(ltl.Data) as Linetype;
                    linetype.Name = ltl.Name;

                    // Linetypes already present under that name are left unchanged, so repeated
                    // imports add no duplicate linetypes.
                    var index = RhinoDoc.ActiveDoc.Linetypes.FindName(ltl.Name).Index;
                    if (index != -1) continue;

                    // Clearing id, index and name makes the table add the linetype as a new entry;
                    // the row name is then set on the table's copy and locked.
                    linetype.ClearId();
                    linetype.ClearIndex();
                    linetype.ClearName();
                    var ltindex = RhinoDoc.ActiveDoc.Linetypes.Add(linetype);
                    var ltlt = RhinoDoc.ActiveDoc.Linetypes.FindIndex(ltindex);
                    ltlt.Name = ltl.Name;
                    ltlt.LockName();
                    ltlt.CommitChanges();
                }

                csLogger.log("Adding layers");

                var layersList = db.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "Layer").ToList();
                // The NTL_DRAFTING_ root and its NTL_STRUCTURE child are ensured first, because
                // imported layers are parented to their ids.
                var (parentLayerId, structureLayerId) = createParentLayers(doc);
                foreach (var lyr in layersList)
                {
                    var layer = DeserializeFromBytes(lyr.Data) as Layer;

                    // In the Piping configuration, NTL_FRAMES takes its display and plot color
                    // from the FrameColor setting through Color.FromName; the check uses the
                    // serialized layer's own name, before the row name replaces it.
                    if (Properties.Settings.Default.configuration == "Piping")
                    {
                        if (layer.Name == "NTL_FRAMES")
                        {
                            layer.Color = Color.FromName(Properties.Settings.Default.FrameColor);
                            layer.PlotColor = Color.FromName(Properties.Settings.Default.FrameColor);
                        }
                    }


                    layer.Name = lyr.Name;

                    // The Default layer is never imported.
                    if (layer.Name == "Default") continue;

                    // Layers whose name contains NTL_ go under the root; all others go under
                    // NTL_STRUCTURE.
                    if (layer.Name.Contains("NTL_"))
                    {
                        // Only when the layer is not already under the root: an existing top-level
                        // layer of that name is reused, otherwise the deserialized layer is added,
                        // and it is moved under the root only while the root layer has no objects.
                        var lIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::" + layer.Name, -2);
                        if (lIndex == -2)
                        {
                            lIndex = doc.Layers.FindByFullPath(layer.Name, -2);
                            if (lIndex == -2) lIndex = doc.Layers.Add(layer);
                            if (doc.Objects.FindByLayer(doc.Layers.FindId(parentLayerId)).Count() == 0)
                            {
                                doc.Layers[lIndex].Dispose();
                                doc.Layers[lIndex].ParentLayerId = parentLayerId;
                            }
                        }
                    }
                    else
                    {
                        // Layers without NTL_ in the name are added under NTL_STRUCTURE unless a
                        // layer of that name is already there.
                        var lIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_STRUCTURE::" + layer.Name, -2);
                        if (lIndex == -2)
                        {
                            lIndex = doc.Layers.Add(layer);
                            doc.Layers[lIndex].ParentLayerId = structureLayerId;
                        }
                    }



                }

                csLogger.log("Adding dimension styles");

                // Dimension styles keep their stored name and are added when no style of that name
                // exists.
                var dimesionAdList = db.Serialized.Where(r => r.Standard == "Valvivel" & r.Type == "DimensionStyle").ToList();
                foreach (var da in dimesionAdList)
                {
                    var dimStyle = DeserializeFromBytes(da.Data) as DimensionStyle;
                    dimStyle.Name = dimStyle.Name;



                    var ds = RhinoDoc.ActiveDoc.DimStyles.FindName(dimStyle.Name);
                    if (ds == null)
                    {
                        RhinoDoc.ActiveDoc.DimStyles.Add(dimStyle, false);
                        continue;
                    }

                    // A found style with index -1 is also added; any other found style is skipped.
                    var index = RhinoDoc.ActiveDoc.DimStyles.FindName(dimStyle.Name).Index;
                    if (index != -1) continue;
                    RhinoDoc.ActiveDoc.DimStyles.Add(dimStyle, false);

                }
            }



            //------ activate imported layers
            var activeRootlayer = doc.Layers[doc.Layers.FindByFullPath("NTL_DRAFTING_", -2)];
            // The root is made visible and unlocked, and so is every layer whose full path starts
            // with NTL_DRAFTING_::; the null check on FullPath keeps StartsWith from running on a
            // null path.
            activeRootlayer.IsVisible = true;
            activeRootlayer.IsLocked = false;
            var NTLlayers = doc.Layers.Where(r => r.FullPath != null && r.FullPath.StartsWith("NTL_DRAFTING_::")).ToList();
            foreach (var ntlayer in NTLlayers)
            {
                ntlayer.IsVisible = true;
                ntlayer.IsLocked = false;
            }
            //--------------------------------------

            fixMake2DLayer(doc);

            RhinoDoc.ActiveDoc.Views.Redraw();

            csLogger.log("Standards added");
        }

        /// <summary>
        /// Makes a top-level Make2D layer and every layer beneath it visible and unlocked; it
        /// returns at once if no such layer exists.
        /// </summary>
        private static void fixMake2DLayer(RhinoDoc doc)
        {
            var make2DlayerIndex = doc.Layers.FindByFullPath("Make2D", -2);
            if (make2DlayerIndex == -2) return;

            var make2dlayer = doc.Layers[make2DlayerIndex];



            var activeRootlayer = make2dlayer;
            activeRootlayer.IsVisible = true;
            activeRootlayer.IsLocked = false;
            var NTLlayers = doc.Layers.Where(r => r.FullPath != null && r.FullPath.StartsWith("Make2D::")).ToList();
            foreach (var ntlayer in NTLlayers)
            {
                ntlayer.IsVisible = true;
                ntlayer.IsLocked = false;
            }
        }

        /// <summary>
        /// Finds or creates the NTL_DRAFTING_ root and its NTL_STRUCTURE child, both black, and
        /// returns their ids. The child is looked up by full path, so a top-level NTL_STRUCTURE
        /// layer does not count and a new one is added under the root.
        /// </summary>
        private static (Guid parentLayer, Guid structureLayer) createParentLayers(RhinoDoc doc)
        {
            var parentIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_", -2);
            if (parentIndex == -2)
            {
                parentIndex = doc.Layers.Add("NTL_DRAFTING_", Color.Black);
            }

            var structureIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_STRUCTURE", -2);
            if (structureIndex == -2)
            {
                structureIndex = doc.Layers.Add("NTL_STRUCTURE", Color.Black);
                doc.Layers[structureIndex].ParentLayerId = doc.Layers[parentIndex].Id;
            }

            return (doc.Layers[parentIndex].Id, doc.Layers[structureIndex].Id);

        }

        /// <summary>
        /// Reads one object graph from the byte array with BinaryFormatter; the stream is disposed
        /// after reading, and the caller casts the result to the expected Rhino type.
        /// </summary>
        public static object DeserializeFromBytes(byte[] bytes)
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (var ms = new MemoryStream(bytes))
            {
                var obj = bf.Deserialize(ms);
                return obj;
            }
        }

        /// <summary>
        /// Places the "BASE LINE" label for the section view at x = -700, 40 above zMin, on
        /// NTL_CENTER.
        /// </summary>
        private static Guid drawBaseLineText(RhinoDoc doc, string scaleText, int zMin)
        {
            return DrawText(doc, scaleText, new Point3d(-700, (40 + zMin), 0), "BASE LINE", "", "NTL_CENTER", TextJustification.BottomLeft);
        }

        /// <summary>
        /// Adds text styled by the scale's dimension style and returns the Guid of the final text
        /// object. It adds a first text, reads its TextEntity, and applies the style as an override
        /// along with height, scale, mask and justification. It then adds a second text from that
        /// entity, moves it to NTL_DRAFTING_::layerName with the given object name, and deletes the
        /// first. Callers get the second text's Guid.
        /// </summary>
        private static Guid DrawText(RhinoDoc doc, string scaleText, Point3d origin, string text, string textName = "", string layerName = "NTL_CENTER", TextJustification justification = TextJustification.BottomLeft)
        {
            // "Center 1/50" becomes "1/50"; a "Hidden " prefix is left here and handled by
            // getDimStyle.
            if (scaleText.Contains("Center ")) scaleText = scaleText.Split(" ".ToCharArray())[1];
            Plane plane = new Plane(origin, Vector3d.ZAxis);
            var ds = getDimStyle(doc, scaleText);

            // Text height and font face come from the dimension style found for the scale.
            var guid = doc.Objects.AddText(text, plane, ds.TextHeight, ds.Font.EnglishFaceName, false, false, justification, new ObjectAttributes());

            var zeroGuid = new ObjRef(guid).TextEntity();

            zeroGuid.SetOverrideDimStyle(ds);
            zeroGuid.TextHeight = ds.TextHeight;
            zeroGuid.DimensionScale = ds.DimensionScale;
            zeroGuid.MaskColorSource = ds.MaskColorSource;
            zeroGuid.MaskColor = ds.MaskColor;
            zeroGuid.Justification = justification;

            new ObjRef(guid).Object().CommitChanges();

            // The second text is built from the modified entity, so it carries the override style
            // and the other settings applied above.
            var scaledguid = doc.Objects.AddText(zeroGuid);

            var obj = new ObjRef(scaledguid).Object();
            // The target layer is imported if it is missing, before its index is assigned.
            if (doc.Layers.FindByFullPath("NTL_DRAFTING_::" + layerName, -2) == -2) ControlStandards(doc, layerName);
            obj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::" + layerName, -1);
            obj.Attributes.Name = textName;
            obj.CommitChanges();



            // Deleting the first text with quiet and ignoreModes set to true removes it without
            // prompts, even if it is locked or hidden.
            doc.Objects.Delete(new ObjRef(guid), true, true);

            return scaledguid;
        }

        /// <summary>
        /// Looks up "NTL-DIM-" + scaleText. If that is absent, it imports the standards and
        /// retries, then retries without a "Hidden " prefix, so "Hidden 1/50" resolves to
        /// NTL-DIM-1/50. If all lookups fail, it shows a message box and returns the document's
        /// current dimension style so drawing continues.
        /// </summary>
        private static DimensionStyle getDimStyle(RhinoDoc doc, string scaleText)
        {
            var ds = doc.DimStyles.FindName("NTL-DIM-" + scaleText);

            if (ds == null) ControlStandards(doc);

            ds = doc.DimStyles.FindName("NTL-DIM-" + scaleText);
            if (ds == null) ds = doc.DimStyles.FindName("NTL-DIM-" + scaleText.Replace("Hidden ", ""));

            if (ds == null)
            {
                csLogger.msgBox("FAILED TO FIND '" + scaleText + "' DIM STYLE! USING CURRENTLY SELECTED DIM STYLE!");
                return doc.DimStyles.Current;
            }

            return ds;
        }

        /// <summary>
        /// Draws a horizontal baseline across the beam at y = zMin on the default NTL_REFERENCE
        /// layer; beam 2000 gives a line from x = -1000 to x = 1000.
        /// </summary>
        private static Guid drawBaseLine(double beam, RhinoDoc doc, string scaleText, int zMin)
        {
            var ptA = new Point3d(-beam / 2, zMin, 0);
            var ptB = new Point3d(beam / 2, zMin, 0);

            return DrawLine(ptA, ptB, doc, scaleText);
        }
    }
}
