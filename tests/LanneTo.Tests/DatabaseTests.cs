/*
 * Tests the database-backed parts of the plug-in: choosing a section system, a project lookup on a
 * missing row, the newer-version notice at load, and the company code lookup. Rows are seeded
 * through the entity contexts before each call. Dialogs are answered by Ui waits registered first,
 * because a modal form blocks the call until it closes. Results are read from the settings and
 * from the message boxes that were caught.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;
using Rhino;
using Xunit;

namespace LanneTo.Tests
{
    public class DatabaseTests
    {
        [Fact]
        public void SelectSectionSystem_lists_the_company_systems_and_saves_the_pick()
        {
            // Host.Open remakes the databases and sets company 1, so the seeded rows below are all
            // that exist.
            Host.Open();
            using (var db = new draftingEntities())
            {
                db.DrawingSystem.Add(new DrawingSystem { Name = "Structure", AddedBy = 1 });
                db.DrawingSystem.Add(new DrawingSystem { Name = "Piping", AddedBy = 1 });
                // This row is added by company 2, and the expected list leaves it out: only
                // company 1's systems are listed, in the order they were added.
                db.DrawingSystem.Add(new DrawingSystem { Name = "Other company", AddedBy = 2 });
                db.SaveChanges();
            }
            string[] listed = null;
            // The wait is registered before RunScript, because the modal form keeps RunScript from
            // returning until the form is closed.
            Ui.WhenShown<FormCombobox>(form =>
            {
                var combo = Ui.Find<ComboBox>(form, "comboBox");
                listed = combo.Items.Cast<string>().ToArray();
                combo.SelectedItem = "Piping";
                Ui.Find<Button>(form, "button").PerformClick();
            });

            RhinoApp.RunScript("ndSelectSectionSystem", false);

            Assert.Equal(new[] { "Structure", "Piping" }, listed);
            Assert.Equal("Piping", Properties.Settings.Default.sectionSystem);
        }

        [Fact]
        public void GetProject_throws_on_a_missing_row()
        {
            // Only the databases are made anew here; no project row 42 exists.
            Host.FreshDatabases();

            // A missing row raises NullReferenceException instead of returning null.
            Assert.Throws<NullReferenceException>(() => repoProject.getProject(42));
        }

        [Fact]
        public void Load_shows_a_newer_version_with_its_notes_until_the_user_declines_it()
        {
            Host.Open();
            using (var db = new draftingEntities())
            {
                // The verbatim Info holds a literal backslash-n, and the assert at 146 expects a
                // real line break in the shown text, so the loader must turn the sequence into a
                // newline.
                db.DraftingParameter.Add(new DraftingParameter { Name = "FixedVersion", Value = "99.1", Info = @"Faster labels\nNew layouts" });
                db.SaveChanges();
            }
            string shown = null;
            // The notice is matched by its "LanneTo" caption, and clicking No declines the
            // version.
            Ui.WhenShown(f => f.Text == "LanneTo", f =>
            {
                shown = Ui.MessageText(f);
                f.Controls.OfType<Button>().Single(b => b.Text == "No").PerformClick();
            });
            string message = "";

            LanneToPlugIn.Instance.Load(ref message);

            Assert.Contains("99.1", shown);
            Assert.Contains("Faster labels\nNew layouts", shown);
            // Declining stores the version, which is what lets the next load skip the notice.
            Assert.Equal("99.1", Properties.Settings.Default.dontShowVersion);
            // The next start finds the declined version and shows nothing.
            LanneToPlugIn.version = "";
            var again = new System.Collections.Generic.List<string>();
            // An empty caption list afterwards proves that no message box appeared.
            Ui.CloseMessageBox(again);
            LanneToPlugIn.Instance.Load(ref message);
            // Drops the wait that never fired, so it cannot close a later test's box.
            Ui.StopWaiting();
            Assert.Empty(again);
        }

        [Fact]
        public void GetCompanyCode_keeps_company_unset_without_a_matching_record()
        {
            Host.FreshDatabases();
            using (var db = new generalEntities())
            {
                // This record names another reference, so no record matches the plug-in's own.
                db.EntityCompanyCode.Add(new EntityCompanyCode { ReferenceID = "other", ReferenceName = "other", ReferenceType = "other", PlugIn = "LanneTo", CompanyID = 7 });
                db.SaveChanges();
            }
            // -1 is set explicitly so the assert can show the lookup left it untouched.
            csDbConfig.CompanyID = -1;
            var shown = new System.Collections.Generic.List<string>();
            // The failed lookup shows one box captioned "LanneTo", which this closes and records.
            Ui.CloseMessageBox(shown);

            repoCompany.getCompanyCode();

            Assert.Equal(-1, csDbConfig.CompanyID);
            Assert.Equal(new[] { "LanneTo" }, shown);
        }
    }
}
