/*
 * Tests the project setup commands: selecting, editing and creating projects, creating shipyards,
 * adding users, the settings form and the standards import. Each test opens a fresh document and
 * seeds the drafting database directly, and one test also seeds the second entities database. It
 * then drives the command's form through Ui.WhenShown handlers registered before RunScript.
 * Results are checked in database rows and in Properties.Settings.Default. AddProject builds the
 * shared starting data of company 1, one shipyard and two projects, only one of which belongs to
 * that company.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Xunit;

namespace LanneTo.Tests
{
    public class ProjectSetupTests
    {
        /// <summary>Company 1 with a shipyard and a project of three frames; returns the project's ID.</summary>
        private static int AddProject()
        {
            Host.Open();
            using (var db = new draftingEntities())
            {
                // The company gets the explicit ID 1, which is the AddedBy value the first project
                // and yard use.
                db.DraftingCompany.Add(new DraftingCompany { ID = 1, Name = "Yard Co" });
                var yard = db.DraftingShipyard.Add(new DraftingShipyard { Name = "North_Yard", UiName = "North Yard", ServerID = 5, AddedBy = 1 });
                // Saving first gives the yard its generated ID, which the projects need.
                db.SaveChanges();
                var p = db.DraftingProject.Add(new DraftingProject { Name = "Hull_7", UiName = "Hull 7", ShipyardID = yard.ID, ServerID = -1, AddedBy = 1, Length = 40000, Beam = 8000, Draught = 2000, Mastori = 20, zMin = -300 });
                // This project has AddedBy 2, so company 1's project list leaves it out.
                db.DraftingProject.Add(new DraftingProject { Name = "Other", UiName = "Other", ShipyardID = yard.ID, AddedBy = 2, Length = 1, Beam = 1, Draught = 1, Mastori = 1, zMin = 0 });
                db.SaveChanges();
                // Three frames at positions 0, 600 and 1200.
                for (int i = 0; i < 3; i++)
                    db.DraftingFrame.Add(new DraftingFrame { Number = i, NumberV2 = i, Position = 600 * i, ProjectID = p.ID });
                db.SaveChanges();
                return p.ID;
            }
        }

        [Fact]
        public void SelectProject_lists_the_company_projects_and_stores_the_pick_in_the_settings()
        {
            int id = AddProject();
            string[] listed = null;
            Ui.WhenShown<FormSelectProject>(form =>
            {
                // Items are DraftingProject rows; only their UiName is kept for the check.
                listed = Ui.Find<ComboBox>(form, "cbProject").Items.Cast<DraftingProject>().Select(p => p.UiName).ToArray();
                Ui.Click(form, "btnSelect");
            });

            RhinoApp.RunScript("ndSelectProject", false);

            var s = Properties.Settings.Default;
            Assert.Equal(new[] { "Hull 7" }, listed);
            Assert.Equal(id, s.projectDbID);
            // The settings are copied from the project row and its shipyard, for example ServerID
            // 5 and zMin -300.
            Assert.Equal(new object[] { "Hull 7", "Hull_7", "North Yard", 5, 40000.0, -300.0 }, new object[] { s.projectUiName, s.projectName, s.shipyardUiName, s.shipyardServerID, s.Length, (double)s.zMin });
            // The frame setting is compared with the repository's own string for the project, not
            // with a fixed literal.
            Assert.Equal(repoFramePositions(id), s.framePositions);
        }

        private static string repoFramePositions(int id) => DataAccessLayer.repoFrame.GetPositionString(id);

        [Fact]
        public void EditProject_saves_the_row_and_the_selected_project_settings()
        {
            int id = AddProject();
            Properties.Settings.Default.projectDbID = id;
            Ui.WhenShown<FormEditProject>(form =>
            {
                // "Hull 8" is stored as UiName and, with the space turned to an underscore, as
                // Name.
                Ui.Type(form, "tbName", "Hull 8");
                Ui.Type(form, "tbLength", "42000.5");
                // Closes the confirmation shown after saving.
                Ui.CloseMessageBox();
                Ui.Click(form, "btnSave");
            });

            RhinoApp.RunScript("ndEditProject", false);

            using (var db = new draftingEntities())
            {
                var p = db.DraftingProject.Find(id);
                // The beam was not typed, so it keeps its seeded 8000.
                Assert.Equal(new object[] { "Hull 8", "Hull_8", 42000.5, 8000.0 }, new object[] { p.UiName, p.Name, p.Length, p.Beam });
            }
            Assert.Equal(42000.5, Properties.Settings.Default.Length);
        }

        [Fact]
        public void EditProject_refuses_a_bad_number_and_keeps_the_row()
        {
            int id = AddProject();
            Properties.Settings.Default.projectDbID = id;
            var captions = new List<string>();
            Ui.WhenShown<FormEditProject>(form =>
            {
                // "wide" is not a number, so saving is refused with one message.
                Ui.Type(form, "tbBeam", "wide");
                Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnSave");
                // Saving does not close the form here, so the handler closes it to end the
                // command.
                form.Close();
            });

            RhinoApp.RunScript("ndEditProject", false);

            Assert.Single(captions);
            using (var db = new draftingEntities())
                Assert.Equal(8000.0, db.DraftingProject.Find(id).Beam);
        }

        [Fact]
        public void CreateShipyard_adds_a_shipyard_for_company_zero_only()
        {
            Host.Open();
            var captions = new List<string>();
            // With the company ID the test starts with, the command only shows one message and no
            // form.
            Ui.CloseMessageBox(captions);
            RhinoApp.RunScript("ndCreateShipyard", false);
            Assert.Single(captions);

            // Company 0 is the one allowed to create shipyards.
            csDbConfig.CompanyID = 0;
            Ui.WhenShown<FormCreateShipyard>(form =>
            {
                Ui.Type(form, "tbName", "South Yard");
                Ui.CloseMessageBox();
                Ui.Click(form, "btnCreate");
                form.Close();
            });
            RhinoApp.RunScript("ndCreateShipyard", false);

            using (var db = new draftingEntities())
            {
                // Single also proves the first run added no yard.
                var yard = db.DraftingShipyard.Single();
                Assert.Equal(new object[] { "South_Yard", "South Yard", 0 }, new object[] { yard.Name, yard.UiName, yard.AddedBy });
            }
        }

        [Fact]
        public void AddUser_adds_and_deletes_the_company_user()
        {
            Host.Open();
            // Each run fills the same name and abbreviation and presses the given button, so the
            // delete finds the user just added.
            void run(string button)
            {
                Ui.WhenShown<FormAddUser>(form =>
                {
                    Ui.Type(form, "userName", "Ada Lane");
                    Ui.Type(form, "abbreviationOfUser", "AL");
                    Ui.CloseMessageBox();
                    Ui.Click(form, button);
                    form.Close();
                });
                RhinoApp.RunScript("ndAddUser", false);
            }

            run("btAddUser");
            using (var db = new draftingEntities())
                Assert.Equal("Ada Lane/AL/1", db.DraftingUser.ToList().Select(u => u.Name + "/" + u.FirstLetters + "/" + u.AddedBy).Single());

            run("btDelete");
            using (var db = new draftingEntities())
                Assert.Empty(db.DraftingUser);
        }

        [Fact]
        public void Settings_shows_the_company_and_writes_the_structure_types_of_a_diagram()
        {
            int id = AddProject();
            Properties.Settings.Default.projectDbID = id;
            int[] types;
            using (var db = new draftingEntities())
            {
                db.DraftingUser.Add(new DraftingUser { Name = "Ada", FirstLetters = "AD", AddedBy = 1 });
                var bracket = db.ndStructureType.Add(new ndStructureType { Name = "Bracket" });
                var girder = db.ndStructureType.Add(new ndStructureType { Name = "Girder" });
                db.SaveChanges();
                types = new[] { bracket.ID, girder.ID };
                // Girder starts tied to diagram type 1, Bracket does not.
                db.ndProjectDiagramType.Add(new ndProjectDiagramType { ProjectID = id, DiagramTypeID = 1, StructureTypeID = girder.ID });
                db.SaveChanges();
            }
            // The diagram list is sorted by name, so Frame (1) is the one shown first.
            string company = null;
            string[] rows = null;
            Ui.WhenShown<FormSettings>(form =>
            {
                company = Ui.Find<Label>(form, "lblCompName").Text;
                var grid = Ui.Find<DataGridView>(form, "dgvPartTypes");
                // Each row becomes "type name=ticked".
                rows = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();
                // Ticks the Bracket row; closing the form writes the ticked types.
                grid.Rows[1].Cells[1].Value = true;
                form.Close();
            });

            RhinoApp.RunScript("ndSettings", false);

            Assert.Equal("Yard Co", company);
            // Girder shows as ticked from its seeded row, Bracket not yet ticked.
            Assert.Equal(new[] { "Girder=True", "Bracket=False" }, rows);
            using (var db = new draftingEntities())
                Assert.Equal(types, db.ndProjectDiagramType.Where(r => r.ProjectID == id && r.DiagramTypeID == 1).Select(r => r.StructureTypeID).OrderBy(x => x).ToArray());
        }

        [Fact]
        public void CreateProject_from_a_steeler_project_writes_the_project_its_frames_and_diagram_types_and_selects_it()
        {
            Host.Open();
            using (var db = new draftingEntities())
            {
                db.DraftingCompany.Add(new DraftingCompany { ID = 1, Name = "Yard Co" });
                db.SaveChanges();
            }
            // The project to copy comes from the second database, whose company has the same name.
            using (var db = new steelerEntities())
            {
                var company = db.SteelerCompany.Add(new SteelerCompany { Name = "Yard Co" });
                db.SaveChanges();
                // Sizes are given in metres here and arrive in millimetres: 30.5 becomes 30500, 7
                // becomes 7000 and 1.5 becomes 1500.
                var p = db.ProjectList.Add(new ProjectList { ProjectName = "Hull 9", Lenght = 30.5, Beam = 7, Draught = 1.5, Mastori = 12, CompanyID = company.ID });
                db.SaveChanges();
                db.SteelerFrame.Add(new SteelerFrame { Number = 0, Position = 0, ProjectID = p.ID });
                db.SteelerFrame.Add(new SteelerFrame { Number = 1, NumberV2 = 1.5, Position = 550, ProjectID = p.ID });
                db.SaveChanges();
            }
            string[] frames = null;
            Ui.WhenShown<FormCreateProject>(form =>
            {
                Ui.WhenShown<FormSelectProjectFromValvivelSteeler>(pick =>
                {
                    Ui.Find<ListBox>(pick, "lbProjects").SelectedIndex = 0;
                    Ui.Click(pick, "btnSelect");
                });
                Ui.Click(form, "btnSelFromSteeler");
                // Each row reads "FR<number>@<position>", and frame 1 shows its NumberV2 of 1.5.
                frames = Ui.Find<ListView>(form, "lvFrame").Items.Cast<ListViewItem>().Select(i => i.Text + "@" + i.SubItems[1].Text).ToArray();
                Ui.CloseMessageBox();
                Ui.Click(form, "btnCreate");
                form.Close();
            });

            RhinoApp.RunScript("ndCreateProject", false);

            Assert.Equal(new[] { "FR0@0", "FR1.5@550" }, frames);
            using (var db = new draftingEntities())
            {
                var p = db.DraftingProject.Single();
                Assert.Equal(new object[] { "Hull_9", "Hull 9", 30500.0, 7000.0, 1500.0, 12, 1 }, new object[] { p.Name, p.UiName, p.Length, p.Beam, p.Draught, p.Mastori, p.AddedBy });
                Assert.Equal(new[] { 0.0, 550.0 }, db.DraftingFrame.Where(f => f.ProjectID == p.ID).Select(f => f.Position).OrderBy(x => x).ToArray());
                // The new project gets 4 × 17 = 68 diagram-type rows.
                Assert.Equal(4 * 17, db.ndProjectDiagramType.Count(r => r.ProjectID == p.ID));
                // Creating the project also adds the Structure system with code STR for company 1.
                Assert.Equal("STR", db.DrawingSystem.Single(r => r.Name == "Structure" && r.AddedBy == 1).Code);
                Assert.Equal(p.ID, Properties.Settings.Default.projectDbID);
            }
            Assert.Equal(30500.0, Properties.Settings.Default.Length);
        }

        [Fact]
        public void CreateProject_starts_at_the_first_frame_number_and_refuses_a_change_once_sequences_are_listed()
        {
            Host.Open();
            var messages = new List<string>();
            string[] frames = null, after = null;
            Ui.WhenShown<FormCreateProject>(form =>
            {
                // From -2 to 4 with spacing 500, the sequence gives seven frames, FR-2 to FR4.
                Ui.Type(form, "tbFirstFRNum", "-2");
                Ui.Type(form, "tbFRSeqEnd", "4");
                Ui.Type(form, "tbFRSeqSpacing", "500");
                Ui.Click(form, "btnAddFRSeq");
                frames = Ui.Find<ListView>(form, "lvFrame").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                // Each of the four changes touches a start value or an increment direction after
                // frames have been listed.
                var changes = new System.Action[] { () => Ui.Type(form, "tbFirstFRNum", "3"), () => Ui.Type(form, "tbFirstFRPosition", "100"),
                    () => Ui.Find<RadioButton>(form, "rbFrNumIncNeg").Checked = true, () => Ui.Find<RadioButton>(form, "rbFrPositionIncNeg").Checked = true };
                foreach (var change in changes)
                {
                    // One message-box handler is registered before each change, since every change
                    // should bring up exactly one warning.
                    Ui.WhenShown(f => f.GetType().Assembly == typeof(Form).Assembly, box => { messages.Add(Ui.MessageText(box)); box.Close(); });
                    change();
                }
                after = new[] { "tbFirstFRNum", "tbFirstFRPosition", "rbFrNumIncPos", "rbFrPositionIncPos" }.Select(n => Ui.Find<Control>(form, n)).Select(c => c is RadioButton rb ? rb.Checked.ToString() : c.Text).ToArray();
                form.Close();
            });

            RhinoApp.RunScript("ndCreateProject", false);

            Assert.Equal(new[] { "FR-2", "FR-1", "FR0", "FR1", "FR2", "FR3", "FR4" }, frames);
            Assert.Equal(Enumerable.Repeat("Please clean sequences first!", 4), messages);
            // Every refused change was undone: the first number is still -2, the position is 0 and
            // both positive directions are still checked.
            Assert.Equal(new[] { "-2", "0", "True", "True" }, after);
        }

        [Fact]
        public void CreateProject_refuses_a_project_without_frames()
        {
            Host.Open();
            var captions = new List<string>();
            Ui.WhenShown<FormCreateProject>(form =>
            {
                Ui.Type(form, "tbName", "Hull 1");
                // All sizes are filled but no frame sequence is added.
                foreach (var box in new[] { "tbLength", "tbBeam", "tbDraught", "tbMastori" })
                    Ui.Type(form, box, "100");
                Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnCreate");
                form.Close();
            });

            RhinoApp.RunScript("ndCreateProject", false);

            // One message and no project row.
            Assert.Single(captions);
            using (var db = new draftingEntities())
                Assert.Empty(db.DraftingProject);
        }

        [Fact]
        public void ImportStandards_creates_the_standard_linetypes_layers_and_dimension_styles()
        {
            var doc = Host.Open();
            using (var db = new draftingEntities())
            {
                // Adds a row of the standard the command imports, with the Rhino object serialized
                // by TestData.
                void add(string type, string name, object o) => db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = type, Name = name, Data = TestData.Serialize(o) });
                add("LineType", "Center 1/25", new Rhino.DocObjects.Linetype());
                // The layer is stored with the name "x", yet it is created under the row's name
                // NTL_CENTER.
                add("Layer", "NTL_CENTER", new Rhino.DocObjects.Layer { Name = "x", Color = System.Drawing.Color.Red });
                add("Layer", "Plates", new Rhino.DocObjects.Layer { Name = "y" });
                add("DimensionStyle", "", new Rhino.DocObjects.DimensionStyle { Name = "NTL-DIM-1/25" });
                // A row of another standard, which must not be imported.
                db.Serialized.Add(new Serialized { Standard = "Other", Type = "Layer", Name = "Foreign", Data = TestData.Serialize(new Rhino.DocObjects.Layer { Name = "z" }) });
                db.SaveChanges();
            }

            RhinoApp.RunScript("ndImportStandards", false);

            Assert.NotEqual(-1, doc.Linetypes.FindName("Center 1/25").Index);
            // Imported layers go under an NTL_DRAFTING_ parent; NTL_CENTER sits directly under it
            // and keeps the serialized red colour.
            int center = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_CENTER", -1);
            Assert.Equal(System.Drawing.Color.Red, doc.Layers[center].Color);
            // Plates is placed one level deeper, under NTL_STRUCTURE.
            Assert.NotEqual(-1, doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_STRUCTURE::Plates", -1));
            Assert.Equal(-1, doc.Layers.FindByFullPath("Foreign", -1));
            Assert.NotNull(doc.DimStyles.FindName("NTL-DIM-1/25"));
        }
    }
}
