/*
 * Shows and edits the plug-in's settings in a Windows Forms dialog, keeping most values in
 * Properties.Settings.Default and saving each one as soon as its control changes. On Load the form
 * fills labels from settings and the database, binds users, projects and diagram types, and then
 * loads checkbox, radio, text and colour values. Each load method detaches the relevant change
 * handlers while it binds or assigns values and reattaches them afterwards, so the initial filling
 * does not write settings back. The part-type grid is rebuilt from the repository whenever the
 * project or diagram changes, and ticking a box in it writes to the database at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace LanneTo
{
    public class FormSettings : System.Windows.Forms.Form
    {
        private CheckBox cbHighlightDim;
        private Label label1;
        private Label label2;
        private ComboBox cbLeaderColor;
        private ComboBox cbDimColor;
        private Label label3;
        private Label lblVersion;
        private CheckBox cbAutoSizeFR;
        private ComboBox cbHtStructureColor;
        private Label label6;
        private ComboBox cbHtPipeColor;
        private Label label4;
        private CheckBox cbAutoDimPenetrations;
        private Label lblCompID;
        private Label label7;
        private Label lblCompName;
        private Button btnChangeMake2dPath;
        private Label label5;
        private Label lblMake2dPath;
        private CheckBox cbDisableOsnapAtMD;
        private GroupBox groupBox1;
        private Label label8;
        private RadioButton rbPiping;
        private RadioButton rbSteeler;
        private ComboBox cbDiagram;
        private DataGridView dgvPartTypes;
        private Label lbl;
        private GroupBox groupBox2;
        private Label label11;
        private ComboBox cbProject;
        private Label label9;
        private ComboBox cbUser;
        private CheckBox cbDeleteNotPipeHiddensAtMake2dAuto;
        private ComboBox cbFrameColor;
        private Label lblFrameColor;
        private CheckBox cbHoldPositionWithLetterViewName;
        private PictureBox pictureBox1;
        private TextBox tbScaleList;
        private Label label10;
        private Label lblLicenseInfo;
        private GroupBox groupBox3;
        private RadioButton rbImperial;
        private Label label19;
        private RadioButton rbMetric;
        /// <summary>
        /// Re-entrancy guard for dgvPartTypes_CellValueChanged: while one database update runs,
        /// further cell changes return at once instead of starting a second update.
        /// </summary>
        private bool canUpdateFlag = true;
        private IContainer components = null;
        public FormSettings()
        {
            InitializeComponent();

            // Runs after InitializeComponent, which sets Icon from the form's resource file, so
            // this assignment replaces that icon.
            Icon = LanneTo.Properties.Resources.valvivellcon;
        }
        /// <summary>
        /// Order matters: loadProjects must bind cbProject before loadDiagrams, because
        /// loadDiagrams ends in loadDataGridView, which casts both cbProject.SelectedValue and
        /// cbDiagram.SelectedValue. LoadData runs last and loads the colour lists through
        /// LoadColorCbs.
        /// </summary>
        private void FormSettings_Load(object sender, EventArgs e)
        {
            // When remainingDays is blank the label keeps its designer text, which is empty, so no
            // licence line is shown.
            if (!String.IsNullOrWhiteSpace(LanneToPlugIn.remainingDays))
            {
                // Only the exact value "PCLicense" selects the first wording; any other
                // licenseType gets the floating-licence wording.
                lblLicenseInfo.Text = LanneToPlugIn.licenseType == "PCLicense" ? "PC-based license remaining days: " + LanneToPlugIn.remainingDays : "Floating license remaining days(Gets Renewed In 2-3 Weeks): " + LanneToPlugIn.remainingDays;
            }

            loadUsersSet();

            lblMake2dPath.Text = LanneTo.Properties.Settings.Default.make2dPath;

            lblCompID.Text = csDbConfig.CompanyID.ToString();

            lblVersion.Text = LanneTo.Properties.Settings.Default.fixedVersion;
            using (draftingEntities db = new draftingEntities())
            {
                // Expects a DraftingCompany row whose ID equals csDbConfig.CompanyID; with none,
                // FirstOrDefault yields null and reading Name throws. The context is disposed
                // right after this one query.
                lblCompName.Text = (db.DraftingCompany.Where(r => r.ID == csDbConfig.CompanyID).FirstOrDefault() as DraftingCompany).Name;
            }
            loadProjects();
            loadDiagrams();
            LoadData();
        }
        private void loadUsersSet()
        {
            // Binding a DataSource raises SelectedIndexChanged, which would save the first user as
            // the current one, so the handler is detached while binding.
            cbUser.SelectedIndexChanged -= cbUser_SelectedIndexChanged;

            var allData = DataAccessLayer.repoUser.GetUsers();

            cbUser.DataSource = allData;

            cbUser.DisplayMember = "Name";
            // The value member supplies usernameFL in cbUser_SelectedIndexChanged, while the
            // display member supplies username.
            cbUser.ValueMember = "FirstLetters";
            // Reattached before the search, so selecting the matching index below saves that user
            // through the handler.
            cbUser.SelectedIndexChanged += cbUser_SelectedIndexChanged;

            for (int i = 0; i < cbUser.Items.Count; i++)
            {
                if ((cbUser.Items[i] as DraftingUser).Name == LanneTo.Properties.Settings.Default.username)
                {
                    cbUser.SelectedIndex = i;
                    break;
                }
            }
            // With no users SelectedValue is null and the handler's ToString would throw, so it is
            // skipped. Otherwise it is called directly, because setting SelectedIndex to the index
            // already selected (for example 0) raises no event. If no saved name matches, the
            // first user stays selected and is saved.
            if (allData.Count == 0)
            {
                csLogger.msgBox("Please create a user with ndAddUser command!");
            }
            else
                cbUser_SelectedIndexChanged(null, null);
        }
        /// <summary>
        /// The handlers are detached because binding cbDiagram raises SelectedIndexChanged, which
        /// would rebuild the grid before DisplayMember and ValueMember are set. The grid is then
        /// built once, explicitly, at the end.
        /// </summary>
        private void loadDiagrams()
        {
            cbProject.SelectedIndexChanged -= cbProject_SelectedIndexChanged;
            cbDiagram.SelectedIndexChanged -= cbDiagram_SelectedIndexChanged;

            cbDiagram.DataSource = DataAccessLayer.repoDiagramType.getAll();

            cbDiagram.DisplayMember = "Name";
            cbDiagram.ValueMember = "ID";

            cbProject.SelectedIndexChanged += cbProject_SelectedIndexChanged;
            cbDiagram.SelectedIndexChanged += cbDiagram_SelectedIndexChanged;

            loadDataGridView();
        }
        /// <summary>
        /// Rebuilds the part-type grid for the selected project and diagram type. CellValueChanged
        /// is detached while it does so, so that filling the new rows is not handled as a user edit
        /// that writes to the database.
        /// </summary>
        private void loadDataGridView()
        {
            dgvPartTypes.CellValueChanged -= dgvPartTypes_CellValueChanged;

            // Both combos must have a selection; SelectedValue is null on an empty list and the
            // int cast would fail.
            int projectID = (int)cbProject.SelectedValue;
            int diagramTypeID = (int)cbDiagram.SelectedValue;

            var list = DataAccessLayer.repoDiagramPartType.getDiagramTypes(projectID, diagramTypeID);

            // These three column names are read back by name in dgvPartTypes_CellValueChanged, so
            // renaming one here breaks that lookup.
            DataTable dt = new DataTable();
            dt.Columns.Add("Part Type", typeof(string));
            dt.Columns.Add("IsEnabled", typeof(bool));
            dt.Columns.Add("PartTypeID", typeof(int));

            foreach (var item in list)
            {
                DataRow dr = dt.NewRow();
                dr["Part Type"] = item.structureTypeName;
                dr["IsEnabled"] = item.isEnabled;
                dr["PartTypeID"] = item.structureTypeID;
                dt.Rows.Add(dr);
            }
            BindingSource bindingSource = new BindingSource();
            bindingSource.DataSource = dt;

            dgvPartTypes.DataSource = bindingSource;
            // Indexes follow the order of dt.Columns.Add: 0 is the name, 1 the checkbox, 2 the ID.
            dgvPartTypes.Columns[0].Width = 400;
            dgvPartTypes.Columns[1].Width = 100;
            // Column 2 holds PartTypeID, which is needed when saving but is not meant to be seen.
            // A column can't be narrower than its minimum width, so it is hidden instead.
            dgvPartTypes.Columns[2].Visible = false;
            dgvPartTypes.AllowUserToResizeColumns = false;
            // With no new-row placeholder, every grid row comes from the repository list.
            dgvPartTypes.AllowUserToAddRows = false;
            dgvPartTypes.Refresh();

            dgvPartTypes.CellValueChanged += dgvPartTypes_CellValueChanged;
        }
        /// <summary>
        /// Selects the project whose ID equals the saved projectDbID. If none matches, binding
        /// leaves the first project selected. This method does not build the grid; loadDiagrams
        /// does.
        /// </summary>
        private void loadProjects()
        {
            cbProject.SelectedIndexChanged -= cbProject_SelectedIndexChanged;
            cbDiagram.SelectedIndexChanged -= cbDiagram_SelectedIndexChanged;

            cbProject.DataSource = DataAccessLayer.repoProject.getCompanyProjects();

            cbProject.DisplayMember = "Name";
            cbProject.ValueMember = "ID";
            for (int i = 0; i < cbProject.Items.Count; i++)
            {
                if ((cbProject.Items[i] as DraftingProject).ID == LanneTo.Properties.Settings.Default.projectDbID)
                {
                    cbProject.SelectedIndex = i;
                    break;
                }
            }
            cbProject.SelectedIndexChanged += cbProject_SelectedIndexChanged;
            cbDiagram.SelectedIndexChanged += cbDiagram_SelectedIndexChanged;
        }
        /// <summary>
        /// Detaches every change handler before copying settings into the controls, so loading does
        /// not trigger a Save per control.
        /// </summary>
        private void LoadData()
        {
            cbHighlightDim.CheckedChanged -= cbHighlightDim_CheckedChanged;
            cbAutoSizeFR.CheckedChanged -= cbAutoSizeFR_CheckedChanged;
            cbAutoDimPenetrations.CheckedChanged -= cbAutoDimPenetrations_CheckedChanged;
            cbDisableOsnapAtMD.CheckedChanged -= cbDisableOsnapAtMD_CheckedChanged;
            cbDeleteNotPipeHiddensAtMake2dAuto.CheckedChanged -= cbDeleteNotPipeHiddensAtMake2dAuto_CheckedChanged;
            cbHoldPositionWithLetterViewName.CheckedChanged -= cbHoldPositionWithLetterViewName_CheckedChanged;
            rbPiping.CheckedChanged -= rbPiping_CheckedChanged;
            rbMetric.CheckedChanged -= rbMetric_CheckedChanged;
            tbScaleList.TextChanged -= tbScaleList_TextChanged;
            cbHighlightDim.Checked = LanneTo.Properties.Settings.Default.highlightDim;
            cbAutoSizeFR.Checked = LanneTo.Properties.Settings.Default.autoSizeFrameRuler;
            cbAutoDimPenetrations.Checked = LanneTo.Properties.Settings.Default.autoDimPenetrations;
            cbDisableOsnapAtMD.Checked = LanneTo.Properties.Settings.Default.disableOsnapAtMD;
            cbDeleteNotPipeHiddensAtMake2dAuto.Checked = LanneTo.Properties.Settings.Default.DeleteNotPipeHiddensAtMake2d;
            cbHoldPositionWithLetterViewName.Checked = LanneTo.Properties.Settings.Default.HoldPositionWithLetterViewName;
            // Any configuration other than "Steeler" is shown as Piping and reveals the frame
            // colour controls, which start hidden in the designer.
            if (LanneTo.Properties.Settings.Default.configuration == "Steeler")
                rbSteeler.Checked = true;
            else
            {
                // Only rbPiping has a handler. Because rbPiping and rbSteeler share groupBox1,
                // picking either flips rbPiping.Checked and raises its CheckedChanged.
                rbPiping.Checked = true;
                lblFrameColor.Visible = true;
                cbFrameColor.Visible = true;
            }

            // Any value other than "Metric" selects Imperial. rbImperial has no handler; selecting
            // it unchecks rbMetric, whose handler then saves "Imperial".
            if (LanneTo.Properties.Settings.Default.measurementSystem == "Metric")
                rbMetric.Checked = true;
            else
                rbImperial.Checked = true;

            tbScaleList.Text = LanneTo.Properties.Settings.Default.LayoutScaleList;

            cbHighlightDim.CheckedChanged += cbHighlightDim_CheckedChanged;
            cbAutoSizeFR.CheckedChanged += cbAutoSizeFR_CheckedChanged;
            cbAutoDimPenetrations.CheckedChanged += cbAutoDimPenetrations_CheckedChanged;
            cbDisableOsnapAtMD.CheckedChanged += cbDisableOsnapAtMD_CheckedChanged;
            cbDeleteNotPipeHiddensAtMake2dAuto.CheckedChanged += cbDeleteNotPipeHiddensAtMake2dAuto_CheckedChanged;
            cbHoldPositionWithLetterViewName.CheckedChanged += cbHoldPositionWithLetterViewName_CheckedChanged;
            rbPiping.CheckedChanged += rbPiping_CheckedChanged;
            rbMetric.CheckedChanged += rbMetric_CheckedChanged;
            tbScaleList.TextChanged += tbScaleList_TextChanged;

            // The colour combos are loaded after the handlers above are restored; LoadColorCbs
            // detaches and restores its own handlers.
            LoadColorCbs();
        }
        private void LoadColorCbs()
        {
            cbDimColor.SelectedIndexChanged -= cbDimColor_SelectedIndexChanged;
            cbLeaderColor.SelectedIndexChanged -= cbLeaderColor_SelectedIndexChanged;
            cbHtStructureColor.SelectedIndexChanged -= cbHtStructureColor_SelectedIndexChanged;
            cbHtPipeColor.SelectedIndexChanged -= cbHtPipeColor_SelectedIndexChanged;
            cbFrameColor.SelectedIndexChanged -= cbFrameColor_SelectedIndexChanged;

            ArrayList colorList = new ArrayList();
            Type colorDRs = typeof(System.Drawing.Color);
            // Lists each public static property declared on Color itself, which are the named
            // colours. Each name is appended to all five combos, and the lists are not cleared
            // first.
            PropertyInfo[] propInfoList = colorDRs.GetProperties(BindingFlags.Static | BindingFlags.DeclaredOnly | BindingFlags.Public);
            foreach (PropertyInfo item in propInfoList)
            {
                cbDimColor.Items.Add(item.Name);
                cbLeaderColor.Items.Add(item.Name);
                cbHtStructureColor.Items.Add(item.Name);
                cbHtPipeColor.Items.Add(item.Name);
                cbFrameColor.Items.Add(item.Name);
            }

            // SelectedText writes the saved name into the combo's editable text rather than
            // choosing a list index, so no selection handler runs here.
            cbDimColor.SelectedText = LanneTo.Properties.Settings.Default.DimColor;
            cbLeaderColor.SelectedText = LanneTo.Properties.Settings.Default.LeaderColor;
            cbHtStructureColor.SelectedText = LanneTo.Properties.Settings.Default.htStructureColor;
            cbHtPipeColor.SelectedText = LanneTo.Properties.Settings.Default.htPipeColor;
            cbFrameColor.SelectedText = LanneTo.Properties.Settings.Default.FrameColor;

            cbDimColor.SelectedIndexChanged += cbDimColor_SelectedIndexChanged;
            cbLeaderColor.SelectedIndexChanged += cbLeaderColor_SelectedIndexChanged;
            cbHtStructureColor.SelectedIndexChanged += cbHtStructureColor_SelectedIndexChanged;
            cbHtPipeColor.SelectedIndexChanged += cbHtPipeColor_SelectedIndexChanged;
            cbFrameColor.SelectedIndexChanged += cbFrameColor_SelectedIndexChanged;
        }

        /// <summary>
        /// Shared DrawItem handler for all five colour combos (see InitializeComponent). For each
        /// item it draws the name in black and then fills a swatch of Color.FromName(name) offset
        /// 110 pixels right and 5 down, with width and height each reduced by 10. Index -1 draws
        /// nothing.
        /// </summary>
        private void cbLeaderColor_DrawItem(object sender, DrawItemEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rect = e.Bounds;
            if (e.Index >= 0)
            {
                string colorNo = ((ComboBox)sender).Items[e.Index].ToString();
                Font f = new Font("Arial", 9, FontStyle.Regular);
                Color c = System.Drawing.Color.FromName(colorNo);
                Brush b = new SolidBrush(c);
                g.DrawString(colorNo, f, Brushes.Black, rect.X, rect.Top);
                g.FillRectangle(b, rect.X + 110, rect.Y + 5, rect.Width - 10, rect.Height - 10);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.highlightDim = cbHighlightDim.Checked;
            LanneTo.Properties.Settings.Default.autoSizeFrameRuler = cbAutoSizeFR.Checked;
            LanneTo.Properties.Settings.Default.LeaderColor = cbLeaderColor.Text;
            LanneTo.Properties.Settings.Default.DimColor = cbDimColor.Text;
            LanneTo.Properties.Settings.Default.htStructureColor = cbHtStructureColor.Text;
            LanneTo.Properties.Settings.Default.htPipeColor = cbHtPipeColor.Text;
            LanneTo.Properties.Settings.Default.configuration = rbSteeler.Checked ? "Steeler" : "Piping";
            LanneTo.Properties.Settings.Default.Save();

            csLogger.msgBox("Settings saved!");

            Close();
        }

        /// <summary>
        /// Like the other checkbox, colour and text handlers below, it writes one setting and saves
        /// immediately, so changes persist without any confirm step.
        /// </summary>
        private void cbAutoSizeFR_CheckedChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.autoSizeFrameRuler = cbAutoSizeFR.Checked;
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbAutoDimPenetrations_CheckedChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.autoDimPenetrations = cbAutoDimPenetrations.Checked;
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbHighlightDim_CheckedChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.highlightDim = cbHighlightDim.Checked;
            LanneTo.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The path is stored only when the dialog returns OK with a non-blank folder; cancelling
        /// leaves both the label and the setting unchanged.
        /// </summary>
        private void btnChangeMake2dPath_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog())
            {
                DialogResult result = dialog.ShowDialog();

                if (result == DialogResult.OK && !string.IsNullOrWhiteSpace(dialog.SelectedPath))
                {
                    lblMake2dPath.Text = dialog.SelectedPath;
                    LanneTo.Properties.Settings.Default.make2dPath = dialog.SelectedPath;
                    LanneTo.Properties.Settings.Default.Save();

                }
            }
        }

        private void cbDisableOsnapAtMD_CheckedChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.disableOsnapAtMD = cbDisableOsnapAtMD.Checked;
            LanneTo.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Fires on both check and uncheck, so choosing rbSteeler also lands here and stores
        /// "Steeler". The frame colour controls are shown only for Piping, and the combo text is
        /// reset from the saved FrameColor.
        /// </summary>
        private void rbPiping_CheckedChanged(object sender, EventArgs e)
        {
            if (rbPiping.Checked)
                LanneTo.Properties.Settings.Default.configuration = "Piping";
            else
                LanneTo.Properties.Settings.Default.configuration = "Steeler";
            LanneTo.Properties.Settings.Default.Save();

            lblFrameColor.Visible = rbPiping.Checked;
            cbFrameColor.Visible = rbPiping.Checked;
            cbFrameColor.Text = LanneTo.Properties.Settings.Default.FrameColor;
        }

        private void cbHtStructureColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.htStructureColor = cbHtStructureColor.Text;
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbHtPipeColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.htPipeColor = cbHtPipeColor.Text;
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbLeaderColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.LeaderColor = cbLeaderColor.Text;
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbDimColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.DimColor = cbDimColor.Text;
            LanneTo.Properties.Settings.Default.Save();
        }
        /// <summary>
        /// Only the grid is reloaded; the diagram list itself does not depend on the project.
        /// </summary>
        private void cbDiagram_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadDataGridView();
        }
        private void cbProject_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadDataGridView();
        }
        /// <summary>
        /// Collects the PartTypeID of every row whose IsEnabled box is ticked, skipping rows with a
        /// blank name, and passes that list with the project and diagram IDs to updateDiagramTypes.
        /// Example: rows (A, ticked, 5), (B, unticked, 7), (C, ticked, 9) give [5, 9]. The combos
        /// and grid are disabled, and Refresh repaints them, before the blocking call.
        /// </summary>
        private void dgvPartTypes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!canUpdateFlag) return;

            canUpdateFlag = false;

            cbDiagram.Enabled = false;
            cbProject.Enabled = false;
            dgvPartTypes.Enabled = false;
            dgvPartTypes.Refresh();

            int projectID = (int)cbProject.SelectedValue;
            int diagramTypeID = (int)cbDiagram.SelectedValue;

            List<int> disabledLst = new List<int>();
            foreach (DataGridViewRow item in dgvPartTypes.Rows)
            {
                if (String.IsNullOrWhiteSpace((string)item.Cells["Part Type"].Value))
                { }
                else
                {
                    if ((bool)item.Cells["IsEnabled"].Value == false)
                    {
                        continue;
                    }
                    else
                    {
                        disabledLst.Add((int)item.Cells["PartTypeID"].Value);
                    }
                }
            }

            DataAccessLayer.repoDiagramPartType.updateDiagramTypes(disabledLst, projectID, diagramTypeID);

            dgvPartTypes.Enabled = true;
            dgvPartTypes.Refresh();
            cbDiagram.Enabled = true;
            cbProject.Enabled = true;
            canUpdateFlag = true;

        }
        /// <summary>
        /// A checkbox cell's new value is committed only when editing ends, so EndEdit on mouse-up
        /// in column 1 makes CellValueChanged fire right after the click. RowIndex -1 is the header
        /// row.
        /// </summary>
        private void dgvPartTypes_CellMouseUp(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex == 1 && e.RowIndex != -1)
            {
                dgvPartTypes.EndEdit();
            }
        }
        /// <summary>
        /// username comes from the display text (Name) and usernameFL from the value member
        /// (FirstLetters). Both need a selected item.
        /// </summary>
        private void cbUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.username = cbUser.Text;
            LanneTo.Properties.Settings.Default.usernameFL = cbUser.SelectedValue.ToString();
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbDeleteNotPipeHiddensAtMake2dAuto_CheckedChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.DeleteNotPipeHiddensAtMake2d = cbDeleteNotPipeHiddensAtMake2dAuto.Checked;
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbFrameColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.FrameColor = cbFrameColor.Text;
            LanneTo.Properties.Settings.Default.Save();
        }

        private void cbHoldPositionWithLetterViewName_CheckedChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.HoldPositionWithLetterViewName = cbHoldPositionWithLetterViewName.Checked;
            LanneTo.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Saves on every keystroke; the dash-separated format shown in label10 is not checked
        /// here.
        /// </summary>
        private void tbScaleList_TextChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.LayoutScaleList = tbScaleList.Text;
            LanneTo.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Raised whenever rbMetric's checked state flips, including when rbImperial is chosen, so
        /// one handler covers both buttons.
        /// </summary>
        private void rbMetric_CheckedChanged(object sender, EventArgs e)
        {
            LanneTo.Properties.Settings.Default.measurementSystem = rbMetric.Checked ? "Metric" : "Imperial";
            LanneTo.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Disposes the designer container when it exists, then the form and its controls through
        /// the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Most handlers are attached here, before Load; cbUser's handler is
        /// attached only in loadUsersSet. rbSteeler and rbImperial get no handler, and cbFrameColor
        /// and lblFrameColor start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormSettings));
            cbHighlightDim = new CheckBox();
            label1 = new Label();
            label2 = new Label();
            cbLeaderColor = new ComboBox();
            cbDimColor = new ComboBox();
            label3 = new Label();
            lblVersion = new Label();
            cbAutoSizeFR = new CheckBox();
            cbHtStructureColor = new ComboBox();
            label6 = new Label();
            cbHtPipeColor = new ComboBox();
            label4 = new Label();
            cbAutoDimPenetrations = new CheckBox();
            lblCompID = new Label();
            label7 = new Label();
            lblCompName = new Label();
            btnChangeMake2dPath = new Button();
            label5 = new Label();
            lblMake2dPath = new Label();
            cbDisableOsnapAtMD = new CheckBox();
            groupBox1 = new GroupBox();
            label8 = new Label();
            rbPiping = new RadioButton();
            rbSteeler = new RadioButton();
            cbDiagram = new ComboBox();
            dgvPartTypes = new DataGridView();
            lbl = new Label();
            groupBox2 = new GroupBox();
            label11 = new Label();
            cbProject = new ComboBox();
            label9 = new Label();
            cbUser = new ComboBox();
            cbDeleteNotPipeHiddensAtMake2dAuto = new CheckBox();
            cbFrameColor = new ComboBox();
            lblFrameColor = new Label();
            cbHoldPositionWithLetterViewName = new CheckBox();
            pictureBox1 = new PictureBox();
            tbScaleList = new TextBox();
            label10 = new Label();
            lblLicenseInfo = new Label();
            groupBox3 = new GroupBox();
            rbImperial = new RadioButton();
            rbMetric = new RadioButton();
            label19 = new Label();
            groupBox1.SuspendLayout();
            ((ISupportInitialize)dgvPartTypes).BeginInit();
            groupBox2.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            groupBox3.SuspendLayout();
            this.SuspendLayout();
            // cbHighlightDim
            cbHighlightDim.AutoSize = true;
            cbHighlightDim.Location = new Point(16, 245);
            cbHighlightDim.Name = "cbHighlightDim";
            cbHighlightDim.Size = new Size(291, 17);
            cbHighlightDim.TabIndex = 0;
            cbHighlightDim.Text = "Highlight system with red color on 'ndDimAuto' command";
            cbHighlightDim.UseVisualStyleBackColor = true;
            cbHighlightDim.CheckedChanged += cbHighlightDim_CheckedChanged;
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(74, 474);
            label1.Name = "label1";
            label1.Size = new Size(76, 13);
            label1.TabIndex = 2;
            label1.Text = "Leader Color : ";
            // label2
            label2.AutoSize = true;
            label2.Location = new Point(58, 501);
            label2.Name = "label2";
            label2.Size = new Size(92, 13);
            label2.TabIndex = 3;
            label2.Text = "Dimension Color : ";
            // cbLeaderColor
            cbLeaderColor.DrawMode = DrawMode.OwnerDrawFixed;
            cbLeaderColor.FormattingEnabled = true;
            cbLeaderColor.Location = new Point(156, 471);
            cbLeaderColor.Name = "cbLeaderColor";
            cbLeaderColor.Size = new Size(188, 21);
            cbLeaderColor.TabIndex = 1;
            cbLeaderColor.DrawItem += cbLeaderColor_DrawItem;
            cbLeaderColor.SelectedIndexChanged += cbLeaderColor_SelectedIndexChanged;
            // cbDimColor
            cbDimColor.DrawMode = DrawMode.OwnerDrawFixed;
            cbDimColor.FormattingEnabled = true;
            cbDimColor.Location = new Point(156, 498);
            cbDimColor.Name = "cbDimColor";
            cbDimColor.Size = new Size(188, 21);
            cbDimColor.TabIndex = 2;
            cbDimColor.DrawItem += cbLeaderColor_DrawItem;
            cbDimColor.SelectedIndexChanged += cbDimColor_SelectedIndexChanged;
            // label3
            label3.AutoSize = true;
            label3.Location = new Point(17, 141);
            label3.Name = "label3";
            label3.Size = new Size(51, 13);
            label3.TabIndex = 4;
            label3.Text = "Version : ";
            // lblVersion
            lblVersion.AutoSize = true;
            lblVersion.Location = new Point(74, 141);
            lblVersion.Name = "lblVersion";
            lblVersion.Size = new Size(10, 13);
            lblVersion.TabIndex = 5;
            lblVersion.Text = "-";
            // cbAutoSizeFR
            cbAutoSizeFR.AutoSize = true;
            cbAutoSizeFR.Location = new Point(16, 268);
            cbAutoSizeFR.Name = "cbAutoSizeFR";
            cbAutoSizeFR.Size = new Size(213, 17);
            cbAutoSizeFR.TabIndex = 6;
            cbAutoSizeFR.Text = "Auto-size scale diagram at Make2dAuto";
            cbAutoSizeFR.UseVisualStyleBackColor = true;
            cbAutoSizeFR.CheckedChanged += cbAutoSizeFR_CheckedChanged;
            // cbHtStructureColor
            cbHtStructureColor.DrawMode = DrawMode.OwnerDrawFixed;
            cbHtStructureColor.FormattingEnabled = true;
            cbHtStructureColor.Location = new Point(156, 417);
            cbHtStructureColor.Name = "cbHtStructureColor";
            cbHtStructureColor.Size = new Size(188, 21);
            cbHtStructureColor.TabIndex = 11;
            cbHtStructureColor.DrawItem += cbLeaderColor_DrawItem;
            cbHtStructureColor.SelectedIndexChanged += cbHtStructureColor_SelectedIndexChanged;
            // label6
            label6.AutoSize = true;
            label6.Location = new Point(20, 420);
            label6.Name = "label6";
            label6.Size = new Size(130, 13);
            label6.TabIndex = 12;
            label6.Text = "Highlight Structure Color : ";
            // cbHtPipeColor
            cbHtPipeColor.DrawMode = DrawMode.OwnerDrawFixed;
            cbHtPipeColor.FormattingEnabled = true;
            cbHtPipeColor.Location = new Point(156, 444);
            cbHtPipeColor.Name = "cbHtPipeColor";
            cbHtPipeColor.Size = new Size(188, 21);
            cbHtPipeColor.TabIndex = 13;
            cbHtPipeColor.DrawItem += cbLeaderColor_DrawItem;
            cbHtPipeColor.SelectedIndexChanged += cbHtPipeColor_SelectedIndexChanged;
            // label4
            label4.AutoSize = true;
            label4.Location = new Point(42, 447);
            label4.Name = "label4";
            label4.Size = new Size(108, 13);
            label4.TabIndex = 14;
            label4.Text = "Highlight Pipe Color : ";
            // cbAutoDimPenetrations
            cbAutoDimPenetrations.AutoSize = true;
            cbAutoDimPenetrations.Location = new Point(16, 291);
            cbAutoDimPenetrations.Name = "cbAutoDimPenetrations";
            cbAutoDimPenetrations.Size = new Size(328, 17);
            cbAutoDimPenetrations.TabIndex = 15;
            cbAutoDimPenetrations.Text = "Add dimension && leader for penetrations at ndAutoDim command";
            cbAutoDimPenetrations.UseVisualStyleBackColor = true;
            cbAutoDimPenetrations.CheckedChanged += cbAutoDimPenetrations_CheckedChanged;
            // lblCompID
            lblCompID.AutoSize = true;
            lblCompID.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblCompID.Location = new Point(19, 95);
            lblCompID.Name = "lblCompID";
            lblCompID.Size = new Size(35, 18);
            lblCompID.TabIndex = 16;
            lblCompID.Text = "999";
            // label7
            label7.AutoSize = true;
            label7.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            label7.Location = new Point(74, 95);
            label7.Name = "label7";
            label7.Size = new Size(14, 18);
            label7.TabIndex = 17;
            label7.Text = "-";
            // lblCompName
            lblCompName.AutoSize = true;
            lblCompName.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            lblCompName.Location = new Point(105, 95);
            lblCompName.Name = "lblCompName";
            lblCompName.Size = new Size(14, 18);
            lblCompName.TabIndex = 18;
            lblCompName.Text = "-";
            // btnChangeMake2dPath
            btnChangeMake2dPath.Location = new Point(16, 195);
            btnChangeMake2dPath.Name = "btnChangeMake2dPath";
            btnChangeMake2dPath.Size = new Size(142, 23);
            btnChangeMake2dPath.TabIndex = 19;
            btnChangeMake2dPath.Text = "Change Make2D Folder";
            btnChangeMake2dPath.UseVisualStyleBackColor = true;
            btnChangeMake2dPath.Click += btnChangeMake2dPath_Click;
            // label5
            label5.AutoSize = true;
            label5.Location = new Point(17, 221);
            label5.Name = "label5";
            label5.Size = new Size(82, 13);
            label5.TabIndex = 20;
            label5.Text = "Make2D Path : ";
            // lblMake2dPath
            lblMake2dPath.AutoSize = true;
            lblMake2dPath.Location = new Point(105, 221);
            lblMake2dPath.Name = "lblMake2dPath";
            lblMake2dPath.Size = new Size(10, 13);
            lblMake2dPath.TabIndex = 21;
            lblMake2dPath.Text = "-";
            // cbDisableOsnapAtMD
            cbDisableOsnapAtMD.AutoSize = true;
            cbDisableOsnapAtMD.Location = new Point(16, 314);
            cbDisableOsnapAtMD.Name = "cbDisableOsnapAtMD";
            cbDisableOsnapAtMD.Size = new Size(243, 17);
            cbDisableOsnapAtMD.TabIndex = 22;
            cbDisableOsnapAtMD.Text = "Disable Osnap at manuel dimension command";
            cbDisableOsnapAtMD.UseVisualStyleBackColor = true;
            cbDisableOsnapAtMD.CheckedChanged += cbDisableOsnapAtMD_CheckedChanged;
            // groupBox1
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(rbPiping);
            groupBox1.Controls.Add(rbSteeler);
            groupBox1.Location = new Point(27, 553);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(317, 49);
            groupBox1.TabIndex = 23;
            groupBox1.TabStop = false;
            // label8
            label8.AutoSize = true;
            label8.Location = new Point(7, 20);
            label8.Name = "label8";
            label8.Size = new Size(78, 13);
            label8.TabIndex = 2;
            label8.Text = "Configuration : ";
            // rbPiping
            rbPiping.AutoSize = true;
            rbPiping.Location = new Point(225, 20);
            rbPiping.Name = "rbPiping";
            rbPiping.Size = new Size(86, 17);
            rbPiping.TabIndex = 1;
            rbPiping.TabStop = true;
            rbPiping.Text = "ValvivelPiping";
            rbPiping.UseVisualStyleBackColor = true;
            rbPiping.CheckedChanged += rbPiping_CheckedChanged;
            // rbSteeler
            rbSteeler.AutoSize = true;
            rbSteeler.Location = new Point(129, 20);
            rbSteeler.Name = "rbSteeler";
            rbSteeler.Size = new Size(90, 17);
            rbSteeler.TabIndex = 0;
            rbSteeler.TabStop = true;
            rbSteeler.Text = "ValvivelSteeler";
            rbSteeler.UseVisualStyleBackColor = true;
            // cbDiagram
            cbDiagram.FormattingEnabled = true;
            cbDiagram.Location = new Point(336, 20);
            cbDiagram.Name = "cbDiagram";
            cbDiagram.Size = new Size(238, 21);
            cbDiagram.TabIndex = 24;
            cbDiagram.SelectedIndexChanged += cbDiagram_SelectedIndexChanged;
            // dgvPartTypes
            dgvPartTypes.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvPartTypes.Location = new Point(9, 47);
            dgvPartTypes.Name = "dgvPartTypes";
            dgvPartTypes.Size = new Size(565, 493);
            dgvPartTypes.TabIndex = 25;
            dgvPartTypes.CellMouseUp += dgvPartTypes_CellMouseUp;
            dgvPartTypes.CellValueChanged += dgvPartTypes_CellValueChanged;
            // lbl
            lbl.AutoSize = true;
            lbl.Location = new Point(275, 23);
            lbl.Name = "lbl";
            lbl.Size = new Size(55, 13);
            lbl.TabIndex = 26;
            lbl.Text = "Diagram : ";
            // groupBox2
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(cbProject);
            groupBox2.Controls.Add(dgvPartTypes);
            groupBox2.Controls.Add(lbl);
            groupBox2.Controls.Add(cbDiagram);
            groupBox2.Location = new Point(370, 94);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(583, 550);
            groupBox2.TabIndex = 27;
            groupBox2.TabStop = false;
            groupBox2.Text = "SetPartInfo Type Filter";
            // label11
            label11.AutoSize = true;
            label11.Location = new Point(11, 25);
            label11.Name = "label11";
            label11.Size = new Size(49, 13);
            label11.TabIndex = 28;
            label11.Text = "Project : ";
            // cbProject
            cbProject.FormattingEnabled = true;
            cbProject.Location = new Point(66, 22);
            cbProject.Name = "cbProject";
            cbProject.Size = new Size(197, 21);
            cbProject.TabIndex = 27;
            cbProject.SelectedIndexChanged += cbProject_SelectedIndexChanged;
            // label9
            label9.AutoSize = true;
            label9.Location = new Point(20, 169);
            label9.Name = "label9";
            label9.Size = new Size(38, 13);
            label9.TabIndex = 29;
            label9.Text = "User : ";
            // cbUser
            cbUser.FormattingEnabled = true;
            cbUser.Location = new Point(64, 166);
            cbUser.Name = "cbUser";
            cbUser.Size = new Size(228, 21);
            cbUser.TabIndex = 30;
            // cbDeleteNotPipeHiddensAtMake2dAuto
            cbDeleteNotPipeHiddensAtMake2dAuto.AutoSize = true;
            cbDeleteNotPipeHiddensAtMake2dAuto.Location = new Point(16, 337);
            cbDeleteNotPipeHiddensAtMake2dAuto.Name = "cbDeleteNotPipeHiddensAtMake2dAuto";
            cbDeleteNotPipeHiddensAtMake2dAuto.Size = new Size(315, 17);
            cbDeleteNotPipeHiddensAtMake2dAuto.TabIndex = 31;
            cbDeleteNotPipeHiddensAtMake2dAuto.Text = "Delete hidden structure curves from drawings at Make2dAuto";
            cbDeleteNotPipeHiddensAtMake2dAuto.UseVisualStyleBackColor = true;
            cbDeleteNotPipeHiddensAtMake2dAuto.CheckedChanged += cbDeleteNotPipeHiddensAtMake2dAuto_CheckedChanged;
            // cbFrameColor
            cbFrameColor.DrawMode = DrawMode.OwnerDrawFixed;
            cbFrameColor.FormattingEnabled = true;
            cbFrameColor.Location = new Point(156, 525);
            cbFrameColor.Name = "cbFrameColor";
            cbFrameColor.Size = new Size(188, 21);
            cbFrameColor.TabIndex = 32;
            cbFrameColor.Visible = false;
            cbFrameColor.DrawItem += cbLeaderColor_DrawItem;
            cbFrameColor.SelectedIndexChanged += cbFrameColor_SelectedIndexChanged;
            // lblFrameColor
            lblFrameColor.AutoSize = true;
            lblFrameColor.Location = new Point(78, 528);
            lblFrameColor.Name = "lblFrameColor";
            lblFrameColor.Size = new Size(72, 13);
            lblFrameColor.TabIndex = 33;
            lblFrameColor.Text = "Frame Color : ";
            lblFrameColor.Visible = false;
            // cbHoldPositionWithLetterViewName
            cbHoldPositionWithLetterViewName.AutoSize = true;
            cbHoldPositionWithLetterViewName.Location = new Point(16, 360);
            cbHoldPositionWithLetterViewName.Name = "cbHoldPositionWithLetterViewName";
            cbHoldPositionWithLetterViewName.Size = new Size(209, 17);
            cbHoldPositionWithLetterViewName.TabIndex = 34;
            cbHoldPositionWithLetterViewName.Text = "Hold position info with letter view name";
            cbHoldPositionWithLetterViewName.UseVisualStyleBackColor = true;
            cbHoldPositionWithLetterViewName.CheckedChanged += cbHoldPositionWithLetterViewName_CheckedChanged;
            // pictureBox1
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBox1.Image = LanneTo.Properties.Resources.Valvivel_Software_Logo_18;
            pictureBox1.Location = new Point(790, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(163, 74);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 63;
            pictureBox1.TabStop = false;
            // tbScaleList
            tbScaleList.Location = new Point(229, 391);
            tbScaleList.Name = "tbScaleList";
            tbScaleList.Size = new Size(115, 20);
            tbScaleList.TabIndex = 76;
            tbScaleList.TextChanged += tbScaleList_TextChanged;
            // label10
            label10.AutoSize = true;
            label10.Location = new Point(13, 394);
            label10.Name = "label10";
            label10.Size = new Size(213, 13);
            label10.TabIndex = 75;
            label10.Text = "Layout Scale List (Separate with dash \"-\") : ";
            // lblLicenseInfo
            lblLicenseInfo.AutoSize = true;
            lblLicenseInfo.Location = new Point(17, 119);
            lblLicenseInfo.Name = "lblLicenseInfo";
            lblLicenseInfo.Size = new Size(0, 13);
            lblLicenseInfo.TabIndex = 77;
            // groupBox3
            groupBox3.Controls.Add(rbImperial);
            groupBox3.Controls.Add(label19);
            groupBox3.Controls.Add(rbMetric);
            groupBox3.Location = new Point(27, 608);
            groupBox3.Name = "groupBox3";
            groupBox3.Size = new Size(317, 36);
            groupBox3.TabIndex = 85;
            groupBox3.TabStop = false;
            // rbImperial
            rbImperial.AutoSize = true;
            rbImperial.Location = new Point(189, 11);
            rbImperial.Name = "rbImperial";
            rbImperial.Size = new Size(61, 17);
            rbImperial.TabIndex = 1;
            rbImperial.Text = "Imperial";
            rbImperial.UseVisualStyleBackColor = true;
            // rbMetric
            rbMetric.AutoSize = true;
            rbMetric.Checked = true;
            rbMetric.Location = new Point(129, 11);
            rbMetric.Name = "rbMetric";
            rbMetric.Size = new Size(54, 17);
            rbMetric.TabIndex = 0;
            rbMetric.TabStop = true;
            rbMetric.Text = "Metric";
            rbMetric.UseVisualStyleBackColor = true;
            rbMetric.CheckedChanged += rbMetric_CheckedChanged;
            // label19
            label19.AutoSize = true;
            label19.Location = new Point(35, 13);
            label19.Name = "label19";
            label19.Size = new Size(50, 13);
            label19.TabIndex = 84;
            label19.Text = "System : ";
            // FormSettings
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(965, 650);
            this.Controls.Add(groupBox3);
            this.Controls.Add(lblLicenseInfo);
            this.Controls.Add(tbScaleList);
            this.Controls.Add(label10);
            this.Controls.Add(pictureBox1);
            this.Controls.Add(cbHoldPositionWithLetterViewName);
            this.Controls.Add(cbFrameColor);
            this.Controls.Add(lblFrameColor);
            this.Controls.Add(cbDeleteNotPipeHiddensAtMake2dAuto);
            this.Controls.Add(cbUser);
            this.Controls.Add(label9);
            this.Controls.Add(groupBox2);
            this.Controls.Add(groupBox1);
            this.Controls.Add(cbDisableOsnapAtMD);
            this.Controls.Add(lblMake2dPath);
            this.Controls.Add(label5);
            this.Controls.Add(btnChangeMake2dPath);
            this.Controls.Add(lblCompName);
            this.Controls.Add(label7);
            this.Controls.Add(lblCompID);
            this.Controls.Add(cbAutoDimPenetrations);
            this.Controls.Add(cbHtPipeColor);
            this.Controls.Add(label4);
            this.Controls.Add(cbHtStructureColor);
            this.Controls.Add(label6);
            this.Controls.Add(cbAutoSizeFR);
            this.Controls.Add(lblVersion);
            this.Controls.Add(label3);
            this.Controls.Add(cbDimColor);
            this.Controls.Add(cbLeaderColor);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(cbHighlightDim);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.Load += FormSettings_Load;
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((ISupportInitialize)dgvPartTypes).EndInit();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
