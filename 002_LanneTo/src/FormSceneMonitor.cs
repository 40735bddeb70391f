/*
 * Runs inside Rhino as a dialog that lists drawing systems and the current project's saved scenes
 * from the drafting database, and applies a picked scene to the document. Selecting systems (and a
 * block when "Structure" is among them) makes clbItemClick rebuild the saveScenes cache, and
 * loadScenes filters that cache by the search text into lvView. Selecting a scene row recreates
 * the clip planes, moves each of the six tagged planes to the bounds stored in the row's hidden
 * coordinate column, then either sets a standard view and construction plane or turns on the
 * display conduit. In Make2D mode the checked rows and the one selected system are copied into
 * static fields before the form closes, so other code in the assembly can read them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Rhino.Commands;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using System.Data;
using Rhino.Input.Custom;
using Rhino.Geometry;
using System.Drawing;
using Rhino.Display;
using ClipperManager;
using LanneTo;

namespace LanneTo
{
    [CommandStyle(Style.ScriptRunner)]
    public partial class FormSceneMonitor : Form
    {
        #region Global Variables

        /// <summary>
        /// Unfiltered scenes for the selected systems, built by clbItemClick; loadScenes filters
        /// this cache on every search keystroke, so searching never queries the database again.
        /// </summary>
        List<SaveScene> saveScenes = new List<SaveScene>();

        /// <summary>
        /// Enabled only by SwitchToScreen; SwitchToViewport and FormClosing turn it off, and
        /// resetVariables replaces it with a fresh instance.
        /// </summary>
        csSceneConduit sceneConduit = new csSceneConduit();

        /// <summary>
        /// Written only by btnMake2D_Click and index-aligned: entry n of each list comes from the
        /// nth checked scene row. They are static, so they outlive the form, and the constructor's
        /// resetVariables call empties them again.
        /// </summary>
        static internal List<String> selectedSceneName = new List<String>();
        static internal List<String> selectedCoordinates = new List<String>();
        static internal List<String> selectedSystems = new List<String>();
        static internal String selectedSystemCode;
        static internal String selectedSystemName;

        /// <summary>
        /// Keyed by scene name with the record ID as value; Dictionary.Add throws ArgumentException
        /// if two checked scenes share a name.
        /// </summary>
        static internal Dictionary<String, String> selectedRecIDs = new Dictionary<String, String>();

        /// <summary>
        /// Construction planes at the world origin, given as X and Y directions. SwitchToViewport
        /// pairs them with scene prefixes through its own switch (FRO uses right, POR uses front),
        /// so that switch, not these names, decides which plane each view gets.
        /// </summary>
        private Plane front = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.ZAxis);
        private Plane back = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), -Vector3d.XAxis, Vector3d.ZAxis);
        private Plane right = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
        private Plane left = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), -Vector3d.YAxis, Vector3d.ZAxis);
        private Plane top = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
        private Plane bottom = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.XAxis, -Vector3d.YAxis);

        #endregion

        /// <summary>
        /// Make2D mode shows the Make2D button, the Select All box and row checkboxes, which
        /// btnMake2D_Click reads through CheckedItems; otherwise rows are chosen by plain selection
        /// only.
        /// </summary>
        public FormSceneMonitor(bool fromMake2D = false)
        {
            InitializeComponent();

            this.Icon = Properties.Resources.valvivellcon;

            // Runs before the mode switch, so every new instance starts with empty static results.
            resetVariables();

            if (fromMake2D)
            {
                btnMake2D.Visible = true;
                lvView.CheckBoxes = true;
                cbSelAll.Visible = true;
            }
            else
            {
                btnMake2D.Visible = false;
                lvView.CheckBoxes = false;
                cbSelAll.Visible = false;
            }
        }

        /// <summary>
        /// Clears the shared selection state and rebuilds the conduit and the six planes to their
        /// defaults.
        /// </summary>
        private void resetVariables()
        {
            csLogger.log("Resetting variables");

            selectedSceneName = new List<string>();
            selectedCoordinates = new List<string>();
            selectedSystems = new List<string>();
            selectedRecIDs = new Dictionary<string, string>();
            selectedSystemCode = "";
            selectedSystemName = "";
            sceneConduit = new csSceneConduit();

            front = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.ZAxis);
            back = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), -Vector3d.XAxis, Vector3d.ZAxis);
            right = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
            left = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), -Vector3d.YAxis, Vector3d.ZAxis);
            top = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.XAxis, Vector3d.YAxis);
            bottom = new Plane(new Rhino.Geometry.Point3d(0, 0, 0), Vector3d.XAxis, -Vector3d.YAxis);
        }

        /// <summary>
        /// Fills the project label from user settings, then the system list, then the block combo.
        /// </summary>
        private void SceneMonitorForm_Load(object sender, EventArgs e)
        {
            lblProject.Text = Properties.Settings.Default.projectUiName;
            loadSystemLv();
            loadBlocks();
        }

        /// <summary>
        /// Block names for the Structure filter. The handler is detached while DataSource is set,
        /// because binding a list selects its first item and can raise SelectedIndexChanged, which
        /// would run clbItemClick during loading.
        /// </summary>
        private void loadBlocks()
        {
            List<string> blocks = DataAccessLayer.repoSteelerBlock.GetBlocks();
            cbBlock.SelectedIndexChanged -= cbBlock_SelectedIndexChanged;
            cbBlock.DataSource = blocks;
            cbBlock.SelectedIndexChanged += cbBlock_SelectedIndexChanged;
        }

        /// <summary>
        /// Clears both list views and lists every drawing system added by the configured company,
        /// sorted by name. Each row holds the name in the visible column and the code in a
        /// zero-width column that btnMake2D_Click reads as selectedSystemCode. Always returns true.
        /// </summary>
        private Boolean loadSystemLv()
        {
            csLogger.log("Loading systems..");
            

            lvView.Items.Clear();
            lvSystems.Items.Clear();

            int projectID = csMethods.ControlProjectID();
            SaveScene sc;

            using (var draftingBase = new draftingEntities())
            {
                // Opens the connection explicitly when it is closed.
                if (draftingBase.Database.Connection.State == ConnectionState.Closed)
                    draftingBase.Database.Connection.Open();

                sc = draftingBase.SaveScene.Where(r => r.ProjectID == projectID).FirstOrDefault();

                foreach (var system in draftingBase.DrawingSystem.Where(r => r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.Name).ToList())
                {
                    lvSystems.Items.Add(new ListViewItem(new[] { system.Name, system.Code }));
                }

                csLogger.log("Systems loaded");
            }

            

            return true;
        }

        /// <summary>
        /// Rebuilds saveScenes from all selected systems. For each one it loads the project's
        /// scenes whose Systems string contains the system name as a substring, ordered by date.
        /// Within one context Entity Framework returns the same tracked instance for the same row,
        /// so the Contains check adds a scene matched by two systems only once. For "Structure" a
        /// scene is kept only when the block combo says "All" or equals its BlockName; continue
        /// skips the general add. Because systems are processed in selection order, a scene
        /// rejected under Structure can still be added through another selected system whose name
        /// it contains.
        /// </summary>
        private Boolean clbItemClick()
        {
            int projId = csMethods.ControlProjectID();

            // Runs first, so the block row appears or disappears before the scene list is rebuilt.
            SetBlockFieldVisibility();

            using (var draftingBase = new draftingEntities())
            {
                saveScenes = new List<SaveScene>();
                foreach (ListViewItem item in lvSystems.SelectedItems)
                {
                    String itemText = item.SubItems[0].Text;

                    List<SaveScene> sp = draftingBase.SaveScene.Where(r => r.Systems.Contains(itemText) && r.ProjectID == projId).OrderBy(r => r.Date).ToList();

                    foreach (SaveScene save in sp)
                    {
                        if (!saveScenes.Contains(save))
                        {
                            if(itemText == "Structure")
                            {
                                if (cbBlock.Text == "All")
                                {
                                    saveScenes.Add(save);
                                }else if(cbBlock.Text == save.BlockName)
                                {
                                    saveScenes.Add(save);
                                }

                                continue;
                            }

                            saveScenes.Add(save);
                        }
                            
                    }

                }
            }

            loadScenes();

            return true;
        }

        /// <summary>
        /// Makes room for the block row: the list starts at y 118, and a height of 271 ends it at
        /// 389, just above the combo at y 395; 298 restores the full height when the row is hidden.
        /// </summary>
        private void SetBlockFieldVisibility()
        {
            if (StructureSelected())
            {
                lblBlock.Visible = true;
                cbBlock.Visible = true;
                lvSystems.Height = 271;
            }
            else
            {
                lblBlock.Visible = false;
                cbBlock.Visible = false;
                lvSystems.Height = 298;
            }
        }

        /// <summary>
        /// Matches the visible system name exactly and case-sensitively against "Structure".
        /// </summary>
        private bool StructureSelected()
        {
            foreach (ListViewItem item in lvSystems.SelectedItems)
            {
                if (item.SubItems[0].Text == "Structure")
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Case-insensitive substring search on scene names; empty or whitespace-only text shows
        /// every cached scene.
        /// </summary>
        private void loadScenes()
        {
            lvView.Items.Clear();
            List<SaveScene> saveScenesSearched = new List<SaveScene>();
            
            if(string.IsNullOrWhiteSpace(tbSearch.Text))
                saveScenesSearched = saveScenes.ToList();
            else
                saveScenesSearched = saveScenes.Where(r => r.Name.ToLower().Contains(tbSearch.Text.ToLower())).ToList();

            foreach (SaveScene save in saveScenesSearched)
            {
                // Columns are name, coordinates, record ID, systems and date; only the name and
                // date have width. Coordinates are joined as x1#x2#y1#y2#z1#z2 in invariant
                // culture, e.g. "-500#1200#0#3000#-100#2500", so setClipPlanesInForm can split on
                // '#' by position and parse with the same culture.
                lvView.Items.Add(new ListViewItem(new[] {save.Name,
                                                         save.x1.ToString(CultureInfo.InvariantCulture) + "#" + save.x2.ToString(CultureInfo.InvariantCulture) + "#" +
                                                         save.y1.ToString(CultureInfo.InvariantCulture) + "#" + save.y2.ToString(CultureInfo.InvariantCulture) + "#" +
                                                         save.z1.ToString(CultureInfo.InvariantCulture) + "#" + save.z2.ToString(CultureInfo.InvariantCulture),
                                                         save.ID.ToString(),
                                                         save.Systems,
                                                         save.Date.ToString("dd.MM.yyyy")}));
            }
        }

        /// <summary>
        /// Deletes every clip plane object, locked and hidden ones included, and has
        /// csCPManager.AddClipPlanes recreate the set, so each tagged plane exists once in a known
        /// place before being moved. With no selected row it stops after that refresh. It then
        /// moves each plane in the same x1, x2, y1, y2, z1, z2 order used when the coordinate
        /// column was built.
        /// </summary>
        private void setClipPlanesInForm()
        {
            csLogger.log("Applying scene..");
            RhinoDoc doc = RhinoDoc.ActiveDoc;


            // Finds all clipping plane objects within scene and deletes them
            ObjectEnumeratorSettings settings = new ObjectEnumeratorSettings();
            // The same settings later serve as the filter for FindByUserString in setClipPlane, so
            // hidden and locked clip planes are found there too.
            settings.ObjectTypeFilter = Rhino.DocObjects.ObjectType.ClipPlane;
            settings.IncludeLights = false;
            settings.IncludeGrips = false;
            settings.LockedObjects = true;
            settings.HiddenObjects = true;


            foreach (RhinoObject o in doc.Objects.FindByFilter(settings))
            {
                doc.Objects.Delete(o, true, true);
            }

            // add clip planes to document
            ClipperManager.csCPManager.AddClipPlanes(true);
            csLogger.log("Clip planes are refreshed");

            if (lvView.SelectedItems.Count == 0)
                return;

            string[] xArray = lvView.SelectedItems[0].SubItems[1].Text.Split('#');

            setClipPlane("x11", settings, doc, xArray[0]);

            csLogger.log("X start : " + xArray[0]);

            setClipPlane("x22", settings, doc, xArray[1]);

            csLogger.log("X end : " + xArray[1]);

            setClipPlane("y11", settings, doc, xArray[2]);

            csLogger.log("Y start : " + xArray[2]);

            setClipPlane("y22", settings, doc, xArray[3]);

            csLogger.log("Y end : " + xArray[3]);

            setClipPlane("z11", settings, doc, xArray[4]);

            csLogger.log("Z start : " + xArray[4]);

            setClipPlane("z22", settings, doc, xArray[5]);

            csLogger.log("Z end : " + xArray[5]);

            // Both paths read the first three characters of the selected scene name as a view
            // code.
            if (rbViewport.Checked)
                SwitchToViewport();
            else if (rbScreen.Checked)
                SwitchToScreen();

            doc.Views.Redraw();
        }

        /// <summary>
        /// The first three characters of the scene name pick the face the conduit looks at; a name
        /// shorter than three characters makes Substring throw. An unknown code is logged, and the
        /// conduit is still enabled with lookingTo set to an empty string.
        /// </summary>
        private void SwitchToScreen()
        {
            csLogger.log("Switching to screen");

            String selectedView = lvView.SelectedItems[0].SubItems[0].Text.Substring(0,3);

            String selectedScreenFace = "";

            switch (selectedView)
            {
                case "FRO":
                    selectedScreenFace = "FRONT";
                    break;
                case "BAC":
                    selectedScreenFace = "BACK";
                    break;
                case "POR":
                    selectedScreenFace = "PORT";
                    break;
                case "STB":
                    selectedScreenFace = "STARBOARD";
                    break;
                case "TOP":
                    selectedScreenFace = "TOP";
                    break;
                case "BTM":
                    selectedScreenFace = "BOTTOM";
                    break;
                default:
                    csLogger.log("VIEW " + selectedView + " IS NOT DEFINED!");
                    break;
            }

            // lookingTo is static on csSceneConduit, so it is set on the class before the instance
            // is enabled.
            csSceneConduit.lookingTo = selectedScreenFace;
            sceneConduit.Enabled = true;

            csLogger.log("Switched to " + selectedScreenFace + " screen");
        }

        /// <summary>
        /// Turns the conduit off, then runs a _setview script for the view code and sets the active
        /// viewport's construction plane. The code picks a different named view: FRO gives Left,
        /// BAC gives Right, STB gives Back, POR gives Front. An unknown code throws
        /// InvalidOperationException, which lvView_SelectedIndexChanged catches.
        /// </summary>
        private void SwitchToViewport()
        {
            csLogger.log("Switching to viewport");

            sceneConduit.Enabled = false;

            String selectedView = lvView.SelectedItems[0].SubItems[0].Text.Substring(0, 3);


            switch (selectedView)
            {
                case "FRO":
                    RhinoApp.RunScript("_setview w left z e ", false);
                    RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(right);
                    break;
                case "BAC":
                    RhinoApp.RunScript("_setview w Right z e ", false);
                    RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(left);
                    break;
                case "STB":
                    RhinoApp.RunScript("_setview w back z e ", false);
                    RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(back);
                    break;
                case "POR":
                    RhinoApp.RunScript("_setview w front z e ", false);
                    RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(front);
                    break;
                case "TOP":
                    RhinoApp.RunScript("_setview w top z e ", false);
                    RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(top);
                    break;
                case "BTM":
                    RhinoApp.RunScript("_setview w bottom z e ", false);
                    RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.SetConstructionPlane(bottom);
                    break;
                default:
                    csLogger.log("VIEW " + selectedView + " IS NOT DEFINED!");
                    throw new InvalidOperationException("VIEW " + selectedView + " IS NOT DEFINED!");
            }
        }

        /// <summary>
        /// Activates the view with the given title. If none exists, a view with the matching
        /// projection is added using the first view's screen rectangle and looked up again; a title
        /// outside the six listed leaves view null.
        /// </summary>
        private void SetViewTo(string viewStr)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoView view = null;
            view = doc.Views.Find(viewStr, false);

            RhinoView firstView = doc.Views.FirstOrDefault();
            if (view == null)
            {
                switch (viewStr)
                {
                    case "Top":
                        doc.Views.Add(viewStr, DefinedViewportProjection.Top, firstView.ScreenRectangle, false);
                        break;
                    case "Bottom":
                        doc.Views.Add(viewStr, DefinedViewportProjection.Bottom, firstView.ScreenRectangle, false);
                        break;
                    case "Left":
                        doc.Views.Add(viewStr, DefinedViewportProjection.Left, firstView.ScreenRectangle, false);
                        break;
                    case "Right":
                        doc.Views.Add(viewStr, DefinedViewportProjection.Right, firstView.ScreenRectangle, false);
                        break;
                    case "Front":
                        doc.Views.Add(viewStr, DefinedViewportProjection.Front, firstView.ScreenRectangle, false);
                        break;
                    case "Back":
                        doc.Views.Add(viewStr, DefinedViewportProjection.Back, firstView.ScreenRectangle, false);
                        break;
                }
                view = doc.Views.Find(viewStr, false);
            }
            doc.Views.ActiveView = view;

            doc.Views.Redraw();
        }

        /// <summary>
        /// Sets Clipplanes 
        /// </summary>
        /// <param name="cpText"> Which clip plane</param>
        /// <param name="settings"> Objet enumarator settings </param>
        /// <param name="doc"> Rhino Document</param>
        /// <param name="crdnateVal"> string value of int value of current saved plane </param>
        private void setClipPlane(String cpText, ObjectEnumeratorSettings settings, RhinoDoc doc, String crdnateVal)
        {
            // points to clip plane object by its user string
            RhinoObject[] rc = doc.Objects.FindByUserString("CP", cpText, true, true, true, settings);
            // Every later step uses rc[0]; if no object carries the given CP value, indexing rc[0]
            // throws and the failure reaches lvView_SelectedIndexChanged.
            csLogger.log("Found " + rc.Count().ToString() + " " + cpText + " objects");


            // x11, x22, y11, y22, z11, z22
            long currentCoordinateVal = 0;
            // Reads the plane's present position from its bounding box. Corner 0 is the minimum
            // corner, corner 2 has the maximum X and Y, and corner 4 has the maximum Z, so the 11
            // planes use minimum values and the 22 planes maximum ones. Convert.ToInt32 rounds, so
            // 1200.4 becomes 1200.
            switch (cpText)
            {
                case "x11":
                    currentCoordinateVal = Convert.ToInt32(rc[0].Geometry.GetBoundingBox(true).GetCorners()[0].X, CultureInfo.InvariantCulture);
                    break;
                case "x22":
                    currentCoordinateVal = Convert.ToInt32(rc[0].Geometry.GetBoundingBox(true).GetCorners()[2].X, CultureInfo.InvariantCulture);
                    break;
                case "y11":
                    currentCoordinateVal = Convert.ToInt32(rc[0].Geometry.GetBoundingBox(true).GetCorners()[0].Y, CultureInfo.InvariantCulture);
                    break;
                case "y22":
                    currentCoordinateVal = Convert.ToInt32(rc[0].Geometry.GetBoundingBox(true).GetCorners()[2].Y, CultureInfo.InvariantCulture);
                    break;
                case "z11":
                    currentCoordinateVal = Convert.ToInt32(rc[0].Geometry.GetBoundingBox(true).GetCorners()[0].Z, CultureInfo.InvariantCulture);
                    break;
                case "z22":
                    currentCoordinateVal = Convert.ToInt32(rc[0].Geometry.GetBoundingBox(true).GetCorners()[4].Z, CultureInfo.InvariantCulture);
                    break;
            }

            // removing ModifyObjectAttributes event temporarily to prevent unnecessary plans to get their LayerIndex changed back to clip plane layer
                RhinoDoc.ModifyObjectAttributes -= csClipperHandlers.onAttrModify;

            // The plane is made visible and committed while onAttrModify is detached, then hidden
            // again after the move.
            rc[0].Attributes.Mode = ObjectMode.Normal;
            rc[0].CommitChanges();

            // translating clip plane to value in scene
            double crdnateNr = double.Parse(crdnateVal, CultureInfo.InvariantCulture);
            // The move is target minus current along one axis: a saved x22 of "1500" with a
            // current maximum X of 1200 gives the vector (300, 0, 0).
            Vector3d v = new Vector3d();
            switch (cpText)
            {
                case "x11":
                    v = new Vector3d(crdnateNr - currentCoordinateVal, 0, 0);
                    break;
                case "x22":
                    v = new Vector3d(crdnateNr - currentCoordinateVal, 0, 0);
                    break;
                case "y11":
                    v = new Vector3d(0, crdnateNr - currentCoordinateVal, 0);
                    break;
                case "y22":
                    v = new Vector3d(0, crdnateNr - currentCoordinateVal, 0);
                    break;
                case "z11":
                    v = new Vector3d(0, 0, crdnateNr - currentCoordinateVal);
                    break;
                case "z22":
                    v = new Vector3d(0, 0, crdnateNr - currentCoordinateVal);
                    break;
            }

            bool tran = rc[0].Geometry.Translate(v);

            //Set back ModifyObjectAttributes event
            rc[0].Attributes.Mode = ObjectMode.Hidden;
            rc[0].CommitChanges();

                // Reattached only after the hidden mode is committed, so neither attribute change
                // reaches the handler.
                RhinoDoc.ModifyObjectAttributes += csClipperHandlers.onAttrModify;

            // save current value as string to document
            doc.Strings.SetString("cpp" + cpText, Convert.ToInt64(crdnateNr, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            // The document string above uses the key "cpp" plus the tag, e.g. "cppx22", and is
            // rounded by Convert.ToInt64, so 1499.6 is stored as "1500", while this log shows the
            // unrounded value.
            csLogger.log(cpText + " string is set to " + crdnateNr.ToString(CultureInfo.InvariantCulture));

        }
        /// <summary>
        /// Keeps the dialog above the Rhino window each time it is activated.
        /// </summary>
        private void SceneMonitorForm_Activated(object sender, EventArgs e)
        {
            TopMost = true;
            this.BringToFront();
        }

        private void lvSystems_SelectedIndexChanged(object sender, EventArgs e)
        {
            clbItemClick();
        }

        /// <summary>
        /// Any failure while applying a scene shows a message box and then throws a new plain
        /// Exception in place of the caught one.
        /// </summary>
        private void lvView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvView.SelectedItems.Count == 0)
                return;

            try
            {
                setClipPlanesInForm();
            }
            catch (Exception)
            {
                csLogger.msgBox("Please reactive and disable 'Enable CP' checkbox on ValvivelClipper window!");
                throw new Exception();
            }
        }

        /// <summary>
        /// After deleting, the scene list is rebuilt from the database so the removed row
        /// disappears.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteScene();

            clbItemClick();
        }

        /// <summary>
        /// The record ID comes from the zero-width third column of the focused row; Single throws
        /// if no scene has that ID.
        /// </summary>
        private void DeleteScene()
        {
            using (var draftingBase = new draftingEntities())
            {
                long recID = Convert.ToInt64(lvView.FocusedItem.SubItems[2].Text);
                SaveScene sc = draftingBase.SaveScene.Where(r => r.ID == recID).Single();

                draftingBase.SaveScene.Remove(sc);
                draftingBase.SaveChanges();
            }
        }

        /// <summary>
        /// The Delete menu opens only for a right click that lands inside the focused row's bounds.
        /// </summary>
        private void lvView_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                if (lvView.FocusedItem != null && lvView.FocusedItem.Bounds.Contains(e.Location) == true)
                {
                    contextMenuStrip1.Show(Cursor.Position);
                }
            }
        }

        /// <summary>
        /// Needs exactly one selected system. It copies the checked scene rows (possibly none) into
        /// the static lists, takes the system code and name from the selected system row, and
        /// closes the form so the caller can read them.
        /// </summary>
        private void btnMake2D_Click(object sender, EventArgs e)
        {
            if (lvSystems.SelectedItems.Count > 1)
            {
                csLogger.msgBox("Please select only one system!");
                return;
            }
                
            if(lvSystems.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a system!");
                return;
            }

            selectedSceneName = new List<string>();
            selectedCoordinates = new List<string>();
            selectedSystems = new List<string>();
            selectedRecIDs = new Dictionary<string, string>();

            foreach (ListViewItem item in lvView.CheckedItems)
            {
                selectedSceneName.Add(item.SubItems[0].Text);
                selectedCoordinates.Add(item.SubItems[1].Text);
                selectedSystems.Add(item.SubItems[3].Text);
                selectedRecIDs.Add(item.SubItems[0].Text, item.SubItems[2].Text);
            }

            selectedSystemCode = lvSystems.SelectedItems[0].SubItems[1].Text;
            selectedSystemName = lvSystems.SelectedItems[0].SubItems[0].Text;

            this.Close();
        }

        /// <summary>
        /// Checks or unchecks every row in lvView to match the Select All box.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSelAll.Checked)
            {
                foreach (ListViewItem item in lvView.Items)
                    item.Checked = true;
            }
            else
            {
                foreach (ListViewItem item in lvView.Items)
                    item.Checked = false;
            }
        }

        /// <summary>
        /// Clears the other radio button, so only one of Viewport or Screen is checked at a time.
        /// </summary>
        private void rbViewport_CheckedChanged(object sender, EventArgs e)
        {
            if (rbViewport.Checked)
                rbScreen.Checked = false;
        }

        private void rbScreen_CheckedChanged(object sender, EventArgs e)
        {
            if (rbScreen.Checked)
                rbViewport.Checked = false;
        }

        /// <summary>
        /// Turning the conduit off and redrawing removes the screen overlay when the dialog closes.
        /// </summary>
        private void FormSceneMonitor_FormClosing(object sender, FormClosingEventArgs e)
        {
            sceneConduit.Enabled = false;
            RhinoDoc.ActiveDoc.Views.Redraw();
            
        }

        /// <summary>
        /// Filters the cached saveScenes again; no database query happens here.
        /// </summary>
        private void tbSearch_TextChanged(object sender, EventArgs e)
        {
            loadScenes();
        }

        /// <summary>
        /// A new block changes the Structure filter, so the scene list is rebuilt from the
        /// database.
        /// </summary>
        private void cbBlock_SelectedIndexChanged(object sender, EventArgs e)
        {
            clbItemClick();
        }

        public class ListItem
        {
            public string Name { get; set; }
            public string Value { get; set; }
        }
    }
}
