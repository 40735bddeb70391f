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
    public class DimensionTests
    {
        /// <summary>
        /// Opens the model with the drafting standards stored as the user's Serialized rows: the
        /// 1/25 linetypes and dimension style and the drafting layers.
        /// </summary>
        private static RhinoDoc OpenWithStandards(string model = "")
        {
            var doc = Host.Open(model);
            using (var db = new draftingEntities())
            {
                void add(string type, string name, object o) => db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = type, Name = name, Data = Serialize(o) });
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

        private static byte[] Serialize(object o)
        {
            using (var ms = new MemoryStream())
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(ms, o);
                return ms.ToArray();
            }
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
    }
}
