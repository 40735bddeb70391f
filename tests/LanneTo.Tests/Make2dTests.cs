/*
 * Drives the ndMake2dAuto and ndInsertSections Rhino commands through their forms and checks the
 * files and document objects they leave. Each test opens a document built from the given text
 * lines. It registers a structure project whose make2d path is a temp folder owned by this
 * instance, and adds the standards. For Make2D it also saves a scene whose box matches
 * ClippingBox. Ui.WhenShown handlers are registered before RunScript so they can act on the forms
 * as they appear, and nested handlers catch the dialogs that button clicks open. Dispose puts back
 * the settings captured when the instance was built and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.Geometry;
using Xunit;

namespace LanneTo.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own folder and captures
    /// the settings before it changes them.
    /// </summary>
    public class Make2dTests : IDisposable
    {
        /// <summary>
        /// Six locked planes in inward-facing pairs bound x 100..2300, y -900..900 and z -50..3000,
        /// the same box the tests pass to AddScene for FRO_100_2300.
        /// </summary>
        internal const string ClippingBox =
            "clippingplane 100,0,0 1,0,0 100 100 user:CP=x11 mode=locked\n" +
            "clippingplane 2300,0,0 -1,0,0 100 100 user:CP=x22 mode=locked\n" +
            "clippingplane 0,-900,0 0,1,0 100 100 user:CP=y11 mode=locked\n" +
            "clippingplane 0,900,0 0,-1,0 100 100 user:CP=y22 mode=locked\n" +
            "clippingplane 0,0,-50 0,0,1 100 100 user:CP=z11 mode=locked\n" +
            "clippingplane 0,0,3000 0,0,-1 100 100 user:CP=z22 mode=locked\n";

        /// <summary>A plate edge inside the FRO_100_2300 scene's box and one far outside it.</summary>
        private const string Model =
            "layer STRUCTURE::Plates color=Blue\n" +
            "polyline 500,-500,0 500,500,0 500,500,1000 layer=STRUCTURE::Plates name=web\n" +
            "line 9000,0,0 9000,0,1000 layer=STRUCTURE::Plates name=far\n";

        /// <summary>
        /// The "N" format gives a GUID without hyphens, so parallel or repeated runs never share a
        /// folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lanneto-make2d-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These four values are read before any test writes the settings, and Dispose writes them
        /// back.
        /// </summary>
        private readonly string configuration = Properties.Settings.Default.configuration;
        private readonly string make2dPath = Properties.Settings.Default.make2dPath;
        private readonly double length = Properties.Settings.Default.Length, beam = Properties.Settings.Default.Beam;

        public void Dispose()
        {
            Properties.Settings.Default.configuration = configuration;
            Properties.Settings.Default.make2dPath = make2dPath;
            Properties.Settings.Default.Length = length;
            Properties.Settings.Default.Beam = beam;
            // The command or AddSectionsFolder may have created the folder, so it is removed with
            // everything under it.
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void Make2dAuto_exports_the_ticked_scene_projected_onto_its_view()
        {
            var doc = Host.Open(ClippingBox + Model);
            int projectId = AddStructureProject();
            TestData.AddStandards();
            // The scene's bounds repeat the ClippingBox planes.
            AddScene(projectId, "FRO_100_2300", 100, 2300, -900, 900, -50, 3000);
            var captions = new List<string>();

            Make2dAuto(captions);

            // Exactly one message box came up, the one closed while the scale diagram was placed.
            Assert.Equal(new[] { "LanneTo" }, captions);
            // The document is left as it was: no projections, scale diagram or clipping planes.
            Assert.Equal(new[] { "far", "web" }, doc.Objects.Select(o => o.Attributes.Name).OrderBy(n => n));
            // The export lands under make2dPath in a project folder and a system folder, named
            // after the scene.
            var file = Path.Combine(folder, "Hull_7", "Structure", "FRO_100_2300.3dm");
            // On failure the message lists every file that was written, to show where the export
            // went instead.
            Assert.True(File.Exists(file), "no " + file + " among " + string.Join(", ", Directory.GetFiles(folder, "*", SearchOption.AllDirectories)));
            // Opening the export replaces the active document, so the checks below read
            // RhinoDoc.ActiveDoc rather than doc.
            RhinoApp.RunScript("_-Open \"" + file + "\" _Enter", false);
            var curves = RhinoDoc.ActiveDoc.Objects.Where(o => o.Geometry is Curve).ToList();
            // Looking forward (the left view): model -Y is drawing X, model Z is drawing Y.
            var web = curves.Single(o => o.Attributes.Name == "web");
            // Trace for the web: model (500,-500,0) gives drawing (500,0,0), (500,500,0) gives
            // (-500,0,0) and (500,500,1000) gives (-500,1000,0); model X drops out.
            Assert.Equal(new[] { new Point3d(500, 0, 0), new Point3d(-500, 0, 0), new Point3d(-500, 1000, 0) },
                Points((Curve)web.Geometry));
            Assert.StartsWith("Make2D::Visible::Curves::STRUCTURE::Plates", RhinoDoc.ActiveDoc.Layers[web.Attributes.LayerIndex].FullPath);
            // The far line at x = 9000 lies outside the 100..2300 box, so it is clipped away.
            Assert.DoesNotContain(curves, o => o.Attributes.Name == "far");
            // The scene's scale diagram goes with it, its section text in the 1/25 style.
            Assert.Contains(curves, o => o.Attributes.GetUserString("NDDrawingObjectType") == "CenterLine");
            // The tuple is the dimension style name and the text's dimension scale, as read by
            // StyleAndScale.
            Assert.Equal(("NTL-DIM-1/25", 25.0), StyleAndScale(RhinoDoc.ActiveDoc, "SECTION"));
        }

        /// <summary>ndMake2dAuto on the first view of the first system, its scale diagram placed as shown.</summary>
        internal static void Make2dAuto(List<string> captions = null)
        {
            // Order matters: the system and the first view are picked, and the diagram handler is
            // registered before btnMake2D, because that click opens the scale diagram form.
            Ui.WhenShown<FormSceneMonitor>(form =>
            {
                Ui.Find<ListView>(form, "lvSystems").Items[0].Selected = true;
                Ui.Find<ListView>(form, "lvView").Items[0].Checked = true;
                Ui.WhenShown<FormGetScaleDiagram>(diagram =>
                {
                    // The message-box closer is set up before btnPlace, since placing shows a
                    // message whose caption goes into captions.
                    Ui.CloseMessageBox(captions);
                    Ui.Click(diagram, "btnPlace");
                });
                Ui.Click(form, "btnMake2D");
            });
            // The handlers above must already be registered when the command starts, because its
            // forms are shown during this call.
            RhinoApp.RunScript("ndMake2dAuto", false);
        }

        [Fact]
        public void Make2dAuto_asks_for_one_system_and_ends_without_files_when_the_monitor_is_closed()
        {
            var doc = Host.Open(ClippingBox + Model);
            int projectId = AddStructureProject();
            TestData.AddStandards();
            AddScene(projectId, "FRO_100_2300", 100, 2300, -900, 900, -50, 3000);
            var messages = new List<string>();
            Ui.WhenShown<FormSceneMonitor>(form =>
            {
                // Every view is ticked but no system is selected.
                Ui.Find<ListView>(form, "lvView").Items.Cast<ListViewItem>().ToList().ForEach(i => i.Checked = true);
                // Any form from the Windows Forms assembly is taken as the message box, as opposed
                // to the plugin's own forms.
                Ui.WhenShown(f => f.GetType().Assembly == typeof(Form).Assembly, box =>
                {
                    messages.Add(Ui.MessageText(box));
                    box.Close();
                    // After the warning the monitor is still open; closing it is what ends the
                    // command.
                    Assert.True(form.Visible);
                    form.Close();
                });
                Ui.Click(form, "btnMake2D");
            });

            RhinoApp.RunScript("ndMake2dAuto", false);

            Assert.Equal(new[] { "Please select a system!" }, messages);
            Assert.Empty(Directory.GetFiles(folder, "*.3dm", SearchOption.AllDirectories));
            // Ending without a system removes the clipping planes and leaves the model as it was.
            Assert.Equal(new[] { "far", "web" }, doc.Objects.Select(o => o.Attributes.Name).OrderBy(n => n));
        }

        [Fact]
        public void Make2dAuto_writes_nothing_when_the_scale_diagram_is_closed_unplaced()
        {
            var doc = Host.Open(ClippingBox + Model);
            int projectId = AddStructureProject();
            TestData.AddStandards();
            AddScene(projectId, "FRO_100_2300", 100, 2300, -900, 900, -50, 3000);
            Ui.WhenShown<FormSceneMonitor>(form =>
            {
                Ui.Find<ListView>(form, "lvSystems").Items[0].Selected = true;
                Ui.Find<ListView>(form, "lvView").Items[0].Checked = true;
                // Closing the diagram form without pressing btnPlace abandons the export.
                Ui.WhenShown<FormGetScaleDiagram>(diagram => diagram.Close());
                Ui.Click(form, "btnMake2D");
            });

            RhinoApp.RunScript("ndMake2dAuto", false);

            Assert.Empty(Directory.GetFiles(folder, "*.3dm", SearchOption.AllDirectories));
            // The clipping planes the document was opened with are gone once the command ends.
            Assert.DoesNotContain(doc.Objects, o => o.Geometry is ClippingPlaneSurface);
            Assert.Contains(doc.Objects, o => o.Attributes.Name == "web");
        }

        [Fact]
        public void Make2dAuto_without_the_clipping_planes_of_the_clipper_tells_to_enable_them()
        {
            // The document has no clipping planes this time.
            var doc = Host.Open(Model);
            int projectId = AddStructureProject();
            TestData.AddStandards();
            AddScene(projectId, "FRO_100_2300", 100, 2300, -900, 900, -50, 3000);
            var messages = new List<string>();
            Ui.WhenShown<FormSceneMonitor>(form =>
            {
                Ui.Find<ListView>(form, "lvSystems").Items[0].Selected = true;
                Ui.Find<ListView>(form, "lvView").Items[0].Checked = true;
                Ui.WhenShown(f => f.GetType().Assembly == typeof(Form).Assembly, box => { messages.Add(Ui.MessageText(box)); box.Close(); });
                Ui.Click(form, "btnMake2D");
            });

            RhinoApp.RunScript("ndMake2dAuto", false);

            Assert.Equal(new[] { "Please reactive and disable 'Enable CP' checkbox on ValvivelClipper window!" }, messages);
            Assert.Empty(Directory.GetFiles(folder, "*.3dm", SearchOption.AllDirectories));
            // No SECTION text was added to the model.
            Assert.DoesNotContain(doc.Objects, o => o.Attributes.Name == "SECTION");
        }

        [Fact]
        public void InsertSections_places_the_ticked_section_file_in_the_frame_row_with_its_letter()
        {
            var doc = Host.Open();
            var sections = AddSectionsFolder();
            // Half of this beam, 4625, is the half-length of the section line checked below.
            Properties.Settings.Default.Beam = 9250;
            // The section file is already projected: one dimension style, the web in drawing
            // coordinates and its SECTION text.
            File.WriteAllText(Path.Combine(sections, "FRO_100_2300.3dm"), "dimstyle NTL-DIM-1/25 2.5 25\n" +
                "polyline 500,0,0 -500,0,0 -500,1000,0 layer=Make2D::Visible::Curves::STRUCTURE::Plates name=web user:VIEW=FRO_100_2300\n" +
                "text 0,1450,0 \"FRO_100_2300 VIEW\" 4 style=NTL-DIM-1/25 scale=25 name=SECTION\n");

            Assert.Equal(new[] { "FRO_100_2300.3dm" }, InsertSections());

            // The drawing's lower left corner goes to the first place of the frame row.
            var web = doc.Objects.Single(o => o.Attributes.Name == "web");
            // The file's lower left is (-500,0), so the shift to (0,12000) is (500,12000): (500,0)
            // becomes (1000,12000) and (-500,1000) becomes (0,13000).
            Assert.Equal(new[] { new Point3d(1000, 12000, 0), new Point3d(0, 12000, 0), new Point3d(0, 13000, 0) }, Points((Curve)web.Geometry));
            Assert.Equal("frame0", web.Attributes.GetUserString("insertGroup"));
            // Its section line, letter A, stands at the scene's X in the line row (Length + 30000 up).
            var letterLines = doc.Objects.Where(o => o.Attributes.GetUserString("NDSectionLineLetter") == "A" && o.Geometry is Curve).ToList();
            Assert.NotEmpty(letterLines);
            // With Length 10000 from AddSectionsFolder, the row is at 10000 + 30000 = 40000, and
            // the line spans ±4625 around it at x = 100.
            Assert.Contains(letterLines, o => Points((Curve)o.Geometry).SequenceEqual(new[] { new Point3d(100, 40000 - 4625, 0), new Point3d(100, 40000 + 4625, 0) }));
            Assert.Equal(new[] { "1", "30000" }, new[] { doc.Strings.GetValue("kesitno"), doc.Strings.GetValue("movex") });
            // Saved and opened again, the drawing keeps its section text's style and scale (the view's scale).
            var drawing = Path.Combine(folder, "drawing.3dm");
            // Saving and reopening checks that the text keeps its style and scale in the written
            // file, not only in memory.
            RhinoApp.RunScript("-_Save \"" + drawing + "\"", false);
            RhinoApp.RunScript("-_Open \"" + drawing + "\"", false);
            Assert.Equal(("NTL-DIM-1/25", 25.0), StyleAndScale(RhinoDoc.ActiveDoc, "SECTION"));
        }

        [Fact]
        public void InsertSections_letters_a_PS_file_in_the_port_column_and_saves_the_letter_index()
        {
            var doc = Host.Open();
            var sections = AddSectionsFolder();
            // Four names with different prefixes, each written as its own section file.
            var names = new[] { "FR_5", "CL_0", "PS_100_2300", "Z_3000" };
            foreach (var name in names)
                File.WriteAllText(Path.Combine(sections, name + ".3dm"), "polyline 0,0,0 100,0,0 100,100,0 name=" + name + "\n" +
                    "text 0,150,0 \"" + name + " VIEW\" 4 name=SECTION\n");

            // All four listed files are ticked and inserted together.
            Assert.Equal(4, InsertSections(all: true).Length);

            Assert.All(names, name => Assert.Contains(doc.Objects, o => o.Attributes.Name == name));
            // CL_0 takes the port column's first place, and the PS file the next one down.
            var ps = doc.Objects.Single(o => o.Attributes.Name == "PS_100_2300");
            // The PS file goes to the side1 group with its lower left at (40000,-60000).
            Assert.Equal(("side1", new Point3d(40000, -60000, 0)), (ps.Attributes.GetUserString("insertGroup"), ps.Geometry.GetBoundingBox(true).Min));
            Assert.Contains(doc.Objects, o => o.Attributes.GetUserString("NDSectionLineLetter") == "A" && o is Rhino.DocObjects.TextObject t && t.TextGeometry.Text == "A");
            Assert.Equal("1", doc.Strings.GetValue("kesitno"));
        }

        /// <summary>The structure project's section folder, with the standards and a 10000 long ship; gives its path.</summary>
        private string AddSectionsFolder()
        {
            // Sets the configuration and make2d path to this test's folder before the standards
            // are added.
            AddStructureProject();
            TestData.AddStandards();
            Properties.Settings.Default.Length = 10000;
            // CreateDirectory returns the folder's DirectoryInfo, whose FullName is the path the
            // section files are written to.
            return Directory.CreateDirectory(Path.Combine(folder, "Hull_7", "Structure")).FullName;
        }

        /// <summary>ndInsertSections of the first section file its form lists, or of all; gives the files listed.</summary>
        internal static string[] InsertSections(bool all = false)
        {
            // Stays null if the form never appears, since only the handler fills it.
            string[] listed = null;
            Ui.WhenShown<FormInsertSections>(form =>
            {
                var files = Ui.Find<CheckedListBox>(form, "clb");
                listed = files.Items.Cast<string>().ToArray();
                // Ticks only the first item unless all is set, in which case every listed item is
                // ticked.
                for (int i = 0; i < (all ? listed.Length : 1); i++)
                    files.SetItemChecked(i, true);
                Ui.Click(form, "btnDone");
            });
            RhinoApp.RunScript("ndInsertSections", false);
            return listed;
        }

        /// <summary>
        /// Single throws unless exactly one object has the name, and the cast fails unless that
        /// object is text; the scale is the text's own DimensionScale.
        /// </summary>
        private static (string, double) StyleAndScale(RhinoDoc doc, string name)
        {
            var text = ((Rhino.DocObjects.TextObject)doc.Objects.Single(o => o.Name == name)).TextGeometry;
            return (doc.DimStyles.Single(s => s.Id == text.DimensionStyleId).Name, text.DimensionScale);
        }

        /// <summary>The text of a message box (Mono's message box form keeps it in a field).</summary>
        private static Point3d[] Points(Curve curve)
        {
            // Every checked curve must be a polyline; its points are rounded to six decimals so
            // exact Point3d equality holds after floating-point transforms.
            Assert.True(curve.TryGetPolyline(out Polyline polyline));
            return polyline.Select(p => new Point3d(Math.Round(p.X, 6), Math.Round(p.Y, 6), Math.Round(p.Z, 6))).ToArray();
        }

        /// <summary>
        /// Uses this test's folder as the make2d path.
        /// </summary>
        private int AddStructureProject() => AddStructureProject(folder);

        internal static int AddStructureProject(string folder)
        {
            // One system, Structure with code STR, and block B1, which AddScene reuses.
            int projectId = TestData.AddProject(new[] { ("Structure", "STR") }, "B1");
            Properties.Settings.Default.configuration = "Steeler";
            Properties.Settings.Default.make2dPath = folder;
            return projectId;
        }

        /// <summary>
        /// The name needs at least three characters, since its first three become LookingTo, for
        /// example "FRO" from "FRO_100_2300"; Systems keeps its trailing separator.
        /// </summary>
        internal static void AddScene(int projectId, string name, double x1, double x2, double y1, double y2, double z1, double z2)
        {
            using (var db = new draftingEntities())
            {
                db.SaveScene.Add(new SaveScene { Name = name, Systems = "Structure, ", LookingTo = name.Substring(0, 3), ProjectID = projectId, Date = DateTime.Now, x1 = x1, x2 = x2, y1 = y1, y2 = y2, z1 = z1, z2 = z2, BlockName = "B1" });
                db.SaveChanges();
            }
        }
    }
}
