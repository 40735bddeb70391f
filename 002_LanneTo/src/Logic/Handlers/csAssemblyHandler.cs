/*
 * Builds one drawing page per assembly in the active Rhino document. For each assembly it shows
 * only that assembly's breps and projects an isometric view and a section view into 2D curves. It
 * then positions and labels those curves, adds a page whose detail is scaled to fit them, fills a
 * title block and an info table, and can copy everything into model space. Part user strings are
 * recorded and stripped before projection and restored afterwards. The document string
 * "NDAssemblyBottomY" carries the lowest drawn Y between assemblies and runs, and the helpers
 * share the active view's camera and selection, so their call order matters.
 */
using LanneTo.Logic.Objects;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Drawing;
using Point3d = Rhino.Geometry.Point3d;
using System.Data;
using Rhino.Geometry.Intersect;
using Rhino.Display;
using LanneTo.DataAccessLayer;
using Rhino.Input.Custom;
using LanneTo.View.Commands;
using System.Windows;
using LanneTo.Properties;

namespace LanneTo.Logic.Handlers
{
    /// <summary>
    /// Holds only static members; state lives in the document (objects, views, document strings)
    /// and in Settings.Default, which several methods read and RemapMoveLabel also writes.
    /// </summary>
    internal class csAssemblyHandler
    {
        /// <summary>
        /// Choices indexed by Settings.Default.assemblyLeaderScaleIx when leaders are rescaled;
        /// index 0, "Auto", makes CreateLayouts build the name from the computed detail scale
        /// instead, so a scale of 20 becomes "sc20".
        /// </summary>
        internal static List<string> scales = new List<string>()
        {
           "Auto", "sc1", "sc2", "sc3", "sc4", "sc5", "sc10", "sc15", "sc20", "sc25", "sc30", "sc35", "sc40", "sc50"
        };

        /// <summary>
        /// Runs the whole pipeline once per assembly, in list order; each pass changes object
        /// visibility, selection, the active view and camera and adds a page, and bottomY links
        /// each pass to the one before.
        /// </summary>
        internal static void CreateLayouts(List<csAssembly> assemblies)
        {
            // The helpers below fetch RhinoDoc.ActiveDoc themselves, so r and the active document
            // must be the same document for the whole run.
            var r = RhinoDoc.ActiveDoc;

            // Filled by IsolateSelectParts with the names of parts for which no brep carried the
            // expected user string.
            List<string> notFoundPartNames = new List<string>();

            // A blank stored value starts at 0; otherwise it is parsed with the invariant culture
            // to match how it is written at the end. RemapMoveLabel receives it by ref, places
            // each section view below it and lowers it to the new lowest Y.
            double bottomY = string.IsNullOrWhiteSpace(r.Strings.GetValue("NDAssemblyBottomY")) ? 0 : double.Parse(r.Strings.GetValue("NDAssemblyBottomY"), CultureInfo.InvariantCulture);

            // Starts at 1 and goes up after each assembly, so it reads 2 right after the first one
            // is finished.
            int assemblyCounter = 1;

            // Collects every page created in this run; the first one is also kept in
            // rhinoPageView_first.
            List<RhinoPageView> pageViews = new List<RhinoPageView>();
            RhinoPageView rhinoPageView_first = null;
            // Model-space point where the next copied layout's lower-left corner goes;
            // CopyLayoutToModel moves it to the right after each copy.
            Point3d nextAssemblyLeftBottom = Point3d.Origin;

            foreach (var item in assemblies)
            {
                // Clears any earlier selection so that only this assembly's parts are selected
                // when "Zoom Selected" runs in SetCameraView.
                r.Objects.UnselectAll();

                //If there are no shaded viewports, the selection doesn't work and objects can't be found
                RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();

                // Hides every brep, then shows and selects this assembly's parts; the returned
                // list holds each found object once.
                var partObjs = IsolateSelectParts(r, item, ref notFoundPartNames);

                // Stays empty if the weight lookup throws, which leaves the info table with a
                // total weight of zero.
                List<csWeightInfo> weightInfos = new List<csWeightInfo>();

                // If getWeightInfo throws, the catch also skips the reselection below, so only the
                // selection made by IsolateSelectParts remains.
                try
                {
                    weightInfos = csSteelerPartHandler.getWeightInfo(partObjs, item);

                    foreach (RhinoObject partObj in partObjs)
                        r.Objects.Select(partObj.Id, true, true);
                }
                catch { }

                // Needs the parts selected, since it zooms to the selection before turning the
                // camera into a plane.
                var isometricViewPlane = SetCameraView(r, assemblyCounter);

                // Runs before the user strings are stripped further down, because it only
                // considers objects that still carry a "PartType" user string, a key that does not
                // start with "ND" and would be removed.
                var sectionPlane = GetSectionPlane(r, partObjs);

                //PART INFO
                var partGeoGuids = partObjs.Select(obj => new ObjRef(obj.Id)).ToArray();
                csDrawingData csDrawingData = new csDrawingData();

                CmdGetPartSections.setPartNameAttrs(ref partGeoGuids, ref csDrawingData);

                //PARAMETERS
                var userStringCache = GetUserStringsOfParts(ref partObjs);

                //ADDITIONAL PARTS
                Dictionary<string, List<(string, string)>> scAndProfileUserStringCache = new Dictionary<string, List<(string, string)>>();

                // Just above, GetUserStringsOfParts recorded every part's user strings and removed
                // the non-"ND" ones from parts that are not stiffeners or profiles; the finally
                // block below writes the recorded values back.
                CmdGetPartSections.setStiffenerAttrs(ref partGeoGuids, ref scAndProfileUserStringCache);
                CmdGetPartSections.setProfileAttrs(ref partGeoGuids, ref scAndProfileUserStringCache);

                // Rebuilt from partGeoGuids because the helpers above take that array by ref, so
                // partObjs reflects whatever references the array holds now.
                partObjs = partGeoGuids.Select(objRef => objRef.Object()).ToList();

                //2D VIEWS
                //ISOMETRIC 2D
                var isoView2DObjs = new List<RhinoObject>();
                // Both lists start empty, so a failure inside the try leaves the rest of the
                // pipeline with no drawing objects rather than null.
                var sectionView2DObjs = new List<RhinoObject>();
                // Whatever fails during projection, the finally block still restores the recorded
                // user strings, so parts do not keep their stripped state in the document.
                try
                {
                    // Projects the parts onto the isometric camera plane; the returned 2D objects
                    // are document objects that are later moved, labelled and rescaled.
                    isoView2DObjs = CmdGetPartSections.getMake2dObjs(isometricViewPlane, partObjs.Select(obj => new ObjRef(obj.Id)).ToArray(), r, true, "CPlane", true, 300);

                    // Drops "SECTION"-named objects and "PlusSign" curves from the list and
                    // deletes them from the document.
                    CleanMake2DObjsForAssemblyView(ref isoView2DObjs, r);

                    // Moves the active camera to the section plane, so it has to come after the
                    // isometric projection has used the earlier camera.
                    sectionView2DObjs = GetSectionViewObjs(r, sectionPlane, partObjs);

                    CleanMake2DObjsForAssemblyView(ref sectionView2DObjs, r);
                }
                catch { }
                finally
                {
                    //SET PARAMETERS
                    SetUserStringsOfParts(ref partObjs, userStringCache);
                }

                //Remap positions for each iso view and section view, move namelabels...
                var assemblyObjs = RemapMoveLabel(r, ref isoView2DObjs, isometricViewPlane, ref sectionView2DObjs, sectionPlane, item, ref bottomY);

                // RemapMoveLabel, just above, has placed and labelled both views; only now are
                // hidden objects, including the other breps, set back to normal mode.
                ShowHiddenObjs(r);

                // RemapMoveLabel appended its label objects to the isometric list, so these ids
                // cover both projected views and their labels; AddLayout fits the detail to them
                // and the model copy uses them.
                var dimGuids = isoView2DObjs.Union(sectionView2DObjs).Select(obj => obj.Id).ToList();

                // Creates the page and detail; the returned scale is the number of model units per
                // page millimetre and is used below for leader names, the legend text and the
                // model copy.
                var addLayoutRes = AddLayout(r, dimGuids);
                var rhinoPageView = addLayoutRes.pageview;
                var scale = addLayoutRes.scale;

                // With index 0 ("Auto") the name is "sc" plus the computed scale; any other index
                // picks that entry, e.g. index 8 gives "sc20".
                var scale_str = scales[Settings.Default.assemblyLeaderScaleIx] == "Auto" ? $"sc{scale}" : scales[Settings.Default.assemblyLeaderScaleIx];

                // AddLayout left the page view active; the first view is made active again before
                // the leaders are rescaled.
                RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();

                // The leader objects returned by the rescale join dimGuids so they are copied
                // along with the views.
                dimGuids.AddRange(CmdRescaleLeaders.rescaleLeaders(assemblyObjs.Select(id => new ObjRef(id)).ToArray(), scale_str, r));

                var layoutGuids = AddLegendToLayout(r, rhinoPageView) ?? new List<Guid>();

                var infoTableGuids = AddPartInfoTable(r, item, weightInfos);

                // Fills the title block texts; it sees only the legend ids, because the info table
                // ids are appended afterwards.
                SetTextsOfLegend(layoutGuids, item, scale);

                layoutGuids.AddRange(infoTableGuids);

                // Copying happens only when the setting is exactly "Yes".
                if (Settings.Default.assemblyCopyLayoutsToModel == "Yes")
                    CopyLayoutToModel(dimGuids, layoutGuids, ref nextAssemblyLeftBottom, scale);

                assemblyCounter++;
                pageViews.Add(rhinoPageView);
                // The counter was just increased, so this is true only for the first assembly.
                if (assemblyCounter == 2)
                    rhinoPageView_first = rhinoPageView;
            }

            // Written back with the invariant culture so that the parse at the start of a later
            // run reads the same number.
            r.Strings.SetString("NDAssemblyBottomY", bottomY.ToString(CultureInfo.InvariantCulture));

            r.Views.Redraw();
        }

        /// <summary>
        /// Duplicates the page-space legend and table into model space, moves their lower-left
        /// corner onto leftBottom and scales them by the detail scale. It then copies the projected
        /// views into the frame, moves leftBottom to the right for the next assembly and returns
        /// the lowest Y of the original view objects.
        /// </summary>
        private static double CopyLayoutToModel(List<Guid> allViewGuids, List<Guid> layoutGuids, ref Point3d leftBottom, double detailScale)
        {
            RhinoDoc.ActiveDoc.Views.ActiveView = RhinoDoc.ActiveDoc.Views.FirstOrDefault();
            RhinoDoc r = RhinoDoc.ActiveDoc;

            var copiedGuids = new List<Guid>();

            foreach (var layoutGuid in layoutGuids)
            {
                var obj = new ObjRef(layoutGuid).Object();
                // Ids that no longer resolve to an object are skipped.
                if (obj == null) continue;

                var attr = obj.Attributes;
                // Retargets the copy from the page to the first view's active viewport, which
                // places it in model space.
                attr.ViewportId = RhinoDoc.ActiveDoc.Views.FirstOrDefault().ActiveViewportID;

                var addedGuid = r.Objects.Add(obj.Geometry, attr);
                obj = new ObjRef(addedGuid).Object();

                // Text is reset to a dimension scale of 1 so that its size is set by the scale
                // transform below rather than by annotation scaling.
                if (obj is TextObject)
                {
                    ((obj as TextObject).TextGeometry).DimensionScale = 1;
                }

                obj.CommitChanges();

                copiedGuids.Add(addedGuid);
            }

            var layoutBBox = BoundingBox.Empty;
            foreach (var item in copiedGuids)
                layoutBBox.Union(new ObjRef(item).Geometry().GetBoundingBox(true));


            // Translation that brings the layout's min corner onto leftBottom, e.g. min (10, 5, 0)
            // with leftBottom (0, 0, 0) gives (-10, -5, 0).
            var distance = leftBottom - layoutBBox.Min;

            //move all layout to new model left top
            foreach (var item in copiedGuids)
                r.Objects.Transform(item, Transform.Translation(distance), true);

            //scale layout objs
            foreach (var item in copiedGuids)
                r.Objects.Transform(item, Transform.Scale(leftBottom, detailScale), true);

            //bbox of layout updated after scaled
            layoutBBox = BoundingBox.Empty;
            // Scaling about leftBottom after the translation keeps the min corner on leftBottom
            // and changes only the extent; with scale 20 a 420-wide layout becomes 8400 wide. The
            // box is measured again for that new size.
            foreach (var item in copiedGuids)
                layoutBBox.Union(new ObjRef(item).Geometry().GetBoundingBox(true));

            // Box of the original projected views, which still sit where RemapMoveLabel put them;
            // ids without geometry are skipped.
            var allViewBBox = BoundingBox.Empty;
            foreach (var item in allViewGuids)
                if (new ObjRef(item).Geometry() != null)
                    allViewBBox.Union(new ObjRef(item).Geometry().GetBoundingBox(true));


            // Only objects named "revBcrv" plus the sheet size contribute to this box, and only
            // its left edge is used below.
            var mergedLayoutBBox = BoundingBox.Empty;
            foreach (var item in copiedGuids)
            {
                var obj = new ObjRef(item).Object();

                if (obj.Attributes.Name != "revBcrv" + Settings.Default.assemblyLayoutSize)
                    continue;

                mergedLayoutBBox.Union(new ObjRef(item).Geometry().GetBoundingBox(true));
            }

            // Target is the midpoint between the layout's top-left corner and the point at that
            // left edge on the layout bottom; subtracting the view centre gives the move. E.g.
            // layout box (0, 0)–(8400, 5940), left edge 6000 and view centre (100, 200) give
            // midpoint (3000, 2970) and a move of (2900, 2770).
            var point = (new Point3d(layoutBBox.Min.X, layoutBBox.Max.Y, 0) + new Point3d(mergedLayoutBBox.Min.X, layoutBBox.Min.Y, 0)) / 2 - allViewBBox.Center;



            // The views are duplicated rather than moved, so the originals stay in place and
            // dimGuids keep pointing at them.
            var copiedAllViewGuids = new List<Guid>();

            foreach (var item in allViewGuids)
            {
                var GuidObj = new ObjRef(item).Object();

                if (GuidObj == null) continue;

                var addedGuid = r.Objects.Add(GuidObj.Geometry, GuidObj.Attributes);

                copiedAllViewGuids.Add(addedGuid);
            }

            foreach (var item in copiedAllViewGuids)
            {
                r.Objects.Transform(item, Transform.Translation(point), true);
                // A second move drops each copy so that its own box centre lies at Z = 0.
                r.Objects.Transform(item, Transform.Translation(0, 0, -new ObjRef(item).Geometry().GetBoundingBox(true).Center.Z), true);
            }

            // The next layout starts 250 to the right of this one, back on the X axis.
            leftBottom = new Point3d(layoutBBox.Max.X + 250, 0, 0);

            return allViewBBox.Min.Y;
        }

        /// <summary>
        /// Stacks the info boxes and optional tables downward from the first corner's Y, at the
        /// second corner's X; each helper lowers yOffsetCounter by the height it used, so the call
        /// order is the top-to-bottom order on the sheet.
        /// </summary>
        private static List<Guid> AddPartInfoTable(RhinoDoc doc, csAssembly assembly, List<csWeightInfo> weightInfos)
        {
            var (corner1, corner2) = csLayoutHandler.getCornerPts(Settings.Default.assemblyLayoutSize);
            var top_corner = corner1;
            var bottom_corner = corner2;

            List<Guid> retVal = new List<Guid>();

            double yOffsetCounter = top_corner.Y;
            double xCounter = bottom_corner.X;

            retVal.AddRange(AddInfoBox(infoKey: "Assembly Name", infoValue: assembly.Name, yOffset: ref yOffsetCounter, xOffset: xCounter));

            // A blank description leaves its box out.
            if (!string.IsNullOrWhiteSpace(assembly.Description))
            {
                retVal.AddRange(AddInfoBox(infoKey: "Description", infoValue: assembly.Description == null ? " " : assembly.Description, yOffset: ref yOffsetCounter, xOffset: xCounter));
            }

            // Each summed value is divided by the total weight and then by 1000 for the metre
            // figure, e.g. weights 100 and 300 with LCGM values summing to 1,400,000 give
            // 1,400,000 / 400 / 1000 = 3.5. With no weight infos the total is 0 and each quotient
            // is 0/0, which yields NaN.
            var totalWeight = weightInfos.Select(r => r.weightKg).Sum();
            var totalLong = weightInfos.Select(r => r.LCGM).Sum() / totalWeight / 1000;
            var totalTran = weightInfos.Select(r => r.TCGM).Sum() / totalWeight / 1000;
            var totalVert = weightInfos.Select(r => r.VCGM).Sum() / totalWeight / 1000;

            retVal.AddRange(AddInfoBox(infoKey: "Weight (Kg) / CoG (m)", infoValue: totalWeight.ToString("F2") + " Kg " + "\nX:" + totalLong.ToString("F3") + " m, Y:" + totalTran.ToString("F3") + " m, Z:" + totalVert.ToString("F3") + " m", yOffset: ref yOffsetCounter, xOffset: xCounter));

            var counter = 1;
            // Tables are added unless the setting is exactly "No".
            if (Settings.Default.assemblyAddDetailTables != "No")
            {
                // Each table gets a bold header row; an empty list gets neither header nor rows.
                if (assembly.Parts.Count != 0)
                {
                    retVal.AddRange(AddTableRow(s1: "Item #", s2: "Part Name", xOffset: xCounter, yOffset: ref yOffsetCounter, boldText: true));

                    foreach (var item in assembly.Parts)
                    {
                        // A blank custom name falls back to the part name.
                        string name = string.IsNullOrWhiteSpace(item.CustomName) ? item.Name : item.CustomName;

                        retVal.AddRange(AddTableRow(s1: counter.ToString(), s2: name, xOffset: xCounter, yOffset: ref yOffsetCounter));
                        counter++;
                    }
                }

                if (assembly.SubAssemblies.Count != 0)
                {
                    retVal.AddRange(AddTableRow(s1: "Item #", s2: "Subassembly Name", xOffset: xCounter, yOffset: ref yOffsetCounter, boldText: true));
                    // Numbering restarts at 1 for the subassembly table.
                    counter = 1;

                    foreach (var item in assembly.SubAssemblies)
                    {
                        retVal.AddRange(AddTableRow(s1: counter.ToString(), s2: item.Name, xOffset: xCounter, yOffset: ref yOffsetCounter));
                        counter++;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Draws two stacked cells, each 7 horizontal units wide and one vertical unit high, with
        /// the key bold and centred in the upper cell and the value centred in the lower one. It
        /// returns the ids of the six lines and two texts and moves yOffset down by two vertical
        /// units.
        /// </summary>
        private static List<Guid> AddInfoBox(string infoKey, string infoValue, ref double yOffset, double xOffset)
        {
            var ret = new List<Guid>();
            var doc = RhinoDoc.ActiveDoc;

            int textHeight = Settings.Default.asmLayoutTextHeight;
            int padding = Settings.Default.asmLayoutTextPadding;

            int verticalUnit = Settings.Default.asmLayoutVerU;
            int horizontalUnit = Settings.Default.asmLayoutHorU;

            // Width in horizontal units; it equals the two column widths of AddTableRow (2 + 5),
            // so boxes and table rows line up.
            Int32 n = 7;

            ObjectAttributes attr = new ObjectAttributes();

            // Plot weight and colour come from the object, so these lines print black at 0.2
            // whatever their layer says.
            attr.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            attr.PlotWeight = 0.2;
            attr.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            attr.PlotColor = Color.Black;

            #region HORIZONTAL
            // h1, h2 and h3 are the top edge, the divider between the cells and the bottom edge.
            Line h1 = new Line(new Point3d(xOffset + 0, yOffset + 0, 0), new Point3d(xOffset + n * horizontalUnit, yOffset + 0, 0));
            ret.Add(doc.Objects.AddLine(h1, attr));

            Line h2 = new Line(new Point3d(xOffset + 0, yOffset - verticalUnit, 0), new Point3d(xOffset + n * horizontalUnit, yOffset - verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(h2, attr));

            Line h3 = new Line(new Point3d(xOffset + 0, yOffset - 2 * verticalUnit, 0), new Point3d(xOffset + n * horizontalUnit, yOffset - 2 * verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(h3, attr));
            #endregion

            #region VERTICAL
            // The left edge spans both cells while the right edge is split into v2 and v3, one per
            // cell, so each addText call picks its cell by passing the right edge beside it.
            Line v1 = new Line(new Point3d(xOffset + 0, yOffset + 0, 0), new Point3d(xOffset + 0, yOffset - 2 * verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(v1, attr));

            Line v2 = new Line(new Point3d(xOffset + horizontalUnit * n, yOffset + 0, 0), new Point3d(xOffset + horizontalUnit * n, yOffset - verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(v2, attr));

            Line v3 = new Line(new Point3d(xOffset + horizontalUnit * n, yOffset - verticalUnit, 0), new Point3d(xOffset + horizontalUnit * n, yOffset - 2 * verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(v3, attr));

            #endregion

            // With centring on, addText takes the x range of h2 and the y range of v2, which is
            // the centre of the upper cell; e.g. xOffset 10, unit 20, yOffset 300 and vertical
            // unit 8 give (80, 296), and the call below gives (80, 288) for the lower cell.
            addText(infoKey, h2, v2, textHeight, padding, ref ret, true, true);

            addText(infoValue, h3, v3, textHeight, padding, ref ret, true);

            yOffset = yOffset - 2 * verticalUnit;

            return ret;
        }

        /// <summary>
        /// Draws one table row whose first cell is 2 and second cell 5 horizontal units wide,
        /// writes s1 and s2 at each cell's lower-left corner plus padding, and moves yOffset down
        /// one vertical unit.
        /// </summary>
        private static List<Guid> AddTableRow(string s1, string s2, double xOffset, ref double yOffset, bool boldText = false)
        {
            var ret = new List<Guid>();
            var doc = RhinoDoc.ActiveDoc;

            int textHeight = Settings.Default.asmLayoutTextHeight;
            int padding = Settings.Default.asmLayoutTextPadding;

            int verticalUnit = Settings.Default.asmLayoutVerU;
            int horizontalUnit = Settings.Default.asmLayoutHorU;

            int nCol1 = 2;
            int mCol2 = 5;

            int totalN = nCol1 + mCol2;

            ObjectAttributes attr = new ObjectAttributes();

            attr.PlotWeightSource = ObjectPlotWeightSource.PlotWeightFromObject;
            attr.PlotWeight = 0.2;

            attr.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            attr.PlotColor = Color.Black;

            #region HORIZONTAL
            // h1 is the top and h2 the bottom of the row.
            Line h1 = new Line(new Point3d(xOffset + 0, yOffset + 0, 0), new Point3d(xOffset + totalN * horizontalUnit, yOffset + 0, 0));
            ret.Add(doc.Objects.AddLine(h1, attr));

            Line h2 = new Line(new Point3d(xOffset + 0, yOffset - verticalUnit, 0), new Point3d(xOffset + totalN * horizontalUnit, yOffset - verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(h2, attr));
            #endregion

            #region VERTICAL
            // Three verticals: the left edge, the divider at 2 units and the right edge at 7
            // units.
            Line v1 = new Line(new Point3d(xOffset + 0, yOffset + 0, 0), new Point3d(xOffset + 0, yOffset - verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(v1, attr));

            Line v2 = new Line(new Point3d(xOffset + horizontalUnit * nCol1, yOffset + 0, 0), new Point3d(xOffset + horizontalUnit * nCol1, yOffset - verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(v2, attr));

            Line v3 = new Line(new Point3d(xOffset + horizontalUnit * (nCol1 + mCol2), yOffset + 0, 0), new Point3d(xOffset + horizontalUnit * (nCol1 + mCol2), yOffset - verticalUnit, 0));
            ret.Add(doc.Objects.AddLine(v3, attr));

            #endregion

            // Not centred, so the text point is where the bottom line meets the given vertical;
            // e.g. xOffset 10 and unit 20 put s1 at x 10 and s2 at x 50, each plus padding.
            addText(s1, h2, v1, textHeight, padding, ref ret, false, boldText);

            addText(s2, h2, v2, textHeight, padding, ref ret, bold: boldText);

            yOffset = yOffset - verticalUnit;

            return ret;
        }

        /// <summary>
        /// Places text in a cell bounded by a horizontal and a vertical line, either centred on the
        /// midpoint of their ranges or anchored bottom-left at their crossing shifted by padding in
        /// X and Y. The text plane takes h1's direction as X and the reverse of v1's as Y; callers
        /// draw horizontals left to right and verticals top to bottom, so the text reads upright.
        /// The new id is added to guids and the added text geometry is returned.
        /// </summary>
        private static TextEntity addText(string text, Line h1, Line v1, int textHeight, int padding, ref List<Guid> guids, bool toCenter = false, bool bold = false)
        {
            double a, b;
            // a is the parameter on h1 at its crossing with v1.
            Intersection.LineLine(h1, v1, out a, out b);
            var textPoint = h1.PointAt(a);
            textPoint.X = textPoint.X + padding;
            textPoint.Y = textPoint.Y + padding;
            Guid id;

            if (toCenter)
            {
                // Uses the x midpoint of h1 and the y midpoint of v1; the two lines do not need to
                // cross for this point.
                var centerPoint = new Point3d(h1.FromX + ((h1.ToX - h1.FromX) / 2), v1.FromY + ((v1.ToY - v1.FromY) / 2), 0);
                var plane1 = new Plane(centerPoint, h1.Direction, -v1.Direction);
                id = RhinoDoc.ActiveDoc.Objects.AddText(text, plane1, textHeight, "Arial", bold, false, TextJustification.Center | TextJustification.Middle);
            }
            else
            {
                var plane = new Plane(textPoint, h1.Direction, -v1.Direction);
                id = RhinoDoc.ActiveDoc.Objects.AddText(text, plane, textHeight, "Arial", bold, false, TextJustification.Left | TextJustification.Bottom);
            }

            // Colour and plot colour are forced to black from the object and committed.
            guids.Add(id);
            var obj = RhinoDoc.ActiveDoc.Objects.FindId(id);
            obj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            obj.Attributes.ObjectColor = Color.Black;
            obj.Attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
            obj.Attributes.PlotColor = Color.Black;
            obj.CommitChanges();

            return obj.Geometry as TextEntity;
        }

        /// <summary>
        /// Fills the title block's named texts with the project, drawing name, today's date, user
        /// and standard names, a page-number over page-count field string and the sheet size. Any
        /// text reading exactly "1/25" becomes "1/" plus the detail scale, e.g. "1/20". Non-text
        /// ids are ignored, and each object is committed once after all checks.
        /// </summary>
        private static void SetTextsOfLegend(List<Guid> legendGuids, csAssembly assembly, double scale)
        {
            var layoutObjs = legendGuids.Select(r => new ObjRef(r).Object()).Where(r => r is TextObject).ToList();

            foreach (var title in layoutObjs)
            {
                if (title.Attributes.Name == "Project")
                    (title as TextObject).TextGeometry.Text = Settings.Default.projectName;
                // Block name and assembly name joined by "_", e.g. block "B1" and assembly "A3"
                // give "B1_A3".
                if (title.Attributes.Name == "Drawing")
                    (title as TextObject).TextGeometry.Text = assembly.BlockName + "_" + assembly.Name;
                if (title.Attributes.Name == "DrawnByDate")
                    (title as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd.MM.yyyy");
                if (title.Attributes.Name == "CheckedByDate")
                    (title as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd.MM.yyyy");
                if (title.Attributes.Name == "ApprovedByDate")
                    (title as TextObject).TextGeometry.Text = DateTime.Now.ToString("dd.MM.yyyy");
                if (title.Attributes.Name == "DrawnBy")
                    (title as TextObject).TextGeometry.Text = Settings.Default.usernameFL;
                if (title.Attributes.Name == "CheckedBy")
                    (title as TextObject).TextGeometry.Text = csLayoutHandler.GetCompanyStandardName();
                if (title.Attributes.Name == "ApprovedBy")
                    (title as TextObject).TextGeometry.Text = csLayoutHandler.GetCompanyStandardName();
                if (title.Attributes.Name == "Sheet")
                    (title as TextObject).TextGeometry.Text = "%<pagenumber>% / %<numpages>%";
                if (title.Attributes.Name == "Paper")
                    (title as TextObject).TextGeometry.Text = Settings.Default.assemblyLayoutSize;
                // Runs after the name checks, so a named text that was just filled is compared by
                // its new content.
                if (title is TextObject && (title as TextObject).TextGeometry.Text == "1/25")
                    (title as TextObject).TextGeometry.Text = "1/" + scale.ToString(CultureInfo.InvariantCulture);

                title.CommitChanges();
            }
        }

        /// <summary>
        /// Loads the title block for the sheet size and company standard from the database. It
        /// returns null when there is none, and the caller then uses an empty list.
        /// </summary>
        private static List<Guid> AddLegendToLayout(RhinoDoc doc, RhinoPageView pageview)
        {
            // The doc argument is replaced by the active document.
            doc = RhinoDoc.ActiveDoc;

            string standard = csLayoutHandler.GetCompanyStandardName();

            // The page is made active so the title block objects are added in page space.
            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;

            Dictionary<Rhino.Geometry.GeometryBase, ObjectAttributes> legendObjs = new Dictionary<Rhino.Geometry.GeometryBase, ObjectAttributes>();

            // The lookup name is the sheet size plus a fixed suffix; the record must also match
            // the current company standard.
            string paperWithOrient = Settings.Default.assemblyLayoutSize + "-YATAY";

            // The database context is disposed once the stored bytes have been read and
            // deserialized.
            using (draftingEntities dent = new draftingEntities())
            {
                var ser = dent.Serialized.Where(r =>
                r.Name == paperWithOrient &&
                r.Standard == standard).FirstOrDefault();

                if (ser == null)
                {
                    csLogger.log("THERE IS NO AVAILABLE OPTION FOR SELECTED TYPE AND LAYOUT SIZE!");
                    return null;
                }

                var serData = ser.Data;
                // The bytes deserialize to a map from each geometry to the attributes it is added
                // with.
                legendObjs = csMethods.DeserializeFromBytes(serData) as Dictionary<Rhino.Geometry.GeometryBase, ObjectAttributes>;
            }

            var layoutGuids = new List<Guid>();

            // First dimension style whose name contains this text; it is used only by fixEntity
            // below.
            var theDimstyle = doc.DimStyles.Where(l => l.Name != null).Where(l => l.Name.Contains("NTL-DIM-1/30")).FirstOrDefault();

            //Geometry and attributes are added
            foreach (var objs in legendObjs)
            {
                // Entries with this attribute name are left off the page.
                if (objs.Value.Name == "steelerLayoutIcon")
                    continue;

                var id = doc.Objects.Add(objs.Key, objs.Value);
                layoutGuids.Add(id);

                var obj = new ObjRef(id).Object();


                // Only text objects get extra formatting; other geometry is added as stored.
                if (!(obj is TextObject))
                    continue;

                TextEntity geo = (obj.Geometry as TextEntity);

                // Two named standards get their texts reworked with the dimension style, and every
                // other standard gets features appended from the stored attributes; the single |
                // evaluates both comparisons and gives the same result as ||.
                if (standard == "Valvivel" | standard == "Cantiere")
                    csMethods.fixEntity(geo, obj, objs.Value, theDimstyle);
                else
                    csMethods.appendTextFeatures(ref obj, objs.Value);
            }

            // Every added legend object, text or not, is passed on for layer assignment.
            csLayerHandler.setLayerForLegendObjs(layoutGuids);

            return layoutGuids;
        }

        /// <summary>
        /// Aims the camera from the section plane's origin along the chosen normal, zooms to the
        /// still-selected parts, turns the camera into a plane and projects the parts onto it.
        /// </summary>
        private static List<RhinoObject> GetSectionViewObjs(RhinoDoc doc, Plane sectionPlane, List<RhinoObject> assemblyPartObjs)
        {
            var sectionVector = GetSectionNormal(sectionPlane, assemblyPartObjs);

            doc.Views.ActiveView.ActiveViewport.SetCameraLocation(sectionPlane.Origin, true);
            doc.Views.ActiveView.ActiveViewport.SetCameraDirection(sectionVector, true);

            // Zoom Selected works on the current selection, so it must run before the UnselectAll
            // below.
            RhinoApp.RunScript("_-Zoom Selected _enter", false);

            var camLocation = doc.Views.ActiveView.ActiveViewport.CameraLocation;
            var camX = doc.Views.ActiveView.ActiveViewport.CameraX;
            var camY = doc.Views.ActiveView.ActiveViewport.CameraY;

            // Built from the camera after the zoom, so its origin is the camera location and its
            // axes are the camera's X and Y.
            var sectionViewPlane = new Plane(camLocation, camX, camY);

            doc.Objects.UnselectAll();

            //SECTION VIEW OBJS
            List<RhinoObject> sectionViewObjs = CmdGetPartSections.getMake2dObjs(sectionViewPlane,
                  assemblyPartObjs.Select(r => new ObjRef(r.Id)).ToArray(),
                  doc, true, "CPlane", true, 300);

            return sectionViewObjs;
        }

        /// <summary>
        /// In "BothViews" mode the section plane came from a camera the user set, and a plane built
        /// from camera X and Y has its normal pointing back toward the viewer, so its reverse is
        /// that camera's viewing direction. Otherwise it steps one unit each way along the normal
        /// from the plane origin and returns the normal pointing away from the parts' box centre;
        /// e.g. normal +Z with the centre above the origin returns -Z.
        /// </summary>
        private static Vector3d GetSectionNormal(Plane sectionPlane, List<RhinoObject> assemblyPartObjs)
        {
            if (Settings.Default.assemblyControlCameraView == "BothViews")
                return -sectionPlane.Normal;
            else
            {
                BoundingBox bBox = BoundingBox.Empty;

                foreach (var item in assemblyPartObjs)
                    bBox.Union(item.Geometry.GetBoundingBox(true));

                var plusNormal = new Point3d(sectionPlane.Origin);
                var minusNormal = new Point3d(sectionPlane.Origin);

                plusNormal.Transform(Transform.Translation(sectionPlane.Normal));
                minusNormal.Transform(Transform.Translation(-sectionPlane.Normal));

                if (plusNormal.DistanceTo(bBox.Center) < minusNormal.DistanceTo(bBox.Center))
                    return -sectionPlane.Normal;
                else
                    return sectionPlane.Normal;
            }
        }

        /// <summary>
        /// Finds the largest face among parts carrying a "PartType" user string and returns a plane
        /// on it, at the face point nearest its box centre, with the normal turned toward the whole
        /// assembly's box centre. In "BothViews" mode the camera is put there looking along that
        /// normal and the user adjusts it before the plane is read from the camera. With no tagged
        /// parts it returns Plane.Unset.
        /// </summary>
        private static Plane GetSectionPlane(RhinoDoc doc, List<RhinoObject> assemblyPartObjs)
        {
            var assemblyAllBBox = BoundingBox.Empty;

            foreach (var item in assemblyPartObjs)
                assemblyAllBBox.Union(item.Geometry.GetBoundingBox(true));

            var parts = assemblyPartObjs.Where(r => r.Attributes.GetUserString("PartType") != null).ToList();

            if (parts.Count == 0)
                return Plane.Unset;

            double maxArea = 0;
            BrepFace maxFace = null;

            foreach (var part in parts)
            {
                // The parts are breps because IsolateSelectParts collects only brep objects.
                var faces = (part.Geometry as Brep).Faces;

                foreach (var face in faces)
                {
                    // Faces whose area cannot be computed are skipped; on equal areas the face
                    // found first is kept.
                    var areaMasses = AreaMassProperties.Compute(face);

                    if (areaMasses == null)
                        continue;

                    if (areaMasses.Area > maxArea)
                    {
                        maxArea = areaMasses.Area;
                        maxFace = face;
                    }
                }
            }

            double u, v;

            // The face's box centre may lie off the face, so it is pulled back to the nearest
            // surface parameters (u, v).
            maxFace.ClosestPoint(maxFace.GetBoundingBox(true).Center, out u, out v);

            var p1 = maxFace.PointAt(u, v);
            var p2 = new Point3d(p1);

            p1.Transform(Transform.Translation(maxFace.NormalAt(u, v)));
            p2.Transform(Transform.Translation(-maxFace.NormalAt(u, v)));

            var vec = maxFace.NormalAt(u, v);

            // The normal is kept if one unit along it lands nearer the assembly centre, otherwise
            // it is reversed; e.g. a face at z 0 with the centre at z 40 keeps +Z.
            if (p1.DistanceTo(assemblyAllBBox.Center) < p2.DistanceTo(assemblyAllBBox.Center))
                vec = maxFace.NormalAt(u, v);
            else
                vec = -maxFace.NormalAt(u, v);

            Plane sectionPlane;

            // Outside "BothViews" the plane is built from the face point and the chosen normal
            // without moving the camera.
            if (Settings.Default.assemblyControlCameraView != "BothViews")
                sectionPlane = new Plane(maxFace.PointAt(u, v), vec);
            else
            {
                doc.Views.ActiveView.ActiveViewport.SetCameraLocation(maxFace.PointAt(u, v), true);
                doc.Views.ActiveView.ActiveViewport.SetCameraDirection(vec, true);

                RhinoApp.RunScript("_-Zoom Selected _enter", false);

                var opt = new GetOption();
                opt.SetCommandPrompt("Set camera view for assembly plane view and press space");
                // Waits for the user to adjust the view and confirm before the camera is read.
                opt.Get();

                var camLocation = doc.Views.ActiveView.ActiveViewport.CameraLocation;
                var camX = doc.Views.ActiveView.ActiveViewport.CameraX;
                var camY = doc.Views.ActiveView.ActiveViewport.CameraY;

                sectionPlane = new Plane(camLocation, camX, camY);
            }

            return sectionPlane;
        }

        /// <summary>
        /// Sets every hidden object in the document back to normal mode, not only those hidden by
        /// IsolateSelectParts.
        /// </summary>
        private static void ShowHiddenObjs(RhinoDoc doc)
        {
            var objs = RhinoDoc.ActiveDoc.Objects.GetObjectList(new ObjectEnumeratorSettings
            {
                HiddenObjects = true
            }).ToList();

            foreach (var item in objs)
            {
                item.Attributes.Mode = ObjectMode.Normal;
                item.CommitChanges();
            }
        }

        /// <summary>
        /// Objects named "SECTION" or tagged "PlusSign" are deleted from the document, and the ref
        /// list is replaced by the remaining objects.
        /// </summary>
        private static void CleanMake2DObjsForAssemblyView(ref List<RhinoObject> m2dObjs, RhinoDoc doc)
        {
            var labelReferenceObjs = m2dObjs.Where(r => r.Attributes.Name != "SECTION"
                                                         && r.Attributes.GetUserString("NDISO_CUSTOM_DIR_CRV") != "PlusSign"
                                                              ).ToList();


            var deletedLabelReferenceObjs = m2dObjs.Except(labelReferenceObjs).ToList();

            m2dObjs = labelReferenceObjs;

            foreach (var item in deletedLabelReferenceObjs)
                doc.Objects.Delete(item, true, true);
        }

        /// <summary>
        /// Writes back every recorded key and value for each part. Each part id must be a key in
        /// the cache or the indexer throws; keys added since the snapshot are left in place.
        /// </summary>
        private static void SetUserStringsOfParts(ref List<RhinoObject> assemblyPartObjs, Dictionary<Guid, List<(string, string)>> userStringCache)
        {
            foreach (var part in assemblyPartObjs)
            {
                var usStr = userStringCache[part.Id];
                foreach (var param in usStr)
                {
                    part.Attributes.SetUserString(param.Item1, param.Item2);
                    part.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Records all user strings of each part by id, keeping the first record if an id repeats.
        /// Parts without "StiffenerID" or "NSProfileID" then lose every key not starting with "ND";
        /// stiffener and profile objects keep all their strings.
        /// </summary>
        private static Dictionary<Guid, List<(string, string)>> GetUserStringsOfParts(ref List<RhinoObject> assemblyPartObjs)
        {
            var userStringCache = new Dictionary<Guid, List<(string, string)>>();

            foreach (var part in assemblyPartObjs)
            {
                var partUsList = new List<(string, string)>();

                foreach (string item in part.Attributes.GetUserStrings().Keys)
                {
                    partUsList.Add((item, part.Attributes.GetUserString(item)));
                }

                if (!userStringCache.ContainsKey(part.Id))
                    userStringCache.Add(part.Id, partUsList);

                // Either key marks an object whose strings stay untouched.
                if (part.Attributes.GetUserString("StiffenerID") != null || part.Attributes.GetUserString("NSProfileID") != null)
                    continue;

                foreach (string item in part.Attributes.GetUserStrings().Keys)
                {
                    if (item.StartsWith("ND"))
                        continue;

                    part.Attributes.DeleteUserString(item);
                    part.CommitChanges();
                }
            }

            return userStringCache;
        }

        /// <summary>
        /// Adds a page named after the sheet size and the next page number, places a top-view
        /// detail over the sheet's corner rectangle, computes a scale from the drawing's extent,
        /// applies it, zooms to the drawing and locks the detail. It returns the page and that
        /// scale, or 1 when the page could not be added.
        /// </summary>
        private static (RhinoPageView pageview, double scale) AddLayout(RhinoDoc doc, List<Guid> dimGuids)
        {
            doc = RhinoDoc.ActiveDoc;

            doc.ModelSpaceAnnotationScalingEnabled = true;
            doc.LayoutSpaceAnnotationScalingEnabled = false;

            var originalViewportInfo = new ViewportInfo(doc.Views.ActiveView.ActiveViewport);

            //set the page unit system to millimeters
            doc.PageUnitSystem = UnitSystem.Millimeters;

            var pageViews = doc.Views.GetPageViews();
            // The page number is one more than the existing page count, so with two pages the new
            // one gets suffix "_3".
            int number = pageViews == null ? 1 : pageViews.Length + 1;
            int scaleNumber = 1;

            (int pagewidth, int pageheight) = csLayoutHandler.getPageSize(Settings.Default.assemblyLayoutSize);

            RhinoPageView pageview = doc.Views.AddPageView(string.Format(Settings.Default.assemblyLayoutSize + "_{0}", number), pagewidth, pageheight);


            if (pageview != null)
            {
                (Point2d top_corner, Point2d bottom_corner) = csLayoutHandler.getCornerPts(Settings.Default.assemblyLayoutSize);

                // The detail fills the rectangle between the sheet's two corner points and looks
                // from the top, where RemapMoveLabel laid the projected views on world XY.
                DetailViewObject detailWorld = pageview.AddDetailView("SliceScheme", top_corner, bottom_corner, DefinedViewportProjection.Top);
                detailWorld.Viewport.DisplayMode = DisplayModeDescription.FindByName("Shaded");
                detailWorld.CommitViewportChanges();
                detailWorld.CommitChanges();

                if (detailWorld != null)
                {
                    pageview.SetPageAsActive();
                    pageview.SetActiveDetail(detailWorld.Id);

                    doc.Objects.UnselectAll();

                    BoundingBox box = BoundingBox.Empty;

                    // Curves add their whole boxes; other objects add their box corners, and an
                    // object whose box cannot be read is skipped.
                    foreach (var item in dimGuids.Where(r => new ObjRef(r).Object().Geometry is Curve))
                        box.Union(new ObjRef(item).Object().Geometry.GetBoundingBox(true));

                    foreach (var item in dimGuids.Where(r => new ObjRef(r).Object().Geometry as Curve == null))
                    {
                        try
                        {
                            var objBox = new ObjRef(item).Geometry().GetBoundingBox(true);

                            box.Union(objBox.Min);
                            box.Union(objBox.Max);
                        }
                        catch
                        {

                        }
                    }

                    // The larger of width and height decides the scale.
                    double max = new double[] { box.Max.Y - box.Min.Y, box.Max.X - box.Min.X }.Max();

                    // Scale = extent × 6 / getDivideFactor; for a corner width of 408 the factor
                    // is 2000, so an extent of 5000 gives 15. Convert.ToInt32 rounds to the
                    // nearest integer, ties to even.
                    scaleNumber = Convert.ToInt32(max * (6 / getDivideFactor(top_corner, bottom_corner)));

                    // "FromList" snaps the value up to the closest allowed scale.
                    if (Settings.Default.assemblyZoomType == "FromList")
                    {
                        scaleNumber = GetClosestScale(scaleNumber);
                    }

                    // scaleNumber model units equal one page unit (millimetres), so 15 means 1 mm
                    // on paper shows 15 model units.
                    detailWorld.DetailGeometry.SetScale(scaleNumber, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                    detailWorld.CommitViewportChanges();
                    detailWorld.CommitChanges();

                    bool tark = detailWorld.Viewport.ZoomBoundingBox(box);
                    bool bol = detailWorld.CommitViewportChanges();
                    bool asd = detailWorld.CommitChanges();

                    detailWorld.DetailGeometry.IsProjectionLocked = true;
                    bol = detailWorld.CommitViewportChanges();
                    asd = detailWorld.CommitChanges();
                }

                pageview.SetPageAsActive();
                pageview.Redraw();

                doc.Views.ActiveView = pageview;
            }

            return (pageview, scaleNumber);
        }

        /// <summary>
        /// Parses Settings.Default.LayoutScaleList as dash-separated integers and returns the
        /// smallest one not below scale, or the largest if all are below; e.g. "10-20-50" maps 15
        /// to 20 and 60 to 50. An unparsable or empty list returns scale unchanged, since Max on an
        /// empty list throws and the catch takes over.
        /// </summary>
        internal static int GetClosestScale(int scale)
        {
            int retScale;

            try
            {
                var scales = Settings.Default.LayoutScaleList.Split('-').Where(r => !string.IsNullOrWhiteSpace(r)).Select(r => Convert.ToInt32(r)).ToList();

                var compareList = scales.Where(r => r >= scale);

                if (!compareList.Any())
                {
                    retScale = scales.Max();
                }
                else
                {
                    retScale = compareList.OrderBy(r => r).First();
                }
            }
            catch
            {
                retScale = scale;
            }


            return retScale;
        }

        /// <summary>
        /// Returns 2000 times the corners' X span divided by 408, e.g. a span of 408 gives 2000 and
        /// a span of 816 gives 4000.
        /// </summary>
        private static double getDivideFactor(Point2d top_left, Point2d bottom_right)
        {
            return 2000 * (bottom_right.X - top_left.X) / 408;
        }

        /// <summary>
        /// Places both projected views on world XY with the section view above the isometric one,
        /// labels parts and subassemblies and returns the ids of all label objects. The ref lists
        /// are replaced with fresh objects after each move, the isometric list ends up also holding
        /// the labels, and bottomY is lowered to the lowest Y of that list.
        /// </summary>
        private static List<Guid> RemapMoveLabel(RhinoDoc doc, ref List<RhinoObject> isoViewObjs, Plane plane,
                                                              ref List<RhinoObject> sectionViewObjs, Plane sectionPlane, csAssembly assembly, ref double bottomY)
        {
            BoundingBox sectionBBox = BoundingBox.Empty;
            foreach (var item in sectionViewObjs)
                sectionBBox.Union(item.Geometry.GetBoundingBox(true));

            //Move section views far away in order to getbboxes of iso and only section view seperately.
            foreach (var item in sectionViewObjs)
            {
                // The offset puts the section view's top 20000 below bottomY and 300000 to the
                // left; e.g. bottomY 0 and a top at 500 give a Y move of -20500, leaving the top
                // at -20000.
                doc.Objects.Transform(item.Id, Transform.Translation(new Vector3d(-300000, bottomY - 20000 - sectionBBox.Max.Y, 0)), true);
            }

            // Transform with deleteOriginal replaces the document object under the same id, so the
            // list is fetched again before the objects are measured.
            sectionViewObjs = sectionViewObjs.Select(r => new ObjRef(r.Id).Object()).ToList();

            sectionBBox = BoundingBox.Empty;

            foreach (var item in sectionViewObjs)
                sectionBBox.Union(item.Geometry.GetBoundingBox(true));

            // Measured before the isometric objects are mapped to world XY, so the offset below
            // uses these pre-mapping values.
            BoundingBox isoBBox = BoundingBox.Empty;
            foreach (var item in isoViewObjs)
                isoBBox.Union(item.Geometry.GetBoundingBox(true));

            foreach (var item in isoViewObjs)
            {
                // PlaneToPlane lays the camera plane onto world XY.
                doc.Objects.Transform(item.Id, Transform.PlaneToPlane(plane, Plane.WorldXY), true);

                //align objects after transform operation
                doc.Objects.Transform(item.Id, Transform.Translation(new Vector3d(sectionBBox.Center.X - isoBBox.Center.X, sectionBBox.Min.Y - isoBBox.Max.Y, 0)), true);
            }

            isoViewObjs = isoViewObjs.Select(r => new ObjRef(r.Id).Object()).ToList();

            foreach (var item in sectionViewObjs)
                doc.Objects.Transform(item.Id, Transform.PlaneToPlane(sectionPlane, Plane.WorldXY), true);

            sectionViewObjs = sectionViewObjs.Select(r => new ObjRef(r.Id).Object()).ToList();

            // After the section view is laid on world XY it may be turned about its centre so that
            // its marked X-axis curve runs along X.
            FixXAxisDirection(ref sectionViewObjs);

            // Moves the section view so that its bottom sits 300 above the isometric view's top,
            // centred on the same X.
            Vector3d v = GetSectionMoveVector(isoViewObjs, sectionViewObjs);

            foreach (var item in sectionViewObjs)
                doc.Objects.Transform(item.Id, Transform.Translation(v), true);

            // Any value other than "Auto" counts as manual; the setting is forced to "Auto" and
            // saved for the labelling below, and later set to "Manual" if it was not "Auto"
            // before.
            bool isManual = Settings.Default.setPartInfoPlacement != "Auto";

            Settings.Default.setPartInfoPlacement = "Auto";
            Settings.Default.Save();

            // Objects removed by the moves are dropped before axis texts are added.
            sectionViewObjs = sectionViewObjs.Where(r => new ObjRef(r.Id).Object() != null).Select(r => new ObjRef(r.Id).Object()).ToList();

            csStructureLabelingHandler.AddAxisTexts(ref isoViewObjs, doc);
            csStructureLabelingHandler.AddAxisTexts(ref sectionViewObjs, doc);

            // All child parts of the assembly; those not listed among its own direct parts belong
            // to subassemblies.
            var parts = LanneTo.DataAccessLayer.repoAssemblyPart.GetAllChildParts(new List<int>() { assembly.RecID });

            var assemblyPartIDs = assembly.Parts.Select(r => r.RecID).ToList();

            var subAssemblyParts = parts.Where(r => !assemblyPartIDs.Contains(r.RecID)).ToList();

            var subAssemblyPartNames = subAssemblyParts.Select(r => r.Name).ToList();

            // Stiffener and profile names get a second form with the text after the first "_"
            // passed through ReverseFBFormat, e.g. "S12_FB-100x10" becomes "S12_FB-10x100". Each
            // such name needs a "_" or the [1] index throws.
            var fixedFormatSubAssemblyStfNames = subAssemblyParts.Where(r => r.AttributeKey == "NSStiffenerNumber").Select(r => r.Name).ToList();
            fixedFormatSubAssemblyStfNames = fixedFormatSubAssemblyStfNames.Select(r => string.Format("{0}_{1}", r.Split('_')[0], ReverseFBFormat(r.Split('_')[1]))).ToList();

            var SubAssemblyProfileNames = subAssemblyParts.Where(r => r.AttributeKey == "NSProfileNumber").Select(r => r.Name).ToList();
            SubAssemblyProfileNames = SubAssemblyProfileNames.Select(r => string.Format("{0}_{1}", r.Split('_')[0], ReverseFBFormat(r.Split('_')[1]))).ToList();

            // A projected object counts as a subassembly piece if any of five keys matches: its
            // "NDPartName", "NDStiffenerID" + "_" + "NDLabel2" in plain or reversed form, or the
            // last "-" segment of "NDPartName" + "_" + "NDLabel2" against part names or reversed
            // profile names. E.g. "NDPartName" "B1-P7" with "NDLabel2" "FB-10x100" gives
            // "P7_FB-10x100". The single | evaluates all five tests.
            var isoViewSubAssembliesAreas = isoViewObjs.Where(r => subAssemblyPartNames.Contains(r.Attributes.GetUserString("NDPartName")) |
                                                               subAssemblyPartNames.Contains(r.Attributes.GetUserString("NDStiffenerID") + "_" + r.Attributes.GetUserString("NDLabel2")) |
                                                               fixedFormatSubAssemblyStfNames.Contains(r.Attributes.GetUserString("NDStiffenerID") + "_" + r.Attributes.GetUserString("NDLabel2")) |
                                                               subAssemblyPartNames.Contains((string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NDPartName")) ? "" : r.Attributes.GetUserString("NDPartName").Split('-').Last()) + "_" + r.Attributes.GetUserString("NDLabel2")) |

                                                               SubAssemblyProfileNames.Contains((string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NDPartName")) ? "" : r.Attributes.GetUserString("NDPartName").Split('-').Last()) + "_" + r.Attributes.GetUserString("NDLabel2"))
                                                              ).ToList();

            var secViewSubAssembliesAreas = sectionViewObjs.Where(r => subAssemblyPartNames.Contains(r.Attributes.GetUserString("NDPartName")) |
                                                               subAssemblyPartNames.Contains(r.Attributes.GetUserString("NDStiffenerID") + "_" + r.Attributes.GetUserString("NDLabel2")) |
                                                                 fixedFormatSubAssemblyStfNames.Contains(r.Attributes.GetUserString("NDStiffenerID") + "_" + r.Attributes.GetUserString("NDLabel2")) |
                                                               subAssemblyPartNames.Contains((string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NDPartName")) ? "" : r.Attributes.GetUserString("NDPartName").Split('-').Last()) + "_" + r.Attributes.GetUserString("NDLabel2")) |
                                                               SubAssemblyProfileNames.Contains((string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NDPartName")) ? "" : r.Attributes.GetUserString("NDPartName").Split('-').Last()) + "_" + r.Attributes.GetUserString("NDLabel2"))
                                                              ).ToList();

            // Matched objects leave the view lists; they are labelled per subassembly below, while
            // the rest get individual part names.
            isoViewObjs = isoViewObjs.Except(isoViewSubAssembliesAreas).ToList();
            sectionViewObjs = sectionViewObjs.Except(secViewSubAssembliesAreas).ToList();

            isoViewObjs = isoViewObjs.Where(r => new ObjRef(r.Id).Object() != null).ToList();
            sectionViewObjs = sectionViewObjs.Where(r => new ObjRef(r.Id).Object() != null).ToList();

            //Stiffeners, uncoupled meshes etc are labeled here as assemblies
            var isoViewSAGuids = csStructureLabelingHandler.LabelSubAssemblies(isoViewSubAssembliesAreas, assembly);
            var secViewSAGuids = csStructureLabelingHandler.LabelSubAssemblies(secViewSubAssembliesAreas, assembly);


            // Part-name labels for the remaining objects; their ids and the subassembly label ids
            // all go into assemblyObjs.
            var isoViewGuids = CmdSetPartInfo.putPartNames(doc, isoViewObjs.Select(r => new ObjRef(r.Id)).ToArray());
            var sectionViewGuids = CmdSetPartInfo.putPartNames(doc, sectionViewObjs.Select(r => new ObjRef(r.Id)).ToArray());

            var assemblyObjs = new List<Guid>();
            assemblyObjs.AddRange(isoViewGuids);
            assemblyObjs.AddRange(sectionViewGuids);
            assemblyObjs.AddRange(isoViewSAGuids);
            assemblyObjs.AddRange(secViewSAGuids);

            // Objects removed during labelling are dropped again before the lists are merged and
            // measured.
            sectionViewObjs = sectionViewObjs.Where(r => new ObjRef(r.Id).Object() != null).Select(r => new ObjRef(r.Id).Object()).ToList();
            isoViewObjs = isoViewObjs.Where(r => new ObjRef(r.Id).Object() != null).ToList();
            sectionViewObjs = sectionViewObjs.Where(r => new ObjRef(r.Id).Object() != null).ToList();

            //Union isoview and sectionview. Earlier horizontally aligned one by one, now merged in single list.
            isoViewObjs.AddRange(assemblyObjs.Select(r => new ObjRef(r).Object()));

            if (isManual)
            {
                //Return back to manual
                Settings.Default.setPartInfoPlacement = "Manual";
                Settings.Default.Save();
            }

            BoundingBox allObjsBBox = BoundingBox.Empty;

            foreach (var item in isoViewObjs)
                allObjsBBox.Union(item.Geometry.GetBoundingBox(true));

            // The lowest Y over the isometric objects and all labels; the next assembly's section
            // view is placed below it.
            bottomY = allObjsBBox.Min.Y;

            return assemblyObjs;
        }

        //CURVE DIRECTION (only use when it's assemblies are produced by program...)
        private static void FixXAxisDirection(ref List<RhinoObject> objs)
        {
            // Looks for a pure red curve whose "NDISO_CUSTOM_DIR_CRV" value is "true"; without one
            // nothing changes.
            var dirsCurves = objs.Where(r => r.Attributes.GetUserString("NDISO_CUSTOM_DIR_CRV") == "true").ToList();

            var xAxisCurve = dirsCurves.Where(r => r.Attributes.ObjectColor == Color.FromArgb(255, 255, 0, 0)).FirstOrDefault();

            if (xAxisCurve == null)
                return;

            var crv = xAxisCurve.Geometry as Curve;

            // Only an angle exactly equal to π/2 as a double triggers the turn; e.g. a start
            // tangent along +Y gives π/2, and turning 3π/2 about Z takes +Y onto +X.
            double vecAngle = Vector3d.VectorAngle(crv.TangentAtStart, Vector3d.XAxis);

            if (vecAngle == Math.PI / 2 || vecAngle == 3 * Math.PI / 2)
            {
                double rotAngle = (vecAngle == Math.PI / 2) ? 3 * Math.PI / 2 : Math.PI / 2;

                BoundingBox bBox = BoundingBox.Empty;

                // Every object turns about the common box centre so the view stays intact, and the
                // list is fetched again afterwards.
                foreach (var item in objs)
                    bBox.Union(item.Geometry.GetBoundingBox(true));

                foreach (var item in objs)
                    RhinoDoc.ActiveDoc.Objects.Transform(item.Id, Transform.Rotation(rotAngle, Vector3d.ZAxis, bBox.Center), true);

                objs = objs.Select(r => new ObjRef(r.Id).Object()).ToList();
            }
        }

        /// <summary>
        /// Swaps the two numbers of an "FB-" size, e.g. "FB-100x10" becomes "FB-10x100"; blank or
        /// other strings come back unchanged. An "FB-" string needs an "x" or the index throws. The
        /// object result is turned back into text by string.Format at the call sites.
        /// </summary>
        private static object ReverseFBFormat(string profile)
        {
            if (string.IsNullOrWhiteSpace(profile))
                return profile;

            if (!profile.StartsWith("FB-"))
                return profile;

            var profileSplitted = profile.Replace("FB-", "").Split('x');

            return "FB-" + profileSplitted[1] + "x" + profileSplitted[0];
        }

        /// <summary>
        /// Returns the move that centres the section view on the isometric box's X and puts its
        /// bottom 300 above that box's top. E.g. an isometric box spanning Y 0..1000 centred at X
        /// 500 and a section box spanning Y -21000..-20000 centred at X -299000 give newPoint (500,
        /// 1800) and a move of (299500, 22300), leaving the section bottom at 1300.
        /// </summary>
        private static Vector3d GetSectionMoveVector(List<RhinoObject> isoViewObjs, List<RhinoObject> sectionViewObjs)
        {
            Point3d isoPlus = new Point3d(0, 999999, 0); Point3d isoMinus = new Point3d(0, -999999, 0);

            BoundingBox assembliesBBox = BoundingBox.Empty;
            double isoHighestY = -999999;
            foreach (var item in isoViewObjs)
            {
                assembliesBBox.Union(item.Geometry.GetBoundingBox(true));

                var crv = (item.Geometry as Curve);

                if (crv == null)
                    continue;

                double t;
                crv.ClosestPoint(isoPlus, out t);
                if (crv.PointAt(t).Y > isoHighestY)
                    isoHighestY = crv.PointAt(t).Y;
            }

            BoundingBox sectionBBox = BoundingBox.Empty;
            double secLowestY = 999999;
            foreach (var item in sectionViewObjs)
            {
                sectionBBox.Union(item.Geometry.GetBoundingBox(true));

                var crv = (item.Geometry as Curve);

                if (crv == null)
                    continue;

                double t;
                crv.ClosestPoint(isoMinus, out t);
                if (crv.PointAt(t).Y < secLowestY)
                    isoHighestY = crv.PointAt(t).Y;
            }

            var newPoint = new Point3d(assembliesBBox.Center.X, assembliesBBox.Center.Y + (assembliesBBox.Max.Y - assembliesBBox.Min.Y) / 2 + (sectionBBox.Max.Y - sectionBBox.Min.Y) / 2 + 300, 0);

            var sectionPoint = new Point3d(sectionBBox.Center.X, sectionBBox.Center.Y, 0);

            return newPoint - sectionPoint;
        }

        /// <summary>
        /// Switches the active view to the south-east isometric, zooms to the selection, optionally
        /// lets the user adjust the camera, and returns a plane from the camera location and axes.
        /// </summary>
        private static Plane SetCameraView(RhinoDoc doc, int assemblyCounter)
        {
            RhinoApp.RunScript("_-IsoMetric _SE _enter", false);

            RhinoApp.RunScript("_-Zoom Selected _enter", false);

            // The user is prompted unless the setting is exactly "No", and the camera is read only
            // after they confirm.
            if (Settings.Default.assemblyControlCameraView != "No")
            {
                var opt = new GetOption();
                opt.SetCommandPrompt("Set camera view for assembly perspective and press space");
                opt.Get();
            }

            var camLocation = doc.Views.ActiveView.ActiveViewport.CameraLocation;
            var camX = doc.Views.ActiveView.ActiveViewport.CameraX;
            var camY = doc.Views.ActiveView.ActiveViewport.CameraY;

            return new Plane(camLocation, camX, camY);
        }

        /// <summary>
        /// Shows every hidden object, then hides every brep, then finds each child part's brep by
        /// its key and value user string and shows and selects it. Parts with no match are recorded
        /// by name, and the returned list holds each found brep once, in part order.
        /// </summary>
        private static List<RhinoObject> IsolateSelectParts(RhinoDoc doc, csAssembly assembly, ref List<string> notFoundPartNames)
        {
            List<csAssemblyPart> assemblyParts = repoAssemblyPart.GetAllChildParts(new List<int>() { assembly.RecID });

            var objs = doc.Objects.GetObjectList(new ObjectEnumeratorSettings
            {
                HiddenObjects = true
            }).ToList();

            foreach (RhinoObject obj in objs)
                doc.Objects.Show(obj.Id, true);

            // Every brep in the document; this array is both what gets hidden and the pool
            // searched for parts.
            RhinoObject[] allStiffenerObjs = doc.Objects.FindByObjectType(ObjectType.Brep);

            foreach (var item in allStiffenerObjs)
            {
                var dic = new Dictionary<string, string>();

                // Stiffener and profile breps have their user strings removed while their mode
                // changes and written back afterwards, so their strings end up as they were.
                if (item.Attributes.GetUserString("StiffenerID") != null || item.Attributes.GetUserString("NSProfileID") != null)
                {
                    foreach (string u in item.Attributes.GetUserStrings().Keys)
                        dic.Add(u, item.Attributes.GetUserString(u));

                    item.Attributes.DeleteAllUserStrings();
                    item.CommitChanges();
                }

                item.Attributes.Mode = ObjectMode.Hidden;
                item.CommitChanges();

                if (dic.Keys.Count != 0)
                {
                    foreach (var key in dic.Keys)
                    {
                        item.Attributes.SetUserString(key, dic[key]);
                        item.CommitChanges();
                    }
                }
            }

            doc.Objects.UnselectAll();

            var assemblyPartObjs = new List<RhinoObject>();

            foreach (var part in assemblyParts)
            {
                try
                {
                    // First brep whose value under the part's key equals the part's value; First
                    // throws when none match, and the catch records the part name.
                    var foundObj = allStiffenerObjs.Where(r => r.Attributes.GetUserString(part.AttributeKey) == part.AttributeValue).First();

                    var stfAndProfileDic = new Dictionary<string, string>();

                    // Stiffener- and profile-numbered parts get the same strip-and-restore around
                    // showing and selecting.
                    if (part.AttributeKey == "NSStiffenerNumber" || part.AttributeKey == "NSProfileNumber")
                    {
                        foreach (string key in foundObj.Attributes.GetUserStrings().Keys)
                            stfAndProfileDic.Add(key, foundObj.Attributes.GetUserString(key));

                        foundObj.Attributes.DeleteAllUserStrings();
                        foundObj.CommitChanges();
                    }

                    foundObj.Attributes.Mode = ObjectMode.Normal;
                    foundObj.CommitChanges();

                    doc.Objects.Select(foundObj.Id, true, true);

                    // Several part records can resolve to the same brep, which is added only once.
                    if (!assemblyPartObjs.Contains(foundObj))
                        assemblyPartObjs.Add(foundObj);

                    if (part.AttributeKey == "NSStiffenerNumber" || part.AttributeKey == "NSProfileNumber")
                    {
                        foreach (var key in stfAndProfileDic.Keys)
                        {
                            foundObj.Attributes.SetUserString(key, stfAndProfileDic[key]);
                            foundObj.CommitChanges();
                        }
                    }
                }
                catch
                {
                    notFoundPartNames.Add(part.Name);
                }
            }

            return assemblyPartObjs;
        }
    }
}
