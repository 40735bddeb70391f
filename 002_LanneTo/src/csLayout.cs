/*
 * Fills a layout page with detail views built from groups of document objects tagged with an
 * insertGroup user string such as frame0 or side2. getGroupCounts works out how many groups of
 * each kind exist from text dots. AddDetails gives each kind its own vertical band on the page.
 * PlaceGroupSections then handles each group in turn: it selects the group, reads its scale from a
 * ScaleText text, adds a top-view detail sized to the group's curves, and fixes that detail's
 * scale and layer.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace LanneTo
{
    internal class csLayout
    {
        internal static void AddDetails(RhinoPageView pageview)
        {
            var doc = RhinoDoc.ActiveDoc;
        
            // Counts come in the order frame, side, revside, iso, top; the calls below place top
            // above iso in page order.
            var (frameCount, sideCount, revSideCount, isoCount, topCount) = getGroupCounts();

            // Frame details take 600 page units of horizontal step and the other kinds take 1500,
            // each in its own y band.
            PlaceGroupSections(frameCount, pageview, "frame",
                yMin: 1500, yMax: 2000, detailWidth: 600);
            PlaceGroupSections(sideCount, pageview, "side",
                yMin: 2200, yMax: 2700, detailWidth: 1500);
            PlaceGroupSections(revSideCount, pageview, "revside",
                yMin: 2900, yMax: 3400, detailWidth: 1500);
            PlaceGroupSections(topCount, pageview, "top",
                yMin: 3600, yMax: 4100, detailWidth: 1500);
            PlaceGroupSections(isoCount, pageview, "iso",
                yMin: 4300, yMax: 4800, detailWidth: 1500);

            csLogger.log("All detail views added");

        }

        private static void PlaceGroupSections(int count, RhinoPageView pageview, string groupName, double yMin, double yMax, double detailWidth)
        {
            csLogger.log("Adding " + groupName + " detail views");

            // Details are placed left to right from x 0 with a 300 gap, so frame details start at
            // x 0, 900, 1800 and so on.
            var space = 300;
            var xMin = 0d;

            var doc = RhinoDoc.ActiveDoc;
            for (int i = 0; i < count; i++)
            {
                // The page is made active again for every group, because the previous pass left
                // one of its details active through SetActiveDetail.
                doc = RhinoDoc.ActiveDoc;
                pageview.SetPageAsActive();
                doc.Views.ActiveView = pageview;

                csLogger.log("Selecting " + groupName + i.ToString() + " group objects");
                var (bb, scale) = SelectGroup(groupName, i, doc);

                csLogger.log("Adding " + groupName + i.ToString() + " group detail");
                // The model extent divided by the scale, plus a 50-unit margin: a group 5000 wide
                // at scale 25 gives a detail 250 wide.
                var width = Convert.ToInt32((bb.Max.X - bb.Min.X) / scale) + 50;
                var height = Convert.ToInt32((bb.Max.Y - bb.Min.Y) / scale) + 50;

                // The two corners are the top-left at yMin + height and the bottom-right at yMin,
                // so every detail in a band starts at the same bottom edge.
                var det = pageview.AddDetailView(
groupName + i.ToString(),
                    new Point2d(xMin, yMin + height),
                    new Point2d(xMin + width, yMin),
                    DefinedViewportProjection.Top);

                pageview.SetActiveDetail(det.Id);
                // A failed zoom is only logged; the detail stays on the page.
                var vpCheck = det.Viewport.ZoomBoundingBox(bb);
                if (!vpCheck)
                    csLogger.log("Failed to zoom group " + groupName + i.ToString());

                // Viewport and object changes are committed before the projection is locked and
                // the scale is set.
                det.CommitViewportChanges();
                det.CommitChanges();
                det.DetailGeometry.IsProjectionLocked = true;
                // Sets scale model units to one page unit, so a ScaleText of 1/25 gives 25 model
                // units per page unit.
                det.DetailGeometry.SetScale(scale, doc.ModelUnitSystem, 1, doc.PageUnitSystem);
                // FindByFullPath returns the given not-found value, so the first call with -2
                // tests whether the layer exists and the second call fetches its index.
                if (doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_LAYOUT", -2) != -2)
                    det.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_LAYOUT", -1);
                else
                    csLogger.log("FAILED TO FIND LAYER 'NTL_LAYOUT' !!");
                // Commits again so that the new layer index is saved.
                det.CommitChanges();

                // design next position
                xMin = xMin + detailWidth + space;
            }
            // Leaves the page active after the loop, including when the count is zero and no
            // detail was added.
            pageview.SetPageAsActive();
            doc.Views.ActiveView = pageview;

            doc.Views.Redraw();
            
            csLogger.log(groupName + " detail views added");
        }

        private static BoundingBox ZoomOutBBox(BoundingBox _bbox, int scale)
        {
            var x = _bbox.Max.X - _bbox.Min.X;
            var y = _bbox.Max.Y - _bbox.Min.Y;
            var _scale = Convert.ToDouble(scale);
            var _max = Math.Max((x / 2) * (1 / _scale), (y / 2) * (1 / _scale));
            BoundingBox bbox = new BoundingBox(
                new Point3d(_bbox.Min - new Point3d(_max * 10, _max * 10, 0)),
                new Point3d(_bbox.Max + new Point3d(_max * 10, _max * 10, 0)));
            return bbox;
        }
        /// <summary>
        /// Selects every object whose insertGroup equals the group name plus its index, for example
        /// side2. It returns the bounding box of the group's curves and the scale read from the
        /// group's ScaleText. The scale stays 25 when there is no valid ScaleText.
        /// </summary>
        private static (BoundingBox, int) SelectGroup(string groupName, int i, RhinoDoc doc)
        {
            doc.Objects.UnselectAll();

            BoundingBox bb = BoundingBox.Empty;
            var scale = 25;
            // The last argument makes the user string match case-sensitive.
            foreach (var obj in doc.Objects.FindByUserString("insertGroup", groupName + i.ToString(), true))
            {
                if (obj.Name == "ScaleText")
                {
                    var scaleText = obj.Geometry as TextEntity;
                    // An object named ScaleText that is not a text entity is skipped entirely: it
                    // is neither selected nor measured.
                    if (scaleText == null)
                    {
                        continue;
                    }
                    var _textStr = scaleText.Text;
                    try
                    {
                        // The number after the last slash is used, so "Scale 1/50" splits into
                        // "Scale 1" and "50" and gives 50.
                        scale = Convert.ToInt16(_textStr.Split("/".ToCharArray()).Last());
                    }
                    catch
                    {
                        // On a parse failure, only the bad text is left selected and a hint is
                        // logged. This also drops the selection of group objects already visited,
                        // and the scale keeps its previous value.
                        doc.Objects.UnselectAll();
                        doc.Objects.Select(obj.Id, true, true);
                        doc.Views.Redraw();
                        csLogger.log("Please fix the format of selected text '" + _textStr + "'! For texts with 'ScaleText' name, format should be like 'Scale 1/25'");
                    }
                }
                doc.Objects.Select(obj.Id, true, true);
                // Only curves add to the box, so a group made only of texts or dimensions returns
                // BoundingBox.Empty.
                if(obj.Geometry is Curve) // do not calculate with texts or dims
                    bb.Union(obj.Geometry.GetBoundingBox(true));
            } // end foreach
            doc.Views.Redraw();
            return (bb, scale);
        }


        /// <summary>
        /// For each kind, the count is the highest numeric suffix among the insertGroup values on
        /// text dots, plus one. Example: frame0 and frame3 give 4, even when frame1 and frame2 do
        /// not exist. A suffix that is not an integer makes Convert.ToInt32 throw.
        /// </summary>
        internal static (int, int, int, int, int) getGroupCounts()
        {
            var doc = RhinoDoc.ActiveDoc;

            int frameCount = 0;

            string frameMaxStr = doc.Objects.FindByObjectType(ObjectType.TextDot)
                .Where(r => r.Attributes.GetUserString("insertGroup") != null)
                .Select(r => r.Attributes.GetUserString("insertGroup"))
                .Distinct()
                .Where(r => r.StartsWith("frame"))
                .ToList().OrderByDescending(r => Convert.ToInt32(r.Replace("frame", ""))).FirstOrDefault();

            // When no text dot carries a frame group, the count is 0 and no frame detail is added.
            frameCount = string.IsNullOrWhiteSpace(frameMaxStr) ? 0 : Convert.ToInt32(frameMaxStr.Replace("frame", "")) + 1;

            int sideCount = 0;

            string sideMaxStr = doc.Objects.FindByObjectType(ObjectType.TextDot)
                .Where(r => r.Attributes.GetUserString("insertGroup") != null)
                .Select(r => r.Attributes.GetUserString("insertGroup"))
                .Distinct()
                .Where(r => r.StartsWith("side"))
                .ToList().OrderByDescending(r => Convert.ToInt32(r.Replace("side", ""))).FirstOrDefault();
            sideCount = string.IsNullOrWhiteSpace(sideMaxStr) ? 0 : Convert.ToInt32(sideMaxStr.Replace("side", "")) + 1;

            int revSideCount = 0;

            string revSideMaxStr = doc.Objects.FindByObjectType(ObjectType.TextDot)
                .Where(r => r.Attributes.GetUserString("insertGroup") != null)
                .Select(r => r.Attributes.GetUserString("insertGroup"))
                .Distinct()
                .Where(r => r.StartsWith("revside"))
                .ToList().OrderByDescending(r => Convert.ToInt32(r.Replace("revside", ""))).FirstOrDefault();

            revSideCount = string.IsNullOrWhiteSpace(revSideMaxStr) ? 0 : Convert.ToInt32(revSideMaxStr.Replace("revside", "")) + 1;

            int isoCount = 0;

            string isoMaxStr = doc.Objects.FindByObjectType(ObjectType.TextDot)
                .Where(r => r.Attributes.GetUserString("insertGroup") != null)
                .Select(r => r.Attributes.GetUserString("insertGroup"))
                .Distinct()
                .Where(r => r.StartsWith("iso"))
                .ToList().OrderByDescending(r => Convert.ToInt32(r.Replace("iso", ""))).FirstOrDefault();

            isoCount = string.IsNullOrWhiteSpace(isoMaxStr) ? 0 : Convert.ToInt32(isoMaxStr.Replace("iso", "")) + 1;

            int topCount = 0;

            string topMaxStr = doc.Objects.FindByObjectType(ObjectType.TextDot)
                .Where(r => r.Attributes.GetUserString("insertGroup") != null)
                .Select(r => r.Attributes.GetUserString("insertGroup"))
                .Distinct()
                .Where(r => r.StartsWith("top"))
                .ToList().OrderByDescending(r => Convert.ToInt32(r.Replace("top", ""))).FirstOrDefault();

            topCount = string.IsNullOrWhiteSpace(topMaxStr) ? 0 : Convert.ToInt32(topMaxStr.Replace("top", "")) + 1;

            return (frameCount, sideCount, revSideCount, isoCount, topCount);
        }
    }
}
