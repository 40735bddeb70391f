/*
 * Lets the user enter the five fields of a revision row and writes them into named text objects on
 * every layout page of the active Rhino document. Both buttons first call checkFields, which shows
 * a message and throws when a box is blank; the click handlers catch that and stop. "Update Last"
 * overwrites the highest existing row for each suffix A0 to A4. "Add New" shifts copies of the top
 * curves and texts upward by shiftY and fills the new texts. Objects are matched by attribute name
 * plus the page's active viewport id, so each page and suffix is handled separately.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.DocObjects;
using Rhino.Display;
using Rhino.Geometry.Intersect;
using Rhino.UI;

namespace LanneTo
{
    public partial class FormSetRevisionInfo : Form
    {
        public FormSetRevisionInfo()
        {
            InitializeComponent();
            // The icon is set after InitializeComponent, so it replaces any icon the designer code
            // assigns.
            this.Icon = global::LanneTo.Properties.Resources.valvivellcon;
        }

        private void btnUpdateLast_Click(object sender, EventArgs e)
        {
            // checkFields signals a blank field by throwing, after it has already shown its own
            // message, so returning here leaves the document untouched.
            try { checkFields(); } catch (Exception) { return; }
            //update texts
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // The page list is read once and reused for all five suffix passes, so every page is
            // activated once per suffix.
            RhinoPageView[] pageViews = RhinoDoc.ActiveDoc.Views.GetPageViews();

            // Suffixes are handled one after another. A page with no "revBcrv" curves for a suffix
            // is skipped in that pass, and a page with several suffixes is updated in each
            // matching pass.
            this.updateLastRevInPages(pageViews, doc, "A0");
            this.updateLastRevInPages(pageViews, doc, "A1");
            this.updateLastRevInPages(pageViews, doc, "A2");
            this.updateLastRevInPages(pageViews, doc, "A3");
            this.updateLastRevInPages(pageViews, doc, "A4");

            // One redraw after all passes shows every edited page.
            doc.Views.Redraw();
            csLogger.msgBox("Updated last revision in layouts!");
        }

        /// <summary>
        /// For suffix a, visits each page that has at least one curve named "revBcrv"+a on its
        /// active viewport. For each of the five rows it takes the text with the largest origin Y
        /// as the latest one and replaces its content. Example: "revNoA1" texts at Y 10, 15 and 20
        /// lead to only the one at 20 being overwritten.
        /// </summary>
        private void updateLastRevInPages(RhinoPageView[] pageViews, RhinoDoc doc, string a)
        {
            foreach (RhinoPageView pageView in pageViews)
            {
                // The page is made active and set as the document's active view before its objects
                // are searched and edited.
                pageView.SetPageAsActive();
                doc.Views.ActiveView = pageView;

                // Here the curves only act as a marker that the page carries this suffix's
                // revision block. Their geometry is not used.
                List<RhinoObject> rObjs = doc.Objects.FindByObjectType(ObjectType.Curve).Where(r => r.Attributes.Name == "revBcrv" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).ToList();
                if (rObjs.Count == 0)
                    continue;

                //revNo
                TextObject tobj_revno = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revNo" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject;
                // The text is edited on TextGeometry and then written back into the document by
                // CommitChanges.
                tobj_revno.TextGeometry.Text = tbRevNo.Text;
                tobj_revno.CommitChanges();

                //revModification
                TextObject tobj_revmod = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revModification" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject;
                tobj_revmod.TextGeometry.Text = tbModification.Text;
                tobj_revmod.CommitChanges();

                //revDate
                TextObject tobj_revdate = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revDate" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject;
                tobj_revdate.TextGeometry.Text = tbDate.Text;
                tobj_revdate.CommitChanges();

                //revModBy
                TextObject tobj_revmodby = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revModBy" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject;
                tobj_revmodby.TextGeometry.Text = tbModBy.Text;
                tobj_revmodby.CommitChanges();

                //revChkBy
                TextObject tobj_revchkby = doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revChkBy" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject;
                tobj_revchkby.TextGeometry.Text = tbChkBy.Text;
                tobj_revchkby.CommitChanges();

                // Lets Rhino process pending work before the next page is activated.
                RhinoApp.Wait();

            }
        }

        /// <summary>
        /// Checks the boxes in form order and stops at the first empty or whitespace-only one, so a
        /// click shows at most one message. A plain Exception is the only signal the callers look
        /// for.
        /// </summary>
        private void checkFields()
        {
            //check fields are set
            if (string.IsNullOrWhiteSpace(tbRevNo.Text))
            {
                csLogger.msgBox("Revision No is not valid!");
                throw new Exception();
            }
            if (string.IsNullOrWhiteSpace(tbModification.Text))
            {
                csLogger.msgBox("Modification is not valid!");
                throw new Exception();
            }
            if (string.IsNullOrWhiteSpace(tbDate.Text))
            {
                csLogger.msgBox("Date is not valid!");
                throw new Exception();
            }
            if (string.IsNullOrWhiteSpace(tbModBy.Text))
            {
                csLogger.msgBox("Mod. By is not valid!");
                throw new Exception();
            }
            if (string.IsNullOrWhiteSpace(tbChkBy.Text))
            {
                csLogger.msgBox("Chk. By is not valid!");
                throw new Exception();
            }
        }

        private void btnAddNew_Click(object sender, EventArgs e)
        {
            // Same validation gate as "Update Last". Nothing is added when any field is blank.
            try { checkFields(); } catch (Exception) { return; }
            //add texts
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            RhinoPageView[] pageViews = RhinoDoc.ActiveDoc.Views.GetPageViews();

            // Names carry the suffix, so objects added in one pass are never matched in another
            // pass.
            this.addRevToPages(pageViews, doc, "A0");
            this.addRevToPages(pageViews, doc, "A1");
            this.addRevToPages(pageViews, doc, "A2");
            this.addRevToPages(pageViews, doc, "A3");
            this.addRevToPages(pageViews, doc, "A4");


            doc.Views.Redraw();
            csLogger.msgBox("New revision added to layouts!");
        }

        /// <summary>
        /// For suffix a, adds a new revision row above the current highest one on every page that
        /// holds "revBcrv"+a curves. Curves and each row's text are copied from the highest
        /// existing ones and raised by shiftY. The new text then becomes the highest, so a later
        /// "Update Last" edits it.
        /// </summary>
        private void addRevToPages(RhinoPageView[] pageViews, RhinoDoc doc, string a)
        {
            // A suffix not listed in the switch keeps shiftY at 0, and its new objects then sit at
            // the same Y as the ones they copy.
            double shiftY = 0;
            switch (a)
            {
                case "A0":
                    shiftY = 5.0;
                    break;
                case "A1":
                    shiftY = 5.0;
                    break;
                case "A2":
                    shiftY = 5.0;
                    break;
                case "A3":
                    shiftY = 4.0;
                    break;
                case "A4":
                    shiftY = 4.0;
                    break;
            }
            foreach (RhinoPageView pageView in pageViews)
            {
                pageView.SetPageAsActive();
                doc.Views.ActiveView = pageView;

                List<RhinoObject> rObjs = doc.Objects.FindByObjectType(ObjectType.Curve).Where(r => r.Attributes.Name == "revBcrv" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).ToList();
                if (rObjs.Count == 0)
                    continue;

                // Sorts the marker curves by the top of their bounding box and keeps at most five.
                // Example: with eight curves, the five with the greatest Max.Y are used; with
                // three, all three are used.
                List<Curve> nCurves = rObjs.Select(r => r.Geometry as Curve).OrderByDescending(r => r.GetBoundingBox(true).Max.Y).Take(5).ToList();

                //revBcurve
                foreach (Curve nCurve in nCurves)
                {
                    // Example: for "A3" shiftY is 4.0, so a curve whose top is at Y 100 ends with
                    // its top at 104.
                    nCurve.Translate(new Vector3d(0, shiftY, 0));
                    // Each moved curve is added under the same name and viewport in page space, so
                    // later passes find it as part of the block.
                    doc.Objects.AddCurve(nCurve, new ObjectAttributes() { Name = "revBcrv" + a, ViewportId = pageView.ActiveViewportID, Space = ActiveSpace.PageSpace });
                }

                //revNo
                TextEntity textEntity_revno = (doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revNo" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject).TextGeometry;
                // The new text keeps the plane axes, height, font, bold, italic and justification
                // of the highest existing "revNo" text. Only the origin is raised by shiftY.
                // Example: origin Y 20 with shiftY 5.0 becomes 25.
                Guid objid_revno = doc.Objects.AddText(tbRevNo.Text, new Plane(textEntity_revno.Plane.Origin + new Point3d(0, shiftY, 0), textEntity_revno.Plane.XAxis, textEntity_revno.Plane.YAxis), textEntity_revno.TextHeight, textEntity_revno.Font.Description, textEntity_revno.IsAllBold(), textEntity_revno.IsAllItalic(), textEntity_revno.Justification, new ObjectAttributes() { Name = "revNo" + a, ViewportId = pageView.ActiveViewportID, Space = ActiveSpace.PageSpace });
                // Setting the name again after AddText makes sure the new text carries the row
                // name, because the next "Add New" looks rows up by that name. The call for
                // "revNo" also passes the name in its attributes.
                RhinoObject rtext_revno = new ObjRef(objid_revno).Object();
                TextObject tobj_revno = rtext_revno as TextObject;
                tobj_revno.Attributes.Name = "revNo" + a;
                tobj_revno.CommitChanges();

                //revModification
                TextEntity textEntity_revmod = (doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revModification" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject).TextGeometry;
                // Same copy-and-raise pattern as the "revNo" row, using the "revModification" text
                // as template.
                Guid objid_revmod = doc.Objects.AddText(tbModification.Text, new Plane(textEntity_revmod.Plane.Origin + new Point3d(0, shiftY, 0), textEntity_revmod.Plane.XAxis, textEntity_revmod.Plane.YAxis), textEntity_revmod.TextHeight, textEntity_revmod.Font.Description, textEntity_revmod.IsAllBold(), textEntity_revmod.IsAllItalic(), textEntity_revmod.Justification, new ObjectAttributes() { Name = "revModification" + a, ViewportId = pageView.ActiveViewportID, Space = ActiveSpace.PageSpace });
                RhinoObject rtext_revmod = new ObjRef(objid_revmod).Object();
                TextObject tobj_revmod = rtext_revmod as TextObject;
                tobj_revmod.Attributes.Name = "revModification" + a;
                tobj_revmod.CommitChanges();

                //revDate
                TextEntity textEntity_revdate = (doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revDate" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject).TextGeometry;
                // The template is the highest "revDate" text on this page's viewport.
                Guid objid_revdate = doc.Objects.AddText(tbDate.Text, new Plane(textEntity_revdate.Plane.Origin + new Point3d(0, shiftY, 0), textEntity_revdate.Plane.XAxis, textEntity_revdate.Plane.YAxis), textEntity_revdate.TextHeight, textEntity_revdate.Font.Description, textEntity_revdate.IsAllBold(), textEntity_revdate.IsAllItalic(), textEntity_revdate.Justification, new ObjectAttributes() { Name = "revDate" + a, ViewportId = pageView.ActiveViewportID, Space = ActiveSpace.PageSpace });
                RhinoObject rtext_revdate = new ObjRef(objid_revdate).Object();
                TextObject tobj_revdate = rtext_revdate as TextObject;
                tobj_revdate.Attributes.Name = "revDate" + a;
                tobj_revdate.CommitChanges();

               //revModBy
                TextEntity textEntity_revmodby = (doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revModBy" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject).TextGeometry;
                // The template is the highest "revModBy" text on this page's viewport.
                Guid objid_revmodby = doc.Objects.AddText(tbModBy.Text, new Plane(textEntity_revmodby.Plane.Origin + new Point3d(0, shiftY, 0), textEntity_revmodby.Plane.XAxis, textEntity_revmodby.Plane.YAxis), textEntity_revmodby.TextHeight, textEntity_revmodby.Font.Description, textEntity_revmodby.IsAllBold(), textEntity_revmodby.IsAllItalic(), textEntity_revmodby.Justification, new ObjectAttributes() { Name = "revModBy" + a, ViewportId = pageView.ActiveViewportID, Space = ActiveSpace.PageSpace });
                RhinoObject rtext_revmodby = new ObjRef(objid_revmodby).Object();
                TextObject tobj_revmodby = rtext_revmodby as TextObject;
                tobj_revmodby.Attributes.Name = "revModBy" + a;
                tobj_revmodby.CommitChanges();

                //revChkBy
                TextEntity textEntity_revchkby = (doc.Objects.FindByObjectType(ObjectType.AnyObject).Where(r => r.Attributes.Name == "revChkBy" + a & r.Attributes.ViewportId == pageView.ActiveViewportID).OrderByDescending(r => (r as TextObject).TextGeometry.Plane.Origin.Y).FirstOrDefault() as TextObject).TextGeometry;
                // The template is the highest "revChkBy" text on this page's viewport.
                Guid objid_revchkby = doc.Objects.AddText(tbChkBy.Text, new Plane(textEntity_revchkby.Plane.Origin + new Point3d(0, shiftY, 0), textEntity_revchkby.Plane.XAxis, textEntity_revchkby.Plane.YAxis), textEntity_revchkby.TextHeight, textEntity_revchkby.Font.Description, textEntity_revchkby.IsAllBold(), textEntity_revchkby.IsAllItalic(), textEntity_revchkby.Justification, new ObjectAttributes() { Name = "revChkBy" + a, ViewportId = pageView.ActiveViewportID, Space = ActiveSpace.PageSpace });
                RhinoObject rtext_revchkby = new ObjRef(objid_revchkby).Object();
                TextObject tobj_revchkby = rtext_revchkby as TextObject;
                tobj_revchkby.Attributes.Name = "revChkBy" + a;
                tobj_revchkby.CommitChanges();


                // Lets Rhino process pending work before the next page is activated.
                RhinoApp.Wait();

            }
        }

        private void FormSetRevisionInfo_Load(object sender, EventArgs e)
        {
            // The format "dd.MM.yyyy" gives two-digit day and month and a four-digit year,
            // separated by dots. The user can edit it before clicking.
            tbDate.Text = DateTime.Now.ToString("dd.MM.yyyy");
            // Both name boxes start with the same stored setting usernameFL. Each can be changed
            // separately before a button is pressed.
            tbModBy.Text = global::LanneTo.Properties.Settings.Default.usernameFL;
            tbChkBy.Text = global::LanneTo.Properties.Settings.Default.usernameFL;
        }
    }
}
