using System.Linq;
using System.Windows.Forms;
using Rhino;
using Xunit;

namespace LanneTo.Tests
{
    public class SceneTests
    {
        private const string ClippingBox =
            "clippingplane 100,0,0 1,0,0 100 100 user:CP=x11 mode=locked\n" +
            "clippingplane 2300,0,0 -1,0,0 100 100 user:CP=x22 mode=locked\n" +
            "clippingplane 0,-900,0 0,1,0 100 100 user:CP=y11 mode=locked\n" +
            "clippingplane 0,900,0 0,-1,0 100 100 user:CP=y22 mode=locked\n" +
            "clippingplane 0,0,-50 0,0,1 100 100 user:CP=z11 mode=locked\n" +
            "clippingplane 0,0,3000 0,0,-1 100 100 user:CP=z22 mode=locked\n";

        [Fact]
        public void SaveScene_stores_the_scene_of_the_clipping_box_and_tags_the_planes()
        {
            var doc = Host.Open(ClippingBox + "line 0,0,0 1000,0,0\n");
            int projectId;
            using (var db = new draftingEntities())
            {
                db.DraftingCompany.Add(new DraftingCompany { ID = 1, Name = "Yard Co" });
                db.DrawingSystem.Add(new DrawingSystem { Name = "Structure", Code = "STR", AddedBy = 1 });
                var p = db.DraftingProject.Add(new DraftingProject { Name = "Hull_7", UiName = "Hull 7", AddedBy = 1, Length = 1, Beam = 1, Draught = 1, Mastori = 1, zMin = 0 });
                db.SaveChanges();
                projectId = p.ID;
            }
            using (var db = new steelerEntities())
            {
                var c = db.SteelerCompany.Add(new SteelerCompany { Name = "Yard Co" });
                db.SaveChanges();
                var p = db.ProjectList.Add(new ProjectList { ProjectName = "Hull_7", CompanyID = c.ID });
                db.SaveChanges();
                db.nsBlock.Add(new nsBlock { Name = "B1", ProjectID = p.ID });
                db.SaveChanges();
            }
            var s = Properties.Settings.Default;
            s.projectDbID = projectId;
            s.projectUiName = "Hull 7";
            s.projectName = "Hull_7";

            RhinoApp.RunScript("ndSaveScene", false);

            var form = Application.OpenForms.OfType<FormSaveScene>().Single();
            Ui.Find<ListBox>(form, "lbView").SelectedItem = "FRONT";
            Ui.Find<ComboBox>(form, "cbBlock").SelectedItem = "B1";
            Ui.CloseMessageBox();
            Ui.Click(form, "btnSave");

            using (var db = new draftingEntities())
            {
                var scene = db.SaveScene.Single();
                Assert.Equal(new object[] { "FRO_100_2300", "Structure, ", "FRONT", projectId, 100.0, 2300.0, -900.0, 900.0, -50.0, 3000.0, "B1" },
                    new object[] { scene.Name, scene.Systems, scene.LookingTo, scene.ProjectID, scene.x1, scene.x2, scene.y1, scene.y2, scene.z1, scene.z2, scene.BlockName });
            }
            Assert.All(doc.Objects.Where(o => o.Attributes.GetUserString("CP") != null), o => Assert.Equal("FRO_100_2300", o.Attributes.GetUserString("STR")));
        }
    }
}
