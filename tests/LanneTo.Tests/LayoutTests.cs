/*
 * Tests for the page-layout, revision-table and layout-export commands. Templates and standards go
 * into the drafting database as serialized rows, and a paper template is a map from geometry to
 * attributes whose object names say which title field each text holds. Forms are handled by
 * callbacks registered with Ui.WhenShown before RunScript starts the command: they pick combo
 * items, type into text boxes and click buttons. Message boxes are caught and counted through
 * Ui.CloseMessageBox. The export tests write into a fresh temporary folder set as pdfPath, read
 * the written PDFs back with iTextSharp, and delete the folder at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;

namespace LanneTo.Tests
{
    public class LayoutTests
    {

        /// <summary>
        /// A text at (x, y) on a plane parallel to world XY, so its Plane.Origin is the point tests
        /// compare.
        /// </summary>
        private static TextEntity Text(string text, double x, double y) =>
            new TextEntity { Text = text, Plane = new Plane(new Point3d(x, y, 0), Vector3d.ZAxis) };

        /// <summary>
        /// The Valvivel standard with the layout layer and dimension style, and an A3 horizontal
        /// sheet template: a border and the title texts SetPaperTexts fills.
        /// </summary>
        private static void AddStandardAndA3Template(string standard = "Valvivel")
        {
            // A closed 420 x 297 border; its last point repeats the first.
            var sheet = new Dictionary<GeometryBase, ObjectAttributes>
            {
                { new PolylineCurve(new[] { new Point3d(0, 0, 0), new Point3d(420, 0, 0), new Point3d(420, 297, 0), new Point3d(0, 297, 0), new Point3d(0, 0, 0) }), new ObjectAttributes { Name = "border" } },
            };
            double y = 10;
            // The += runs before each call, so the seven title texts sit at y 16, 22, 28 up to 52,
            // each holding "<Name>" and named after its field.
            foreach (var name in new[] { "Date", "Project", "Drawing", "DwgNo", "Scale", "Paper", "DrawnBy" })
                sheet.Add(Text("<" + name + ">", 300, y += 6), new ObjectAttributes { Name = name });
            // The logo text has no angle brackets, and CreateLayout is expected to leave it as it
            // is.
            sheet.Add(Text("VALVIVEL", 300, 5), new ObjectAttributes { Name = "logo" });
            using (var db = new draftingEntities())
            {
                db.Serialized.Add(new Serialized { Name = "NTL_LAYOUT", Standard = "Valvivel", Type = "Layer", Data = TestData.Serialize(new Layer { Name = "NTL_LAYOUT" }) });
                db.Serialized.Add(new Serialized { Name = "NTL-DIM-1/30", Standard = "Valvivel", Type = "DimensionStyle", Data = TestData.Serialize(new DimensionStyle { Name = "NTL-DIM-1/30", TextHeight = 2.5 }) });
                // The only Paper row, serving the A3 horizontal sheet; the vertical-sheet test
                // relies on there being no row for it.
                db.Serialized.Add(new Serialized { Name = "A3-YATAY", Standard = standard, Type = "Paper", Data = TestData.Serialize(sheet) });
                // Gives the Structure category its Deck Plan drawing, which the form's drawing
                // list is expected to offer.
                db.DrawingType.Add(new DrawingType { Name = "Deck Plan", ParentName = "Structure", AddedBy = 1 });
                db.SaveChanges();
            }
        }

        /// <summary>Tags an object with the insert group of a section, as inserted sections are.</summary>
        private static void InGroup(RhinoDoc doc, System.Guid id, string group)
        {
            var obj = doc.Objects.Find(id);
            // Changing Attributes on a document object takes effect only after CommitChanges.
            obj.Attributes.SetUserString("insertGroup", group);
            obj.CommitChanges();
        }

        [Fact]
        public void CreateLayout_builds_the_page_from_the_template_with_title_texts_and_details()
        {
            // One 5000 x 2500 line tagged with the frame0 insert group.
            var doc = Host.Open("line 0,0,0 5000,2500,0 user:insertGroup=frame0\n");
            // The text dot joins the same group, which the detail is asserted to be named after.
            InGroup(doc, doc.Objects.AddTextDot("frame0", Point3d.Origin, null), "frame0");
            AddStandardAndA3Template();
            var s = Properties.Settings.Default;
            s.projectUiName = "Hull 7";
            s.username = "ayse";

            // Registered before RunScript because the form opens while the command runs, and the
            // callback fills it and clicks Create.
            Ui.WhenShown<FormCreateLayout>(form =>
            {
                Ui.Find<ComboBox>(form, "cbPaper").SelectedItem = "A3";
                Ui.Find<ComboBox>(form, "cbOrientation").SelectedItem = "Horizontal";
                Ui.Find<ComboBox>(form, "cbCategory").SelectedItem = "Structure";
                Ui.Find<ComboBox>(form, "cbDrawing").SelectedItem = "Deck Plan";
                Ui.Find<ComboBox>(form, "cbScale").SelectedItem = "1/50";
                Ui.Type(form, "tbDwgNo", "H7-101");
                Ui.Click(form, "btnCreate");
            });
            RhinoApp.RunScript("ndCreateLayout", false);

            var page = doc.Views.GetPageViews().Single();
            // The page name joins paper and orientation.
            Assert.Equal("A3-Horizontal", page.PageName);
            var onPage = doc.Objects.Where(o => o.Attributes.ViewportId == page.MainViewport.Id).ToList();
            string text(string name) => ((TextObject)onPage.Single(o => o.Name == name)).TextGeometry.Text;
            // Each title field is filled from its source: today's date as dd.MM.yyyy, the project
            // setting, the drawing pick, the typed drawing number, the scale, the paper, the user
            // setting, and the logo left unchanged.
            Assert.Equal(new[] { System.DateTime.Now.ToString("dd.MM.yyyy"), "Hull 7", "Deck Plan", "H7-101", "1/50", "A3", "ayse", "VALVIVEL" },
                new[] { text("Date"), text("Project"), text("Drawing"), text("DwgNo"), text("Scale"), text("Paper"), text("DrawnBy"), text("logo") });
            var detail = (DetailViewObject)onPage.Single(o => o.ObjectType == ObjectType.Detail);
            Assert.Equal("frame0", detail.Name);
            var box = detail.Geometry.GetBoundingBox(true);
            Assert.Equal(new[] { 0.0, 1500, 250, 1650 }, new[] { box.Min.X, box.Min.Y, box.Max.X, box.Max.Y });
            // The detail and every other object on the page are expected on the layout layer under
            // NTL_DRAFTING_.
            Assert.Equal("NTL_DRAFTING_::NTL_LAYOUT", doc.Layers[detail.Attributes.LayerIndex].FullPath);
            Assert.All(onPage.Where(o => o.ObjectType != ObjectType.Detail), o => Assert.Equal("NTL_DRAFTING_::NTL_LAYOUT", doc.Layers[o.Attributes.LayerIndex].FullPath));
        }

        /// <summary>Opens ndCreateLayout and fills the form for an A3 sheet of the given orientation; returns the message box captions.</summary>
        private static List<string> CreateA3Layout(string orientation, string dwgNo, bool expectMessage = false)
        {
            var captions = new List<string>();
            Ui.WhenShown<FormCreateLayout>(form =>
            {
                Ui.Find<ComboBox>(form, "cbPaper").SelectedItem = "A3";
                Ui.Find<ComboBox>(form, "cbOrientation").SelectedItem = orientation;
                Ui.Type(form, "tbDwgNo", dwgNo);
                // The catcher is set before Create is clicked, so the warning shown during the
                // click is closed and its caption recorded.
                if (expectMessage) Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnCreate");
                // After a warning the test closes the form itself so that ndCreateLayout returns.
                if (expectMessage) form.Close();
            });
            RhinoApp.RunScript("ndCreateLayout", false);
            return captions;
        }

        [Fact]
        public void CreateLayout_without_a_template_for_the_sheet_warns_and_adds_no_page()
        {
            var doc = Host.Open();
            AddStandardAndA3Template();

            // The vertical A3 has no Paper row, so the command warns and adds nothing.
            var captions = CreateA3Layout("Vertical", "H7-102", expectMessage: true);

            Assert.Single(captions);
            Assert.Empty(doc.Views.GetPageViews());
            // Neither a page nor any object was added.
            Assert.Empty(doc.Objects);
        }

        [Fact]
        public void CreateLayout_again_fills_only_the_new_page_and_scales_details_by_their_scale_text()
        {
            var doc = Host.Open("line 0,0,0 1000,500,0 user:insertGroup=side0\n");
            InGroup(doc, doc.Objects.AddTextDot("side0", Point3d.Origin, null), "side0");
            // The ScaleText text in the group sets that group's detail scale to 1/10.
            InGroup(doc, doc.Objects.AddText("Scale 1/10", Plane.WorldXY, 5, "Arial", false, false, TextJustification.None, new ObjectAttributes { Name = "ScaleText" }), "side0");
            AddStandardAndA3Template();

            CreateA3Layout("Horizontal", "H7-101");
            CreateA3Layout("Horizontal", "H7-102");

            var pages = doc.Views.GetPageViews();
            Assert.Equal(2, pages.Length);
            string dwgNo(Rhino.Display.RhinoPageView page) => ((TextObject)doc.Objects.Single(o => o.Name == "DwgNo" && o.Attributes.ViewportId == page.MainViewport.Id)).TextGeometry.Text;
            // Each page has its own DwgNo; the second run fills only its new page and leaves the
            // first page's number alone.
            Assert.Equal(new[] { "H7-101", "H7-102" }, pages.Select(dwgNo));
            // 1000 x 500 at 1/10 is 100 x 50 on the page, plus the 50 margin, in the side band from y 2200.
            var box = doc.Objects.Single(o => o.ObjectType == ObjectType.Detail && o.Attributes.ViewportId == pages[1].MainViewport.Id).Geometry.GetBoundingBox(true);
            Assert.Equal(new[] { 0.0, 2200, 150, 2300 }, new[] { box.Min.X, box.Min.Y, box.Max.X, box.Max.Y });
        }

        /// <summary>A page of the given name with its objects on it.</summary>
        private static Rhino.Display.RhinoPageView AddPage(RhinoDoc doc, string name, params (GeometryBase geometry, string objectName)[] objects)
        {
            // A 420 x 297 page; giving an object the main viewport's Id puts it on that page
            // instead of in the model.
            var page = doc.Views.AddPageView(name, 420, 297);
            foreach (var (geometry, objectName) in objects)
                doc.Objects.Add(geometry, new ObjectAttributes { Name = objectName, ViewportId = page.MainViewport.Id });
            return page;
        }

        private static Curve Segment(double x0, double y0, double x1, double y1) => new LineCurve(new Point3d(x0, y0, 0), new Point3d(x1, y1, 0));

        /// <summary>An A3 sheet whose revision table has a first row (A) at y 16-20 and a newest row (B) at y 20-24.</summary>
        private static Rhino.Display.RhinoPageView AddRevisionSheet(RhinoDoc doc)
        {
            // The newest row's five borders: horizontals at y 20 and 24 across x 0 to 100, and
            // verticals at x 0, 50 and 100.
            var objects = new List<(GeometryBase, string)>
            {
                (Segment(0, 20, 100, 20), "revBcrvA3"), (Segment(0, 24, 100, 24), "revBcrvA3"),
                (Segment(0, 20, 0, 24), "revBcrvA3"), (Segment(50, 20, 50, 24), "revBcrvA3"), (Segment(100, 20, 100, 24), "revBcrvA3"),
            };
            // Row A texts at y 17 and row B at y 21; revNo holds the bare row letter, the other
            // fields "letter field", and each object is named field + "A3".
            foreach (var (row, y) in new[] { ("A", 17.0), ("B", 21.0) })
                foreach (var field in new[] { "revNo", "revModification", "revDate", "revModBy", "revChkBy" })
                    objects.Add((Text(field == "revNo" ? row : row + " " + field, 10, y), field + "A3"));
            return AddPage(doc, "A3-Horizontal", objects.ToArray());
        }

        private static FormSetRevisionInfo OpenRevisionForm(string revNo, string modification)
        {
            // The form does not block: RunScript returns with it still open, so it is looked up
            // among the open forms.
            RhinoApp.RunScript("ndSetRevisionInfo", false);
            var form = Application.OpenForms.OfType<FormSetRevisionInfo>().Single();
            Ui.Type(form, "tbRevNo", revNo);
            Ui.Type(form, "tbModification", modification);
            Ui.Type(form, "tbDate", "01.02.2025");
            return form;
        }

        /// <summary>
        /// Reads one row by matching each field's name and its exact text height y.
        /// </summary>
        private static string[] RowTexts(RhinoDoc doc, double y) =>
            new[] { "revNo", "revModification", "revDate", "revModBy", "revChkBy" }
                .Select(f => ((TextObject)doc.Objects.Single(o => o.Name == f + "A3" && ((TextObject)o).TextGeometry.Plane.Origin.Y == y)).TextGeometry.Text).ToArray();

        [Fact]
        public void SetRevisionInfo_add_new_puts_a_row_above_the_newest_on_the_page()
        {
            var doc = Host.Open();
            // This setting fills both the modified-by and checked-by fields, as the row assertions
            // show.
            Properties.Settings.Default.usernameFL = "Ayse K";
            var page = AddRevisionSheet(doc);
            // A second page whose revNoA4 text must stay unchanged when the A3 table gets rows.
            AddPage(doc, "A4-Vertical", (Text("no table", 0, 0), "revNoA4"));
            // Ids before each click let the border assertions tell the sheet's own borders from
            // each click's copies.
            var firstBorders = doc.Objects.Where(o => o.Name == "revBcrvA3").Select(o => o.Id).ToList();

            var form = OpenRevisionForm("C", "Deck openings moved");
            var captions = new List<string>();
            Ui.CloseMessageBox(captions);
            // The first Add New puts row C 4 above the newest row B: 21 + 4 = 25.
            Ui.Click(form, "btnAddNew");
            var secondBorders = doc.Objects.Where(o => o.Name == "revBcrvA3").Select(o => o.Id).ToList();
            // The form stays open: a second Add New puts its row above the first one's.
            Ui.Type(form, "tbRevNo", "D");
            Ui.CloseMessageBox(captions);
            // The second click treats C as the newest row and adds D above it at 29.
            Ui.Click(form, "btnAddNew");
            form.Close();

            // One message per click.
            Assert.Equal(2, captions.Count);
            Assert.Equal(new[] { "D", "Deck openings moved", "01.02.2025", "Ayse K", "Ayse K" }, RowTexts(doc, 29));
            Assert.Equal(new[] { "C", "Deck openings moved", "01.02.2025", "Ayse K", "Ayse K" }, RowTexts(doc, 25));
            Assert.Equal(new[] { "B", "B revModification", "B revDate", "B revModBy", "B revChkBy" }, RowTexts(doc, 21));
            // All new rows stay on the A3 page's viewport.
            Assert.All(doc.Objects.Where(o => o.Name.StartsWith("rev") && o.Name.EndsWith("A3")), o => Assert.Equal(page.MainViewport.Id, o.Attributes.ViewportId));
            // The five borders of the newest row are copied 4 up (A3) each time: the first copies'
            // tops are 24 and 28, the second's 28 and 32; the sheet's own borders stay.
            double[] tops(IEnumerable<RhinoObject> objects) => objects.Select(o => o.Geometry.GetBoundingBox(true).Max.Y).OrderBy(y => y).ToArray();
            var borders = doc.Objects.Where(o => o.Name == "revBcrvA3").ToList();
            // 5 sheet borders plus 5 copies for each of the two clicks.
            Assert.Equal(15, borders.Count);
            Assert.Equal(new[] { 20.0, 24, 24, 24, 24 }, tops(borders.Where(o => firstBorders.Contains(o.Id))));
            Assert.Equal(new[] { 24.0, 28, 28, 28, 28 }, tops(borders.Where(o => secondBorders.Contains(o.Id) && !firstBorders.Contains(o.Id))));
            Assert.Equal(new[] { 28.0, 32, 32, 32, 32 }, tops(borders.Where(o => !secondBorders.Contains(o.Id))));
            // The A4 page has no table and is untouched.
            Assert.Equal("no table", ((TextObject)doc.Objects.Single(o => o.Name == "revNoA4")).TextGeometry.Text);
        }

        [Fact]
        public void SetRevisionInfo_update_last_rewrites_only_the_newest_row()
        {
            var doc = Host.Open();
            AddRevisionSheet(doc);

            var form = OpenRevisionForm("B1", "Hatch sizes");
            Ui.Type(form, "tbModBy", "Can");
            Ui.Type(form, "tbChkBy", "Deniz");
            // Only closes the message, without recording it.
            Ui.CloseMessageBox();
            // Update Last rewrites the fields of the newest row at y 21, leaving row A and the
            // borders as they were.
            Ui.Click(form, "btnUpdateLast");
            form.Close();

            Assert.Equal(new[] { "B1", "Hatch sizes", "01.02.2025", "Can", "Deniz" }, RowTexts(doc, 21));
            Assert.Equal(new[] { "A", "A revModification", "A revDate", "A revModBy", "A revChkBy" }, RowTexts(doc, 17));
            // No border copies are made on an update.
            Assert.Equal(5, doc.Objects.Count(o => o.Name == "revBcrvA3"));
        }

        [Fact]
        public void SetRevisionInfo_refuses_an_empty_field_and_leaves_the_sheet()
        {
            var doc = Host.Open();
            AddRevisionSheet(doc);
            int count = doc.Objects.Count;

            // The modification is only a space and counts as empty.
            var form = OpenRevisionForm("C", " ");
            var captions = new List<string>();
            Ui.CloseMessageBox(captions);
            Ui.Click(form, "btnAddNew");
            form.Close();

            Assert.Single(captions);
            // The refused click left the object count unchanged.
            Assert.Equal(count, doc.Objects.Count);
        }

        private static int PageCount(string pdf)
        {
            var reader = new iTextSharp.text.pdf.PdfReader(pdf);
            // The reader is closed even when reading throws, which frees the file so the test can
            // delete the folder.
            try { return reader.NumberOfPages; } finally { reader.Close(); }
        }

        private static double[] PageWidths(string pdf)
        {
            var reader = new iTextSharp.text.pdf.PdfReader(pdf);
            // Page numbers in PdfReader start at 1; widths are in PDF points, rounded to one
            // decimal for comparison.
            try { return Enumerable.Range(1, reader.NumberOfPages).Select(i => System.Math.Round(reader.GetPageSize(i).Width, 1)).ToArray(); }
            finally { reader.Close(); }
        }

        private static string ExportFolder()
        {
            // A new folder per test, so file listings see only what that test wrote.
            var folder = Path.Combine(Path.GetTempPath(), "lanneto-export-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The export writes into pdfPath, and PDF is chosen as the format; the DWG test
            // switches that afterwards.
            Properties.Settings.Default.pdfPath = folder;
            Properties.Settings.Default.exportLayoutType = "PDF";
            return folder;
        }

        private static void ExportChecked(params string[] pageNames)
        {
            Ui.WhenShown<FormLayoutSelect>(form =>
            {
                var list = Ui.Find<CheckedListBox>(form, "clbLayouts");
                // Items are found by page name, so a name missing from the list would fail the
                // check here.
                foreach (var name in pageNames) list.SetItemChecked(list.Items.IndexOf(name), true);
                // Export is clicked inside the callback, after the boxes are ticked.
                Ui.Click(form, "btnExport");
            });
            RhinoApp.RunScript("ndExportLayout", false);
        }

        [Fact]
        public void ExportLayout_writes_a_pdf_per_picked_page_and_the_merged_pdf()
        {
            var doc = Host.Open();
            var folder = ExportFolder();
            // Saving first gives the document a name and folder; the merged PDF takes its name
            // from it (Hull7.pdf).
            RhinoApp.RunScript("-_Save \"" + Path.Combine(folder, "Hull7.3dm") + "\"", false);
            AddPage(doc, "A3-Horizontal", (Text("Deck Plan", 300, 20), "Drawing"));
            AddPage(doc, "A4-Vertical");
            // The A0 page is left unticked, so it gets no file.
            AddPage(doc, "A0-Horizontal", (Text("Not Picked", 300, 20), "Drawing"));

            ExportChecked("A3-Horizontal", "A4-Vertical");

            // A page with a Drawing text is written under that text (Deck Plan.pdf); one without
            // it is written under its page name.
            Assert.Equal(new[] { "A4-Vertical.pdf", "Deck Plan.pdf", "Hull7.3dm", "Hull7.pdf" },
                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n, System.StringComparer.Ordinal).ToArray());
            // A3 lies landscape (16.54 in wide), an A4 "Vertical" page portrait (8.3 in wide).
            Assert.Equal(new[] { 1190.9 }, PageWidths(Path.Combine(folder, "Deck Plan.pdf")));
            Assert.Equal(new[] { 597.6 }, PageWidths(Path.Combine(folder, "A4-Vertical.pdf")));
            // The merged file holds the two picked pages.
            Assert.Equal(2, PageCount(Path.Combine(folder, "Hull7.pdf")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ExportLayout_merges_numbered_pages_in_number_order_before_unnumbered_ones()
        {
            var doc = Host.Open();
            var folder = ExportFolder();
            RhinoApp.RunScript("-_Save \"" + Path.Combine(folder, "Hull7.3dm") + "\"", false);
            AddPage(doc, "A4-Vertical");
            // The drawing text "12 STIFFENER DIAGRAM" turns into the file name
            // 2_Deck_Stiffener_Diagram_12.pdf.
            AddPage(doc, "2_Deck", (Text("12 STIFFENER DIAGRAM", 300, 20), "Drawing"));
            AddPage(doc, "1_Hull_Vertical");

            ExportChecked("A4-Vertical", "2_Deck", "1_Hull_Vertical");

            Assert.True(File.Exists(Path.Combine(folder, "2_Deck_Stiffener_Diagram_12.pdf")));
            // Widths: 1_Hull_Vertical A0 upright, 2_Deck A0 landscape, A4-Vertical A4 upright.
            Assert.Equal(new[] { 2383.2, 3369.6, 597.6 }, PageWidths(Path.Combine(folder, "Hull7.pdf")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ExportLayout_dwg_writes_the_sheet_with_the_details_objects_at_model_scale_and_reopens_the_original()
        {
            var doc = Host.Open("line 0,0,0 1000,500,0 name=deck\n");
            var folder = ExportFolder();
            Properties.Settings.Default.exportLayoutType = "DWG";
            var original = Path.Combine(folder, "Hull7.3dm");
            RhinoApp.RunScript("-_Save \"" + original + "\"", false);
            var page = AddPage(doc, "A3-Horizontal", (Text("Deck Plan", 300, 20), "Drawing"));
            page.SetPageAsActive();
            // The page is made active before a detail is added to it.
            doc.Views.ActiveView = page;
            // The detail shows the deck at 1/5: 1000 model units on its 200 page units.
            page.AddDetailView("frame0", new Point2d(0, 0), new Point2d(200, 100), Rhino.Display.DefinedViewportProjection.Top)
                .Viewport.ZoomBoundingBox(new BoundingBox(0, 0, 0, 1000, 500, 0));
            // Matches any Windows Forms dialog showing a Yes button and presses it, answering the
            // question the DWG export asks.
            Ui.WhenShown(f => f.GetType().Assembly == typeof(Form).Assembly && f.Controls.OfType<Button>().Any(b => b.Text.Contains("Yes")),
                box => box.Controls.OfType<Button>().First(b => b.Text.Contains("Yes")).PerformClick());

            ExportChecked("A3-Horizontal");

            // After the DWG export the active document is the original file again, opened from its
            // saved path.
            var dwg = RhinoDoc.ActiveDoc;
            Assert.Equal(original, dwg.Path);
            var reopened = dwg.Views.GetPageViews().Single();
            Assert.Equal("A3-Horizontal", reopened.PageName);
            // The reopened page still holds its Drawing text and the frame0 detail.
            Assert.Equal(new[] { "Drawing", "frame0" }, dwg.Objects.Where(o => o.Attributes.ViewportId == reopened.MainViewport.Id).Select(o => o.Name).OrderBy(n => n));
            // The deck line is still in model space, where a ViewportId of Guid.Empty means no
            // page.
            Assert.Equal("deck", dwg.Objects.Single(o => o.Attributes.ViewportId == System.Guid.Empty).Name);
            // The written file holds the sheet's title and the deck the detail shows, back at model scale.
            RhinoApp.RunScript("-_Open \"" + Path.Combine(folder, "Deck Plan.dwg") + "\"", false);
            var written = RhinoDoc.ActiveDoc.Objects.ToList();
            Assert.Equal(new[] { "deck", "Drawing" }, written.Select(o => o.Name).OrderBy(n => n));
            var deck = (Curve)written.Single(o => o.Name == "deck").Geometry;
            // Rounded to 6 places because the model-to-page scaling and back leaves tiny errors.
            Assert.Equal(new[] { 0.0, 0, 1000, 500 }, new[] { deck.PointAtStart.X, deck.PointAtStart.Y, deck.PointAtEnd.X, deck.PointAtEnd.Y }.Select(v => System.Math.Round(v, 6)));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ExportLayout_without_a_picked_page_warns_and_writes_nothing()
        {
            var doc = Host.Open();
            var folder = ExportFolder();
            AddPage(doc, "A3-Horizontal");
            var captions = new List<string>();
            // Nothing is ticked, so Export should only warn; the form is then closed by the test
            // so the command returns.
            Ui.WhenShown<FormLayoutSelect>(form =>
            {
                Ui.CloseMessageBox(captions);
                Ui.Click(form, "btnExport");
                form.Close();
            });

            RhinoApp.RunScript("ndExportLayout", false);

            Assert.Single(captions);
            // The folder stays empty, because no document was saved into it either.
            Assert.Empty(Directory.GetFiles(folder));
            Directory.Delete(folder, true);
        }
    }
}
