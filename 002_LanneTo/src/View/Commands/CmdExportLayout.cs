/*
 * Exports chosen layout pages of the active Rhino document, either as one PDF per page merged into
 * a single PDF, or as one DWG per page. RunCommand shows a selection dialog, reads its choices
 * from static members of FormLayoutSelect, keeps and reorders the chosen pages with
 * FilterAndOrderPages, then takes one of two branches. The PDF branch captures each page at 300
 * dpi with a sheet size from GetLayoutDimensions, writes it to the configured folder or the
 * Desktop, and joins the written files with MergeMultiplePDF. The DWG branch copies detail-visible
 * geometry into page space, records dimension and leader scales in user strings or leader text,
 * and exports the selection. It then reopens each DWG to write those scales back, exports again
 * and reopens the original file. File names come from a text object named "Drawing" on the page,
 * or else the page name, reformatted by SetFileNameFormat.
 */
using LanneTo.Logic.Extensions;
using LanneTo.View;
using LanneTo.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.DocObjects;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LanneTo.View.Commands
{
    /// <summary>
    /// ScriptRunner style lets this command run scripts such as _-Save, _-New and _-Open that
    /// replace the active document, which the DWG branch depends on.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdExportLayout : Command
    {
        public CmdExportLayout()
        {
            // The constructor stores itself in the static Instance, so Instance is null until an
            // instance has been constructed and then points to the most recent one.
            Instance = this;
        }

        public static CmdExportLayout Instance { get; private set; }

        public override string EnglishName => "ndExportLayout";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Pages are sorted alphabetically by name before being listed in the dialog, so the
            // dialog shows them in that order.
            var pageViews = doc.Views.GetPageViews().OrderBy(r => r.PageName).ToArray();

            var form = new FormLayoutSelect(pageViews.Select(r => r.PageName).ToList());
            form.Text = "Select Layouts";
            form.BringToFront();
            form.TopMost = true;
            // ShowDialog blocks until the form closes; the results are read afterwards from static
            // members of FormLayoutSelect, not from this form instance.
            form.ShowDialog();

            // An empty selection is treated as a cancel, whichever button closed the dialog.
            if (FormLayoutSelect.selectedItems.Count == 0)
                return Result.Cancel;

            // The DWG branch runs _-Save on the current document, so the user confirms first; any
            // answer other than Yes cancels before anything is changed.
            if (FormLayoutSelect.selectedType == "DWG")
            {
                var askResult =
                    csLogger.ask(
                        "File '" + doc.Name + "' will be saved before DWG transformations! Do you want to continue?");
                if (askResult != DialogResult.Yes)
                    return Result.Cancel;
            }

            var filteredPageNames = new List<string>(FormLayoutSelect.selectedItems);

            // The list is narrowed to the selected names and reordered by the page number taken
            // from each name, which replaces the alphabetical order used for the dialog.
            pageViews = FilterAndOrderPages(pageViews, filteredPageNames);

            List<string> multiplePDFs = new List<string>();
            // An unsaved document gets "DraftingLayouts - " plus today's date as dd.MM.yyyy;
            // otherwise ".3dm" is removed from the document name, so "Frame.3dm" becomes "Frame".
            var mergedPDFName = string.IsNullOrWhiteSpace(doc.Name)
                ? "DraftingLayouts - " + DateTime.Now.ToString("dd.MM.yyyy")
                : doc.Name.Replace(".3dm", "") ?? "";

            int counter = 1;
            string path = null;

            if (FormLayoutSelect.selectedType == "DWG") CreateDWGFilesWithSpaceChange(pageViews);
            else
            {
                foreach (var pageView in pageViews)
                {
                    // Finds the first object named "Drawing" whose ViewportId is this page's
                    // viewport; if that first match is not a TextObject, the as-cast gives null
                    // and the page name is used.
                    var txtObject =
                        doc.Objects.FindByObjectType(ObjectType.AnyObject)
                            .Where(
                                r =>
                                    r.Attributes.Name == "Drawing" &
                                    r.Attributes.ViewportId == pageView.ActiveViewportID)
                            .FirstOrDefault() as TextObject;

                    string layoutDwgName;
                    if (txtObject == null) layoutDwgName = pageView.PageName;
                    else layoutDwgName = txtObject.TextGeometry.Text;

                    // The page has to become the active view because the capture settings below
                    // are built from doc.Views.ActiveView.
                    pageView.SetPageAsActive();
                    doc.Views.ActiveView = pageView;

                    var dpi = 300.0;
                    var layoutDimensions = GetLayoutDimensions(pageView.PageName);
                    // The pixel size is inches times dpi, so an A3 horizontal page gives 16.54 ×
                    // 300 = 4962 by 11.7 × 300 = 3510 pixels.
                    var settings = new ViewCaptureSettings(
                        doc.Views.ActiveView,
                        new Size(Convert.ToInt32(layoutDimensions.Item1 * dpi),
                            Convert.ToInt32(layoutDimensions.Item2 * dpi)), dpi);

                    // Only these three mode strings are mapped; any other value leaves the capture
                    // settings' default colour mode.
                    if (FormLayoutSelect.selectedColorMode == "Display")
                        settings.OutputColor = ViewCaptureSettings.ColorMode.Display;
                    else if (FormLayoutSelect.selectedColorMode == "Print")
                        settings.OutputColor = ViewCaptureSettings.ColorMode.Print;
                    else if (FormLayoutSelect.selectedColorMode == "BlackWhite")
                        settings.OutputColor = ViewCaptureSettings.ColorMode.BlackWhite;

                    settings.MatchLinetypePatternDefinition = false;
                    // A new single-page PDF is built for each layout, and the per-page files are
                    // joined later.
                    var pdf = FilePdf.Create();

                    pdf.AddPage(settings);

                    var binWork = false;
                    try
                    {
                        // The output folder is read again for each page: the pdfPath setting, or
                        // the Desktop when it is blank.
                        path = Properties.Settings.Default.pdfPath;
                        if (string.IsNullOrWhiteSpace(path))
                            path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

                        // The name is reformatted before ".pdf" is appended; the same page name is
                        // also passed in so bending and stiffener drawings get the page name as
                        // prefix.
                        layoutDwgName = SetFileNameFormat(layoutDwgName, pageView.PageName);

                        path += Path.DirectorySeparatorChar + layoutDwgName + ".pdf";
                        pdf.Write(path);

                        // A path is recorded only after Write succeeds, so pages whose write threw
                        // are left out of the merged file.
                        multiplePDFs.Add(path);
                    }
                    catch (Exception ex)
                    {
                        // Any exception during naming or writing shows this message and the loop
                        // moves on to the next page without retrying.
                        csLogger.msgBox("PLEASE CLOSE FILE '" + layoutDwgName + ".pdf'! AND AFTER THAT CLOSE THIS MESSAGE WINDOW");
                    }

                    counter++;
                }

                // The merged file goes to the same folder rule as the single pages.
                path = Properties.Settings.Default.pdfPath;
                if (string.IsNullOrWhiteSpace(path))
                    path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);

                // The merged PDF keeps the order of multiplePDFs, which is the order produced by
                // FilterAndOrderPages.
                MergeMultiplePDF(multiplePDFs.ToArray(), path + Path.DirectorySeparatorChar + mergedPDFName + ".pdf");

                csLogger.log("Merged PDF saved to '" + path + "'.");
            }

            csLogger.log("Done.");

            return Result.Success;
        }


        private RhinoPageView[] FilterAndOrderPages(RhinoPageView[] pageViews, List<string> filteredPageNames)
        {
            // Only pages whose name is in the selection are kept; duplicates in the selection do
            // not duplicate pages.
            var list = pageViews.Where(r => filteredPageNames.Contains(r.PageName)).ToList();
            // Pages without a number get 999999, 1000000 and so on in their incoming order, so
            // they sort after numbered pages and keep their alphabetical order among themselves.
            int fallbackListPosition = 999999;
            var converterdList = new List<(RhinoPageView, int)>();
            foreach (var pageView in list)
            {
                try
                {
                    //13_Roll_Cage_Side_Stiffener_Diagram_20 -> 13
                    var stringValue = pageView.PageName.Split('_').FirstOrDefault(r => r.All(char.IsDigit));
                    // num to int; int.Parse, not ToInt, so that a name without a number (null)
                    // throws into the fallback below instead of sorting first as 0.
                    converterdList.Add((pageView, int.Parse(stringValue, CultureInfo.InvariantCulture)));
                }
                catch
                {
                    // fallback sort - pages without a number go to the end
                    converterdList.Add((pageView, fallbackListPosition));
                    fallbackListPosition++;
                }
            }

            // OrderBy is a stable sort, so pages with the same number keep their alphabetical
            // order. A name with an empty token such as "_5_x" matches "" first, because All is
            // true on an empty string; int.Parse then throws and the page falls back to the end.
            var pageViewsArray = converterdList.OrderBy(r => r.Item2).Select(r => r.Item1).ToArray();
            return pageViewsArray;
        }

        /// <summary>
        /// Returns (width, height) in inches chosen from the ISO A-size prefix of the page name;
        /// names without A0 to A4 are treated as A0.
        /// </summary>
        private (double,double) GetLayoutDimensions(string pageName)
        {
            // Matching uses StartsWith on the page name, so "A10_Detail" matches "A1"; "Vertical"
            // may appear anywhere in the name.
            double pageHeight;
            double pageWidth;

            // A name containing "Vertical" gets the same sheet with the two sides swapped, for
            // example A3 is 16.54 wide when horizontal and 11.7 wide when vertical.
            if (pageName.Contains("Vertical"))
            {
                // vertical is rotated horizontal, switch width and height
                if (pageName.StartsWith("A0"))
                {
                    pageWidth = 33.1;
                    pageHeight = 46.8;
                }
                else if (pageName.StartsWith("A1"))
                {
                    pageWidth = 23.4;
                    pageHeight = 33.1;
                }
                else if (pageName.StartsWith("A2"))
                {
                    pageWidth = 16.54;
                    pageHeight = 23.38;
                }
                else if (pageName.StartsWith("A3"))
                {
                    pageWidth = 11.7;
                    pageHeight = 16.54;
                }
                else if (pageName.StartsWith("A4"))
                {
                    pageWidth = 8.3;
                    pageHeight = 11.7;
                }
                else
                {
                    pageWidth = 33.1;
                    pageHeight = 46.8;
                }
            }
            else
            {
                // In the horizontal branch the width is always the longer side of the sheet, for
                // example A1 gives 33.1 × 23.4 inches.
                if (pageName.StartsWith("A0"))
                {
                    pageWidth = 46.8;
                    pageHeight = 33.1;
                }
                else if (pageName.StartsWith("A1"))
                {
                    pageWidth = 33.1;
                    pageHeight = 23.4;
                }
                else if (pageName.StartsWith("A2"))
                {
                    pageWidth = 23.38;
                    pageHeight = 16.54;
                }
                else if (pageName.StartsWith("A3"))
                {
                    pageWidth = 16.54;
                    pageHeight = 11.7;
                }
                else if (pageName.StartsWith("A4"))
                {
                    pageWidth = 11.7;
                    pageHeight = 8.3;
                }
                else
                {
                    pageWidth = 46.8;
                    pageHeight = 33.1;
                }
            }
            return (pageWidth, pageHeight);
        }

        // change dims scales - untick masterscale first!
        private void CreateDWGFilesWithSpaceChange(RhinoPageView[] _pageViews)
        {
            // Works from page names instead of the passed views, because each pass reopens the
            // original file and the earlier view objects no longer belong to the active document.
            var pageViewNames = _pageViews.Select(r => r.PageName).ToList();
            foreach (var rhinoPageName in pageViewNames)
            {
                // The active document is fetched again on every pass because the previous pass
                // ended with _-Open of the original file.
                var doc = RhinoDoc.ActiveDoc;
                // run one page at time to escape exceptions
                var _pageView = doc.Views.GetPageViews().FirstOrDefault(r => r.PageName == rhinoPageName);
                // A one-element array, so the inner loop runs once per page name and each page is
                // exported and cleaned up before the next one starts.
                var pageViews = new[] { _pageView };

                int counter = 1;
                List<string> dwgPaths = new List<string>();
                foreach (var pageView in pageViews)
                {
                    var txtObject = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "Drawing" & r.Attributes.ViewportId == pageView.ActiveViewportID).FirstOrDefault() as TextObject;

                    string layoutDwgName;
                    if (txtObject == null) layoutDwgName = pageView.PageName;
                    else layoutDwgName = txtObject.TextGeometry.Text;
                    // Snapshot of every object before any copies are made, so copies added below
                    // are not picked up by this list.
                    var importedObjects = doc.Objects.FindByObjectType(ObjectType.AnyObject);
                    pageView.SetPageAsActive();
                    doc.Views.ActiveView = pageView;

                    var detailViewObjects =
                        doc.Objects.FindByObjectType(ObjectType.Detail)
                            .Where(r => r.Attributes.ViewportId == pageView.ActiveViewportID)
                            .Select(r => r as DetailViewObject)
                            .ToList();

                    // Everything not attached to this page's viewport, which covers model objects
                    // and also objects belonging to other pages.
                    var objects = importedObjects
                        .Where(r => r.Attributes.ViewportId != pageView.ActiveViewportID)
                        .ToList();

                    // fired
                    var transformedGuids = new List<Guid>();
                    var allFiredGuids = new List<Guid>();
                    foreach (var detailViewObject in detailViewObjects)
                    {
                        var intersectedObjects = new List<Rhino.DocObjects.RhinoObject>();
                        foreach (var item in objects)
                        {
                            // An object counts as shown in a detail when its bounding box is
                            // visible in that detail's viewport; an object seen by two details is
                            // copied once for each.
                            if (detailViewObject.Viewport.IsVisible(item.Geometry.GetBoundingBox(true)))
                                intersectedObjects.Add(item);
                        }

                        foreach (var detailObject in intersectedObjects)
                        {
                            // Transform with deleteOriginal false adds a transformed copy and
                            // returns its id; the ids are kept so the copies can be deleted after
                            // export.
                            transformedGuids.Add(doc.Objects.Transform(detailObject.Id,
                                detailViewObject.WorldToPageTransform, false));
                        }
                    }

                    // Page objects are queried again, leaving out detail objects themselves;
                    // copies made above keep their source's ViewportId, so they are not in this
                    // set.
                    importedObjects = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r =>
                        r.Attributes.ViewportId == pageView.ActiveViewportID && r as DetailViewObject == null).ToArray();

                    foreach (var item in importedObjects)
                    {
                        // multiply Drawing text
                        if (item is TextObject)
                        {
                            var texthscale = (item as TextObject).TextGeometry.DimensionScale;
                        }
                        // we multiply text - it should take into account page text dimscale
                        var guid = doc.Objects.Transform(item.Id, detailViewObjects.Count > 0 ? detailViewObjects[0].PageToWorldTransform : Rhino.Geometry.Transform.Identity, false);

                        // A failed transform returns Guid.Empty; that object is skipped and is
                        // neither selected for export nor deleted later.
                        if (guid == Guid.Empty)
                        {
                            continue;
                        }

                        var objRef = new ObjRef(guid);
                        var obj = objRef.Object();

                        if (item is TextObject)
                        {
                            // The copy's text height becomes height times dimension scale rounded
                            // to a whole number, e.g. 2.5 × 10 = 25. Convert.ToInt32 rounds halves
                            // to even, so 2.5 gives 2. On an overflow the Int64 attempt is made,
                            // and any further error leaves the text unchanged.
                            try
                            {
                                (obj as TextObject).TextGeometry.TextHeight =
                                    Convert.ToInt32((obj as TextObject).TextGeometry.TextHeight *
                                                    (obj as TextObject).TextGeometry.DimensionScale);
                                obj.CommitChanges();
                            }
                            catch
                            {
                                try
                                {
                                    (obj as TextObject).TextGeometry.TextHeight =
                                        Convert.ToInt64((obj as TextObject).TextGeometry.TextHeight *
                                                        (obj as TextObject).TextGeometry.DimensionScale);
                                    obj.CommitChanges();
                                }
                                catch
                                {
                                }
                            }
                        }
                        else if (item is RadialDimensionObject)
                        {
                            // The geometry is not rescaled here: height times scale, e.g. 3.5 × 20
                            // = 70, is stored as the user string "NDDimensionScale" with a type
                            // tag, and is written back as DimensionScale after the DWG is
                            // reopened.
                            var textHeight = Convert.ToInt32((obj as RadialDimensionObject).RadialDimensionGeometry.TextHeight * (obj as RadialDimensionObject).RadialDimensionGeometry.DimensionScale);

                            obj.Attributes.SetUserString("NDObjectType", "RadialDimension");
                            obj.Attributes.SetUserString("NDDimensionScale", textHeight.ToString(CultureInfo.InvariantCulture));
                            obj.CommitChanges();
                        }
                        // dim scale problem fixx
                        else if (item is LinearDimensionObject)
                        {
                            // Same scheme as the radial case, with the product read as scale times
                            // height and tagged "LinearDimension".
                            var textHeight = Convert.ToInt32((obj as LinearDimensionObject).LinearDimensionGeometry.DimensionScale * (obj as LinearDimensionObject).LinearDimensionGeometry.TextHeight);

                            obj.Attributes.SetUserString("NDObjectType", "LinearDimension");
                            obj.Attributes.SetUserString("NDDimensionScale", textHeight.ToString(CultureInfo.InvariantCulture));
                            obj.CommitChanges();
                        }
                        // dim scale problem fixx
                        else if (item is AngularDimensionObject)
                        {
                            // Same scheme again, tagged "AngularDimension" so the reopened DWG can
                            // find these objects by type.
                            var textHeight = Convert.ToInt32((obj as AngularDimensionObject).AngularDimensionGeometry.TextHeight * (obj as AngularDimensionObject).AngularDimensionGeometry.DimensionScale);

                            obj.Attributes.SetUserString("NDObjectType", "AngularDimension");
                            obj.Attributes.SetUserString("NDDimensionScale", textHeight.ToString(CultureInfo.InvariantCulture));
                            obj.CommitChanges();                            
                        }
                        // dim scale problem fixx
                        else if (item is LeaderObject)
                        {
                            // A leader keeps its height and scale inside its text as
                            // "text#DIMSCALE#height_scale", e.g. "Weld#DIMSCALE#3.5_20". Invariant
                            // culture keeps "." as the decimal point so the later Double.Parse
                            // reads it back; the computed textHeight is not used in this branch.
                            var textHeight = Convert.ToInt32((obj as LeaderObject).LeaderGeometry.TextHeight * (obj as LeaderObject).LeaderGeometry.DimensionScale);
                            (obj as LeaderObject).LeaderGeometry.Text = (obj as LeaderObject).LeaderGeometry.Text + "#DIMSCALE#" + (obj as LeaderObject).LeaderGeometry.TextHeight.ToString(CultureInfo.InvariantCulture) + "_" + (obj as LeaderObject).LeaderGeometry.DimensionScale.ToString(CultureInfo.InvariantCulture);
                            obj.CommitChanges();                            
                        }

                        // Only copies reach this list, so the export below writes the converted
                        // copies and not the original objects.
                        allFiredGuids.Add(guid);
                    }

                    // path creation for saving pdf + dwg file
                    string path = "";
                    try
                    {
                        path = Properties.Settings.Default.pdfPath;
                        if (string.IsNullOrWhiteSpace(path))
                            path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
                        layoutDwgName = SetFileNameFormat(layoutDwgName, rhinoPageName);
                        // Quotes are removed from the name because the path is wrapped in quotes
                        // in the _-Export script line.
                        path += Path.DirectorySeparatorChar + layoutDwgName.Replace("\"", "") + ".dwg";
                    }
                    catch (Exception ex)
                    {
                        csLogger.msgBox("PLEASE CLOSE FILE '" + layoutDwgName + ".dwg'! AND AFTER THAT CLOSE THIS MESSAGE WINDOW");
                    }

                    counter++;

                    // The selection is cleared and set to the copies alone, because _-Export
                    // writes only the selected objects.
                    doc.Objects.UnselectAll();
                    doc.Objects.Select(allFiredGuids, true);
                    // The dash form of the command takes its options from the script line, and
                    // "Enter" accepts the remaining defaults.
                    RhinoApp.RunScript("_-Export " + "\"" + path + "\"" + " Enter", false);

                    // remove the fired objects
                    foreach (var guid in transformedGuids)
                        doc.Objects.Delete(new ObjRef(guid), true, true);

                    foreach (var guid in allFiredGuids)
                        doc.Objects.Delete(new ObjRef(guid), true, true);

                    dwgPaths.Add(path);
                }

                // back to rhino document
                var filePath = Rhino.RhinoDoc.ActiveDoc.Path;

                // draw models and save the files
                string newPath = "";
                foreach (var dwgPath in dwgPaths)
                {
                    // Saves the source document, starts a new one with "N" answered at the prompt,
                    // waits for pending work, and then opens the exported DWG as the active
                    // document.
                    RhinoApp.RunScript("_-Save" + " Enter", false);
                    RhinoApp.RunScript("_-New" + " N Enter", false);
                    RhinoApp.Wait();
                    var t = Rhino.RhinoDoc.ActiveDoc.IsOpening;
                    RhinoApp.RunScript("_-Open" + " \"" + dwgPath + "\"" + " Enter", false);

                    var activeDoc = Rhino.RhinoDoc.ActiveDoc;
                    var exportLinktoDWGPath = dwgPath;

                    // BUGFIX #1 - CNC Drilling script - radial text dimscale bug
                    var radialObjectsWithCorrectDimensions = activeDoc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.GetUserString("NDObjectType") == "RadialDimension").ToList();
                    foreach (var item in radialObjectsWithCorrectDimensions)
                    {
                        // multiply Drawing text
                        (item as RadialDimensionObject).RadialDimensionGeometry.DimensionScale = Convert.ToInt32(item.Attributes.GetUserString("NDDimensionScale"), CultureInfo.InvariantCulture);
                        var res = item.CommitChanges();
                    }
                    var angularObjectsWithCorrectDimensions = activeDoc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.GetUserString("NDObjectType") == "AngularDimension").ToList();
                    foreach (var item in angularObjectsWithCorrectDimensions)
                    {
                        // multiply Drawing text
                        (item as AngularDimensionObject).AngularDimensionGeometry.DimensionScale = Convert.ToInt32(item.Attributes.GetUserString("NDDimensionScale"), CultureInfo.InvariantCulture);
                        var res = item.CommitChanges();
                    }
                    var linearObjectsWithCorrectDimensions = activeDoc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.GetUserString("NDObjectType") == "LinearDimension").ToList();
                    foreach (var item in linearObjectsWithCorrectDimensions)
                    {
                        // multiply Drawing text
                        (item as LinearDimensionObject).LinearDimensionGeometry.DimensionScale = Convert.ToInt32(item.Attributes.GetUserString("NDDimensionScale"), CultureInfo.InvariantCulture);
                        var res = item.CommitChanges();
                    }
                    
                    // Bugfix #3 - leader must be postponed until no textheight is set (more leaders with DIMSCALE)
                    var leaderObjectsWithCorrectStringValues = activeDoc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r is LeaderObject).ToList();
                    // Leaders without the marker are skipped. "Weld#DIMSCALE#3.5_20" splits into
                    // "Weld" and "3.5_20", the height becomes 3.5 × 20 = 70 and the text goes back
                    // to "Weld"; a parse error leaves that leader unchanged.
                    foreach (var item in leaderObjectsWithCorrectStringValues)
                    {
                        try
                        {
                            var leaderString = (item as LeaderObject).LeaderGeometry.Text;
                            if (!leaderString.Contains("#DIMSCALE#"))
                                continue;
                            var temp = leaderString.Split(new string[] { "#DIMSCALE#" }, StringSplitOptions.None);
                            // multiply Drawing text
                            (item as LeaderObject).LeaderGeometry.TextHeight = Double.Parse(temp[1].Split('_').First(), CultureInfo.InvariantCulture) * Double.Parse(temp[1].Split('_').Last(), CultureInfo.InvariantCulture);
                            (item as LeaderObject).LeaderGeometry.Text = temp[0];
                            var res = item.CommitChanges();
                        }
                        catch
                        {

                        }
                    }

                    // Saves the reopened DWG document with the written-back scales before it is
                    // exported again.
                    RhinoApp.RunScript("_-Save" + " Enter", false);
                    RhinoApp.Wait();
                    t = Rhino.RhinoDoc.ActiveDoc.IsOpening;
                    activeDoc = Rhino.RhinoDoc.ActiveDoc;
                    var importedObjects = activeDoc.Objects.FindByObjectType(ObjectType.AnyObject);
                    RhinoView topView = null;

                    // Names are tried in this order until one matches; when none does, a message
                    // is written and the active view is set to null.
                    topView = activeDoc.Views.Find("Top", false);
                    if (topView == null)
                        topView = activeDoc.Views.Find("Superior", false);
                    if (topView == null)
                        topView = activeDoc.Views.Find("Dessus", false);
                    if (topView == null)
                        topView = activeDoc.Views.Find("Superiore", false);
                    if (topView == null)
                        topView = activeDoc.Views.Find("Drauf", false);
                    if (topView == null)
                        topView = activeDoc.Views.Find("Shora", false);
                    if (topView == null)
                        topView = activeDoc.Views.Find("Góra", false);

                    if (topView == null)
                        RhinoApp.WriteLine("Unable to find Top viewport.");

                    activeDoc.Objects.UnselectAll();
                    // Every object of the reopened file is selected so that the second export
                    // writes the whole drawing.
                    activeDoc.Objects.Select(importedObjects.Select(r => r.Id), true);
                    activeDoc.Views.ActiveView = topView;
                    activeDoc.Views.Redraw();

                    // Exports again to the same path the DWG was opened from, replacing the first
                    // export with the rescaled content.
                    RhinoApp.RunScript("_-Export " + "\"" + exportLinktoDWGPath + "\"" + " Enter", false);

                    newPath = dwgPath;
                }

                // all dwgs are created. Open the original rhino file
                RhinoApp.RunScript("_-Open" + " \"" + filePath + "\"" + " Enter", false);

                doc.Views.Redraw();
            }
        }

        private string SetFileNameFormat(string dwgName, string rhinoPageName)
        {
            // check if FB to reformat the name
            if (dwgName.Contains("FB BENDING SCHEME"))
            {
                // The first space-separated word of the drawing text is used as the identifier,
                // e.g. "12 FB BENDING SCHEME" on page "A3_05" gives "A3_05_Bending_Scheme_12_FB".
                string stimmer = dwgName.Split(' ')[0];
                dwgName = rhinoPageName + "_Bending_Scheme_" + stimmer + "_FB";

            }
            else if (dwgName.Contains("PLATE BENDING SCHEME"))
            {
                string stimmer = dwgName.Split(' ')[0];
                dwgName = rhinoPageName + "_Plate_Bending_Scheme_" + stimmer;
            }
            else if (dwgName.Contains("STIFFENER DIAGRAM"))
            {
                string stimmer = dwgName.Split(' ')[0];
                dwgName = rhinoPageName + "_Stiffener_Diagram_" + stimmer;
            }
            // Text that matches none of the three phrases is returned unchanged, so the "Drawing"
            // text or the page name is used as it stands.
            return dwgName;
        }

        private void SortPageViews(ref RhinoPageView[] pageViews, RhinoDoc doc)
        {
            try
            {
                // Keys decide the final order: FB bending pages use their leading number, and all
                // other pages use 999999 upward in their incoming order.
                Dictionary<int, RhinoPageView> dict = new Dictionary<int, RhinoPageView>();

                int defaultKey = 999999;
                int counter = 0;
                bool hasFB = false;  // True when any FB layout is found
                foreach (var pageView in pageViews)
                {
                    var txtObject = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "Drawing" & r.Attributes.ViewportId == pageView.ActiveViewportID).FirstOrDefault() as TextObject;

                    string dwgName;
                    if (txtObject == null) dwgName = pageView.PageName;
                    else dwgName = txtObject.TextGeometry.Text;

                    if (dwgName.Contains("FB BENDING SCHEME"))
                    {

                        // get FB ID from dwg name
                        string stimer = dwgName.Split(' ')[0];

                        // choose name  for sorting
                        dwgName = "BENDING SCHEME " + stimer + " FB";

                        hasFB = true;

                        // Each FB key is shifted by the number of collisions so far. For ids 5, 5,
                        // 6: the first gets 5, the second collides and gets 6 with counter 1, and
                        // the third becomes 6 + 1 = 7.
                        int fbId = Convert.ToInt32(stimer, CultureInfo.InvariantCulture) + counter;

                        // Only one step is taken on a collision; if the bumped key also exists,
                        // Add throws, the catch logs the failure and pageViews keeps its incoming
                        // order.
                        if (dict.ContainsKey(fbId))
                        {
                            fbId++;
                            counter++;
                        }

                        dict.Add(fbId, pageView);
                    }

                    // others
                    else
                    {
                        dict.Add(defaultKey, pageView);
                        defaultKey++;
                    }
                }

                // The dictionary order is used only when at least one FB page exists; otherwise
                // the pages are sorted alphabetically by name.
                if (hasFB)
                    pageViews = dict.OrderBy(r => r.Key).Select(r => r.Value).ToArray();
                else
                    pageViews = pageViews.OrderBy(r => r.PageName).ToArray();

            }
            catch
            {
                // Any exception, including a leading word that is not a number, leaves pageViews
                // unchanged because it is only assigned after the loop.
                csLogger.log("FAILED TO SORT LAYOUTS");
            }
        }
        /// <summary>
        /// Funkce pro spojeni vice pdf souboru do jednoho
        /// </summary>
        public static void MergeMultiplePDF(string[] PDFfileNames, string OutputFile)
        {
            // nacist soubory do jednoho pdf
            iTextSharp.text.Document document = new iTextSharp.text.Document();
            // FileMode.Create overwrites an existing output file, so merging again to the same
            // name replaces the earlier merged PDF.
            using (FileStream newFileStream = new FileStream(OutputFile, FileMode.Create))
            {
                iTextSharp.text.pdf.PdfCopy writer = new iTextSharp.text.pdf.PdfCopy(document, newFileStream);
                if (writer == null)
                {
                    return;
                }
                document.Open();
                //Loop through each file, read each file, copy all pages to the new file (outputstream)
                foreach (string fileName in PDFfileNames)
                {
                    iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(fileName);
                    // Named destinations of the source are consolidated before its pages are
                    // imported into the copy.
                    reader.ConsolidateNamedDestinations();
                    // jump from 1 to N
                    for (int i = 1; i <= reader.NumberOfPages; ++i)
                    {
                        iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                        writer.AddPage(page);
                    }

                    iTextSharp.text.pdf.PrAcroForm form = reader.AcroForm;
                    if (form != null)
                    {
                    }
                    // Each reader is closed after its pages are copied, which releases that input
                    // file; the single-page PDFs stay on disk.
                    reader.Close();
                }
                // The writer is closed before the document, and both close while the output stream
                // is still open inside the using block.
                writer.Close();
                document.Close();
            }
        }
    }
}
