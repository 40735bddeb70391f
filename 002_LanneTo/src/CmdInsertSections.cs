/*
 * Imports section drawing files, chosen in a dialog from one folder, into the active Rhino
 * document and lays them out in rows by file-name prefix. Where a view qualifies, it is retitled
 * with a sequential letter and gets matching marker blocks. RunCommand reads the letter counter
 * and layout offsets from document strings and orders the selection through getSortedSectionList
 * and SortFor. It places TOP, BTM and Z files first, aligning them with FixTopImportLocation, then
 * sends every other file to importToPath, which calls setLetterTexts or addManualCrvSectionLine
 * for the markers. Each import's objects are found from the runtime serial-number range taken
 * before and after the import script. The counters are written back at the end, so a later run
 * continues from where this one stopped.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.UI;
using System;
using System.IO;
using System.Linq;
using LanneTo.Logic.Handlers;
using System.Collections.Generic;
using LanneTo.Properties;
using LanneTo.Logic.Extensions;

namespace LanneTo
{
    /// <summary>
    /// ScriptRunner style lets this command start other commands through RunApp.RunScript, which
    /// the import and HistoryPurge steps here depend on.
    /// </summary>
    [CommandStyle(Style.ScriptRunner)]
    public class CmdInsertSections : Command
    {
        /// <summary>
        /// Set by the constructor, so Instance returns the most recently constructed command
        /// object.
        /// </summary>
        static CmdInsertSections _instance;

        /// <summary>
        /// Lookup table for getLetter: index 0 gives "A" and index 25 gives "Z".
        /// </summary>
        internal static List<char> alphabetLetters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray().ToList();

        /// <summary>
        /// Layout steps in model units. MVX is the horizontal step between frame and ISO columns,
        /// and MVY is the step between side rows.
        /// </summary>
        int MVX = 30000;
        int MVY = 30000;
        /// <summary>
        /// RunCommand overwrites MVZ before any import. Because it is an instance field, the helper
        /// methods then see the new value when they offset markers.
        /// </summary>
        int MVZ = 30000;

        public CmdInsertSections()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdInsertSections command.</summary>
        public static CmdInsertSections Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndInsertSections"; }
        }

        /// <summary>
        /// Splits the file name on underscores. The first token selects which marker block to draw,
        /// and the second is read as an invariant-culture number that places the block. For
        /// example, "FRO_1200" with movez 0 and MVZ 42000 moves the block to (1200, 42000, 0).
        /// </summary>
        private void setLetterTexts(string fileName, int letterIndex, RhinoDoc doc, Point3d pt, int movez, int recID = -1)
        {
            var lines = fileName.Split("_".ToCharArray());

            // A vector built from a point is the offset from the origin to that point, so each
            // case below gives an absolute target for the generated block.
            Vector3d moveVec = new Vector3d { };
            string secType = lines[0];

            RhinoObject[] objs = null;
            var xMin = Settings.Default.xMin;
            var zMin = Settings.Default.zMin;

            // recID stays -1 when importToPath found no SECTION object carrying a sceneRecID, and
            // it is passed to the repository lookup unchanged.
            var targetSceneObj = DataAccessLayer.repoSaveScene.GetObject(recID);
            switch (secType)
            {
                case "FRO":
                    objs = csScaleDiagGenerator.drawViewFBlock("1/50", "Q", targetSceneObj);
                    moveVec = new Vector3d(new Point3d(double.Parse(lines[1], System.Globalization.CultureInfo.InvariantCulture), movez + MVZ, 0));
                    break;

                case "BAC":
                    objs = csScaleDiagGenerator.drawViewBBlock("1/50", "Q", targetSceneObj);
                    moveVec = new Vector3d(new Point3d(double.Parse(lines[1], System.Globalization.CultureInfo.InvariantCulture), movez + MVZ, 0));
                    break;

                case "STB":
                    objs = csScaleDiagGenerator.drawViewStbBlock("1/50", "Q", targetSceneObj);
                    // STB, PS and POR markers take their X from the xMin setting and add the
                    // number from the file name to Y. For example, "STB_500" with MVZ 42000 and
                    // movez 0 goes to (xMin, 42500).
                    moveVec = new Vector3d(new Point3d(xMin, double.Parse(lines[1], System.Globalization.CultureInfo.InvariantCulture) + movez + MVZ, 0));
                    break;

                case "PS":
                case "POR":
                    objs = csScaleDiagGenerator.drawViewPsBlock("1/50", "Q", targetSceneObj);
                    moveVec = new Vector3d(new Point3d(xMin, double.Parse(lines[1], System.Globalization.CultureInfo.InvariantCulture) + movez + MVZ, 0));
                    break;
            }

            // Positions are committed before the letter pass below writes attributes and text onto
            // the same objects.
            foreach (var o in objs)
            {
                o.Geometry.Transform(Transform.Translation(moveVec));
                o.CommitChanges();
            }

            var letter = getLetter(letterIndex);

            foreach (var o in objs)
            {
                // Every marker object records its letter in a user string, and only text objects
                // also show it. For example, letterIndex 3 gives "D".
                o.Attributes.SetUserString("NDSectionLineLetter", letter);
                o.CommitChanges();

                if (o is TextObject)
                {
                    (((RhinoObject)(o as TextObject)).Geometry as TextEntity).Text = letter;
                    o.CommitChanges();
                }
            }
            // The markers are grouped whatever the groupInserts setting is.
            doc.Groups.Add(objs.Select(r => r.Id));
        }

        /// <summary>
        /// Returns the next letter index. It adds one when letter markers are drawn and one more
        /// when a manual section curve is found, so a FRO file with k = 3 is lettered "D" and
        /// returns 4.
        /// </summary>
        private int importToPath(string fileName, string path, Point3d pt, string letter, int k, RhinoDoc doc, int counter, string groupName, int movez)
        {
            var inputFile = fileName;

            // Each object created by the import gets a serial number in the range [original,
            // after). Serials that Find cannot resolve are skipped.
            var original = Rhino.DocObjects.RhinoObject.NextRuntimeSerialNumber;

            // path is joined directly to the file name, so it has to end with a directory
            // separator.
            RhinoApp.RunScript("-import \"" + path + inputFile + "\" enter ", true);
            var after = Rhino.DocObjects.RhinoObject.NextRuntimeSerialNumber;

            var objs = new List<RhinoObject> { };

            var bbox = BoundingBox.Empty;

            for (uint i = original; i < after; i++)
            {
                var obj = doc.Objects.Find(i);
                if (obj != null)
                {
                    // Tags each imported object with the group name and counter, for example
                    // "frame2".
                    obj.Attributes.SetUserString("insertGroup", groupName + counter.ToString());
                    obj.CommitChanges();

                    objs.Add(obj);

                    // The union of all imported geometry gives the bounding box whose Min corner
                    // is used as the anchor.
                    bbox.Union(obj.Geometry.GetBoundingBox(true));
                }
            }

            // If the plain HistoryPurge call reports failure, it is retried with the -A option.
            bool success = Rhino.RhinoApp.RunScript("-HistoryPurge enter", true);
            if (!success)
                Rhino.RhinoApp.RunScript("-HistoryPurge -A enter", true);


            foreach (var obj in objs)
            {
                // Moves the box's Min corner onto pt. For example, Min (100, 50, 0) and pt (30000,
                // 12000, 0) give a translation of (29900, 11950, 0).
                obj.Geometry.Translate(new Vector3d(pt - bbox.Min));
                obj.CommitChanges();
            }

            //add text under views
            if (!(fileName.StartsWith("Z") || fileName.StartsWith("CL") || (fileName.StartsWith("FR") && !fileName.StartsWith("FRO")) || fileName.StartsWith("ISO")))
            {
                // For letter "D" this gives "D-D VIEW".
                var viewName = letter + "-" + letter + " VIEW";

                int sceneRecID = -1;
                foreach (var o in objs)
                {
                    if (o.Attributes.Name == "SECTION")
                    {
                        try
                        {
                            // A value that Convert cannot parse throws, the exception is
                            // swallowed, and the earlier sceneRecID is kept.
                            sceneRecID = Convert.ToInt32(o.Attributes.GetUserString("sceneRecID"));
                        }
                        catch { }


                        try
                        {
                            // A SECTION object that is not a TextObject throws on this cast, and
                            // the catch skips it.
                            var txtObjOriginal = (((RhinoObject)(o as TextObject)).Geometry as TextEntity).Text;
                            o.Attributes.SetUserString("NDViewName", txtObjOriginal);
                            o.Attributes.SetUserString("NDLetterViewName", viewName);
                            // The original title is kept in NDViewName. With
                            // HoldPositionWithLetterViewName set, "FRONT VIEW" becomes "D-D VIEW
                            // [FRONT ]"; without it, the title is just "D-D VIEW".
                            var txtObj = Settings.Default.HoldPositionWithLetterViewName ? viewName + " [" + txtObjOriginal.Replace("VIEW", "") + "]" : viewName;

                            (((RhinoObject)(o as TextObject)).Geometry as TextEntity).Text = txtObj;
                            o.CommitChanges();
                        }
                        catch { }
                    }
                }

                //add letter texts
                setLetterTexts(fileName, k, doc, pt, movez, sceneRecID);

                // Advances the letter so the next section gets the next one. The caller receives
                // the new value through the return.
                k++;
            }

            // Only the first object flagged "true" is treated as the manual section curve.
            var manualCrvSectionlineObj = objs.Where(r => r.Attributes.GetUserString("NDIsManualSectionCrv") == "true").FirstOrDefault();

            if (manualCrvSectionlineObj != null)
            {
                // Removing the tag and undoing the placement translation leaves this curve at its
                // imported position, apart from the moved section. It is still in objs, so it
                // joins the group when grouping is on.
                manualCrvSectionlineObj.Attributes.DeleteUserString("insertGroup");
                manualCrvSectionlineObj.CommitChanges();

                manualCrvSectionlineObj.Geometry.Translate(-new Vector3d(pt - bbox.Min));
                manualCrvSectionlineObj.CommitChanges();

                var viewName = letter + "-" + letter + " VIEW";

                // Repeats the SECTION retitling for files that carry a manual section curve.
                foreach (var o in objs)
                {
                    if (o.Attributes.Name == "SECTION")
                    {
                        var txtObjOriginal = (((RhinoObject)(o as TextObject)).Geometry as TextEntity).Text;
                        o.Attributes.SetUserString("NDViewName", txtObjOriginal);
                        o.Attributes.SetUserString("NDLetterViewName", viewName);
                        var txtObj = Settings.Default.HoldPositionWithLetterViewName ? viewName + " [" + txtObjOriginal.Replace("VIEW", "") + "]" : viewName;
                        (((RhinoObject)(o as TextObject)).Geometry as TextEntity).Text = txtObj;
                        o.CommitChanges();
                    }
                }

                //add ManualCrv Section Line
                addManualCrvSectionLine(fileName, k, doc, manualCrvSectionlineObj, movez);

                k++;
            }

            //add to group
            if (Settings.Default.groupInserts)
                doc.Groups.Add(objs.Select(r => r.Id));

            return k;
        }

        /// <summary>
        /// Draws section-line markers for a manual curve, using that curve's dominant axis. The
        /// markers are moved up by movez + MVZ in Y only.
        /// </summary>
        private void addManualCrvSectionLine(string fileName, int letterIndex, RhinoDoc doc, RhinoObject manualCrvObj, int movez)
        {
            var xMin = Settings.Default.xMin;
            var zMin = Settings.Default.zMin;

            var tangentCurveObjRef = (manualCrvObj.Geometry as Curve);
            var axis = getTangentAxis(tangentCurveObjRef);
            var objs = csScaleDiagGenerator.AddManualCrv(manualCrvObj, axis, "1/50", "Q");
            var moveVec = new Vector3d(new Point3d(0, movez + MVZ, 0));

            foreach (var o in objs)
            {
                o.Geometry.Transform(Transform.Translation(moveVec));
                o.CommitChanges();
            }

            var letter = getLetter(letterIndex);

            foreach (var o in objs)
            {
                o.Attributes.SetUserString("NDSectionLineLetter", letter);
                if (o is TextObject)
                {
                    (((RhinoObject)(o as TextObject)).Geometry as TextEntity).Text = letter;
                    o.CommitChanges();
                }
            }
            doc.Groups.Add(objs.Select(r => r.Id));
        }

        /// <summary>
        /// Uses the chord from start point to end point, not the true tangent. It picks whichever
        /// of ±X or ±Y makes the smallest angle with that chord. For example, chord (10, 3, 0) is
        /// about 0.29 rad from +X and 1.28 rad from +Y, so the result is "X".
        /// </summary>
        private string getTangentAxis(Curve sectionCrv)
        {
            var pt = sectionCrv.PointAtEnd - sectionCrv.PointAtStart;
            var xa = Math.Abs(Vector3d.VectorAngle(pt, Vector3d.XAxis));
            var a_xa = Math.Abs(Vector3d.VectorAngle(pt, -Vector3d.XAxis));
            var ya = Math.Abs(Vector3d.VectorAngle(pt, Vector3d.YAxis));
            var a_ya = Math.Abs(Vector3d.VectorAngle(pt, -Vector3d.YAxis));
            var minbbox = new double[] { xa, a_xa, ya, a_ya }.Min();
            // X is tested first, so an exact tie, such as a 45° chord or a purely vertical one
            // where all four angles are equal, returns "X".
            if (minbbox == xa)
                return "X";
            else if (minbbox == a_xa)
                return "X";
            else if (minbbox == ya)
                return "Y";
            else if (minbbox == a_ya)
                return "Y";
            else
                throw new Exception();
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            CmdMake2dAuto.controlPIDplugin();
            bool success = Rhino.RhinoApp.RunScript("-HistoryPurge enter", true);
            if (!success)
                Rhino.RhinoApp.RunScript("-HistoryPurge -A enter", true);

            csScaleDiagGenerator.ControlStandards(doc, "NTL_REFERENCE");
            var kesits = "0";
            int k = 0;
            // "kesitno" is the letter counter stored in the document; when it is absent, counting
            // starts at 0.
            kesits = doc.Strings.GetValue("kesitno");
            if (kesits is null)
            {
                kesits = "0";
            }
            k = Convert.ToInt16(kesits);

            FormInsertSections form = new FormInsertSections();
            form.BringToFront();
            form.ShowDialog();

            // doneClicked is a static flag set by the form. When it is false, nothing is imported
            // and the command reports Cancel.
            if (!FormInsertSections.doneClicked) return Result.Cancel;

            string path = FormInsertSections.Path;

            // For example, a Length setting of 12000 gives MVZ = 42000. This is the downward step
            // between top rows and the ±X offset of the side rows.
            MVZ = Convert.ToInt32(Settings.Default.Length) + 30000;
            int MX = 0;
            int MXIso = 0;
            int MUYP = -30000;
            int MUYN = -30000;
            int MZ = 0;

            // The five offsets are saved together at the end of a run, so the presence of "movex"
            // is taken to mean the others exist as well.
            if (!(doc.Strings.GetValue("movex") is null))
            {
                MX = Convert.ToInt32(doc.Strings.GetValue("movex"));
                MXIso = Convert.ToInt32(doc.Strings.GetValue("movexIso"));
                MUYP = Convert.ToInt32(doc.Strings.GetValue("moveyPosX"));
                MUYN = Convert.ToInt32(doc.Strings.GetValue("moveyNegX"));
                MZ = Convert.ToInt32(doc.Strings.GetValue("movez"));
            }

            var checkedVals = FormInsertSections.checkedVals;

            checkedVals = getSortedSectionList(checkedVals);

            // Group counters start from the layout's existing counts, so new insertGroup tags
            // continue the numbering.
            var (_fr, _por, _stb, _iso, _top) = csLayout.getGroupCounts();

            foreach (var item in checkedVals)
            {
                // TOP, BTM and Z files are stacked downward in Y from MZ. With MZ 0 and MVZ 42000,
                // the first goes to y 0 and the second to y -42000.
                if (item.StartsWith("BTM") || item.StartsWith("TOP") || item.StartsWith("Z"))
                {
                    var matchPt = new Point3d(0, MZ, 0);
                    var inputFile = item;

                    var original = Rhino.DocObjects.RhinoObject.NextRuntimeSerialNumber;
                    RhinoApp.RunScript("-import \"" + path + inputFile + "\" enter ", true);
                    var after = Rhino.DocObjects.RhinoObject.NextRuntimeSerialNumber;

                    var objs = new List<RhinoObject> { };
                    for (uint i = original; i < after; i++)
                    {
                        var obj = doc.Objects.Find(i);
                        if (obj != null)
                        {
                            obj.Attributes.SetUserString("insertGroup", "top" + _top.ToString());
                            obj.CommitChanges();

                            objs.Add(obj);
                        }
                    }

                    // Alignment to the frame cache happens before the row offset, so matchPt only
                    // adds the stacking shift.
                    FixTopImportLocation(ref objs);




                    bool success2 = Rhino.RhinoApp.RunScript("-HistoryPurge enter", true);
                    if (!success2)
                        Rhino.RhinoApp.RunScript("-HistoryPurge -A enter", true);


                    foreach (var obj in objs)
                    {
                        obj.Geometry.Translate(new Vector3d(matchPt));
                        obj.CommitChanges();


                        // The last underscore token of the first object's linetype name becomes
                        // topScale; for example, "DASH_50" gives "50". A Continuous linetype
                        // leaves topScale unchanged.
                        if (doc.Linetypes[objs[0].Attributes.LinetypeIndex].Name != "Continuous")
                            csScaleDiagGenerator.topScale = doc.Linetypes[objs[0].Attributes.LinetypeIndex].Name.Split("_".ToCharArray()).Last();
                    }

                    //add to group
                    if (Settings.Default.groupInserts)
                        doc.Groups.Add(objs.Select(r => r.Id));

                    MZ -= MVZ;
                    _top++;
                }
            }



            // The order of branches matters. "FR" also matches FRO names, and TOP, BTM and Z names
            // match no branch here because the first pass has already placed them.
            foreach (var item in checkedVals)
            {
                if (item.StartsWith("FRO") || item.StartsWith("BAC") || item.StartsWith("FR"))
                {
                    // Frames go in a row at y 12000 and ISO views at y 24000. Both share MX and
                    // step right by MVX.
                    k = importToPath(item, path, new Point3d(MX, 12000, 0), getLetter(k), k, doc, _fr, "frame", MZ);
                    MX += MVX;
                    _fr++;
                }
                else if (item.StartsWith("ISO"))
                {
                    k = importToPath(item, path, new Point3d(MX, 24000, 0), getLetter(k), k, doc, _iso, "iso", MZ);
                    MX += MVX;
                    _iso++;
                }
                else if (item.StartsWith("POR"))
                {
                    // POR and PS rows sit at x = +MVZ and step down through MUYP. STB rows sit at
                    // x = -MVZ and step down through MUYN. A CL file goes to the STB side only if
                    // its name contains "STB".
                    k = importToPath(item, path, new Point3d(MVZ, MUYP, 0), getLetter(k), k, doc, _por, "side", MZ);
                    MUYP -= MVY;
                    _por++;
                }
                else if (item.StartsWith("STB"))
                {
                    k = importToPath(item, path, new Point3d(-MVZ, MUYN, 0), getLetter(k), k, doc, _stb, "revside", MZ);
                    _stb++;
                    MUYN -= MVY;
                }
                else if (item.StartsWith("CL"))
                {
                    if (item.Contains("STB"))
                    {
                        k = importToPath(item, path, new Point3d(-MVZ, MUYN, 0), getLetter(k), k, doc, _stb, "revside", MZ);
                        _stb++;
                        MUYN -= MVY;
                    }
                    else
                    {
                        k = importToPath(item, path, new Point3d(MVZ, MUYP, 0), getLetter(k), k, doc, _por, "side", MZ);
                        _por++;
                        MUYP -= MVY;
                    }
                }
                else if (item.StartsWith("PS"))
                {
                    k = importToPath(item, path, new Point3d(MVZ, MUYP, 0), getLetter(k), k, doc, _por, "side", MZ);
                    MUYP -= MVY;
                    _por++;
                }
            }

            // Saves the counters so the next run continues the lettering and the layout.
            doc.Strings.SetString("kesitno", k.ToString());
            doc.Strings.SetString("movex", MX.ToString());
            doc.Strings.SetString("movexIso", MXIso.ToString());
            doc.Strings.SetString("moveyPosX", MUYP.ToString());
            doc.Strings.SetString("moveyNegX", MUYN.ToString());
            doc.Strings.SetString("movez", MZ.ToString());


            doc.Views.Redraw();


            csLogger.log("Sections inserted");
            return Result.Success;
        }

        /// <summary>
        /// Aligns a top import in two steps. First, Y is shifted so that the NTL_CENTER curve
        /// nearest the box centre starts at y 0; for example, a start at y 350 moves everything by
        /// -350. Then X is shifted so that the NTL_FRAMES curve nearest the lowest-numbered "FR n"
        /// text starts at that frame's cached position. Any failure is swallowed, which can leave
        /// only the Y step applied.
        /// </summary>
        private void FixTopImportLocation(ref List<RhinoObject> lastObjects)
        {
            try
            {
                var objIds = lastObjects.Select(r => r.Id).ToList();

                var doc = RhinoDoc.ActiveDoc;
                var bbox = BoundingBox.Empty;

                foreach (var item in lastObjects)
                    bbox.Union(item.Geometry.GetBoundingBox(true));


                var matchcrv = lastObjects.Where(r => r.Geometry is Curve).Where(r => doc.Layers[r.Attributes.LayerIndex].Name == "NTL_CENTER").OrderBy(r => (r.Geometry as Curve).PointAtNormalizedLength(0.5).DistanceTo(bbox.Center)).First().Geometry as Curve;

                var vecY = new Vector3d(0, -matchcrv.PointAtStart.Y, 0);
                foreach (var obj in lastObjects)
                {
                    doc.Objects.Transform(obj, Transform.Translation(vecY), true);
                }

                // Objects are fetched again by id because Transform with deleteOriginal set
                // replaces them in the document.
                lastObjects = objIds.Select(r => new ObjRef(r).Object()).ToList();


                var (farLeftFRtextPlane, frNumber) =
                    lastObjects.Where(r => r is TextObject).Where(r => (r as TextObject).TextGeometry.Text.Contains("FR "))
                    .Select(r => (((TextObject)r).TextGeometry.Plane, ((TextObject)r).TextGeometry.Text.Replace("FR ", "")))
                    .ToList().OrderBy(r => Convert.ToInt32(r.Item2)).First();


                var frMatchCrv = lastObjects.Where(r => doc.Layers[r.Attributes.LayerIndex].Name == "NTL_FRAMES" & r.Geometry is Curve).Select(r => r.Geometry as Curve).OrderBy(r => r.PointAtNormalizedLength(0.5).DistanceTo(farLeftFRtextPlane.Origin)).First();

                var frList = csFramePositionHandler.ParseCache();

                // For example, if "FR 12" is the lowest label, its cached position is 7200 and the
                // matched curve starts at x 7050, the X shift is +150.
                var desiredPos = frList.Where(r => r.NumberV2 == frNumber.ToNum()).First().Position;


                var vecX = new Vector3d(desiredPos - frMatchCrv.PointAtStart.X, 0, 0);
                foreach (var obj in lastObjects)
                {
                    doc.Objects.Transform(obj, Transform.Translation(vecX), true);
                }

                lastObjects = objIds.Select(r => new ObjRef(r).Object()).ToList();
            }
            catch { }
        }

        /// <summary>
        /// Indices of 26 and up wrap around with a cycle suffix. For example, 27 gives rem 1 and
        /// piece 1, so "B1", and 52 gives "A2".
        /// </summary>
        internal static string getLetter(int k)
        {
            if (k < 26)
                return alphabetLetters[k].ToString();
            else
            {
                var rem = k % 26;
                var piece = (k - rem) / 26;

                return alphabetLetters[rem].ToString() + piece.ToString();
            }
        }

        private List<string> getSortedSectionList(List<string> checkedVals)
        {
            var lst = new List<string>();
            // Concatenates the per-prefix lists in a fixed order. Union drops repeats, so a FRO
            // name, which also starts with FR, appears only in the FRO position. Names with none
            // of these prefixes are dropped.
            lst = lst.Union(SortFor(checkedVals, "BAC")).ToList();
            lst = lst.Union(SortFor(checkedVals, "FRO")).ToList();
            lst = lst.Union(SortFor(checkedVals, "ISO")).ToList();
            lst = lst.Union(SortFor(checkedVals, "POR")).ToList();
            lst = lst.Union(SortFor(checkedVals, "STB")).ToList();
            lst = lst.Union(SortFor(checkedVals, "TOP")).ToList();
            lst = lst.Union(SortFor(checkedVals, "BTM")).ToList();
            lst = lst.Union(SortFor(checkedVals, "FR")).ToList();
            lst = lst.Union(SortFor(checkedVals, "CL")).ToList();
            lst = lst.Union(SortFor(checkedVals, "PS")).ToList();
            lst = lst.Union(SortFor(checkedVals, "Z")).ToList();
            return lst;
        }

        /// <summary>
        /// FR, CL, PS and Z files keep their incoming order. Other prefixes are sorted by the number in
        /// the name.
        /// </summary>
        private IEnumerable<string> SortFor(List<string> checkedVals, string secType)
        {
            var lst = new List<string>();
            var items = checkedVals.Where(r => r.StartsWith(secType)).ToList();

            if (secType == "FR" || secType == "CL" || secType == "PS" || secType == "Z")
            {
                return items;
            }

            // Keyed by the parsed number, so a second name with the same number throws on Add. It
            // is then logged below and left out.
            var itemList = new Dictionary<double, string> { };
            var string_itemList = new List<string>();
            foreach (var item in items)
            {
                // Derives the sort key. For example, "POR_-1_200.3dm" loses its prefix and
                // extension to become "_-1_200", joins to "-1200", and keeps a single leading
                // minus.
                var val = item.Replace(secType, "");

                // For ISO names, only the text after the last underscore is used.
                if (secType == "ISO")
                    val = item.Split(new[] { '_' }).Last();

                if (val.Contains(".3dm"))
                    val = val.Replace(".3dm", "");

                try
                {
                    var k = string.Join("", val.Split(new[] { '_' }));

                    if (k.StartsWith("-"))
                    {
                        k = "-" + k.Replace("-", "");
                    }
                    else
                    {
                        k = k.Replace("-", "");
                    }

                    // ISO names whose key is all letters are not parsed. They are appended after
                    // the numbered ones, in their incoming order.
                    if (secType == "ISO" && k.All(char.IsLetter))
                        string_itemList.Add(item);
                    else
                        itemList.Add(double.Parse(k), item);
                }
                catch (Exception)
                {
                    csLogger.log("FAILED TO PROCESS FILENAME '" + item + "' PLEASE FIX THE NAME FORMAT!");
                }
            }

            foreach (var i in itemList.OrderBy(r => r.Key))
            {
                lst.Add(i.Value);
            }

            lst.AddRange(string_itemList);

            return lst;
        }
    }
}
