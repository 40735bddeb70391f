/*
 * Windows Forms window that lists the assemblies stored for the block chosen in a combo box and
 * connects them to the active Rhino document. Selecting rows selects the Brep objects whose user
 * strings match the assemblies' parts, but only after a 200 ms pause in selection changes. Buttons
 * create, edit, delete and lay out assemblies, or build one assembly per object group. Layout
 * creation first runs a Rhino command-line option loop that saves each choice to application
 * settings. Every action reads assembly record IDs back from the list's hidden first column, and
 * the window's position is saved on close and restored on open.
 */
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using Rhino;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LanneTo.View.Forms
{
    public class FormAssemblyManager : Form
    {
        #region Fields

        /// <summary>
        /// Choices for the LeaderScale command-line option list. Only the chosen index is saved
        /// (assemblyLeaderScaleIx), so reordering or inserting entries changes what existing saved
        /// indices mean; index 0 is "Auto".
        /// </summary>
        internal static List<string> scales = new List<string>()
    {
        "Auto",
        "sc1",
        "sc2",
        "sc3",
        "sc4",
        "sc5",
        "sc10",
        "sc15",
        "sc20",
        "sc25",
        "sc30",
        "sc35",
        "sc40",
        "sc50"
    };

        /// <summary>
        /// Comparer used by the list view; lvAssemblies_ColumnClick changes its column and
        /// direction before each sort.
        /// </summary>
        private ListViewColumnSorter lvwColumnSorter;
        /// <summary>
        /// Debounce timer for list selection: each selection change restarts it, and its tick runs
        /// HighlightParts once.
        /// </summary>
        private Timer selectionChangedTimer;

        private ListView lvAssemblies;
        private Label label1;
        private Label lblProject;
        private Button btnAddNewAssembly;
        private Button btnRemoveAssembly;
        private Button btnCreateLayouts;
        private ColumnHeader colAssemblyID;
        private ColumnHeader colAssemblyName;
        private Button btnSelectAllAssemblies;
        private Label label3;
        private ComboBox cbBlock;
        private PictureBox pictureBox1;
        private ColumnHeader colDescription;
        private Button btnEditAssembly;
        private Button btnAddFromGroups;
        /// <summary>
        /// Designer container, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructor

        public FormAssemblyManager()
        {
            InitializeComponent();
            Icon = Resources.valvivellcon;

            // The sorter must be attached after InitializeComponent has created lvAssemblies.
            lvwColumnSorter = new ListViewColumnSorter();
            lvAssemblies.ListViewItemSorter = lvwColumnSorter;
            StartPosition = FormStartPosition.Manual;
            // With Manual start position the form opens at the point
            // FormAssemblyManager_FormClosing stored last time.
            Location = Settings.Default.lastPositionFormAssemblyManager;

            // Initialize timer
            selectionChangedTimer = new Timer();
            // 200 ms quiet period. Example: selecting five rows in quick succession raises several
            // SelectedIndexChanged events but only one highlight pass, 200 ms after the last one.
            selectionChangedTimer.Interval = 200;
            selectionChangedTimer.Tick += SelectionChangedTimer_Tick;
        }
        #endregion
        /// <summary>
        /// Stops first so the one-shot tick cannot fire again while HighlightParts is still
        /// working.
        /// </summary>
        private void SelectionChangedTimer_Tick(object sender, EventArgs e)
        {
            // Stop the timer immediately
            selectionChangedTimer.Stop();
            HighlightParts();
        }
        private void FormAssemblyManager_Load(object sender, EventArgs e)
        {
            // Detached while the data source is set, because binding changes the selected index
            // and would otherwise reload the list early; loadAssemblies runs once explicitly at
            // the end.
            cbBlock.SelectedIndexChanged -= cbBlock_SelectedIndexChanged;

            List<string> blocks = repoSteelerBlock.GetBlocks();
            cbBlock.Items.Clear();
            // The combo's Text, i.e. the chosen block, is the filter every repository call in this
            // form uses.
            cbBlock.DataSource = blocks;

            cbBlock.SelectedIndexChanged += cbBlock_SelectedIndexChanged;

            lblProject.Text = Settings.Default.projectName;

            loadAssemblies();
        }

        /// <summary>
        /// Rebuilds the list from the repository for the current block and clears the Rhino
        /// selection. When fromCreate is true it also selects and scrolls to the last row.
        /// </summary>
        internal void loadAssemblies(bool fromCreate = false)
        {
            List<csAssembly> assemblies = repoAssembly.GetObjects(cbBlock.Text);

            // Detached during the rebuild so clearing and adding rows does not start the highlight
            // timer.
            lvAssemblies.SelectedIndexChanged -= lvAssemblies_SelectedIndexChanged;
            // Update list view
            lvAssemblies.Items.Clear();
            foreach (csAssembly assembly in assemblies)
                lvAssemblies.Items.Add(new ListViewItem(new string[] { assembly.RecID.ToString(), assembly.Name, assembly.Description }));
            RhinoDoc.ActiveDoc.Objects.UnselectAll();
            RhinoDoc.ActiveDoc.Views.Redraw();
            // Reattached before the fromCreate selection below, so selecting the last row starts
            // the timer and highlights that assembly's parts.
            lvAssemblies.SelectedIndexChanged += lvAssemblies_SelectedIndexChanged;
            // Scroll to the last item if fromCreate is true
            if (fromCreate)
            {
                lvAssemblies.SelectedIndices.Clear();

                // Focus on the last item in the ListView
                lvAssemblies.FocusedItem = lvAssemblies.Items[lvAssemblies.Items.Count - 1];

                // Select the last item
                lvAssemblies.FocusedItem.Selected = true;

                // Ensure the last item is visible
                lvAssemblies.BeginInvoke(new MethodInvoker(() =>
                {
                    // Deferred with BeginInvoke so scrolling runs after pending list messages are
                    // processed.
                    lvAssemblies.FocusedItem.EnsureVisible();
                }));
            }
        }
        #region Actions

        /// <summary>
        /// Restarting the timer on every change means only the final selection gets highlighted.
        /// </summary>
        private void lvAssemblies_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stop the timer if it's already running, to reset it
            selectionChangedTimer.Stop();
            // Start the timer to wait before handling selection change
            selectionChangedTimer.Start();
        }
        /// <summary>
        /// Clears the Rhino selection, then selects Breps matching the child parts of every
        /// selected assembly. With no rows selected the document is left with nothing selected.
        /// </summary>
        private void HighlightParts()
        {
            var doc = RhinoDoc.ActiveDoc;
            doc.Objects.UnselectAll();
            doc.Views.Redraw();

            if (lvAssemblies.SelectedItems.Count == 0)
                return;

            List<int> ids = new List<int>();
            for (int i = 0; i < lvAssemblies.SelectedItems.Count; i++)
                ids.Add(Convert.ToInt32(lvAssemblies.SelectedItems[i].SubItems[0].Text));

            List<csAssemblyPart> assemblyParts = repoAssemblyPart.GetAllChildParts(ids);

            // Fetched once and reused for every part, so the scan does not query the document
            // again per part.
            var docObjs = doc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.Brep);


            // Loop through the parts to check and select if any UserString matches
            foreach (var assemblyPart in assemblyParts)
            {
                // A part matches the first Brep whose user string under the part's AttributeKey
                // equals its AttributeValue. Only that one object is selected, and parts with no
                // match are skipped.
                var matchingObject = docObjs.Where(r => r.Attributes.GetUserString(assemblyPart.AttributeKey) == assemblyPart.AttributeValue).FirstOrDefault();

                if (matchingObject != null)
                {
                    doc.Objects.Select(matchingObject.Id, true, true);
                }
            }
            // A single redraw after all selections, rather than one per part.
            doc.Views.Redraw();
        }

        private void btnAddNewAssembly_Click(object sender, EventArgs e)
        {
            // The record is created before the dialog opens, so the dialog always gets an existing
            // ID; true and this are passed through as the constructor expects.
            int id = repoAssembly.Create(cbBlock.Text);

            FormAddEditAssembly formAddEditAssembly = new FormAddEditAssembly(id, true, this);
            formAddEditAssembly.TopMost = true;
            formAddEditAssembly.BringToFront();
            // Show is modeless, so this handler returns while the dialog stays open.
            formAddEditAssembly.Show();
        }
        private void btnRemoveAssembly_Click(object sender, EventArgs e)
        {
            if (lvAssemblies.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select an assembly from the list!");
                return;
            }

            // Only an explicit Yes deletes anything.
            DialogResult result = csLogger.ask("Are you sure to delete selected assemblies?");
            if (result == DialogResult.Yes)
            {
                List<int> ids = new List<int>();
                for (int i = 0; i < lvAssemblies.SelectedItems.Count; i++)
                    ids.Add(Convert.ToInt32(lvAssemblies.SelectedItems[i].SubItems[0].Text));

                // Attribute cleanup reads the part records for these IDs, so it runs before the
                // records are deleted; the list is reloaded last.
                RemoveAssemblyAttrsFromDocObjs(ids);
                repoAssembly.Delete(ids);
                loadAssemblies(false);
            }
        }

        /// <summary>
        /// For each part of the given assemblies, removes the "NDAssemblyName" user string from the
        /// first document object (case-sensitive match) carrying the part's key and value.
        /// </summary>
        private void RemoveAssemblyAttrsFromDocObjs(List<int> assemblyIDs)
        {
            List<csAssemblyPart> parts = repoAssemblyPart.GetObjects(assemblyIDs);

            foreach (var item in parts)
            {
                try
                {
                    // If no object matches, indexing [0] throws, and the empty catch skips that
                    // part; any other failure is skipped the same way.
                    var obj = RhinoDoc.ActiveDoc.Objects.FindByUserString(item.AttributeKey, item.AttributeValue, true)[0];
                    obj.Attributes.DeleteUserString("NDAssemblyName");
                    // The attribute change is only written to the document object by
                    // CommitChanges.
                    obj.CommitChanges();
                }
                catch { }
            }
        }


        /// <summary>
        /// Asks for layout options on the Rhino command line, then builds layouts for the selected
        /// assemblies of the current block.
        /// </summary>
        private void btnCreateLayouts_Click(object sender, EventArgs e)
        {
            if (lvAssemblies.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select an assembly from the list!");
                return;
            }
            try
            {
                // Sends the form behind Rhino so the command-line prompt is visible. Disabling the
                // button blocks a second run while the loop waits for input.
                SendToBack();
                btnCreateLayouts.Enabled = false;
                btnCreateLayouts.Text = "Check Rhino Window";

                List<int> ids = new List<int>();
                for (int i = 0; i < lvAssemblies.SelectedItems.Count; i++)
                    ids.Add(Convert.ToInt32(lvAssemblies.SelectedItems[i].SubItems[0].Text));

                while (true)
                {
                    // A new GetOption on each pass, so every prompt shows the values saved by the
                    // previous pass.
                    GetOption go = new GetOption();
                    go.SetCommandPrompt("Press space to continue");

                    go.AddOption("ControlCameraViews", Settings.Default.assemblyControlCameraView);
                    go.AddOption("AddDetailTables", Settings.Default.assemblyAddDetailTables);
                    go.AddOption("LayoutSize", Settings.Default.assemblyLayoutSize);
                    go.AddOption("ZoomType", Settings.Default.assemblyZoomType);
                    // The list's current item comes from the saved index into scales.
                    go.AddOptionList("LeaderScale", scales, Settings.Default.assemblyLeaderScaleIx);
                    go.AddOption("CopyLayoutsToModel", Settings.Default.assemblyCopyLayoutsToModel);
                    go.AddOption("TextHeight", Settings.Default.asmLayoutTextHeight.ToString());
                    go.AddOption("TextPadding", Settings.Default.asmLayoutTextPadding.ToString());
                    go.AddOption("CellVerticalCoefficient", Settings.Default.asmLayoutVerU.ToString());
                    go.AddOption("CellHorizontalCoefficient", Settings.Default.asmLayoutHorU.ToString());


                    GetResult res = go.Get();

                    // Clicking an option loops back to the prompt. Any other result, including
                    // Enter, space or cancel, leaves the loop and goes on to create layouts.
                    if (res == GetResult.Option)
                    {
                        // OptionIndex is 1-based, numbered in the order the options were added
                        // above: 1 ControlCameraViews through 10 CellHorizontalCoefficient.
                        switch (go.OptionIndex())
                        {
                            case 1:
                                // Cycles BothViews, OnlyPerspectiveView, No; any other stored
                                // value becomes BothViews.
                                if (Settings.Default.assemblyControlCameraView == "BothViews")
                                    Settings.Default.assemblyControlCameraView = "OnlyPerspectiveView";
                                else if (Settings.Default.assemblyControlCameraView == "OnlyPerspectiveView")
                                    Settings.Default.assemblyControlCameraView = "No";
                                else
                                    Settings.Default.assemblyControlCameraView = "BothViews";
                                Settings.Default.Save();

                                break;
                            case 2:
                                if (Settings.Default.assemblyAddDetailTables == "Yes")
                                    Settings.Default.assemblyAddDetailTables = "No";
                                else
                                    Settings.Default.assemblyAddDetailTables = "Yes";

                                Settings.Default.Save();
                                break;
                            case 3:
                                // Cycles A0 to A4 and back to A0. A value outside A0–A4 matches no
                                // branch and stays unchanged.
                                if (Settings.Default.assemblyLayoutSize == "A0")
                                    Settings.Default.assemblyLayoutSize = "A1";
                                else if (Settings.Default.assemblyLayoutSize == "A1")
                                    Settings.Default.assemblyLayoutSize = "A2";
                                else if (Settings.Default.assemblyLayoutSize == "A2")
                                    Settings.Default.assemblyLayoutSize = "A3";
                                else if (Settings.Default.assemblyLayoutSize == "A3")
                                    Settings.Default.assemblyLayoutSize = "A4";
                                else if (Settings.Default.assemblyLayoutSize == "A4")
                                    Settings.Default.assemblyLayoutSize = "A0";

                                Settings.Default.Save();
                                break;
                            case 4:
                                if (Settings.Default.assemblyZoomType == "Auto")
                                    Settings.Default.assemblyZoomType = "FromList";
                                else
                                    Settings.Default.assemblyZoomType = "Auto";

                                Settings.Default.Save();
                                break;
                            case 5:
                                // The index of the picked list item is stored, not the scale text;
                                // see scales.
                                Settings.Default.assemblyLeaderScaleIx = go.Option().CurrentListOptionIndex;
                                Settings.Default.Save();
                                break;
                            case 6:
                                if (Settings.Default.assemblyCopyLayoutsToModel == "Yes")
                                    Settings.Default.assemblyCopyLayoutsToModel = "No";
                                else
                                    Settings.Default.assemblyCopyLayoutsToModel = "Yes";
                                Settings.Default.Save();
                                break;
                            case 7:
                                int h = Settings.Default.asmLayoutTextHeight;
                                // With acceptNothing true, pressing Enter leaves h at its current
                                // value. The get result is not checked, so whatever h holds is
                                // saved.
                                RhinoGet.GetInteger("Text Height", true, ref h);
                                Settings.Default.asmLayoutTextHeight = h;
                                Settings.Default.Save();
                                break;
                            case 8:
                                int p = Settings.Default.asmLayoutTextPadding;
                                RhinoGet.GetInteger("Text Padding", true, ref p);
                                Settings.Default.asmLayoutTextPadding = p;
                                Settings.Default.Save();
                                break;
                            case 9:
                                int v = Settings.Default.asmLayoutVerU;
                                RhinoGet.GetInteger("Cell Vertical Coefficient", true, ref v);
                                Settings.Default.asmLayoutVerU = v;
                                Settings.Default.Save();
                                break;
                            case 10:
                                int u = Settings.Default.asmLayoutHorU;
                                RhinoGet.GetInteger("Cell Horizontal Coefficient", true, ref u);
                                Settings.Default.asmLayoutHorU = u;
                                Settings.Default.Save();
                                break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                // Reloads only the selected IDs within the current block before creating layouts.
                List<csAssembly> assemblies = repoAssembly.GetObjects(cbBlock.Text, ids);
                csAssemblyHandler.CreateLayouts(assemblies);
                csLogger.log("Assembly layouts created.");
            }
            finally
            {
                // Runs even when layout creation throws, so the form always comes back and the
                // button is usable again.
                TopMost = true;
                BringToFront();
                btnCreateLayouts.Enabled = true;
                btnCreateLayouts.Text = "Create Layouts";
            }
        }
        private void btnSelectAllAssemblies_Click(object sender, EventArgs e)
        {
            // Detached so selecting each row does not restart the timer; a single HighlightParts
            // call follows.
            lvAssemblies.SelectedIndexChanged -= lvAssemblies_SelectedIndexChanged;

            for (int i = 0; i < lvAssemblies.Items.Count; i++)
                lvAssemblies.Items[i].Selected = true;

            lvAssemblies.SelectedIndexChanged += lvAssemblies_SelectedIndexChanged;

            HighlightParts();
        }
        private void cbBlock_SelectedIndexChanged(object sender, EventArgs e)
        {
            loadAssemblies();
        }
        private void btnEditAssembly_Click(object sender, EventArgs e)
        {
            if (lvAssemblies.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select an assembly from the list!");
                return;
            }
            if (lvAssemblies.SelectedItems.Count > 1)
            {
                csLogger.msgBox("Please select only one assembly from the list!");
                return;
            }
            int AssemblyID = Convert.ToInt32(lvAssemblies.SelectedItems[0].SubItems[0].Text);
            FormAddEditAssembly formAddEditAssembly = new FormAddEditAssembly(AssemblyID, false, this);
            formAddEditAssembly.TopMost = true;
            formAddEditAssembly.BringToFront();
            formAddEditAssembly.Show();
        }

        private void FormAssemblyManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Negative coordinates are clamped to 0 before saving. Example: a location of (-8,
            // 120) is saved as (0, 120).
            Settings.Default.lastPositionFormAssemblyManager = new System.Drawing.Point(
                    Location.X > 0 ? Location.X : 0,
                    Location.Y > 0 ? Location.Y : 0);
            Settings.Default.Save();
        }
        /// <summary>
        /// Clicking the sorted column flips its direction; clicking another column sorts it
        /// ascending.
        /// </summary>
        private void lvAssemblies_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            var clickedView = (ListView)sender;

            // Determine if clicked column is already the column that is being sorted.
            if (e.Column == lvwColumnSorter.SortColumn)
            {
                // Reverse the current sort direction for this column.
                if (lvwColumnSorter.Order == SortOrder.Ascending)
                {
                    lvwColumnSorter.Order = SortOrder.Descending;
                    clickedView.Sorting = SortOrder.Descending;
                }
                else
                {
                    lvwColumnSorter.Order = SortOrder.Ascending;
                    clickedView.Sorting = SortOrder.Ascending;
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                lvwColumnSorter.SortColumn = e.Column;
                lvwColumnSorter.Order = SortOrder.Ascending;
                clickedView.Sorting = SortOrder.Ascending;
            }

            // Perform the sort with these new sort options.
            clickedView.Sort();
        }

        /// <summary>
        /// Creates one assembly per distinct group among the picked Breps, then reloads the list.
        /// </summary>
        private void btnAddFromGroups_Click(object sender, EventArgs e)
        {
            var retp = RhinoGet.GetMultipleObjects("Select group objects", false, Rhino.DocObjects.ObjectType.Brep, out Rhino.DocObjects.ObjRef[] refs);
            if (retp != Rhino.Commands.Result.Success) return;

            // Distinct, because several picked objects usually share a group. Picked objects in no
            // group add nothing; then no assembly is created, but the list is still reloaded.
            List<int> _groupIds = refs.SelectMany(r => r.Object().Attributes.GetGroupList()).Distinct().ToList();

            var doc = RhinoDoc.ActiveDoc;

            foreach (int groupId in _groupIds)
            {
                // Each group gets its own new assembly under the current block. An object in two
                // picked groups joins both.
                int assemblyID = repoAssembly.Create(cbBlock.Text);
                // Get all objects in the group
                var objectsInGroup = doc.Objects.FindByGroup(groupId);

                // Filter to objects with relevant user strings
                var relevantObjects = objectsInGroup.Where(r =>
                    !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("PartID"))).ToList();

                var secondaries = objectsInGroup.Where(r =>
                    !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("StiffenerID"))).ToList();

                var nsProfilesInGroup = objectsInGroup.Where(r =>
                   !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NSProfileID"))).ToList();

                repoAssemblyPart.Create(assemblyID, relevantObjects, secondaries, nsProfilesInGroup);
            }


            loadAssemblies();

        }

        /// <summary>
        /// Scrolling is done by csFormHandler.ScrollToLastItem on this form's list.
        /// </summary>
        internal void FocusOnLast()
        {
            csFormHandler.ScrollToLastItem(lvAssemblies);
        }

        #endregion

        #region Designer

        /// <summary>
        /// Disposes the designer container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            lvAssemblies = new ListView();
            colAssemblyID = new ColumnHeader();
            colAssemblyName = new ColumnHeader();
            colDescription = new ColumnHeader();
            label1 = new Label();
            lblProject = new Label();
            btnAddNewAssembly = new Button();
            btnRemoveAssembly = new Button();
            btnCreateLayouts = new Button();
            btnSelectAllAssemblies = new Button();
            label3 = new Label();
            cbBlock = new ComboBox();
            pictureBox1 = new PictureBox();
            btnEditAssembly = new Button();
            btnAddFromGroups = new Button();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // lvAssemblies
            // 
            lvAssemblies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvAssemblies.Columns.AddRange(new ColumnHeader[] { colAssemblyID, colAssemblyName, colDescription });
            lvAssemblies.FullRowSelect = true;
            lvAssemblies.HideSelection = false;
            lvAssemblies.Location = new System.Drawing.Point(12, 129);
            lvAssemblies.Name = "lvAssemblies";
            lvAssemblies.Size = new System.Drawing.Size(641, 416);
            lvAssemblies.TabIndex = 0;
            lvAssemblies.UseCompatibleStateImageBehavior = false;
            lvAssemblies.View = System.Windows.Forms.View.Details;
            lvAssemblies.ColumnClick += lvAssemblies_ColumnClick;
            lvAssemblies.SelectedIndexChanged += lvAssemblies_SelectedIndexChanged;
            // 
            // colAssemblyID
            // 
            colAssemblyID.Text = "ID";
            colAssemblyID.Width = 0;
            // 
            // colAssemblyName
            // 
            colAssemblyName.Text = "Name";
            colAssemblyName.Width = 204;
            // 
            // colDescription
            // 
            colDescription.Text = "Description";
            colDescription.Width = 283;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(13, 110);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(59, 13);
            label1.TabIndex = 1;
            label1.Text = "Assemblies";
            // 
            // lblProject
            // 
            lblProject.AutoSize = true;
            lblProject.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblProject.Location = new System.Drawing.Point(12, 9);
            lblProject.Name = "lblProject";
            lblProject.Size = new System.Drawing.Size(69, 20);
            lblProject.TabIndex = 2;
            lblProject.Text = "Project";
            // 
            // btnAddNewAssembly
            // 
            btnAddNewAssembly.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAddNewAssembly.Location = new System.Drawing.Point(659, 164);
            btnAddNewAssembly.Name = "btnAddNewAssembly";
            btnAddNewAssembly.Size = new System.Drawing.Size(164, 23);
            btnAddNewAssembly.TabIndex = 7;
            btnAddNewAssembly.Text = "Add New Assembly";
            btnAddNewAssembly.UseVisualStyleBackColor = true;
            btnAddNewAssembly.Click += btnAddNewAssembly_Click;
            // 
            // btnRemoveAssembly
            // 
            btnRemoveAssembly.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRemoveAssembly.Location = new System.Drawing.Point(659, 251);
            btnRemoveAssembly.Name = "btnRemoveAssembly";
            btnRemoveAssembly.Size = new System.Drawing.Size(164, 23);
            btnRemoveAssembly.TabIndex = 8;
            btnRemoveAssembly.Text = "Remove Assembly";
            btnRemoveAssembly.UseVisualStyleBackColor = true;
            btnRemoveAssembly.Click += btnRemoveAssembly_Click;
            // 
            // btnCreateLayouts
            // 
            btnCreateLayouts.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnCreateLayouts.Location = new System.Drawing.Point(659, 280);
            btnCreateLayouts.Name = "btnCreateLayouts";
            btnCreateLayouts.Size = new System.Drawing.Size(164, 23);
            btnCreateLayouts.TabIndex = 9;
            btnCreateLayouts.Text = "Create Layouts";
            btnCreateLayouts.UseVisualStyleBackColor = true;
            btnCreateLayouts.Click += btnCreateLayouts_Click;
            // 
            // btnSelectAllAssemblies
            // 
            btnSelectAllAssemblies.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnSelectAllAssemblies.Location = new System.Drawing.Point(659, 135);
            btnSelectAllAssemblies.Name = "btnSelectAllAssemblies";
            btnSelectAllAssemblies.Size = new System.Drawing.Size(164, 23);
            btnSelectAllAssemblies.TabIndex = 10;
            btnSelectAllAssemblies.Text = "Select All";
            btnSelectAllAssemblies.UseVisualStyleBackColor = true;
            btnSelectAllAssemblies.Click += btnSelectAllAssemblies_Click;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(13, 44);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(43, 13);
            label3.TabIndex = 11;
            label3.Text = "Block : ";
            // 
            // cbBlock
            // 
            cbBlock.FormattingEnabled = true;
            cbBlock.Location = new System.Drawing.Point(62, 41);
            cbBlock.Name = "cbBlock";
            cbBlock.Size = new System.Drawing.Size(146, 21);
            cbBlock.TabIndex = 12;
            cbBlock.SelectedIndexChanged += cbBlock_SelectedIndexChanged;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBox1.Image = Resources.Valvivel_Software_Logo_18;
            pictureBox1.Location = new System.Drawing.Point(659, 12);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(163, 74);
            pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            pictureBox1.TabIndex = 62;
            pictureBox1.TabStop = false;
            // 
            // btnEditAssembly
            // 
            btnEditAssembly.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnEditAssembly.Location = new System.Drawing.Point(659, 222);
            btnEditAssembly.Name = "btnEditAssembly";
            btnEditAssembly.Size = new System.Drawing.Size(164, 23);
            btnEditAssembly.TabIndex = 64;
            btnEditAssembly.Text = "Edit Assembly";
            btnEditAssembly.UseVisualStyleBackColor = true;
            btnEditAssembly.Click += btnEditAssembly_Click;
            // 
            // btnAddFromGroups
            // 
            btnAddFromGroups.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAddFromGroups.Location = new System.Drawing.Point(659, 193);
            btnAddFromGroups.Name = "btnAddFromGroups";
            btnAddFromGroups.Size = new System.Drawing.Size(164, 23);
            btnAddFromGroups.TabIndex = 65;
            btnAddFromGroups.Text = "Add Assemblies From Groups";
            btnAddFromGroups.UseVisualStyleBackColor = true;
            btnAddFromGroups.Click += btnAddFromGroups_Click;
            // 
            // FormAssemblyManager
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(834, 557);
            Controls.Add(btnAddFromGroups);
            Controls.Add(btnEditAssembly);
            Controls.Add(pictureBox1);
            Controls.Add(cbBlock);
            Controls.Add(label3);
            Controls.Add(btnSelectAllAssemblies);
            Controls.Add(btnCreateLayouts);
            Controls.Add(btnRemoveAssembly);
            Controls.Add(btnAddNewAssembly);
            Controls.Add(lblProject);
            Controls.Add(label1);
            Controls.Add(lvAssemblies);
            MinimumSize = new System.Drawing.Size(850, 596);
            Name = "FormAssemblyManager";
            Text = "Assembly Manager";
            FormClosing += FormAssemblyManager_FormClosing;
            Load += FormAssemblyManager_Load;
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
