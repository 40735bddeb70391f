/*
 * Places linear dimensions interactively, from picked points to the closest curve on a chosen
 * reference layer. RunCommand makes the dimensions layer current and asks for CL, FR, REF or none,
 * storing the choice in the document strings. It then loops over point picks. For each pick,
 * csMethods.PointClosestObject finds the nearest point on that layer's curves, and RunFixDimCmd
 * draws the dimension through the _Dim script and rebuilds its plane and locations.
 */
using MoreLinq;
using LanneTo.Logic.Extensions;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo
{
    [System.Runtime.InteropServices.Guid("dd3d8e06-d755-4c81-81c1-3f6510d95389")]
    [CommandStyle(Rhino.Commands.Style.ScriptRunner)]
    public class CmdManuelDimension : Command
    {
        private static CmdManuelDimension _instance;
        public CmdManuelDimension()
        {
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdManuelDimension Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndManuelDimension"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // This is kept so that the prior current layer can be set again on the paths that
            // restore it.
            var layerIndexPrior = doc.Layers.CurrentLayer;
            doc.Layers.SetCurrentLayerIndex(doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1), true);
            RhinoObject[] clObjects = null;
            // Only curve geometry is kept, and each array stays null when FindByLayer returns
            // null.
            if (doc.Objects.FindByLayer("NTL_CENTER") != null)
                clObjects = doc.Objects.FindByLayer("NTL_CENTER").Where(o => o.Geometry is Curve).ToArray();
            RhinoObject[] refObjects = null;
            if (doc.Objects.FindByLayer("NTL_REFERENCE") != null)
                refObjects = doc.Objects.FindByLayer("NTL_REFERENCE").Where(o => o.Geometry is Curve).ToArray();
            RhinoObject[] frObjects = null;
            if (doc.Objects.FindByLayer("NTL_FRAMES") != null)
                frObjects = doc.Objects.FindByLayer("NTL_FRAMES").Where(o => o.Geometry is Curve).ToArray();

            // The choice is stored per document and offered as the default on the next run. A
            // first run defaults to CL.
            var lastRefSelected = doc.Strings.GetValue("ManualDimRef");
            if (lastRefSelected == null) lastRefSelected = "CL";

            var strList = new List<string> { "CL", "FR", "REF", "none" };

            var go = new GetOption();
            foreach (var str in strList)
                go.AddOption(str);

            go.SetCommandPrompt("Please select reference layer");

            go.SetCommandPromptDefault(lastRefSelected);
            GetResult res = go.Get();

            var refLayer = lastRefSelected;

            if (res == GetResult.Option)
            {
                refLayer = go.Option().EnglishName;
            }
            else if (res == GetResult.String)
            {
                // Typed text is accepted as it is, so short forms such as F or r reach the
                // matching below.
                refLayer = go.StringResult();
            }

            doc.Strings.SetString("ManualDimRef", refLayer);

            RhinoObject[] selectedObj = null;
            // Text that matches no form leaves selectedObj null. Unless it is a none form, the
            // command then ends with the message below.
            if (refLayer == "CL")
            {
                selectedObj = clObjects;
            }
            else if (refLayer == "F" || refLayer == "f" || refLayer == "FR")
            {
                selectedObj = frObjects;
            }
            else if (refLayer == "R" || refLayer == "r" || refLayer == "REF")
            {
                selectedObj = refObjects;
            }
            // When disableOsnapAtMD is set, the DisableOsnap script runs with option E before each
            // point pick and with option D before each dimension.
            if (Settings.Default.disableOsnapAtMD) RhinoApp.RunScript("_DisableOsnap E enter", false);

            if (refLayer == "none" || refLayer == "n" || refLayer == "N")
            {
                // This repeats the dim command until RunScript returns false, at most 1000 times.
                for (int i = 0; i < 1000; i++)
                {
                    var isCanceled = RhinoApp.RunScript("dim ", true);
                    if (isCanceled == false) { break; }
                }
                doc.Layers.SetCurrentLayerIndex(layerIndexPrior.Index, true);
            }
            else
            {
                if (selectedObj == null || selectedObj.Count() == 0)
                {
                    csLogger.msgBox("Couldn't find any objects assigned to selected layer!");
                    return Result.Cancel;
                }

                Point3d getPt = new Point3d();
                // The first pick comes after the empty-layer check. A pick that does not succeed
                // restores the prior layer and returns its result.
                Result pointResult = RhinoGet.GetPoint("Select point", true, out getPt);
                if (pointResult != Result.Success)
                {
                    doc.Layers.SetCurrentLayerIndex(layerIndexPrior.Index, true);
                    return pointResult;
                }


                (Point3d Item1, double Item2) result;
                result = csMethods.PointClosestObject(getPt, selectedObj);
                Point3d pt1 = result.Item1;
                double pt = result.Item2;

                if (Settings.Default.disableOsnapAtMD) RhinoApp.RunScript("_DisableOsnap D enter", false);

                RunFixDimCmd(getPt, pt1);

                // The loop allows up to 100 more dimensions and ends early only when a pick does
                // not succeed.
                for (int i = 0; i < 100; i++)
                {
                    if (Settings.Default.disableOsnapAtMD) RhinoApp.RunScript("_DisableOsnap E enter", false);

                    pointResult = RhinoGet.GetPoint("Select point", true, out getPt);
                    if (pointResult != Result.Success)
                    {
                        doc.Layers.SetCurrentLayerIndex(layerIndexPrior.Index, true);
                        return pointResult;
                    }

                    result = csMethods.PointClosestObject(getPt, selectedObj);
                    pt1 = result.Item1;
                    pt = result.Item2;

                    if (Settings.Default.disableOsnapAtMD) RhinoApp.RunScript("_DisableOsnap D enter", false);

                    RunFixDimCmd(getPt, pt1);
                }
            }
            return Result.Success;
        }

        private void RunFixDimCmd(Point3d pt, Point3d closesPt)
        {
            var doc = RhinoDoc.ActiveDoc;
            // Objects added by the script get serial numbers from this value up to the value read
            // afterwards, so that range finds what _Dim created.
            var preDimSerial = RhinoObject.NextRuntimeSerialNumber;

            // Point3d.ToString writes comma-separated coordinates, which the script takes as the
            // two points.
            RhinoApp.RunScript($"_Dim {pt.ToString()} {closesPt.ToString()}", false);

            // Get new objects added after command was run
            var postDimSerial = RhinoObject.NextRuntimeSerialNumber; //The next objects to be added will have id larger than this
            var rhObjectList = new List<RhinoObject>();
            for (uint i = preDimSerial; i < postDimSerial; i++)
            {
                var obj = doc.Objects.Find(i);
                if (obj != null) rhObjectList.Add(obj);
            }

            if (rhObjectList.Count == 0) return;

            // Any failure in this block is swallowed, including the case where the first new
            // object is not a linear dimension. The dimension then stays as _Dim drew it.
            try
            {
                var dimObj = rhObjectList[0] as LinearDimensionObject;
                var dimGeometry = dimObj.AnnotationGeometry as LinearDimension;
                dimGeometry.Get3dPoints(out var def, out var ext1, out var ext2, out var ext3, out var ext4, out var vec);

                // The dimension counts as vertical when the X values differ by less than 0.1. For
                // example, def.X 5.00 and ext1.X 5.05 differ by 0.05, so this branch runs.
                var isItVertical = Math.Abs(def.X - ext1.X) < 0.1;
                if (isItVertical)            
                {
                    // X and Y are swapped here, so a def of (5, 20) becomes the 2D point (20, 5).
                    var point2d1 = new Point2d(def.Y, def.X);
                    var point2d2 = new Point2d(vec.Y, vec.X);                   
                    var point2d3 = new Point2d(ext1.Y, point2d2.Y-1);
                    var planeCurr = new Plane(Point3d.Origin, dimGeometry.Plane.XAxis, dimGeometry.Plane.YAxis);
                    // For axes lying in the world XY plane, the rotation negates both axes.
                    // Negating X again then leaves X unchanged and Y reversed.
                    planeCurr.Rotate(Math.PI, Vector3d.ZAxis, Point3d.Origin);
                    
                    planeCurr = new Plane(planeCurr.Origin,-planeCurr.XAxis, planeCurr.YAxis);
                    dimGeometry.Plane = planeCurr;
                    dimGeometry.SetLocations(point2d1, point2d3, point2d2);
                }
                else 
                {
                    // The plane moves to the world origin with its axes kept. The second location
                    // takes ext1.X and a Y one unit below vec.Y.
                    dimGeometry.Plane = new Plane(Point3d.Origin, dimGeometry.Plane.XAxis, dimGeometry.Plane.YAxis);
                    dimGeometry.SetLocations(new Point2d(def), new Point2d(ext1.X, vec.Y - 1), new Point2d(vec));
                }

                // Only the Imperial setting rewrites the text through ToInchDim.
                if (Settings.Default.measurementSystem == "Imperial") dimGeometry.Text = dimGeometry.Text.ToInchDim();

                doc.Objects.Replace(rhObjectList[0].Id, dimGeometry);
                doc.Views.Redraw();
            }
            catch { }
        }
    }
}
