/*
 * Runs a Rhino command that asks for Brep parts and then produces section, scene or isometric
 * drawings, depending on the saved Type setting. RunCommand repeats the selection prompt while the
 * user changes options, which are stored in Properties.Settings.Default. For Scene, or Section
 * with SectionType Auto, it also asks for reference parts. It then unlocks a layer, fills a
 * csDrawingData, runs at most one save method, returns the picked parts to Normal mode and relocks
 * the layer. The scene-project methods take their bounds from tagged clipping planes through
 * getAxis or from reference parts, build the scene, and clean up projected objects in finally
 * blocks or after the loop.
 */
using LanneTo;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo
{
    [CommandStyle(Style.ScriptRunner)]
    public partial class CmdGetPartSections : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdGetPartSections _instance;
        /// <summary>
        /// The position of each entry is the index that getScaleIndex returns and that
        /// AddOptionList uses as the current choice.
        /// </summary>
        List<string> scales = new List<string> { "sc1", "sc2", "sc3", "sc4", "sc5", "sc10", "sc15", "sc20", "sc25", "sc30", "sc35", "sc40", "sc50" };
        public CmdGetPartSections()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdGetPartSections command.</summary>
        public static CmdGetPartSections Instance => _instance;

        /// <summary>
        /// Name the user types to run the command.
        /// </summary>
        public override string EnglishName => "ndGetPartSections";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] sectionPartRefs = null;
            ObjRef[] referencePartRefs = null;

            // Starts from the saved setting; getOptionValue may change it during the prompt loop,
            // and it is then passed to the save methods.
            int padding = Properties.Settings.Default.getPartSectionsPadding;

            // A new GetObject is built on each pass, so the options shown reflect any setting
            // changed on the previous pass.
            while (true)
            {
                //these are the objects
                var go2_getParts = new GetObject();


                //following three lines are somewhat redundant here, but if you use the select command you must make sure that AcceptNothing is set to false. This should fix the hit the trap when you type <Enter> problem.
                go2_getParts.SetCommandPrompt("Select section parts");
                go2_getParts.AcceptNothing(false);
                go2_getParts.GeometryFilter = Rhino.DocObjects.ObjectType.Brep;
                // Which options are added depends on the current Type setting.
                appendOptions(ref go2_getParts);
                // Requires at least one object; a maximum of 0 leaves the count unbounded.
                var res_selectParts = go2_getParts.GetMultiple(1, 0);
                if (res_selectParts == GetResult.Object)
                {
                    sectionPartRefs = go2_getParts.Objects();
                    break;
                }
                else if (res_selectParts == GetResult.Option)
                {
                    // Updates the setting, or padding by reference, then loops to rebuild the
                    // prompt with the new values.
                    getOptionValue(go2_getParts, ref padding);
                    continue;
                }
                // Any result other than an object or an option ends the command before anything is
                // changed.
                return Result.Cancel;
            }
            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            // Reference parts are requested only for type Scene, or type Section with SectionType
            // Auto; in every other case referencePartRefs stays null.
            if (Properties.Settings.Default.getPartSectionsType != "Isometric" && Properties.Settings.Default.getPartSectionsType != "SceneProject" && Properties.Settings.Default.getPartSectionsType != "PlateSceneProject")
            {
                if (Properties.Settings.Default.getPartSectionsType == "Scene" || (Properties.Settings.Default.getPartSectionsSectionType == "Auto" && Properties.Settings.Default.getPartSectionsType == "Section"))
                {


                    //select the plates that will be used for planar reference
                    var res_getRefParts = RhinoGet.GetMultipleObjects("Select planar reference parts", false, Rhino.DocObjects.ObjectType.Brep, out referencePartRefs);
                    if (res_getRefParts != Result.Success)
                        return res_getRefParts;

                    // Section keeps only parts that have a PartID and PartType "Curve"; Scene
                    // keeps any part with a PartID. If three parts are picked and only one has a
                    // PartID, one remains.
                    if (Properties.Settings.Default.getPartSectionsType == "Section")
                        referencePartRefs = referencePartRefs.Where(r => r.Object().Attributes.GetUserString("PartID") != null && r.Object().Attributes.GetUserString("PartType") == "Curve").ToArray();
                    else
                        referencePartRefs = referencePartRefs.Where(r => r.Object().Attributes.GetUserString("PartID") != null).ToArray();
                    // An empty result stops the command here, before the layer is unlocked, so
                    // there is nothing to restore.
                    if (referencePartRefs.Count() == 0)
                    {
                        csLogger.msgBox("PLEASE SELECT REFERENCE PARTS THAT ARE DEFINED WITH VALVIVEL STEELER AND HAVE PLANAR FORM!");
                        return Result.Failure;
                    }
                }
            }
            // unlocked records whether this call unlocked the layer, so the layer is relocked at
            // the end only in that case.
            var unlocked = csLayerHandler.UnlockMake2DLayer(doc);


            // The system is set to "Structure" in the saved settings and in the static
            // FormSceneMonitor field before any drawing is made.
            Properties.Settings.Default.sectionSystem = "Structure";
            Properties.Settings.Default.Save();
            FormSceneMonitor.selectedSystemName = "Structure";
            // execution operations
            CmdMake2dAuto.filePath = CmdMake2dAuto.getFilePath();

            csDrawingData data = new csDrawingData();
            // Passed by reference, so the set of section parts used below may be replaced here.
            setStiffenerNames(ref sectionPartRefs, doc, ref data);

            // Only the saved Type setting chooses the branch; a value matching none of the five
            // runs no save method.
            if (Properties.Settings.Default.getPartSectionsType == "Scene")
                saveScenes(sectionPartRefs, referencePartRefs, padding, ref data);
            else if (Properties.Settings.Default.getPartSectionsType == "Section")
                saveSections(sectionPartRefs, referencePartRefs, padding, doc, ref data);
            else if (Properties.Settings.Default.getPartSectionsType == "Isometric")
                saveIsometric(sectionPartRefs, doc, ref data);
            else if (Properties.Settings.Default.getPartSectionsType == "SceneProject")
                saveSceneProject(sectionPartRefs, padding, doc);
            else if (Properties.Settings.Default.getPartSectionsType == "PlateSceneProject")
                savePlateSceneProject(sectionPartRefs, padding, doc);

            // Each section part is set back to Normal mode, and CommitChanges writes the new
            // attributes to the document.
            foreach (var sectionRef in sectionPartRefs)
            {
                var obj = sectionRef.Object();
                obj.Attributes.Mode = Rhino.DocObjects.ObjectMode.Normal;
                obj.CommitChanges();
            }

            //lock the layer if it was locked previously
            if (unlocked)
                csLayerHandler.LockMake2DLayer(doc);

            csLogger.log("Done.");
            return Result.Success;
        }

        /// <summary>
        /// For Type "SceneProject" this adds eight options: Type, StiffenerNameFormat, Scale,
        /// Padding, ClippingPlanes, AddNotDefinedParts, AddSectionOfPlates and ProjectionAxis.
        /// </summary>
        private void appendOptions(ref GetObject getObject)
        {
            getObject.AddOption("Type", Properties.Settings.Default.getPartSectionsType);
            getObject.AddOption("StiffenerNameFormat", Properties.Settings.Default.getPartSectionsStiffenerNameFormat);
            getObject.AddOptionList("Scale", scales, getScaleIndex());
            if (Properties.Settings.Default.getPartSectionsType == "Isometric")
                getObject.AddOption("CameraView", Properties.Settings.Default.getPartSectionsIsometricCameraView);
            if (Properties.Settings.Default.getPartSectionsType == "Section")
            {
                getObject.AddOption("SectionType", Properties.Settings.Default.getPartSectionsSectionType);
                getObject.AddOption("AddPartProjections", Properties.Settings.Default.getPartSectionsAddPartProjections);
                if (Properties.Settings.Default.getPartSectionsSectionType == "ManualCurve")
                {
                    getObject.AddOption("AddSectionLineToTop", Properties.Settings.Default.getPartSectionsManualCrvAddLineToTop);
                }
            }
            if (Properties.Settings.Default.getPartSectionsType == "Scene" || Properties.Settings.Default.getPartSectionsType == "SceneProject")
                getObject.AddOption("Padding", Properties.Settings.Default.getPartSectionsPadding.ToString());
            if (Properties.Settings.Default.getPartSectionsType == "SceneProject")
            {
                getObject.AddOption("ClippingPlanes", Properties.Settings.Default.getPartSectionsSceneProjectCP);
                getObject.AddOption("AddNotDefinedParts", Properties.Settings.Default.getPartSectionsSceneProjectAddNotDefined);
                getObject.AddOption("AddSectionOfPlates", Properties.Settings.Default.getPartSectionsSceneProjectAddSection);
                getObject.AddOption("ProjectionAxis", Properties.Settings.Default.getPartSectionsSceneProjectionAxis);
            }
            if (Properties.Settings.Default.getPartSectionsType == "Section" || Properties.Settings.Default.getPartSectionsType == "Scene")
                getObject.AddOption("RefLine", Properties.Settings.Default.getPartSectionsRefLine);
        }

        /// <summary>
        /// Builds one scene bounded by the tagged clipping planes, the same steps as the Manual
        /// branch of saveSceneProject.
        /// </summary>
        private void savePlateSceneProject(ObjRef[] sectionPartRefs, int padding, RhinoDoc doc)
        {
            var headHeight = getMaxHeight(sectionPartRefs);



            using (var steelerContext = new steelerEntities())
            {
                var toProjectGuids = getToProjectGuids(sectionPartRefs, doc, steelerContext);


                // The finally block also runs when getAxis finds no clipping planes and the method
                // returns early, so cleanM2DObjs runs on every path out of this block.
                try
                {


                var (axis, bboxCorners, Axis1End, Axis2End) = getAxis(doc);
                if (bboxCorners == null)
                    return;

                var sceneName = buildSceneName(axis, Axis1End, Axis2End);

                var sceneScaleInfo = getAutoSceneInfo(new List<string> { sceneName });

                // May add objects to toProjectGuids by reference; these are included in the
                // projection and in the cleanup.
                csSectionHandler.controlAndAppendSection(sceneScaleInfo[sceneName], bboxCorners, ref toProjectGuids, sectionPartRefs);

                CmdMake2dAuto.Make2dScene(doc, sceneName, sceneScaleInfo, "", toProjectGuids.Select(r => new ObjRef(r)).ToList(), bboxCorners);
                }
                finally
                {
                    cleanM2DObjs(toProjectGuids.Select(r => new ObjRef(r).Object()).ToList(), doc);
                }
            }

        }

        /// <summary>
        /// For Scale "1/20" this builds "sc20" and returns 7; "1/05" loses "1/0" first and gives
        /// "sc5", index 4. A value that is not in the list returns -1.
        /// </summary>
        private int getScaleIndex()
        {
            string inlistScale = "sc" + Properties.Settings.Default.Scale.Replace("1/0", "").Replace("1/", "");
            return scales.FindIndex(r => r == inlistScale);
        }

        /// <summary>
        /// With ClippingPlanes set to Manual, one scene is fitted to the clipping-plane bounds;
        /// otherwise the user picks reference parts and one scene is made for each entry that
        /// getPlanePartRefs returns.
        /// </summary>
        private void saveSceneProject(ObjRef[] sectionPartRefs, int padding, RhinoDoc doc)
        {
            var headHeight = getMaxHeight(sectionPartRefs);



            using (var steelerContext = new steelerEntities())
            {
                var toProjectGuids = getToProjectGuids(sectionPartRefs, doc, steelerContext);
                if (Properties.Settings.Default.getPartSectionsSceneProjectCP == "Manual")//fit in the bbox of selected Clipping Plane
                {

                    try
                    {
                        var (axis, bboxCorners, Axis1End, Axis2End) = getAxis(doc);
                        if (bboxCorners == null)
                            return;

                        var sceneName = buildSceneName(axis, Axis1End, Axis2End);

                        var sceneScaleInfo = getAutoSceneInfo(new List<string> { sceneName });

                        csSectionHandler.controlAndAppendSection(sceneScaleInfo[sceneName], bboxCorners, ref toProjectGuids, sectionPartRefs);

                        CmdMake2dAuto.Make2dScene(doc, sceneName, sceneScaleInfo, "", toProjectGuids.Select(r => new ObjRef(r)).ToList(), bboxCorners);
                    }
                    finally
                    {
                        cleanM2DObjs(toProjectGuids.Select(r => new ObjRef(r).Object()).ToList(), doc);
                    }
                }
                else//fit in the bbox of current plates part
                {

                    Rhino.Commands.Result getRes;

                    ObjRef[] getRefs;

                    // If this prompt does not succeed, the method returns and makes no scenes.
                    getRes = RhinoGet.GetMultipleObjects("Get reference part(s)", false, Rhino.DocObjects.ObjectType.Brep, out getRefs);
                    if (getRes != Rhino.Commands.Result.Success)
                        return;

                    var planeRefs = getPlanePartRefs(getRefs, steelerContext, doc);


                    foreach (var planeRef in planeRefs)
                    {
                        // Each scene works on a copy, so sections appended for one scene do not
                        // carry over into the next.
                        var newToProjectGuids = new List<Guid>(toProjectGuids);
                        // The scene name comes from the plane entry and padding;
                        // getAutoSceneBBoxVals then derives the bounds from that name and
                        // headHeight.
                        var sceneName = getAutoSceneName(planeRef.Item2.First(), planeRef.Item3, padding);

                        var sceneScaleInfo = getAutoSceneInfo(new List<string> { sceneName });

                        var bboxCorners = getAutoSceneBBoxVals(sceneName, headHeight);

                        csSectionHandler.controlAndAppendSection(sceneScaleInfo[sceneName], bboxCorners, ref newToProjectGuids, sectionPartRefs);

                        CmdMake2dAuto.Make2dScene(doc, sceneName, sceneScaleInfo, "", newToProjectGuids.Select(r => new ObjRef(r)).ToList(), bboxCorners);

                        // Only the objects added for this scene are removed here; the shared base
                        // objects stay for the remaining scenes.
                        cleanM2DObjs(newToProjectGuids.Except(toProjectGuids).Select(r => new ObjRef(r).Object()).ToList(), doc);
                    }

                    // The base objects are cleaned once, after every scene has been made.
                    cleanM2DObjs(toProjectGuids.Select(r => new ObjRef(r).Object()).ToList(), doc);

                }
            }
        }

        /// <summary>
        /// Returns the projection axis, the bounds as x1, x2, y1, y2, z1, z2, and the two bounds
        /// along that axis. The value ('T', null) means no clipping planes were found, and callers
        /// check the list for null.
        /// </summary>
        private (char, List<long>, double, double) getAxis(RhinoDoc doc)
        {
            var objOps = new ObjectEnumeratorSettings();
            objOps.IncludeLights = false;
            objOps.IncludeGrips = false;
            objOps.LockedObjects = true;
            objOps.HiddenObjects = true;
            objOps.ObjectTypeFilter = Rhino.DocObjects.ObjectType.ClipPlane;
            // Locked and hidden clipping planes are included, so planes that cannot be seen still
            // supply bounds.
            var getClippingPlanes = doc.Objects.FindByFilter(objOps);
            if (getClippingPlanes.Count() == 0)
            {
                csLogger.msgBox("PLEASE ENABLE CLIPPING PLANES FROM VALVIVEL CLIPPER!");
                return ('T', null, 0, 0);
            }

            // Each bound is read from the clipping plane tagged x11, x22, y11, y22, z11 or z22.
            // First() throws if any tag is missing.
            long x1 = Convert.ToInt64(getClippingPlanes.Where(r => r.Attributes.GetUserString("CP") == "x11").First().Geometry.GetBoundingBox(true).GetCorners()[0].X);
            // Corner 0 of a Rhino bounding box is its minimum point, corner 2 has maximum X and Y,
            // and corner 4 has maximum Z. Convert.ToInt64 rounds to the nearest integer, with
            // halves going to even, so 12.5 becomes 12.
            long x2 = Convert.ToInt64(getClippingPlanes.Where(r => r.Attributes.GetUserString("CP") == "x22").First().Geometry.GetBoundingBox(true).GetCorners()[2].X);
            long y1 = Convert.ToInt64(getClippingPlanes.Where(r => r.Attributes.GetUserString("CP") == "y11").First().Geometry.GetBoundingBox(true).GetCorners()[0].Y);
            long y2 = Convert.ToInt64(getClippingPlanes.Where(r => r.Attributes.GetUserString("CP") == "y22").First().Geometry.GetBoundingBox(true).GetCorners()[2].Y);
            long z1 = Convert.ToInt64(getClippingPlanes.Where(r => r.Attributes.GetUserString("CP") == "z11").First().Geometry.GetBoundingBox(true).GetCorners()[0].Z);
            long z2 = Convert.ToInt64(getClippingPlanes.Where(r => r.Attributes.GetUserString("CP") == "z22").First().Geometry.GetBoundingBox(true).GetCorners()[4].Z);


            var bboxCorners = new List<long> { x1, x2, y1, y2, z1, z2 };

            // Absolute values make the extents positive even if a lower tag lies beyond the upper
            // one.
            long XAxisLength = Math.Abs(x2 - x1);
            long YAxisLength = Math.Abs(y2 - y1);
            long ZAxisLength = Math.Abs(z2 - z1);

            var axisLengths = new long[3] { XAxisLength, YAxisLength, ZAxisLength };

            // Auto projects along the shortest extent, with ties going to X, then Y. For X 0 to
            // 100, Y 0 to 4000 and Z 0 to 3000, the lengths are 100, 4000 and 3000, so the result
            // is ('X', bounds, 0, 100).
            if (Properties.Settings.Default.getPartSectionsSceneProjectionAxis == "Auto")
            {
                if (axisLengths.Min() == XAxisLength)
                    return ('X', bboxCorners, bboxCorners[0], bboxCorners[1]);
                else if (axisLengths.Min() == YAxisLength)
                    return ('Y', bboxCorners, bboxCorners[2], bboxCorners[3]);
                else if (axisLengths.Min() == ZAxisLength)
                    return ('Z', bboxCorners, bboxCorners[4], bboxCorners[5]);

                return ('T', null, 0, 0);//this code path is not possible
            }
            else//user picked an axis from options, use manual one
            {

                // Any saved value other than "X" or "Y" falls through to Z.
                if (Properties.Settings.Default.getPartSectionsSceneProjectionAxis == "X")
                    return ('X', bboxCorners, bboxCorners[0], bboxCorners[1]);
                else if (Properties.Settings.Default.getPartSectionsSceneProjectionAxis == "Y")
                    return ('Y', bboxCorners, bboxCorners[2], bboxCorners[3]);
                else
                    return ('Z', bboxCorners, bboxCorners[4], bboxCorners[5]);
            }
        }
    }
}
