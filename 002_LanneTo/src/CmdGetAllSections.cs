/*
 * Rhino command that opens the section form without blocking, plus static helpers that save
 * sections in batches. Each helper builds one reference line per position or plane, sets the
 * shared static CmdSaveSection.axisInput (and, for custom planes, customViewName and the viewport
 * construction plane), then calls CmdSaveSection.run. Because these are shared statics, each loop
 * iteration sets them again before every run call. Every helper returns true, including on an
 * empty list.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Display;
using Rhino.DocObjects.Tables;
using LanneTo.Logic;
using LanneTo.Logic.Objects;

namespace LanneTo
{
    [CommandStyle(Style.ScriptRunner)]
    public class CmdGetAllSections : Command
    {
        static CmdGetAllSections _instance;
        public CmdGetAllSections()
        {
            _instance = this;
        }
        public static CmdGetAllSections Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndGetAllSections"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var z = new FormGetAllSections();
            z.TopMost = true;
            z.BringToFront();
            // Show returns immediately, so Success is reported while the form is still open.
            z.Show();
            
            return Result.Success;
        }

        internal static bool saveCustomSections(List<(Plane, string, List<Guid>, string)> planesGuids, string scaleText, ref csDrawingData drawingData)
        {
            var activeDoc = Rhino.RhinoDoc.ActiveDoc;
            // The current construction plane is captured before the loop so it can be passed to
            // run and restored after each plane.
            Plane previousConstructionPlane = activeDoc.Views.ActiveView.ActiveViewport.GetConstructionPlane().Plane;
            foreach ((Plane, string, List<Guid>, string) plane in planesGuids)
            {
                
                // drawingData is passed by ref and overwritten for every plane, so after the loop
                // it holds the last tuple's Item4.
                drawingData.PlanarRefPartID = plane.Item4;
                activeDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(plane.Item1);
                activeDoc.Views.Redraw();

                // Reference line from the plane origin 10 units along its X axis; origin (0,0,0)
                // with XAxis (1,0,0) gives (0,0,0)-(10,0,0).
                Line normalLine = new Line(plane.Item1.Origin, plane.Item1.Origin + plane.Item1.XAxis * 10);

                CmdSaveSection.axisInput = plane.Item2;

                CmdSaveSection.customViewName = plane.Item2;
                // Only "Y" is split by side: an OriginY of 5 gives "Y", while 0 or -5 gives "Y-".
                // axisInput keeps the unsplit label.
                if (CmdSaveSection.customViewName == "Y")
                {
                    CmdSaveSection.customViewName = plane.Item1.OriginY > 0 ? "Y" : "Y-";
                }

                CmdSaveSection.run(normalLine, scaleText, plane.Item3, previousConstructionPlane, drawingData);
                
                // The plane is restored after each run, so the next plane starts from the same
                // viewport state.
                activeDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(previousConstructionPlane);
                
                
            }
            return true;
        }

        internal static bool saveXSections(List<int> posList, string scaleText, List<Guid> toCheckGuids = null)
        {
            foreach (var pos in posList)
            {
                        
                // X section at x = pos, along Y from -10000 to 10000; pos 500 gives
                // (500,-10000,0)-(500,10000,0).
                Line normalLine = new Line(new Point3d(pos, -10000, 0), new Point3d(pos, 10000, 0));
                
                CmdSaveSection.axisInput = "X";
                CmdSaveSection.run(normalLine, scaleText, toCheckGuids);
            }
            return true;
        }

        internal static bool saveYSections(List<int> posList, string scaleText, List<Guid> toCheckGuids)
        {
            foreach (var pos in posList)
            {
                
                // Y section at y = pos, spanning X from -10000 to 10000 at z = 0.
                Line normalLine = new Line(new Point3d(- 10000, pos, 0), new Point3d( 10000, pos, 0));
                
                CmdSaveSection.axisInput = "Y";
                CmdSaveSection.run(normalLine, scaleText, toCheckGuids);
            }
            return true;
        }

        internal static bool saveZSections(List<int> posList, string scaleText, List<Guid> toCheckGuids)
        {
            foreach (var pos in posList)
            {
                        
                // Z section at height z = pos, along Y with x fixed at 0.
                Line normalLine = new Line(new Point3d(0, -10000, pos), new Point3d(0, 10000, pos));
                
                CmdSaveSection.axisInput = "Z";
                CmdSaveSection.run(normalLine, scaleText, toCheckGuids);
            }
            return true;
        }

    }
}
