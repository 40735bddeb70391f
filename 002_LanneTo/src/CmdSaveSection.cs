/*
 * Cuts model geometry with a plane taken from a picked or given line, adds the resulting curves
 * and points to the document, flattens them into world XY, adds a generated scale diagram, exports
 * both to a .3dm file and then deletes these temporary objects. RunCommand (interactive) and run
 * (called with a preset line) both go GetSectionGuids, GetScaleDiagram, MapToXY, ExportSection in
 * that order. The steps share static state: GetCutterPlane sets cutterPlane and FilenameAxis,
 * which the diagram and the file name depend on, so the cut must be found before the diagram is
 * built. filename is derived from the cut position and reused for the export path and the diagram
 * labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.DocObjects;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using Rhino.Input;

namespace LanneTo
{
    /// <summary>
    /// The ScriptRunner style is what allows ExportSection to run _-Export, SetView and Zoom
    /// through RhinoApp.RunScript from inside this command.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdSaveSection : Command
    {
        static CmdSaveSection _instance;
        public CmdSaveSection()
        {
            _instance = this;
        }

        /// <summary>
        /// Returns the most recently constructed instance; it stays null until the command object
        /// is created.
        /// </summary>
        public static CmdSaveSection Instance => _instance;

        /// <summary>
        /// Name typed at the Rhino command line.
        /// </summary>
        public override string EnglishName => "ndSaveSection";

        /// <summary>
        /// Scale text that replaces the Scale setting when not empty; RunCommand clears it and run
        /// sets it from its argument.
        /// </summary>
        static string _scaleText = "";
        /// <summary>
        /// Cutting plane set by GetSectionGuids and read by the intersection tests, the file naming
        /// and MapToXY.
        /// </summary>
        internal static Plane cutterPlane;
        /// <summary>
        /// Export name without extension, such as CL_1250_STB, a FR name, Z_3200 or a custom view
        /// name; SetScaleTexts also chooses the diagram labels from it.
        /// </summary>
        internal static string filename;
        /// <summary>
        /// One of "X", "Y", "Y-", "Z" or the custom view name; it chooses both the diagram
        /// generator and the naming rule.
        /// </summary>
        internal static string FilenameAxis = "";
        /// <summary>
        /// "X", "Y", "Z" or "Custom" forces the plane type in GetCutterPlane; any other value,
        /// including empty, lets the plane be inferred from the view and the line.
        /// </summary>
        internal static string axisInput = "";
        internal static string customViewName;
        /// <summary>
        /// Line.Unset makes GetCutterPlane prompt for a line; only the start point and the
        /// direction are used.
        /// </summary>
        internal static Line cutterLine;

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Resetting these forces a fresh line prompt, the Scale setting and plane inference,
            // instead of values left behind by an earlier run call.
            cutterLine = Line.Unset;
            _scaleText = "";
            axisInput = "";
            csScaleDiagGenerator.clipHeight = 0;
            // Must come before GetScaleDiagram because it sets cutterPlane and FilenameAxis; it
            // throws if the user cancels the line prompt, which ends the command here.
            List<Guid> sectionGuids = GetSectionGuids(doc);

            csLogger.log("Mapping objects to XY plane");
            csLogger.log("Getting scale diagram");
            var diagGuids = GetScaleDiagram();
            // Flattening happens after the diagram is built and before export, so the exported
            // section lies in world XY together with the diagram.
            MapToXY(sectionGuids);
            
            csLogger.log("Exporting section");
            // A fresh csDrawingData is what gets written into the file notes during export.
            ExportSection(sectionGuids, diagGuids, doc, new csDrawingData());
            doc.Views.Redraw();
            return Result.Success;
        }

        /// <summary>
        /// Non-interactive variant: the line and scale come from the caller, while axisInput and
        /// customViewName keep whatever the caller set, since only RunCommand clears them.
        /// toCheckGuids limits which objects are cut; drawingData may be null, in which case the
        /// export runs without notes (see ExportSection).
        /// </summary>
        internal static void run(Rhino.Geometry.Line _cutterline, string scaleText, List<Guid> toCheckGuids = null, Plane prePlane = default, csDrawingData drawingData = null)
        {
            cutterLine = _cutterline;
            _scaleText = scaleText;
            var doc = RhinoDoc.ActiveDoc;

            csScaleDiagGenerator.clipHeight = 0;
            List<Guid> sectionGuids = GetSectionGuids(doc, toCheckGuids);

            csLogger.log("Mapping objects to XY plane");
            csLogger.log("Getting scale diagram");
            // A zero-initialized Plane means no preset; otherwise the construction plane is set
            // after the cut has already been found, so it plays no part in GetCutterPlane here,
            // only in the steps after it.
            if (prePlane != default(Plane))
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(prePlane);
            var diagGuids = GetScaleDiagram();

            if(toCheckGuids != null)
            {
                // Only for a limited object set, the diagram objects are handed to
                // CmdGetPartSections.reArrangeScaleObjs with the cut results and filename; the
                // array is passed by ref, so the ids are read back from it afterwards.
                var rObjs = diagGuids.Select(r => (new ObjRef(r)).Object()).ToArray();
                CmdGetPartSections.reArrangeScaleObjs(ref rObjs, sectionGuids.Select(r => new ObjRef(r)).ToList(), filename, LanneTo.Properties.Settings.Default.getPartSectionsRefLine);
                diagGuids = rObjs.Select(r => r.Id).ToList();
            }

            MapToXY(sectionGuids);
            csLogger.log("Exporting section");
            ExportSection(sectionGuids, diagGuids, doc, drawingData);
            doc.Views.Redraw();
        }

        /// <summary>
        /// Selects the cut results and diagram objects, frames them in a top view and exports the
        /// selection, then deletes every one of these objects, since they were added only for this
        /// export.
        /// </summary>
        internal static void ExportSection(List<Guid> guids, List<Guid> scaleGuids, RhinoDoc doc, csDrawingData drawingData)
        {
            doc.Objects.UnselectAll();
            foreach(var guid in guids)
                doc.Objects.Select(guid, true, true);

            foreach(var guid in scaleGuids)
                doc.Objects.Select(guid, true, true);

            doc.Views.Redraw();

            // The path is plain concatenation: dir, the section system with spaces turned into
            // underscores, a separator, filename and ".3dm". System "Main Deck" with filename
            // "CL_1250_STB" gives dir + "Main_Deck" + separator + "CL_1250_STB.3dm", so dir has to
            // carry its own trailing separator.
            var dir = CmdMake2dAuto.getFilePath();
            // May open the section system picker if none has been chosen yet.
            var sectionSystem = ControlSectionSystem();
            // Top view and zoom extents frame the flattened XY geometry; the results of these two
            // scripts are not checked.
            var viewOK = RhinoApp.RunScript("setview _w top", true);
            var presentOK = RhinoApp.RunScript("zoom _e", true);
            
            // The document notes are replaced only for the export and are restored in finally. For
            // example, notes "abc" become "#LanneToDataStart#...#LanneToDataEnd#" in the file
            // and "abc" again afterwards.
            var prevNotes = RhinoDoc.ActiveDoc.Notes;
            bool ok;
            
            try
            {
                RhinoDoc.ActiveDoc.Notes = "#LanneToDataStart#" + drawingData.ToString() + "#LanneToDataEnd#";
                // If drawingData.ToString() throws, including when drawingData is null, the catch
                // runs a second export without SaveNotes; the finally restores the notes in both
                // cases.
                ok = RhinoApp.RunScript(string.Format("_-Export SaveNotes=Yes \"{0}\" Enter", dir + sectionSystem.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + filename + ".3dm"), true);
            } 
            catch
            {
                ok = RhinoApp.RunScript(string.Format("_-Export \"{0}\"", dir + sectionSystem.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + filename + ".3dm"), true);
            }
            finally
            {
                RhinoDoc.ActiveDoc.Notes = prevNotes;
            }

            // Diagram objects are removed after the export; their user strings are deleted and
            // committed before the object itself is deleted.
            foreach(var guid in scaleGuids)
            {
                var o = (new ObjRef(guid)).Object();
                if(o != null)
                {
                    o.Attributes.DeleteUserString("PLK");
                    o.Attributes.DeleteUserString("NPCurveGuid");
                    o.CommitChanges();
                }
                doc.Objects.Delete(new ObjRef(guid), true, true);
            }

            // The cut results are removed the same way, so no temporary section geometry stays in
            // the document.
            foreach (var guid in guids)
            {
                var o = (new ObjRef(guid)).Object();
                if(o != null)
                {
                    o.Attributes.DeleteUserString("PLK");
                    o.Attributes.DeleteUserString("NPCurveGuid");
                    o.CommitChanges();
                }
                doc.Objects.Delete(new ObjRef(guid), true, true);
            }

            // ok reflects only the RunScript return value of whichever export ran.
            if(ok) csLogger.log("Section successfully saved.");
            else csLogger.log("Failed to save section!");
        }

        /// <summary>
        /// Returns the stored section system, treating the literal "empty" as unset. In that case
        /// it opens the picker and reads the setting again; if the picker is cancelled the setting
        /// stays "empty" and that text becomes the folder name.
        /// </summary>
        static string ControlSectionSystem()
        {
            string sectionSys = LanneTo.Properties.Settings.Default.sectionSystem;
            if(sectionSys != "empty")
                return sectionSys;
            else
            {
                CmdSelectSectionSystem.selectSectionSystem();
                return LanneTo.Properties.Settings.Default.sectionSystem;
            }
        }

        /// <summary>
        /// Builds the scale diagram for the current cut and returns its object ids. filename is set
        /// first because InsertBlockForSection takes it; the objects that call returns are deleted
        /// at once, genObjects is cleared, and the generator matching FilenameAxis fills it again
        /// from the settings values.
        /// </summary>
        internal static List<Guid> GetScaleDiagram()
        {
            getPreFilename();

            var objs = csMethods.InsertBlockForSection(filename);
            
            foreach (var obj in objs) Rhino.RhinoDoc.ActiveDoc.Objects.Delete(obj, true, true);

            csScaleDiagGenerator.genObjects = new RhinoObject[] { };

            var Beam = LanneTo.Properties.Settings.Default.Beam.ToString();
            var Length = LanneTo.Properties.Settings.Default.Length.ToString();
            var Draught = LanneTo.Properties.Settings.Default.Draught.ToString();
            var RefLine = LanneTo.Properties.Settings.Default.RefLineHeight.ToString();
            var Height = LanneTo.Properties.Settings.Default.Height.ToString();
            var Scale = LanneTo.Properties.Settings.Default.Scale.ToString();
            // A non-empty _scaleText from run replaces the Scale setting; every other value comes
            // from the settings as a string.
            if (_scaleText != "") Scale = _scaleText;

            var drawDraught = LanneTo.Properties.Settings.Default.drawDraught;
            var drawRefLine = LanneTo.Properties.Settings.Default.drawRefLine;
            var drawBaseline = LanneTo.Properties.Settings.Default.drawBaseline;
            var Paddingx = LanneTo.Properties.Settings.Default.Padding.ToString();

            List<csFrame> frCache = csFramePositionHandler.ParseCache();


            // Each case names the file exactly as getPreFilename does, so filename is the same
            // before and after the diagram is generated.
            switch (FilenameAxis)
            {
                case "Y":
                    csScaleDiagGenerator.GenerateSideDiagram(Length, frCache, RefLine, Draught, Height, Scale, drawRefLine, drawDraught, drawBaseline);
                    // Convert.ToInt64 rounds to the nearest integer and the sign picks the suffix:
                    // Origin.Y -1250.4 gives "CL_1250_STB", 1250.4 gives "CL_1250_PS", and 0 gives
                    // "CL_0" without a suffix.
                    long tempposY = Convert.ToInt64(cutterPlane.Origin.Y);
                    filename = "CL_" + Math.Abs(tempposY);
                    if (tempposY > 0)
                    {
                        filename += "_PS";
                    }
                    if (tempposY < 0)
                    {
                        filename += "_STB";
                    }
                    break;
                // Same naming as "Y"; only the reverse side diagram is generated, matching the
                // plane whose X axis points along negative world X.
                case "Y-":
                    csScaleDiagGenerator.GenerateSideReverseDiagram(Length, frCache, RefLine, Draught, Height, Scale, drawRefLine, drawDraught, drawBaseline);
                    long tempposY1 = Convert.ToInt64(cutterPlane.Origin.Y);
                    filename = "CL_" + Math.Abs(tempposY1);
                    if (tempposY1 > 0)
                    {
                        filename += "_PS";
                    }
                    if (tempposY1 < 0)
                    {
                        filename += "_STB";
                    }
                    break;
                case "X":
                    csScaleDiagGenerator.GenerateFrames(Beam, Draught, RefLine, Height, Scale, drawRefLine, drawDraught, Paddingx, drawBaseline);
                    // The X coordinate is rounded to an int and turned into the position text by
                    // csFramePositionHandler.
                    filename = "FR" + csFramePositionHandler.GetPositionString(Convert.ToInt32(cutterPlane.Origin.X));
                    break;
                case "Z":
                    csScaleDiagGenerator.GenerateTopDiagram(Length, frCache, Beam, Scale, Paddingx, false);
                    // Origin.Z of 3199.6 rounds to give "Z_3200".
                    filename = "Z_" + Convert.ToInt64(cutterPlane.Origin.Z).ToString();
                    break;
                
                // Reached for custom views, whose FilenameAxis is the custom view name, and for
                // any unset value; these get the frame diagram and the custom view name as file
                // name.
                default:
                    csScaleDiagGenerator.GenerateFrames(Beam, Draught, RefLine, Height, Scale, drawRefLine, drawDraught, Paddingx, drawBaseline);
                    filename = customViewName;
                    break;

            }

            // Runs last because the labels are chosen from the final filename.
            SetScaleTexts();
            return csScaleDiagGenerator.genObjects.Select(o => o.Id).ToList();
        }

        /// <summary>
        /// Sets filename from the cut position with the same rules as GetScaleDiagram but generates
        /// nothing, so InsertBlockForSection already has the name before the diagram exists.
        /// </summary>
        private static void getPreFilename()
        {
            switch (FilenameAxis)
            {
                case "Y":
                    long tempposY = Convert.ToInt64(cutterPlane.Origin.Y);
                    filename = "CL_" + Math.Abs(tempposY);
                    if (tempposY > 0)
                    {
                        filename += "_PS";
                    }
                    if (tempposY < 0)
                    {
                        filename += "_STB";
                    }
                    break;
                case "Y-":
                    long tempposY1 = Convert.ToInt64(cutterPlane.Origin.Y);
                    filename = "CL_" + Math.Abs(tempposY1);
                    if (tempposY1 > 0)
                    {
                        filename += "_PS";
                    }
                    if (tempposY1 < 0)
                    {
                        filename += "_STB";
                    }
                    break;
                case "X":
                    filename = "FR" + csFramePositionHandler.GetPositionString(Convert.ToInt32(cutterPlane.Origin.X));
                    break;
                case "Z":
                    filename = "Z_" + Convert.ToInt64(cutterPlane.Origin.Z).ToString();
                    break;

                default:
                    filename = customViewName;
                    break;

            }
        }

        /// <summary>
        /// Fills the named text objects of the diagram from filename. The kind of section is
        /// recognised only by the prefix of filename: FR or X for frames, CL or Y for longitudinal
        /// cuts, Z for horizontal cuts. Objects with no name are skipped, and objects with other
        /// names are only committed.
        /// </summary>
        static void SetScaleTexts()
        {
            if (csScaleDiagGenerator.genObjects == null) return;
            foreach (var obj in csScaleDiagGenerator.genObjects)
            {
                if (obj.Name == null) continue;
                var tE = obj.Geometry as TextEntity;
                switch (obj.Name)
                {
                    case "SECTION":
                        tE.Text = filename;
                        tE.TextHeight = 4;
                        break;
                    // A CL name ending in "_PS" gives "Looking to Portside"; every other CL name,
                    // including "CL_0" without a suffix, gives "Looking to Starboard". "Z_3200"
                    // gives "From_3200", the part after the first underscore, and a custom name
                    // keeps the existing text.
                    case "Looking":
                        if (filename.StartsWith("X") || filename.StartsWith("FR"))
                            tE.Text = "Looking to Fwd";
                        else if (filename.StartsWith("Y") || filename.StartsWith("CL"))
                        {
                            if (filename.EndsWith("_PS"))
                                tE.Text = "Looking to Portside";
                            else
                                tE.Text = "Looking to Starboard";
                        }
                        else if (filename.StartsWith("Z"))
                            tE.Text = "From_" + filename.Split("_".ToArray())[1];
                        tE.TextHeight = 3;
                        break;
                    // y11 and y22 are side labels: frames get Starboard and Portside, longitudinal
                    // cuts Aft and Fwd, while Z and custom names leave them unchanged.
                    case "y11":
                        if (filename.StartsWith("X"))
                            tE.Text = "Starboard";
                        else if (filename.StartsWith("Y") || filename.StartsWith("CL"))
                            tE.Text = "Aft";
                        else if (filename.StartsWith("FR"))
                            tE.Text = "Starboard";
                        break;
                    case "y22":
                        if (filename.StartsWith("X"))
                            tE.Text = "Portside";
                        else if (filename.StartsWith("Y") || filename.StartsWith("CL"))
                            tE.Text = "Fwd";
                        else if (filename.StartsWith("FR"))
                            tE.Text = "Portside";
                        break;

                }

                // Commits the edited text geometry so the labels are stored before export.
                obj.CommitChanges();
            }
        }

        /// <summary>
        /// Strips the listed user strings and transforms each object from cutterPlane into world
        /// XY, so plane coordinates become X and Y and points on the plane get Z = 0. For an X
        /// section at x = 5000 with axes -Y and Z, the point (5000, -300, 1200) maps to (300, 1200,
        /// 0). Returns the same list it was given.
        /// </summary>
        internal static List<Guid> MapToXY(List<Guid> guids)
        {
            foreach (var guid in guids)
            {
                var obj = (new ObjRef(guid)).Object();
                if (obj != null)
                {
                    obj.Attributes.DeleteUserString("PLK");
                    obj.Attributes.DeleteUserString("NPCurveGuid");
                    obj.Attributes.DeleteUserString("NPDimension");
                    obj.Attributes.DeleteUserString("CAP");
                    obj.Attributes.DeleteUserString("PartID");
                    obj.Attributes.DeleteUserString("PartType");
                    obj.CommitChanges();
                }
                if (obj == null) continue;

                // A failed transform is only logged; the object is still committed and stays in
                // the list.
                if (!obj.Geometry.Transform(Transform.PlaneToPlane(cutterPlane, Plane.WorldXY)))
                    csLogger.log("Can not map object{" + guid + "} to XY plane!");
                obj.CommitChanges();
            }
            return guids;
        }

        /// <summary>
        /// Sets cutterPlane, then tests either every document object or only the given ids against
        /// it. The returned ids belong to new objects added for the cut results, never to the
        /// originals; ids that no longer resolve to an object are skipped.
        /// </summary>
        private static List<Guid> GetSectionGuids(RhinoDoc doc, List<Guid> toCheckGuids = null)
        {
            // returns list of to be cutted obj guids

            cutterPlane = GetCutterPlane(doc);

            csLogger.log("Getting cut object guids");
            List<Guid> cutGuids = new List<Guid>();
            
            var rObjs = (toCheckGuids == null)
                ? doc.Objects.FindByObjectType(ObjectType.AnyObject).ToList()
                : toCheckGuids.Select(r => (new ObjRef(r)).Object()).ToList();


            foreach (var rObj in rObjs)
            {
                if (rObj is null) continue;
                // A block instance is not cut as a whole: each sub-object is tested, and its
                // results take the instance's attributes instead of the sub-object's.
                if (rObj is InstanceObject)
                {
                    RhinoObject[] subObjs = (rObj as InstanceObject).GetSubObjects();
                    foreach (RhinoObject subObj in subObjs)
                    {
                        var c = subObj.Geometry as Curve;
                        var b = Brep.TryConvertBrep(subObj.Geometry);
                        var m = subObj.Geometry as Mesh;
                        var _pt = subObj.Geometry as Rhino.Geometry.Point;

                        cutGuids = CheckIntersections(cutGuids, c, b, m, _pt, doc, subObj, rObj.Attributes);
                    }
                    continue;
                }

                var curve = rObj.Geometry as Curve;
                var brep = Brep.TryConvertBrep(rObj.Geometry);
                var mesh = rObj.Geometry as Mesh;
                var _point = rObj.Geometry as Rhino.Geometry.Point;

                cutGuids = CheckIntersections(cutGuids, curve, brep, mesh, _point, doc, rObj, rObj.Attributes);

            }
            return cutGuids;
        }

        /// <summary>
        /// Adds the intersection of one geometry with cutterPlane to the document and appends the
        /// new ids to cutGuids, which it returns. Only the first non-null of curve, brep, mesh and
        /// point is used, in that order.
        /// </summary>
        static List<Guid> CheckIntersections(List<Guid> cutGuids, Curve curve, Brep brep, Mesh mesh, Rhino.Geometry.Point _pt, RhinoDoc doc, RhinoObject obj, ObjectAttributes attr = null)
        {
            // The duplicate with all user strings removed is used only when attr is null;
            // otherwise the passed attributes are used as given and cleanNPStrings removes its
            // four keys from them directly.
            ObjectAttributes objAttr = obj.Attributes.Duplicate(); // Clean NP attributes
            objAttr.DeleteAllUserStrings();
            if (attr != null)
                objAttr = attr;
            objAttr = cleanNPStrings(objAttr);

            if (curve != null)
            {
                // Tolerance is 0.1 model units. An overlap adds a copy of the whole object
                // geometry, not just the overlapping part; a point event adds a point at the
                // crossing.
                CurveIntersections curveIntersections = Intersection.CurvePlane(curve, cutterPlane, 0.1);
                if (curveIntersections == null) return cutGuids;
                foreach (IntersectionEvent e in curveIntersections)
                {
                    if (e.IsOverlap)
                    {
                        var guid = doc.Objects.Add(obj.Geometry, objAttr);
                        cutGuids.Add(guid);
                    }
                    else if (e.IsPoint)
                    {
                        var guid = doc.Objects.AddPoint(e.PointA, objAttr);
                        cutGuids.Add(guid);
                    }
                }
            }
            else if (brep != null)
            {
                // Any exception from the brep intersection is swallowed, so that object simply
                // adds nothing.
                try
                {
                    bool found = Intersection.BrepPlane(brep, cutterPlane, doc.ModelAbsoluteTolerance, out Curve[] crvs, out Point3d[] pts);
                    if (found)
                    {
                        foreach (var crv in crvs)
                        {
                            cutGuids.Add(doc.Objects.Add(crv, objAttr));
                        }
                        foreach (var pt in pts)
                        {
                            cutGuids.Add(doc.Objects.AddPoint(pt, objAttr));
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            else if (mesh != null)
            {
                // Each polyline of the mesh section becomes a separate polyline object.
                var meshIntersections = Intersection.MeshPlane(mesh, cutterPlane);
                if (meshIntersections != null)
                {
                    foreach (var p in meshIntersections)
                        cutGuids.Add(doc.Objects.AddPolyline(p, objAttr));
                }
            }
            else if(_pt != null)
            {
                var pt = _pt.Location;
                // A point object counts as cut when it lies within 0.1 of the plane; it is added
                // at its original location, which MapToXY flattens later.
                if(cutterPlane.ClosestPoint(pt).DistanceTo(pt) < 1e-1)
                    cutGuids.Add(doc.Objects.AddPoint(pt, objAttr));
            }

            return cutGuids;
        }

        /// <summary>
        /// Removes four user string keys and returns the same instance it was given; PartID and
        /// PartType are removed later by MapToXY.
        /// </summary>
        static ObjectAttributes cleanNPStrings(ObjectAttributes objAttr)
        {
            objAttr.DeleteUserString("NPCurveGuid");
            objAttr.DeleteUserString("PLK");
            objAttr.DeleteUserString("NPDimension");
            objAttr.DeleteUserString("CAP");
            return objAttr;
        }

        /// <summary>
        /// Returns the cutting plane and sets FilenameAxis. Without a preset line it prompts, and
        /// cancelling shows a message and throws, which aborts the caller. axisInput can force the
        /// plane type; otherwise the type is inferred from the construction plane and the line
        /// direction, using only the start point for the position.
        /// </summary>
        static Plane GetCutterPlane(RhinoDoc doc)
        {
            if(cutterLine == Line.Unset)
            {
                Result gRes = RhinoGet.GetLine(out Line _cutterLine);
                if (gRes != Result.Success)
                {
                    csLogger.msgBox("Command needs line in order to get section!");
                    throw new Exception();
                }

                cutterLine = _cutterLine;
            }

            switch (axisInput)
            {
                case "X":
                    // Plane at x = FromX with its X axis along -Y and its Y axis along Z.
                    var xPlane = new Plane(Point3d.Origin, -Vector3d.YAxis, Vector3d.ZAxis);
                    xPlane.Translate(new Vector3d(cutterLine.FromX, 0, 0));
                    FilenameAxis = "X";
                    return xPlane;
                case "Y":
                    // FromY of exactly 0 takes the reversed branch and becomes "Y-".
                    if (cutterLine.FromY > 0)
                    {
                        var yPlane = new Plane(new Point3d(0, cutterLine.FromY, 0), Vector3d.XAxis, Vector3d.ZAxis);
                        FilenameAxis = "Y";
                        return yPlane;
                    }
                    var yReversePlane = new Plane(new Point3d(0, cutterLine.FromY, 0), -Vector3d.XAxis, Vector3d.ZAxis);
                    FilenameAxis = "Y-";
                    return yReversePlane;
                case "Z":
                    var zPlane = Plane.WorldXY;
                    zPlane.Translate(new Vector3d(0, 0, cutterLine.FromZ));
                    FilenameAxis = "Z";
                    return zPlane;
                case "Custom":
                    // Uses the active construction plane unchanged and names the section by
                    // customViewName, which the naming switches handle in their default case.
                    FilenameAxis = customViewName;
                    return doc.Views.ActiveView.ActiveViewport.GetConstructionPlane().Plane;

            }


            // In a top view with the XY construction plane, a line from (8000, -2000, 0) to (8000,
            // 2000, 0) runs along Y and gives an X section at x = 8000. A branch also matches when
            // both start coordinates it checks are non-zero, whatever the construction plane is.
            // IsParallelTo returns non-zero for parallel and for antiparallel directions.
            Plane activeView = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();

            if (activeView == Plane.WorldXY ||
                (cutterLine.FromX != 0 && cutterLine.FromY != 0))
            {
                if (cutterLine.Direction.IsParallelTo(Plane.WorldXY.YAxis) != 0)
                {
                    var xPlane = new Plane(Point3d.Origin, -Vector3d.YAxis, Vector3d.ZAxis);
                    xPlane.Translate(new Vector3d(cutterLine.FromX, 0, 0));
                    FilenameAxis = "X";
                    return xPlane;
                }
                if (cutterLine.Direction.IsParallelTo(Plane.WorldXY.XAxis) != 0)
                {
                    // Plane.WorldZX has its X axis along world Z and its Y axis along world X; it
                    // is moved to y = FromY.
                    var yPlane = Plane.WorldZX;
                    yPlane.Translate(new Vector3d(0, cutterLine.FromY, 0));
                    FilenameAxis = "Y";
                    return yPlane;
                }
            }
            else if (activeView == Plane.WorldZX ||
                    (cutterLine.FromX != 0 && cutterLine.FromZ != 0))
            {
                if (cutterLine.Direction.IsParallelTo(Plane.WorldZX.XAxis) != 0)
                {
                    var zPlane = Plane.WorldXY;
                    zPlane.Translate(new Vector3d(0, 0, cutterLine.FromZ));
                    FilenameAxis = "Z";
                    return zPlane;
                }
                if (cutterLine.Direction.IsParallelTo(Plane.WorldZX.ZAxis) != 0)
                {
                    var xPlane = Plane.WorldYZ;
                    xPlane.Translate(new Vector3d(cutterLine.FromX, 0, 0));
                    FilenameAxis = "X";
                    return xPlane;
                }
            }
            else if (activeView == Plane.WorldYZ ||
                    (cutterLine.FromY != 0 && cutterLine.FromZ != 0))
            {
                if (cutterLine.Direction.IsParallelTo(Plane.WorldYZ.YAxis) != 0)
                {
                    var zPlane = Plane.WorldXY;
                    zPlane.Translate(new Vector3d(0, 0, cutterLine.FromZ));
                    FilenameAxis = "Z";
                    return zPlane;
                }
                if (cutterLine.Direction.IsParallelTo(Plane.WorldYZ.ZAxis) != 0)
                {
                    var yPlane = Plane.WorldZX;
                    yPlane.Translate(new Vector3d(0, cutterLine.FromY, 0));
                    FilenameAxis = "Y";
                    return yPlane;
                }
            }
            
            // If nothing matches, the code falls back to world XY and labels the section as Z,
            // so the name and the plane agree.
            csLogger.msgBox("Failed to get cutting plane!");
            FilenameAxis = "Z";
            
            return Plane.WorldXY;
        }


    }
}
