/*
 * Lays out evenly spaced section positions along X, Y and Z, shows them in three grids, and cuts
 * sections through every Brep in the active Rhino document at those positions. On load, the inputs
 * are filled from application settings and the section system list is filled from a database
 * query; each Generate click and each system choice writes its values back to settings. Get
 * Sections turns every grid row into a plane and passes them, with all Breps, to
 * CmdGetPartSections.getPlanesAndToCutGuids. It then saves sections for each checked axis, deletes
 * the temporary objects that call returned, and closes the form. The grids are the only link
 * between the two steps, so positions must be generated or typed in before Get Sections.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Data.Entity;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.UI;

namespace LanneTo
{
    public partial class FormGetAllSections : Form
    {
        public FormGetAllSections()
        {
            InitializeComponent();
            this.Icon = Properties.Resources.valvivellcon;
        }

        /// <summary>
        /// Cached text fields are filled first, then the section system list is bound and its saved
        /// entry reselected.
        /// </summary>
        private void FormGetAllSections_Load(object sender, EventArgs e)
        {
            loadFromCache();
            loadSecSys();
        }

        private void loadSecSys()
        {
            // Binding a DataSource changes the selection. With the handler attached, that would
            // overwrite the saved sectionSystem with the first item's name before it could be
            // matched below.
            cbSecSys.SelectedIndexChanged -= new EventHandler(cbSecSys_SelectedIndexChanged);

            using (draftingEntities ent = new draftingEntities())
            {
                // Only DrawingSystem rows whose AddedBy equals csDbConfig.CompanyID are listed,
                // ordered by Name. ToList runs the query inside the using block, so the context
                // can be disposed afterwards.
                cbSecSys.DataSource = ent.DrawingSystem.Where(r => new int[] { csDbConfig.CompanyID }.Contains(r.AddedBy.Value)).OrderBy(r => r.Name).ToList();
                cbSecSys.DisplayMember = "Name";
                cbSecSys.ValueMember = "ID";
            }

            cbSecSys.SelectedIndexChanged += new EventHandler(cbSecSys_SelectedIndexChanged);

            // Selects the first item whose Name matches the saved setting. That selection fires
            // the reattached handler, which saves the same name again. If nothing matches, the
            // selection left by binding stays.
            for (int i = 0; i < cbSecSys.Items.Count; i++)
            {
                if ((cbSecSys.Items[i] as DrawingSystem).Name == Properties.Settings.Default.sectionSystem)
                {
                    cbSecSys.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Restores the start, count, spacing and scale inputs for all three axes as raw strings.
        /// They are not checked here; parsing happens only when Generate is clicked.
        /// </summary>
        private void loadFromCache()
        {
            tbStartX.Text = Properties.Settings.Default.startX;
            tbStartY.Text = Properties.Settings.Default.startY;
            tbStartZ.Text = Properties.Settings.Default.startZ;

            tbSecnumX.Text = Properties.Settings.Default.secnumX;
            tbSecnumY.Text = Properties.Settings.Default.secnumY;
            tbSecnumZ.Text = Properties.Settings.Default.secnumZ;

            tbSpaceX.Text = Properties.Settings.Default.spaceX;
            tbSpaceY.Text = Properties.Settings.Default.spaceY;
            tbSpaceZ.Text = Properties.Settings.Default.spaceZ;

            cbScaleX.Text = Properties.Settings.Default.scaleX;
            cbScaleY.Text = Properties.Settings.Default.scaleY;
            cbScaleZ.Text = Properties.Settings.Default.scaleZ;
        }

        /// <summary>
        /// Builds the X grid from start, spacing and count. Convert.ToInt32 throws on empty or
        /// non-numeric text, and nothing in this handler catches it.
        /// </summary>
        private void btnGenXframes_Click(object sender, EventArgs e)
        {
            int start = Convert.ToInt32(tbStartX.Text);
            int space = Convert.ToInt32(tbSpaceX.Text);

            // A zero step would leave the loop counter unchanged and never reach the bound, so
            // zero is rejected before any rows are built.
            if (space == 0) { csLogger.msgBox("Space value can not be zero!"); return; }

            int secnum = Convert.ToInt32(tbSecnumX.Text);

            // Each click creates a new table, so the grid's previous rows are replaced, not added
            // to.
            BindingSource bindingSource = new BindingSource();
            DataTable dt = new DataTable();
            dt.Columns.Add("No", typeof(string));
            dt.Columns.Add("Position", typeof(string));

            // calculate positions
            if (start < space * secnum)
            {
                int n = 0;
                // The bound is inclusive, so secnum + 1 rows are made. Example: start 100, space
                // 500, secnum 3 gives rows 1–4 at 100, 600, 1100 and 1600. With a negative space
                // the bound lies below start, so no rows are added.
                for (int i = start; i <= (start + (space * secnum)); i += space)
                {
                    n++;
                    DataRow row = dt.NewRow();
                    row["No"] = n.ToString();
                    row["Position"] = i.ToString();
                    dt.Rows.Add(row);
                }
            }
            else
            {
                int n = 0;
                for (int i = start; i <= (start + (space * secnum)); i += space)
                {
                    n++;
                    DataRow row = dt.NewRow();
                    row["No"] = n.ToString();
                    row["Position"] = i.ToString();
                    dt.Rows.Add(row);
                }
            }

            bindingSource.DataSource = dt;
            dgvXSecs.DataSource = bindingSource;
            dgvXSecs.Refresh();

            // Inputs are saved only after the table is built. The scale is saved too, although
            // position generation does not use it.
            Properties.Settings.Default.startX = tbStartX.Text;
            Properties.Settings.Default.secnumX = tbSecnumX.Text;
            Properties.Settings.Default.spaceX = tbSpaceX.Text;
            Properties.Settings.Default.scaleX = cbScaleX.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Same steps as the X handler, using the Y inputs and grid.
        /// </summary>
        private void btnGenYFrames_Click(object sender, EventArgs e)
        {
            int start = Convert.ToInt32(tbStartY.Text);
            int space = Convert.ToInt32(tbSpaceY.Text);

            if (space == 0) { csLogger.msgBox("Space value can not be zero!"); return; }

            int secnum = Convert.ToInt32(tbSecnumY.Text);

            BindingSource bindingSource = new BindingSource();
            DataTable dt = new DataTable();
            dt.Columns.Add("No", typeof(string));
            dt.Columns.Add("Position", typeof(string));

            // calculate positions
            if (start < space * secnum)
            {
                int n = 0;
                for (int i = start; i <= (start + (space * secnum)); i += space)
                {
                    n++;
                    DataRow row = dt.NewRow();
                    row["No"] = n.ToString();
                    row["Position"] = i.ToString();
                    dt.Rows.Add(row);
                }
            }
            else
            {
                int n = 0;
                for (int i = start; i <= (start + (space * secnum)); i += space)
                {
                    n++;
                    DataRow row = dt.NewRow();
                    row["No"] = n.ToString();
                    row["Position"] = i.ToString();
                    dt.Rows.Add(row);
                }
            }

            bindingSource.DataSource = dt;
            dgvYSecs.DataSource = bindingSource;
            dgvYSecs.Refresh();

            Properties.Settings.Default.startY = tbStartY.Text;
            Properties.Settings.Default.secnumY = tbSecnumY.Text;
            Properties.Settings.Default.spaceY = tbSpaceY.Text;
            Properties.Settings.Default.scaleY = cbScaleY.Text;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Same steps as the X handler, using the Z inputs and grid.
        /// </summary>
        private void btnGenZFrames_Click(object sender, EventArgs e)
        {
            int start = Convert.ToInt32(tbStartZ.Text);
            int space = Convert.ToInt32(tbSpaceZ.Text);

            if (space == 0) { csLogger.msgBox("Space value can not be zero!"); return; }

            int secnum = Convert.ToInt32(tbSecnumZ.Text);

            BindingSource bindingSource = new BindingSource();
            DataTable dt = new DataTable();
            dt.Columns.Add("No", typeof(string));
            dt.Columns.Add("Position", typeof(string));

            // calculate positions
            if (start < space * secnum)
            {
                int n = 0;
                for (int i = start; i <= (start + (space * secnum)); i += space)
                {
                    n++;
                    DataRow row = dt.NewRow();
                    row["No"] = n.ToString();
                    row["Position"] = i.ToString();
                    dt.Rows.Add(row);
                }
            }
            else
            {
                int n = 0;
                for (int i = start; i <= (start + (space * secnum)); i += space)
                {
                    n++;
                    DataRow row = dt.NewRow();
                    row["No"] = n.ToString();
                    row["Position"] = i.ToString();
                    dt.Rows.Add(row);
                }
            }

            bindingSource.DataSource = dt;
            dgvZSecs.DataSource = bindingSource;
            dgvZSecs.Refresh();

            Properties.Settings.Default.startZ = tbStartZ.Text;
            Properties.Settings.Default.secnumZ = tbSecnumZ.Text;
            Properties.Settings.Default.spaceZ = tbSpaceZ.Text;
            Properties.Settings.Default.scaleZ = cbScaleZ.Text;
            Properties.Settings.Default.Save();
        }

        private void btnGetSections_Click(object sender, EventArgs e)
        {
            // Stays null until planes exist, so the finally block deletes nothing if an earlier
            // step fails.
            List<(Plane, string, List<Guid>, string)> tempSectionPlanes = null;
            // Any exception in plane creation, parsing or saving is logged as a single failure
            // message with no detail. The temporary objects are still removed in finally.
            try
            {
                // get Manual section planes
                var manualPlanes = getManualPlanes();

                // get all brep objRefs
                var closedBreps = RhinoDoc.ActiveDoc.Objects.FindByObjectType(ObjectType.Brep).Select(r => new ObjRef(r)).ToArray();

                // create temporary planes
                tempSectionPlanes = CmdGetPartSections.getPlanesAndToCutGuids(closedBreps, new ObjRef[0], new List<Guid>(), manualPlanes);

                // calculate X, Y & Z sections
                if (cbGetXSecs.Checked)
                {
                    List<int> positions = new List<int>();
                    foreach (DataGridViewRow row in dgvXSecs.Rows)
                    {
                        // The last grid row is the empty new-row entry, since user-added rows are
                        // left enabled, so it has no Position value.
                        if (row.Index == dgvXSecs.Rows.Count - 1) continue;
                        // Positions are parsed again from the cell text, so a hand-edited
                        // non-numeric cell throws and lands in the catch.
                        positions.Add(Convert.ToInt32(row.Cells["Position"].Value.ToString()));
                    }
                    // Each axis is given the Guid list of the first tuple returned by
                    // getPlanesAndToCutGuids. If that list of tuples is empty, the index throws
                    // and the catch logs a failure.
                    CmdGetAllSections.saveXSections(positions, cbScaleX.Text, tempSectionPlanes[0].Item3);
                }
                if (cbGetYSecs.Checked)
                {
                    List<int> positions = new List<int>();
                    foreach (DataGridViewRow row in dgvYSecs.Rows)
                    {
                        if (row.Index == dgvYSecs.Rows.Count - 1) continue;
                        positions.Add(Convert.ToInt32(row.Cells["Position"].Value.ToString()));
                    }
                    CmdGetAllSections.saveYSections(positions, cbScaleY.Text, tempSectionPlanes[0].Item3);
                }
                if (cbGetZSecs.Checked)
                {
                    List<int> positions = new List<int>();
                    foreach (DataGridViewRow row in dgvZSecs.Rows)
                    {
                        if (row.Index == dgvZSecs.Rows.Count - 1) continue;
                        positions.Add(Convert.ToInt32(row.Cells["Position"].Value.ToString()));
                    }
                    CmdGetAllSections.saveZSections(positions, cbScaleZ.Text, tempSectionPlanes[0].Item3);
                }

                // Reached only when every checked axis saved without throwing.
                csLogger.log("All sections saved!");
            }
            catch (Exception)
            {
                csLogger.log("FAILED TO SAVE SECTIONS!");
            }
            finally
            {
                // Deletes every Guid from every returned tuple, not only the first tuple's list,
                // so the document loses all temporary objects the call created.
                if (tempSectionPlanes != null)
                    foreach (var (_, _, guids, _) in tempSectionPlanes)
                        foreach (var guid in guids)
                            RhinoDoc.ActiveDoc.Objects.Delete(new ObjRef(guid), true, true);
            }

            // The form closes whether the sections succeeded or failed.
            Close();
        }

        /// <summary>
        /// Returns one entry per grid row: a plane through the position on its axis with that axis
        /// as normal, plus two names. Example: X position 600 gives a plane through (600,0,0) with
        /// names "planeX600" and "x600". Rows are added X, then Y, then Z. The Get checkboxes are
        /// not read here, so all three grids always contribute planes.
        /// </summary>
        private List<(Plane, string, string)> getManualPlanes()
        {
            List<(Plane, string, string)> manualPlanes = new List<(Plane, string, string)>();

            foreach (DataGridViewRow row in dgvXSecs.Rows)
            {
                if (row.Index == dgvXSecs.Rows.Count - 1) continue;
                string pos = row.Cells["Position"].Value.ToString();
                manualPlanes.Add((new Plane(new Point3d(Convert.ToInt32(pos), 0, 0), Vector3d.XAxis), "planeX" + pos, "x" + pos));
            }
            foreach (DataGridViewRow row in dgvYSecs.Rows)
            {
                if (row.Index == dgvYSecs.Rows.Count - 1) continue;
                string pos = row.Cells["Position"].Value.ToString();
                manualPlanes.Add((new Plane(new Point3d(0, Convert.ToInt32(pos), 0), Vector3d.YAxis), "planeY" + pos, "y" + pos));
            }
            foreach (DataGridViewRow row in dgvZSecs.Rows)
            {
                if (row.Index == dgvZSecs.Rows.Count - 1) continue;
                string pos = row.Cells["Position"].Value.ToString();
                manualPlanes.Add((new Plane(new Point3d(0, 0, Convert.ToInt32(pos)), Vector3d.ZAxis), "planeZ" + pos, "z" + pos));
            }

            return manualPlanes;
        }

        /// <summary>
        /// Saves the displayed name, not the ID. loadSecSys matches on that name when the form
        /// reopens.
        /// </summary>
        private void cbSecSys_SelectedIndexChanged(object sender, EventArgs e)
        {
            Properties.Settings.Default.sectionSystem = cbSecSys.Text;
            Properties.Settings.Default.Save();
        }
    }
}
