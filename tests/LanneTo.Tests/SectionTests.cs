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
    public class SectionTests : IDisposable
    {
        /// <summary>A box plate across X = 1200, a vertical stiffener line crossing it and a line far aft.</summary>
        private const string Model =
            "layer STRUCTURE::Plates color=Blue\n" +
            "box 1000,-500,0 1400,500,800 layer=STRUCTURE::Plates name=plate\n" +
            "line 0,200,300 2000,200,300 layer=STRUCTURE::Plates name=long user:PLK=1\n" +
            "line 9000,0,0 9000,0,1000 layer=STRUCTURE::Plates name=far\n";

        private readonly string folder = Path.Combine(Path.GetTempPath(), "lanneto-section-" + Guid.NewGuid().ToString("N"));
        private readonly Dictionary<string, object> saved = new Dictionary<string, object>();
        private static readonly string[] Keep = { "configuration", "make2dPath", "Length", "Beam", "framePositions", "sectionSystem", "projectName", "projectUiName", "projectDbID" };

        public SectionTests()
        {
            foreach (var k in Keep) saved[k] = Properties.Settings.Default[k];
        }

        public void Dispose()
        {
            foreach (var k in Keep) Properties.Settings.Default[k] = saved[k];
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        [Fact]
        public void SaveSection_cuts_the_model_at_the_frame_and_exports_it_flat_by_frame_name()
        {
            var doc = Host.Open(Model);
            AddStructureProject();
            TestData.AddStandards();
            Properties.Settings.Default.framePositions = "#0_0#1_600#2_1200#3_1800";
            Properties.Settings.Default.sectionSystem = "Main Deck";
            Ui.WhenShown<FormGetScaleDiagram>(diagram => { Ui.CloseMessageBox(); Ui.Click(diagram, "btnPlace"); });

            RhinoApp.RunScript("ndSaveSection 1200,-100,0 1200,100,0", false);

            // The document keeps only the model: cuts and the scale diagram are removed.
            Assert.Equal(new[] { "far", "long", "plate" }, doc.Objects.Select(o => o.Attributes.Name).OrderBy(n => n));
            var file = Path.Combine(folder, "Hull_7", "Main_Deck", "FR2.3dm");
            Assert.True(File.Exists(file), "no " + file + " among " + string.Join(", ", Directory.GetFiles(folder, "*", SearchOption.AllDirectories)));
            RhinoApp.RunScript("_-Open \"" + file + "\" _Enter", false);
            var objs = RhinoDoc.ActiveDoc.Objects.ToList();
            // The plate's cut is its rectangle at X = 1200, laid on XY looking forward: -Y is X, Z is Y.
            var plate = objs.Single(o => o.Attributes.Name == "plate");
            Assert.Equal(new[] { -500.0, 500.0, 0.0, 800.0 }, Box(((Curve)plate.Geometry).GetBoundingBox(true)));
            // The line crossing the plane leaves one point, without the part's user strings.
            var point = objs.Single(o => o.Attributes.Name == "long");
            Assert.Equal(new Point3d(-200, 300, 0), Round(((Rhino.Geometry.Point)point.Geometry).Location));
            Assert.Null(point.Attributes.GetUserString("PLK"));
            Assert.DoesNotContain(objs, o => o.Attributes.Name == "far");
            Assert.Contains("#LanneToDataStart#", RhinoDoc.ActiveDoc.Notes ?? "");
        }

        [Fact]
        public void GetAllSections_saves_a_frame_section_for_each_generated_x_position()
        {
            var doc = Host.Open(Model);
            AddStructureProject();
            TestData.AddStandards();
            Properties.Settings.Default.framePositions = "#0_0#1_600#2_1200#3_1800";
            Properties.Settings.Default.sectionSystem = "Main Deck";

            RhinoApp.RunScript("ndGetAllSections", false);

            // The picker stays open after the command; it lists the company's systems, the saved one chosen.
            var form = Application.OpenForms.OfType<FormGetAllSections>().Single();
            Assert.Equal("Main Deck", Ui.Find<ComboBox>(form, "cbSecSys").Text);
            Ui.Type(form, "tbStartX", "600");
            Ui.Type(form, "tbSpaceX", "600");
            Ui.Type(form, "tbSecnumX", "1");
            Ui.Click(form, "btnGenXframes");
            Assert.Equal(new[] { "600", "1200" }, Ui.Find<DataGridView>(form, "dgvXSecs").Rows.Cast<DataGridViewRow>()
                .Where(r => !r.IsNewRow).Select(r => r.Cells["Position"].Value.ToString()));
            Ui.Find<CheckBox>(form, "cbGetXSecs").Checked = true;
            Ui.WhenShown<FormGetScaleDiagram>(diagram => { Ui.CloseMessageBox(); Ui.Click(diagram, "btnPlace"); });
            Ui.Click(form, "btnGetSections");

            Assert.False(form.Visible);
            Assert.Equal(new[] { "far", "long", "plate" }, doc.Objects.Select(o => o.Attributes.Name).OrderBy(n => n));
            var dir = Path.Combine(folder, "Hull_7", "Main_Deck");
            Assert.Equal(new[] { "FR1.3dm", "FR2.3dm" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
            // Only the Breps are cut: at frame 1 (X = 600) the plate is missed, at frame 2 its
            // rectangle is drawn on the plate's layer, beside the frame's scale diagram.
            RhinoApp.RunScript("_-Open \"" + Path.Combine(dir, "FR2.3dm") + "\" _Enter", false);
            var cut = OnLayer("STRUCTURE::Plates");
            Assert.Single(cut);
            Assert.Equal(new[] { -500.0, 500.0, 0.0, 800.0 }, Box(((Curve)cut[0].Geometry).GetBoundingBox(true)));
            Assert.Contains(RhinoDoc.ActiveDoc.Objects, o => o.Attributes.Name == "SECTION" && ((TextEntity)o.Geometry).PlainText == "FR2");
            RhinoApp.RunScript("_-Open \"" + Path.Combine(dir, "FR1.3dm") + "\" _Enter", false);
            Assert.Empty(OnLayer("STRUCTURE::Plates"));
        }

        [Fact]
        public void GetPartSections_isometric_single_part_exports_the_part_projected_on_top_view()
        {
            var doc = Host.Open(Model);
            AddStructureProject();
            var s = Properties.Settings.Default;
            string type = s.getPartSectionsType, camera = s.getPartSectionsIsometricCameraView;
            try
            {
                s.getPartSectionsType = "Isometric";
                s.getPartSectionsIsometricCameraView = "SinglePart";

                RhinoApp.RunScript("ndGetPartSections plate Enter", false);
                RhinoApp.RunScript("ndGetPartSections plate Enter", false);

                // The custom views of the Structure system in its own folder, numbered on; the model is left as it was.
                var files = Directory.GetFiles(Path.Combine(folder, "Hull_7", "Structure")).OrderBy(f => f).ToArray();
                Assert.Equal(new[] { "ISO_CUSTOM_1.3dm", "ISO_CUSTOM_2.3dm" }, files.Select(Path.GetFileName));
                var file = files[0];
                Assert.Equal(new[] { "far", "long", "plate" }, doc.Objects.Select(o => o.Attributes.Name).OrderBy(n => n));
                Assert.All(doc.Objects, o => Assert.Equal(Rhino.DocObjects.ObjectMode.Normal, o.Attributes.Mode));
                // The part alone, seen from the top: its 400 x 1000 outline on the Make2D layer.
                RhinoApp.RunScript("_-Open \"" + file + "\" _Enter", false);
                var outline = OnLayer("Make2D::Visible::Curves::STRUCTURE::Plates");
                Assert.All(outline, o => Assert.Equal("plate", o.Attributes.Name));
                var box = BoundingBox.Empty;
                foreach (var o in outline) box.Union(((Curve)o.Geometry).GetBoundingBox(true));
                Assert.Equal(new[] { 1000.0, 1400.0, -500.0, 500.0 }, Box(box));
                Assert.DoesNotContain(RhinoDoc.ActiveDoc.Objects, o => o.Attributes.Name == "far" || o.Attributes.Name == "long");
            }
            finally
            {
                s.getPartSectionsType = type;
                s.getPartSectionsIsometricCameraView = camera;
            }
        }

        [Fact]
        public void UpdateDrawings_rebuilds_an_exported_part_section_from_its_notes_on_the_revised_model()
        {
            const string model = "layer STRUCTURE::Plates\nlayer STRUCTURE::Frames\n" +
                "box 1000,-500,0 1400,500,{0} layer=STRUCTURE::Plates name=plate user:PartID=B1-101 user:PartType=Plate user:Project=Hull_7\n" +
                "brep face 1200,-500,0 1200,500,0 1200,500,800 1200,-500,800 layer=STRUCTURE::Frames name=frame user:PartID=B1-201 user:PartType=Curve user:Project=Hull_7\n";
            Host.Open(string.Format(model, 800));
            AddStructureProject();
            TestData.AddStandards();
            AddSteelerParts();
            var s = Properties.Settings.Default;
            s.framePositions = "#0_0#1_600#2_1200#3_1800";
            s.getPartSectionsType = "Section";
            s.getPartSectionsSectionType = "Auto";
            s.getPartSectionsAddPartProjections = "No";
            Ui.WhenShown<FormGetScaleDiagram>(diagram => Ui.Click(diagram, "btnPlace"));
            RhinoApp.RunScript("ndGetPartSections plate Enter frame Enter", false);
            var dir = Path.Combine(folder, "Hull_7", "Structure");
            var revised = Path.Combine(folder, "revised.3dm");
            File.WriteAllText(revised, string.Format(model, 1000));
            RhinoApp.RunScript("_-Open \"" + revised + "\" _Enter", false);
            var listed = new List<string>();
            Ui.WhenShown<FormSelectDrawings>(form =>
            {
                Ui.Type(form, "tbPath", dir);
                var list = Ui.Find<CheckedListBox>(form, "clbDrawings");
                listed.AddRange(list.Items.Cast<string>());
                list.SetItemChecked(0, true);
                Ui.Click(form, "btnUpdate");
            });

            RhinoApp.RunScript("ndUpdateDrawings", false);

            Assert.Equal(new[] { "FR2.3dm" }, listed);
            // The model keeps its parts, shown, and none of the cut copies.
            Assert.Equal(new[] { "frame", "plate" }, RhinoDoc.ActiveDoc.Objects.Select(o => o.Attributes.Name).OrderBy(n => n));
            Assert.All(RhinoDoc.ActiveDoc.Objects, o => Assert.Equal(Rhino.DocObjects.ObjectMode.Normal, o.Attributes.Mode));
            // The parts named in the drawing's notes are cut again at the frame: the plate now 1000 high.
            RhinoApp.RunScript("_-Open \"" + Path.Combine(dir, "FR2.3dm") + "\" _Enter", false);
            var cut = OnLayer("STRUCTURE::Plates");
            Assert.Equal("B1-101", cut.Single().Attributes.Name);
            Assert.Equal(new[] { -500.0, 500.0, 0.0, 1000.0 }, Box(((Curve)cut[0].Geometry).GetBoundingBox(true)));
            Assert.Contains("PartIDs=B1-101~", RhinoDoc.ActiveDoc.Notes);
        }

        /// <summary>Steeler-defined parts: a deck (its surface in the steeler database) and a frame
        /// web at X = 1200 (its outline there), with the deck's flat bar named L7 in the database.</summary>
        private const string Defined =
            "layer STRUCTURE::Decks\nlayer STRUCTURE::Frames\nlayer STRUCTURE::FB-100x10\n" +
            "box 0,-500,800 2400,500,810 layer=STRUCTURE::Decks name=deck user:PartID=B1-101 user:PartType=Plate user:Project=Hull_7 user:Thickness=10 user:Material=AH36\n" +
            "box 1195,-500,0 1205,500,800 layer=STRUCTURE::Frames name=frame user:PartID=B1-201 user:PartType=Curve user:Project=Hull_7 user:Thickness=8 user:Material=AH36\n" +
            "box 0,195,710 2400,205,800 layer=STRUCTURE::FB-100x10 name=stf user:StiffenerID=1\n";

        [Fact]
        public void GetPartSections_scene_exports_the_parts_seen_square_to_each_reference_plate()
        {
            OpenDefined();

            RhinoApp.RunScript("ndGetPartSections Type deck frame Enter deck Enter", false);

            // The deck's surface lies in Z: a top scene over its thickness and the padding (50).
            var parts = OpenExported("TOP_750_860.3dm");
            Assert.Contains("Type=Scene~#~", RhinoDoc.ActiveDoc.Notes);
            Assert.Contains("PlanarRefPartID=B1-101~#~PartIDs=B1-101,B1-201~#~", RhinoDoc.ActiveDoc.Notes);
            Assert.Equal(new[] { 0.0, 2400.0, -500.0, 500.0 }, Box(parts["Decks"]));
            Assert.Equal(new[] { 1195.0, 1205.0, -500.0, 500.0 }, Box(parts["Frames"]));
        }

        [Fact]
        public void GetPartSections_manual_curve_cuts_the_parts_under_the_drawn_line_and_labels_them_from_steeler()
        {
            OpenDefined("line 600,-600,0 600,600,0 name=cut\n");
            Properties.Settings.Default.framePositions = "#0_0#1_600#2_1200#3_1800";

            RhinoApp.RunScript("ndGetPartSections SectionType deck stf Enter cut Enter", false);

            // Cut at X = 600 (frame 1) looking forward, laid flat: -Y is X, Z is Y.
            RhinoApp.RunScript("_-Open \"" + Path.Combine(folder, "Hull_7", "Structure", "FR1.3dm") + "\" _Enter", false);
            Assert.Contains("SectionType=ManualCurve~#~", RhinoDoc.ActiveDoc.Notes);
            var deck = OnLayer("STRUCTURE::Decks").Single();
            Assert.Equal("B1-101", deck.Attributes.Name);
            Assert.Equal(new[] { -500.0, 500.0, 800.0, 810.0 }, Box(deck.Geometry.GetBoundingBox(true)));
            var stiffener = OnLayer("STRUCTURE::FB-100x10").Single();
            Assert.Equal(new[] { -205.0, -195.0, 710.0, 800.0 }, Box(stiffener.Geometry.GetBoundingBox(true)));
            Assert.Equal("B1-L7", stiffener.Attributes.GetUserString("NDLabel1"));
            Assert.Equal("AH36", stiffener.Attributes.GetUserString("NDLabelMaterial"));
        }

        [Fact]
        public void GetPartSections_scene_project_draws_the_steeler_outlines_and_the_plates_cut_at_the_mid_of_the_clipping_box()
        {
            // A girder, not defined in steeler, and a clipping box thinnest in Y around it.
            OpenDefined("layer STRUCTURE::Girders\nbox 0,295,0 2400,305,800 layer=STRUCTURE::Girders name=girder\n" + ClipBox(-100, 2500, 200, 400, -100, 900));

            RhinoApp.RunScript("ndGetPartSections Type Type Type AddSectionOfPlates deck frame girder Enter", false);

            // Seen from port: X is X, Z is Y. The deck's surface edge-on and the frame's outline,
            // each with the cut of its plate at Y = 300; the girder only by its cut.
            var parts = OpenExported("POR_200_400.3dm");
            Assert.Equal(new[] { 0.0, 2400.0, 800.0, 810.0 }, Box(parts["Decks"]));
            Assert.Equal(new[] { 1195.0, 1205.0, 0.0, 800.0 }, Box(parts["Frames"]));
            Assert.Equal(new[] { 0.0, 2400.0, 0.0, 800.0 }, Box(parts["Girders"]));
        }

        [Fact]
        public void GetPartSections_plate_scene_project_draws_the_plate_with_the_parts_marked_on_it()
        {
            int project = OpenDefined(ClipBox(-100, 2500, -600, 600, 700, 900));
            using (var db = new steelerEntities())
            {
                db.Marker.Add(new Marker { markingPartID = "1", containerPartID = "B1-101", fromStiffener = true, ProjectID = project });
                db.Marker.Add(new Marker { markingPartID = "B1-201", containerPartID = "B1-101", ProjectID = project });
                db.SaveChanges();
            }

            RhinoApp.RunScript("ndGetPartSections Type Type Type Type deck Enter", false);

            // Only the model is left: the curves made for the drawing are deleted.
            Assert.Equal(new[] { "deck", "frame", "stf" }, RhinoDoc.ActiveDoc.Objects.Where(o => o.Geometry is Brep).Select(o => o.Attributes.Name).OrderBy(n => n));
            // From the top: the deck, its stiffener between its ends (300, 2100) and the frame's mark.
            var parts = OpenExported("TOP_700_900.3dm");
            Assert.Equal(new[] { 0.0, 2400.0, -500.0, 500.0 }, Box(parts["Decks"]));
            Assert.Equal(new[] { 1195.0, 1205.0, -500.0, 500.0 }, Box(parts["Frames"]));
            var stiffener = RhinoDoc.ActiveDoc.Objects.Single(o => o.Attributes.GetUserString("NDLabel2") == "FB-100x10");
            Assert.Equal("B1-L7", stiffener.Attributes.GetUserString("NDLabel1"));
            Assert.Equal(new[] { 300.0, 2100.0, 200.0, 200.0 }, Box(stiffener.Geometry.GetBoundingBox(true)));
        }

        /// <summary>The Defined model with more, its project, standards and steeler records; the
        /// scale diagram placed as it comes. Returns the steeler project's ID.</summary>
        private int OpenDefined(string more = "")
        {
            Host.Open(Defined + more);
            AddStructureProject();
            TestData.AddStandards();
            Ui.WhenShown<FormGetScaleDiagram>(diagram => Ui.Click(diagram, "btnPlace"));
            return AddSteelerParts();
        }

        /// <summary>Opens a scene the job exported to the Structure folder; the box of its Make2D
        /// curves by the last part of their source layer.</summary>
        private Dictionary<string, BoundingBox> OpenExported(string name)
        {
            RhinoApp.RunScript("_-Open \"" + Path.Combine(folder, "Hull_7", "Structure", name) + "\" _Enter", false);
            var doc = RhinoDoc.ActiveDoc;
            return doc.Objects.Where(o => doc.Layers[o.Attributes.LayerIndex].FullPath.StartsWith("Make2D::Visible::Curves::STRUCTURE::"))
                .GroupBy(o => doc.Layers[o.Attributes.LayerIndex].Name)
                .ToDictionary(g => g.Key, g => { var b = BoundingBox.Empty; foreach (var o in g) b.Union(o.Geometry.GetBoundingBox(true)); return b; });
        }

        /// <summary>Clipping planes as the clipper leaves them in a model: six locked planes tagged
        /// x11 ... z22 and their positions in the document strings.</summary>
        private static string ClipBox(params int[] v)
        {
            var keys = new[] { "x11", "x22", "y11", "y22", "z11", "z22" };
            return string.Concat(keys.Select((k, i) =>
            {
                var axis = new int[3];
                axis[i / 2] = i % 2 == 0 ? 1 : -1;
                var origin = new int[3];
                origin[i / 2] = v[i];
                return $"string cpp{k} {v[i]}\nclippingplane {string.Join(",", origin)} {string.Join(",", axis)} 100 100 mode=locked user:CP={k}\n";
            }));
        }

        /// <summary>The steeler records of the Defined parts in project Hull_7: the frame's outline,
        /// the deck's surface and its flat bar (ID 1, number 5, custom name L7, AH36).</summary>
        private static int AddSteelerParts()
        {
            using (var db = new steelerEntities())
            {
                var p = db.ProjectList.Add(new ProjectList { ProjectName = "Hull_7" });
                var part = db.PartList.Add(new PartList { PartID = "B1-101", BlockNo = "B1", ProjectList = p, nsMaterial = new nsMaterial { Name = "AH36" } });
                db.SaveChanges();
                db.CurveTable.Add(new CurveTable { PartID = "B1-201", ProjectID = p.ID, CurveData = TestData.Serialize(new PolylineCurve(new[] {
                    new Point3d(1200, -500, 0), new Point3d(1200, 500, 0), new Point3d(1200, 500, 800), new Point3d(1200, -500, 800), new Point3d(1200, -500, 0) })) });
                db.SurfaceTable.Add(new SurfaceTable { PartID = "B1-101", ProjectID = p.ID, SurfaceData = TestData.Serialize(Brep.CreatePlanarBreps(new PolylineCurve(new[] {
                    new Point3d(0, -500, 800), new Point3d(2400, -500, 800), new Point3d(2400, 500, 800), new Point3d(0, 500, 800), new Point3d(0, -500, 800) }), 0.01)[0]) });
                db.SeparateStiffenerTable.Add(new SeparateStiffenerTable { PartID = "B1-101", ProfileType = "FB-100x10", PartListID = part.ID, ProjectID = p.ID, onSweepLine = true, Number = 5, CustomName = "L7",
                    refCurve = TestData.Serialize(new LineCurve(new Point3d(0, 200, 810), new Point3d(2400, 200, 810))), StartPos = 300, EndPos = 2100, RefCrvAxis = "X" });
                db.SaveChanges();
                return p.ID;
            }
        }

        private static List<Rhino.DocObjects.RhinoObject> OnLayer(string layer) =>
            RhinoDoc.ActiveDoc.Objects.Where(o => RhinoDoc.ActiveDoc.Layers[o.Attributes.LayerIndex].FullPath == layer).ToList();

        private static double[] Box(BoundingBox b) =>
            new[] { Math.Round(b.Min.X, 6), Math.Round(b.Max.X, 6), Math.Round(b.Min.Y, 6), Math.Round(b.Max.Y, 6) };

        private static Point3d Round(Point3d p) => new Point3d(Math.Round(p.X, 6), Math.Round(p.Y, 6), Math.Round(p.Z, 6));

        private int AddStructureProject()
        {
            int projectId = TestData.AddProject(new[] { ("Structure", "STR"), ("Main Deck", "MD") });
            Properties.Settings.Default.configuration = "Steeler";
            Properties.Settings.Default.make2dPath = folder;
            return projectId;
        }
    }
}
