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

        private static string[] Rows(ListView list) =>
            list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();

        private static T OpenForm<T>(string command) where T : Form
        {
            RhinoApp.RunScript(command, false);
            return Application.OpenForms.OfType<T>().Single();
        }

        [Fact]
        public void LibraryManager_adds_and_deletes_the_company_drawing_systems_and_types()
        {
            Host.Open();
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
                Ui.Find<CheckBox>(form, "chkRINA").Checked = true;
                Ui.Click(form, "btnAddType");

                var systems = Ui.Find<ListView>(form, "lvSystems");
                var types = Ui.Find<ListView>(form, "lvTypes");
                Assert.Equal(new[] { "Structure|STR" }, Rows(systems));
                Assert.Equal(new[] { "100|Hull|110|Shell expansion|Motor|No|Yes|No" }, Rows(types));
                using (var db = new draftingEntities())
                {
                    var t = db.DrawingType.Single(r => r.AddedBy == 1);
                    Assert.Equal(new object[] { "Shell expansion", 110, 100, "Hull", "Motor", false, true, false }, new object[] { t.Name, t.Number, t.ParentNumber, t.ParentName, t.YachtType, t.CE, t.RINA, t.BV });
                    Assert.Equal("STR", db.DrawingSystem.Single(r => r.AddedBy == 1).Code);
                }

                systems.Items[0].Selected = true;
                AnswerYes();
                Ui.Click(form, "btnDeleteSystem");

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
                var captions = new List<string>();
                Ui.Type(form, "tbTypeName", "Deck plan");
                Ui.Type(form, "tbTypeNumber", "ten");
                Ui.Type(form, "tbTypeParentNumber", "1");
                Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnAddType");
                Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnDeleteType");

                Assert.Equal(2, captions.Count);
                using (var db = new draftingEntities())
                    Assert.Empty(db.DrawingType);
            }
            finally { form.Close(); }
        }
    }
}
