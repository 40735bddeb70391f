/*
 * Tests for the drafting label commands, each driven through RhinoApp.RunScript with its prompts
 * answered inline in the script string. Each test opens a model with Host.Open and runs one or two
 * commands. It then inspects what was added: leaders, frames (objects whose NDLeaderBoundingCurve
 * user string is "true"), texts, dimensions, block instances and the stored settings.
 * OpenWithStandards must run before any structure-leader command, because it writes the database
 * rows and Settings.Default values that command reads. Settings.Default is one shared object for
 * the whole test run, so a value a test sets stays for later tests unless it is set again, which
 * is why some tests put values back at their end.
 */
using System;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Xunit;
using Settings = LanneTo.Properties.Settings;

namespace LanneTo.Tests
{
    public class LabelTests
    {
        /// <summary>
        /// Full layer path on which leaders, frames, thickness texts and linear dimensions are
        /// expected; the standard's NTL_DIMENSIONS layer ends up nested under NTL_DRAFTING_.
        /// </summary>
        private const string Dimensions = "NTL_DRAFTING_::NTL_DIMENSIONS";

        /// <summary>
        /// Opens the model with the drafting standards stored as the user's Serialized rows: the
        /// 1/25 dimension style and the dimensions, centre and reference layers.
        /// </summary>
        private static RhinoDoc OpenWithStandards(string model)
        {
            // The model string holds one entry per line (a layer, line or text), with name=,
            // layer= and user:key=value attributes; a quoted entry keeps a value that contains
            // spaces.
            var doc = Host.Open(model);
            using (var db = new draftingEntities())
            {
                // Every row is filed under the same Standard, and Data holds the serialized
                // object.
                void add(string type, string name, object o) => db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = type, Name = name, Data = TestData.Serialize(o) });
                add("LineType", "Center 1/25", new Linetype());
                // The serialized layers carry the short names d, c and r, yet the assertions
                // expect NTL_DIMENSIONS, so the row's Name decides the layer name the command
                // creates.
                add("Layer", "NTL_DIMENSIONS", new Layer { Name = "d" });
                add("Layer", "NTL_CENTER", new Layer { Name = "c" });
                add("Layer", "NTL_REFERENCE", new Layer { Name = "r" });
                // This style's own Name is what becomes current (see the first test).
                // DimensionScale 25 is the factor in the frame and text offsets, for example 3
                // characters x 0.6 x 2 x 25 = 90 wide.
                add("DimensionStyle", "", new DimensionStyle { Name = "NTL-DIM-1/25", DimensionScale = 25, TextHeight = 2.5 });
                db.SaveChanges();
            }
            var s = Settings.Default;
            // Index 8 goes with the 1/25 style seeded here; RescaleLeaders with sc10 is expected
            // to store 5 instead.
            s.manualStructureLeaderScaleIndex = 8;
            s.rescaleIndex = 8;
            // Height 2 is the per-character factor in the frame width: 0.6 x 2 x scale per
            // character.
            s.manualStructureLeaderHeight = 2;
            // The AddBlockInfo option in a script toggles this value and stores it: the first test
            // starts at Yes and ends reading No.
            s.setPartInfoAddBlockInfo = "Yes";
            s.setPartInfoSelArrPts = "No";
            s.setPartInfoOrientation = "Horizontal";
            s.setPartInfoLabelInfo = "PartNumber";
            s.LeaderColor = "Black";
            return doc;
        }

        /// <summary>
        /// One plate 400 long on layer Plates. NDLabel1 "B12-105" gives the leader text 105, the
        /// part after the dash, and NDLabel2 "PL10" becomes the thickness text.
        /// </summary>
        private const string PlateModel = "layer Plates\nline 0,0,0 400,0,0 layer=Plates name=plate user:NDLabel1=B12-105 user:NDLabel2=PL10\n";

        private static LeaderObject[] Leaders(RhinoDoc doc) => doc.Objects.OfType<LeaderObject>().ToArray();
        /// <summary>
        /// A frame is recognised only by its user string, so a rectangle and a rounded outline are
        /// found the same way.
        /// </summary>
        private static RhinoObject[] Frames(RhinoDoc doc) => doc.Objects.Where(o => o.Attributes.GetUserString("NDLeaderBoundingCurve") == "true").ToArray();
        private static TextObject[] Texts(RhinoDoc doc) => doc.Objects.OfType<TextObject>().ToArray();
        /// <summary>
        /// Gives the full path, so nested layers compare as "parent::child".
        /// </summary>
        private static string Layer(RhinoDoc doc, RhinoObject o) => doc.Layers[o.Attributes.LayerIndex].FullPath;

        [Fact]
        public void AddStructureLeader_labels_the_picked_plate_with_leader_frame_and_thickness_text()
        {
            var doc = OpenWithStandards(PlateModel);

            // Prompts in order: the AddBlockInfo option, the object named plate, then the elbow
            // point.
            RhinoApp.RunScript("ndAddStructureLeader AddBlockInfo plate 500,300,0", false);

            var leader = Leaders(doc).Single();
            Assert.Equal("105", leader.LeaderGeometry.Text);
            // The arrow sits at the plate's midpoint (0 to 400 gives 200). The elbow is the picked
            // point, and with Horizontal orientation the end is 100 to its right.
            Assert.Equal(new[] { new Point3d(200, 0, 0), new Point3d(500, 300, 0), new Point3d(600, 300, 0) }, leader.LeaderGeometry.Points3D);
            Assert.Equal(Dimensions, Layer(doc, leader));
            Assert.Equal("PartNumber", leader.Attributes.GetUserString("NDLabelInfoType"));
            // Running the command makes the stored 1/25 style the current dimension style.
            Assert.Equal("NTL-DIM-1/25", doc.DimStyles.Current.Name);

            // A plate gets a rectangle 10% longer than its text (3 characters of 0.6 x 2 x 25),
            // 30 above and below the elbow's end.
            var frame = Frames(doc).Single();
            Assert.Equal(Dimensions, Layer(doc, frame));
            // The arithmetic gives 90 x 1.1 = 99 wide, so x runs from 600 to 699, and y runs 300
            // +/- 30.
            var box = frame.Geometry.GetBoundingBox(true);
            Assert.Equal(new Point3d(600, 270, 0), box.Min);
            Assert.Equal(new Point3d(699, 330, 0), box.Max);

            var thickness = Texts(doc).Single();
            Assert.Equal("PL10", thickness.TextGeometry.Text);
            // The thickness text points back to its leader by storing the leader's Id as a string;
            // the copy and mirror tests find each label's pair this way.
            Assert.Equal(leader.Id.ToString(), thickness.Attributes.GetUserString("NDLabel2Of"));
            // X 649.5 is the middle of the frame from 600 to 699; y 265 is 5 below the frame's
            // bottom at 270, i.e. 5 below the bottom for scale 25.
            Assert.Equal(new Point3d(649.5, 265, 0), thickness.TextGeometry.Plane.Origin);
            Assert.Equal(Dimensions, Layer(doc, thickness));
            // The AddBlockInfo pick flipped the stored Yes to No.
            Assert.Equal("No", Settings.Default.setPartInfoAddBlockInfo);
        }

        [Fact]
        public void AddStructureLeader_vertical_thickness_label_of_a_stiffener_has_a_rounded_frame_turned_down()
        {
            var doc = OpenWithStandards("layer Profiles\nline 0,1000,0 0,1400,0 layer=Profiles name=hp user:NDLabel1=B12-7 \"user:NDLabel2=HP 120x6\"\n");
            // These are set after OpenWithStandards, so they replace the values it wrote.
            Settings.Default.setPartInfoOrientation = "Vertical";
            Settings.Default.setPartInfoLabelInfo = "Assembly";

            // Two LabelInfo picks go round from Assembly to PartNumber to Material; one more is
            // OnlyThickness.
            RhinoApp.RunScript("ndAddStructureLeader LabelInfo LabelInfo LabelInfo hp -300,1100,0", false);

            var leader = Leaders(doc).Single();
            Assert.Equal("HP 120x6", leader.LeaderGeometry.Text);
            // Vertical orientation puts the end 100 below the elbow, at (-300, 1000), while the
            // arrow starts at the profile's midpoint y 1200.
            Assert.Equal(new[] { new Point3d(0, 1200, 0), new Point3d(-300, 1100, 0), new Point3d(-300, 1000, 0) }, leader.LeaderGeometry.Points3D);
            Assert.Equal("OnlyThickness", leader.Attributes.GetUserString("NDLabelInfoType"));
            // Not a plate: two half circles of radius 27.5 and straight sides, turned to run down
            // from the elbow's end.
            var box = Frames(doc).Single().Geometry.GetBoundingBox(true);
            // The width of 55 is two radii of 27.5, centred on the elbow's x of -300; the top at y
            // 1000 is the leader's end, so the outline hangs below it.
            Assert.Equal(-327.5, box.Min.X, 6);
            Assert.Equal(-272.5, box.Max.X, 6);
            Assert.Equal(1000, box.Max.Y, 6);
            // With OnlyThickness the leader itself carries the thickness, and the separate text
            // holds a single space.
            Assert.Equal(" ", Texts(doc).Single().TextGeometry.Text);
        }

        [Fact]
        public void AddStructureLeader_cancelled_at_the_elbow_leaves_no_temporary_point()
        {
            var doc = OpenWithStandards(PlateModel);

            // Cancel answers the elbow prompt after the plate is picked.
            RhinoApp.RunScript("ndAddStructureLeader plate Cancel", false);

            // Only the plate is left, so whatever the command added before the cancel has been
            // removed.
            Assert.Single(doc.Objects);
            Assert.Empty(Leaders(doc));
        }

        [Fact]
        public void HorizontalLabel_writes_the_height_above_the_baseline_with_its_line_and_box()
        {
            var doc = Host.Open("");
            // Starts from 0 so the assertion below shows the Baseline_Z_value pick replacing it.
            Settings.Default.horizontalLabelBLval = 0;

            // Prompts: the Baseline_Z_value option and its point (its y, 2000, becomes the
            // baseline), the reference point, then the label point, of which only x is used.
            RhinoApp.RunScript("ndHorizontalLabel Baseline_Z_value 0,2000,0 1000,12345.6,0 1500,99,0", false);

            Assert.Equal(2000, Settings.Default.horizontalLabelBLval);
            var text = Texts(doc).Single();
            // 12345.6 - 2000 = 10345.6, written rounded to 10346 with the suffix.
            Assert.Equal("10346 ab. BL", text.TextGeometry.Text);
            // The text sits 18 above the reference height (12345.6 + 18) at the label point's x;
            // the label point's y of 99 plays no part.
            Assert.Equal(new Point3d(1500, 12363.6, 0), text.TextGeometry.Plane.Origin);
            Assert.Equal(TextJustification.BottomRight, text.TextGeometry.Justification);
            var curves = doc.Objects.Where(o => o.Geometry is Curve).ToArray();
            // The label is right of the reference point, so the line runs back left from it: the
            // text length (12 characters of 0.6 x 3) plus 260.
            var line = curves.Single(c => c.Attributes.ObjectColor == System.Drawing.Color.Red).Geometry.GetBoundingBox(true);
            // 12 characters x 0.6 x 3 = 21.6, plus 260, measured back from x 1500.
            Assert.Equal(1500 - 21.6 - 260, line.Min.X, 6);
            Assert.Equal(1500, line.Max.X, 6);
            Assert.Equal(12345.6, line.Min.Y, 6);
            var box = curves.Single(c => c.Attributes.ObjectColor == System.Drawing.Color.White).Geometry.GetBoundingBox(true);
            // The white box is 100 wide, ending 20 plus the text length left of the label point,
            // and 27 tall starting at the text's baseline height.
            Assert.Equal(new Point3d(1500 - 141.6, 12363.6, 0), box.Min);
            Assert.Equal(new Point3d(1500 - 41.6, 12390.6, 0), box.Max);
        }

        [Fact]
        public void VerticalLabel_dimensions_each_point_to_the_centre_line_with_a_thickness_box()
        {
            // One centre line at x 0 on the centre layer, and the dimensions layer already
            // present.
            var doc = Host.Open("layer NTL_DRAFTING_::NTL_DIMENSIONS\nline 0,0,0 0,3000,0 layer=NTL_DRAFTING_::NTL_CENTER\n");

            RhinoApp.RunScript("ndVerticalLabel 800,1000,0 -600,2000,0 Enter", false);

            var dims = doc.Objects.OfType<LinearDimensionObject>().ToArray();
            // Each value is the horizontal distance to the centre line, taken without sign: the
            // point at x -600 gives 600.
            Assert.Equal(new[] { 800.0, 600.0 }, dims.Select(d => d.LinearDimensionGeometry.NumericValue));
            Assert.All(dims, d => Assert.Equal(Dimensions, Layer(doc, d)));
            var boxes = doc.Objects.Where(o => o.Geometry is Curve && o.Attributes.ObjectColor == System.Drawing.Color.White)
                .Select(o => o.Geometry.GetBoundingBox(true)).ToArray();
            Assert.Equal(2, boxes.Length);
            // The first point's box is 27 wide and 94 tall, starting 47 left of and 40 above the
            // point at (800, 1000).
            Assert.Equal(new Point3d(753, 1040, 0), boxes[0].Min);
            Assert.Equal(new Point3d(780, 1134, 0), boxes[0].Max);
            // Enter ends the command and gives back the layer that was current.
            Assert.Equal("Default", doc.Layers.CurrentLayer.FullPath);
        }

        [Fact]
        public void VerticalLabel_without_centre_lines_says_so_and_adds_nothing()
        {
            // The only line is on the default layer, so no centre line is found.
            var doc = Host.Open("line 0,0,0 0,3000,0\n");
            var captions = new System.Collections.Generic.List<string>();
            // Catches the next message box, records its caption and closes it so the command can
            // go on.
            Ui.CloseMessageBox(captions);

            RhinoApp.RunScript("ndVerticalLabel 800,1000,0 Enter", false);

            Assert.Single(captions);
            // Only the model's own line remains.
            Assert.Single(doc.Objects);
        }

        /// <summary>
        /// A second plate 500 above the first, with part 106 and thickness PL12.
        /// </summary>
        private const string TwoPlates = PlateModel + "line 0,500,0 400,500,0 layer=Plates name=plate2 user:NDLabel1=B12-106 user:NDLabel2=PL12\n";

        [Fact]
        public void CopyMoveStructureLabels_copies_the_label_onto_the_plate_it_lands_on_with_that_plate_number()
        {
            var doc = OpenWithStandards(TwoPlates);
            RhinoApp.RunScript("ndAddStructureLeader AddBlockInfo plate 500,300,0", false);
            var original = Leaders(doc).Single();

            // Selects everything, then moves from 0,0 to 0,500, which lands the label on the
            // second plate.
            RhinoApp.RunScript("ndCopyMoveStructureLabels all Enter 0,0,0 0,500,0 Enter", false);

            var copy = Leaders(doc).Single(l => l.Id != original.Id);
            // The copy takes its number from the plate under its arrow (106), not from the copied
            // leader (105).
            Assert.Equal("106", copy.LeaderGeometry.Text);
            Assert.Equal(new[] { new Point3d(200, 500, 0), new Point3d(500, 800, 0), new Point3d(600, 800, 0) }, copy.LeaderGeometry.Points3D);
            Assert.Equal(Dimensions, Layer(doc, copy));
            var copyText = Texts(doc).Single(t => t.Attributes.GetUserString("NDLabel2Of") == copy.Id.ToString());
            Assert.Equal("PL12", copyText.TextGeometry.Text);
            // This is the original text's 265 shifted by the 500 move.
            Assert.Equal(new Point3d(649.5, 765, 0), copyText.TextGeometry.Plane.Origin);
            Assert.Equal(2, Frames(doc).Length);
            // The original label stays whole.
            Assert.Equal("105", original.LeaderGeometry.Text);
            var originalText = Texts(doc).Single(t => t.Attributes.GetUserString("NDLabel2Of") == original.Id.ToString());
            Assert.Equal("PL10", originalText.TextGeometry.Text);
            Assert.Equal(new Point3d(649.5, 265, 0), originalText.TextGeometry.Plane.Origin);
            // No text dot objects remain in the document after the command.
            Assert.Empty(doc.Objects.OfType<TextDotObject>());
        }

        [Fact]
        public void CopyMoveStructureLabels_without_labels_in_the_pick_says_so()
        {
            var doc = OpenWithStandards(TwoPlates);
            var captions = new System.Collections.Generic.List<string>();
            Ui.CloseMessageBox(captions);

            RhinoApp.RunScript("ndCopyMoveStructureLabels all Enter 0,0,0 0,500,0 Enter", false);

            Assert.Single(captions);
            // Only the two plates remain; nothing was copied.
            Assert.Equal(2, doc.Objects.Count());
        }

        [Fact]
        public void MirrorStructureLabels_mirrors_the_label_across_the_line_onto_the_other_plate()
        {
            var doc = OpenWithStandards(TwoPlates);
            RhinoApp.RunScript("ndAddStructureLeader AddBlockInfo plate 500,300,0", false);
            var original = Leaders(doc).Single();

            // Mirror line along y 250, from 0,250 to 100,250.
            RhinoApp.RunScript("ndMirrorStructureLabels all Enter 0,250,0 100,250,0", false);

            var mirrored = Leaders(doc).Single(l => l.Id != original.Id);
            Assert.Equal("106", mirrored.LeaderGeometry.Text);
            // Each point is reflected across y 250: (200, 0) goes to (200, 500) on the second
            // plate, and the elbow 300 goes to 200.
            Assert.Equal(new[] { new Point3d(200, 500, 0), new Point3d(500, 200, 0), new Point3d(600, 200, 0) }, mirrored.LeaderGeometry.Points3D);
            var text = Texts(doc).Single(t => t.Attributes.GetUserString("NDLabel2Of") == mirrored.Id.ToString());
            Assert.Equal("PL12", text.TextGeometry.Text);
            // 265 reflected across 250 is 235.
            Assert.Equal(new Point3d(649.5, 235, 0), text.TextGeometry.Plane.Origin);
            // The original frame spans 270 to 330; its reflection spans 170 to 230, the only frame
            // below 250.
            var frame = Frames(doc).Select(f => f.Geometry.GetBoundingBox(true)).Single(b => b.Min.Y < 250);
            Assert.Equal(new Point3d(600, 170, 0), frame.Min);
        }

        [Fact]
        public void RescaleLeaders_rebuilds_the_label_at_the_new_scale_and_removes_the_old_one()
        {
            var doc = OpenWithStandards(PlateModel);
            RhinoApp.RunScript("ndAddStructureLeader AddBlockInfo plate 500,300,0", false);
            var old = Leaders(doc).Single();

            // Prompts: the NewScale option set to sc10, select all, then Enter.
            RhinoApp.RunScript("ndRescaleLeaders NewScale=sc10 all Enter", false);

            Assert.Equal(5, Settings.Default.rescaleIndex);
            Assert.Equal("NTL-DIM-1/10", doc.DimStyles.Current.Name);
            Assert.Equal(10, doc.DimStyles.Current.DimensionScale);
            var leader = Leaders(doc).Single();
            // A different Id with only one leader left shows the label was rebuilt and the old one
            // deleted.
            Assert.NotEqual(old.Id, leader.Id);
            Assert.Equal("105", leader.LeaderGeometry.Text);
            Assert.Equal(new[] { new Point3d(200, 0, 0), new Point3d(500, 300, 0), new Point3d(600, 300, 0) }, leader.LeaderGeometry.Points3D);
            // 3 characters of 0.6 x 2 x 10, 10% longer; 30 x 10/25 = 12 above and below.
            var box = Frames(doc).Single().Geometry.GetBoundingBox(true);
            // 3 x 0.6 x 2 x 10 = 36, and 36 x 1.1 = 39.6, so x runs from 600 to 639.6.
            Assert.Equal(new Point3d(600, 288, 0), box.Min);
            Assert.Equal(639.6, box.Max.X, 6);
            Assert.Equal(312, box.Max.Y, 6);
            var text = Texts(doc).Single();
            Assert.Equal("PL10", text.TextGeometry.Text);
            Assert.Equal(leader.Id.ToString(), text.Attributes.GetUserString("NDLabel2Of"));
            // 2 below the frame's bottom of 288, the 5 offset scaled by 10/25.
            Assert.Equal(286, text.TextGeometry.Plane.Origin.Y, 6);
        }

        [Fact]
        public void RearrangeSectionLetters_closes_the_gaps_in_the_letters_and_their_view_names()
        {
            // Letter B is on three objects and D on two; the three view names refer to B, D and F,
            // and F has no section line.
            var doc = Host.Open(
                "text 0,0,0 B user:NDSectionLineLetter=B\ntext 0,100,0 B user:NDSectionLineLetter=B\nline 0,0,0 0,100,0 user:NDSectionLineLetter=B\n" +
                "text 500,0,0 D user:NDSectionLineLetter=D\ntext 500,100,0 D user:NDSectionLineLetter=D\n" +
                "text 1000,0,0 \"B-B VIEW\" \"user:NDLetterViewName=B-B VIEW\" \"user:NDViewName=SIDE VIEW\"\n" +
                "text 1000,500,0 \"D-D VIEW\" \"user:NDLetterViewName=D-D VIEW\" \"user:NDViewName=TOP VIEW\"\n" +
                "text 1000,900,0 \"F-F VIEW\" \"user:NDLetterViewName=F-F VIEW\" \"user:NDViewName=END VIEW\"\n");
            // False makes view names get the new letter alone, without the old name kept beside
            // it.
            Settings.Default.HoldPositionWithLetterViewName = false;

            RhinoApp.RunScript("ndRearrangeSectionLetters", false);

            // Finds a text by its exact insertion point, which the command is expected to keep.
            string textAt(double x, double y) => Texts(doc).Single(t => t.TextGeometry.Plane.Origin == new Point3d(x, y, 0)).TextGeometry.Text;
            Assert.Equal(new[] { "A", "A", "B", "B" }, new[] { textAt(0, 0), textAt(0, 100), textAt(500, 0), textAt(500, 100) });
            // Letters are reassigned in order of first use with no gaps: B becomes A and D becomes
            // B, including the line's user string.
            Assert.Equal(new[] { "A", "A", "A", "B", "B" }, doc.Objects.Select(o => o.Attributes.GetUserString("NDSectionLineLetter")).Where(l => l != null));
            // F has no letters left, so its text falls back to its NDViewName and its letter view
            // name is removed.
            Assert.Equal(new[] { "A-A VIEW", "B-B VIEW", "END VIEW" }, new[] { textAt(1000, 0), textAt(1000, 500), textAt(1000, 900) });
            Assert.Null(Texts(doc).Single(t => t.TextGeometry.Text == "END VIEW").Attributes.GetUserString("NDLetterViewName"));
        }

        [Fact]
        public void BlockIntersection_adds_the_extension_arrow_with_its_value_and_the_seam_icon()
        {
            var doc = OpenWithSeamIcon();

            // Prompts: the extension start, the ExtensionValue option with -25, the extension end,
            // then the seam start and end.
            RhinoApp.RunScript("ndBlockIntersection 0,0,0 ExtensionValue -25 0,1000,0 300,500,0 100,500,0", false);

            Assert.Equal(-25, Settings.Default.blockIntExtValue);
            var arrow = Leaders(doc).Single();
            Assert.Equal(" ", arrow.LeaderGeometry.Text);
            // The arrow has no text of its own; the end point appears twice, so the leader has no
            // elbow run.
            Assert.Equal(new[] { new Point3d(0, 0, 0), new Point3d(0, 1000, 0), new Point3d(0, 1000, 0) }, arrow.LeaderGeometry.Points3D);
            var value = Texts(doc).Single();
            Assert.Equal("-25", value.TextGeometry.Text);
            // For an upward extension the value sits 10 right of and 10 below the end, hanging
            // from its top-left.
            Assert.Equal(new Point3d(10, 990, 0), value.TextGeometry.Plane.Origin);
            Assert.Equal(TextJustification.TopLeft, value.TextGeometry.Justification);
            // Seam running to -X: the icon is turned so its X axis is world Y, at the seam's end.
            var seam = doc.Objects.OfType<InstanceObject>().Single();
            // The instance's one sub-object is the icon's tick, placed and turned by the block
            // transform.
            var tick = seam.GetSubObjects().Single().Geometry.GetBoundingBox(true);
            Assert.Equal(new Point3d(100, 500, 0), tick.Min);
            Assert.Equal(new Point3d(100, 520, 0), tick.Max);
        }

        /// <summary>The standards and the stored seam icon: a 20 long tick along X from the origin.</summary>
        private static RhinoDoc OpenWithSeamIcon()
        {
            // Empty model, so only the standards and the icon row are present.
            var doc = OpenWithStandards("");
            using (var db = new draftingEntities())
            {
                // Icon data is a geometry-to-attributes map, the same shape as the paper
                // templates.
                var icon = new System.Collections.Generic.Dictionary<GeometryBase, ObjectAttributes>
                {
                    { new LineCurve(new Point3d(0, 0, 0), new Point3d(20, 0, 0)), new ObjectAttributes { Name = "tick" } },
                };
                db.Serialized.Add(new Serialized { Standard = "Valvivel", Type = "Icon", Name = "BlockIntSeamPoint", Data = TestData.Serialize(icon) });
                db.SaveChanges();
            }
            // Extension value the next test writes as +50, since it gives no ExtensionValue of its
            // own.
            Settings.Default.blockIntExtValue = 50;
            return doc;
        }

        [Fact]
        public void BlockIntersection_writes_a_positive_value_with_a_plus_beside_a_leftward_extension()
        {
            var doc = OpenWithSeamIcon();

            // Prompts: the extension from 0,0 to -800,0, then the seam from 0,0 to 0,300.
            RhinoApp.RunScript("ndBlockIntersection 0,0,0 -800,0,0 0,0,0 0,300,0", false);

            var value = Texts(doc).Single();
            // A positive value gets an explicit plus sign.
            Assert.Equal("+50", value.TextGeometry.Text);
            // For a leftward extension the value sits 10 right of and 10 above the end (-800 + 10,
            // 0 + 10), from its bottom-left.
            Assert.Equal(new Point3d(-790, 10, 0), value.TextGeometry.Plane.Origin);
            Assert.Equal(TextJustification.BottomLeft, value.TextGeometry.Justification);
            // Seam running to +Y: the icon keeps the world axes, at the seam's end.
            var tick = doc.Objects.OfType<InstanceObject>().Single().GetSubObjects().Single().Geometry.GetBoundingBox(true);
            Assert.Equal(new Point3d(0, 300, 0), tick.Min);
            Assert.Equal(new Point3d(20, 300, 0), tick.Max);
        }

        [Fact]
        public void BlockIntersection_cancelled_at_the_seam_keeps_the_extension_without_an_icon()
        {
            var doc = OpenWithSeamIcon();

            // Cancel answers the seam's first point, after the extension is already drawn.
            RhinoApp.RunScript("ndBlockIntersection 0,0,0 -800,0,0 Cancel", false);

            // The arrow and its value text stay; only the icon is missing.
            Assert.Single(Leaders(doc));
            Assert.Single(Texts(doc));
            Assert.Empty(doc.Objects.OfType<InstanceObject>());
        }

        [Fact]
        public void RearrangeSectionLetters_can_keep_the_old_view_name_beside_the_new_letters()
        {
            var doc = Host.Open(
                "text 0,0,0 C user:NDSectionLineLetter=C\ntext 0,100,0 C user:NDSectionLineLetter=C\n" +
                "text 1000,0,0 \"C-C VIEW\" \"user:NDLetterViewName=C-C VIEW\" \"user:NDViewName=SIDE VIEW\"\n");
            // True keeps the previous view name next to the new letter view name.
            Settings.Default.HoldPositionWithLetterViewName = true;

            RhinoApp.RunScript("ndRearrangeSectionLetters", false);

            // C becomes A, and the view text gets the bracketed old name after the new letter
            // name.
            Assert.Equal(new[] { "A", "A", "A-A VIEW [SIDE ]" }, Texts(doc).Select(t => t.TextGeometry.Text));
            Assert.Equal("A-A VIEW", Texts(doc)[2].Attributes.GetUserString("NDLetterViewName"));
            // Puts the setting back, since Settings.Default is shared with later tests.
            Settings.Default.HoldPositionWithLetterViewName = false;
        }

        [Fact]
        public void AddStructureLeader_with_a_picked_arrow_point_starts_there_and_removes_the_marker_points()
        {
            var doc = OpenWithStandards(PlateModel);

            // Prompts: the SelectArrowPoints option, the plate, the arrow point on it, then the
            // elbow.
            RhinoApp.RunScript("ndAddStructureLeader SelectArrowPoints plate 300,0,0 500,300,0", false);

            // The leader starts at the picked 300,0 instead of the plate's midpoint at 200.
            Assert.Equal(new Point3d(300, 0, 0), Leaders(doc).Single().LeaderGeometry.Points3D[0]);
            Assert.Empty(doc.Objects.OfType<PointObject>());
            // Sets the setting back to No after the run, so later tests start from the default.
            Settings.Default.setPartInfoSelArrPts = "No";
        }
    }
}
