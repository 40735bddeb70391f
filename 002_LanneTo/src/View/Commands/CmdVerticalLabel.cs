/*
 * Adds dimensions from picked points to curves on layer NTL_CENTER, each with a white rectangle
 * drawn beside its text. RunCommand makes NTL_DRAFTING_::NTL_DIMENSIONS current, gathers the
 * center curves, and then repeats the cycle of pick, closest point and putDimWithThicknessRect
 * once, plus up to 100 more times. A cancelled pick restores the former layer and returns.
 * putDimWithThicknessRect creates the dimension by running _Dim as a script, finds it by runtime
 * serial number, and hands a rectangle outline to addThkRectToDoc.
 */
using LanneTo.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Linq;

namespace LanneTo.View.Commands
{
    /// <summary>
    /// Vertical Label command
    /// </summary>
    [Rhino.Commands.CommandStyle(Rhino.Commands.Style.ScriptRunner)]
    public class CmdVerticalLabel : Command
    {
        static CmdVerticalLabel _instance;
        public CmdVerticalLabel()
        {
            _instance = this;
        }

        ///<summary>The only instance of the VerticalLabel command.</summary>
        public static CmdVerticalLabel Instance => _instance;

        public override string EnglishName => "ndVerticalLabel";

        /// <summary>
        /// The ScriptRunner style on the class is what allows RhinoApp.RunScript to run commands
        /// from inside this command.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
                // The former layer is saved so that a failed pick can make it current again.
                Layer oldCurrentLayer = doc.Layers.CurrentLayer;
                // FindByFullPath returns -1 when this layer path does not exist.
                doc.Layers.SetCurrentLayerIndex(doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS",-1), true);
                RhinoObject[] centerObjs=null;
                // Only curve objects on NTL_CENTER count; having none ends the command with
                // Failure before any point is picked.
                if(doc.Objects.FindByLayer("NTL_CENTER")!=null)
                    centerObjs=doc.Objects.FindByLayer("NTL_CENTER")
                               .Where(o=> o.Geometry is Curve)
                               .ToArray();
                if (centerObjs == null||centerObjs.Count()==0)
                {
                    csLogger.msgBox("Couldn't find any objects assigned to selected layer!");
                    return Result.Failure;
                }
                Point3d pt = new Point3d();
                Result getPt = RhinoGet.GetPoint("Select point", true, out pt);
                
                if (getPt != Result.Success)
                {
                    doc.Layers.SetCurrentLayerIndex(oldCurrentLayer.Index, true);
                    return getPt;
                }
                // The point from csMethods.PointClosestObject becomes the dimension's second end;
                // dist is not read.
                var (closestPtOnObjs, dist) = csMethods.PointClosestObject(pt, centerObjs);
                 
                if (Settings.Default.disableOsnapAtMD)////.Item1 all the time in this command... means endpoint closest pt in polyline
                    RhinoApp.RunScript("_DisableOsnap D enter", false);
                 
                putDimWithThicknessRect(pt, closestPtOnObjs);


                // Up to 100 further dimensions follow the first, so one run places at most 101.
                // Escape or any failed pick ends the run earlier.
                for (int i = 0; i < 100; i++) //wtf is this 100 ... center tube crashes, default while didn't work.
                {
                    if (Settings.Default.disableOsnapAtMD)
                        RhinoApp.RunScript("_DisableOsnap E enter", false);

                    getPt = RhinoGet.GetPoint("Select point", true, out pt);
                    // A cancelled pick is the normal way out: the former layer becomes current
                    // again and the pick result is returned.
                    if (getPt != Result.Success)
                    {
                        doc.Layers.SetCurrentLayerIndex(oldCurrentLayer.Index, true);
                        return getPt;
                    }

                    (closestPtOnObjs, dist) = csMethods.PointClosestObject(pt, centerObjs);
                     
                    if (Settings.Default.disableOsnapAtMD)////.Item1 all the time in this command... means endpoint closest pt in polyline
                        RhinoApp.RunScript("_DisableOsnap D enter", false);
                     
                    putDimWithThicknessRect(pt, closestPtOnObjs);
                }


            return Result.Success;
        }
        private void putDimWithThicknessRect(Point3d pt,Point3d closesPt)
        {
            var doc = RhinoDoc.ActiveDoc;
            // NextRuntimeSerialNumber is the number the next new object receives. Every object the
            // _Dim script creates therefore has a number from currRtSrlNr up to, but excluding,
            // endRtSrlNr.
            var currRtSrlNr = RhinoObject.NextRuntimeSerialNumber;
            RhinoApp.RunScript("_Dim " + pt.ToString() + " " + closesPt.ToString(), false);
            var endRtSrlNr = RhinoObject.NextRuntimeSerialNumber;


            // For example, 500 before and 503 after give Range(500, 3), which covers serials 500,
            // 501 and 502. Find returns null for any of these not in the document, and those
            // entries are dropped.
            var rtSrlRange = Enumerable.Range((int)currRtSrlNr, (int)(endRtSrlNr - currRtSrlNr));
            var addedRhObjs = rtSrlRange.Select(s => doc.Objects.Find((uint)s)).Where(o => o != null).ToList();
            // No new object means _Dim created nothing, so no rectangle is drawn.
            if (addedRhObjs.Count == 0)
                return;

            // The first new object is taken as the dimension and must be a LinearDimensionObject.
            var rhDim = addedRhObjs[0] as LinearDimensionObject;
            // IsParallelTo returns 1 or -1 for parallel or antiparallel vectors and 0 otherwise,
            // so this flag is true only when the dimension plane's Y axis does not lie along world
            // Y.
            bool isNewDimVertical = rhDim.AnnotationGeometry.Plane.YAxis.IsParallelTo(Vector3d.YAxis)==0;

            (rhDim.AnnotationGeometry as LinearDimension).Get3dPoints(out Point3d dimPt1, out Point3d dimPt2, out Point3d textPos, out Point3d extPt1, out Point3d extPt2, out Point3d arrowdir);
            // These comparisons of the text position with closesPt decide on which side of the
            // text the rectangle goes.
            bool textIsAboveDimPt= textPos.Y>closesPt.Y;
            bool textIsAtRight = textPos.X>closesPt.X;

 
            
            // In this branch the rectangle is 94 units along X and 27 along Y, and its first
            // corner sits 40 in X and 20 in Y from the text. In all eight cases both the offset
            // and the outline head toward closesPt. For example, text at (200,100,0), above and to
            // the right of closesPt, gives corners (160,80), (66,80), (66,53) and (160,53), then
            // back to (160,80).
            if (isNewDimVertical)
            {
                    if (textIsAboveDimPt)
                    {
                        Point3d newPoint1;
                        Point3d newPoint2, newPoint3, newPoint4;

                        if (textIsAtRight)
                        {
                            newPoint1 = textPos + new Point3d(-40, -20, 0);
                            newPoint2 = newPoint1 + new Point3d(-94, 0, 0);
                            newPoint3 = newPoint2 + new Point3d(0, -27, 0);
                            newPoint4 = newPoint3 + new Point3d(94, 0, 0);
                        }
                        else
                        {
                            newPoint1 = textPos + new Point3d(40, -20, 0);
                            newPoint2 = newPoint1 + new Point3d(94, 0, 0);
                            newPoint3 = newPoint2 + new Point3d(0, -27, 0);
                            newPoint4 = newPoint3 + new Point3d(-94, 0, 0);
                        }
                        addThkRectToDoc(new Point3d[] { newPoint1, newPoint2, newPoint3, newPoint4 , newPoint1 }, doc);
                    }
                    else
                    {
                        Point3d newPoint1;
                        Point3d newPoint2, newPoint3, newPoint4;

                        if (textIsAtRight)
                        {
                            newPoint1 = textPos + new Point3d(-40, 20, 0);
                            newPoint2 = newPoint1 + new Point3d(-94, 0, 0);
                            newPoint3 = newPoint2 + new Point3d(0, 27, 0);
                            newPoint4 = newPoint3 + new Point3d(94, 0, 0);
                        }
                        else
                        {
                            newPoint1 = textPos + new Point3d(40, 20, 0);
                            newPoint2 = newPoint1 + new Point3d(94, 0, 0);
                            newPoint3 = newPoint2 + new Point3d(0, 27, 0);
                            newPoint4 = newPoint3 + new Point3d(-94, 0, 0);
                        }
                        addThkRectToDoc(new Point3d[] { newPoint1, newPoint2, newPoint3, newPoint4, newPoint1 }, doc);
                    }
            }
            else
            {
                    // Here the rectangle is turned: 27 units along X and 94 along Y, with its
                    // first corner 20 in X and 40 in Y from the text.
                    if (textIsAtRight)
                    {
                        Point3d newPoint1;
                        Point3d newPoint2, newPoint3, newPoint4;

                        if (textIsAboveDimPt)
                        {
                            newPoint1 = textPos + new Point3d(-20, -40, 0);
                            newPoint2 = newPoint1 + new Point3d(0, -94, 0);
                            newPoint3 = newPoint2 + new Point3d(-27, 0, 0);
                            newPoint4 = newPoint3 + new Point3d(0, 94, 0);
                        }
                        else
                        {
                            newPoint1 = textPos + new Point3d(-20, 40, 0);
                            newPoint2 = newPoint1 + new Point3d(0, 94, 0);
                            newPoint3 = newPoint2 + new Point3d(-27, 0, 0);
                            newPoint4 = newPoint3 + new Point3d(0, -94, 0);
                        }
                        addThkRectToDoc(new Point3d[] { newPoint1, newPoint2, newPoint3, newPoint4 , newPoint1}, doc);


                    }
                    else
                    {
                        Point3d newPoint1;
                        Point3d newPoint2, newPoint3, newPoint4;

                        if (textIsAboveDimPt)
                        {
                            newPoint1 = textPos + new Point3d(20, -40, 0);
                            newPoint2 = newPoint1 + new Point3d(0, -94, 0);
                            newPoint3 = newPoint2 + new Point3d(27, 0, 0);
                            newPoint4 = newPoint3 + new Point3d(0, 94, 0);
                        }
                        else
                        {
                            newPoint1 = textPos + new Point3d(20, 40, 0);
                            newPoint2 = newPoint1 + new Point3d(0, 94, 0);
                            newPoint3 = newPoint2 + new Point3d(27, 0, 0);
                            newPoint4 = newPoint3 + new Point3d(0, -94, 0);
                        }
                        addThkRectToDoc(new Point3d[] { newPoint1, newPoint2, newPoint3, newPoint4 , newPoint1}, doc);


                    }
            }

           
        }
        /// <summary>
        /// The callers repeat the first point at the end, so the polyline is closed. The curve is
        /// added with a white display colour and a white plot colour, both taken from the object
        /// itself.
        /// </summary>
        private void addThkRectToDoc(Point3d[] points,RhinoDoc doc)
        {
            var polyLn = new Polyline(points).ToNurbsCurve();
            doc.Objects.AddCurve(polyLn, new ObjectAttributes() { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.White , PlotColorSource = ObjectPlotColorSource.PlotColorFromObject, PlotColor = System.Drawing.Color.White });
        }
    }
}
