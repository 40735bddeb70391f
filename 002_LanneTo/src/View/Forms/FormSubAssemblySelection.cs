/*
 * A window that lists the assemblies repoAssembly offers as potential subassemblies of one main
 * assembly, named by the ID and name passed to the constructor. Selecting rows selects matching
 * Brep objects in the active Rhino document. Add Selected passes the chosen IDs to
 * repoSubAssembly.Create and closes the window. The window opens at its last saved position.
 */
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Objects;
using Rhino;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LanneTo.View.Forms
{
    public partial class FormSubAssemblySelection : Form
    {
        string assemblyName;
        int assemblyID;

        public FormSubAssemblySelection(string _assemblyName,int _assemblyID)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            assemblyName = _assemblyName;
            assemblyID = _assemblyID;
            StartPosition = FormStartPosition.Manual;
            // A Manual start position is needed for the stored Location to take effect;
            // FormClosing writes that value back.
            Location = Properties.Settings.Default.lastPositionFormSubAssemblySelection;
        }

        private void FormSubAssemblySelection_Load(object sender, EventArgs e)
        {
            lblMainAssemblyName.Text = "Main Assembly : " + assemblyName;
            List<csAssembly> subassemblies = repoAssembly.GetPotentialSubAssemblies(assemblyID);

            // Each row keeps RecID in its first column, which the designer gives zero width. The
            // handlers parse that column back to an int.
            foreach (csAssembly assembly in subassemblies)            
                lvSubassembly.Items.Add(new ListViewItem(new string[] { assembly.RecID.ToString(), assembly.Name }));            
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnAddSelected_Click(object sender, EventArgs e)
        {
            if (lvSubassembly.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select an assembly from the list!");
                return;
            }

            List<int> selectedSubassemblyIDs = new List<int>();

            // Several rows can be selected, so all their IDs are sent to Create in a single call.
            for (int i = 0; i < lvSubassembly.SelectedItems.Count; i++)
                selectedSubassemblyIDs.Add(Convert.ToInt32(lvSubassembly.SelectedItems[i].SubItems[0].Text));

            repoSubAssembly.Create(assemblyID, selectedSubassemblyIDs);
            Close();
        }

        private void lvSubassembly_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The document selection is cleared first so it follows the current list selection,
            // and it stays empty when no row is selected.
            RhinoDoc rhinoDoc = RhinoDoc.ActiveDoc;
            rhinoDoc.Objects.UnselectAll();            
            rhinoDoc.Views.Redraw();

            if (lvSubassembly.SelectedItems.Count == 0) return;

            List<int> subAssemblyIds = new List<int>();

            for (int i = 0; i < lvSubassembly.SelectedItems.Count; i++)
                subAssemblyIds.Add(Convert.ToInt32(lvSubassembly.SelectedItems[i].SubItems[0].Text));

            List<csAssemblyPart> assemblyParts = repoAssemblyPart.GetAllChildParts(subAssemblyIds);
            var textObjects = rhinoDoc.Objects.FindByObjectType(Rhino.DocObjects.ObjectType.Brep);

            foreach (csAssemblyPart assemblyPart in assemblyParts)
            {
                // For each part, only the first Brep whose user string under the part's
                // AttributeKey equals its AttributeValue is selected. Parts with no match are
                // skipped.
                var assemblyTextObject = textObjects.Where(r=> r.Attributes.GetUserString(assemblyPart.AttributeKey) == assemblyPart.AttributeValue).FirstOrDefault();

                if (assemblyTextObject != null)
                    rhinoDoc.Objects.Select(assemblyTextObject.Id, true, true);                
            }

            rhinoDoc.Views.Redraw();
        }

        private void FormSubAssemblySelection_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Negative coordinates are raised to zero, so a window at (-40, 120) is saved as (0,
            // 120).
            Properties.Settings.Default.lastPositionFormSubAssemblySelection = new Point(Location.X > 0 ? Location.X : 0, Location.Y > 0 ? Location.Y : 0);
            Properties.Settings.Default.Save();
            
        }
    }
}
