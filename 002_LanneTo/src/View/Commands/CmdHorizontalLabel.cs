/*
 * Draws a level label: the user picks a reference point, or uses an option to re-pick the baseline
 * stored in settings, then picks a label point held to the reference point's height. The label is
 * a red line, yellow text giving the height above the baseline, and a white box, all placed on the
 * side of the label point set by where it lies relative to the reference point.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input.Custom;
using LanneTo.Properties;
using LanneTo.Logic.Handlers;
using System;
using System.Drawing;

namespace LanneTo.View.Commands
{
    public class CmdHorizontalLabel : Command
    {
        private static CmdHorizontalLabel _instance;
        public CmdHorizontalLabel()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdHorizontalLabel command.</summary>
        public static CmdHorizontalLabel Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndHorizontalLabel"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // User input the reference point
            Point3d referencePt;
            // The option branch asks for a baseline point and saves it; a failed baseline pick
            // just loops back, while any result other than an option or a point cancels the
            // command.
            while (true)
            {
                GetPoint getPt = new GetPoint();
                getPt.SetCommandPrompt("Select a reference point");
                getPt.AcceptNothing(false);
                // The option label shows the baseline value now stored.
                getPt.AddOption("Baseline_Z_value", Settings.Default.horizontalLabelBLval.ToString());
                var result = getPt.Get();

                if (result == Rhino.Input.GetResult.Option)
                {
                    // Get baseline point
                    var getBL = new GetPoint();
                    getBL.SetCommandPrompt("Select point for baseline");
                    getBL.AcceptNothing(false);
                    var getBlresult = getBL.Get();

                    if (getBlresult == Rhino.Input.GetResult.Point)
                    {
                        // The picked point's Y coordinate is stored, rounded by Convert.ToInt32 to
                        // the nearest integer with ties to even, so 1234.5 becomes 1234.
                        Settings.Default.horizontalLabelBLval = Convert.ToInt32(getBL.Point().Y);
                        Settings.Default.Save();
                    }
                    else continue;
                }
                else if (result == Rhino.Input.GetResult.Point)
                {
                    referencePt = getPt.Point();
                    break;
                }
                else return Result.Cancel;
            }
            


            GetPoint getLabelPt = new GetPoint();
            // The pick is held on a line at the reference point's Y, so the label point keeps that
            // height and only its X comes from the user.
            getLabelPt.Constrain(new Line( // Constrain Horizontal movement
                new Point3d(-99999, referencePt.Y, 0), 
                new Point3d(99999, referencePt.Y, 0)));

            getLabelPt.SetCommandPrompt("Select label point");
            getLabelPt.AcceptNothing(false);
            var getLabelResult = getLabelPt.Get();

            // Any result other than a point ends with Failure and adds nothing to the document.
            if (getLabelResult != Rhino.Input.GetResult.Point) return Result.Failure;
            var labelPt = getLabelPt.Point();

            // Add a label
            addHorizontalLabel(labelPt, referencePt, doc);

            return Result.Success;
        }

        private void addHorizontalLabel(Point3d labelPt, Point3d pt, RhinoDoc doc)
        {
            // When the label point is right of the reference point, the line, text justification
            // and box all flip to the negative-X side of the label point.
            var dbToRight = pt.X < labelPt.X;

            // For example, a label point at Y 2500 and a baseline of 1000 give value 1500 and the
            // text "1500 ab. BL".
            double value = labelPt.Y - Settings.Default.horizontalLabelBLval;
            var lblText = Convert.ToInt32(value).ToString() + " ab. BL";

            // The measured text size at height 3 sets the line length and the box position.
            var (labelLength, labelHeight) = csStructureLabelingHandler.getTextLengthHeightInMM(lblText, 3);

            // The line runs 260 units past the text length; text 40 long gives a 300-long line.
            var extensionLength = labelLength + 260;

            var labelCrv = new Line(labelPt, labelPt + new Point3d(extensionLength, 0, 0)).ToNurbsCurve();
            if (dbToRight) labelCrv = new Line(labelPt, labelPt + new Point3d(-extensionLength, 0, 0)).ToNurbsCurve();

            doc.Objects.AddCurve(labelCrv, new Rhino.DocObjects.ObjectAttributes()
            {
                ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject,
                ObjectColor = Color.Red,
                PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromObject,
                PlotColor = Color.Red,
            });


            // Add text
            var textPlane = new Plane(labelPt + new Point3d(0, 18, 0), Vector3d.XAxis, Vector3d.YAxis);
            // The text plane sits 18 units above the label point; its bottom corner is anchored
            // there, away from the line's far end.
            Rhino.Geometry.TextJustification justification = TextJustification.BottomLeft;
            if (dbToRight) { justification = TextJustification.BottomRight; }

            doc.Objects.AddText(lblText, textPlane, 3, "Arial Regular", false, false, justification, new Rhino.DocObjects.ObjectAttributes()
            {
                ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject,
                ObjectColor = Color.Yellow,
                PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromObject,
                PlotColor = Color.Yellow,
            });

            // Add text for bottom level
            var bottomLevelCrv = new Polyline(new Point3d[] {
                labelPt + new Point3d(labelLength + 20,18 ,0),
                labelPt + new Point3d(labelLength + 120,18 ,0),
                labelPt + new Point3d(labelLength + 120,45 ,0),
                labelPt + new Point3d(labelLength + 20,45 ,0),
                labelPt + new Point3d(labelLength + 20,18 ,0),
            }).ToNurbsCurve();

            // The closed five-point outline above spans X from labelLength+20 to labelLength+120
            // and Y from 18 to 45 from the label point, a 100 by 27 box just past the text. Here
            // it is rebuilt with negated X offsets.
            if (dbToRight) bottomLevelCrv = new Polyline(new Point3d[] {
                labelPt + new Point3d(-(labelLength + 20),18 ,0),
                labelPt + new Point3d(-(labelLength + 120),18 ,0),
                labelPt + new Point3d(-(labelLength + 120),45 ,0),
                labelPt + new Point3d(-(labelLength + 20),45 ,0),
                labelPt + new Point3d(-(labelLength + 20),18 ,0),
            }).ToNurbsCurve();

            doc.Objects.AddCurve(bottomLevelCrv, new Rhino.DocObjects.ObjectAttributes()
            {
                ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject,
                ObjectColor = Color.White,
                PlotColorSource = Rhino.DocObjects.ObjectPlotColorSource.PlotColorFromObject,
                PlotColor = Color.White,
            });

        }
    }
}
