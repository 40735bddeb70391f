/*
 * Static helpers for a Rhino drafting plugin that build sheet content and automatic dimensions.
 * They generate scale diagrams from cached settings or a modal dialog, load title-block objects
 * from serialized bytes and fill in their texts, collect polyline vertices inside the
 * CmdMake2dAuto box, and save or reload them as scene points through the draftingEntities
 * database. They also place labelled leaders whose text is moved away from existing breps.
 * Dimensioning runs from DimTop, DimSide or DimFrames into PlaceRectangle or PlaceRectangleSide,
 * which group points by nearest reference curve in GetRefGroups and pass each point to
 * SetPtDimension; SetPtDimension stacks dimension lines by a running offset and adds a helper
 * surface through AddRectangle. The static sceneRecID is shared state: GetLookingToText and
 * ImportPtsOfScene set it, and ImportPtsOfScene reads it when given no id.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Rhino;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using Rhino.DocObjects;
using Rhino.FileIO;
using System.Data;

namespace LanneTo
{
    class csMethods
    {
        static List<int> numbers = new List<int>() { 200, 300, 400, 500, 600, 700, 800, -200, -300, -400, -500, -600, -700, -800 };
        /// <summary>
        /// Record id of the saved scene. ImportPtsOfScene uses it whenever it is called with recID
        /// 0 and overwrites it with any nonzero recID; GetLookingToText sets it from the nearest
        /// SECTION text's sceneRecID user string.
        /// </summary>
        internal static long sceneRecID;

        /// <summary>
        /// Classifies the curve direction at the point of crv1 nearest wldPt by comparing the
        /// tangent there with +X, -X, +Y and -Y. The unsigned angle to each axis is computed and
        /// the smallest one decides: if it belongs to an X axis the result is Horizontal, otherwise
        /// Vertical. Example: tangent (0.2, 1, 0) is about 11 degrees from +Y and 79 from +X, which
        /// gives Vertical.
        /// </summary>
        internal static string getOrientation(Point3d wldPt, Curve crv1)
        {
            crv1.ClosestPoint(wldPt, out double t1);

            Vector3d tangentAtT1 = crv1.TangentAt(t1);
            double angleFromX = Math.Abs(Vector3d.VectorAngle(tangentAtT1, Vector3d.XAxis));
            double angleFromMinusX = Math.Abs(Vector3d.VectorAngle(tangentAtT1, -Vector3d.XAxis));
            double angleFromY = Math.Abs(Vector3d.VectorAngle(tangentAtT1, Vector3d.YAxis));
            double angleFromMinusY = Math.Abs(Vector3d.VectorAngle(tangentAtT1, -Vector3d.YAxis));
            double[] numbers = { angleFromX, angleFromMinusX, angleFromY, angleFromMinusY };

            // Ties go to Horizontal. A tangent of (1, 1, 0) is 45 degrees from both +X and +Y, and
            // a tangent along Z is 90 degrees from all four axes, so both return Horizontal.
            if (numbers.Min() == angleFromX || numbers.Min() == angleFromMinusX)
                return "Horizontal";
            else
                return "Vertical";
        }

        /// <summary>
        /// Grows an empty box by the accurate bounding box of each object's geometry. For an empty
        /// array the result stays BoundingBox.Empty, which is not a valid box, so callers need to
        /// check IsValid before using it.
        /// </summary>
        internal static BoundingBox GetBBoxOfObjs(RhinoObject[] objs)
        {
            BoundingBox bbox = BoundingBox.Empty;

            foreach (var item in objs)
                bbox.Union(item.Geometry.GetBoundingBox(true));

            return bbox;
        }

        /// <summary>
        /// Picks a diagram kind from the first three characters of sceneName: FRO and BAC both give
        /// Frames, TOP gives Top, BTM gives Bottom, STB gives Side Reverse and POR gives Side. When
        /// CheckCache finds saved settings for that kind, the diagram is regenerated at once and
        /// its objects are returned. Otherwise a modal FormGetScaleDiagram at 1/25 is shown, and
        /// whatever csScaleDiagGenerator.genObjects holds after it closes is returned. sceneName
        /// needs at least three characters or Substring throws.
        /// </summary>
        internal static RhinoObject[] InsertBlock(string sceneName)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            string check = sceneName.Substring(0, 3);
            FormGetScaleDiagram getScaleDiagram = null;

            switch (check)
            {
                case "FRO":
                    if (CheckCache("Frames")) return csScaleDiagGenerator.genObjects;
                    else getScaleDiagram = new FormGetScaleDiagram("Frames", "1/25", sceneName);
                    break;

                case "BAC":
                    if (CheckCache("Frames")) return csScaleDiagGenerator.genObjects;
                    else getScaleDiagram = new FormGetScaleDiagram("Frames", "1/25", sceneName);
                    break;

                case "TOP":
                    if (CheckCache("Top")) return csScaleDiagGenerator.genObjects;
                    else getScaleDiagram = new FormGetScaleDiagram("Top", "1/25", sceneName);
                    break;

                case "BTM":
                    if (CheckCache("Bottom")) return csScaleDiagGenerator.genObjects;
                    else getScaleDiagram = new FormGetScaleDiagram("Bottom", "1/25", sceneName);
                    break;

                case "STB":
                    if (CheckCache("Side Reverse")) return csScaleDiagGenerator.genObjects;
                    else getScaleDiagram = new FormGetScaleDiagram("Side Reverse", "1/25", sceneName);
                    break;

                case "POR":
                    if (CheckCache("Side")) return csScaleDiagGenerator.genObjects;
                    else getScaleDiagram = new FormGetScaleDiagram("Side", "1/25", sceneName);
                    break;
            }

            // An unrecognised prefix leaves the dialog unset, so an empty array comes back and no
            // diagram is drawn.
            if (getScaleDiagram == null)
                return new RhinoObject[0];
            // ShowDialog blocks until the user closes the form, and genObjects is read only after
            // that.
            getScaleDiagram.BringToFront();
            getScaleDiagram.ShowDialog();

            return csScaleDiagGenerator.genObjects;
        }

        /// <summary>
        /// Turns on annotation scaling for both model space and layout space on the given document.
        /// </summary>
        internal static void setSpaceScalingVariables(ref RhinoDoc doc)
        {
            doc.LayoutSpaceAnnotationScalingEnabled = true;
            doc.ModelSpaceAnnotationScalingEnabled = true;
        }

        /// <summary>
        /// Looks up saved parameters for a diagram kind in FormGetScaleDiagram.diagCache. When
        /// found, it records the kind in the Diagram setting, rebuilds the diagram straight from
        /// those values and returns true; when not found it does nothing and returns false, so the
        /// caller falls back to the dialog. Top and Bottom share GenerateTopDiagram and differ only
        /// in its last flag; Side and Side Reverse take no padding.
        /// </summary>
        private static bool CheckCache(string diagram)
        {
            if (FormGetScaleDiagram.diagCache.Keys.Contains(diagram))
            {
                FormGetScaleDiagram.DiagramCache d = FormGetScaleDiagram.diagCache[diagram];
                Properties.Settings.Default.Diagram = diagram;
                // The cached Padding is passed on only when drawPadding is set; otherwise the text
                // "0" is used and the stored padding is ignored.
                string padding = "0";
                if (d.drawPadding) padding = d.Padding;
                switch (diagram)
                {
                    case "Frames":
                        csScaleDiagGenerator.GenerateFrames(d.Beam, d.Draught, d.RefLine, d.Height, d.Scale,
                            d.drawRefline, d.drawDraught, padding, d.drawBaseline);
                        break;

                    case "Top":
                        csScaleDiagGenerator.GenerateTopDiagram(d.Length, d.Frames, d.Beam, d.Scale, padding, false);
                        break;

                    case "Bottom":
                        csScaleDiagGenerator.GenerateTopDiagram(d.Length, d.Frames, d.Beam, d.Scale, padding, true);
                        break;

                    case "Side":
                        csScaleDiagGenerator.GenerateSideDiagram(d.Length, d.Frames, d.RefLine, d.Draught, d.Height,
                            d.Scale, d.drawRefline, d.drawDraught, d.drawBaseline);
                        break;

                    case "Side Reverse":
                        csScaleDiagGenerator.GenerateSideReverseDiagram(d.Length, d.Frames, d.RefLine, d.Draught,
                            d.Height, d.Scale, d.drawRefline, d.drawDraught, d.drawBaseline);
                        break;
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Maps a paper choice to a (width, height) pair in millimetres from the ISO 216 A series.
        /// The two entries for each size return the same numbers in swapped order; for example, A3
        /// gives (297, 420) or (420, 297). Any other text is logged and gives (0, 0), so the caller
        /// receives a zero-sized sheet.
        /// </summary>
        internal static (double, double) GetPaperSize(string selectedText)
        {
            switch (selectedText)
            {
                case "A0-DİKEY": return (841, 1189);
                case "A0-YATAY": return (1189, 841);
                case "A1-DİKEY": return (594, 841);
                case "A1-YATAY": return (841, 594);
                case "A2-DİKEY": return (420, 594);
                case "A2-YATAY": return (594, 420);
                case "A3-DİKEY": return (297, 420);
                case "A3-YATAY": return (420, 297);
                case "A4-DİKEY": return (210, 297);
                case "A4-YATAY": return (297, 210);
                default:
                    csLogger.log(selectedText + " paper size not defined!");
                    return (0, 0);
            }
        }

        /// <summary>
        /// Fills the title-block texts of every object in the active document from paperData,
        /// choosing the field by the object's Name. Objects whose NDTextEdited user string is
        /// "true" are skipped. Every text object reached is then marked "true" whether or not its
        /// name matched, so each text is written only once. GetPaperObjsToDoc resets the flag to
        /// empty on newly added objects, which is what lets this method fill them.
        /// </summary>
        internal static void SetPaperTexts(FormCreateLayout.PaperData paperData)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            foreach (RhinoObject obj in doc.Objects)
            {
                if (obj.Attributes.GetUserString("NDTextEdited") == "true")
                    continue;

                // Non-text geometry is skipped before the flag is set, so only text objects get
                // marked.
                TextEntity txtObj = obj.Geometry as TextEntity;
                if (txtObj == null) continue;

                switch (obj.Name)
                {
                    case "Date": txtObj.Text = paperData.date; break;
                    case "revDate": txtObj.Text = paperData.date; break;
                    case "Project": txtObj.Text = paperData.project; break;
                    case "Drawing": txtObj.Text = paperData.drawing; break;
                    case "DrawnBy": txtObj.Text = paperData.drawnBy; break;
                    case "DrawnByDate": txtObj.Text = paperData.date; break;
                    case "DwgNo": txtObj.Text = paperData.dwgNo; break;
                    case "Paper": txtObj.Text = paperData.paper; break;
                    // CheckedBy and ApprovedBy get a fixed name when csDbConfig.CompanyID is 0,
                    // and the drawing author otherwise.
                    case "CheckedBy": txtObj.Text = (csDbConfig.CompanyID == 0) ? "VALVIVEL" : paperData.drawnBy; break;
                    case "CheckedByDate": txtObj.Text = paperData.date; break;
                    case "ApprovedBy": txtObj.Text = (csDbConfig.CompanyID == 0) ? "VALVIVEL" : paperData.drawnBy; break;
                    case "ApprovedByDate": txtObj.Text = paperData.date; break;
                    // The Sheet fields are Rhino text-field formulas, so Rhino fills in the page
                    // number and page count on each layout.
                    case "Sheet": txtObj.Text = "%<pagenumber>% / %<numpages>%"; break;
                    case "Sheet1": txtObj.Text = "%<pagenumber>%"; break;
                    case "Sheet2": txtObj.Text = "%<numpages>%"; break;
                    case "Scale": txtObj.Text = paperData.scale; break;
                }
                obj.Attributes.SetUserString("NDTextEdited", "true");
                obj.CommitChanges();

            }
        }

        /// <summary>
        /// Adds the objects of a serialized sheet template to doc. data must deserialize to a
        /// Dictionary of geometry and attributes. Each geometry is added with its attributes moved
        /// onto the first layer whose name contains NTL_LAYOUT. The first dim style whose name
        /// contains NTL-DIM-1/30 is made current and used to restyle text. Both the layer and the
        /// style must exist in the document, since their Index is read without a null check.
        /// </summary>
        internal static void GetPaperObjsToDoc(RhinoDoc doc, byte[] data, string standard)
        {
            var deserializedObjs = csScaleDiagGenerator.DeserializeFromBytes(data) as Dictionary<GeometryBase, ObjectAttributes>;

            Layer layout = doc.Layers.Where(l => l.Name != null).Where(l => l.Name.Contains("NTL_LAYOUT")).FirstOrDefault();

            DimensionStyle layoutDim = doc.DimStyles.Where(l => l.Name != null)
                .Where(l => l.Name.Contains("NTL-DIM-1/30")).FirstOrDefault();
            // The NTL-DIM-1/30 style is made current here and is also passed to fixEntity for each
            // text.
            doc.DimStyles.SetCurrent(layoutDim.Index, true);

            foreach (KeyValuePair<GeometryBase, ObjectAttributes> obj in deserializedObjs)
            {
                // Detail views in the template are not copied.
                if (obj.Key is DetailView) continue;

                var attributes = obj.Value;
                // The layout icon text is left out when the configuration setting is Piping.
                if (attributes.Name == "steelerLayoutIcon")
                    if (Properties.Settings.Default.configuration == "Piping")
                        continue;
                attributes.LayerIndex = layout.Index;

                // Hatches, curves and texts plot in their own object colour, copied from the
                // template's object colour, instead of the layer's plot colour.
                if (obj.Key is Hatch || obj.Key is Curve || obj.Key is TextEntity)
                {
                    attributes.PlotColorSource = ObjectPlotColorSource.PlotColorFromObject;
                    attributes.PlotColor = attributes.ObjectColor;
                }
                Guid id = doc.Objects.Add(obj.Key, attributes);
                // The added object is fetched back so its NDTextEdited flag can be cleared; an
                // empty flag lets SetPaperTexts fill the object later.
                RhinoObject rhinoObject = new ObjRef(id).Object();
                rhinoObject.Attributes.SetUserString("NDTextEdited", "");
                rhinoObject.CommitChanges();

                TextEntity entity = rhinoObject.Geometry as TextEntity;
                if (entity == null) continue;
                // Texts are restyled in one of two ways depending on the standard. For the two
                // named standards, fixEntity applies the layout dim style and fixed heights. For
                // any other standard, appendTextFeatures applies the font, height and
                // justification stored in the template's user strings.
                if (standard == "Valvivel" | standard == "Cantiere")
                    fixEntity(entity, rhinoObject, attributes, layoutDim);
                else
                    appendTextFeatures(ref rhinoObject, attributes);
            }
            doc.Views.Redraw();
        }

        /// <summary>
        /// Restyles a text object from user strings on objectAttributes: NDTextFontFamilyName
        /// (default Arial), NDTextHeight (default "2") and NDTextJustification (default
        /// MiddleCenter). The Font instance comes from a throwaway "test" text added in that family
        /// on world XY; the font is read from it and the text is deleted afterwards. The height is
        /// parsed with the invariant culture, so "2.5" works while "2,5" throws a FormatException.
        /// </summary>
        internal static void appendTextFeatures(ref RhinoObject textObj, ObjectAttributes objectAttributes)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            string fontFamilyName = objectAttributes.GetUserString("NDTextFontFamilyName");
            if (string.IsNullOrWhiteSpace(fontFamilyName)) fontFamilyName = "Arial";
            // The temporary text is needed only to obtain a Font object for the family; its
            // content, plane and height do not affect the result.
            Guid textGuid = doc.Objects.AddText("test", Plane.WorldXY, 1, fontFamilyName, false, false);
            Rhino.DocObjects.Font textFont = (new ObjRef(textGuid).Object() as TextObject).TextGeometry.Font;

            var textObject = textObj as TextObject;
            textObject.TextGeometry.Font = textFont;

            string textHeight = objectAttributes.GetUserString("NDTextHeight");
            string textJustification = objectAttributes.GetUserString("NDTextJustification");

            if (string.IsNullOrWhiteSpace(textHeight)) textHeight = "2";
            if (string.IsNullOrWhiteSpace(textJustification)) textJustification = "MiddleCenter";

            textObject.TextGeometry.TextHeight = double.Parse(textHeight, CultureInfo.InvariantCulture);
            textObject.TextGeometry.Justification = getJustificationFromStr(textJustification);

            textObject.CommitChanges();
            textObj.CommitChanges();
            // Removes the temporary text with quiet and ignoreModes set, so only the restyled
            // object remains.
            doc.Objects.Delete(new ObjRef(textGuid), true, true);
        }

        /// <summary>
        /// Turns a TextJustification member name into its value. Names must match exactly,
        /// including case. Anything else, including an empty string, gives MiddleCenter, the same
        /// value appendTextFeatures uses when the string is missing.
        /// </summary>
        private static TextJustification getJustificationFromStr(string str)
        {
            switch (str)
            {
                case "Bottom": return TextJustification.Bottom;
                case "BottomCenter": return TextJustification.BottomCenter;
                case "BottomLeft": return TextJustification.BottomLeft;
                case "BottomRight": return TextJustification.BottomRight;
                case "Center": return TextJustification.Center;
                case "Left": return TextJustification.Left;
                case "Middle": return TextJustification.Middle;
                case "MiddleCenter": return TextJustification.MiddleCenter;
                case "MiddleLeft": return TextJustification.MiddleLeft;
                case "MiddleRight": return TextJustification.MiddleRight;
                case "None": return TextJustification.None;
                case "Right": return TextJustification.Right;
                case "Top": return TextJustification.Top;
                case "TopCenter": return TextJustification.TopCenter;
                case "TopLeft": return TextJustification.TopLeft;
                case "TopRight": return TextJustification.TopRight;
                default: return TextJustification.MiddleCenter;
            }
        }

        /// <summary>
        /// Applies the layout dim style to a template text. The override style, dimension scale and
        /// mask colour come from layoutDim, and justification is BottomLeft, or BottomCenter for
        /// the layout icon. Height is set first by name: 3 for Project and Drawing, 1.5 for
        /// DrawnByKey, and the style's text height for all others. It is then set by content, so a
        /// notice overrides the name rule: text containing the property notice gets 1.5, and text
        /// containing either law notice gets 1.2. textObj is committed after these edits.
        /// </summary>
        internal static void fixEntity(TextEntity entity, RhinoObject textObj, ObjectAttributes objectAttributes, DimensionStyle layoutDim)
        {
            entity.SetOverrideDimStyle(layoutDim);
            if (objectAttributes.Name == "Project" || objectAttributes.Name == "Drawing")
                entity.TextHeight = 3;
            else if (objectAttributes.Name == "DrawnByKey")
                entity.TextHeight = 1.5;
            else
                entity.TextHeight = layoutDim.TextHeight;
            if (entity.Text.Contains("INTELLECTUAL PROPERTY")) entity.TextHeight = 1.5;
            if (entity.Text.Contains("A TERMINI DI LEGGE") || entity.Text.Contains("ACCORDING TO LAW IT IS STRICTLY"))
                entity.TextHeight = 1.2;
            entity.DimensionScale = layoutDim.DimensionScale;
            entity.MaskColorSource = layoutDim.MaskColorSource;
            entity.MaskColor = layoutDim.MaskColor;
            entity.Justification = TextJustification.BottomLeft;
            if (objectAttributes.Name == "steelerLayoutIcon")
                entity.Justification = TextJustification.BottomCenter;
            textObj.CommitChanges();
        }

        /// <summary>
        /// Returns the project database id from settings. When no project is set (id -1 or an empty
        /// UI name), a topmost modal FormSelectProject is shown and the id is read again after it
        /// closes. Whatever the form left in the setting is returned, so -1 is still possible.
        /// </summary>
        internal static int ControlProjectID()
        {
            csLogger.log("Controlling Project ID");
            int projID = Properties.Settings.Default.projectDbID;
            string projUIName = Properties.Settings.Default.projectUiName;
            // An empty UI name counts as unset even when an id is stored.
            if (projID == -1 || projUIName == "")
            {
                FormSelectProject formSelectProject = new FormSelectProject();
                formSelectProject.BringToFront();
                formSelectProject.TopMost = true;
                formSelectProject.ShowDialog();
                projID = Properties.Settings.Default.projectDbID;
            }
            return projID;
        }

        /// <summary>
        /// Adds a point object, hidden or not, at each vertex of the model's polyline curves (not the
        /// program's own drawing objects on the NTL_ layers) and where they cross the clip planes,
        /// inside the scene's box, with the curve's attributes and its id as CurveGuid; a point on
        /// the X or Y of an earlier point of the same curve is left out.
        /// Returns the added points with their attributes; a scene keeps them as its model points.
        /// </summary>
        internal static Dictionary<Point, ObjectAttributes> PolylineVertices(RhinoDoc doc, bool hidden)
        {
            var vertices = new Dictionary<Point, ObjectAttributes>();
            // The six face planes of the CmdMake2dAuto box; crossings with them add points where a
            // polyline enters or leaves the box.
            List<Plane> cpPlanes = GetClipPlanePlanes();
            foreach (RhinoObject crvObj in doc.Objects.FindByObjectType(ObjectType.Curve))
            {
                // Only curves that can be read as polylines count. Any curve on a layer whose full
                // path contains NTL_ is skipped; the layer is looked up by the attributes'
                // LayerIndex.
                if (!(crvObj.Geometry is Curve crv) || !crv.TryGetPolyline(out Polyline pl) || doc.Layers[crvObj.Attributes.LayerIndex].FullPath.Contains("NTL_"))
                    continue;
                string curveGuid = crvObj.Id.ToString();
                // Vertices come first and plane crossings after them, so within each curve the
                // vertices win any X or Y clash checked by ptAxisMatch.
                foreach (Point3d vertex in pl.Concat(GetCPIntPts(cpPlanes, pl)))
                {
                    // Crossings with the infinite face planes can lie outside the box, and the
                    // inclusive box test removes those. The axis test compares only with points
                    // already kept for the same curve, using exact equality. For vertices (0,0,0),
                    // (100,0,0) and (100,50,0), the second is dropped because its Y equals the
                    // first's; the third is kept because neither coordinate matches (0,0,0).
                    if (!PtIsInsideClipPlanes(vertex) || ptAxisMatch(vertices, vertex, curveGuid))
                        continue;
                    ObjectAttributes attributes = crvObj.Attributes.Duplicate();
                    attributes.Visible = !hidden;
                    attributes.SetUserString("CurveGuid", curveGuid);
                    // Each point is added to the document before it is stored, and the dictionary
                    // keeps the added object's geometry and attributes, so the returned points
                    // match the document.
                    RhinoObject ptObj = new ObjRef(doc.Objects.AddPoint(vertex, attributes)).Object();
                    vertices.Add(ptObj.Geometry as Point, ptObj.Attributes);
                }
            }
            return vertices;
        }

        /// <summary>
        /// Adds the saved points of scene record sceneRecID to the active document as visible point
        /// objects and returns their ids. A nonzero recID replaces sceneRecID first; 0 reuses the
        /// last value. ModelPoints are read by default, or PointList instead when fromDimAuto is
        /// set; UpdateRecVerticePts writes these two columns. Any exception, including bytes that
        /// do not deserialize to a point dictionary, shows one connection error message and returns
        /// the ids added up to that point.
        /// </summary>
        internal static List<Guid> ImportPtsOfScene(long recID = 0, bool fromDimAuto = false)
        {
            if (recID != 0) sceneRecID = recID;
            List<Guid> insertedObjIds = new List<Guid>();
            using (draftingEntities context = new draftingEntities())
            {

                try
                {
                    // A closed connection is opened explicitly, after the 100 ms pause in Delay.
                    if (context.Database.Connection.State == ConnectionState.Closed)
                    {
                        Delay();
                        context.Database.Connection.Open();
                    }
                    SaveScene curScene = context.SaveScene
                        .Where(r => r.ID == sceneRecID).FirstOrDefault();
                    // A missing record shows a message and returns an empty list before any layer
                    // is recoloured or any point added.
                    if (curScene == null)
                    {
                        csLogger.msgBox("Scene is deleted from the database!");
                        return new List<Guid>();
                    }
                    // Layers are recoloured from the record's Systems text before the points are
                    // added.
                    HighLightSystem(curScene.Systems);


                    Dictionary<Point, ObjectAttributes> deSerializedModelPts = csScaleDiagGenerator.DeserializeFromBytes(curScene.ModelPoints)
                        as Dictionary<Point, ObjectAttributes>;

                    // With fromDimAuto the PointList bytes replace the ModelPoints result, which
                    // has still been deserialized first.
                    if (fromDimAuto)
                        deSerializedModelPts = csScaleDiagGenerator.DeserializeFromBytes(curScene.PointList)
                        as Dictionary<Point, ObjectAttributes>;

                    foreach (KeyValuePair<Point, ObjectAttributes> item in deSerializedModelPts)
                    {
                        // Attributes are duplicated so the stored ones stay unchanged. They are
                        // forced visible because PolylineVertices can store the points hidden.
                        ObjectAttributes objectAttributes = item.Value.Duplicate();
                        objectAttributes.Visible = true;
                        Guid guid = RhinoDoc.ActiveDoc.Objects.AddPoint(item.Key.Location, objectAttributes);
                        insertedObjIds.Add(guid);
                    }
                }
                catch (Exception)
                {
                    csLogger.msgBox("Failed to connect to server!");
                }
            }

            return insertedObjIds;
        }

        /// <summary>
        /// Blocks the calling thread for 100 ms; ImportPtsOfScene calls it just before opening a
        /// closed connection.
        /// </summary>
        private static void Delay()
        {
            Thread.Sleep(100);
        }

        /// <summary>
        /// Recolours layers when the highlightDim setting is on, skipping any layer whose name
        /// contains NTL_. A layer whose full path contains systems, with every ", " removed, gets
        /// the pipe colour for display and print plus plot weight 25. Every other layer gets the
        /// structure colour. Example: systems "A, B" is searched for as "AB". Colours are looked up
        /// by name from settings with Color.FromName.
        /// </summary>
        private static void HighLightSystem(string systems)
        {
            if (!Properties.Settings.Default.highlightDim)
                return;
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (Layer layer in doc.Layers)
            {
                if (layer == null) continue;

                if (layer.Name == null) continue;
                if (layer.Name.Contains("NTL_")) continue;

                if (layer.FullPath.Contains(systems.Replace(", ", "")))
                {
                    layer.Color = System.Drawing.Color.FromName(Properties.Settings.Default.htPipeColor);
                    layer.PlotColor = System.Drawing.Color.FromName(Properties.Settings.Default.htPipeColor);
                    layer.PlotWeight = 25;
                }
                else
                {
                    layer.Color = System.Drawing.Color.FromName(Properties.Settings.Default.htStructureColor);
                    layer.PlotColor = System.Drawing.Color.FromName(Properties.Settings.Default.htStructureColor);
                }
            }
        }

        /// <summary>
        /// Adds a leader for each label point, using its Label user string as the text. If a point
        /// object named like the label lies within 500 units, a plain two-point leader is drawn to
        /// the nearest such point. Otherwise a leader with text runs from the label point to an
        /// elbow and then to a text point, which CheckIntersections moves until the text clears
        /// existing breps. Each placed text leaves an orange helper box brep and an elbow point
        /// named after the label. Later labels avoid the box, and a repeated label attaches to the
        /// point; both are deleted after the last label.
        /// </summary>
        internal static void DrawLeaders(List<RhinoObject> labelPtObjs, RhinoDoc doc, bool fromPartNamesCmd = false)
        {
            RhinoObject[] leaders = doc.Objects.FindByObjectType(ObjectType.Brep);
            List<RhinoObject> removables = new List<RhinoObject>();
            List<Guid> helperBoxes = new List<Guid>();

            // cur and max only drive the progress log line.
            int cur = 0, max = labelPtObjs.Count;
            foreach (var item in labelPtObjs)
            {
                cur++;
                csLogger.log($"Processing label point {cur.ToString()}/{max}");

                string label = item.Attributes.GetUserString("Label");
                Point3d pt = ((item.Geometry as Point).Location);

                List<RhinoObject> labelMatchingObjs = new List<RhinoObject>();

                // Matching is by object name equal to the label, which includes the elbow points
                // added below for earlier labels.
                foreach (RhinoObject pointObj in doc.Objects.FindByObjectType(ObjectType.Point))
                    if (pointObj.Attributes.Name == label)
                        labelMatchingObjs.Add(pointObj);

                if (labelMatchingObjs.Count != 0)
                {
                    var (CPIntPt, closestDist) = PointClosestPtObjects(pt, labelMatchingObjs.ToArray());
                    // Within 500 units, a plain two-point leader to the nearest match is enough,
                    // and no text or helper box is made. Farther matches fall through to a new
                    // labelled leader.
                    if (closestDist < 500)
                    {
                        var leaderPts = new List<Point2d> { new Point2d(pt), new Point2d(CPIntPt) };
                        Guid leaderGuid = doc.Objects.AddLeader(Plane.WorldXY, leaderPts);
                        RhinoObject leaderObj = new ObjRef(leaderGuid).Object();
                        // FindByFullPath returns the given -1 when the
                        // NTL_DRAFTING_::NTL_DIMENSIONS path is not found.
                        leaderObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
                        leaderObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                        leaderObj.Attributes.ObjectColor = System.Drawing.Color.FromName(Properties.Settings.Default.LeaderColor);
                        leaderObj.CommitChanges();
                        continue;
                    }
                }

                var pts = new List<Point2d>();
                // Example: a label point at (1000, 2000) gives an elbow at (1300, 2300) and a text
                // point at (1600, 2300), or at (1330, 2300) for part names.
                Point3d textPt = new Point3d(pt.X + 300, pt.Y + 300, pt.Z);
                Point3d textPt1 = new Point3d(textPt.X + 300, textPt.Y, pt.Z);

                if (fromPartNamesCmd)
                    textPt1 = new Point3d(textPt.X + 30, textPt.Y, pt.Z);

                pts.Add(new Point2d(pt));
                pts.Add(new Point2d(textPt));
                pts.Add(new Point2d(textPt1));

                Plane plane = new Plane(textPt1, Vector3d.ZAxis);
                // A temporary MiddleLeft text of height 2 at the text point is created only to
                // measure its footprint; CheckIntersections deletes it again.
                Guid textGuid = doc.Objects.AddText(label, plane, 2, "Arial", false, false, TextJustification.MiddleLeft, new ObjectAttributes());
                BoundingBox tempBbox = new ObjRef(textGuid).Geometry().GetBoundingBox(true);
                tempBbox.Inflate(1);

                // Bounding-box corners 0 and 2 are the bottom minimum corner and the opposite
                // bottom corner, so the rectangle covers the text's XY footprint. The plane
                // surface built from it is the shape tested against breps.
                Rectangle3d rect = new Rectangle3d(Plane.WorldXY, tempBbox.GetCorners()[0], tempBbox.GetCorners()[2]);
                PlaneSurface planeSurface = new PlaneSurface(Plane.WorldXY, rect.X, rect.Y);

                BoundingBox textBbox = new ObjRef(textGuid).Geometry().GetBoundingBox(true);
                textBbox.Inflate(1);

                var (checkedForTexts, resultPts, newBbox) = CheckIntersections(planeSurface, leaders, pts, label, textGuid, doc, textBbox);
                Brep brep = newBbox.ToBrep();
                // The helper box is a brep in the document, so CheckIntersections sees it as an
                // obstacle when placing the following labels.
                helperBoxes.Add(doc.Objects.Add(brep, new ObjectAttributes { ColorSource = ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Orange }));

                // The final leader follows the points returned by CheckIntersections and carries
                // the label as its text.
                Guid addedLeaderObj = doc.Objects.AddLeader(label, Plane.WorldXY, resultPts);
                RhinoObject rhinoObject = new ObjRef(addedLeaderObj).Object();
                rhinoObject.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
                rhinoObject.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
                rhinoObject.Attributes.ObjectColor = System.Drawing.Color.FromName(Properties.Settings.Default.LeaderColor);
                rhinoObject.CommitChanges();

                // The elbow point is named after the label, so a later label with the same name is
                // drawn as a short leader to it. It is kept in removables for deletion at the end.
                Guid leaderPointGuid = doc.Objects.AddPoint(new Point3d(resultPts[1].X, resultPts[1].Y, 0));
                RhinoObject leaderPoint = new ObjRef(leaderPointGuid).Object();
                removables.Add(leaderPoint);
                leaderPoint.Attributes.Name = label;
                leaderPoint.CommitChanges();
            }
            csLogger.log("");

            // Helper boxes and elbow points are removed only after every label is placed, because
            // later labels rely on both.
            foreach (var item in helperBoxes)
                doc.Objects.Delete(item, true);
            foreach (var item in removables)
                doc.Objects.Delete(item, true, true);
        }

        /// <summary>
        /// Moves a label text until its footprint surface no longer intersects any brep in the
        /// document. In round i (up to 100) it tries six offsets in turn. Whenever the current
        /// footprint hits a brep, the text is rebuilt at Randomize(points, offset, i) and the
        /// footprint and box are measured again. The offset loop stops at the first offset whose
        /// footprint is clear, and a clear footprint is never moved. Returns the breps present at
        /// the end, the three leader points (the input copy if the text never moved) and the last
        /// text box.
        /// </summary>
        private static (RhinoObject[], List<Point2d>, BoundingBox) CheckIntersections(PlaneSurface planeSurface, RhinoObject[] recs, List<Point2d> points, string label, Guid textGuid, RhinoDoc doc, BoundingBox bbox)
        {
            recs = doc.Objects.FindByObjectType(ObjectType.Brep);
            // Six offsets around the anchor. (0, -200) has no X part, so its elbow and end
            // coincide.
            var tuples = new List<(int, int)> { (200, 200), (200, -200), (0, -200), (-200, -200), (-200, 0), (-200, 200) };
            List<Point2d> curList = new List<Point2d>(points);

            bool failedToMoveText = false;
            for (int i = 0; i < 100; i++)
            {
                foreach (var item in tuples)
                {
                    failedToMoveText = false;
                    foreach (RhinoObject rec in recs)
                    {
                        // Each footprint is tested as a brep against every brep found at the start
                        // of the call, including the helper boxes of earlier labels.
                        var intersection = Intersection.BrepBrep(planeSurface.ToBrep(), rec.Geometry as Brep, doc.ModelAbsoluteTolerance,
                            out Curve[] curves, out Point3d[] points3d);

                        // A brep that does not touch the footprint is skipped; any curve or point
                        // in the result counts as a collision.
                        if (curves.Count() == 0 && points3d.Count() == 0) continue;

                        doc.Objects.Delete(new ObjRef(textGuid), true, true);
                        // Example: anchor (1000, 2000), offset (-200, 200) and i = 1 give an elbow
                        // at (600, 2400) and an end at (400, 2400).
                        curList = Randomize(points, item, i);

                        TextJustification justification = TextJustification.MiddleLeft;
                        // Point2d comparison orders by X and then by Y. An end point left of the
                        // elbow gives MiddleRight, so the text extends leftwards away from the
                        // leader; coinciding points give MiddleCenter.
                        if (curList[1] > curList[2])
                            justification = TextJustification.MiddleRight;
                        else
                            justification = TextJustification.MiddleLeft;

                        if (curList[1].DistanceTo(curList[2]) < 0.1)
                            justification = TextJustification.MiddleCenter;

                        Plane plane = new Plane(new Point3d(curList[2].X, curList[2].Y, 0), Vector3d.ZAxis);

                        textGuid = doc.Objects.AddText(label, plane, 2, "Arial", false, false, justification, new ObjectAttributes());
                        BoundingBox tempBbox = new ObjRef(textGuid).Geometry().GetBoundingBox(true);
                        tempBbox.Inflate(1);

                        Point3d[] corners = new ObjRef(textGuid).Geometry().GetBoundingBox(true).GetCorners();

                        Rectangle3d rect = new Rectangle3d(Plane.WorldXY, corners[0], corners[2]);
                        planeSurface = new PlaneSurface(Plane.WorldXY, rect.X, rect.Y);

                        bbox = new ObjRef(textGuid).Geometry().GetBoundingBox(true);
                        bbox.Inflate(1);

                        // The flag is set after each move and cleared at the start of every
                        // offset, so after the loops it is true only if the last tested offset
                        // still collided.
                        failedToMoveText = true;
                    }
                    if (!failedToMoveText) break;
                }
            }
            // The measuring text is deleted here in every case; the caller adds the final leader
            // with its own text.
            if (new ObjRef(textGuid) != null)
                doc.Objects.Delete(new ObjRef(textGuid), true, true);
            if (failedToMoveText) csLogger.log("Leader area still intersecting !");

            RhinoObject[] leaders = doc.Objects.FindByObjectType(ObjectType.Brep);
            return (leaders, curList, bbox);
        }

        /// <summary>
        /// Deletes every clip plane object in the active document, including locked and hidden
        /// ones, since the enumerator settings include those; lights and grips are excluded.
        /// </summary>
        internal static void RemoveClipPlanes()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            ObjectEnumeratorSettings rses = new ObjectEnumeratorSettings();
            rses.IncludeLights = false;
            rses.IncludeGrips = false;
            rses.LockedObjects = true;
            rses.HiddenObjects = true;
            rses.ObjectTypeFilter = ObjectType.ClipPlane;
            RhinoObject[] rhObjs = doc.Objects.FindByFilter(rses);

            foreach (RhinoObject obj in rhObjs)
            {
                doc.Objects.Delete(obj, true, true);
            }
        }

        /// <summary>
        /// Reads one object graph from the bytes with BinaryFormatter and returns it for the caller
        /// to cast; it reads the format that serialize writes.
        /// </summary>
        public static object DeserializeFromBytes(byte[] bytes)
        {
            var binFor = new BinaryFormatter();
            using (var memoryStream = new MemoryStream(bytes))
            {
                var objs = binFor.Deserialize(memoryStream);
                return objs;
            }
        }

        /// <summary>
        /// Collects the points where a polyline crosses each plane. The polyline is converted to a
        /// NURBS curve for the intersection, and only point events are kept, so a segment lying in
        /// a plane adds nothing. Example: a segment from (0,0,0) to (200,0,0) and a plane through x
        /// = 100 with normal X give (100,0,0).
        /// </summary>
        private static List<Point3d> GetCPIntPts(List<Plane> cpPlanes, Polyline pline)
        {
            List<Point3d> CPIntPts = new List<Point3d>();

            RhinoDoc doc = RhinoDoc.ActiveDoc;
            foreach (var item in cpPlanes)
            {
                CurveIntersections curInt = Intersection.CurvePlane(pline.ToNurbsCurve(), item, doc.ModelAbsoluteTolerance);
                if (curInt == null) continue;

                foreach (var intEvent in curInt)
                {
                    if (intEvent.IsPoint)
                        CPIntPts.Add(intEvent.PointA);
                }

            }

            return CPIntPts;
        }

        /// <summary>
        /// Builds the six face planes of the CmdMake2dAuto box: through corner (x2, y2, z2) with
        /// normals +X, +Y, +Z, and through (x1, y1, z1) with normals -X, -Y, -Z. GetCPIntPts uses
        /// them only for crossing points, so the sign of the normal does not change the result.
        /// </summary>
        private static List<Plane> GetClipPlanePlanes()
        {
            List<Plane> planes = new List<Plane>();
            planes.Add(new Plane(new Point3d(CmdMake2dAuto.x2, CmdMake2dAuto.y2, CmdMake2dAuto.z2), Vector3d.XAxis));
            planes.Add(new Plane(new Point3d(CmdMake2dAuto.x1, CmdMake2dAuto.y1, CmdMake2dAuto.z1), -Vector3d.XAxis));
            planes.Add(new Plane(new Point3d(CmdMake2dAuto.x2, CmdMake2dAuto.y2, CmdMake2dAuto.z2), Vector3d.YAxis));
            planes.Add(new Plane(new Point3d(CmdMake2dAuto.x1, CmdMake2dAuto.y1, CmdMake2dAuto.z1), -Vector3d.YAxis));
            planes.Add(new Plane(new Point3d(CmdMake2dAuto.x2, CmdMake2dAuto.y2, CmdMake2dAuto.z2), Vector3d.ZAxis));
            planes.Add(new Plane(new Point3d(CmdMake2dAuto.x1, CmdMake2dAuto.y1, CmdMake2dAuto.z1), -Vector3d.ZAxis));

            return planes;
        }

        /// <summary>
        /// Returns true when a point already kept for the same curve, matched by its CurveGuid user
        /// string, has exactly the same X or exactly the same Y as pt. Z is not compared and there
        /// is no tolerance, so 100.0 and 100.0000001 count as different.
        /// </summary>
        private static bool ptAxisMatch(Dictionary<Point, ObjectAttributes> ptList, Point3d pt, string recentCurveGuid)
        {
            foreach (KeyValuePair<Point, ObjectAttributes> point in ptList)
            {
                string ptOwnerGuid = point.Value.GetUserString("CurveGuid");
                if (ptOwnerGuid != recentCurveGuid) continue;

                var generatedPt = point.Key.Location;
                if (generatedPt.X == pt.X)
                    return true;
                if (generatedPt.Y == pt.Y)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Inclusive box test against the CmdMake2dAuto bounds. It expects x1 &lt;= x2, y1 &lt;= y2
        /// and z1 &lt;= z2; with any pair reversed, no point passes. Example: bounds 0 to 1000 on
        /// each axis accept (1000, 0, 500) and reject (1000.1, 0, 0).
        /// </summary>
        private static bool PtIsInsideClipPlanes(Point3d pt)
        {
            double x1 = CmdMake2dAuto.x1;
            double x2 = CmdMake2dAuto.x2;
            double y1 = CmdMake2dAuto.y1;
            double y2 = CmdMake2dAuto.y2;
            double z1 = CmdMake2dAuto.z1;
            double z2 = CmdMake2dAuto.z2;

            if ((x1 <= pt.X && pt.X <= x2))
                if ((y1 <= pt.Y && pt.Y <= y2))
                    if ((z1 <= pt.Z && pt.Z <= z2))
                        return true;

            return false;
        }

        /// <summary>
        /// Writes obj with BinaryFormatter into a memory stream and returns the bytes. Every type
        /// in obj's graph must be serializable. UpdateRecVerticePts stores this output in the scene
        /// record.
        /// </summary>
        internal static byte[] serialize(object obj)
        {
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, obj);
            return ms.ToArray();

        }

        /// <summary>
        /// Inserts an instance of the block definition named "Test", with deleted definitions
        /// ignored, translated from the origin to (233.03, 110.7, 0). Returns the new id, or
        /// Guid.Empty when that definition is not found.
        /// </summary>
        internal static Guid RSinsertBlock(string blockName, Point3d point3d)
        {
            Guid vs = Guid.Empty;
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            InstanceDefinition instanceDefinition = doc.InstanceDefinitions.Find("Test", true);
            if (instanceDefinition != null)
            {
                Point3d center = new Point3d(233.03, 110.7, 0);

                Vector3d translation = center - Point3d.Origin;
                Transform xform = Transform.Translation(translation);

                vs = doc.Objects.AddInstanceObject(instanceDefinition.Index, xform);
                doc.Views.Redraw();
            }
            return vs;
        }

        /// <summary>
        /// Returns the closest point on any curve among objs to pt, together with its distance.
        /// Non-curve objects are ignored, and when two curves share the same closest point it is
        /// counted once. objs must hold at least one curve, or reading the first sorted entry
        /// throws ArgumentOutOfRangeException. SetPtDimension uses this for the yatay direction.
        /// </summary>
        internal static (Point3d, double) PointClosestObject(Point3d pt, RhinoObject[] objs)
        {
            //create curve list
            var crvs = new List<Curve>();

            //itterate objs
            foreach (var obj in objs)
            {
                //check object is curve
                if (obj.Geometry is Curve)
                    //cast as curve
                    crvs.Add(obj.Geometry as Curve);
            }

            //create pt dictionary
            var ptDict = new Dictionary<Point3d, double>();

            //itterate curves
            foreach (var c in crvs)
            {
                //create double for closestpt param
                double v;

                //get closest point to pt
                c.ClosestPoint(pt, out v);

                //check ptDict keys contains 
                if (ptDict.Keys.Contains(c.PointAt(v)))
                    //continue
                    continue;

                //append ptDict
                ptDict.Add(c.PointAt(v), c.PointAt(v).DistanceTo(pt));
            }

            //create sortedPts
            var sortedPts = ptDict.OrderBy(x => x.Value).ToList();

            //report
            return (sortedPts[0].Key, sortedPts[0].Value);
        }

        /// <summary>
        /// Same as PointClosestObject but for point objects: returns the location of the nearest
        /// point among objs and its distance to pt, counting coincident points once. At least one
        /// point object is required. DrawLeaders compares the returned distance with 500 to choose
        /// a short leader.
        /// </summary>
        internal static (Point3d, double) PointClosestPtObjects(Point3d pt, RhinoObject[] objs)
        {
            //create point list
            var crvPts = new List<Point3d>();

            //itterate objs
            foreach (var obj in objs)
            {
                //check object is point
                if (obj.Geometry is Point)
                    //cast as point
                    crvPts.Add((obj.Geometry as Point).Location);
            }

            //create pt dictionary
            var ptDict = new Dictionary<Point3d, double>();

            //itterate points
            foreach (var ptTemp in crvPts)
            {
                //check ptDict keys contains 
                if (ptDict.ContainsKey(ptTemp))
                    //continue
                    continue;

                //append ptDict
                ptDict.Add(ptTemp, ptTemp.DistanceTo(pt));
            }

            //create sortedPts
            var sortedPts = ptDict.OrderBy(x => x.Value).ToList();

            //report
            return (sortedPts[0].Key, sortedPts[0].Value);
        }

        /// <summary>
        /// Returns true only if every character is an ASCII digit 0 to 9. An empty string returns
        /// true; other Unicode digits, or a sign as in "-5", return false.
        /// </summary>
        internal static bool IsDigitsOnly(string str)
        {
            foreach (var c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Places the automatic dimensions of a top view. Beam dimensions run along Y: xPosSorted
        /// and xNegSorted are each split by the sign of Y, and points at Y = 0 go to neither half.
        /// Each half goes to PlaceRectangle against frameObjs with its own starting offset,
        /// stepping +100 above the axis or -100 below it. Length dimensions run along X, on a plane
        /// turned a quarter turn, against centerObjs.
        /// </summary>
        internal static void DimTop(List<(Point3d, Guid)> xPosSorted, List<(Point3d, Guid)> yPosSorted,
            List<(Point3d, Guid)> xNegSorted, List<(Point3d, Guid)> yNegSorted,
            RhinoObject[] centerObjs, RhinoObject[] frameObjs, RhinoObject[] refObjs, RhinoDoc doc)
        {
            #region dimension beam

            // Above the axis, points are sorted by rising Y, so Last() is the largest Y, where the
            // +100 stack starts. Below it, this half is sorted by falling Y, so Last() is the most
            // negative Y.
            var tempForPosX = xPosSorted.Where(r => r.Item1.Y > 0).OrderBy(o => o.Item1.Y).ToList();
            var tempForNegX = xPosSorted.Where(r => r.Item1.Y < 0).OrderByDescending(o => o.Item1.Y).ToList();

            if (tempForPosX.Count != 0)
                PlaceRectangle(tempForPosX, tempForPosX.Last().Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, 100, lookTo: "TOP", frameObjs: frameObjs);

            if (tempForNegX.Count != 0)
                PlaceRectangle(tempForNegX, tempForNegX.Last().Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, -100, lookTo: "TOP", frameObjs: frameObjs);

            tempForPosX = xNegSorted.Where(r => r.Item1.Y > 0).OrderBy(o => o.Item1.Y).ToList();
            // Here the lower half is sorted by rising Y, so the most negative Y sits at index 0,
            // which is why [0] is read below instead of Last().
            tempForNegX = xNegSorted.Where(r => r.Item1.Y < 0).OrderBy(o => o.Item1.Y).ToList();

            if (tempForPosX.Count != 0)
                PlaceRectangle(tempForPosX, tempForPosX.Last().Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, 100, lookTo: "TOP", frameObjs: frameObjs);

            if (tempForNegX.Count != 0)
                PlaceRectangle(tempForNegX, tempForNegX[0].Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, -100, lookTo: "TOP", frameObjs: frameObjs);

            #endregion

            #region dimension length

            // Plane is a struct, so rotating this copy leaves Plane.WorldXY unchanged.
            Plane rotatedPlane = Plane.WorldXY;
            rotatedPlane.Rotate(-Math.PI / 2, Vector3d.ZAxis);

            // The positive length run takes its starting offset from the X of the last xPosSorted
            // point, so the guard tests that list rather than yPosSorted.
            if (xPosSorted.Count != 0)
                PlaceRectangle(yPosSorted, xPosSorted.Last().Item1.X, centerObjs, rotatedPlane, "dikey", doc, lookTo: "TOP", frameObjs: frameObjs);

            // The negative length run reads xNegSorted[0], so xNegSorted must be non-empty
            // whenever yNegSorted has points.
            if (yNegSorted.Count != 0)
                PlaceRectangle(xNegSorted, xNegSorted[0].Item1.X, centerObjs, rotatedPlane, "dikey", doc, -100, isXNeg: true, lookTo: "TOP", frameObjs: frameObjs);

            #endregion
        }

        /// <summary>
        /// Same layout as DimTop for a side view, but through PlaceRectangleSide, which spreads
        /// clashing offsets with CheckPreCmaxs. Beam points are grouped by their nearest refObjs
        /// curve and measured to the nearest frameObjs curve. Length dimensions measure against
        /// refObjs. Both lower halves are sorted by rising Y and start from index 0, the most
        /// negative Y.
        /// </summary>
        internal static void DimSide(List<(Point3d, Guid)> xPosSorted, List<(Point3d, Guid)> yPosSorted,
            List<(Point3d, Guid)> xNegSorted, List<(Point3d, Guid)> yNegSorted,
            RhinoObject[] centerObjs, RhinoObject[] frameObjs, RhinoObject[] refObjs, RhinoDoc doc, bool isRev = false)
        {
            #region dimension beam

            var tempForPosX = xPosSorted.Where(r => r.Item1.Y > 0).OrderBy(o => o.Item1.Y).ToList();
            var tempForNegX = xPosSorted.Where(r => r.Item1.Y < 0).OrderBy(o => o.Item1.Y).ToList();

            if (tempForPosX.Count != 0)
                PlaceRectangleSide(tempForPosX, tempForPosX.Last().Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, 100, lookTo: "TOP", frameObjs: frameObjs, refObjs: refObjs);

            if (tempForNegX.Count != 0)
                PlaceRectangleSide(tempForNegX, tempForNegX[0].Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, -100, lookTo: "TOP", frameObjs: frameObjs, refObjs: refObjs);

            tempForPosX = xNegSorted.Where(r => r.Item1.Y > 0).OrderBy(o => o.Item1.Y).ToList();
            tempForNegX = xNegSorted.Where(r => r.Item1.Y < 0).OrderBy(o => o.Item1.Y).ToList();

            if (tempForPosX.Count != 0)
                PlaceRectangleSide(tempForPosX, tempForPosX.Last().Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, 100, lookTo: "TOP", frameObjs: frameObjs, refObjs: refObjs);

            if (tempForNegX.Count != 0)
                PlaceRectangleSide(tempForNegX, tempForNegX[0].Item1.Y, frameObjs, Plane.WorldXY, "yatay", doc, -100, lookTo: "TOP", frameObjs: frameObjs, refObjs: refObjs);

            #endregion

            #region dimension length

            Plane rotatedPlane = Plane.WorldXY;
            rotatedPlane.Rotate(-Math.PI / 2, Vector3d.ZAxis);

            if (xPosSorted.Count != 0)
                PlaceRectangleSide(yPosSorted, xPosSorted.Last().Item1.X, refObjs, rotatedPlane, "dikey", doc, lookTo: "TOP", frameObjs: frameObjs);

            if (yNegSorted.Count != 0)
                PlaceRectangleSide(xNegSorted, xNegSorted[0].Item1.X, refObjs, rotatedPlane, "dikey", doc, -100, isXNeg: true, lookTo: "TOP", frameObjs: frameObjs);

            #endregion
        }

        /// <summary>
        /// Places the dimensions of a frames view through PlaceRectangle with lookTo Frames. Beam
        /// dimensions measure against centerObjs and both step at the default +100: the positive
        /// run starts at yPosSorted[0].Y and the negative run at yNegSorted[0].Y. Length dimensions
        /// measure against refObjs on a quarter-turned plane, with the negative run stepping -100
        /// and isXNeg set.
        /// </summary>
        internal static void DimFrames(List<(Point3d, Guid)> xPosSorted, List<(Point3d, Guid)> yPosSorted,
            List<(Point3d, Guid)> xNegSorted, List<(Point3d, Guid)> yNegSorted,
            RhinoObject[] centerObjs, RhinoObject[] refObjs, RhinoDoc doc)
        {
            #region dimension beam

            // Reverses the caller's list in place, so both the beam run below and the length run's
            // xNegSorted[0] see the original last element first.
            xNegSorted.Reverse();

            // The starting offsets are read from yPosSorted[0] and yNegSorted[0] while the guards
            // test xPosSorted and xNegSorted, so each y list must be non-empty whenever its x list
            // is.
            if (xPosSorted.Count != 0)
                PlaceRectangle(xPosSorted, yPosSorted[0].Item1.Y, centerObjs, Plane.WorldXY, "yatay", doc, lookTo: "Frames");

            if (xNegSorted.Count != 0)
                PlaceRectangle(xNegSorted, yNegSorted[0].Item1.Y, centerObjs, Plane.WorldXY, "yatay", doc, lookTo: "Frames");

            #endregion

            #region dimension length

            Plane rotatedPlane = Plane.WorldXY;
            rotatedPlane.Rotate(-Math.PI / 2, Vector3d.ZAxis);

            if (xPosSorted.Count != 0)
                PlaceRectangle(yPosSorted, xPosSorted.Last().Item1.X, refObjs, rotatedPlane, "dikey", doc, lookTo: "Frames");

            if (yNegSorted.Count != 0)
                PlaceRectangle(xNegSorted, xNegSorted[0].Item1.X, refObjs, rotatedPlane, "dikey", doc, -100, isXNeg: true, lookTo: "Frames");

            #endregion
        }

        /// <summary>
        /// Writes two point dictionaries back to scene record recID. PointList comes from the point
        /// geometries in remapResponse, and ModelPoints from the objects found at
        /// onModelVerticeGuids, each with duplicated attributes; non-point entries are skipped.
        /// recID -1 means there is no record, and the method returns without touching the database.
        /// ImportPtsOfScene reads these columns back.
        /// </summary>
        internal static void UpdateRecVerticePts(long recID, List<RhinoObject> remapResponse, List<Guid> onModelVerticeGuids)
        {
            if (recID == -1) return;

            Dictionary<Point, ObjectAttributes> ptDict = new Dictionary<Point, ObjectAttributes>();

            foreach (var item in remapResponse)
            {
                Point pt = item.Geometry as Point;
                if (pt != null)
                {
                    ptDict.Add(pt, item.Attributes.Duplicate());
                }
            }

            Dictionary<Point, ObjectAttributes> onModelDict = new Dictionary<Point, ObjectAttributes>();

            foreach (var guid in onModelVerticeGuids)
            {
                // ObjRef.Object() gives null for an id that is no longer in the document, so every
                // guid must still refer to an object.
                var obj = new ObjRef(guid).Object();
                Point pt = obj.Geometry as Point;
                if (pt != null)
                {
                    onModelDict.Add(pt, obj.Attributes.Duplicate());
                }
            }

            using (draftingEntities context = new draftingEntities())
            {
                SaveScene curScene;
                // The query is tried a second time if the first attempt throws; an exception on
                // the retry is not caught and leaves the method.
                try
                {
                    curScene = context.SaveScene
                    .Where(r => r.ID == recID).FirstOrDefault();
                }
                catch (Exception)
                {
                    curScene = context.SaveScene
                    .Where(r => r.ID == recID).FirstOrDefault();
                }
                if (curScene == null)
                {
                    csLogger.msgBox("Scene is deleted from the database!");
                    return;
                }
                // Both columns are overwritten, even with empty dictionaries, and saved in one
                // SaveChanges call.
                curScene.PointList = serialize(ptDict);
                curScene.ModelPoints = serialize(onModelDict);
                context.SaveChanges();
            }
        }

        /// <summary>
        /// Finds the SECTION text nearest textDistRefPt and makes the matching
        /// NTL-DIM-1/&lt;scale&gt; dim style current. It stores the text's sceneRecID user string
        /// in sceneRecID and returns the first three characters of the section text, the same
        /// prefix length InsertBlock switches on. groupObjs defaults to every object in the active
        /// document.
        /// </summary>
        internal static string GetLookingToText(Point3d textDistRefPt, bool fromAddPartNamesCmd = false,
            List<RhinoObject> groupObjs = null)
        {
            #region get Diagrams

            RhinoDoc doc = RhinoDoc.ActiveDoc;

            csScaleDiagGenerator.ControlStandards(doc, "NTL_REFERENCE");

            if (groupObjs == null)
                groupObjs = doc.Objects.FindByObjectType(ObjectType.AnyObject).ToList();

            var sections = groupObjs.Where(r => r.Name == "SECTION").ToArray();

            // Only text objects named SECTION count, ordered by the distance from their plane
            // origin to textDistRefPt. With none, curSection is null and the empty-text branch
            // below applies.
            RhinoObject curSection = sections.Where(r => r is TextObject).OrderBy(r =>
                ((r as TextObject).TextGeometry.Plane.Origin).DistanceTo(textDistRefPt)).FirstOrDefault();

            string sectionText = "";
            if (curSection != null)
            {
                TextEntity curSectionGeometry = (curSection as TextObject).Geometry as TextEntity;

                sectionText = curSectionGeometry.Text;

                // Scales below 10 get a leading zero: DimensionScale 5 gives "05" and the style
                // NTL-DIM-1/05, while 25 gives NTL-DIM-1/25.
                string scale = (curSectionGeometry.DimensionScale < 10) ?
                    "0" + curSectionGeometry.DimensionScale.ToString() : curSectionGeometry.DimensionScale.ToString();

                DimensionStyle curDimStyle = doc.DimStyles.FindName("NTL-DIM-1/" + scale);
                // A missing style selects the section text, redraws and warns, but the run
                // continues with the current style unchanged.
                if (curDimStyle == null)
                {
                    doc.Objects.UnselectAll();
                    doc.Objects.Select(curSection.Id, true, true);
                    doc.Views.Redraw();

                    csLogger.msgBox("PLEASE CONTROL SECTION TEXT SCALE! THERE IS NO DIMENSION STYLE 'NTL-DIM-1/" + scale + "'");
                }

                if (curDimStyle != null && doc.DimStyles.SetCurrent(curDimStyle.Index, true))
                    csLogger.log("Current DimStyle set to NTL-DIM-1/" + scale);
                else
                    csLogger.log("Setting DimStyle Failed");

                // Convert.ToInt64 turns a missing user string (null) into 0 and throws
                // FormatException on non-numeric text. A 0 here makes a later ImportPtsOfScene(0)
                // look up record 0.
                sceneRecID = Convert.ToInt64(curSection.Attributes.GetUserString("sceneRecID"));
            }

            if (sectionText == "")
            {
                // For the part names command an empty section is allowed: NTL-DIM-1/25 is made
                // current and an empty string is returned. That style must exist, or the null from
                // FindName throws on Index.
                if (fromAddPartNamesCmd)
                {
                    doc.DimStyles.SetCurrent(doc.DimStyles.FindName("NTL-DIM-1/25").Index, true);
                    return ""; //not needed for add part names
                }

                // Any other caller gets a message and a plain Exception, which it has to catch to
                // stop its command.
                csLogger.msgBox("Section text is empty!");
                throw new Exception();
            }

            #endregion

            // The section text must have at least three characters or Substring throws.
            return sectionText.Substring(0, 3);

        }

        /// <summary>
        /// Adds a 100-wide plane surface centred on the segment pt1-pt2 and tagged with user string
        /// dim = 1. For "dikey" the segment runs along Y and the surface starts at the end with the
        /// smaller Y; for any other direction it runs along X from the end with the smaller X. The
        /// active viewport's construction plane is moved to that end to build the rectangle, then
        /// set to world XY afterwards, whatever it was before.
        /// </summary>
        internal static Guid AddRectangle(Point3d pt1, Point3d pt2, string direction, RhinoDoc doc)
        {
            Point3d movedPt = new Point3d();
            if (direction == "dikey")
            {
                if (pt1.Y < pt2.Y)
                    movedPt = new Point3d(pt1);
                else
                    movedPt = new Point3d(pt2);
            }
            else
            {
                if (pt1.X < pt2.X)
                    movedPt = new Point3d(pt1);
                else
                    movedPt = new Point3d(pt2);
            }

            Plane plane = doc.Views.ActiveView.ActiveViewport.ConstructionPlane();
            // The current construction plane is translated by the point's position vector, so the
            // rectangle's origin lands on the point only when that plane started at the world
            // origin.
            plane.Translate(new Vector3d(movedPt));
            doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(plane);

            Rectangle3d rectangle;

            if (direction == "dikey")
            {
                rectangle = new Rectangle3d(plane, 100, pt1.DistanceTo(pt2));
                movedPt = new Point3d(-50, 0, 0);
            }
            else
            {
                // The half-width shift centres the strip on the segment. Example: pt1 (500, 300)
                // and pt2 (200, 300) along X give a 300 by 100 rectangle from (200, 300), moved to
                // span Y 250 to 350.
                rectangle = new Rectangle3d(plane, pt1.DistanceTo(pt2), 100);
                movedPt = new Point3d(0, -50, 0);
            }

            PlaneSurface surface = new PlaneSurface(rectangle.Plane, rectangle.X, rectangle.Y);
            surface.Translate(new Vector3d(movedPt));
            surface.SetUserString("dim", "1");
            Guid guid = doc.Objects.Add(surface);
            doc.Views.ActiveView.ActiveViewport.SetConstructionPlane(Plane.WorldXY);

            return guid;
        }

        /// <summary>
        /// Builds a three-point leader path from pts[0] only. The points are the anchor, an elbow
        /// at anchor + (i+1)·(offset.X, offset.Y), and an end at elbow + (offset.X, 0). i is
        /// incremented first, so round 0 already moves one full step. Example: anchor (1000, 2000),
        /// offset (200, -200) and i = 0 give an elbow at (1200, 1800) and an end at (1400, 1800).
        /// </summary>
        internal static List<Point2d> Randomize(List<Point2d> pts, (int, int) tuple, int i)
        {
            i++;
            var resultPts = new List<Point2d>();
            resultPts.Add(pts[0]);
            var item2 = pts[0] + new Point2d(i * tuple.Item1, i * tuple.Item2);
            resultPts.Add(item2);
            resultPts.Add(item2 + new Point2d(tuple.Item1, 0));
            return resultPts;
        }

        /// <summary>
        /// Points assigned to one reference curve on one side of it, in dimensioning order, with
        /// cMax as the starting offset of their dimension stack.
        /// </summary>
        internal class refGroup
        {
            internal List<processedPoint> Pts { get; set; }
            internal bool isPositiveSide { get; set; }
            internal double cMax { get; set; }
        }

        /// <summary>
        /// A point with its nearest reference curve, the closest point on that curve and the
        /// distance. isPositiveSide means the point's Y is above the closest point's Y. distToRefPt
        /// is filled only by SortByDistToPt.
        /// </summary>
        internal class processedPoint
        {
            internal Point3d Pt { get; set; }
            internal Guid guid { get; set; }
            internal Point3d closestPt { get; set; }
            internal RhinoObject alignedRefObj { get; set; }
            internal bool isPositiveSide { get; set; }
            internal double closestDist { get; set; }
            internal double distToRefPt { get; set; }
        }

        /// <summary>
        /// Groups points by their nearest curve among objs and by side. It returns two groups for
        /// every object in objs, positive side first, including empty groups for non-curves and for
        /// curves no point chose. The first curve wins a tie in distance. When objs has no curves,
        /// the points get no curve and end up in no group.
        /// </summary>
        internal static List<refGroup> GetRefGroups(List<(Point3d, Guid)> pts, RhinoDoc doc, RhinoObject[] objs, string dimAxis, bool isXNeg = false, string lookTo = "Frames")
        {
            List<refGroup> refGroups = new List<refGroup>();

            List<processedPoint> ptAlignList = new List<processedPoint>();

            foreach (var item in pts)
            {
                bool isFirst = true;
                double minDist = 0;
                RhinoObject closestRefObj = null;
                Point3d closestCurvePt = new Point3d();
                bool isPositiveSide = false;

                foreach (var refObj in objs)
                {
                    Curve refCrv = refObj.Geometry as Curve;

                    if (refCrv == null) continue; // get rid of clips

                    refCrv.ClosestPoint(item.Item1, out double t1);
                    double currentDist = refCrv.PointAt(t1).DistanceTo(item.Item1);

                    if (isFirst)
                    {
                        isFirst = false;
                        minDist = currentDist;
                        closestRefObj = refObj;
                        closestCurvePt = refCrv.PointAt(t1);
                        Point3d tpt = item.Item1;
                        // Side is judged by world Y against the closest curve point, for either
                        // dimension direction; a point exactly level with it counts as negative.
                        if (tpt.Y > closestCurvePt.Y) isPositiveSide = true;
                        else isPositiveSide = false;
                    }
                    if (currentDist < minDist)
                    {
                        minDist = currentDist;
                        closestRefObj = refObj;
                        closestCurvePt = refCrv.PointAt(t1);
                        Point3d tpt = item.Item1;
                        if (tpt.Y > closestCurvePt.Y) isPositiveSide = true;
                        else isPositiveSide = false;
                    }
                }
                ptAlignList.Add(new processedPoint()
                {
                    Pt = item.Item1,
                    guid = item.Item2,
                    closestPt = closestCurvePt,
                    closestDist = minDist,
                    alignedRefObj = closestRefObj,
                    isPositiveSide = isPositiveSide,
                });
            }

            // Groups are built per object in objs rather than per point, so their order follows
            // objs.
            foreach (var refObj in objs)
            {
                List<processedPoint> groupPtsPos = new List<processedPoint>();
                List<processedPoint> groupPtsNeg = new List<processedPoint>();
                // cMax is the extreme X of the object's points over both sides: the largest, or
                // the smallest when isXNeg is set. An empty side keeps its start value 0 and still
                // takes part. Example: X values 300 and 500 on one side with the other side empty
                // give 500, but with isXNeg the same values give 0.
                double tempMaxXPos = 0;
                double tempMaxXNeg = 0;
                bool isFirstPos = true;
                bool isFirstNeg = true;

                foreach (var item in ptAlignList)
                {
                    if (refObj == item.alignedRefObj)
                    {
                        if (item.isPositiveSide)
                        {
                            if (isFirstPos)
                            {
                                tempMaxXPos = item.Pt.X;
                                isFirstPos = false;
                            }
                            groupPtsPos.Add(item);
                            if (isXNeg) { if (item.Pt.X < tempMaxXPos) tempMaxXPos = item.Pt.X; }
                            else { if (item.Pt.X > tempMaxXPos) tempMaxXPos = item.Pt.X; }
                        }
                        else
                        {
                            if (isFirstNeg)
                            {
                                tempMaxXNeg = item.Pt.X;
                                isFirstNeg = false;
                            }
                            groupPtsNeg.Add(item);
                            if (isXNeg) { if (item.Pt.X < tempMaxXNeg) tempMaxXNeg = item.Pt.X; }
                            else { if (item.Pt.X > tempMaxXNeg) tempMaxXNeg = item.Pt.X; }
                        }
                    }
                }

                double cMax = 0;

                if (isXNeg)
                    cMax = Math.Min(tempMaxXPos, tempMaxXNeg);
                else
                    cMax = Math.Max(tempMaxXPos, tempMaxXNeg);

                List<processedPoint> sortedPosPts = new List<processedPoint>();
                List<processedPoint> sortedNegPts = new List<processedPoint>();

                // Sorting depends on view and axis. Frames: both sides by Y then X, with the
                // negative side fully reversed. TOP: by Y then X for yatay; by X then Y for dikey,
                // with the negative side's Y descending. Side: by X then Y when isXNeg is set;
                // otherwise like TOP for yatay, and by descending Y then descending X for dikey.
                // Any other combination leaves both lists empty.
                if (lookTo == "Frames")
                {
                    sortedPosPts = groupPtsPos.OrderBy(p => p.Pt.Y).ThenBy(d => d.Pt.X).ToList();
                    sortedNegPts = groupPtsNeg.OrderBy(p => p.Pt.Y).ThenBy(d => d.Pt.X).Reverse().ToList();
                }
                else if (lookTo == "TOP")
                {
                    if (dimAxis == "yatay")
                    {
                        sortedPosPts = groupPtsPos.OrderBy(p => p.Pt.Y).ThenBy(d => d.Pt.X).ToList();
                        sortedNegPts = groupPtsNeg.OrderBy(p => p.Pt.Y).ThenBy(d => d.Pt.X).ToList();
                    }
                    else if (dimAxis == "dikey")
                    {
                        sortedPosPts = groupPtsPos.OrderBy(p => p.Pt.X).ThenBy(d => d.Pt.Y).ToList();
                        sortedNegPts = groupPtsNeg.OrderBy(p => p.Pt.X).ThenByDescending(d => d.Pt.Y).ToList();
                    }
                }
                else if (lookTo == "Side")
                {
                    if (isXNeg)
                    {
                        sortedPosPts = groupPtsPos.OrderBy(p => p.Pt.X).ThenBy(d => d.Pt.Y).ToList();
                        sortedNegPts = groupPtsNeg.OrderBy(p => p.Pt.X).ThenBy(d => d.Pt.Y).ToList();
                    }
                    else
                    {
                        if (dimAxis == "yatay")
                        {
                            sortedPosPts = groupPtsPos.OrderBy(p => p.Pt.Y).ThenBy(d => d.Pt.X).ToList();
                            sortedNegPts = groupPtsNeg.OrderBy(p => p.Pt.Y).ThenBy(d => d.Pt.X).ToList();
                        }
                        else if (dimAxis == "dikey")
                        {
                            sortedPosPts = groupPtsPos.OrderByDescending(p => p.Pt.Y).ThenByDescending(d => d.Pt.X).ToList();
                            sortedNegPts = groupPtsNeg.OrderByDescending(p => p.Pt.Y).ThenByDescending(d => d.Pt.X).ToList();
                        }
                    }
                }

                refGroups.Add(new refGroup() { Pts = sortedPosPts, isPositiveSide = true, cMax = cMax });
                refGroups.Add(new refGroup() { Pts = sortedNegPts, isPositiveSide = false, cMax = cMax });
            }

            return refGroups;
        }

        /// <summary>
        /// Writes each point's distance to refPt into distToRefPt, changing the passed objects, and
        /// returns a new list ordered by that distance. The ordering is stable, so equal distances
        /// keep their input order.
        /// </summary>
        private static List<processedPoint> SortByDistToPt(List<processedPoint> processedPts, Point3d refPt)
        {
            foreach (var point in processedPts)
            {
                point.distToRefPt = point.Pt.DistanceTo(refPt);
            }

            List<processedPoint> resultList = processedPts.OrderBy(p => p.distToRefPt).ToList();

            return resultList;

        }

        /// <summary>
        /// Adds one linear dimension from pt to its nearest reference point, placed on a dimension
        /// line at offset cMax, and returns the updated rounded distance, offset and key list for
        /// the next point. For yatay the closest point is recomputed against objs; otherwise the
        /// _closestPt and _closestDist from GetRefGroups are used. The offset moves outward by
        /// stepSize for each dimension, so consecutive dimensions stack.
        /// </summary>
        internal static (int, double, List<string>) SetPtDimension(int distance, Point3d pt, RhinoObject[] objs, string direction,
            RhinoDoc doc, Plane plane, double cMax, int stepSize, List<string> dimList, Guid guid, Point3d _closestPt = new Point3d(),
            double _closestDist = 0, string lookTo = "Frames")
        {
            Point3d closestPt = _closestPt;
            double closestDist = _closestDist;

            if (direction == "yatay")
            {
                (var xxx, var dis) = PointClosestObject(pt, objs);
                closestPt = xxx;
                closestDist = dis;
            }

            // A zero distance, or one that rounds to the same integer as the previous dimension in
            // this run, adds no dimension and leaves cMax unchanged; distance carries that
            // previous value between calls.
            if (closestDist == 0 || distance == Convert.ToInt32(closestDist)) return (distance, cMax, dimList);

            // The key made of point id, direction and rounded distance stops the same point being
            // dimensioned twice to the same distance across all calls that share dimList.
            string value = guid.ToString() + direction + Convert.ToInt32(closestDist).ToString();

            if (dimList.Contains(value)) return (distance, cMax, dimList);

            dimList.Add(value);

            double xyVal = 0;
            if (direction == "yatay")
                xyVal = pt.Y;
            else if (direction == "dikey")
                xyVal = pt.X;

            // The offset steps away from the geometry. With a positive step, it jumps to the
            // point's coordinate plus the step when the stack is still behind the point; otherwise
            // it just adds the step. Example: yatay, step 100, cMax 1000 and pt.Y 1200 give 1300;
            // a next point at Y 1100 then gives 1400. With step -100, cMax 500 and pt.Y -800 give
            // -900.
            if (stepSize < 0)
            {
                if (cMax > xyVal)
                    cMax = xyVal + stepSize;
                else
                    cMax += stepSize;
            }
            else
            {
                if (cMax < xyVal)
                    cMax = xyVal + stepSize;
                else
                    cMax += stepSize;
            }

            Point3d dimPt = new Point3d();

            // dimPt only positions the dimension line: (0, cMax) for yatay, (cMax, 0) for dikey.
            // closestPt is moved onto that line in the same coordinate, which leaves the measured
            // span along the other axis unchanged.
            if (direction == "yatay")
            {
                dimPt = new Point3d(0, cMax, 0);
                closestPt = new Point3d(closestPt.X, cMax, closestPt.Z);
            }
            else if (direction == "dikey")
            {
                dimPt = new Point3d(cMax, 0, 0);
                closestPt = new Point3d(cMax, closestPt.Y, closestPt.Z);
            }

            LinearDimension lineardimension = new LinearDimension(plane, new Point2d(closestPt), new Point2d(pt), new Point2d(dimPt));
            if (direction == "yatay")
                lineardimension = new LinearDimension(plane, new Point2d(closestPt), new Point2d(pt), new Point2d(dimPt));
            else if (direction == "dikey")
            {
                // For dikey the callers pass a plane turned a net quarter turn (-90 degrees, then
                // 180 degrees). Rotating each point by -90 degrees about the origin expresses its
                // world XY in that plane's 2D coordinates, which LinearDimension expects. For
                // yatay the plane is world XY, so no conversion is needed.
                Point2d rotatedClosestPt = new Point2d(closestPt);
                rotatedClosestPt.Transform(Transform.Rotation(-Math.PI / 2, Vector3d.ZAxis, Point3d.Origin));
                Point2d rotatedPt = new Point2d(pt);
                rotatedPt.Transform(Transform.Rotation(-Math.PI / 2, Vector3d.ZAxis, Point3d.Origin));
                Point2d rotatedDimPt = new Point2d(dimPt);
                rotatedDimPt.Transform(Transform.Rotation(-Math.PI / 2, Vector3d.ZAxis, Point3d.Origin));
                lineardimension = new LinearDimension(plane, rotatedClosestPt, rotatedPt, rotatedDimPt);
            }

            // The dimension is added to the active document with empty attributes, then moved to
            // the NTL_DIMENSIONS layer with the DimColor setting, as the leaders are.
            Guid dimGuid = RhinoDoc.ActiveDoc.Objects.AddLinearDimension(lineardimension, new ObjectAttributes());
            RhinoObject dimObj = new ObjRef(dimGuid).Object();
            dimObj.Attributes.LayerIndex = doc.Layers.FindByFullPath("NTL_DRAFTING_::NTL_DIMENSIONS", -1);
            dimObj.Attributes.ColorSource = ObjectColorSource.ColorFromObject;
            dimObj.Attributes.ObjectColor = System.Drawing.Color.FromName(Properties.Settings.Default.DimColor);
            dimObj.CommitChanges();

            // A dimension whose value rounds to 0 is deleted again; the helper surface below is
            // still added and the returned distance still updated.
            if (Convert.ToInt32((dimObj as LinearDimensionObject).LinearDimensionGeometry.NumericValue) == 0)
            {
                doc.Objects.Delete(dimObj, true, true);
            }

            // The helper segment lies on the dimension line, between the projections of pt and of
            // the closest point. AddRectangle turns it into a 100-wide surface that stays in the
            // document.
            Point3d lineStart = new Point3d();
            Point3d lineEnd = new Point3d();
            if (direction == "yatay")
            {
                lineStart = new Point3d(pt.X, dimPt.Y, 0);
                lineEnd = new Point3d(closestPt.X, dimPt.Y, 0);
            }
            else if (direction == "dikey")
            {
                lineStart = new Point3d(dimPt.X, pt.Y, 0);
                lineEnd = new Point3d(dimPt.X, closestPt.Y, 0);
            }



            AddRectangle(lineStart, lineEnd, direction, doc);

            // The rounded distance becomes the previous value that the next call compares against.
            distance = Convert.ToInt32(closestDist);

            return (distance, cMax, dimList);
        }

        /// <summary>
        /// Dimensions a sorted run of points against objs. For dikey, the points are grouped by
        /// GetRefGroups and each group restarts with distance 0 at its own cMax. For TOP, that
        /// start is instead very low and is raised to the nearest frame point's X whenever the
        /// nearest frame changes and that X is beyond the current offset. For yatay, the points are
        /// walked in one run; for TOP, cMax is reset to the nearest frame point's Y whenever the
        /// nearest frame changes. Dimensions are added as a side effect, and the returned id is
        /// always Guid.Empty.
        /// </summary>
        internal static Guid PlaceRectangle(List<(Point3d, Guid)> sortedPts, double cMax, RhinoObject[] objs, Plane plane, string direction,
            RhinoDoc doc, int stepSize = 100, bool isXNeg = false, string lookTo = "Frames", RhinoObject[] frameObjs = null)
        {
            List<string> dimList = new List<string>();

            if (sortedPts.Count == 0) return Guid.Empty;

            Guid dimGuid = Guid.Empty;

            if (direction == "dikey")
            {
                // Plane is a struct, so this half turn affects only the local copy. Combined with
                // the caller's -90 degree turn, it gives the plane into which SetPtDimension
                // converts dikey points.
                plane.Rotate(Math.PI, Vector3d.ZAxis);

                var refGroups = GetRefGroups(sortedPts, doc, objs, direction, isXNeg, lookTo: lookTo);

                foreach (var group in refGroups)
                {
                    int distance = 0;

                    RhinoObject prevClosestFrameObj = null;

                    double cMaxForTop = group.cMax;

                    if (lookTo == "TOP")
                        cMaxForTop = -9999999999;

                    foreach (var pt in group.Pts)
                    {
                        if (lookTo == "TOP")
                        {
                            (double xVal, double yVal, RhinoObject closestFrame) = GetNearestFrameXAndPt(pt.Pt, frameObjs);
                            if (closestFrame != prevClosestFrameObj)
                            {
                                prevClosestFrameObj = closestFrame;
                                if (xVal > cMaxForTop) cMaxForTop = xVal;
                            }
                        }

                        (int counter, double cMaxTemp, List<string> dimListTemp) = SetPtDimension(distance, pt.Pt, objs, direction, doc, plane, cMaxForTop, stepSize, dimList,
                            pt.guid, pt.closestPt, pt.closestDist, lookTo: "Frames");

                        distance = counter;
                        cMaxForTop = cMaxTemp;
                        dimList = dimListTemp;
                    }
                }

            }

            else if (direction == "yatay")
            {
                List<(Point3d, Guid)> sortedPtsMod = sortedPts;

                // For TOP the run goes by falling X. Ties in X go by rising Y for the +100 stack
                // and by falling Y otherwise.
                if (lookTo == "TOP")
                {
                    if (stepSize == 100)
                        sortedPtsMod = sortedPts.OrderByDescending(p => p.Item1.X).ThenBy(p => p.Item1.Y).ToList();
                    else
                        sortedPtsMod = sortedPts.OrderByDescending(p => p.Item1.X).ThenByDescending(p => p.Item1.Y).ToList();
                }

                int distance = 0;

                RhinoObject prevClosestFrameObj = null;

                foreach (var pt in sortedPtsMod)
                {
                    if (lookTo == "TOP")
                    {
                        (double xVal, double yVal, RhinoObject closestFrame) = GetNearestFrameXAndPt(pt.Item1, frameObjs);

                        if (closestFrame != prevClosestFrameObj)
                        {
                            cMax = yVal;
                            prevClosestFrameObj = closestFrame;
                        }
                    }

                    (int counter, double cMaxTemp, List<string> dimListTemp) = SetPtDimension(distance, pt.Item1, objs, direction, doc, plane, cMax, stepSize, dimList, pt.Item2, lookTo: "Frames");

                    distance = counter;
                    cMax = cMaxTemp;
                    dimList = dimListTemp;
                }
            }

            return dimGuid;
        }
        /// <summary>
        /// Side-view version of PlaceRectangle. Points are grouped with lookTo Side, by objs for
        /// dikey and by refObjs for yatay. Each offset passes through CheckPreCmaxs, so offsets
        /// within a group stay at least 20 apart. For yatay the step is set per group, +100 on the
        /// positive side and -100 on the negative side, overriding stepSize, and cMax carries over
        /// from one group to the next. The returned id is always Guid.Empty.
        /// </summary>
        internal static Guid PlaceRectangleSide(List<(Point3d, Guid)> sortedPts, double cMax, RhinoObject[] objs, Plane plane, string direction,
            RhinoDoc doc, int stepSize = 100, bool isXNeg = false, string lookTo = "Frames", RhinoObject[] frameObjs = null, RhinoObject[] refObjs = null)
        {
            List<string> dimList = new List<string>();

            if (sortedPts.Count == 0) return Guid.Empty;

            Guid dimGuid = Guid.Empty;

            if (direction == "dikey")
            {
                plane.Rotate(Math.PI, Vector3d.ZAxis);

                var refGroups = GetRefGroups(sortedPts, doc, objs, direction, isXNeg, lookTo: "Side");

                foreach (var group in refGroups)
                {
                    List<double> cMaxList = new List<double>();
                    int distance = 0;
                    double cMax2 = group.cMax;
                    RhinoObject prevClosestFrameObj = null;

                    foreach (var pt in group.Pts)
                    {
                        if (lookTo == "TOP")
                        {
                            (double xVal, double yVal, RhinoObject closestFrame) = GetNearestFrameXAndPt(pt.Pt, frameObjs);

                            if (closestFrame != prevClosestFrameObj)
                            {
                                cMax2 = xVal;
                                prevClosestFrameObj = closestFrame;
                            }
                        }

                        (cMax2, cMaxList) = CheckPreCmaxs(cMaxList, cMax2, stepSize);
                        (int counter, double cMaxTemp, List<string> dimListTemp) = SetPtDimension(distance, pt.Pt, objs, direction, doc, plane, cMax2, stepSize,
                            dimList, pt.guid, pt.closestPt, pt.closestDist, lookTo: "Side");

                        distance = counter;
                        cMax2 = cMaxTemp;
                        dimList = dimListTemp;
                    }
                }

            }

            else if (direction == "yatay")
            {
                var refGroups = GetRefGroups(sortedPts, doc, refObjs, direction, isXNeg, lookTo: "Side");

                foreach (var group in refGroups)
                {
                    List<double> cMaxList = new List<double>();
                    int distance = 0;
                    RhinoObject prevClosestFrameObj = null;
                    stepSize = 100;
                    if (!group.isPositiveSide) stepSize = -100;

                    foreach (var pt in group.Pts)
                    {
                        if (lookTo == "TOP")
                        {
                            (double xVal, double yVal, RhinoObject closestFrame) = GetNearestFrameXAndPt(pt.Pt, frameObjs);

                            if (closestFrame != prevClosestFrameObj)
                            {
                                cMax = yVal;
                                prevClosestFrameObj = closestFrame;
                            }
                        }

                        (cMax, cMaxList) = CheckPreCmaxs(cMaxList, cMax, stepSize);
                        (int counter, double cMaxTemp, List<string> dimListTemp) = SetPtDimension(distance, pt.Pt, objs, direction,
                            doc, plane, cMax, stepSize, dimList, pt.guid, lookTo: "Side");

                        distance = counter;
                        cMax = cMaxTemp;
                        dimList = dimListTemp;
                    }
                }
            }

            return dimGuid;
        }

        /// <summary>
        /// Moves cMax by stepSize until, after rounding to whole numbers, it is at least 20 away
        /// from every offset already in cMaxList, then records it. Each move restarts the scan from
        /// the first entry. Example: list 1000 and 1100, cMax 1010, step 100. 1010 is 10 from 1000,
        /// so it becomes 1110; that is 10 from 1100, so it becomes 1210, which clears both and is
        /// added. stepSize must not be 0, or a clash never resolves.
        /// </summary>
        private static (double, List<double>) CheckPreCmaxs(List<double> cMaxList, double cMax, int stepSize)
        {
            bool same;
            do
            {
                same = false;
                foreach (var item in cMaxList)
                {
                    if (Convert.ToInt64(item, CultureInfo.InvariantCulture) == Convert.ToInt64(cMax, CultureInfo.InvariantCulture))
                    {
                        cMax += stepSize;
                        same = true;
                        break;
                    }
                    else if (Math.Abs(Convert.ToInt64(item, CultureInfo.InvariantCulture) - Convert.ToInt64(cMax, CultureInfo.InvariantCulture)) < 20)
                    {
                        cMax += stepSize;
                        same = true;
                        break;
                    }
                }
            } while (same);
            cMaxList.Add(cMax);
            return (cMax, cMaxList);
        }

        /// <summary>
        /// Returns the X and Y of the closest point on the nearest curve among frameObjs, and that
        /// object. Non-curves are skipped and the first curve wins ties; with no curves it returns
        /// (0, 0, null). Callers compare the returned object by reference to notice when a run of
        /// points moves to another frame.
        /// </summary>
        private static (double, double, RhinoObject) GetNearestFrameXAndPt(Point3d pt, RhinoObject[] frameObjs)
        {
            Dictionary<Point3d, double> ptDist = new Dictionary<Point3d, double>();
            double minDist = 0;
            double minDistPt_y = 0;
            double minDistPt_x = 0;
            RhinoObject minDistFrameObj = null;
            bool isFirst = true;

            foreach (var item in frameObjs)
            {
                Curve crv = item.Geometry as Curve;

                if (crv == null)
                    continue;

                crv.ClosestPoint(pt, out var t);
                var dist = crv.PointAt(t).DistanceTo(pt);

                if (isFirst)
                {
                    isFirst = false;
                    minDist = dist;
                    minDistFrameObj = item;
                    minDistPt_y = crv.PointAt(t).Y;
                    minDistPt_x = crv.PointAt(t).X;
                }
                if (dist < minDist)
                {
                    minDist = dist;
                    minDistFrameObj = item;
                    minDistPt_y = crv.PointAt(t).Y;
                    minDistPt_x = crv.PointAt(t).X;
                }
            }

            return (minDistPt_x, minDistPt_y, minDistFrameObj);
        }

        /// <summary>
        /// Like InsertBlock, but chooses the diagram by file name prefix using StartsWith: FR gives
        /// Frames, CL gives Side and Z gives Top, checked in that order, so short names do not
        /// throw. A cache hit regenerates the diagram at once; otherwise the 1/25 dialog is shown
        /// modally. Any other name returns an empty array.
        /// </summary>
        internal static RhinoObject[] InsertBlockForSection(string filename)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            FormGetScaleDiagram getScaleDiagram = null;
            if (filename.StartsWith("FR"))
            {
                if (CheckCache("Frames")) return csScaleDiagGenerator.genObjects;
                getScaleDiagram = new FormGetScaleDiagram("Frames", "1/25", filename);
            }
            else if (filename.StartsWith("CL"))
            {
                if (CheckCache("Side")) return csScaleDiagGenerator.genObjects;
                getScaleDiagram = new FormGetScaleDiagram("Side", "1/25", filename);
            }
            else if (filename.StartsWith("Z"))
            {
                if (CheckCache("Top")) return csScaleDiagGenerator.genObjects;
                getScaleDiagram = new FormGetScaleDiagram("Top", "1/25", filename);
            }
            if (getScaleDiagram == null)
                return new RhinoObject[0];
            getScaleDiagram.BringToFront();
            getScaleDiagram.ShowDialog();
            return csScaleDiagGenerator.genObjects;
        }
    }
}
