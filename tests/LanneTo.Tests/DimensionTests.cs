using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using Settings = LanneTo.Properties.Settings;

namespace LanneTo.Tests
{
    public class DimensionTests : IDisposable
    {
        // The commands save the settings they take (diagram sizes, scale, drawing data): they are
        // put back, and saved, after each test.
        private readonly Dictionary<string, object> saved = Settings.Default.Properties.Cast<System.Configuration.SettingsProperty>()
            .ToDictionary(p => p.Name, p => Settings.Default[p.Name]);

        public void Dispose()
        {
            foreach (var kv in saved) Settings.Default[kv.Key] = kv.Value;
            Settings.Default.Save();
        }

        /// <summary>
        /// Opens the model with the drafting standards stored as the user's Serialized rows: the
        /// 1/25 linetypes and dimension style and the drafting layers.
        /// </summary>
        private static RhinoDoc OpenWithStandards(string model = "")
        {
            var doc = Host.Open(model);
            using (var db = new draftingEntities())
            {
                void add(string type, string name, object o) => db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = type, Name = name, Data = TestData.Serialize(o) });
                add("LineType", "Center 1/25", new Linetype());
                add("LineType", "Hidden 1/25", new Linetype());
                foreach (var layer in new[] { "NTL_DIMENSIONS", "NTL_CENTER", "NTL_REFERENCE", "NTL_TEXTS", "NTL_FRAMES" })
                    add("Layer", layer, new Layer { Name = "x" });
                add("DimensionStyle", "", new DimensionStyle { Name = "NTL-DIM-1/25", DimensionScale = 25, TextHeight = 2.5 });
                add("DimensionStyle", "", new DimensionStyle { Name = "NTL-DIM-1/50", DimensionScale = 50, TextHeight = 2.5 });
                db.SaveChanges();
            }
            return doc;
        }

        private static string Layer(RhinoDoc doc, RhinoObject o) => doc.Layers[o.Attributes.LayerIndex].FullPath;
        private static string[] Texts(RhinoDoc doc) => doc.Objects.OfType<TextObject>().Select(t => t.TextGeometry.PlainText).ToArray();

        private static void DiagramSettings()
        {
            var s = Settings.Default;
            s.Scale = "1/25";
            s.Length = 12000; s.Beam = 8000; s.Height = 5000; s.Draught = 3000; s.RefLineHeight = 4000; s.Padding = 500;
            s.FrameSpacing = 600; s.framePositions = ""; s.xMin = 0; s.zMin = 0;
            s.drawDraught = true; s.drawRefLine = true; s.drawPadding = true;
            s.configuration = "";
            // As at the start of a session: a scene's clip height (left by ndMake2dAuto) would
            // stand in for the typed height.
            csScaleDiagGenerator.clipHeight = 0;
        }

        private static Form ModelessForm(string name) => Application.OpenForms.Cast<Form>().Single(f => f.Name == name || f.GetType().Name == name);

        [Fact]
        public void GetScaleDiagram_PlaceFrames_DrawsCentreReferenceAndDraughtLines()
        {
            var doc = OpenWithStandards();
            DiagramSettings();
            RhinoApp.RunScript("ndGetScaleDiagram", false);
            var form = ModelessForm("FormGetScaleDiagram");
            Assert.Equal("Frames", Ui.Find<ComboBox>(form, "cbDiagram").Text);
            Assert.Equal("8000", Ui.Find<TextBox>(form, "tbBeam").Text);
            Ui.Click(form, "btnPlace");

            Assert.False(form.Visible);
            var lines = doc.Objects.OfType<CurveObject>().Where(o => o.CurveGeometry is LineCurve).ToArray();
            var centre = lines.Single(o => o.Attributes.GetUserString("NDDrawingObjectType") == "CenterLine");
            Assert.Equal("NTL_DRAFTING_::NTL_CENTER", Layer(doc, centre));
            Assert.Equal(5000, centre.CurveGeometry.PointAtEnd.Y, 6);
            var refLine = lines.Single(o => o.Attributes.GetUserString("NDDrawingObjectType") == "ReferenceLine");
            Assert.Equal(new Point3d(-4500, 4000, 0), refLine.CurveGeometry.PointAtStart);
            Assert.Equal(new Point3d(4500, 4000, 0), refLine.CurveGeometry.PointAtEnd);
            Assert.Contains(lines, l => l.CurveGeometry.PointAtStart == new Point3d(-4500, 3000, 0));
            Assert.Contains("Scale 1/25", Texts(doc));
            Assert.Contains("4000 A.B.", Texts(doc));
            Assert.Equal(8000, Settings.Default.Beam);
            Assert.Equal("Frames", Settings.Default.Diagram);
        }

        private const string DraftLayers = "layer NTL_DRAFTING_\nlayer NTL_DRAFTING_::NTL_DIMENSIONS\nlayer NTL_DRAFTING_::NTL_CENTER\nlayer NTL_DRAFTING_::NTL_FRAMES\nlayer Hull\n";

        [Fact]
        public void ManuelDimension_ToCentreLine_DimensionsEachPickedPointOnDimensionsLayer()
        {
            var doc = Host.Open(DraftLayers + "line 0,-100,0 0,5000,0 layer=NTL_DRAFTING_::NTL_CENTER\n");
            Settings.Default.disableOsnapAtMD = false;
            Settings.Default.measurementSystem = "Metric";
            var prior = doc.Layers.CurrentLayerIndex;
            RhinoApp.RunScript("ndManuelDimension CL 1000,500,0 -300,2000,0 Cancel", false);

            var dims = doc.Objects.OfType<LinearDimensionObject>().ToArray();
            Assert.Equal(2, dims.Length);
            Assert.All(dims, d => Assert.Equal("NTL_DRAFTING_::NTL_DIMENSIONS", Layer(doc, d)));
            Assert.Equal(new[] { 300.0, 1000.0 }, dims.Select(d => Math.Round(((LinearDimension)d.AnnotationGeometry).NumericValue, 6)).OrderBy(v => v));
            Assert.Equal("CL", doc.Strings.GetValue("ManualDimRef"));
            Assert.Equal(prior, doc.Layers.CurrentLayerIndex);
        }

        [Fact]
        public void ManuelDimension_None_RepeatsDimUntilItIsCancelled()
        {
            var doc = Host.Open(DraftLayers);
            Settings.Default.disableOsnapAtMD = false;

            // The words after the cancel are the next command's: SelAll selects the two dimensions.
            RhinoApp.RunScript("ndManuelDimension none 0,0,0 1000,0,0 0,0,0 0,400,0 Cancel SelAll", false);

            var dims = doc.Objects.OfType<LinearDimensionObject>().ToArray();
            Assert.Equal(new[] { 400.0, 1000.0 }, dims.Select(d => Math.Round(((LinearDimension)d.AnnotationGeometry).NumericValue, 6)).OrderBy(v => v));
            Assert.All(dims, d => Assert.True(d.IsSelected(false)));
        }

        [Fact]
        public void ManuelDimension_FramesLayerWithoutCurves_CancelsWithMessage()
        {
            var doc = Host.Open(DraftLayers + "line 0,-100,0 0,5000,0 layer=NTL_DRAFTING_::NTL_CENTER\n");
            doc.Strings.SetString("ManualDimRef", "FR");
            var captions = new List<string>();
            Ui.CloseMessageBox(captions);
            RhinoApp.RunScript("ndManuelDimension Enter 1000,500,0 Cancel", false);

            Assert.Single(captions);
            Assert.Empty(doc.Objects.OfType<LinearDimensionObject>());
            Assert.Equal("FR", doc.Strings.GetValue("ManualDimRef"));
        }

        /// <summary>A project with one scene whose saved points (PointList) are those given.</summary>
        private static int AddScene(string name, params (Point3d at, string key, string value)[] points)
        {
            using (var db = new draftingEntities())
            {
                db.DraftingCompany.Add(new DraftingCompany { ID = 1, Name = "Yard Co" });
                var p = db.DraftingProject.Add(new DraftingProject { Name = "Hull_7", UiName = "Hull 7", AddedBy = 1, Length = 1, Beam = 1, Draught = 1, Mastori = 1, zMin = 0 });
                db.SaveChanges();
                var dict = new Dictionary<Point, ObjectAttributes>();
                foreach (var (at, key, value) in points)
                {
                    // On a layer and with a linetype of the Make2D document the points were taken from.
                    var a = new ObjectAttributes { LayerIndex = 40, LinetypeSource = ObjectLinetypeSource.LinetypeFromObject, LinetypeIndex = 20 };
                    a.SetUserString(key, value);
                    dict.Add(new Point(at), a);
                }
                var scene = db.SaveScene.Add(new SaveScene { Name = name, Systems = "Structure, ", LookingTo = name.Substring(0, 3), ProjectID = p.ID, Date = DateTime.Now, BlockName = "B1", PointList = TestData.Serialize(dict), ModelPoints = TestData.Serialize(new Dictionary<Point, ObjectAttributes>()) });
                db.SaveChanges();
                return scene.ID;
            }
        }

        private static Point3d[] Points(RhinoDoc doc) => doc.Objects.OfType<PointObject>().Select(o => ((Point)o.Geometry).Location).ToArray();

        /// <summary>
        /// ndDimAuto's document: the drawing ndMake2dAuto wrote for the scene, inserted in a new
        /// document as the user does. A web inside the scene's box (its first vertex kept: the others
        /// share its X or Y) and a deck beyond both sides, kept where it crosses the box; the box holds
        /// the diagram that ndMake2dAuto places at z 0, whose curves give no points.
        /// </summary>
        private static RhinoDoc Make2dDrawing(string scene, string configuration)
        {
            OpenWithStandards(Make2dTests.ClippingBox +
                "layer Hull\npolyline 500,-500,1000 500,500,1000 500,500,2000 layer=Hull\nline 1000,-2000,2500 1000,2000,2500 layer=Hull\n");
            var folder = Path.Combine(Path.GetTempPath(), "lanneto-dim-" + Guid.NewGuid().ToString("N"));
            Make2dTests.AddScene(Make2dTests.AddStructureProject(folder), scene, 100, 2300, -900, 900, 0, 3000);
            Settings.Default.configuration = configuration;
            Make2dTests.Make2dAuto();
            RhinoApp.RunScript("-_New", false);
            Make2dTests.InsertSections();
            Directory.Delete(folder, true);
            return RhinoDoc.ActiveDoc;
        }

        private static double[] DimensionValues(RhinoDoc doc) =>
            doc.Objects.OfType<LinearDimensionObject>().Select(d => Math.Round(d.LinearDimensionGeometry.NumericValue, 3)).OrderBy(v => v).ToArray();

        [Fact]
        public void DimAuto_FramesView_DimensionsThePointsMake2dAutoStoredForTheScene()
        {
            var doc = Make2dDrawing("FRO_100_2300", "Steeler");
            var drawn = Points(doc);
            var solid = doc.Objects.AddBrep(new BoundingBox(new Point3d(0, 0, 0), new Point3d(10, 10, 10)).ToBrep());

            RhinoApp.RunScript("ndDimAuto", false);

            var dims = doc.Objects.OfType<LinearDimensionObject>().ToArray();
            Assert.All(dims, d => Assert.Equal("NTL_DRAFTING_::NTL_DIMENSIONS", Layer(doc, d)));
            // In the style of the section text's scale.
            Assert.All(dims, d => Assert.Equal("NTL-DIM-1/25", doc.DimStyles.Single(s => s.Id == d.LinearDimensionGeometry.DimensionStyleId).Name));
            // Looking forward the web's (500,-500,1000) is drawn at (500,1000), the deck's crossing
            // (1000,900,2500) at (-900,2500): across to the centre line, and to the nearest line on the
            // reference layer of the diagram ndMake2dAuto placed (the baseline for the web, for the deck
            // the draught line at 2170, the form's default draught).
            Assert.Equal(new[] { 330.0, 500, 900, 1000 }, DimensionValues(doc));
            // The scene's points it placed are gone; the drawing's own projected points and a solid stay.
            Assert.Equal(drawn, Points(doc));
            Assert.NotNull(doc.Objects.Find(solid));
        }

        // Side and top views are dimensioned to the diagram's frame lines, which the diagrams
        // draw on NTL_FRAMES in the Piping configuration.
        [Fact]
        public void DimAuto_SideView_DimensionsToTheFrameAndReferenceLines()
        {
            var doc = Make2dDrawing("POR_-900_900", "Piping");

            RhinoApp.RunScript("ndDimAuto", false);

            // Looking to port the web's (500,-500,1000) is drawn at (500,1000), the deck's crossing
            // at (1000,2500): along to the nearest frame line the diagram keeps in the box (frame 1 at
            // 750), and up or down to the nearest reference line (the fitted one, at 0 for a box from
            // z 0, the draught at 2170); the diagram's own lines in the box give no points.
            Assert.Equal(new[] { 250.0, 250, 330, 1000 }, DimensionValues(doc));
        }

        // A bottom view, titled "BOTTOM VIEW", is drawn mirrored and dimensioned as a top view.
        [Theory]
        [InlineData("TOP_3000_0")]
        [InlineData("BTM_0_3000")]
        public void DimAuto_TopView_DimensionsToTheFrameAndCentreLines(string scene)
        {
            var doc = Make2dDrawing(scene, "Piping");

            RhinoApp.RunScript("ndDimAuto", false);

            // From above the web is drawn at (500,-500), the deck's crossing at (1000,900): along
            // to frame 1 at 750, and across to the centre line.
            Assert.Equal(new[] { 250.0, 250, 500, 900 }, DimensionValues(doc));
        }

        /// <summary>A placed scale diagram whose section text names a scene with the points given.</summary>
        private static RhinoDoc ScaleDiagramSection(params (Point3d at, string key, string value)[] points)
        {
            var doc = OpenWithStandards("layer Hull\n");
            DiagramSettings();
            Settings.Default.highlightDim = false;
            RhinoApp.RunScript("ndGetScaleDiagram", false);
            Ui.Click(ModelessForm("FormGetScaleDiagram"), "btnPlace");
            var id = AddScene("FRO_5000", points);
            var section = doc.Objects.OfType<TextObject>().Single(o => o.Name == "SECTION");
            section.TextGeometry.Text = "FRO_5000 VIEW";
            section.Attributes.SetUserString("sceneRecID", id.ToString());
            section.CommitChanges();
            return doc;
        }

        [Fact]
        public void DimAuto_WithoutCentreCircle_FailsWithMessageAndDrawsNothing()
        {
            var doc = ScaleDiagramSection();
            var circle = doc.Objects.Single(o => Layer(doc, o) == "NTL_DRAFTING_::NTL_TEXTS" && o.Geometry is Curve c && c.IsClosed);
            doc.Objects.Delete(circle, true);
            var captions = new List<string>();
            Ui.CloseMessageBox(captions);

            RhinoApp.RunScript("ndDimAuto", false);

            Assert.Single(captions);
            Assert.Empty(doc.Objects.OfType<LinearDimensionObject>());
        }

        [Fact]
        public void DimAuto_OnlyLabelPoints_FailsAndTakesTheImportedPointsAway()
        {
            var doc = ScaleDiagramSection((new Point3d(-3000, 2500, 0), "Label", "PL10"));
            var drawn = Points(doc);

            RhinoApp.RunScript("ndDimAuto", false);

            Assert.Equal(drawn, Points(doc));
        }

        private const string SectionModel = "layer NTL_DRAFTING_\nlayer NTL_DRAFTING_::NTL_TEXTS\n";

        [Fact]
        public void ShowVertices_ImportsTheSavedPointsOfTheSectionsScene()
        {
            var doc = Host.Open(SectionModel + "text 0,5500,0 FRO_5000 2.5 name=SECTION layer=NTL_DRAFTING_::NTL_TEXTS user:sceneRecID=1\n");
            Settings.Default.highlightDim = false;
            // The first scene of the fresh database, the one the section text names.
            Assert.Equal(1, AddScene("FRO_5000", (new Point3d(2000, 1500, 0), "CurveGuid", "a"), (new Point3d(-3000, 2500, 0), "Label", "PL10")));

            RhinoApp.RunScript("ndShowVertices", false);

            var points = doc.Objects.OfType<PointObject>().ToArray();
            Assert.Equal(2, points.Length);
            var labelled = points.Single(p => p.Attributes.GetUserString("Label") == "PL10");
            Assert.Equal(new Point3d(-3000, 2500, 0), ((Point)labelled.Geometry).Location);
            var other = points.Single(p => p.Attributes.GetUserString("CurveGuid") == "a");
            Assert.Equal(new Point3d(2000, 1500, 0), ((Point)other.Geometry).Location);
            // Their layer index names no layer of this model: they go on the current layer.
            Assert.All(points, p => Assert.Equal(doc.Layers.CurrentLayerIndex, p.Attributes.LayerIndex));
            // Their linetype index names none either: the model is still saved.
            var saved = Path.Combine(Path.GetTempPath(), "showvertices-" + Guid.NewGuid() + ".3dm");
            Assert.True(RhinoApp.RunScript("-_Save " + saved, false));
            Assert.Equal(2, File.ReadAllLines(saved).Count(l => l.StartsWith("point ")));
            File.Delete(saved);
        }

        [Fact]
        public void ShowVertices_SceneDeleted_ShowsMessageAndAddsNothing()
        {
            var doc = Host.Open(SectionModel + "text 0,5500,0 FRO_5000 2.5 name=SECTION layer=NTL_DRAFTING_::NTL_TEXTS user:sceneRecID=7\n");
            var captions = new List<string>();
            Ui.CloseMessageBox(captions);

            RhinoApp.RunScript("ndShowVertices", false);

            Assert.Single(captions);
            Assert.Empty(doc.Objects.OfType<PointObject>());
        }
    }
}
