/*
 * Dialog that saves a named clipping scene for the current project. Load fills the six view
 * directions and the company's drawing systems, reselects the system used last time, binds block
 * names and creates the preview conduit. Picking a view writes the static csSceneConduit.lookingTo
 * and turns the preview on. Save asks CmdSaveScene for clip-plane centers and a scene name, then
 * validates, tags the planes and inserts a SaveScene row unless one with the same name, project
 * and systems text exists. After a successful save it turns the preview off, caches the system in
 * Settings and closes. Closing also turns the preview off and redraws.
 */
using LanneTo.Properties;
using Rhino;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;

namespace LanneTo
{
    public partial class FormSaveScene : Form
    { 
        /// <summary>
        /// Static so other code can read it after the form closes. It is assigned before
        /// validation, so it keeps the new name even when the save is then refused.
        /// </summary>
        public static string SceneName;
        internal static List<ListItem> checkedItems;
        /// <summary>
        /// Null until Load runs, which is why FormClosing checks it.
        /// </summary>
        private csSceneConduit sceneConduit;

        /// <summary>
        /// ToString returns Name so that list controls show the name and not the type.
        /// </summary>
        public class ListItem
        {
            public string Name { get; set; }
            public string Value { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }
        public FormSaveScene()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void SelectViewForm_Load(object sender, EventArgs e)
        {
            lblProject.Text = Settings.Default.projectUiName;
            Activated += SelectViewForm_Activated;
            fillViewListBox();
            fillSystemsListBox();
            // Must follow fillSystemsListBox, because it searches the items that call binds.
            selectCacheSystem();
            loadBlocks();
            // The conduit exists only from here on, and lbView_SelectedIndexChanged relies on it.
            sceneConduit = new csSceneConduit();
        }
        private void loadBlocks()
        {

            List<string> blocks = repoSteelerBlock.GetBlocks();
            cbBlock.DataSource = blocks;
        }
        
        /// <summary>
        /// "empty" in the setting means no system is cached. Otherwise the first item whose Name
        /// matches is selected, and a missing name leaves the selection as it is. Selecting
        /// "Structure" also fires cbSystems_SelectedIndexChanged, which shows the block controls.
        /// </summary>
        private void selectCacheSystem()
        {
            string system = Settings.Default.saveSceneSystem;
            if (system == "empty") return;
            for (int i = 0; i < cbSystems.Items.Count; i++)
            {
                var item = cbSystems.Items[i] as DrawingSystem;
                if (item.Name == system)
                {
                    cbSystems.SelectedIndex = i;
                    break;
                }
            }
        }
        private void fillSystemsListBox()
        {
            csLogger.log("Loading systems");
            using (var entity = new draftingEntities())
            {
                // ToList loads the rows while the context is still open, so the bound list does
                // not need the context after the using block. SelectedValue then yields Code.
                cbSystems.DataSource = entity.DrawingSystem.Where(r=>r.AddedBy == csDbConfig.CompanyID).OrderBy(r=>r.Name).ToList();
                cbSystems.DisplayMember = "Name";
                cbSystems.ValueMember = "Code";
            }
        }

        private void fillViewListBox()
        {
            lbView.Items.Clear();
            lbView.Items.Add("BACK");
            lbView.Items.Add("FRONT");
            lbView.Items.Add("STARBOARD");
            lbView.Items.Add("PORT");
            lbView.Items.Add("TOP");
            lbView.Items.Add("BOTTOM");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Must run first because the saved record reads centerX1 through centerZ2, which this
            // call fills.
            CmdSaveScene.GetClipPlaneCenters(RhinoDoc.ActiveDoc);
            SceneName = CmdSaveScene.ViewChanged(lbView.Text);
            if (!okToSave()) return;

            CmdSaveScene.setClipPlaneTexts(SceneName, cbSystems.SelectedValue.ToString());
            RhinoDoc.ActiveDoc.Objects.UnselectAll();

            // The trailing ", " belongs to the stored value and is also used in the duplicate
            // check. For example, "Structure" becomes "Structure, ".
            var Systems = $"{cbSystems.Text}, ";
            var projectID = csMethods.ControlProjectID();
            using (var entity = new draftingEntities())
            {
                csLogger.log("Saving scene record");
                // Coordinates are rounded to two decimals, for example 12.3456 becomes 12.35. A
                // block is stored only for the "Structure" system.
                var p = new SaveScene
                {
                    Name = SceneName,
                    Systems = Systems,
                    LookingTo = lbView.Text,
                    Date = DateTime.Now,
                    ProjectID = projectID,
                    x1 = Math.Round(CmdSaveScene.centerX1.X, 2),
                    x2 = Math.Round(CmdSaveScene.centerX2.X, 2),
                    y1 = Math.Round(CmdSaveScene.centerY1.Y, 2),
                    y2 = Math.Round(CmdSaveScene.centerY2.Y, 2),
                    z1 = Math.Round(CmdSaveScene.centerZ1.Z, 2),
                    z2 = Math.Round(CmdSaveScene.centerZ2.Z, 2),
                    BlockName = (cbSystems.Text == "Structure"?cbBlock.Text:null)
                };

                // A scene counts as a duplicate when name, project and systems text all match. In
                // that case nothing is saved, the form stays open and the preview stays on.
                var result = entity.SaveScene.Where(r => r.Name == p.Name &
                                                         r.ProjectID == p.ProjectID &
                                                         r.Systems == Systems).FirstOrDefault();
                if(result != null)
                {
                    csLogger.msgBox("Save Scene already exist in database!");
                    return;
                }

                entity.SaveScene.Add(p);
                entity.SaveChanges();

            }

            sceneConduit.Enabled = false;
            csLogger.msgBox("Scene Saved!");
            RhinoDoc.ActiveDoc.Views.Redraw();

            // Persisting the system name lets selectCacheSystem preselect it the next time the
            // form opens.
            Settings.Default.saveSceneSystem = cbSystems.Text;
            Settings.Default.Save();

            Close();
        }
        
        private bool okToSave()
        {
            if(lbView.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select view!");
                return false;
            }

            // Text typed into the combo that matches no item leaves SelectedValue null, so it is
            // rejected here.
            if (cbSystems.Text == "" || cbSystems.SelectedValue == null)
            {
                csLogger.msgBox("Please select system(s)!");
                return false;
            }

            return true;

        }

        private void SelectViewForm_Activated(object sender, EventArgs e)
        {
            TopMost = true;
            BringToFront();
        }

        /// <summary>
        /// The direction is shared through a static field, and the redraw shows the preview for the
        /// new choice at once.
        /// </summary>
        private void lbView_SelectedIndexChanged(object sender, EventArgs e)
        {
            csSceneConduit.lookingTo = lbView.Text;
            sceneConduit.Enabled = true;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        private void clbSystems_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Turns the preview off and redraws so that no clipping preview is left in the viewports
        /// after the form closes.
        /// </summary>
        private void SaveSceneForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Activated -= SelectViewForm_Activated;
            if (sceneConduit != null) sceneConduit.Enabled = false;
            lbView.SelectedIndexChanged -= lbView_SelectedIndexChanged;
            RhinoDoc.ActiveDoc.Views.Redraw();
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, and the same "Structure" text decides
        /// whether btnSave_Click stores BlockName.
        /// </summary>
        private void cbSystems_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(cbSystems.Text == "Structure")
            {
                lblBlock.Visible = true;
                cbBlock.Visible = true;
            }
            else
            {
                lblBlock.Visible = false;
                cbBlock.Visible = false;
            }
        }
    }
}
