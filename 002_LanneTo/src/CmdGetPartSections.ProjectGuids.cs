/*
 * Collects the Guids of curves to place in a section scene for a set of selected part objects.
 * getToProjectGuids sorts the selection by its PartType and StiffenerID user strings. It queries
 * the matching database tables in batches of up to 400 references. Each returned record goes to a
 * helper that deserializes or builds a curve, adds it to the document, copies name, label,
 * material and layer data onto it, and appends its Guid to a shared list passed by ref. Seam
 * points between Deck or Shellplate curves are then checked, and application settings decide
 * whether curves of undefined parts or marker curves are appended too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;

using System.Windows.Forms;
using Rhino.Display;
using System.Runtime.InteropServices;

namespace LanneTo
{
    public partial class CmdGetPartSections : Command
    {
        //Tüm section parçalarının projeye (sahneye) aktarım için hazırlandığı methot..
        internal static List<Guid> getToProjectGuids(ObjRef[] sectionPartRefs, RhinoDoc doc, steelerEntities db)
        {
            // Every helper below appends to this list through a ref parameter, so the order of
            // entries follows the order of the calls further down.
            var toProjectGuids = new List<Guid>(); //Proje'ye transfer edilecek edges (soyutlanmış edges) listesi.

            //selectedPartRefs' i tiplerine göre ayırma işlemi..
            var brepRefs = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("PartType") != null
                                                   && r.Object().Attributes.GetUserString("PartType") != "Curve").ToList();
            // A reference whose PartType is exactly "Curve" goes here; any other non-null PartType
            // went to brepRefs, and a reference with no PartType lands in neither list.
            var crvRefs = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("PartType") != null
                                                   && r.Object().Attributes.GetUserString("PartType") == "Curve").ToList();
            // Membership here depends only on StiffenerID, so a reference that also has a PartType
            // is queried both as a part and as a stiffener.
            var stiffenerRefs = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null).ToList();

            //Edge'leri barındıran surface'ları bulma işlemi..

            List<Marker> markerRecs = new List<Marker>(); //Proje'ye transfer için gerekli olan işaretlemeleri barındıran liste.
            // Pairs each reference with its index and groups by index / 400: for example 950
            // references give groups of 400, 400 and 150, and each group becomes one round of
            // queries below.
            var brepRefGroups = brepRefs.Select((s, i) => new { Value = s, Index = i })
                                        .GroupBy(x => x.Index / 400) //Queyring işlemi sırasında çakışmayı önlemek için, queyri en fazla 400 seçim için gerçekleştiriyoruz. 
                                        .Select(grp => grp.Select(x => x.Value).ToArray()).ToArray();
            // The predicates start as constant false, so OR-ing conditions onto them matches only
            // the listed parts, and a group with no conditions matches nothing.
            Expression<Func<SurfaceTable, bool>> predSrf = r => false;
            Expression<Func<Marker, bool>> predMk = r => false;

            // Surface records from every batch accumulate here.
            var srfRecs = new List<SurfaceTable>();
            foreach (var arr in brepRefGroups)
            {

                // Reset at the start of each batch so conditions from an earlier batch are not
                // queried again.
                predSrf = r => false; predMk = r => false;
                foreach (var brep in arr)
                {
                    // Read into fresh locals on each iteration, so every lambda built below keeps
                    // this reference's own values.
                    string partId = brep.Object().Attributes.GetUserString("PartID");
                    string project = brep.Object().Attributes.GetUserString("Project");

                    // A row matches only when its PartID equals the object's PartID and its
                    // related ProjectList has the same ProjectName.
                    Expression<Func<SurfaceTable, bool>> newPredSrf = r => r.PartID == partId && r.ProjectList.ProjectName == project;
                    // The Or extension combines the expressions, and the combined result is passed
                    // to Where once per batch.
                    predSrf = predSrf.Or<SurfaceTable>(newPredSrf);
                    // Markers are matched on containerPartID rather than PartID, with the same
                    // project condition.
                    Expression<Func<Marker, bool>> newPredMk = r => r.containerPartID == partId && r.ProjectList.ProjectName == project;
                    predMk = predMk.Or<Marker>(newPredMk);
                }
                // ToList runs the queries for this batch before the predicates are reset for the
                // next one.
                srfRecs.AddRange(db.SurfaceTable.Where(predSrf).ToList());
                markerRecs.AddRange(db.Marker.Where(predMk).ToList());
            }
            /////////////////

            //Aynı'şekilde curveleri barındıran seçilmiş part'lar için curve ve cutout'ları bulma işlemi..
            var crvRefGroups = crvRefs.Select((s, i) => new { Value = s, Index = i })
                                        .GroupBy(x => x.Index / 400) //Queyring işlemi sırasında çakışmayı önlemek için, queyri en fazla 400 seçim için gerçekleştiriyoruz. 
                                        .Select(grp => grp.Select(x => x.Value).ToArray()).ToArray();
            // The curve-type path repeats the batching above with three predicates, one each for
            // curves, cutouts and markers.
            Expression<Func<CurveTable, bool>> predCrv = r => false;
            Expression<Func<CutoutTable, bool>> predCt = r => false;

            var crvRecs = new List<CurveTable>();
            var ctRecs = new List<CutoutTable>();
            foreach (var arr in crvRefGroups)
            {
                // predMk is reset here as well, so markers added in this loop come only from
                // curve-type parts.
                predCrv = r => false; predCt = r => false; predMk = r => false;
                foreach (var curve in arr)
                {
                    string partId = curve.Object().Attributes.GetUserString("PartID");
                    string project = curve.Object().Attributes.GetUserString("Project");

                    Expression<Func<CurveTable, bool>> newPredCrv = r => r.PartID == partId && r.ProjectList.ProjectName == project;
                    Expression<Func<CutoutTable, bool>> newPredCt = r => r.PartID == partId && r.ProjectList.ProjectName == project;
                    Expression<Func<Marker, bool>> newPredMk = r => r.containerPartID == partId && r.ProjectList.ProjectName == project;
                    predCrv = predCrv.Or<CurveTable>(newPredCrv);
                    predCt = predCt.Or<CutoutTable>(newPredCt);
                    predMk = predMk.Or<Marker>(newPredMk);
                }
                // Cutout rows from all batches are kept together and later filtered by PartID in
                // addCrvOriginToProjectGuids.
                crvRecs.AddRange(db.CurveTable.Where(predCrv).ToList());
                ctRecs.AddRange(db.CutoutTable.Where(predCt).ToList());
                // Markers from both paths end up in one list, which is passed to
                // appendMarkerGuids.
                markerRecs.AddRange(db.Marker.Where(predMk).ToList());
            }
            //////////////////////////////

            /////////////////////////
            //Aynı' şekilde separate stiffenerları barındıran seçilmiş part'lar için ilgili stiffenerları bulma işlemi..
            var stiffenerRefGroups = stiffenerRefs.Select((s, i) => new { Value = s, Index = i })
                                                 .GroupBy(x => x.Index / 400) //Queyring işlemi sırasında çakışmayı önlemek için, queyri en fazla 400 seçim için gerçekleştiriyoruz. 
                                                 .Select(grp => grp.Select(x => x.Value).ToArray()).ToArray();
            // Stiffeners are matched on the table ID alone, with no project condition.
            Expression<Func<SeparateStiffenerTable, bool>> predStf = r => false;
            var stfRecs = new List<SeparateStiffenerTable>();
            foreach (var arr in stiffenerRefGroups)
            {
                predStf = r => false;
                foreach (var obj in arr)
                {
                    // Convert.ToInt32 throws a FormatException if the StiffenerID text is not an
                    // integer.
                    int stiffenerId = Convert.ToInt32(obj.Object().Attributes.GetUserString("StiffenerID"));
                    Expression<Func<SeparateStiffenerTable, bool>> newPred = r => r.ID == stiffenerId;
                    predStf = predStf.Or<SeparateStiffenerTable>(newPred);
                }
                // All stiffener rows are gathered before any curve is added to the document.
                stfRecs.AddRange(db.SeparateStiffenerTable.Where(predStf).ToList());
            }
            /////////////////////////


            //Edge'leri barındıran surface'ların srf_origin'lerinden projeye aktarım için gerekli olan edges'leri hazırlama işlemi..
            foreach (var rec in stfRecs)
            {
                // Stiffeners are handled first, so their Guids lead the list, followed by
                // surface-origin curves and then die curves; stiffenerRefs lets each record find
                // its selected object.
                addStiffenerToProjectGuids(rec, ref toProjectGuids, doc, stiffenerRefs);
            }
            foreach (var rec in srfRecs)
            {
                // A single surface record can add several Guids, one for each curve that
                // JoinCurves returns.
                addSrfOriginToProjectGuids(rec, ref toProjectGuids, doc);
            }
            ////////////////////

            //Curve'leri barındıran surface'ların CRV_origin'lerinden projeye aktarım için gerekli olan edges'leri hazırlama işlemi..
            foreach (var rec in crvRecs)
            {
                // The full cutout list is passed each time; the helper keeps only the rows whose
                // PartID equals this record's.
                addCrvOriginToProjectGuids(rec, ref toProjectGuids, ctRecs, doc);
            }
            ////////////////////

            //SeamPoint'lerin kontrol edilme işlemi..
            appendSeamPoints(ref toProjectGuids, doc);

            //Seçili shell plate ve dek'e ait edges'lerin yanına notdefined edged'lere (manuel plate'lere) de dahil edilmesi isteniyorsa..
            if (Properties.Settings.Default.getPartSectionsSceneProjectAddNotDefined == "Yes" && Properties.Settings.Default.getPartSectionsType == "SceneProject")
                appendNotDefinedBrepEdgeGuids(ref toProjectGuids, doc, sectionPartRefs);

            //Eğer plaka projesi hazırlanacaksa gerekli tanımlamalar için işaretlemelerin bulunacağı methot..
            if (Properties.Settings.Default.getPartSectionsType == "PlateSceneProject")
                appendMarkerGuids(ref toProjectGuids, doc, sectionPartRefs, db, markerRecs);

            return toProjectGuids;
        }

        //Plate Project Mark Annotation''ları İçin gerekli olan tankeplate'e ait işaretlemelerin bulunacağı methot..
        internal static void appendMarkerGuids(ref List<Guid> toProjectGuids, RhinoDoc doc, ObjRef[] sectionPartRefs, steelerEntities db, List<Marker> markerRecs)
        {
            // Iterates the whole selection, not only brep or curve references, passing each
            // reference's PartID and Project to addMarkerCrvsToDoc with the preloaded markerRecs.
            foreach (var @ref in sectionPartRefs)
            {
                string partId = @ref.Object().Attributes.GetUserString("PartID");
                string project = @ref.Object().Attributes.GetUserString("Project");
                addMarkerCrvsToDoc(ref toProjectGuids, db, partId, project, doc, markerRecs);
            }
        }

        //Part_List'te kayıtlı bir nitelikleri olmayan yani manuel olarak oluşturulan bulk plate'lerin 
        //Provile olarak Scene'e aktarma işlemini gerçekleştiren methot..
        internal static void appendNotDefinedBrepEdgeGuids(ref List<Guid> toProjectGuids, RhinoDoc doc, ObjRef[] sectionPartRefs)
        {
            // Keeps references with neither PartType nor StiffenerID, which are exactly those
            // skipped by all three query paths in getToProjectGuids.
            var notDefinedRefs = sectionPartRefs.Where(r => r.Object().Attributes.GetUserString("PartType") == null
                                                   && r.Object().Attributes.GetUserString("StiffenerID") == null).ToList();

            //Bulk plate'lerin Brep yapıları kesilip, CurveType'larda scene'e aktarılıyor..
            foreach (var brepRef in notDefinedRefs)
            {
                // No database record is used here; the curves come straight from the selected Brep
                // geometry.
                var brep = brepRef.Brep();
                // Each edge is added as its own curve, without joining and without name or label
                // user strings.
                var curves = brep.DuplicateEdgeCurves();
                foreach (var curve in curves)
                {
                    // With no attributes given, the curve goes on the document's current layer.
                    var id = doc.Objects.AddCurve(curve);
                    toProjectGuids.Add(id);
                }
            }
        }

        //Die'lar için CRV_origin' e ait curve'lerin aktarılacağı methot..
        internal static void addCrvOriginToProjectGuids(CurveTable record, ref List<Guid> toProjectGuids, List<CutoutTable> crvOriginCtRecs, RhinoDoc doc)
        {
            // The bytes are deserialized and cast with as, so data that is not a Curve gives null.
            var curve = csMethods.DeserializeFromBytes(record.CurveData) as Curve; //Die'a ait oluşturma curve'ü..
            Guid srfCrvGuid = doc.Objects.AddCurve(curve); //Curve'ün ekleneceği guid..

            //CRV_Origin'e ait curve'ün proje'ye aktarıldığı guid..
            var rec = doc.Objects.FindByUserString("PartID", record.PartID, true)
                                    .First(r => r.Geometry is Brep).Attributes; //Die' in bağlı olduğu part'ı buluyoruz..
            // rec holds the attributes of the first Brep whose PartID matches (First throws if
            // there is none); a non-blank NSCustomPartName replaces the PartID in every name and
            // label below.
            var nsCuztomPartName = rec.GetUserString("NSCustomPartName");

            // The new curve's object is fetched by Guid so its attributes can be edited and
            // committed.
            var srfCrvObj = new ObjRef(srfCrvGuid).Object();
            srfCrvObj.Attributes.SetUserString("NDPartName", string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName);
            srfCrvObj.Attributes.SetUserString("NDLabel2", "PL" + rec.GetUserString("Thickness"));
            // Only the first two dash-separated pieces form NDLabel1: "B12-P3-A" gives "B12-P3",
            // while a name without a dash is used whole.
            var splittedPartName = (string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName).Split('-');
            if (splittedPartName.Count() > 1)
                srfCrvObj.Attributes.SetUserString("NDLabel1", splittedPartName[0] + '-' + splittedPartName[1]);
            else
                srfCrvObj.Attributes.SetUserString("NDLabel1", (string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName));
            //
            srfCrvObj.Attributes.SetUserString("NDLabelMaterial", rec.GetUserString("Material"));
            //

            srfCrvObj.Attributes.LayerIndex = rec.LayerIndex;
            // The first commit stores the user strings and layer; the name is set and committed
            // afterwards.
            srfCrvObj.CommitChanges();

            srfCrvObj.Attributes.Name = string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName;
            srfCrvObj.CommitChanges();

            // The die curve is appended before its cutouts, so it precedes them in the list.
            toProjectGuids.Add(srfCrvGuid);

            //Die curve'sine ilgili cutout curves'leri ekleniyor..
            foreach (var ctRec in crvOriginCtRecs.Where(r => r.PartID == record.PartID).ToArray())
            {
                // Cutouts receive only the part's layer, with no name or label user strings.
                Guid cutoutGuid = doc.Objects.AddCurve(csMethods.DeserializeFromBytes(ctRec.CutoutData) as Curve);
                var ctObj = new ObjRef(cutoutGuid).Object();

                ctObj.Attributes.LayerIndex = rec.LayerIndex;

                // The layer change on the attributes reaches the document object only through
                // CommitChanges.
                ctObj.CommitChanges();

                toProjectGuids.Add(cutoutGuid);
            }
        }

        //Shell plate ve Deck' lere ait; SRF_Origin'lerin oluşturuldukları curve'lerin aktarılacağı methot..
        internal static void addSrfOriginToProjectGuids(SurfaceTable record, ref List<Guid> toProjectGuids, RhinoDoc doc)
        {
            // SurfaceData may hold one Brep or an array of Breps; for an array only the first
            // element is used.
            var srf = csMethods.DeserializeFromBytes(record.SurfaceData) as Brep;
            if (srf == null) srf = (csMethods.DeserializeFromBytes(record.SurfaceData) as Brep[])[0];
            // Edges are duplicated from that single Brep only.
            var crvSource = srf.DuplicateEdgeCurves(); //Oluşturan curve'lere erişmek..

            // Edges whose ends lie within 0.1 units are joined, so a plate outline becomes one
            // curve rather than one per edge; pieces that cannot be joined stay separate.
            var joinedCrvs = Curve.JoinCurves(crvSource, 0.1); //Aktarılacak curve'ü 1 olarak düzenlemek..

            //SrfOrigin curve'ünün aktarılacağı guid..
            var srfRec = doc.Objects.FindByUserString("PartID", record.PartID, true)
                                    .First(r => r.Geometry is Brep).Attributes; //Surface'in bağlı olduğu part'ı buluyoruz..
            var nsCuztomPartName = srfRec.GetUserString("NSCustomPartName");

            // Every joined curve gets the same name, labels, material and layer taken from the
            // matching part.
            foreach (var crv in joinedCrvs)
            {
                Guid srfCrvGuid = doc.Objects.AddCurve(crv);
                var srfCrvObj = new ObjRef(srfCrvGuid).Object();

                srfCrvObj.Attributes.SetUserString("NDPartName", string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName);
                srfCrvObj.Attributes.SetUserString("NDLabel2", "PL" + srfRec.GetUserString("Thickness"));
                // Same label rule as in addCrvOriginToProjectGuids: only the first two
                // dash-separated pieces are kept.
                var splittedPartName = (string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName).Split('-');
                if (splittedPartName.Count() > 1)
                    srfCrvObj.Attributes.SetUserString("NDLabel1", splittedPartName[0] + '-' + splittedPartName[1]);
                else
                    srfCrvObj.Attributes.SetUserString("NDLabel1", (string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName));
                //
                srfCrvObj.Attributes.SetUserString("NDLabelMaterial", srfRec.GetUserString("Material"));
                srfCrvObj.CommitChanges();
                // Name and layer are set after the first commit and stored by the second one.
                srfCrvObj.Attributes.Name = string.IsNullOrWhiteSpace(nsCuztomPartName) ? record.PartID : nsCuztomPartName;
                srfCrvObj.Attributes.LayerIndex = srfRec.LayerIndex;

                srfCrvObj.CommitChanges();

                toProjectGuids.Add(srfCrvGuid);
            }
        }

        //Separates stiffeners' ın aktarılacağı methot..
        internal static void addStiffenerToProjectGuids(SeparateStiffenerTable record, ref List<Guid> toProjectGuids, RhinoDoc doc,
                                                        List<ObjRef> stiffenerRefs)
        {
            // Finds the selected object whose StiffenerID text equals the record ID;
            // FirstOrDefault gives null if none matches, and this reference is later passed to
            // IsStiffenerOtherSide.
            var stiffenerRef = stiffenerRefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") == record.ID.ToString()).FirstOrDefault();

            var profileType = record.ProfileType;
            // The local copy is passed by ref to fixLBformat, which may rewrite it before it is
            // stored as NDStiffenerProfile.
            fixLBformat(ref profileType);

            Curve curve = getRefCrvInterval(record); //Stiffener'ın cross section anlamındaki curve'ü.

            // Called before the stiffener curve is added, so any Guids it appends come before the
            // stiffener's own.
            addEndPtsWithCutInfo(record, doc, ref toProjectGuids, curve); //XCut-XCollar durumlarının hendle edilmesi..

            Guid stfGuid = doc.Objects.AddCurve(curve); //Stiffener'ın oluşturma curve'ü.

            //Stiffener Part'ı guiid'si..
            var stfObj = new ObjRef(stfGuid).Object();
            stfObj.Attributes.SetUserString("NDStiffenerProfile", profileType); //Scene'deki 'Hollow' türü renklendirmeler için..
            // The result is CustomName when not blank, else Number, else ID when Number prints as
            // empty.
            string stfID =
                string.IsNullOrEmpty(record.Number.ToString()) ? record.ID.ToString() : record.Number.ToString();
            stfID = string.IsNullOrWhiteSpace(record.CustomName) ? stfID : record.CustomName;
            stfObj.Attributes.SetUserString("NDStiffenerID", stfID);
            // Part name and NDLabel1 both prefix the stiffener name with the related PartList's
            // BlockNo, e.g. block "B12" and number 7 give "B12-7".
            stfObj.Attributes.SetUserString("NDPartName", record.PartList.BlockNo + "-" + stfID);
            stfObj.Attributes.SetUserString("NDLabel1", record.PartList.BlockNo + "-" + stfID);
            stfObj.Attributes.SetUserString("NDLabelMaterial", record.PartList.nsMaterial.Name);

            // fixFBformat returns the label form of the profile, which may differ from the
            // NDStiffenerProfile value stored above.
            profileType = fixFBformat(profileType);
            stfObj.Attributes.SetUserString("NDLabel2", profileType); //LB profile ise değerine Hole Index Name ekleniyor..
            {
                // Commits the user strings before the layer lookup, so they are kept even when no
                // "Stiffener" layer exists.
                stfObj.CommitChanges();
                var stfLayer = doc.Layers.FindName("Stiffener");
                // When that layer is missing, the curve stays on the layer AddCurve gave it.
                if (stfLayer != null)
                {
                    stfObj.Attributes.LayerIndex = stfLayer.Index;
                    stfObj.CommitChanges();
                }

                //1 Eylül 2024 tarihinde bulunan problemi çözmek için gerekli kod parçacığı..
                if (IsStiffenerOtherSide(stiffenerRef, record)) 
                {
                    // A stiffener that lies behind its container part, as seen from the camera,
                    // gets an object-level linetype; LinetypeSource must be set for the index
                    // below to take effect.
                    stfObj.Attributes.LinetypeSource = ObjectLinetypeSource.LinetypeFromObject;
                    var linetype = doc.Linetypes.FindName("Hidden 1/25");
                    // Falls back to the "Dashed" linetype when "Hidden 1/25" is not found.
                    if (linetype == null || linetype.Name != "Hidden 1/25") linetype = doc.Linetypes.FindName("Dashed");
                    stfObj.Attributes.LinetypeIndex = linetype.LinetypeIndex;

                    stfObj.CommitChanges();
                }
            } //curve'e layer bilgisi ekleniyor..

            //Stiffener üzerindeki custom cutout'ların projeye aktarılması için gerekli iterasyon..
            foreach (var cust in record.StiffenerCustomCutout)
            {
                // CenterLocation holds three numbers joined by '#', e.g. "10.5#0#-3" gives the
                // point (10.5, 0, -3); invariant culture keeps '.' as the decimal separator.
                var locationComponents = cust.CenterLocation.Split('#');
                var loc = new Point3d(double.Parse(locationComponents[0], System.Globalization.CultureInfo.InvariantCulture),
                                      double.Parse(locationComponents[1], System.Globalization.CultureInfo.InvariantCulture),
                                      double.Parse(locationComponents[2], System.Globalization.CultureInfo.InvariantCulture));

                double t;
                // The parameter of the curve point nearest the cutout centre gives the tangent
                // used below.
                curve.ClosestPoint(loc, out t);
                // A circle of radius 15 is drawn in the plane normal to the stiffener curve at
                // that point and placed on the stiffener curve's layer.
                toProjectGuids.Add(doc.Objects.AddCurve(new Circle(new Rhino.Geometry.Plane(loc, curve.TangentAt(t)), 15d).ToNurbsCurve(), new ObjectAttributes() { LayerIndex = stfObj.Attributes.LayerIndex }));
            }

            toProjectGuids.Add(stfGuid);
            toProjectGuids.Add(stfGuid);
        }

        //Bir stiffener'ın diğer taraftaki stiffener olduğunu anlayıp bunu belirten bool dğeri geri döndürüyor..
        internal static bool IsStiffenerOtherSide(ObjRef stiffenerRef, SeparateStiffenerTable record)
        {
            // Uses the active document and view rather than a passed-in document, so the result
            // depends on the current camera.
            var doc = RhinoDoc.ActiveDoc;
            // Takes the first Brep whose PartID equals the record's PartID as the container part.
            var cntrPart = doc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.Brep)
                                      .Where(r => r.Attributes.GetUserString("PartID") == record.PartID).FirstOrDefault();
            if (cntrPart == null)
            {
                csLogger.log(string.Format("Failed to find container part '{0}' of the stiffener '{1}' in the document!", record.PartID, record.ID));
                // A missing container is logged and treated as the near side, so no hidden
                // linetype is applied.
                return false;
            }
            var cntrPartBrep = cntrPart.Geometry as Brep;

            Point3d camLoc = doc.Views.ActiveView.ActiveViewport.CameraLocation;

            // Two distances from the camera are compared: to the stiffener's nearest point, and to
            // the container point nearest that stiffener point.
            var stfBrep = stiffenerRef.Brep();
            var stfBrepPt = stfBrep.ClosestPoint(camLoc);
            var cntrPartPt = cntrPartBrep.ClosestPoint(stfBrepPt);

            // A stiffener point closer to the camera than the container point means the near side:
            // distances 40 and 45 give false, while 50 and 45 give true.
            if (stfBrepPt.DistanceTo(camLoc) < cntrPartPt.DistanceTo(camLoc))
                return false;
            else
                return true;
        }

        //Seam point'leri kontrol etcek olan methot..
        internal static void appendSeamPoints(ref List<Guid> toProjectGuids, RhinoDoc doc)
        {
            csLogger.log("Controlling seam points..");

            // Guids produced by controlGuidsForSeamPt are collected here and appended only after
            // all pairs have been checked.
            var newGuids = new List<Guid>();
            var progressedCouples = new List<(Guid, Guid)>();
            // A curve counts as a shell plate when its layer's full path contains "Deck" or
            // "Shellplate"; the check is case-sensitive.
            var shellPlates =
                        toProjectGuids.Where(r => doc.Layers[new ObjRef(r).Object().Attributes.LayerIndex].FullPath.Contains("Deck")
                                              || doc.Layers[new ObjRef(r).Object().Attributes.LayerIndex].FullPath.Contains("Shellplate")).ToList();
            foreach (var shellPlate1 in shellPlates)
            {
                foreach (var shellPlate2 in shellPlates)
                {
                    // A curve is never paired with itself.
                    if (shellPlate1 == shellPlate2) continue;
                    // Both orders are checked so each unordered pair is handled once: for curves
                    // A, B and C the pairs are (A,B), (A,C) and (B,C).
                    if (progressedCouples.Contains((shellPlate1, shellPlate2)) ||
                        progressedCouples.Contains((shellPlate2, shellPlate1)))
                        continue;
                    controlGuidsForSeamPt(ref newGuids, shellPlate1, shellPlate2, doc);
                    progressedCouples.Add((shellPlate1, shellPlate2));
                }
            }

            // The new Guids are added after the existing ones, keeping the earlier order intact.
            toProjectGuids.AddRange(newGuids);
        }
    }
}
