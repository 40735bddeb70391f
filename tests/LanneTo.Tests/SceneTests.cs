/*
 * Drives the scene commands through RhinoApp.RunScript, works their forms by control name, then
 * checks what landed in the drafting database and the Rhino document. One test saves a scene from
 * a clipping box. The other stores a scene row and picks it in the monitor, expecting the clipping
 * planes and their document strings to take its bounds.
 */
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Xunit;

namespace LanneTo.Tests
{
    public class SceneTests
    {
        private const string ClippingBox = Make2dTests.ClippingBox;

        [Fact]
        public void SaveScene_stores_the_scene_of_the_clipping_box_and_tags_the_planes()
        {
            var doc = Host.Open(ClippingBox + "line 0,0,0 1000,0,0\n");
            int projectId = AddStructureProject();

            RhinoApp.RunScript("ndSaveScene", false);

            var form = Application.OpenForms.OfType<FormSaveScene>().Single();
            Ui.Find<ListBox>(form, "lbView").SelectedItem = "FRONT";
            Ui.Find<ComboBox>(form, "cbBlock").SelectedItem = "B1";
            Ui.CloseMessageBox();
            Ui.Click(form, "btnSave");

            using (var db = new draftingEntities())
            {
                var scene = db.SaveScene.Single();
                // Comparing two object arrays reports every scene field in a single failure; the
                // bounds are x1..z2 in order.
                Assert.Equal(new object[] { "FRO_100_2300", "Structure, ", "FRONT", projectId, 100.0, 2300.0, -900.0, 900.0, -50.0, 3000.0, "B1" },
                    new object[] { scene.Name, scene.Systems, scene.LookingTo, scene.ProjectID, scene.x1, scene.x2, scene.y1, scene.y2, scene.z1, scene.z2, scene.BlockName });
            }
            // Only objects carrying a CP user string are checked, and each must now carry the
            // scene name under STR.
            Assert.All(doc.Objects.Where(o => o.Attributes.GetUserString("CP") != null), o => Assert.Equal("FRO_100_2300", o.Attributes.GetUserString("STR")));
        }

        /// <summary>Company 1's selected project Hull 7 with the Structure system and steeler block B1; returns its ID.</summary>
        private static int AddStructureProject() => TestData.AddProject(new[] { ("Structure", "STR") }, "B1");

        [Fact]
        public void SceneMonitor_moves_the_clipping_planes_to_the_picked_scene()
        {
            // Only the six cpp document strings exist here, at 0 and 10; the assertions below
            // expect the picked scene's bounds in their place.
            var doc = Host.Open("string cppx11 0\nstring cppx22 10\nstring cppy11 0\nstring cppy22 10\nstring cppz11 0\nstring cppz22 10\n");
            int projectId = AddStructureProject();
            using (var db = new draftingEntities())
            {
                db.SaveScene.Add(new SaveScene { Name = "TOP_2000_500", Systems = "Structure, ", LookingTo = "TOP", ProjectID = projectId, Date = System.DateTime.Now, x1 = 100, x2 = 2300, y1 = -900, y2 = 900, z1 = 500, z2 = 2000, BlockName = "B1" });
                db.SaveChanges();
            }

            RhinoApp.RunScript("ndSceneMonitor", false);

            var form = Application.OpenForms.OfType<FormSceneMonitor>().Single();
            // Choosing the first system is what fills lvView, which must then list exactly the one
            // stored scene.
            Ui.Find<ListView>(form, "lvSystems").Items[0].Selected = true;
            var scenes = Ui.Find<ListView>(form, "lvView");
            Assert.Equal("TOP_2000_500", scenes.Items.Cast<ListViewItem>().Single().Text);
            scenes.Items[0].Selected = true;
            form.Close();

            // Finds the single object tagged CP=cp, hidden ones included, and reads one coordinate
            // of its box; x11 should give Min.X = 100.
            double at(string cp, System.Func<Rhino.Geometry.BoundingBox, double> coordinate) =>
                coordinate(doc.Objects.FindByUserString("CP", cp, true, true, true, new Rhino.DocObjects.ObjectEnumeratorSettings { HiddenObjects = true }).Single().Geometry.GetBoundingBox(true));
            Assert.Equal(new[] { 100.0, 2300.0, -900.0, 900.0, 500.0, 2000.0 },
                new[] { at("x11", b => b.Min.X), at("x22", b => b.Max.X), at("y11", b => b.Min.Y), at("y22", b => b.Max.Y), at("z11", b => b.Min.Z), at("z22", b => b.Max.Z) });
            // The document string follows the plane, so cppz22 becomes z2 = 2000.
            Assert.Equal("2000", doc.Strings.GetValue("cppz22"));
        }
    }
}
