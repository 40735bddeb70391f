/*
 * A dialog lists the .3dm files in a folder chosen through shipyard, project and system combo
 * boxes, and hands the checked file names back through static fields. On load it fills the
 * shipyard box only when CompanyID is 0, otherwise company projects, then systems, then restores
 * saved selections and builds the list. A shipyard change reloads projects; a project or system
 * change rebuilds the list. While a data source is reset its handler is detached so each
 * assignment does not trigger a rebuild, and the handler is then called once by hand. Done stores
 * the checked names and sets doneClicked for the caller to read after closing.
 */
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using LanneTo.DataAccessLayer;

namespace LanneTo
{
    public partial class FormInsertSections : Form
    {
        /// <summary>
        /// Folder the list was last built from; it is set to the fallback folder even when that
        /// folder also does not exist.
        /// </summary>
        internal static string Path;
        internal static string seletedValue = "";
        static List<String> vals = new List<string>();

        /// <summary>
        /// Bare file names of checked items, not full paths; only Done assigns it.
        /// </summary>
        internal static List<String> checkedVals = new List<String>();

        /// <summary>
        /// Reset in the constructor so a value from an earlier dialog does not carry over; true
        /// only when the dialog was closed with Done.
        /// </summary>
        internal static bool doneClicked = false;
        /// <summary>
        /// List entry whose ToString returns Name, so list controls display Name.
        /// </summary>
        public class ListItem
        {
            public string Name { get;set ; }
            public string Value { get; set; }

            public override string ToString()
            {
                return Name;
            }
        }

        public FormInsertSections()
        {
            InitializeComponent();

            Icon = Properties.Resources.valvivellcon;

            doneClicked = false;
        }




        /// <summary>
        /// Order matters: projects must be loaded before systems and ApplyCache, because ApplyCache
        /// reads every combo box's DataSource.
        /// </summary>
        private void clbForm_Load(object sender, EventArgs e)
        {
            cbGroup.Checked = Properties.Settings.Default.groupInserts;
            lblProject.Text = Properties.Settings.Default.projectUiName;

            if (csDbConfig.CompanyID == 0)
            {
                label1.Visible = true;
                cbShipyard.Visible = true;

                csLogger.log("Loading shipyards");

                LoadShipyards();

            }
            else
            {
                // Setting DataSource and SelectedItem raise SelectedIndexChanged, which would
                // rebuild the file list once per assignment.
                cbProject.SelectedIndexChanged -= new System.EventHandler(cbProject_SelectedIndexChanged);

                cbProject.DataSource = null;
                cbProject.DataSource = repoProject.getCompanyProjects();
                cbProject.DisplayMember = "UiName";
                cbProject.ValueMember = "ServerID";

                // Select project from the variable
                foreach (DraftingProject item in cbProject.DataSource as List<DraftingProject>)
                {
                    // If several projects share the saved name, the last one wins.
                    if (item.UiName == Properties.Settings.Default.projectUiName)
                        cbProject.SelectedItem = item;
                }


                cbProject.SelectedIndexChanged += new System.EventHandler(cbProject_SelectedIndexChanged);

                // The handler is invoked directly, once, to build the list for the restored
                // project.
                cbProject_SelectedIndexChanged(null, null);
            }

            csLogger.log("Loading systems");


            LoadSystems();

            ApplyCache();

            csLogger.log("Insert form loaded");


        }

        /// <summary>
        /// Restores saved selections; handlers are attached here, so each selection change also
        /// rebuilds the list before the final UpdateSecList.
        /// </summary>
        private void ApplyCache()
        {
            string projectUiName = Properties.Settings.Default.projectUiName;
            string shipyardUiName = Properties.Settings.Default.shipyardUiName;
            string systemName = Properties.Settings.Default.selectedSystem;

            // Select shipyard from the variable
            if (csDbConfig.CompanyID == 0)
            {
                foreach (DraftingShipyard item in cbShipyard.DataSource as List<DraftingShipyard>)
                {
                    if (item.Name == shipyardUiName)
                        cbShipyard.SelectedItem = item;
                }
            }


            // Select project from the variable
            foreach (DraftingProject item in cbProject.DataSource as List<DraftingProject>)
            {
                if (item.Name == projectUiName)
                    cbProject.SelectedItem = item;
            }

            // Select system from the variable
            foreach (DrawingSystem item in cbSystem.DataSource as List<DrawingSystem>)
            {
                if (item.Name == systemName)
                    cbSystem.SelectedItem = item;
            }

            UpdateSecList();
        }


        private void LoadSystems()
        {

            cbSystem.SelectedIndexChanged -= new System.EventHandler(cbSystem_SelectedIndexChanged);
            using (draftingEntities db = new draftingEntities())
            {

                // ToList runs the query before the context is disposed; systems are limited to
                // those added by the current company and sorted by name.
                this.cbSystem.DataSource = db.DrawingSystem.Where(r => r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.Name).ToList();
                this.cbSystem.DisplayMember = "Name";
            }
            cbSystem.SelectedIndexChanged += new System.EventHandler(cbSystem_SelectedIndexChanged);
        }

        private void LoadShipyards()
        {


            cbShipyard.SelectedIndexChanged -= new System.EventHandler(cbShipyard_SelectedIndexChanged);


            // Load project companies to combobox

            this.cbShipyard.DataSource = repoShipyard.getCompanyShipyards();
            this.cbShipyard.DisplayMember = "UiName";
            this.cbShipyard.ValueMember = "ID";

            // Select shipyard from the variable
            foreach (DraftingShipyard item in cbShipyard.DataSource as List<DraftingShipyard>)
            {
                if (item.UiName == Properties.Settings.Default.shipyardUiName)
                    cbShipyard.SelectedItem = item;
            }


            cbShipyard.SelectedIndexChanged += new System.EventHandler(cbShipyard_SelectedIndexChanged);

            // Invoking the shipyard handler loads that shipyard's projects and, through it, the
            // file list.
            cbShipyard_SelectedIndexChanged(null, null);

        }



        /// <summary>
        /// Example for CompanyID 0: shipyard server ID 12 named "North Yard", project "P 1", system
        /// "Fuel Oil" give make2dPath\12-North_Yard\P_1\Fuel_Oil\, with the D:\SEC\ folder tried
        /// second. If neither exists the list stays empty.
        /// </summary>
        private void UpdateSecList()
        {
            clb.Items.Clear();


            int shipyardID = -1;

            if (csDbConfig.CompanyID == 0)
            {
                // SelectedValue is the local ID (ValueMember "ID"), which is swapped for the
                // shipyard's ServerID used in folder names.
                shipyardID = Convert.ToInt32(cbShipyard.SelectedValue);
                shipyardID = repoShipyard.getShipyard(shipyardID).ServerID;
            }



            string assemblyPath = "";
            string currentPath = "";

            if (csDbConfig.CompanyID == 0)
            {
                assemblyPath = Properties.Settings.Default.make2dPath + System.IO.Path.DirectorySeparatorChar + shipyardID.ToString() + "-" + cbShipyard.Text.Replace(" ","_") + System.IO.Path.DirectorySeparatorChar + cbProject.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + cbSystem.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar;
                currentPath = @"D:\SEC\" + shipyardID.ToString() + "-" + cbShipyard.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + cbProject.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + cbSystem.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar;

            }
            else
            {
                assemblyPath = Properties.Settings.Default.make2dPath + System.IO.Path.DirectorySeparatorChar  + cbProject.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + cbSystem.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar;
                currentPath = @"D:\SEC\"  + cbProject.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar + cbSystem.Text.Replace(" ", "_") + System.IO.Path.DirectorySeparatorChar;

            }

            Path = assemblyPath;

            csLogger.log("Looking to path: " + assemblyPath);

            if (!Directory.Exists(assemblyPath))
            {
                csLogger.log("PATH: " + assemblyPath + " DOESN'T EXIST!");
                
                assemblyPath = currentPath;

                Path = assemblyPath;
                csLogger.log("LOOKING TO SECOND PATH: " + assemblyPath);


                if (!Directory.Exists(assemblyPath))
                {
                    csLogger.log("SECOND PATH: " + assemblyPath + " DOESN'T EXIST!");

                    return;
                }

            }

            var d = new DirectoryInfo(assemblyPath);

            // EndsWith is case-sensitive, so only lowercase ".3dm" names are listed, oldest
            // creation time first.
            var Files = d.GetFiles().Where(f => f.Name.EndsWith(".3dm")).OrderBy(p => p.CreationTime).ToArray();

            foreach (var file in Files)
                clb.Items.Add(file.Name);

        }



        private void btnDone_Click(object sender, EventArgs e)
        {

            // The cast holds because UpdateSecList adds plain file-name strings.
            checkedVals = clb.CheckedItems.Cast<String>().ToList();
            // Only system and grouping are saved here; shipyard and project settings are read but
            // not written by this form.
            Properties.Settings.Default.selectedSystem = cbSystem.Text;
            Properties.Settings.Default.groupInserts = cbGroup.Checked;
            Properties.Settings.Default.Save();

            doneClicked = true;
            Close();

        }


        /// <summary>
        /// Checking sets every item; unchecking clears every item, including ones checked by hand.
        /// </summary>
        private void cbSelAll_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSelAll.Checked)
            {
                for (int i = 0; i < clb.Items.Count; i++)
                {
                    clb.SetItemChecked(i, true);
                }
            }
            else
            {
                for (int i = 0; i < clb.Items.Count; i++)
                {
                    clb.SetItemChecked(i, false);
                }

            }

        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Projects are limited to the selected shipyard and to those added by the current company,
        /// then the saved project is reselected.
        /// </summary>
        private void cbShipyard_SelectedIndexChanged(object sender, EventArgs e)
        {

            cbProject.SelectedIndexChanged -= new System.EventHandler(cbProject_SelectedIndexChanged);

            cbProject.DataSource = null;


            using (draftingEntities db = new draftingEntities())
            {

                // With nothing selected SelectedValue is null, and Convert.ToInt32 turns null into
                // 0.
                int shipyardID = Convert.ToInt32(cbShipyard.SelectedValue);

                this.cbProject.DataSource = db.DraftingProject.Where(r => r.ShipyardID == shipyardID & r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.Name).ToList();
                this.cbProject.DisplayMember = "UiName";
                this.cbProject.ValueMember = "ServerID";


                // Select project from the variable
                foreach (DraftingProject item in cbProject.DataSource as List<DraftingProject>)
                {
                    if (item.UiName == Properties.Settings.Default.projectUiName)
                        cbProject.SelectedItem = item;
                }

            }


            cbProject.SelectedIndexChanged += new System.EventHandler(cbProject_SelectedIndexChanged);

            cbProject_SelectedIndexChanged(null, null);

        }

        private void cbProject_SelectedIndexChanged(object sender, EventArgs e)
        {

            UpdateSecList();
            
        }

        private void cbSystem_SelectedIndexChanged(object sender, EventArgs e)
        {


            UpdateSecList();
        }

        /// <summary>
        /// Setting TopMost on each activation keeps the dialog above the Rhino window.
        /// </summary>
        private void FormInsertSections_Activated(object sender, EventArgs e)
        {
            TopMost = true;
            this.BringToFront(); 
        }
    }
}
