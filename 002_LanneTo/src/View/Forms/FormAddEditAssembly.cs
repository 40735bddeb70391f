/*
 * A Windows Forms dialog creates or edits one assembly record, looked up by ID through
 * repoAssembly. It lists the assembly's parts and subassemblies. Parts are added by picking Brep
 * objects in the active Rhino document, and subassemblies through a child selection dialog. Part
 * and subassembly changes go to the repositories at once. Name and description are written only by
 * the save button, which also writes the name as a user string onto each part's document object.
 * Every close stores the window position and reloads the owning manager's list.
 */
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Objects;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using static LanneTo.Logic.Objects.csEnum;

namespace LanneTo.View.Forms
{
    public partial class FormAddEditAssembly : Form
    {
        /// <summary>
        /// True when the record was created just for this dialog; it sets the captions, how much
        /// Load fills in, and whether cancelling deletes the record.
        /// </summary>
        private bool fromAdd;
        private int assemblyID;
        private FormAssemblyManager mainForm;
        /// <summary>
        /// Parts as last read from the repository; AddAssemblyAttrsToDocObjs walks this list, so
        /// loadAssemblyParts refreshes it after every part change.
        /// </summary>
        private List<csAssemblyPart> assemblyParts;
        /// <summary>
        /// InAddingPartCmd stops a second Rhino pick from starting while one runs;
        /// btnAddEdit_Clicked lets FormClosing skip its prompt after a successful save.
        /// </summary>
        private bool InAddingPartCmd = false, btnAddEdit_Clicked = false;

        /// <summary>
        /// FormClosing and btnAddPart_Click call members of mainForm, so these paths rely on a
        /// manager being passed in.
        /// </summary>
        public FormAddEditAssembly(int _assemblyID, bool _fromAdd = false, FormAssemblyManager _mainForm = null)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            fromAdd = _fromAdd;
            assemblyID = _assemblyID;
            mainForm = _mainForm;
            if (fromAdd) { Text = "Add New Assembly"; btnAddEdit.Text = "Create Assembly"; }
            else { Text = "Edit Assembly"; btnAddEdit.Text = "Save Assembly"; }
            // Manual start position is needed, or the stored location below would be ignored.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Location = Properties.Settings.Default.lastPositionFormAddEditAssembly;
        }

        private void FormAddEditAssembly_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                if (!btnAddEdit_Clicked)
                {
                    string msg;
                    if (fromAdd) msg = "Do you want to cancel adding new assembly?";
                    else
                    {
                        // In edit mode, a close with unchanged name and description skips the
                        // prompt.
                        if (nameOrDescNotChanged()) return;
                        msg = "Assembly edit(s) are not saved. Do you want to continue?";
                    }
                    DialogResult result = csLogger.ask(msg);
                    // Answering No keeps the form open; Yes lets it close.
                    e.Cancel = result == DialogResult.No;
                    // Confirming a cancelled add removes the record that this dialog was opened
                    // for, so no unnamed assembly is left behind.
                    if (fromAdd) if (result == DialogResult.Yes) repoAssembly.Delete(new List<int> { assemblyID }); 
                }
            }
            finally
            {
                // Negative coordinates are clamped, e.g. (-8, 120) is saved as (0, 120).
                Properties.Settings.Default.lastPositionFormAddEditAssembly = new System.Drawing.Point(Location.X > 0 ? Location.X : 0, Location.Y > 0 ? Location.Y : 0);
                Properties.Settings.Default.Save();
                // This sits in finally, so the manager list reloads even when the close was
                // cancelled.
                mainForm.loadAssemblies(false);
            }
        }

        /// <summary>
        /// A null description and a whitespace-only one count as equal, e.g. stored null and a box
        /// holding "  " match; the name must match exactly.
        /// </summary>
        private bool nameOrDescNotChanged()
        {
            csAssembly rAssembly = repoAssembly.GetObjects("", new List<int> { assemblyID }).FirstOrDefault();
            string assemblyDesc = string.IsNullOrWhiteSpace(rAssembly.Description) ? null : rAssembly.Description;
            string lastDesc = string.IsNullOrWhiteSpace(rtbDescription.Text) ? null : rtbDescription.Text;
            return rAssembly.Name == tbAssemblyName.Text && assemblyDesc == lastDesc;
        }
        #region Form Commands

        /// <summary>
        /// In both modes the name box is filled. Only edit mode also fills the description and both
        /// lists. Sub-assembly rows hold the link record ID in hidden column 0 and the child
        /// assembly ID in hidden column 1.
        /// </summary>
        private void FormAddEditAssembly_Load(object sender, EventArgs e)
        {
            btnAddEdit_Clicked = false;
            csAssembly rAssembly = repoAssembly.GetObjects("", new List<int> { assemblyID }).FirstOrDefault();
            assemblyParts = rAssembly.Parts;
            if (fromAdd)
            {
                lblAssemblyName.Text = rAssembly.Name;
                tbAssemblyName.Text = rAssembly.Name;
            }
            else 
            { 
                lblAssemblyName.Text = rAssembly.Name; 
                tbAssemblyName.Text = rAssembly.Name; 
                rtbDescription.Text = rAssembly.Description;
                lvAssemblyParts.Items.Clear();
                foreach (csAssemblyPart part in rAssembly.Parts)
                    lvAssemblyParts.Items.Add(new ListViewItem(new string[] { part.RecID.ToString(), part.Name, part.CustomName }));
                lvSubAssembly.Items.Clear();
                foreach (csAssembly subAssembly in rAssembly.SubAssemblies)
                    lvSubAssembly.Items.Add(new ListViewItem(new string[] { subAssembly.SubAssemblyRecID.ToString(), subAssembly.RecID.ToString(), subAssembly.Name, subAssembly.Description }));
            }
        }

        private void loadSubassemblies()
        {
            lvSubAssembly.Items.Clear();
            // Rebuilds from the link records with the same column order as Load, so removal and
            // selection read the same sub-item indices.
            List<csSubAssembly> rSubAssemblies = repoSubAssembly.GetObjs(assemblyID);
            foreach (csSubAssembly subAssembly in rSubAssemblies)
                lvSubAssembly.Items.Add(new ListViewItem(new string[] { subAssembly.ID.ToString(), subAssembly.ChildID.ToString(), subAssembly.ChildName, subAssembly.Description }));
        }

        private void loadAssemblyParts()
        {
            this.lvAssemblyParts.Items.Clear();
            this.assemblyParts = repoAssemblyPart.GetObjects(new List<int> { assemblyID });
            foreach (csAssemblyPart assemblyPart in assemblyParts)
                lvAssemblyParts.Items.Add(new ListViewItem(new string[] { assemblyPart.RecID.ToString(), assemblyPart.Name, assemblyPart.CustomName }));
        }

        private void btnAddPart_Click(object sender, EventArgs e)
        {
            try
            {
                // Hides this form and the manager so the Rhino viewport can be used for picking;
                // finally restores both on top whatever the outcome.
                if (InAddingPartCmd) return;
                InAddingPartCmd = true;
                SendToBack();
                mainForm.TopMost = false;
                mainForm.SendToBack();
                Result getResult = RhinoGet.GetMultipleObjects("Select part(s) from model and press space", false, ObjectType.Brep, out ObjRef[] getResults);
                // A cancelled or failed pick ends here without touching the repository.
                if (getResult != Result.Success) { InAddingPartCmd = false; return; }

                // Selected objects are sorted by which user-string key they carry; an object
                // carrying more than one key lands in more than one list.
                List<RhinoObject> partObjs = getResults.Select(r => r.Object()).Where(r => !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("PartID"))).ToList();
                List<RhinoObject> stiffenerObjs = getResults.Select(r => r.Object()).Where(r => !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("StiffenerID"))).ToList();
                List<RhinoObject> profileObjs = getResults.Select(r => r.Object()).Where(r => !string.IsNullOrWhiteSpace(r.Attributes.GetUserString("NSProfileID"))).ToList();
                if (partObjs.Count == 0 && stiffenerObjs.Count == 0 && profileObjs.Count == 0)
                {
                    csLogger.msgBox("Please select part(s), stiffener(s) or profile(s)!");
                    InAddingPartCmd = false;
                    return;
                }

                repoAssemblyPart.Create(assemblyID, partObjs, stiffenerObjs, profileObjs);
                loadAssemblyParts();
            }
            catch { }
            finally { mainForm.BringToFront(); mainForm.TopMost = true; BringToFront(); TopMost = true; InAddingPartCmd = false; }
        }

        private void btnRemovePart_Click(object sender, EventArgs e)
        {
            if (lvAssemblyParts.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a part from the assembly part list!");
                return;
            }

            List<int> ids = new List<int>();
            for (int i = 0; i < lvAssemblyParts.SelectedItems.Count; i++)
                ids.Add(Convert.ToInt32(lvAssemblyParts.SelectedItems[i].SubItems[0].Text));
            repoAssemblyPart.Delete(ids);
            loadAssemblyParts();
        }

        private void btnAddSubassembly_Click(object sender, EventArgs e)
        {
            FormSubAssemblySelection frm = new FormSubAssemblySelection(tbAssemblyName.Text, assemblyID);
            frm.BringToFront(); frm.TopMost = true;
            // ShowDialog blocks until the selection dialog closes, so the reload sees its changes.
            frm.ShowDialog();
            loadSubassemblies();
        }

        private void btnRemoveSubassembly_Click(object sender, EventArgs e)
        {
            if (lvSubAssembly.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select a subassembly from the subassembly list!");
                return;
            }

            List<int> ids = new List<int>();
            for (int i = 0; i < lvSubAssembly.SelectedItems.Count; i++)
                ids.Add(Convert.ToInt32(lvSubAssembly.SelectedItems[i].SubItems[0].Text));
            repoSubAssembly.Delete(ids);
            loadSubassemblies();
        }

        private void btnAddEdit_Click(object sender, EventArgs e)
        {
            string assemblyName = tbAssemblyName.Text;
            string assemblyDescription = rtbDescription.Text;

            if (string.IsNullOrWhiteSpace(assemblyName)) { csLogger.msgBox("Please enter a valid name!"); return; }

            // MatchesWithExisting means another assembly already uses the name; the form stays
            // open so it can be changed.
            DatabaseUpdateRecordResult result = repoAssembly.Update(assemblyID, assemblyName, assemblyDescription);
            if (result == DatabaseUpdateRecordResult.MatchesWithExisting)
            {
                csLogger.msgBox("New name matches with an existing assembly! Please enter a new name");
                return;
            }

            AddAssemblyAttrsToDocObjs(assemblyName);
            if (fromAdd) csLogger.msgBox("Assembly is created!");
            else csLogger.msgBox("Assembly is updated!");
            // Must be set before Close so FormClosing skips the unsaved-changes prompt.
            btnAddEdit_Clicked = true;
            Close();
            if (fromAdd) mainForm.FocusOnLast();
        }

        private void AddAssemblyAttrsToDocObjs(string newName)
        {
            foreach (csAssemblyPart assemblyPart in assemblyParts)
            {
                try
                {
                    // Takes the first document object whose user string under AttributeKey equals
                    // AttributeValue; when none exists, indexing [0] throws and that part is
                    // skipped.
                    RhinoObject bObj = Rhino.RhinoDoc.ActiveDoc.Objects.FindByUserString(assemblyPart.AttributeKey, assemblyPart.AttributeValue, true)[0];
                    bObj.Attributes.SetUserString("NDAssemblyName", newName);
                    bObj.CommitChanges();
                }
                catch { }
            }
        }

        /// <summary>
        /// Mirrors the list selection into Rhino by clearing the document selection, then selecting
        /// every Brep belonging to any child part of the selected subassemblies.
        /// </summary>
        private void lvSubAssembly_SelectedIndexChanged(object sender, EventArgs e)
        {
            Rhino.RhinoDoc rDoc = Rhino.RhinoDoc.ActiveDoc;
            rDoc.Objects.UnselectAll(); rDoc.Views.Redraw();
            if (lvSubAssembly.SelectedItems.Count == 0) return;

            List<int> recIDs = new List<int>();
            for (int i = 0; i < lvSubAssembly.SelectedItems.Count; i++)
                recIDs.Add(Convert.ToInt32(lvSubAssembly.SelectedItems[i].SubItems[1].Text));
            // This local list shadows the field, so the field used by AddAssemblyAttrsToDocObjs is
            // left unchanged.
            List<csAssemblyPart> assemblyParts = repoAssemblyPart.GetAllChildParts(recIDs);
            RhinoObject[] rObjs = rDoc.Objects.FindByObjectType(ObjectType.Brep);
            foreach (csAssemblyPart assemblyPart in assemblyParts)
            {
                RhinoObject rObj = rObjs.Where(r => r.Attributes.GetUserString(assemblyPart.AttributeKey) == assemblyPart.AttributeValue).FirstOrDefault();
                if (rObj != null) rDoc.Objects.Select(rObj.Id, true, true);
            }
            rDoc.Views.Redraw();
        }
        #endregion
    }
}
