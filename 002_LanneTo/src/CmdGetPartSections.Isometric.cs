/*
 * Prepares selected plate, stiffener and profile objects for isometric Make2D export, runs one
 * export per camera plane into .3dm files, and then puts back the user strings it replaced.
 * saveIsometric drives the process. setUserStrsForIsoM2D, setStiffenerAttrs and setProfileAttrs
 * each copy an object's original user strings into one shared dictionary, keyed by part name,
 * stiffener number or object ID, or "Profile" plus ID, and then write ND label strings in their
 * place. recoverUserAttrs uses those same keys to restore the originals. The same class also turns
 * clicked command options into saved settings, adds seam points where two curves overlap, and
 * draws stiffener section lines with their end points.
 */
using LanneTo.Logic.Objects;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;

using LanneTo.Logic.Handlers;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
namespace LanneTo
{
    public partial class CmdGetPartSections : Command
    {
        /// <summary>
        /// Adds a seam point at the middle of the first overlap between two curves and appends its
        /// ID to wldPtGuids. It returns with no change if either object is not a curve or if the
        /// curves only cross and never overlap.
        /// </summary>
        internal static void controlGuidsForSeamPt(ref List<Guid> wldPtGuids, Guid guid1, Guid guid2, RhinoDoc doc)
        {
            Curve crv1 = new ObjRef(guid1).Object().Geometry as Curve;
            Curve crv2 = new ObjRef(guid2).Object().Geometry as Curve;
            if (crv1 == null || crv2 == null) return;
            // Only overlap events are kept, so curves that meet at a single crossing point produce
            // no seam point; 0.1 is used as both the intersection and the overlap tolerance.
            IntersectionEvent xEvent = Intersection.CurveCurve(crv1, crv2, 0.1, 0.1).Where(r => r.IsOverlap).FirstOrDefault();
            if (xEvent == null) return;

            // OverlapA is the overlap's parameter interval on crv1, so an overlap from t=2 to t=6
            // puts the point at crv1.PointAt(4).
            Point3d xPoint = crv1.PointAt(xEvent.OverlapA.Mid);
            // The point is added to the active document, and its orientation string comes from
            // csMethods.getOrientation measured against the first curve.
            Guid gP = RhinoDoc.ActiveDoc.Objects.AddPoint(xPoint);
            RhinoObject pointObj = new ObjRef(gP).Object();
            pointObj.Attributes.SetUserString("NDSeamPoint", "true");
            pointObj.Attributes.SetUserString("NDSeamOrientation", csMethods.getOrientation(xPoint, crv1));
            // The seam point goes on the same layer as the first curve, so it follows that curve's
            // layer visibility and locking.
            pointObj.Attributes.LayerIndex = new ObjRef(guid1).Object().Attributes.LayerIndex;
            // CommitChanges writes the edited attributes back to the document object; without it
            // the user strings and layer would not persist.
            pointObj.CommitChanges();
            wldPtGuids.Add(gP);
        }


        /// <summary>
        /// Draws the section line for one stiffener looked up by its database ID, tags it with
        /// profile and ID strings, and appends its end points and then the line to toProjectGuids.
        /// An unknown ID adds nothing.
        /// </summary>
        private void addStiffenerObjsToList(ref List<Guid> toProjectGuids, steelerEntities db, string stiffenerId, RhinoDoc doc)
        {
            // stiffenerId is a string, so the match is made on the ID's text form.
            SeparateStiffenerTable stiffener = db.SeparateStiffenerTable.Where(r => r.ID.ToString() == stiffenerId).FirstOrDefault();
            if (stiffener == null) return;
            string profileType = stiffener.ProfileType;
            // The profile type is normalized by fixLBformat before it is stored on the curve as
            // NDStiffenerProfile.
            fixLBformat(ref profileType);
            Curve stiffenerLine = getRefCrvInterval(stiffener);
            // End points with cut information are added before the line itself, so they come first
            // in toProjectGuids.
            addEndPtsWithCutInfo(stiffener, doc, ref toProjectGuids, stiffenerLine);

            //draw section line
            Guid crvGuid = doc.Objects.AddCurve(stiffenerLine);
            RhinoObject crvObj = new ObjRef(crvGuid).Object();
            crvObj.Attributes.SetUserString("NDStiffenerProfile", profileType);
            crvObj.Attributes.SetUserString("NDStiffenerID", stiffener.ID.ToString());
            crvObj.CommitChanges();

            // A stiffener that is not on the sweep line is drawn dashed. The linetype source must
            // be set to the object, or Rhino ignores LinetypeIndex and keeps the layer's linetype.
            if (!stiffener.onSweepLine)
            {
                crvObj.Attributes.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject;
                crvObj.Attributes.LinetypeIndex = doc.Linetypes.FindName("Dashed").LinetypeIndex;
                crvObj.CommitChanges();
            }

            toProjectGuids.Add(crvGuid);
        }
        /// <summary>
        /// Handles the command-line option the user just clicked. Each case moves its persisted
        /// setting to the next value in a fixed cycle and saves it, so the choice carries over to
        /// later runs.
        /// </summary>
        private void getOptionValue(GetObject getObject, ref int padding)
        {
            switch (getObject.Option().EnglishName)
            {
                case "Type":
                    // Cycles Section → Scene → Isometric → SceneProject → PlateSceneProject →
                    // Section. A stored value outside this list matches no branch and stays as it
                    // is.
                    if (Properties.Settings.Default.getPartSectionsType == "Section")
                        Properties.Settings.Default.getPartSectionsType = "Scene";
                    else if (Properties.Settings.Default.getPartSectionsType == "Scene")
                        Properties.Settings.Default.getPartSectionsType = "Isometric";
                    else if (Properties.Settings.Default.getPartSectionsType == "Isometric")
                        Properties.Settings.Default.getPartSectionsType = "SceneProject";
                    else if (Properties.Settings.Default.getPartSectionsType == "SceneProject")
                        Properties.Settings.Default.getPartSectionsType = "PlateSceneProject";
                    else if (Properties.Settings.Default.getPartSectionsType == "PlateSceneProject")
                        Properties.Settings.Default.getPartSectionsType = "Section";

                    // Settings.Save persists the new value to user settings; without it the change
                    // would last only for this session.
                    Properties.Settings.Default.Save();
                    break;
                case "StiffenerNameFormat":
                    if (Properties.Settings.Default.getPartSectionsStiffenerNameFormat == "JustProfile")
                        Properties.Settings.Default.getPartSectionsStiffenerNameFormat = "WithID";
                    else
                        Properties.Settings.Default.getPartSectionsStiffenerNameFormat = "JustProfile";

                    Properties.Settings.Default.Save();
                    break;
                case "Scale":
                    string s = "1/";

                    // List entries have the form "sc" plus a number. A number below 10 gets a
                    // zero-padded denominator, so "sc5" is saved as "1/05", while "sc20" becomes
                    // "1/20".
                    if (Convert.ToInt32(scales[getObject.Option().CurrentListOptionIndex].Replace("sc", ""))<10) s = "1/0";

                    Properties.Settings.Default.Scale = scales[getObject.Option().CurrentListOptionIndex].Replace("sc", s);
                    Properties.Settings.Default.Save();
                    break;
                case "Padding":
                    // With acceptNothing set to true, pressing Enter keeps the current padding.
                    // Whatever value padding holds afterwards is stored and saved.
                    RhinoGet.GetInteger("Enter padding", true, ref padding);
                    Properties.Settings.Default.getPartSectionsPadding = padding;
                    Properties.Settings.Default.Save();
                    break;
                case "CameraView":
                    // Cycles FourView → Custom → SinglePart → FourView; any other stored value is
                    // reset to FourView.
                    if (Properties.Settings.Default.getPartSectionsIsometricCameraView == "FourView")
                        Properties.Settings.Default.getPartSectionsIsometricCameraView = "Custom";
                    else if (Properties.Settings.Default.getPartSectionsIsometricCameraView == "Custom")
                        Properties.Settings.Default.getPartSectionsIsometricCameraView = "SinglePart";
                    else
                        Properties.Settings.Default.getPartSectionsIsometricCameraView = "FourView";

                    Properties.Settings.Default.Save();
                    break;
                case "SectionType":
                    // A two-way toggle: Auto becomes ManualCurve, and any other value becomes
                    // Auto.
                    if (Properties.Settings.Default.getPartSectionsSectionType == "Auto")
                        Properties.Settings.Default.getPartSectionsSectionType = "ManualCurve";
                    else
                        Properties.Settings.Default.getPartSectionsSectionType = "Auto";

                    Properties.Settings.Default.Save();
                    break;
                case "AddPartProjections":
                    if (Properties.Settings.Default.getPartSectionsAddPartProjections == "Yes")
                        Properties.Settings.Default.getPartSectionsAddPartProjections = "No";
                    else
                        Properties.Settings.Default.getPartSectionsAddPartProjections = "Yes";

                    Properties.Settings.Default.Save();
                    break;
                case "AddSectionLineToTop":
                    if (Properties.Settings.Default.getPartSectionsManualCrvAddLineToTop == "Yes")
                        Properties.Settings.Default.getPartSectionsManualCrvAddLineToTop = "No";
                    else
                        Properties.Settings.Default.getPartSectionsManualCrvAddLineToTop = "Yes";

                    Properties.Settings.Default.Save();
                    break;
                case "ClippingPlanes":
                    if (Properties.Settings.Default.getPartSectionsSceneProjectCP == "Manual")
                        Properties.Settings.Default.getPartSectionsSceneProjectCP = "ReferenceParts";
                    else
                        Properties.Settings.Default.getPartSectionsSceneProjectCP = "Manual";

                    Properties.Settings.Default.Save();
                    break;
                case "AddNotDefinedParts":
                    if (Properties.Settings.Default.getPartSectionsSceneProjectAddNotDefined == "Yes")
                        Properties.Settings.Default.getPartSectionsSceneProjectAddNotDefined = "No";
                    else
                        Properties.Settings.Default.getPartSectionsSceneProjectAddNotDefined = "Yes";

                    Properties.Settings.Default.Save();
                    break;
                case "AddSectionOfPlates":
                    if (Properties.Settings.Default.getPartSectionsSceneProjectAddSection == "Yes")
                        Properties.Settings.Default.getPartSectionsSceneProjectAddSection = "No";
                    else
                        Properties.Settings.Default.getPartSectionsSceneProjectAddSection = "Yes";

                    Properties.Settings.Default.Save();
                    break;
                case "RefLine":
                    // Cycles Auto → Manual → Off → Auto; an unknown value falls back to Auto.
                    if (Properties.Settings.Default.getPartSectionsRefLine == "Auto")
                        Properties.Settings.Default.getPartSectionsRefLine = "Manual";
                    else if (Properties.Settings.Default.getPartSectionsRefLine == "Manual")
                        Properties.Settings.Default.getPartSectionsRefLine = "Off";
                    else
                        Properties.Settings.Default.getPartSectionsRefLine = "Auto";

                    Properties.Settings.Default.Save();
                    break;
                case "ProjectionAxis":
                    // Cycles Auto → X → Y → Z → Auto; an unknown value falls back to Auto.
                    if (Properties.Settings.Default.getPartSectionsSceneProjectionAxis == "Auto")
                        Properties.Settings.Default.getPartSectionsSceneProjectionAxis = "X";
                    else if (Properties.Settings.Default.getPartSectionsSceneProjectionAxis == "X")
                        Properties.Settings.Default.getPartSectionsSceneProjectionAxis = "Y";
                    else if (Properties.Settings.Default.getPartSectionsSceneProjectionAxis == "Y")
                        Properties.Settings.Default.getPartSectionsSceneProjectionAxis = "Z";
                    else
                        Properties.Settings.Default.getPartSectionsSceneProjectionAxis = "Auto";

                    Properties.Settings.Default.Save();
                    break;
            }
        }
        /// <summary>
        /// Exports isometric Make2D drawings of the selected parts in the mode chosen by the
        /// CameraView setting. Labels are applied first and the original attributes and view are
        /// restored last.
        /// </summary>
        internal static void saveIsometric(ObjRef[] sectionPartRefs, RhinoDoc doc, ref csDrawingData drawingData)
        {
            // The view is saved first because the isometric and setview scripts below change the
            // active viewport. It is put back at the end.
            csViewInfo viewInfo = csViewHandler.GetViewInfo();

            // The returned dictionary holds the plate parts' original user strings; the stiffener
            // and profile passes add their entries to it.
            Dictionary<string, List<(string, string)>> preKeyVals = setUserStrsForIsoM2D(ref sectionPartRefs);

            try
            {
                string filePath = CmdMake2dAuto.getFilePath();
                Point3d centerPoint = getBBoxCenter(sectionPartRefs);
                Plane planeSE = new Plane(centerPoint, new Vector3d(1, 1, 0), new Vector3d(-1, 1, 1));
                Plane planeNW = new Plane(centerPoint, new Vector3d(1, -1, 0), new Vector3d(-1, -1, 1));
                planeNW.Flip();
                planeNW.Rotate(-Math.PI / 2, planeNW.Normal);
                Plane planeSW = new Plane(centerPoint, new Vector3d(1, -1, 0), new Vector3d(1, 1, 1));
                Plane planeNE = new Plane(centerPoint, new Vector3d(-1, -1, 0), new Vector3d(1, -1, 1));

                // Part names are set first, then stiffener and profile labels. setStiffenerAttrs
                // may throw to cancel, which skips every export.
                setPartNameAttrs(ref sectionPartRefs, ref drawingData);
                setStiffenerAttrs(ref sectionPartRefs, ref preKeyVals);
                setProfileAttrs(ref sectionPartRefs, ref preKeyVals);

                // FourView runs four times, for SE, SW, NW and NE. Each run switches the viewport
                // to that isometric view, builds a plane from the camera location and axes, runs
                // Make2D, exports to a file named after the view, and removes the direction
                // markers before the next run.
                if (Properties.Settings.Default.getPartSectionsIsometricCameraView == "FourView")
                {
                    RhinoApp.RunScript("_-IsoMetric _SE _enter", false);
                    Point3d cameraLoc = doc.Views.ActiveView.ActiveViewport.CameraLocation;
                    Vector3d cameraX = doc.Views.ActiveView.ActiveViewport.CameraX;
                    Vector3d cameraY = doc.Views.ActiveView.ActiveViewport.CameraY;
                    planeSE = new Plane(cameraLoc, cameraX, cameraY);
                    List<RhinoObject> m2dObjs = getMake2dObjs(planeSE, sectionPartRefs, doc, true);
                    exportMake2dObj(ref m2dObjs, planeSE, "ISO_SE", doc, filePath);
                    cleanIsoCustomDirs(doc);

                    RhinoApp.RunScript("_-IsoMetric _SW _enter", false);
                    cameraLoc = doc.Views.ActiveView.ActiveViewport.CameraLocation;
                    cameraX = doc.Views.ActiveView.ActiveViewport.CameraX;
                    cameraY = doc.Views.ActiveView.ActiveViewport.CameraY;
                    planeNW = new Plane(cameraLoc, cameraX, cameraY);
                    List<RhinoObject> m2dObjs1 = getMake2dObjs(planeNW, sectionPartRefs, doc, true);
                    exportMake2dObj(ref m2dObjs1, planeNW, "ISO_SW", doc, filePath);
                    cleanIsoCustomDirs(doc);

                    RhinoApp.RunScript("_-IsoMetric _NW _enter", false);
                    cameraLoc = doc.Views.ActiveView.ActiveViewport.CameraLocation;
                    cameraX = doc.Views.ActiveView.ActiveViewport.CameraX;
                    cameraY = doc.Views.ActiveView.ActiveViewport.CameraY;
                    planeSW = new Plane(cameraLoc, cameraX, cameraY);
                    List<RhinoObject> m2dObjs2 = getMake2dObjs(planeSW, sectionPartRefs, doc, true);
                    exportMake2dObj(ref m2dObjs2, planeSW, "ISO_NW", doc, filePath);
                    cleanIsoCustomDirs(doc);

                    RhinoApp.RunScript("_-IsoMetric _NE _enter", false);
                    cameraLoc = doc.Views.ActiveView.ActiveViewport.CameraLocation;
                    cameraX = doc.Views.ActiveView.ActiveViewport.CameraX;
                    cameraY = doc.Views.ActiveView.ActiveViewport.CameraY;
                    planeNE = new Plane(cameraLoc, cameraX, cameraY);
                    List<RhinoObject> m2dObjs3 = getMake2dObjs(planeNE, sectionPartRefs, doc, true);
                    exportMake2dObj(ref m2dObjs3, planeNE, "ISO_NE", doc, filePath);
                    cleanIsoCustomDirs(doc);

                }
                else if (Properties.Settings.Default.getPartSectionsIsometricCameraView == "SinglePart")
                {
                    // SinglePart projects onto world XY with the first-angle layout and writes to
                    // the next free ISO_CUSTOM_n file.
                    List<RhinoObject> m2dObjs = getMake2dObjs(Plane.WorldXY, sectionPartRefs, doc,layout: "FirstAngleProjection");
                    exportMake2dObj(ref m2dObjs, Plane.WorldXY, getIsoCustomViewName(filePath), doc, filePath);
                    cleanIsoCustomDirs(doc);
                }
                else
                {
                    // Custom mode takes the projection plane from the active viewport's camera
                    // exactly as the user left it.
                    Point3d cameraLoc = doc.Views.ActiveView.ActiveViewport.CameraLocation;
                    Vector3d cameraX = doc.Views.ActiveView.ActiveViewport.CameraX;
                    Vector3d cameraY = doc.Views.ActiveView.ActiveViewport.CameraY;
                    Plane planeCustom = new Plane(cameraLoc, cameraX, cameraY);
                    List<RhinoObject> m2dObjs = getMake2dObjs(planeCustom, sectionPartRefs, doc, true);
                    exportMake2dObj(ref m2dObjs, planeCustom, getIsoCustomViewName(filePath), doc, filePath);
                    cleanIsoCustomDirs(doc);
                }

            }
            catch(Exception ex)
            {

            }

            // This runs after the catch block, so original user strings come back even when an
            // export or the stiffener prompt throws.
            recoverUserAttrs(ref sectionPartRefs, preKeyVals);
            csViewHandler.ApplyViewInfo(viewInfo);
        }
        /// <summary>
        /// For every object with an NSProfileID, stores its original user strings under "Profile"
        /// plus that ID and replaces them with labels. For example, block "B12" with profile number
        /// "3" gets NDPartName and NDLabel1 set to "B12-3".
        /// </summary>
        internal static void setProfileAttrs(ref ObjRef[] sectionPartRefs, ref Dictionary<string, List<(string,string)>> preKeyVals)
        {
            List<ObjRef> profileRefs = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("NSProfileID") != null).ToList();
            List<int> profileIDs = profileRefs.Select(r => Convert.ToInt32(r.Object().Attributes.GetUserString("NSProfileID"))).ToList();
           foreach (var profileRef in profileRefs)
            {
                RhinoObject profileObj = profileRef.Object();
                string pID = profileObj.Attributes.GetUserString("NSProfileID");
                string profileName = profileObj.Attributes.GetUserString("NSBlockName") + "-" + profileObj.Attributes.GetUserString("NSProfileNumber");

                List<(string, string)> keyVals = new List<(string, string)>();

                foreach (var key in profileObj.Attributes.GetUserStrings().AllKeys)
                    keyVals.Add((key,profileObj.Attributes.GetUserString(key)));

                // If two objects share a profile ID, only the first object's originals are stored
                // under that key.
                if(!preKeyVals.ContainsKey("Profile"+pID))
                    preKeyVals.Add("Profile" + pID, keyVals);

                // The product and material names are read before DeleteAllUserStrings, because
                // they can no longer be read after it.
                string prodName = profileObj.Attributes.GetUserString("NSProfileName");
                string materialName = profileObj.Attributes.GetUserString("NSMaterialName");
                    profileObj.Attributes.DeleteAllUserStrings();
                profileObj.CommitChanges();
                profileObj.Attributes.SetUserString("NDPartName", profileName);
                profileObj.Attributes.SetUserString("NDProfileID", pID);
                profileObj.Attributes.SetUserString("NDLabel1", profileName);
                profileObj.Attributes.SetUserString("NDLabelMaterial", materialName);

                // NDLabel2 holds the product name after it has passed through fixFBformat.
                prodName = fixFBformat(prodName);
                profileObj.Attributes.SetUserString("NDLabel2", prodName);
                profileObj.CommitChanges();
            }

        }
        /// <summary>
        /// Returns the next free custom isometric file name in the system's export folder, where
        /// spaces in the system name become underscores. If ISO_CUSTOM_2.3dm and
        /// ISO_CUSTOM_5.3dmbak exist, it returns ISO_CUSTOM_6; if no such file exists, it returns
        /// ISO_CUSTOM_1.
        /// </summary>
        internal static string getIsoCustomViewName(string filePath)
        {
            string directoryPath = filePath + FormSceneMonitor.selectedSystemName.Replace(" ", "_") + Path.DirectorySeparatorChar;
            // Directory.GetFiles throws if the folder does not exist.
            string[] paths = Directory.GetFiles(directoryPath);
            int num = 0;
            // ".3dmbak" is removed before ".3dm", since removing ".3dm" first would leave "bak" on
            // the number. A name that still is not an integer makes Convert.ToInt32 throw.
            string lastPath = paths.Select(r => Path.GetFileName(r))
                                    .ToList()
                                    .Where(r => r.Contains("ISO_CUSTOM_"))
                                    .OrderByDescending(r => Convert.ToInt32(r.Replace(".3dmbak","").Replace(".3dm", "").Replace("ISO_CUSTOM_", "")))
                                    .FirstOrDefault()
                                    ;
            if (String.IsNullOrWhiteSpace(lastPath))
                return "ISO_CUSTOM_1";
            else
                return $"ISO_CUSTOM_{Convert.ToInt32(lastPath.Replace(".3dmbak", "").Replace(".3dm", "").Replace("ISO_CUSTOM_", "")) + 1}";
        }
        /// <summary>
        /// Deletes the helper objects tagged as isometric direction markers: curves whose
        /// NDISO_CUSTOM_DIR_CRV value is "true" or "PlusSign", and points that have any
        /// NDISO_CUSTOM_DIR value.
        /// </summary>
        internal static void cleanIsoCustomDirs(RhinoDoc doc)
        {

            // The last argument makes the value match case-sensitive. The Delete calls below are
            // quiet and ignore object modes, so locked or hidden markers are removed as well.
            RhinoObject[] dirtyLines = doc.Objects.FindByUserString("NDISO_CUSTOM_DIR_CRV", "true",true);
            RhinoObject[] plusSigns = doc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.Point).Where(r => r.Attributes.GetUserString("NDISO_CUSTOM_DIR") != null).ToArray();
            RhinoObject[] plusSignLines = doc.Objects.FindByUserString("NDISO_CUSTOM_DIR_CRV", "PlusSign", true);
            foreach (var line in dirtyLines)
                doc.Objects.Delete(line, true, true);
            foreach (var line in plusSigns)
                doc.Objects.Delete(line, true,true);
            foreach (var line in plusSignLines)
                doc.Objects.Delete(line, true, true);

        }
        /// <summary>
        /// For every object with a StiffenerID, loads the matching database rows in one query,
        /// stores the object's original strings, and replaces them with label strings. If the user
        /// declines to go on after deleted stiffeners are found, it selects them and throws.
        /// </summary>
        internal static void setStiffenerAttrs(ref ObjRef[] sectionPartRefs, ref Dictionary<string, List<(string,string)>> preKeyVals)
        {
            List<ObjRef> stiffenerRefs = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null).ToList();
            // Convert.ToInt32 throws on a StiffenerID that is not numeric, before any database
            // access.
            List<int> stiffenerIds = stiffenerRefs.Select(r => Convert.ToInt32(r.Object().Attributes.GetUserString("StiffenerID"))).ToList();
            var layStiffener = RhinoDoc.ActiveDoc.Layers.FindName("Stiffener");

            List<ObjRef> removableDeletedStifss = new List<ObjRef>();

            using (steelerEntities db = new steelerEntities())
            {
                List<SeparateStiffenerTable> stiffenersDBObj = db.SeparateStiffenerTable.Where(r => stiffenerIds.Contains(r.ID)).ToList();

                foreach (var stiffenerRef in stiffenerRefs)
                {

                    string stifID = stiffenerRef.Object().Attributes.GetUserString("StiffenerID");
                    SeparateStiffenerTable stiffenerDBObj = stiffenersDBObj.Where(r => r.ID.ToString() == stifID).FirstOrDefault();

                    // A stiffener ID with no database row is collected and left untouched, so it
                    // is dealt with by the prompt after the loop.
                    if (stiffenerDBObj == null)
                    {
                        removableDeletedStifss.Add(stiffenerRef);
                        continue;
                    }
                    RhinoObject stiffenerObj = stiffenerRef.Object();
                    string stiffenerName =stiffenerObj.Attributes.GetUserString("NDPartName") ;

                    // The display ID is the stiffener's Number when one is set, otherwise its
                    // database ID; ID 57 with Number 12 gives "12".
                    stifID = stiffenerDBObj.Number == null ? stiffenerDBObj.ID.ToString() : stiffenerDBObj.Number.ToString();

                    string cstName = stiffenerDBObj.CustomName;

                    // An existing NDPartName is kept. Otherwise the name is BlockNo, a dash, and
                    // the custom name or the display ID, for example "B3-12".
                    if(String.IsNullOrWhiteSpace(stiffenerName))
                        stiffenerName = stiffenerDBObj.PartList.BlockNo + "-" + (String.IsNullOrWhiteSpace(cstName) ? stifID : cstName);

                    List<(string, string)> keyVals = new List<(string, string)>();
                    
                    foreach (var key in stiffenerObj.Attributes.GetUserStrings().AllKeys)
                        keyVals.Add((key,stiffenerObj.Attributes.GetUserString(key)));

                    // Stored under the object's own ID, and also under the display number, which
                    // recoverUserAttrs can match through NDStiffenerID, set to the same value below.
                    if (!preKeyVals.ContainsKey("Stiffener" + stiffenerObj.Id))
                        preKeyVals.Add("Stiffener" + stiffenerObj.Id, keyVals);
                    // The second key lets recoverUserAttrs find the originals through
                    // NDStiffenerID, which is set to stifID below.
                    if (!preKeyVals.ContainsKey(stifID))
                        preKeyVals.Add(stifID, keyVals);

                        // The strings are cleared and committed before the new labels are written,
                        // so no source string is carried into the Make2D output.
                        stiffenerObj.Attributes.DeleteAllUserStrings();
                    stiffenerObj.CommitChanges();
                    stiffenerObj.Attributes.SetUserString("NDPartName", stiffenerName);
                    stiffenerObj.Attributes.SetUserString("NDStiffenerID", stifID);
                    stiffenerObj.Attributes.SetUserString("NDLabel1", stiffenerDBObj.PartList.BlockNo + "-" + (String.IsNullOrWhiteSpace(cstName) ? stifID : cstName));
                    stiffenerObj.Attributes.SetUserString("NDLabelMaterial", stiffenerDBObj.PartList.nsMaterial.Name);
                    string profileName = stiffenerDBObj.ProfileType;

                    profileName = fixFBformat(profileName);

                    stiffenerObj.Attributes.SetUserString("NDLabel2", profileName);
                    stiffenerObj.CommitChanges();
                }
            }

            if (removableDeletedStifss.Count > 0)
            {
                // The user is asked only after every valid stiffener has been relabeled. Those
                // labels are undone by the restore step in saveIsometric.
                DialogResult res = csLogger.ask("There are deleted stiffener(s) in the selected objects! Do you want to continue?");
                if (res != DialogResult.Yes)
                {
                    // Selecting the deleted stiffeners shows the user which objects caused the
                    // cancel; the thrown exception stops saveIsometric before any export.
                    RhinoDoc.ActiveDoc.Objects.UnselectAll();
                    foreach (var objRef in removableDeletedStifss)
                        RhinoDoc.ActiveDoc.Objects.Select(objRef, true, true);

                    RhinoDoc.ActiveDoc.Views.Redraw();

                    throw new Exception();
                }
            }
        }
        /// <summary>
        /// Puts back each object's saved user strings by finding its key in preKeyVals. Objects
        /// with no NDPartName, or with no matching key and no stiffener or profile ID, are left as
        /// they are.
        /// </summary>
        internal static void recoverUserAttrs(ref ObjRef[] sectionPartRefs, Dictionary<string, List<(string,string)>> preKeyVals)
        {
            foreach (var objRef in sectionPartRefs)
            {
                RhinoObject objRhino = objRef.Object();
                string objKey = objRhino.Attributes.GetUserString("NDPartName");

                if (objKey == null)
                    continue;

                // A stiffener whose NDPartName came from an earlier run or a custom name will not
                // match a key, so it is found by its stiffener ID instead. A profile is found by
                // its "Profile"-prefixed ID. A stiffener stored under its object ID uses that key.
                if (preKeyVals.ContainsKey("Stiffener" + objRhino.Id))
                    objKey = "Stiffener" + objRhino.Id;
                else if(!preKeyVals.ContainsKey(objKey))
                {
                    string sID = objRhino.Attributes.GetUserString("NDStiffenerID");
                    string pID = objRhino.Attributes.GetUserString("NDProfileID");

                    if (sID == null && pID == null)
                        continue;
                    else if(sID != null)
                        objKey = sID;
                    else
                        objKey = "Profile" + pID;
                }


                // All current strings, including the temporary ND labels, are cleared before the
                // saved pairs are written, so nothing from the export stays on the object.
                objRhino.Attributes.DeleteAllUserStrings();
                objRhino.CommitChanges();
                foreach (var keyVal in preKeyVals[objKey])
                    objRhino.Attributes.SetUserString(keyVal.Item1, keyVal.Item2);

                objRhino.CommitChanges();
            }
        }
        /// <summary>
        /// Saves the user strings of every part that has a custom name or a PartID, keyed by that
        /// name, and replaces them with ND label strings. It returns the dictionary of saved
        /// originals.
        /// </summary>
        internal static Dictionary<string, List<(string, string)>> setUserStrsForIsoM2D(ref ObjRef[] sectionPartRefs)
        {
            Dictionary<string, List<(string, string)>> preKeyVals = new Dictionary<string, List<(string, string)>>();


            foreach (var objRef in sectionPartRefs)
            {
                RhinoObject objRhino = objRef.Object();
                // A non-blank NSCustomPartName takes priority over PartID; an object with neither
                // is skipped.
                string objKey = String.IsNullOrWhiteSpace(objRhino.Attributes.GetUserString("NSCustomPartName")) ?
                    objRhino.Attributes.GetUserString("PartID") : objRhino.Attributes.GetUserString("NSCustomPartName");

                if (objKey == null)
                    continue;


                List<(string, string)> keyVals = new List<(string, string)>();

                foreach (var key in objRhino.Attributes.GetUserStrings().AllKeys)
                    keyVals.Add((key, objRhino.Attributes.GetUserString(key)));

                // If several objects share a key, only the first object's originals are stored.
                if (!preKeyVals.ContainsKey(objKey))
                    preKeyVals.Add(objKey, keyVals);

                // Thickness and material are read before the strings are cleared, because the
                // labels below need them.
                string thickness = objRhino.Attributes.GetUserString("Thickness");
                string materialName = objRhino.Attributes.GetUserString("Material");

                objRhino.Attributes.DeleteAllUserStrings();
                objRhino.CommitChanges();
                objRhino.Attributes.Name = objKey;
                objRhino.Attributes.SetUserString("NDPartName", objKey);
                // NDLabel1 keeps the first two dash-separated parts: "B12-P4-A" gives "B12-P4",
                // and a key with no dash is used whole.
                string[]splitLabel = objKey.Split(new char[] { '-' });

                if (splitLabel.Count() > 1)
                    objRhino.Attributes.SetUserString("NDLabel1", splitLabel[0] + "-" + splitLabel[1]);
                else
                    objRhino.Attributes.SetUserString("NDLabel1", objKey);

                objRhino.Attributes.SetUserString("NDLabelMaterial", materialName);
                // A thickness of "10" gives the label "PL10".
                objRhino.Attributes.SetUserString("NDLabel2", "PL"+thickness);
                objRhino.CommitChanges();
            }

            return preKeyVals;
        }
        /// <summary>
        /// Maps the Make2D objects onto world XY for the given plane and exports them, with their
        /// direction markers, to viewName.3dm in the system folder. The selection is then passed to
        /// cleanM2DObjs.
        /// </summary>
        internal static void exportMake2dObj(ref List<RhinoObject> m2dObjs,Plane pln, string viewName, RhinoDoc doc,string filePath)
        {
            RhinoObject[] m2dObjsArray = m2dObjs.ToArray();

            // The array is passed by ref, so the selection loop below uses whatever it holds after
            // XYMapObjs returns.
            CmdMake2dAuto.XYMapObjs(pln, viewName, doc, ref m2dObjsArray);

            string directoryPath = filePath + FormSceneMonitor.selectedSystemName.Replace(" ", "_") + Path.DirectorySeparatorChar;
            doc.Objects.UnselectAll();

            // The world top view is set before objects are selected and exported.
            RhinoApp.RunScript("_setview w top ",false);

            foreach (var m2dObj in m2dObjsArray)
                doc.Objects.Select(m2dObj.Id, true, true);

            // Direction markers are added for the view after the mapped objects are selected, and
            // the export takes the current selection.
            addSelectNavDirs(viewName, m2dObjsArray, doc);
            doc.Views.Redraw();
            bool res = RhinoApp.RunScript($"_-Export \"{directoryPath + viewName + ".3dm "}\"", false);
            // The cleanup takes the current selection, which includes the exported objects.
            cleanM2DObjs(doc.Objects.GetSelectedObjects(false, false).ToList(),doc);
        }
    }
}
