/*
 * Drives the plug-in's commands and forms end to end inside a Rhino document. Each test seeds the
 * draftingEntities and steelerEntities databases, runs a command by script, works its forms and
 * then checks the database rows, list views and model objects that are left. OpenPartsModel and
 * AddBlockProject give three box parts and a project with blocks B1 and B2. OpenLabeledPlates
 * gives a labeled plate model for the missing-parts check, and OpenFrameSection a frame section
 * reused by the part-label tests. Rows, AssemblyRows and Annotations flatten results into strings,
 * so each check is one array compare.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Xunit;

namespace LanneTo.Tests
{
    public class AssemblyTests
    {
        /// <summary>Answers the next Yes/No message box with Yes, as the user clicking its button.</summary>
        private static void AnswerYes() =>
            Ui.WhenShown(f => f.GetType().Assembly == typeof(Form).Assembly,
                f => f.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == "Yes").PerformClick());

        /// <summary>
        /// Flattens a ListView into one string per item, its sub-item texts joined by '|'. A row
        /// with columns Structure and STR becomes "Structure|STR". The item's own text is its first
        /// sub-item, so it leads each row.
        /// </summary>
        private static string[] Rows(ListView list) =>
            list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();

        /// <summary>
        /// Runs the command without echo and returns the one open form of type T. Single throws
        /// when the command opened none or when a second one is open, which fails the test at once.
        /// </summary>
        private static T OpenForm<T>(string command) where T : Form
        {
            RhinoApp.RunScript(command, false);
            return Application.OpenForms.OfType<T>().Single();
        }

        [Fact]
        public void LibraryManager_adds_and_deletes_the_company_drawing_systems_and_types()
        {
            Host.Open();
            // The seeded system and type carry AddedBy 2, while the rows added through the form
            // are later found by AddedBy 1. The seeded rows therefore show that the lists hold
            // only the AddedBy 1 rows.
            using (var db = new draftingEntities())
            {
                db.DraftingCompany.Add(new DraftingCompany { ID = 1, Name = "Yard Co" });
                db.DrawingSystem.Add(new DrawingSystem { Name = "Piping", Code = "PIP", AddedBy = 2 });
                db.DrawingType.Add(new DrawingType { Name = "Other yard", Number = 1, ParentNumber = 1, ParentName = "X", AddedBy = 2 });
                db.SaveChanges();
            }

            var form = OpenForm<FormLibraryManager>("ndLibraryManager");
            try
            {
                // A second run finds the open form and opens no other.
                RhinoApp.RunScript("ndLibraryManager", false);
                Assert.Single(Application.OpenForms.OfType<FormLibraryManager>());

                Ui.Type(form, "tbSystemName", "Structure");
                Ui.Type(form, "tbSystemCode", "STR");
                Ui.Click(form, "btnAddSystem");
                Ui.Type(form, "tbTypeParentNumber", "100");
                Ui.Type(form, "tbTypeParentName", "Hull");
                Ui.Type(form, "tbTypeNumber", "110");
                Ui.Type(form, "tbTypeName", "Shell expansion");
                Ui.Type(form, "tbTypeYachtType", "Motor");
                // Only RINA is checked, so of the three class columns CE, RINA and BV only RINA
                // reads Yes in the list and true in the database.
                Ui.Find<CheckBox>(form, "chkRINA").Checked = true;
                Ui.Click(form, "btnAddType");

                var systems = Ui.Find<ListView>(form, "lvSystems");
                var types = Ui.Find<ListView>(form, "lvTypes");
                // The seeded Piping and Other yard rows are absent from both lists. The type row's
                // columns run parent number, parent name, number, name and yacht type, then CE,
                // RINA and BV as No/Yes/No.
                Assert.Equal(new[] { "Structure|STR" }, Rows(systems));
                Assert.Equal(new[] { "100|Hull|110|Shell expansion|Motor|No|Yes|No" }, Rows(types));
                using (var db = new draftingEntities())
                {
                    // Single both finds the type added through the form and proves it was stored
                    // exactly once. Number and ParentNumber must equal the integers 110 and 100
                    // parsed from the typed text.
                    var t = db.DrawingType.Single(r => r.AddedBy == 1);
                    Assert.Equal(new object[] { "Shell expansion", 110, 100, "Hull", "Motor", false, true, false }, new object[] { t.Name, t.Number, t.ParentNumber, t.ParentName, t.YachtType, t.CE, t.RINA, t.BV });
                    Assert.Equal("STR", db.DrawingSystem.Single(r => r.AddedBy == 1).Code);
                }

                systems.Items[0].Selected = true;
                // AnswerYes is set up before the click that raises the delete confirmation.
                AnswerYes();
                Ui.Click(form, "btnDeleteSystem");

                // Only the seeded Piping system remains, while both types, two rows, stay, so
                // deleting a system leaves the types alone.
                Assert.Empty(systems.Items);
                using (var db = new draftingEntities())
                {
                    Assert.Equal(new[] { "Piping" }, db.DrawingSystem.Select(r => r.Name).ToArray());
                    Assert.Equal(2, db.DrawingType.Count());
                }
            }
            finally { form.Close(); }
        }

        [Fact]
        public void LibraryManager_refuses_a_type_without_a_number_and_a_delete_without_a_pick()
        {
            Host.Open();
            var form = OpenForm<FormLibraryManager>("ndLibraryManager");
            try
            {
                // The test expects two captions in this list, one for the refused add and one for
                // the delete with no row picked.
                var captions = new List<string>();
                Ui.Type(form, "tbTypeName", "Deck plan");
                // "ten" is no number, so the add has to be refused.
                Ui.Type(form, "tbTypeNumber", "ten");
                Ui.Type(form, "tbTypeParentNumber", "1");
                Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnAddType");
                Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnDeleteType");

                // Beyond the two captions, no type row may reach the database from the refused
                // add.
                Assert.Equal(2, captions.Count);
                using (var db = new draftingEntities())
                    Assert.Empty(db.DrawingType);
            }
            finally { form.Close(); }
        }

        /// <summary>Company 1's selected project Hull 7 with steeler blocks B1 and B2; returns its ID.</summary>
        private static int AddBlockProject() => TestData.AddProject(new (string, string)[0], "B1", "B2");

        /// <summary>A box Brep named as given, with the user strings given as key=value.</summary>
        private static System.Guid AddPart(RhinoDoc doc, string name, double x, params string[] userStrings)
        {
            // The box runs from x to x + 100 in X, 10 deep and 500 high, so the parts placed at x
            // 0, 200 and 400 never overlap.
            var id = doc.Objects.AddBrep(Rhino.Geometry.Brep.CreateFromBox(new Rhino.Geometry.BoundingBox(new Rhino.Geometry.Point3d(x, 0, 0), new Rhino.Geometry.Point3d(x + 100, 10, 500))));
            var obj = doc.Objects.Find(id);
            obj.Attributes.Name = name;
            // Each entry is split at '=': "PartID=P1" gives key PartID and value P1. Only the text
            // between the first and second '=' becomes the value.
            foreach (var kv in userStrings)
                obj.Attributes.SetUserString(kv.Split('=')[0], kv.Split('=')[1]);
            // CommitChanges writes the changed name and user strings to the object in the
            // document.
            obj.CommitChanges();
            return id;
        }

        private static RhinoDoc OpenPartsModel()
        {
            var doc = Host.Open();
            // plate1 and plate2 carry a PartID, and plate1 also carries the custom name Floor1.
            // stiff1 carries a stiffener number and a profile instead, which later give its
            // assembly part the name 12_FB100x10.
            AddPart(doc, "plate1", 0, "PartID=P1", "NSCustomPartName=Floor1");
            AddPart(doc, "plate2", 200, "PartID=P2");
            AddPart(doc, "stiff1", 400, "StiffenerID=7", "NSStiffenerNumber=12", "NSProfile=FB100x10");
            return doc;
        }

        /// <summary>Picks the model objects named as the user types them at the command line, from a form's button.</summary>
        private static void ClickAndPick(Form form, string button, string typed)
        {
            // The current reader is kept and put back in finally, so the typed text serves only
            // this click, and a failing click still restores it.
            var input = Rhino.Runtime.ScriptEngine.Input;
            Rhino.Runtime.ScriptEngine.Input = new System.IO.StringReader(typed);
            try { Ui.Click(form, button); }
            finally { Rhino.Runtime.ScriptEngine.Input = input; }
        }

        /// <summary>Adds a new assembly from the manager with the parts typed, saved with the description.</summary>
        private static void AddAssembly(Form manager, string typedParts, string description)
        {
            Ui.Click(manager, "btnAddNewAssembly");
            // A new assembly opens one FormAddEditAssembly; Single fails the test if none, or more
            // than one, is open.
            var edit = Application.OpenForms.OfType<LanneTo.View.Forms.FormAddEditAssembly>().Single();
            // A null typedParts skips picking and leaves the assembly with no parts.
            if (typedParts != null) ClickAndPick(edit, "btnAddPart", typedParts);
            Ui.Type(edit, "rtbDescription", description);
            Ui.CloseMessageBox();
            Ui.Click(edit, "btnAddEdit");
        }

        private static string[] AssemblyRows(int projectId)
        {
            // Builds one string per assembly of the project, in ID order:
            // Name/BlockName/Description, a colon, then its parts in ID order as
            // Name=AttributeKey=AttributeValue=CustomName joined by commas. For example:
            // "AS101/B1/Bottom:P1=PartID=P1=Floor1,12_FB100x10=NSStiffenerNumber=12=". Both
            // queries are turned into lists before the strings are built, so string.Join runs in
            // memory and not in the query. An empty custom name leaves a trailing '='.
            using (var db = new draftingEntities())
                return db.Assembly.Where(r => r.ProjectID == projectId).OrderBy(r => r.ID).ToList()
                    .Select(a => a.Name + "/" + a.BlockName + "/" + a.Description + ":" + string.Join(",", db.AssemblyPart.Where(p => p.AssemblyID == a.ID).OrderBy(p => p.ID).ToList()
                        .Select(p => p.Name + "=" + p.AttributeKey + "=" + p.AttributeValue + "=" + p.CustomName))).ToArray();
        }

        [Fact]
        public void AssemblyManager_creates_an_assembly_of_the_block_from_the_picked_parts_and_tags_them()
        {
            var doc = OpenPartsModel();
            int projectId = AddBlockProject();
            var form = OpenForm<LanneTo.View.Forms.FormAssemblyManager>("ndAssemblyManager");
            try
            {
                var blocks = Ui.Find<ComboBox>(form, "cbBlock");
                // The block list starts with All, then the project's blocks B1 and B2; the project
                // label shows Hull_7.
                Assert.Equal(new[] { "All", "B1", "B2" }, blocks.Items.Cast<string>().ToArray());
                Assert.Equal("Hull_7", Ui.Find<Label>(form, "lblProject").Text);
                // B1 is chosen so that the new assembly is stored under block B1, as AssemblyRows
                // then shows.
                blocks.SelectedItem = "B1";

                AddAssembly(form, "plate1 stiff1 Enter", "Bottom");

                // plate1 becomes part P1, keyed by its PartID, with custom name Floor1. stiff1 is
                // named from its stiffener number and profile, 12 and FB100x10, keyed by
                // NSStiffenerNumber, with no custom name.
                Assert.Equal(new[] { "AS101/B1/Bottom:P1=PartID=P1=Floor1,12_FB100x10=NSStiffenerNumber=12=" }, AssemblyRows(projectId));
                // Saving also closes the edit form.
                Assert.Empty(Application.OpenForms.OfType<LanneTo.View.Forms.FormAddEditAssembly>());
                // Each list row is cut at its first '|', dropping the first column and leaving the
                // name and description.
                Assert.Equal(new[] { "AS101|Bottom" }, Rows(Ui.Find<ListView>(form, "lvAssemblies")).Select(r => r.Substring(r.IndexOf('|') + 1)).ToArray());
                // Each picked part is tagged with the NDAssemblyName user string; plate2 was not
                // picked and stays untagged.
                var tagged = doc.Objects.Where(o => o.Attributes.GetUserString("NDAssemblyName") == "AS101").Select(o => o.Name).OrderBy(n => n);
                Assert.Equal(new[] { "plate1", "stiff1" }, tagged);
            }
            finally { CloseAll(); }
        }

        [Fact]
        public void AssemblyManager_adds_an_assembly_of_each_group_of_the_picked_parts()
        {
            var doc = OpenPartsModel();
            int projectId = AddBlockProject();
            // The first group holds every object but plate2, so plate1 and stiff1; the second
            // group holds plate2 alone.
            doc.Groups.Add(doc.Objects.Where(o => o.Name != "plate2").Select(o => o.Id));
            doc.Groups.Add(doc.Objects.Where(o => o.Name == "plate2").Select(o => o.Id));
            var form = OpenForm<LanneTo.View.Forms.FormAssemblyManager>("ndAssemblyManager");
            try
            {
                Ui.Find<ComboBox>(form, "cbBlock").SelectedItem = "B1";

                // Two picks in one group give one assembly, of all the group's parts.
                ClickAndPick(form, "btnAddFromGroups", "stiff1 plate2 plate1 Enter");

                // AS101 is the plate1 and stiff1 group and AS102 the plate2 group, both in block
                // B1. Their empty description leaves nothing between the second '/' and the colon.
                Assert.Equal(new[] { "AS101/B1/:P1=PartID=P1=Floor1,12_FB100x10=NSStiffenerNumber=12=", "AS102/B1/:P2=PartID=P2=" }, AssemblyRows(projectId));
                Assert.Equal(new[] { "AS101|", "AS102|" }, Rows(Ui.Find<ListView>(form, "lvAssemblies")).Select(r => r.Substring(r.IndexOf('|') + 1)).ToArray());
            }
            finally { CloseAll(); }
        }

        /// <summary>
        /// Selects exactly the rows whose second column equals the name and clears all others, so
        /// the button acts on that one assembly. SingleOrDefault gives null when the click opened
        /// no form of T.
        /// </summary>
        private static T OpenFromRow<T>(Form manager, string assemblyName, string button) where T : Form
        {
            var list = Ui.Find<ListView>(manager, "lvAssemblies");
            foreach (ListViewItem item in list.Items) item.Selected = item.SubItems[1].Text == assemblyName;
            Ui.Click(manager, button);
            return Application.OpenForms.OfType<T>().SingleOrDefault();
        }

        [Fact]
        public void AssemblyManager_nests_an_assembly_under_another_and_offers_no_cycle()
        {
            var doc = OpenPartsModel();
            int projectId = AddBlockProject();
            var form = OpenForm<LanneTo.View.Forms.FormAssemblyManager>("ndAssemblyManager");
            try
            {
                Ui.Find<ComboBox>(form, "cbBlock").SelectedItem = "B1";
                // AS101 holds plate1, and AS102 holds plate2 and stiff1, both in B1.
                AddAssembly(form, "plate1 Enter", "Floor");
                AddAssembly(form, "plate2 stiff1 Enter", "Web");

                var edit = OpenFromRow<LanneTo.View.Forms.FormAddEditAssembly>(form, "AS102", "btnEditAssembly");
                string[] offered = null;
                // The handler is set up before the click that shows the selection form. It records
                // the offered rows, picks the first one and adds it.
                Ui.WhenShown<LanneTo.View.Forms.FormSubAssemblySelection>(f =>
                {
                    var list = Ui.Find<ListView>(f, "lvSubassembly");
                    offered = Rows(list);
                    list.Items[0].Selected = true;
                    Ui.Click(f, "btnAddSelected");
                });
                Ui.Click(edit, "btnAddSubassembly");

                int as101, as102;
                using (var db = new draftingEntities())
                {
                    as101 = db.Assembly.Single(r => r.Name == "AS101").ID;
                    as102 = db.Assembly.Single(r => r.Name == "AS102").ID;
                    var link = db.SubAssembly.Single();
                    // The one link makes AS102 the master and AS101 the child.
                    Assert.Equal(new[] { as102, as101 }, new[] { link.MasterAssemblyID, link.ChildAssemblyID });
                }
                // While AS102 was being edited, only AS101 was offered, as a row of its ID and
                // name; AS102 was not offered as its own sub-assembly.
                Assert.Equal(new[] { as101 + "|AS101" }, offered);
                var subs = Ui.Find<ListView>(edit, "lvSubAssembly");
                // Sub-assembly rows are cut after their second '|', leaving the name and
                // description "AS101|Floor".
                Assert.Equal(new[] { "AS101|Floor" }, Rows(subs).Select(r => r.Substring(r.IndexOf('|', r.IndexOf('|') + 1) + 1)).ToArray());
                // Picking the sub-assembly selects its parts in the model.
                subs.Items[0].Selected = true;
                Assert.Equal(new[] { "plate1" }, doc.Objects.GetSelectedObjects(false, false).Select(o => o.Name).ToArray());
                edit.Close();

                // The manager's Select All highlights every part of the block's assemblies.
                Ui.Click(form, "btnSelectAllAssemblies");
                // The names are ordered, so the compare does not depend on selection order.
                Assert.Equal(new[] { "plate1", "plate2", "stiff1" }, doc.Objects.GetSelectedObjects(false, false).Select(o => o.Name).OrderBy(n => n).ToArray());

                // AS101 is now AS102's child, so AS102 can't become AS101's sub-assembly.
                edit = OpenFromRow<LanneTo.View.Forms.FormAddEditAssembly>(form, "AS101", "btnEditAssembly");
                Ui.WhenShown<LanneTo.View.Forms.FormSubAssemblySelection>(f =>
                {
                    offered = Rows(Ui.Find<ListView>(f, "lvSubassembly"));
                    Ui.Click(f, "btnCancel");
                });
                Ui.Click(edit, "btnAddSubassembly");
                // Nothing is offered: AS101 itself is left out, and so is AS102, its master.
                Assert.Empty(offered);
            }
            finally { CloseAll(); }
        }

        [Fact]
        public void AssemblyManager_removes_an_assembly_with_its_parts_and_the_model_tags()
        {
            var doc = OpenPartsModel();
            int projectId = AddBlockProject();
            var form = OpenForm<LanneTo.View.Forms.FormAssemblyManager>("ndAssemblyManager");
            try
            {
                // This test works in block B2; both plate1 and plate2 must carry the tag AS101.
                Ui.Find<ComboBox>(form, "cbBlock").SelectedItem = "B2";
                AddAssembly(form, "plate1 plate2 Enter", "Deck");
                Assert.Equal(2, doc.Objects.Count(o => o.Attributes.GetUserString("NDAssemblyName") == "AS101"));

                Ui.CloseMessageBox();
                OpenFromRow<Form>(form, "AS101", "btnRemoveAssembly");
                // The question was closed without Yes, so nothing changed.
                Assert.Single(AssemblyRows(projectId));
                // Every row is selected, which here is only AS101.
                foreach (ListViewItem item in Ui.Find<ListView>(form, "lvAssemblies").Items) item.Selected = true;
                AnswerYes();
                Ui.Click(form, "btnRemoveAssembly");

                // The removal takes the assembly row, all AssemblyPart rows, the list row and the
                // NDAssemblyName user string of every object.
                Assert.Empty(AssemblyRows(projectId));
                using (var db = new draftingEntities())
                    Assert.Empty(db.AssemblyPart);
                Assert.Empty(Ui.Find<ListView>(form, "lvAssemblies").Items);
                Assert.DoesNotContain(doc.Objects, o => o.Attributes.GetUserString("NDAssemblyName") != null);
            }
            finally { CloseAll(); }
        }

        [Fact]
        public void AssemblyManager_refuses_a_duplicate_name_and_drops_a_cancelled_new_assembly()
        {
            OpenPartsModel();
            int projectId = AddBlockProject();
            var form = OpenForm<LanneTo.View.Forms.FormAssemblyManager>("ndAssemblyManager");
            try
            {
                Ui.Find<ComboBox>(form, "cbBlock").SelectedItem = "B1";
                // The empty description shows as "AS101/B1/:" in AssemblyRows.
                AddAssembly(form, "plate1 Enter", "");

                // A new assembly whose form is closed, answering Yes to the cancel question, is deleted.
                Ui.Click(form, "btnAddNewAssembly");
                var edit = Application.OpenForms.OfType<LanneTo.View.Forms.FormAddEditAssembly>().Single();
                // The new assembly's proposed name is the next one after AS101.
                Assert.Equal("AS102", Ui.Find<TextBox>(edit, "tbAssemblyName").Text);
                AnswerYes();
                edit.Close();
                // Only AS101 and its part P1 remain, so the cancelled AS102 row was removed from
                // the database.
                Assert.Equal(new[] { "AS101/B1/:P1=PartID=P1=Floor1" }, AssemblyRows(projectId));

                // Renaming a second assembly to AS101 is refused and the form stays open.
                AddAssembly(form, null, "Second");
                edit = OpenFromRow<LanneTo.View.Forms.FormAddEditAssembly>(form, "AS102", "btnEditAssembly");
                Ui.Type(edit, "tbAssemblyName", "AS101");
                var captions = new List<string>();
                Ui.CloseMessageBox(captions);
                Ui.Click(edit, "btnAddEdit");
                // One caption, the form still visible and the rows unchanged show that the rename
                // was refused before anything was saved.
                Assert.Single(captions);
                Assert.True(edit.Visible);
                Assert.Equal(new[] { "AS101/B1/:P1=PartID=P1=Floor1", "AS102/B1/Second:" }, AssemblyRows(projectId));
                // Yes is set up so that a question raised while CloseAll closes the still-open
                // edit form gets an answer.
                AnswerYes();
            }
            finally { CloseAll(); }
        }

        /// <summary>
        /// Steeler parts of company Yard Co's project Hull_7: block B12 with parts 001-003 and block
        /// B13 with 001; a model with B12's plates 001 and 002 drawn, 001 labeled by a text and 002
        /// by a leader showing its number.
        /// </summary>
        private static RhinoDoc OpenLabeledPlates()
        {
            var doc = Host.Open(
                "polyline 0,0,0 100,0,0 100,50,0 0,0,0 user:NDPartName=B12-001 user:NDLabel2=PL10\n" +
                "polyline 200,0,0 300,0,0 300,50,0 200,0,0 user:NDPartName=B12-002 user:NDLabel2=PL8\n");
            doc.Objects.AddText("B12-001", Rhino.Geometry.Plane.WorldXY, 10, "Arial", false, false);
            doc.Objects.AddLeader("0 02", Rhino.Geometry.Plane.WorldXY, new[] { new Rhino.Geometry.Point2d(250, 20), new Rhino.Geometry.Point2d(300, 80) });
            using (var db = new draftingEntities())
            {
                db.DraftingCompany.Add(new DraftingCompany { ID = 1, Name = "Yard Co" });
                db.SaveChanges();
            }
            using (var db = new steelerEntities())
            {
                // Other Co's Hull_1 also holds a B12-001 part. The expected project label is
                // Hull_7, Yard Co's project, whose name matches drafting company 1.
                var other = db.SteelerCompany.Add(new SteelerCompany { Name = "Other Co" });
                var c = db.SteelerCompany.Add(new SteelerCompany { Name = "Yard Co" });
                // SaveChanges runs before the projects are added so that the companies' generated
                // IDs are known for CompanyID; the save at 352 does the same for ProjectID.
                db.SaveChanges();
                var q = db.ProjectList.Add(new ProjectList { ProjectName = "Hull_1", CompanyID = other.ID });
                var p = db.ProjectList.Add(new ProjectList { ProjectName = "Hull_7", CompanyID = c.ID });
                db.SaveChanges();
                db.PartList.Add(new PartList { PartID = "B12-001", BlockNo = "B12", Thickness = 10, ProjectID = q.ID });
                db.PartList.Add(new PartList { PartID = "B12-001", BlockNo = "B12", Thickness = 10, ProjectID = p.ID });
                db.PartList.Add(new PartList { PartID = "B12-002", BlockNo = "B12", Thickness = 8, ProjectID = p.ID });
                db.PartList.Add(new PartList { PartID = "B12-003", BlockNo = "B12", Thickness = 12, ProjectID = p.ID });
                db.PartList.Add(new PartList { PartID = "B13-001", BlockNo = "B13", Thickness = 10, ProjectID = p.ID });
                db.SaveChanges();
            }
            // The settings object is shared across tests. Both options are therefore set here, and
            // each missing-parts test starts from AllParts without the block check.
            Properties.Settings.Default.controlMissingPartsControlType = "AllParts";
            Properties.Settings.Default.controlMissingPartsWithBlock = "No";
            return doc;
        }

        [Fact]
        public void ControlMissingParts_lists_the_block_parts_that_no_label_names()
        {
            OpenLabeledPlates();

            var form = OpenForm<FormMissingParts>("ndControlMissingParts Enter");
            try
            {
                // Only B12-003 of block B12 is unlabeled, so the title counts one. B13-001 is not
                // listed, and B12 is the only block shown.
                Assert.Equal("Missing Parts (1)", form.Text);
                // Row columns: part ID, block, the number after the dash, and the thickness 12.
                Assert.Equal(new[] { "B12-003|B12|003|12" }, Rows(Ui.Find<ListView>(form, "lvParts")));
                Assert.Equal(new[] { "Project : Hull_7", "Block(s) : B12" }, new[] { Ui.Find<Label>(form, "lblProject").Text, Ui.Find<Label>(form, "lblBlocks").Text });
            }
            finally { CloseAll(); }
        }

        [Fact]
        public void ControlMissingParts_with_block_wants_block_and_number_and_drawing_parts_only_leave_undrawn_ones()
        {
            OpenLabeledPlates();

            // SearchWithBlock toggles to Yes: the leader's bare number no longer labels B12-002.
            var form = OpenForm<FormMissingParts>("ndControlMissingParts SearchWithBlock Enter");
            try
            {
                // The Yes stays in the settings, so the next run's SearchWithBlock switches it
                // back to No.
                Assert.Equal("Yes", Properties.Settings.Default.controlMissingPartsWithBlock);
                Assert.Equal(new[] { "B12-002", "B12-003" }, Ui.Find<ListView>(form, "lvParts").Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(t => t).ToArray());
            }
            finally { CloseAll(); }

            // Only the parts drawn in the document: both are, and both drawn ones are labeled without the block check.
            var captions = new List<string>();
            // With the block check off again, both drawn parts are labeled, so nothing is missing.
            // The test expects one caption and no FormMissingParts left open.
            Ui.CloseMessageBox(captions);
            RhinoApp.RunScript("ndControlMissingParts SearchWithBlock ControlType Enter", false);
            Assert.Equal("OnlyDrawingParts", Properties.Settings.Default.controlMissingPartsControlType);
            Assert.Single(captions);
            Assert.Empty(Application.OpenForms.OfType<FormMissingParts>());
        }

        /// <summary>
        /// A frame section (text SECTION "FR 12") of two plates on layer Structure::Plate and one
        /// bracket on Structure::Bracket, for project Hull 7 whose frame diagrams enable plates only.
        /// </summary>
        private static RhinoDoc OpenFrameSection()
        {
            // Four lines on two layers: B12-001's bottom and right edges and B12-002's left edge
            // on Structure::Plate, and bracket B12-009 on Structure::Bracket. The bottom line, 0
            // to 1000 in X, has its middle at (500,0,0); the left line, 0 to 800 in Y, has its
            // middle at (0,400,0).
            var doc = Host.Open(
                "layer Structure::Plate\nlayer Structure::Bracket\n" +
                "line 0,0,0 1000,0,0 layer=Structure::Plate user:NDPartName=B12-001 user:NDLabel1=B12-001 user:NDLabel2=PL10 user:NDLabelMaterial=S355\n" +
                "line 0,0,0 0,800,0 layer=Structure::Plate user:NDPartName=B12-002 user:NDLabel1=B12-002 user:NDLabel2=PL8\n" +
                "line 1000,0,0 1000,800,0 layer=Structure::Plate user:NDPartName=B12-001 user:NDLabel1=B12-001 user:NDLabel2=PL10\n" +
                "line 500,0,0 500,300,0 layer=Structure::Bracket user:NDPartName=B12-009 user:NDLabel1=B12-009 user:NDLabel2=PL6\n");
            using (var db = new draftingEntities())
            {
                // The local function adds a Serialized row of standard Valvivel that holds the
                // serialized object as its Data.
                void add(string type, string name, object o) => db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = type, Name = name, Data = TestData.Serialize(o) });
                add("Layer", "NTL_REFERENCE", new Rhino.DocObjects.Layer { Name = "r" });
                add("DimensionStyle", "", new Rhino.DocObjects.DimensionStyle { Name = "NTL-DIM-1/25", DimensionScale = 25, TextHeight = 2.5 });
                db.SaveChanges();
            }
            // The section text was written in the 1/25 style of the drawing.
            doc.DimStyles.Add(new Rhino.DocObjects.DimensionStyle { Name = "NTL-DIM-1/25", DimensionScale = 25, TextHeight = 2.5 }, false);
            doc.DimStyles.SetCurrent(doc.DimStyles.FindName("NTL-DIM-1/25").Index, true);
            // The section text is named SECTION, and the no-curve test picks it by that name.
            doc.Objects.AddText("FR 12", new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(500, -300, 0), Rhino.Geometry.Vector3d.ZAxis), 10, "Arial", false, false,
                Rhino.Geometry.TextJustification.None, new Rhino.DocObjects.ObjectAttributes { Name = "SECTION" });
            int projectId = AddBlockProject();
            using (var db = new draftingEntities())
            {
                var plate = db.ndStructureType.Add(new ndStructureType { Name = "Plate" });
                db.ndStructureType.Add(new ndStructureType { Name = "Bracket" });
                db.SaveChanges();
                // Only the Plate structure type is linked to the project, so bracket parts are
                // left out of labeling.
                db.ndProjectDiagramType.Add(new ndProjectDiagramType { ProjectID = projectId, DiagramTypeID = 1, StructureTypeID = plate.ID });
                db.SaveChanges();
            }
            // These settings are shared, so each frame-section test starts from automatic
            // placement and scale, part-number labels without block info, and hidden parts
            // included.
            var s = Properties.Settings.Default;
            s.setPartInfoPlacement = "Auto";
            s.setPartInfoScaleIndex = CmdSetPartInfo.scales.IndexOf("Auto");
            s.setPartInfoAddBlockInfo = "No";
            s.setPartInfoLabelInfo = "PartNumber";
            s.partNameIncludeHidden = "Yes";
            return doc;
        }

        /// <summary>
        /// Each annotation becomes its type name and plain text, such as "LeaderObject:001", sorted
        /// so the compare ignores creation order.
        /// </summary>
        private static string[] Annotations(RhinoDoc doc) =>
            doc.Objects.OfType<Rhino.DocObjects.AnnotationObjectBase>().Select(o => o.GetType().Name + ":" + ((Rhino.Geometry.AnnotationBase)o.Geometry).PlainText).OrderBy(t => t).ToArray();

        [Fact]
        public void SetPartInfo_labels_each_enabled_part_once_with_a_leader_from_its_middle()
        {
            var doc = OpenFrameSection();

            RhinoApp.RunScript("ndSetPartInfo all Enter", false);

            // The bracket's type is not enabled for frame diagrams; B12-001's second curve shares its label.
            Assert.Equal(new[] { "LeaderObject:001", "LeaderObject:002", "TextObject:FR 12", "TextObject:PL10", "TextObject:PL8" }, Annotations(doc));
            // Leaders are keyed by their text, and their first point is checked. B12-001's leader
            // starts at its bottom line's middle (500,0,0), and B12-002's at its left line's
            // middle (0,400,0).
            var starts = doc.Objects.OfType<Rhino.DocObjects.LeaderObject>().ToDictionary(o => ((Rhino.Geometry.Leader)o.Geometry).PlainText, o => ((Rhino.Geometry.Leader)o.Geometry).Points3D[0]);
            Assert.Equal(new Rhino.Geometry.Point3d(500, 0, 0), starts["001"]);
            Assert.Equal(new Rhino.Geometry.Point3d(0, 400, 0), starts["002"]);
            // Leaders point away from the middle of the labelled parts: 002 (left) to -X, 001 (bottom) to -Y.
            Assert.True(doc.Objects.OfType<Rhino.DocObjects.LeaderObject>().Single(o => ((Rhino.Geometry.Leader)o.Geometry).PlainText == "002").Geometry.GetBoundingBox(true).Min.X < 0);
            Assert.True(doc.Objects.OfType<Rhino.DocObjects.LeaderObject>().Single(o => ((Rhino.Geometry.Leader)o.Geometry).PlainText == "001").Geometry.GetBoundingBox(true).Min.Y < 0);
            Assert.Empty(doc.Objects.OfType<Rhino.DocObjects.PointObject>());
        }

        [Fact]
        public void SetPartInfo_placed_by_hand_puts_block_and_number_labels_at_the_typed_points()
        {
            var doc = OpenFrameSection();
            var s = Properties.Settings.Default;
            s.setPartInfoPlacement = "Manual";
            s.setPartInfoWithLeader = "No";
            // With block info on, the placed label reads B12-002 rather than 002.
            s.setPartInfoAddBlockInfo = "Yes";
            s.setPartInfoOrientation = "Horizontal";
            s.LeaderColor = "Black";
            s.manualStructureLeaderHeight = 2;

            // Labels are asked from the lowest X: B12-002 (x 0) first, then B12-001; Enter skips one.
            RhinoApp.RunScript("ndSetPartInfo all Enter 100,600,0 Enter", false);

            // Only B12-002 and its thickness PL8 are placed; B12-001 was skipped, so neither its
            // number nor PL10 appears.
            Assert.Equal(new[] { "TextObject:B12-002", "TextObject:FR 12", "TextObject:PL8" }, Annotations(doc));
            var texts = doc.Objects.OfType<Rhino.DocObjects.TextObject>().ToDictionary(o => o.TextGeometry.PlainText, o => o.TextGeometry.Plane.Origin);
            Assert.Equal(new Rhino.Geometry.Point3d(100, 600, 0), texts["B12-002"]);
            // The thickness goes under the number, in its frame.
            Assert.True(texts["PL8"].Y < 600 && System.Math.Abs(texts["PL8"].X - 100) < 50);
            Assert.Empty(doc.Objects.OfType<Rhino.DocObjects.PointObject>());
        }

        [Fact]
        public void SetPartInfo_without_a_curve_in_the_pick_says_so_and_adds_nothing()
        {
            var doc = OpenFrameSection();
            int before = doc.Objects.Count();
            var captions = new List<string>();
            Ui.CloseMessageBox(captions);

            // Only the SECTION text is picked, so the pick holds no curve. The test expects one
            // caption and an unchanged object count.
            RhinoApp.RunScript("ndSetPartInfo SECTION Enter", false);

            Assert.Single(captions);
            Assert.Equal(before, doc.Objects.Count());
        }

        [Fact]
        public void AddPartNames_writes_each_curve_name_once_beside_it_with_a_leader()
        {
            var doc = OpenFrameSection();
            foreach (var o in doc.Objects.OfType<Rhino.DocObjects.CurveObject>())
            {
                // Substring(4) drops the block and dash, so B12-001 becomes F001 and B12-002
                // becomes F002. The bracket B12-009 gets an empty name.
                o.Attributes.Name = o.Attributes.GetUserString("NDPartName") == "B12-009" ? "" : "F" + o.Attributes.GetUserString("NDPartName").Substring(4);
                o.CommitChanges();
            }
            // Index 0 is used here; the out-of-center tests set 1.
            Properties.Settings.Default.partNameAlgoIx = 0;

            RhinoApp.RunScript("ndAddPartNames all Enter", false);

            // The unnamed curve gets no name; F001's second curve shares the first one's leader.
            Assert.Equal(new[] { "LeaderObject:F001", "LeaderObject:F002", "TextObject:FR 12" }, Annotations(doc));
            var leaders = doc.Objects.OfType<Rhino.DocObjects.LeaderObject>().ToDictionary(o => ((Rhino.Geometry.Leader)o.Geometry).PlainText, o => ((Rhino.Geometry.Leader)o.Geometry).Points3D);
            // F001's leader starts at the bottom line's middle (500,0,0). F002's starts at
            // (0,400,0) and ends at (300,700,0), within the 1000 by 800 frame.
            Assert.Equal(new Rhino.Geometry.Point3d(500, 0, 0), leaders["F001"][0]);
            Assert.Equal(new Rhino.Geometry.Point3d(0, 400, 0), leaders["F002"][0]);
            Assert.Equal(new Rhino.Geometry.Point3d(300, 700, 0), leaders["F002"][1]);
            // The helper points and the text boxes used to keep the names apart are gone.
            Assert.Empty(doc.Objects.Where(o => o is Rhino.DocObjects.PointObject || o is Rhino.DocObjects.BrepObject));
        }

        /// <summary>The frame section with each curve named after its part, for OutOfCenter.</summary>
        private static RhinoDoc OpenOutOfCenterSection()
        {
            var doc = OpenFrameSection();
            foreach (var o in doc.Objects.OfType<Rhino.DocObjects.CurveObject>())
            {
                // Every curve is named here, the bracket too: F001, F002 and F009.
                o.Attributes.Name = "F" + o.Attributes.GetUserString("NDPartName").Substring(4);
                o.CommitChanges();
            }
            Properties.Settings.Default.partNameAlgoIx = 1;
            return doc;
        }

        [Fact]
        public void AddPartNames_out_of_center_labels_each_name_once()
        {
            var doc = OpenOutOfCenterSection();
            Properties.Settings.Default.setPartInfoLabelInfo = "PartNumber";

            RhinoApp.RunScript("ndAddPartNames all Enter", false);

            // Each name gets exactly one leader: F001 too, though two curves carry it, and also
            // the bracket's F009.
            var texts = doc.Objects.OfType<Rhino.DocObjects.LeaderObject>().Select(o => ((Rhino.Geometry.Leader)o.Geometry).PlainText).OrderBy(t => t);
            Assert.Equal(new[] { "F001", "F002", "F009" }, texts);
            Assert.Empty(doc.Objects.OfType<Rhino.DocObjects.PointObject>());
        }

        [Fact]
        public void AddPartNames_out_of_center_with_only_thickness_skips_each_name_as_it_has_none()
        {
            var doc = OpenOutOfCenterSection();
            Properties.Settings.Default.setPartInfoLabelInfo = "OnlyThickness";
            int before = doc.Objects.Count();
            // Console output goes to a StringWriter for the run and is restored in finally. The
            // command's messages can then be counted, and later output reaches the real console.
            var console = System.Console.Out;
            var log = new System.IO.StringWriter();
            System.Console.SetOut(log);
            try { RhinoApp.RunScript("ndAddPartNames all Enter", false); }
            finally { System.Console.SetOut(console); }

            // No label, frame or helper point is left; the command history tells of each name.
            Assert.Equal(before, doc.Objects.Count());
            // Three lines, one for each of F001, F002 and F009.
            Assert.Equal(3, log.ToString().Split('\n').Count(l => l.Contains("There is no information for label type 'OnlyThickness'")));
        }

        [Fact]
        public void AssemblyManager_creates_the_layout_of_an_assembly()
        {
            var doc = OpenPartsModel();
            // Only plate1 and plate2 carry PartID, so only they get PartType Plate; stiff1 does
            // not.
            foreach (var o in doc.Objects.Where(o => o.Attributes.GetUserString("PartID") != null))
            {
                o.Attributes.SetUserString("PartType", "Plate");
                o.CommitChanges();
            }
            AddBlockProject();
            var form = OpenForm<LanneTo.View.Forms.FormAssemblyManager>("ndAssemblyManager");
            try
            {
                Ui.Find<ComboBox>(form, "cbBlock").SelectedItem = "B1";
                // AS101 in block B1 holds plate1 and plate2.
                AddAssembly(form, "plate1 plate2 Enter", "Floor");
                using (var db = new draftingEntities())
                {
                    void add(string type, string name, object o) => db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = type, Name = name, Data = TestData.Serialize(o) });
                    add("Layer", "NTL_REFERENCE", new Rhino.DocObjects.Layer { Name = "r" });
                    add("Layer", "NTL_DIMENSIONS", new Rhino.DocObjects.Layer { Name = "d" });
                    add("DimensionStyle", "", new Rhino.DocObjects.DimensionStyle { Name = "NTL-DIM-1/25", DimensionScale = 25, TextHeight = 2.5 });
                    add("DimensionStyle", "", new Rhino.DocObjects.DimensionStyle { Name = "NTL-DIM-1/30", DimensionScale = 1, TextHeight = 2.5 });
                    // The A3 horizontal sheet: a border and the title texts the layout fills.
                    var sheet = new Dictionary<Rhino.Geometry.GeometryBase, Rhino.DocObjects.ObjectAttributes>
                    {
                        { new Rhino.Geometry.PolylineCurve(new[] { new Rhino.Geometry.Point3d(0, 0, 0), new Rhino.Geometry.Point3d(420, 0, 0), new Rhino.Geometry.Point3d(420, 297, 0), new Rhino.Geometry.Point3d(0, 297, 0), new Rhino.Geometry.Point3d(0, 0, 0) }), new Rhino.DocObjects.ObjectAttributes { Name = "border" } },
                    };
                    // y starts at 10 and is raised by 6 before each use, so the four title texts
                    // sit at y 16, 22, 28 and 34 at x 300, below the scale text at y 40.
                    double y = 10;
                    foreach (var name in new[] { "Project", "Drawing", "Paper", "DrawnBy" })
                        sheet.Add(new Rhino.Geometry.TextEntity { Text = "<" + name + ">", Plane = new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(300, y += 6, 0), Rhino.Geometry.Vector3d.ZAxis) }, new Rhino.DocObjects.ObjectAttributes { Name = name });
                    sheet.Add(new Rhino.Geometry.TextEntity { Text = "1/25", Plane = new Rhino.Geometry.Plane(new Rhino.Geometry.Point3d(300, 40, 0), Rhino.Geometry.Vector3d.ZAxis) }, new Rhino.DocObjects.ObjectAttributes { Name = "Scale" });
                    // The whole dictionary, with its 420 by 297 border, is stored as one Paper
                    // row.
                    db.Serialized.Add(new Serialized { Name = "A3-YATAY", Standard = "Valvivel", Type = "Paper", Data = TestData.Serialize(sheet) });
                    db.SaveChanges();
                }
                Properties.Settings.Default.assemblyLayoutSize = "A3";
                using (var db = new steelerEntities())
                {
                    int p = db.ProjectList.Single(r => r.ProjectName == "Hull_7").ID;
                    // Each plate weighs 39.25, and its moments are that weight times X 50 or 250,
                    // Y 5 and Z 250. The expected table text follows from these: 39.25 + 39.25 =
                    // 78.50 Kg, and X = (1962.5 + 9812.5) / 78.5 = 150, shown as 0.150 m; Y 5 and
                    // Z 250 likewise become 0.005 m and 0.250 m.
                    db.PartList.Add(new PartList { PartID = "P1", BlockNo = "B1", Thickness = 10, Weight = 39.25, lcgM = 39.25 * 50, tcgM = 39.25 * 5, vcgM = 39.25 * 250, ProjectID = p });
                    db.PartList.Add(new PartList { PartID = "P2", BlockNo = "B1", Thickness = 10, Weight = 39.25, lcgM = 39.25 * 250, tcgM = 39.25 * 5, vcgM = 39.25 * 250, ProjectID = p });
                    db.SaveChanges();
                }
                foreach (ListViewItem item in Ui.Find<ListView>(form, "lvAssemblies").Items) item.Selected = true;

                // Enter takes the layout options as they are, then the camera of the perspective view.
                ClickAndPick(form, "btnCreateLayouts", "Enter\nEnter\n");

                // There is one page, named A3_1, with one detail view.
                Assert.Equal(new[] { "A3_1" }, doc.Views.GetPageViews().Select(p => p.PageName).ToArray());
                Assert.Single(doc.Objects.OfType<Rhino.DocObjects.DetailViewObject>());
                var texts = doc.Objects.OfType<Rhino.DocObjects.TextObject>().Select(o => o.TextGeometry.PlainText).ToList();
                // The sheet's title texts, and the table of the assembly with its weight, centre of gravity and parts.
                Assert.Subset(new HashSet<string>(texts), new HashSet<string> { "Hull_7", "B1_AS101", "A3", "AS101", "Floor", "78.50 Kg \nX:0.150 m, Y:0.005 m, Z:0.250 m", "Floor1", "P2" });
                // The scale text must start with "1/" but no longer read the sheet's 1/25.
                Assert.Contains(texts, t => t.StartsWith("1/") && t != "1/25");
                // The 2D views of the parts are labelled with the parts' names.
                Assert.Equal(new[] { "Floor1", "Floor1", "P2", "P2" }, doc.Objects.OfType<Rhino.DocObjects.LeaderObject>().Select(o => ((Rhino.Geometry.Leader)o.Geometry).PlainText).OrderBy(t => t).ToArray());
                // The layout leaves a document string NDAssemblyBottomY with a value.
                Assert.False(string.IsNullOrEmpty(doc.Strings.GetValue("NDAssemblyBottomY")));
                // The stiffener, hidden while the assembly's parts were drawn, is shown again.
                Assert.DoesNotContain(doc.Objects, o => o.IsHidden);
                // The create button is enabled after the run.
                Assert.True(Ui.Find<Button>(form, "btnCreateLayouts").Enabled);
            }
            finally { CloseAll(); }
        }

        private static void CloseAll()
        {
            // ToList copies the collection first, since each Close removes a form from
            // Application.OpenForms, and changing the collection during the loop would throw.
            foreach (var f in Application.OpenForms.Cast<Form>().ToList())
                f.Close();
        }
    }
}
