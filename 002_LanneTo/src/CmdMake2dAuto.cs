/*
 * Exports each chosen scene of the model as a flattened 2D drawing in its own 3dm file. RunCommand
 * gets the system and scenes from dialogs and inserts one scale block per scene. Make2dScene then
 * rebuilds six clipping planes around a stored box and picks the objects in that box. It copies
 * block contents into loose objects, runs Make2D on the picks, moves the result onto world XY,
 * fills the block's texts and exports. The clipping planes, the box bounds and the export folder
 * live in static fields and in the document strings "cppx11" to "cppz22", so each scene must set
 * them before its objects are filtered. Temporary objects are deleted afterwards and their user
 * strings removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using LanneTo.Properties;using LanneTo.Logic.Objects;
using static LanneTo.CmdGetPartSections;

namespace LanneTo
{


    /// <summary>
    /// ScriptRunner style lets this command call RhinoApp.RunScript for _setview, _-make2d and
    /// _-Export while it is running.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdMake2dAuto : Command
    {

        /// <summary>
        /// Set by the constructor when Rhino creates the command and returned by Instance.
        /// </summary>
        static CmdMake2dAuto _instance;
        /// <summary>
        /// Export root folder returned by getFilePath, ending in a directory separator; each scene
        /// file is written under a subfolder named after the system.
        /// </summary>
        internal static string filePath;
        /// <summary>
        /// The six clipping plane objects are matched by their "CP" user string in getClipPlanes
        /// and replaced each time the planes are rebuilt; Make2dScene and getBBoxOfClipPlanes read
        /// their geometry.
        /// </summary>
        static RhinoObject clippingPlaneObjX1;
        static RhinoObject clippingPlaneObjX2;
        static RhinoObject clippingPlaneObjY1;
        static RhinoObject clippingPlaneObjY2;
        static RhinoObject clippingPlaneObjZ1;
        static RhinoObject clippingPlaneObjZ2;
        /// <summary>
        /// Current box bounds, taken from a saved scene record or from an auto-scene value list and
        /// also written to the document strings that FilterWithClipPlaneBBox reads back.
        /// </summary>
        internal static long x1;
        internal static long x2;
        internal static long y1;
        internal static long y2;
        internal static long z1;
        internal static long z2;
        /// <summary>
        /// Settings captured for one scene when its scale block is inserted, plus the inserted
        /// block objects; Make2dScene reads only scaleObjs from it.
        /// </summary>
        public class sceneScaleInfo
        {
            public string diagram { get; set; }
            public string scale { get; set; }
            public double length { get; set; }
            public double beam { get; set; }
            public double height { get; set; }
            public double draught { get; set; }
            public double refLineHeight { get; set; }
            public double padding { get; set; }
            public double frameSp { get; set; }
            public bool drawDraught { get; set; }
            public bool drawRefLine { get; set; }
            public bool drawBaseline { get; set; }
            public RhinoObject[] scaleObjs { get; set; }
        }
        /// <summary>
        /// Rhino creates the command object once, and the instance is kept so Instance can return
        /// it.
        /// </summary>
        public CmdMake2dAuto()
        {
            _instance = this;
        }
        public static CmdMake2dAuto Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Name the user types to start the command.
        /// </summary>
        public override string EnglishName => "ndMake2dAuto";
        /// <summary>
        /// Runs the checks, dialogs and per-scene export in a fixed order; both exit paths switch
        /// autosave back on and remove the clipping planes.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Throws and ends the command if a given plug-in is loaded, before any setting or
            // object is changed.
            controlPIDplugin();
            // A new cache for each run, so no diagram data from an earlier run is reused.
            FormGetScaleDiagram.diagCache = new Dictionary<string, FormGetScaleDiagram.DiagramCache>();
            // Autosave stays off while objects are moved, copied and deleted; it is set back to
            // true in both EndCommand and the success path.
            Rhino.ApplicationSettings.FileSettings.AutoSaveEnabled = false;
            csScaleDiagGenerator.ControlStandards(RhinoDoc.ActiveDoc,"NTL_REFERENCE");
            csMethods.ControlProjectID();
            // Computed before the scene dialog, because getFilePath may itself open a project
            // selection dialog and creates the system folders the exports need.
            filePath = getFilePath();

            FormSceneMonitor form = new FormSceneMonitor(true);
            form.BringToFront();
            DialogResult dr = form.ShowDialog();
            // Runs after the dialog so the six plane fields are set even if no planes existed
            // before; it may create them.
            getClipPlanes();
            var system = FormSceneMonitor.selectedSystemName;

            // An empty system name is how the dialog reports that nothing was chosen.
            if (system == "")
                return EndCommand(doc);

            // Inserts a scale block for each distinct scene name; this can stop early when the
            // scale form is closed.
            Dictionary<string, sceneScaleInfo> sceneInfos = GetSceneInfos();

            // Checked again here, because GetSceneInfos breaks out as soon as the form is closed
            // and the scenes it returns may be incomplete.
            if(FormGetScaleDiagram.isClosed) return EndCommand(doc);

            // Each scene is handled in full, from clipping to export and cleanup, before the next
            // begins.
            foreach (string sceneName in sceneInfos.Keys)
                Make2dScene(doc, sceneName, sceneInfos, system);

            csMethods.RemoveClipPlanes();
            doc.Views.Redraw();
            Rhino.ApplicationSettings.FileSettings.AutoSaveEnabled = true;
            csLogger.msgBox("Scene(s) saved as 3dm file");
            return Result.Success;
        }

        /// <summary>
        /// Shared exit for a cancelled run: it undoes the run-wide settings like the success path
        /// but shows no message and reports Failure.
        /// </summary>
        private Result EndCommand(RhinoDoc doc)
        {
            csMethods.RemoveClipPlanes();
            doc.Views.Redraw();
            Rhino.ApplicationSettings.FileSettings.AutoSaveEnabled = true;
            return Result.Failure;
        }

        /// <summary>
        /// Looks up a plug-in by a fixed id; if that plug-in is not installed the method returns
        /// quietly.
        /// </summary>
        internal static void controlPIDplugin()
        {
            bool addLog = false;
            try
            {
                var scanner = Rhino.PlugIns.PlugIn.GetPlugInInfo(new Guid("2fbe31ff-b99f-42a7-8c00-ca183eabb2f7"));
                if (scanner == null)
                    return;

                var load = scanner.IsLoaded;
                if (load)
                {
                    csLogger.msgBox("Disable ValvivelPID and restart Rhino!");
                    addLog = true;
                }
            }
            catch (Exception)
            {
            }
            // Thrown only after the try block, so the empty catch cannot swallow it and RunCommand
            // stops.
            if(addLog) throw new Exception();
        }
        /// <summary>
        /// Called in two ways: from RunCommand with a saved scene whose record id comes from
        /// FormSceneMonitor, or with autoSceneToSelectObjs and bBoxVals, which sets recID to -1 and
        /// takes both the candidates and the box from the caller.
        /// </summary>
        internal static void Make2dScene(RhinoDoc doc, string sceneName, Dictionary<string, sceneScaleInfo> sceneInfos, string systemCode, List<ObjRef> autoSceneToSelectObjs = null, List<long> bBoxVals = null, csDrawingData drawingData = null)
        {
            csLogger.log("Processing Scene : " + sceneName);
            // By default every brep, curve, surface, extrusion, point and mesh in the document is
            // a candidate.
            RhinoObject[] normalObjs = doc.Objects.FindByObjectType(ObjectType.Brep | ObjectType.Curve | ObjectType.Surface | ObjectType.Extrusion | ObjectType.Point | ObjectType.Mesh);
            if(autoSceneToSelectObjs != null) normalObjs = autoSceneToSelectObjs.Select(r => r.Object()).ToArray();
            // -1 marks an auto scene; other callers must have the scene name in selectedRecIDs or
            // the lookup throws.
            long recID = autoSceneToSelectObjs == null ? Convert.ToInt64(FormSceneMonitor.selectedRecIDs[sceneName]) : -1;
            // Deletes and recreates the clipping planes, so the plane fields hold fresh objects
            // from here on.
            BoundingBox cPlnBbox = getBBoxOfClipPlanes(recID, bBoxVals);
            // Example: a box whose top is Z 12000 gives a clip height of 12500.
            csScaleDiagGenerator.clipHeight = cPlnBbox.Max.Z + 500;
            // Built from the two X planes only; remap gets it as cPlnBbox, and SelectAndSetTexts
            // uses its centre X to centre the titles of top and bottom scenes.
            var onViewportBbox = BoundingBox.Empty;
            onViewportBbox.Union(clippingPlaneObjX1.Geometry.GetBoundingBox(true));
            onViewportBbox.Union(clippingPlaneObjX2.Geometry.GetBoundingBox(true));
            // Also switches the viewport to the scene's standard view, which decides the
            // construction plane read below.
            List<ObjRef> toSelectObjs = GetToSelectObjs(normalObjs, doc, systemCode, sceneName, cPlnBbox);
            // Vertex objects are only gathered for saved scenes; an auto scene gets an empty list,
            // so UpdateRecVerticePts and the cleanup have nothing to process for them.
            List<Guid> onModelVerticeGuids = recID == -1 ? new List<Guid>() : csMethods.PolylineVertices(doc, false).Select(p => p.Value.ObjectId).ToList();
            var blockObjects = GetBlockObjects(toSelectObjs,doc);
            var blockSubObjGuids = blockObjects.Item1;
            var toSelectBlockObjs = blockObjects.Item2;
            // GetBlockObjects appends the block copies to the list it was given and returns that
            // same list.
            toSelectObjs = toSelectBlockObjs;
            // A second filter against the box stored in the document strings; the objects are
            // turned back into ObjRefs by id.
            toSelectObjs = FilterWithClipPlaneBBox(toSelectObjs.Select(m => m.Object()).ToArray(), doc).Select(n => new ObjRef(n.Id)).ToList();
            (List<RhinoObject> lastObjects, List<RhinoObject> objsToUnlock) = GetLastObjects(toSelectObjs, onModelVerticeGuids, sceneName, doc);
            // Read after SetView, so it reflects the standard view chosen from the scene name.
            Plane cPlane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            csLogger.log("CPlane : " + cPlane.ToString());
            objsToUnlock = DeletePLKStringsOfObjects(objsToUnlock);
            var scaleObjs = sceneInfos[sceneName].scaleObjs;

            // May replace scaleObjs through ref, so the resized objects are the ones written into
            // and later removed.
            AutoSizeControl(ref scaleObjs, objsToUnlock, sceneName);

            List<RhinoObject> remapResponse = new List<RhinoObject>();
            // The CPlane is compared with the six static planes by value. Each match passes a view
            // key, title and side labels. Any other plane only shows a message, so remapResponse
            // stays empty and nothing is exported.
            if (cPlane == top)
                remapResponse = remap(cPlane, objsToUnlock.ToArray(),scaleObjs, "top", systemCode, "Top View", "Portside", "Starboard", sceneName, onViewportBbox, doc, recID, drawingData);
            else if (cPlane == bottom)
                remapResponse = remap(cPlane, objsToUnlock.ToArray(),scaleObjs, "bottom", systemCode, "Bottom View", "Starboard", "Portside", sceneName, onViewportBbox, doc, recID, drawingData);
            else if (cPlane == right)
                remapResponse = remap(cPlane, objsToUnlock.ToArray(),scaleObjs, "x", systemCode, "Looking to Aft", "Portside", "Starboard", sceneName, onViewportBbox, doc, recID, drawingData);
            else if (cPlane == left)
                remapResponse = remap(cPlane, objsToUnlock.ToArray(),scaleObjs, "x", systemCode, "Looking to Fwd", "Starboard", "Portside", sceneName, onViewportBbox, doc, recID, drawingData);
            else if (cPlane == front)
                remapResponse = remap(cPlane, objsToUnlock.ToArray(),scaleObjs, "y1", systemCode, "Looking to Portside", "Starboard", "Portside", sceneName, onViewportBbox, doc, recID, drawingData);
            else if (cPlane == back)
                remapResponse = remap(cPlane, objsToUnlock.ToArray(),scaleObjs, "y2", systemCode, "Looking to Starboard", "Starboard", "Portside", sceneName, onViewportBbox, doc, recID, drawingData);
            else
                csLogger.msgBox("Please check the c-plane!");

            // Uses remapResponse before CleanMake2dProcess deletes those objects.
            csMethods.UpdateRecVerticePts(recID, remapResponse, onModelVerticeGuids);
            CleanMake2dProcess(remapResponse, lastObjects, onModelVerticeGuids, blockSubObjGuids, scaleObjs, doc);
        }

        /// <summary>
        /// Runs only for the Piping configuration with automatic frame ruler sizing on; otherwise
        /// the scale objects are left as inserted.
        /// </summary>
        private static void AutoSizeControl(ref RhinoObject[] scaleObjs, List<RhinoObject> lastObjects, string sceneName)
        {
            if (Settings.Default.autoSizeFrameRuler && Settings.Default.configuration == "Piping")
            {
                reArrangeScaleObjs(ref scaleObjs, lastObjects.Select(r => new ObjRef(r.Id)).ToList(), sceneName, "Auto");
            }
        }

        /// <summary>
        /// Cleanup steps in order: unselect; delete exported objects; strip and unlock the second
        /// list; delete vertex objects; delete block copies, skipping missing ones; then remove
        /// leftover scale objects and their groups. Deletes are forced with quiet set.
        /// </summary>
        private static void CleanMake2dProcess(List<RhinoObject> remapResponse, List<RhinoObject> objsToUnlock, List<Guid> onModelVerticeGuids, List<Guid> blockSubObjGuids, RhinoObject[] scaleObjs, RhinoDoc doc)
        {
            doc.Objects.UnselectAll();
            foreach (var lastObj in remapResponse)
            {
                // User strings are removed before each delete.
                lastObj.Attributes.DeleteAllUserStrings();
                lastObj.CommitChanges();
                doc.Objects.Delete(lastObj, true, true);
            }
            foreach (var toSelectObj in objsToUnlock)
            {
                toSelectObj.Attributes.DeleteAllUserStrings();
                toSelectObj.CommitChanges();
                doc.Objects.Unlock(toSelectObj, true);
            }
            foreach (var vertex in onModelVerticeGuids)
            {
                RhinoObject verObj = new ObjRef(vertex).Object();
                verObj.Attributes.DeleteAllUserStrings();
                verObj.CommitChanges();
                doc.Objects.Delete(verObj, true, true);
            }
            // A block copy may already be gone, for example when an earlier loop deleted it
            // through the exported list, so missing ones are skipped.
            foreach (var subObjGuids in blockSubObjGuids)
            {
                RhinoObject subObj = new ObjRef(subObjGuids).Object();
                if (subObj == null)
                    continue;
                subObj.Attributes.DeleteAllUserStrings();
                subObj.CommitChanges();
                doc.Objects.Delete(subObj, true, true);
            }

            try
            {
                doc.Views.Redraw();
                // SelectAndSetTexts adds the scale objects to the exported set, so most of them
                // were already deleted in the first loop; the null check keeps only those still in
                // the document.
                var list = scaleObjs.Where(r => new ObjRef(r.Id).Object() != null).ToList();
                foreach (var scaleObj in list)
                {
                    // Groups holding the scale object are deleted before the object itself; any
                    // failure in this block is ignored.
                    foreach (int gId in scaleObj.GetGroupList())
                    {
                        Group gg = doc.Groups.FindIndex(gId);
                        gg.Dispose();
                        gg.ClearId();
                        bool dd = doc.Groups.Delete(gg);
                    }
                    scaleObj.Dispose();
                    scaleObj.CommitChanges();
                    var scaleObjCopy = new ObjRef(scaleObj.Id).Object();
                    scaleObjCopy.Attributes.DeleteAllUserStrings();
                    scaleObjCopy.CommitChanges();
                    scaleObjCopy = new ObjRef(scaleObj.Id).Object();
                    doc.Objects.Delete(scaleObjCopy, true, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Picks the candidates that fall in the clip box, handling each object type differently.
        /// Curves are also screened by layer path. For pipes of the chosen system, points are added
        /// where a curve crosses the box.
        /// </summary>
        private static List<ObjRef> GetToSelectObjs(RhinoObject[] normalObjs, RhinoDoc doc, string systemCode, string sceneName, BoundingBox clipPlaneBBox)
        {
            List<ObjRef> toSelectObjs = new List<ObjRef>();
            // Must run before the loop; Make2dScene reads the construction plane that this view
            // sets.
            SetView(sceneName);
            foreach (RhinoObject obj in normalObjs)
            {
                if (obj == null)
                {
                    continue;
                }

                if (obj.ObjectType == ObjectType.Curve)
                {
                    // Layer paths use "::" between levels.
                    string fullPath = doc.Layers[obj.Attributes.LayerIndex].FullPath;
                    string[] sections = fullPath.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                    string label = sections.Last();

                    // A last layer level without "DN" gets the parent's last "_" part appended.
                    // Example: "A::LINE_01::Seg" gives "Seg_01", while "A::B::DN50" stays "DN50".
                    if (!label.Contains("DN"))
                    {
                        if (sections.Count() >= 2)
                            label = sections.Last() + "_" + sections[sections.Count() - 2].Split("_".ToArray()).Last();
                    }

                    // Curves on reference, frame, text or centre layers are kept out of the
                    // selection, but can still produce end points below.
                    if (!fullPath.Contains("NTL_REFERENCE") && !fullPath.Contains("NTL_FRAMES") && !fullPath.Contains("NTL_TEXT") && !fullPath.Contains("NTL_CENTER"))
                        toSelectObjs.Add(new ObjRef(obj.Id));

                    // In the Steeler configuration curves are taken as they are and no crossing
                    // points are made.
                    if (Settings.Default.configuration == "Steeler")
                    {
                        continue;
                    }

                    // The points are where the curve crosses a face of the clip box, so pipes cut
                    // by the section get a marker at each cut.
                    Intersection.CurveBrep(obj.Geometry as Curve, clipPlaneBBox.ToBrep(), doc.ModelAbsoluteTolerance, out Curve[] _, out Point3d[] pts);
                    foreach (var point in pts)
                    {
                        // Only curves whose layer path contains the system code get points; each
                        // point carries the layer label in its "Label" user string.
                        if (fullPath.Contains(systemCode))
                        {
                            var onPipeEndObjId = doc.Objects.AddPoint(point);
                            toSelectObjs.Add(new ObjRef(onPipeEndObjId));
                            var pointObj = new ObjRef(onPipeEndObjId).Object();
                            pointObj.Attributes.SetUserString("Label", label);
                            pointObj.CommitChanges();
                            toSelectObjs.Add(new ObjRef(pointObj.Id));
                        }
                    }
                }
                else if (obj.ObjectType == ObjectType.Brep || obj.ObjectType == ObjectType.Extrusion || obj.ObjectType == ObjectType.Surface)
                {
                    Curve[] firstItems;
                    Point3d[] secondItems;
                    var intersect = Intersection.BrepBrep(clipPlaneBBox.ToBrep(), Brep.TryConvertBrep(obj.Geometry), doc.ModelAbsoluteTolerance, out firstItems, out secondItems);
                    if (intersect)
                    {
                        toSelectObjs.Add(new ObjRef(obj.Id));
                    }
                    else if (clipPlaneBBox.Contains(Brep.TryConvertBrep(obj.Geometry).GetBoundingBox(true)))
                    {
                        toSelectObjs.Add(new ObjRef(obj.Id));
                    }
                }
                else if (obj.ObjectType == ObjectType.Point)
                {
                    Point3d point = Point3d.Unset;
                    doc.Objects.TryFindPoint(obj.Id, ref point);
                    // Strict containment, so a point lying exactly on a box face is not picked.
                    if (clipPlaneBBox.Contains(point, true))
                    {
                        toSelectObjs.Add(new ObjRef(obj.Id));
                    }
                }
                else if (obj.ObjectType == ObjectType.Mesh)
                    toSelectObjs.Add(new ObjRef(obj.Id));

            }

            return toSelectObjs;
        }

        /// <summary>
        /// Builds one entry per distinct scene name from FormSceneMonitor, inserting that scene's
        /// scale block and copying the current settings into it.
        /// </summary>
        private Dictionary<string, sceneScaleInfo> GetSceneInfos()
        {
            Dictionary<string, sceneScaleInfo> sceneInfos = new Dictionary<string, sceneScaleInfo>();
            var sceneNames = FormSceneMonitor.selectedSceneName;
            foreach (var sceneName in sceneNames)
            {
                // A repeated scene name is skipped, so its block is inserted only once.
                if (sceneInfos.Keys.Contains(sceneName))
                {
                    continue;
                }

                var scaleObjs = csMethods.InsertBlock(sceneName);
                sceneInfos.Add(sceneName,
                    new sceneScaleInfo()
                    {
                        scaleObjs = scaleObjs,
                        diagram = Settings.Default.Diagram,
                        scale = Settings.Default.Scale,
                        length = Settings.Default.Length,
                        beam = Settings.Default.Beam,
                        height = Settings.Default.Height,
                        draught = Settings.Default.Draught,
                        refLineHeight = Settings.Default.RefLineHeight,
                        padding = Settings.Default.Padding,
                        frameSp = Settings.Default.FrameSpacing,
                        drawDraught = Settings.Default.drawDraught,
                        drawRefLine = Settings.Default.drawRefLine,
                        drawBaseline = Settings.Default.drawBaseline,
                    }
                 );
                // Checked after each insert; a closed form ends the loop, and RunCommand sees the
                // same flag and stops.
                if (FormGetScaleDiagram.isClosed)
                {
                    break;
                }

            }

            return sceneInfos;
        }

        /// <summary>
        /// Every block instance in the document, selected or not, has its direct sub-objects added
        /// as new loose objects. Each copy takes only the instance's layer and name. Their ids are
        /// returned for deletion after the export.
        /// </summary>
        private static (List<Guid>,List<ObjRef>) GetBlockObjects(List<ObjRef> toSelectObjs, RhinoDoc doc)
        {
            List<Guid> blockSubObjGuids = new List<Guid>();
            var insertedBlocks = doc.Objects.FindByObjectType(ObjectType.InstanceReference);
            foreach (var obj in insertedBlocks)
            {
                InstanceObject blockInsObj = obj as InstanceObject;
                ObjectAttributes att = obj.Attributes.Duplicate();
                if (blockInsObj == null)
                {
                    continue;
                }

                var subObjs = blockInsObj.GetSubObjects();
                foreach (var subObj in subObjs)
                {
                    // Nested block references are skipped, so their contents are not copied.
                    if (subObj.Geometry is InstanceReferenceGeometry)
                        continue;

                    var id = doc.Objects.Add(subObj.Geometry,new ObjectAttributes() {LayerIndex = att.LayerIndex,Name = att.Name});
                    toSelectObjs.Add(new ObjRef(id));
                    blockSubObjGuids.Add(id);
                }
            }
            return (blockSubObjGuids, toSelectObjs);
        }

        /// <summary>
        /// Runs Make2D on the picked objects and returns the new objects it created. During the run
        /// each source keeps only its "ND" user strings; its full set is put back afterwards.
        /// </summary>
        private static (List<RhinoObject>, List<RhinoObject>) GetLastObjects(List<ObjRef> toSelectObjs, List<Guid> onModelVerticeGuids, string sceneName, RhinoDoc doc)
        {
            Dictionary<Guid, Dictionary<string, string>> objAttributes = new Dictionary<Guid, Dictionary<string, string>>();

            // Adds the ND label strings first so they survive the filtering below.
            addStructureLabelsToSelParts(ref toSelectObjs);

            foreach (ObjRef toSelectObj in toSelectObjs)
            {
                RhinoObject srcObj = toSelectObj.Object();
                Dictionary<string, string> dictionary = new Dictionary<string, string>();
                foreach (string s in srcObj.Attributes.GetUserStrings().AllKeys)
                    dictionary.Add(s, srcObj.Attributes.GetUserString(s));
                // An id seen before is skipped, so its strings are saved and stripped only once.
                if (objAttributes.ContainsKey(toSelectObj.ObjectId))
                    { continue; }
                else
                    objAttributes.Add(toSelectObj.ObjectId, dictionary);
                
                // All strings are removed, then only keys beginning with "ND" are put back.
                srcObj.Attributes.DeleteAllUserStrings();
                srcObj.CommitChanges();

                foreach (var attKey in objAttributes[toSelectObj.ObjectId].Keys)
                {
                    if (attKey.StartsWith("ND"))
                    {
                        srcObj = toSelectObj.Object();
                        srcObj.Attributes.SetUserString(attKey, objAttributes[toSelectObj.ObjectId][attKey]);
                        srcObj.CommitChanges();
                    }
                }
            }

            List<RhinoObject> lastObjects = new List<RhinoObject>();
            List<RhinoObject> lastViewObjects = new List<RhinoObject>();
            try
            {
                doc.Objects.UnselectAll();
                foreach (var o in toSelectObjs) doc.Objects.Select(o, true, true);
                foreach (var o in onModelVerticeGuids) doc.Objects.Select(o, true, true);
                doc.Views.Redraw();

                // Runtime serial numbers rise as objects are created; every serial from this value
                // up to the value read after the script belongs to the Make2D output.
                uint curObjSN = RhinoObject.NextRuntimeSerialNumber;
                // Make2D would have nothing to work on, so empty lists are returned.
                if (doc.Objects.GetSelectedObjects(false, false).Count() == 0) return (new List<RhinoObject>(), new List<RhinoObject>());
                // Make2D is laid out on the CPlane with source layers kept and hidden lines and
                // tangent edges drawn; the output is grouped.
                RhinoApp.RunScript("_-make2d Layout=CPlane _Properties=MaintainSourceLayers ShowTangentEdges=Yes _CreateHiddenLines=Yes _ShowViewRectangle=No _enter _enter _group", false);

                uint newObjSN = RhinoObject.NextRuntimeSerialNumber;
                for (uint i = curObjSN; i < newObjSN; i++)
                {
                    RhinoObject obj = doc.Objects.Find(i);
                    if (obj != null)
                    {
                        lastViewObjects.Add(obj);
                    }
                }
                // May delete some hidden lines and take them out of the list before the VIEW tag
                // is set.
                FilterLastObjs(ref lastViewObjects);

                foreach (RhinoObject obj in lastViewObjects)
                {
                    obj.Attributes.SetUserString("VIEW", sceneName);
                    lastObjects.Add(obj);
                }

            }
            catch
            {
                //Empty
            }            
            
            // Puts back every user string saved above, including keys that are not ND.
            foreach (var srcObj in objAttributes)
            {
                var curveToAdd = new ObjRef(srcObj.Key).Object();

                foreach (var att in srcObj.Value)
                {
                    curveToAdd.Attributes.SetUserString(att.Key, att.Value);
                    curveToAdd.CommitChanges();
                }
            }

            return (lastObjects, lastViewObjects);
        }

        /// <summary>
        /// Used only when DeleteNotPipeHiddensAtMake2d is on. It deletes Make2D hidden lines whose
        /// layer path starts with "Make2D::Hidden" and contains "STRUCTURE", and removes them from
        /// the list; errors are only logged.
        /// </summary>
        private static void FilterLastObjs(ref List<RhinoObject> lastObjects)
        {
            try
            {
                if(!Settings.Default.DeleteNotPipeHiddensAtMake2d)
                    return;

                var doc = RhinoDoc.ActiveDoc;
                var secHiddenLinesOnStruc = lastObjects.Where(r => doc.Layers[r.Attributes.LayerIndex].FullPath.StartsWith("Make2D::Hidden"))
                    .Where(r => doc.Layers[r.Attributes.LayerIndex].FullPath.Contains("STRUCTURE"))
                    .ToList();
                lastObjects = lastObjects.Except(secHiddenLinesOnStruc).ToList();
                foreach (var hidden in secHiddenLinesOnStruc)
                    doc.Objects.Delete(hidden,true,true);
            }
            catch
            {
                csLogger.log("Failed to filter hidden not-pipe curves!");
            }
        }

        /// <summary>
        /// Sets NDLabel1, NDLabelMaterial, NDPartName and NDLabel2 on each object from one of three
        /// sources: an NS profile, a plate PartID, or a stiffener looked up by StiffenerID.
        /// </summary>
        private static void addStructureLabelsToSelParts(ref List<ObjRef> toSelectObjs)
        {
            var stiffObjs = getStiffenerObjects(toSelectObjs.ToArray());
            foreach (ObjRef toSelectObj in toSelectObjs)
            {
                var curve = toSelectObj.Object();
                string stiffenerId = curve.Attributes.GetUserString("StiffenerID");
                string pID = curve.Attributes.GetUserString("NSProfileID");
                // A profile id takes priority. Example: block "B12" and profile number "7" give
                // the label "B12-7".
                if (pID != null)
                {
                    string blockName = curve.Attributes.GetUserString("NSBlockName");
                    string matName = curve.Attributes.GetUserString("NSMaterialName");
                    string profileNumber = curve.Attributes.GetUserString("NSProfileNumber");
                    string profileName = curve.Attributes.GetUserString("NSProfileName");
                    curve.Attributes.SetUserString("NDLabel1", blockName + "-" + profileNumber);
                    curve.Attributes.SetUserString("NDLabelMaterial", matName);
                    curve.Attributes.SetUserString("NDPartName", blockName + "-" + profileNumber);
                    curve.Attributes.SetUserString("NDLabel2", profileName);
                    curve.CommitChanges();
                }
                else if (String.IsNullOrWhiteSpace(stiffenerId))
                {
                    curve = toSelectObj.Object();
                    string pId = curve.Attributes.GetUserString("PartID");
                    // An object with no PartID gets no labels.
                    if (pId == null)
                    {
                        continue;
                    }
                    curve.Attributes.SetUserString("NDPartName", pId);
                    var mainPart = pId.Split(new[] {'-'});
                    curve.Attributes.SetUserString("NDLabel1", mainPart[0] + "-" + mainPart[1]);
                    curve.Attributes.SetUserString("NDLabelMaterial", curve.Attributes.GetUserString("Material"));
                    curve.Attributes.SetUserString("NDLabel2", "PL" + curve.Attributes.GetUserString("Thickness"));
                    curve.CommitChanges();
                }
                else
                {
                    curve = toSelectObj.Object();
                    // The stiffener is matched by its ID as text; if none matches, the object gets
                    // no labels.
                    var stiff = stiffObjs.Where(r => r.ID.ToString() == stiffenerId).FirstOrDefault();
                    if (stiff == null)
                    {
                        continue;
                    }

                    string mainPart = stiff.partBlock;
                    // CustomName is used in the label when it is not blank. Otherwise Number is
                    // used, or the ID when Number is null.
                    string partNumber = stiff.Number == null ? stiff.ID.ToString() : stiff.Number.ToString();
                    string customName = stiff.CustomName;
                    curve.Attributes.SetUserString("NDLabel1",
                        mainPart + "-" + (string.IsNullOrWhiteSpace(customName) ? partNumber : customName));
                    curve.Attributes.SetUserString("NDLabelMaterial", stiff.MaterialName);
                    curve.Attributes.SetUserString("NDPartName",
                        mainPart + "-" + (string.IsNullOrWhiteSpace(customName) ? partNumber : customName));
                    curve.Attributes.SetUserString("NDLabel2", stiff.profile);
                    curve.CommitChanges();
                }
            }
        }

        /// <summary>
        /// Removes only the "PLK" key and returns every input object in the same order, changed or
        /// not.
        /// </summary>
        private static List<RhinoObject> DeletePLKStringsOfObjects(List<RhinoObject> lastObjects)
        {
            List<RhinoObject> remappedObjs = new List<RhinoObject>();
            foreach (var remappedObj in lastObjects)
            {
                string pLKValue = remappedObj.Attributes.GetUserString("PLK");
                if (pLKValue == null)
                {
                    remappedObjs.Add(remappedObj);
                    continue;
                }

                remappedObj.Attributes.DeleteUserString("PLK");
                remappedObj.CommitChanges();
                remappedObjs.Add(remappedObj);
            }

            return remappedObjs;
        }

        /// <summary>
        /// Removes all user strings from each object and returns the same objects in order.
        /// </summary>
        private List<RhinoObject> DeleteUserStringsOfObjects(List<RhinoObject> lastObjects)
        {
            List<RhinoObject> remappedObjs = new List<RhinoObject>();
            foreach (var remappedObj in lastObjects)
            {
                remappedObj.Attributes.DeleteAllUserStrings();
                remappedObj.CommitChanges();
                remappedObjs.Add(remappedObj);
            }

            return remappedObjs;
        }

        /// <summary>
        /// Keeps objects that touch or lie inside the box stored in the document strings. Objects
        /// with NDStiffenerID or NDCutPos are kept in any case.
        /// </summary>
        private static RhinoObject[] FilterWithClipPlaneBBox(RhinoObject[] objs, RhinoDoc doc)
        {
            var X1 = Convert.ToInt64(doc.Strings.GetValue("cppx11"));
            var X2 = Convert.ToInt64(doc.Strings.GetValue("cppx22"));
            var Y1 = Convert.ToInt64(doc.Strings.GetValue("cppy11"));
            var Y2 = Convert.ToInt64(doc.Strings.GetValue("cppy22"));
            var Z1 = Convert.ToInt64(doc.Strings.GetValue("cppz11"));
            var Z2 = Convert.ToInt64(doc.Strings.GetValue("cppz22"));
            // The strings must have been written by SetClipPlanesPosFromAutoScene or
            // SetClipPlanesPosStrings for this scene first.
            var bbox = new BoundingBox(new Point3d(X1, Y1, Z1), new Point3d(X2, Y2, Z2));
            List<RhinoObject> structBlockObjs = new List<RhinoObject>();
            foreach (RhinoObject obj in objs)
            {
                if (obj == null)
                {
                    continue;
                }

                if (!String.IsNullOrWhiteSpace(obj.Attributes.GetUserString("NDStiffenerID")) || !string.IsNullOrWhiteSpace(obj.Attributes.GetUserString("NDCutPos")))
                {
                    structBlockObjs.Add(
                        obj);
                    continue;
                }

                BoundingBox objBbox = obj.Geometry.GetBoundingBox(true);
                // Gives flat or line-like objects a small thickness, so their box becomes a solid
                // that can be intersected with the clip box.
                objBbox.Inflate(0.01);
                Intersection.BrepBrep(bbox.ToBrep(), objBbox.ToBrep(), doc.ModelAbsoluteTolerance, out var crvs, out var pts);

                // Kept if the boxes meet; otherwise kept only if strictly inside on all three
                // axes. Example: with X from 0 to 1000, an object from 10 to 20 passes the X test.
                if (crvs.Count() > 0 || pts.Count() > 0)
                {
                    structBlockObjs.Add(
                        obj);
                }
                else if (X1 < objBbox.Min.X && objBbox.Max.X < X2)
                    if (Y1 < objBbox.Min.Y && objBbox.Max.Y < Y2)
                        if (Z1 < objBbox.Min.Z && objBbox.Max.Z < Z2)
                            structBlockObjs.Add(
                                obj);
            }

            return structBlockObjs.ToArray();
        }

        /// <summary>
        /// Reference planes compared with the active CPlane in Make2dScene to pick the view
        /// orientation.
        /// </summary>
        private static Plane front = new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.ZAxis);
        private static Plane back = new Plane(Point3d.Origin, Vector3d.XAxis * -1, Vector3d.ZAxis);
        private static Plane right = new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis);
        private static Plane left = new Plane(Point3d.Origin, Vector3d.YAxis * -1, Vector3d.ZAxis);
        private static Plane top = new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        private static Plane bottom = new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis * -1);

        /// <summary>
        /// The scene name prefix picks the standard view: BAC right, FRO left, POR front, STB back,
        /// TOP top, BTM bottom. Any other prefix leaves the view as it was.
        /// </summary>
        private static void SetView(string part)
        {   
            if (part.StartsWith("BAC"))
                RhinoApp.RunScript("_setview w right ", false);
            else if (part.StartsWith("FRO"))
                RhinoApp.RunScript("_setview w left ", false);
            else if (part.StartsWith("POR"))
                RhinoApp.RunScript("_setview w front ", false);
            else if (part.StartsWith("STB"))
                RhinoApp.RunScript("_setview w back ", false);
            else if (part.StartsWith("TOP"))
                RhinoApp.RunScript("_setview w top ", false);
            else if (part.StartsWith("BTM"))
                RhinoApp.RunScript("_setview w bottom ", false);
        }

        /// <summary>
        /// Recreates the six clipping planes from the caller's values when recID is -1, or from the
        /// saved record, and returns the box that encloses all of them.
        /// </summary>
        private static BoundingBox getBBoxOfClipPlanes(long recID, List<long> bBoxVals)
        {
            if (recID == -1)
                SetClipPlanesPosFromAutoScene(bBoxVals);
            else
                ControlClipPlanesExistence(recID);
            BoundingBox cPlnBbox = BoundingBox.Empty;
            cPlnBbox.Union(clippingPlaneObjX1.Geometry.GetBoundingBox(true));
            cPlnBbox.Union(clippingPlaneObjX2.Geometry.GetBoundingBox(true));
            cPlnBbox.Union(clippingPlaneObjY1.Geometry.GetBoundingBox(true));
            cPlnBbox.Union(clippingPlaneObjY2.Geometry.GetBoundingBox(true));
            cPlnBbox.Union(clippingPlaneObjZ1.Geometry.GetBoundingBox(true));
            cPlnBbox.Union(clippingPlaneObjZ2.Geometry.GetBoundingBox(true));
            return cPlnBbox;
        }

        /// <summary>
        /// The values are read in the order x1, x2, y1, y2, z1, z2, so the list needs at least six
        /// entries.
        /// </summary>
        private static void SetClipPlanesPosFromAutoScene(List<long> bBoxVals)
        {
            deleteClippingPlanes();


            x1 = Convert.ToInt64(bBoxVals[0]);
            x2 = Convert.ToInt64(bBoxVals[1]);
            y1 = Convert.ToInt64(bBoxVals[2]);
            y2 = Convert.ToInt64(bBoxVals[3]);
            z1 = Convert.ToInt64(bBoxVals[4]);
            z2 = Convert.ToInt64(bBoxVals[5]);

            RhinoDoc.ActiveDoc.Strings.SetString("cppx11", x1.ToString());
            RhinoDoc.ActiveDoc.Strings.SetString("cppx22", x2.ToString());
            RhinoDoc.ActiveDoc.Strings.SetString("cppy11", y1.ToString());
            RhinoDoc.ActiveDoc.Strings.SetString("cppy22", y2.ToString());
            RhinoDoc.ActiveDoc.Strings.SetString("cppz11", z1.ToString());
            RhinoDoc.ActiveDoc.Strings.SetString("cppz22", z2.ToString());
            // The plane manager builds the planes after the strings are written; getClipPlanes
            // then points the fields at the new objects.
            ClipperManager.csCPManager.AddClipPlanes(true);
            getClipPlanes();
        }

        private static void ControlClipPlanesExistence(long recID)
        {
            deleteClippingPlanes();
            SetClipPlanesPosStrings(recID);
            ClipperManager.csCPManager.AddClipPlanes(true);
            getClipPlanes();
        }

        /// <summary>
        /// Locked and hidden clipping planes are deleted too, so none are left from an earlier
        /// scene.
        /// </summary>
        private static void deleteClippingPlanes()
        {
            var doc = RhinoDoc.ActiveDoc;
            var settings = new ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            settings.ObjectTypeFilter = ObjectType.ClipPlane;
            var objs = doc.Objects.FindByFilter(settings);
            foreach (var obj in objs)
                doc.Objects.Delete(obj, true, true);
        }

        /// <summary>
        /// Reads the box of a saved scene from the database into the fields and the document
        /// strings.
        /// </summary>
        private static void SetClipPlanesPosStrings(long recID)
        {
            using (var entities = new draftingEntities())
            {
                SaveScene sceneRecord =
                    entities.SaveScene.Where(r => r.ID == recID)
                        .FirstOrDefault();
                // A missing record shows a message and throws, which ends the whole command.
                if (sceneRecord == null)
                {
                    csLogger.msgBox("Scene is deleted from the database!");
                    throw new Exception();
                }

                x1 = Convert.ToInt64(sceneRecord.x1);
                x2 = Convert.ToInt64(sceneRecord.x2);
                y1 = Convert.ToInt64(sceneRecord.y1);
                y2 = Convert.ToInt64(sceneRecord.y2);
                z1 = Convert.ToInt64(sceneRecord.z1);
                z2 = Convert.ToInt64(sceneRecord.z2);

                RhinoDoc.ActiveDoc.Strings.SetString("cppx11", x1.ToString());
                RhinoDoc.ActiveDoc.Strings.SetString("cppx22", x2.ToString());
                RhinoDoc.ActiveDoc.Strings.SetString("cppy11", y1.ToString());
                RhinoDoc.ActiveDoc.Strings.SetString("cppy22", y2.ToString());
                RhinoDoc.ActiveDoc.Strings.SetString("cppz11", z1.ToString());
                RhinoDoc.ActiveDoc.Strings.SetString("cppz22", z2.ToString());
            }
        }

        /// <summary>
        /// Flattens the objects onto world XY and fills the scale texts. It then selects everything
        /// in top view and exports it, returning every exported object including the scale objects.
        /// The view key only matters for "top" and "bottom".
        /// </summary>
        private static List<RhinoObject> remap(Plane cPlane, RhinoObject[] objs, RhinoObject[] scaleObjs, string view, string viewDir, string look, string Y1, string Y2, string sceneName, BoundingBox cPlnBbox, RhinoDoc doc, long recID, csDrawingData drawingData)
        {
            XYMapObjs(cPlane, view, doc, ref objs);
            objs = SelectAndSetTexts(scaleObjs, look, Y1, Y2, sceneName, doc, objs, cPlnBbox, recID);

            RhinoApp.RunScript("_setview w top ", false);
            foreach (RhinoObject obj in objs)
                doc.Objects.Select(obj.Id, true, true);
            doc.Views.Redraw();

            // Document notes are restored in finally, so the embedded drawing data stays only in
            // the exported file.
            var orgObjs = RhinoDoc.ActiveDoc.Notes;
            try
            {
                if (drawingData == null)
                    RunExportScript(sceneName);
                else
                {
                    // The drawing data goes between fixed start and end markers so it can be found
                    // in the saved notes.
                    RhinoDoc.ActiveDoc.Notes = "#LanneToDataStart#" + drawingData + "#LanneToDataEnd#";
                    // Example: system "Fuel Oil" and scene "POR_1" write POR_1.3dm into the
                    // Fuel_Oil folder under filePath, matching the folders made by
                    // CreateSystemFolders.
                    bool exportScriptResponse = RhinoApp.RunScript(
                        $"_-Export SaveNotes=Yes \"{filePath + FormSceneMonitor.selectedSystemName.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + sceneName + @".3dm "}\" Enter",
                        false);
                }
            }
            catch
            {
                // If the export with drawing data throws, the scene is exported without it.
                RunExportScript(sceneName);
            }
            finally
            {
                RhinoDoc.ActiveDoc.Notes = orgObjs;
            }

            return objs.ToList();
        }

        /// <summary>
        /// Exports the current selection to the scene's file without saving notes; callers ignore
        /// the result.
        /// </summary>
        private static bool RunExportScript(string sceneName)
        {
            return RhinoApp.RunScript(
                $"_-Export \"{filePath + FormSceneMonitor.selectedSystemName.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + sceneName + @".3dm "}\"",
                false);
        }

        /// <summary>
        /// Fills the texts of the scale block by object name and adds each scale object to the
        /// exported set. The named objects are assumed to be text.
        /// </summary>
        private static RhinoObject[] SelectAndSetTexts(RhinoObject[] scaleObjs, string look, string Y1, string Y2, string sceneName, RhinoDoc doc, RhinoObject[] objs, BoundingBox cPlnBbox, long recID)
        {
            foreach (RhinoObject scaleObj in scaleObjs)
            {
                TextEntity text = scaleObj.Geometry as TextEntity;
                switch (scaleObj.Name)
                {
                    case "SECTION":
                        text.Text = sceneName + " VIEW";
                        if (recID != -1) scaleObj.Attributes.SetUserString("sceneRecID", recID.ToString());
                        // TOP and BTM scenes replace the "<scene> VIEW" title with a fixed one.
                        if (sceneName.StartsWith("TOP"))
                            text.Text = "TOP VIEW";
                        if (sceneName.StartsWith("BTM"))
                            text.Text = "BOTTOM VIEW";
                        // Titles of top and bottom scenes are moved along X to the clip box
                        // centre, except in Steeler with automatic reference lines.
                        if ((Settings.Default.configuration != "Steeler" || Settings.Default.getPartSectionsRefLine != "Auto") && (sceneName.StartsWith("TOP") || sceneName.StartsWith("BTM")))
                            text.Transform(Transform.Translation(new Vector3d(new Point3d(cPlnBbox.Center.X - text.Plane.Origin.X, 0, 0))));
                        text.TextHeight = 4;
                        break;
                    case "Looking":
                        text.Text = look;
                        if (sceneName.StartsWith("TOP") || sceneName.StartsWith("BTM"))
                        {
                            if ((Settings.Default.configuration != "Steeler" || Settings.Default.getPartSectionsRefLine != "Auto") && (sceneName.StartsWith("TOP") || sceneName.StartsWith("BTM")))
                                text.Transform(Transform.Translation(new Vector3d(new Point3d(cPlnBbox.Center.X - text.Plane.Origin.X, 0, 0))));
                            // Example: scene "TOP_PORT" gives "From PORT"; this needs an
                            // underscore in the scene name.
                            text.Text = "From " + sceneName.Split("_".ToCharArray())[1];
                        }
                        text.TextHeight = 3;
                        break;
                    case "y11":
                        text.Text = Y1;
                        break;
                    case "y22":
                        text.Text = Y2;
                        break;
                    case "ScaleText":
                        if ((Settings.Default.configuration != "Steeler" || Settings.Default.getPartSectionsRefLine != "Auto") && (sceneName.StartsWith("TOP") || sceneName.StartsWith("BTM")))
                            text.Transform(Transform.Translation(new Vector3d(new Point3d(cPlnBbox.Center.X - text.Plane.Origin.X, 0, 0))));
                        text.TextHeight = 2; break;
                    default: break;
                }

                scaleObj.CommitChanges();
                // Union avoids adding a scale object twice.
                objs = objs.Union(new[] { scaleObj }).ToArray();
            }
            return objs;
        }

        /// <summary>
        /// Side views are moved from their CPlane onto world XY. The bottom view is mirrored across
        /// the world ZX plane, flipping Y. The top view is already on world XY and is left alone.
        /// </summary>
        internal static void XYMapObjs(Plane cPlane, string view, RhinoDoc doc, ref RhinoObject[] objs)
        {
            csLogger.log("Mapping objects to XY plane");
            if (view != "top" && view != "bottom")
            {
                Transform xform = Transform.PlaneToPlane(cPlane, Plane.WorldXY);
                foreach (RhinoObject obj in objs)
                {
                    bool check = obj.Geometry.Transform(xform);
                    obj.CommitChanges();
                }
            }

            if (view == "bottom")
            {
                Transform xform = Transform.Mirror(Plane.WorldZX);
                foreach (RhinoObject obj in objs)
                {
                    bool check = obj.Geometry.Transform(xform);
                    obj.CommitChanges();
                }
            }

            doc.Views.Redraw();
        }

        /// <summary>
        /// Ensures a set of clipping planes exists and points the six fields at them by their "CP"
        /// key.
        /// </summary>
        private static void getClipPlanes()
        {
            var doc = RhinoDoc.ActiveDoc;
            var settings = new ObjectEnumeratorSettings();
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;
            settings.ObjectTypeFilter = ObjectType.ClipPlane;
            var objs = doc.Objects.FindByFilter(settings);

            // No planes or more than six means the set is unusable, so all are deleted and
            // recreated; a failure shows a message and throws.
            if (objs.Count() == 0 || objs.Count() > 6)
            {
                foreach (var obj in objs)
                {
                    doc.Objects.Delete(obj, true, true);
                }
                try
                { ClipperManager.csCPManager.AddClipPlanes(true);
                }
                catch
                {
                    csLogger.msgBox("Please reactive and disable 'Enable CP' checkbox on ValvivelClipper window!");
                    throw new Exception();
                }
            }

            objs = doc.Objects.FindByFilter(settings);
            foreach (var obj in objs)
                if (obj.Attributes.GetUserString("CP") != null)
                {
                    var key = obj.Attributes.GetUserString("CP");
                    switch (key)
                    {
                        case "x11":
                            clippingPlaneObjX1 = obj; break;
                        case "x22":
                            clippingPlaneObjX2 = obj; break;
                        case "y11":
                            clippingPlaneObjY1 = obj; break;
                        case "y22":
                            clippingPlaneObjY2 = obj; break;
                        case "z11":
                            clippingPlaneObjZ1 = obj; break;
                        case "z22":
                            clippingPlaneObjZ2 = obj; break;
                        default:
                            throw new NotImplementedException();
                    }
                }
        }

        /// <summary>
        /// Builds and creates the export root folder from the project settings, asking for a
        /// project when none is set. It returns the path with a trailing separator.
        /// </summary>
        internal static string getFilePath()
        {
            csLogger.log("Getting file path");
            int shipyardID = Settings.Default.shipyardServerID;
            string projName = Settings.Default.projectName;
            if (projName == "")
            {
                csLogger.msgBox("Please select project!");
                FormSelectProject form = new FormSelectProject();
                form.BringToFront();
                DialogResult dr = form.ShowDialog();
            }
            var shipyardName = Settings.Default.shipyardName;
            var shipyardID2 = Settings.Default.shipyardServerID;
            var projName2 = Settings.Default.projectName;
            var projectID = Settings.Default.projectServerID;
            var directory = projName2 + System.IO.Path.DirectorySeparatorChar;
            // With CompanyID 0 an extra level "<shipyard id>-<shipyard name>" goes before the
            // project folder.
            if (csDbConfig.CompanyID == 0)
                directory = shipyardID2 + "-" + shipyardName + System.IO.Path.DirectorySeparatorChar + projName2 + System.IO.Path.DirectorySeparatorChar;
            string DirectoryPath = Settings.Default.make2dPath + System.IO.Path.DirectorySeparatorChar + directory;
            try
            {
                System.IO.Directory.CreateDirectory(DirectoryPath);
            }
            catch (Exception)
            {
                // If the configured folder cannot be created, a fixed fallback drive path is tried
                // once; a second failure throws.
                csLogger.log("Couldn't create folder at " + DirectoryPath + ", Trying on 'D:\\SEC\\' path..");
                DirectoryPath = "D:\\SEC\\" + directory;
                try
                {
                    System.IO.Directory.CreateDirectory(DirectoryPath);
                }
                catch (Exception)
                {
                    csLogger.log("Couldn't create folder in D, Command Failed!");
                    throw new Exception();
                }
            }
            CreateSystemFolders(DirectoryPath);
            return DirectoryPath;
        }

        /// <summary>
        /// Creates one subfolder for each drawing system added by the current company, with spaces
        /// in the name replaced by underscores to match the export paths.
        /// </summary>
        internal static void CreateSystemFolders(string directory)
        {
            using (draftingEntities entities = new draftingEntities())
            {
                foreach (var sys in entities.DrawingSystem.Where(r => r.AddedBy == csDbConfig.CompanyID).ToList())
                    System.IO.Directory.CreateDirectory(directory + sys.Name.Replace(" ","_") + System.IO.Path.DirectorySeparatorChar);
            }
        }
    }
}
