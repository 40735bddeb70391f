/*
 * Builds two group boxes, each holding a list above its entry fields and buttons, and calls
 * loadLists after every add or delete so the lists follow the database. The Add buttons check
 * their inputs and pass a new record to the matching repository. Both Delete buttons share
 * deleteSelected, which reads the record IDs from the rows' Tags and hands them to the delete
 * method bound in the constructor. Small helpers place the labelled text boxes and buttons inside
 * a group box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Objects;

namespace LanneTo
{
    /// <summary>
    /// The company's library of drawing systems (name and code) and drawing types (numbered under
    /// a parent type, with yacht type and classification flags): lists them and adds or deletes
    /// records through repoDrawingSystem and repoDrawingType. Named so that ndLibraryManager finds
    /// it when it is already open.
    /// </summary>
    public class FormLibraryManager : FormBase
    {
        private readonly GroupBox gbSystems = new GroupBox { Name = "gbSystems", Text = "Drawing Systems", Location = new System.Drawing.Point(8, 8), Size = new System.Drawing.Size(260, 350) };
        private readonly GroupBox gbTypes = new GroupBox { Name = "gbTypes", Text = "Drawing Types", Location = new System.Drawing.Point(276, 8), Size = new System.Drawing.Size(516, 350) };
        private readonly ListView lvSystems = newList("lvSystems", 244, "Name", "Code");
        private readonly ListView lvTypes = newList("lvTypes", 500, "Parent Number", "Parent Name", "Number", "Name", "Yacht Type", "CE", "RINA", "BV");
        /// <summary>
        /// Created by newField in the constructor, which also adds each one with its label to its
        /// group box.
        /// </summary>
        private readonly TextBox tbSystemName, tbSystemCode, tbTypeParentNumber, tbTypeParentName, tbTypeYachtType, tbTypeNumber, tbTypeName;
        private readonly CheckBox chkCE = new CheckBox { Name = "chkCE", Text = "CE", Location = new System.Drawing.Point(330, 280), Width = 50 };
        private readonly CheckBox chkRINA = new CheckBox { Name = "chkRINA", Text = "RINA", Location = new System.Drawing.Point(385, 280), Width = 60 };
        private readonly CheckBox chkBV = new CheckBox { Name = "chkBV", Text = "BV", Location = new System.Drawing.Point(450, 280), Width = 50 };

        public FormLibraryManager()
        {
            tbSystemName = newField(gbSystems, "Name", "tbSystemName", 8, 250);
            tbSystemCode = newField(gbSystems, "Code", "tbSystemCode", 8, 280);
            newButton(gbSystems, "btnAddSystem", "Add", 8, 315, btnAddSystem_Click);
            // The lambda binds this list and its repository's delete method, so one deleteSelected
            // serves both groups.
            newButton(gbSystems, "btnDeleteSystem", "Delete Selected", 110, 315, (sender, e) => deleteSelected(lvSystems, "drawing systems", repoDrawingSystem.delete));
            tbTypeParentNumber = newField(gbTypes, "Parent No", "tbTypeParentNumber", 8, 250);
            // Fields are 162 pixels apart: each takes 155 pixels (78 for the label, 77 for the
            // box) plus a 7-pixel gap, which gives columns at x 8, 170 and 332.
            tbTypeParentName = newField(gbTypes, "Parent Name", "tbTypeParentName", 170, 250);
            tbTypeYachtType = newField(gbTypes, "Yacht Type", "tbTypeYachtType", 332, 250);
            tbTypeNumber = newField(gbTypes, "Number", "tbTypeNumber", 8, 280);
            tbTypeName = newField(gbTypes, "Name", "tbTypeName", 170, 280);
            // The check boxes start at x 330, just right of the Name field, which ends at 170 +
            // 155 = 325.
            gbTypes.Controls.AddRange(new Control[] { chkCE, chkRINA, chkBV });
            newButton(gbTypes, "btnAddType", "Add", 8, 315, btnAddType_Click);
            newButton(gbTypes, "btnDeleteType", "Delete Selected", 110, 315, (sender, e) => deleteSelected(lvTypes, "drawing types", repoDrawingType.delete));
            gbSystems.Controls.Add(lvSystems);
            gbTypes.Controls.Add(lvTypes);
            Controls.Add(gbSystems);
            Controls.Add(gbTypes);
            ClientSize = new System.Drawing.Size(800, 366);
            Name = "FormLibraryManager";
            Text = "Library Manager";
            Load += (sender, e) => loadLists();
        }

        /// <summary>
        /// Columns split the width evenly with integer division after 5 pixels are taken off:
        /// lvTypes gets (500 − 5) / 8 = 61 pixels a column and lvSystems (244 − 5) / 2 = 119.
        /// </summary>
        private static ListView newList(string name, int width, params string[] columns)
        {
            var list = new ListView { Name = name, View = System.Windows.Forms.View.Details, FullRowSelect = true, HideSelection = false, Location = new System.Drawing.Point(8, 20), Size = new System.Drawing.Size(width, 220) };
            foreach (string column in columns)
                list.Columns.Add(column, (width - 5) / columns.Length);
            return list;
        }

        private static TextBox newField(Control parent, string label, string name, int x, int y)
        {
            // The label sits 3 pixels lower than the box so their texts line up.
            parent.Controls.Add(new Label { Text = label, Location = new System.Drawing.Point(x, y + 3), Width = 78 });
            var box = new TextBox { Name = name, Location = new System.Drawing.Point(x + 78, y), Width = 77 };
            parent.Controls.Add(box);
            return box;
        }

        private static void newButton(Control parent, string name, string text, int x, int y, EventHandler click)
        {
            var button = new Button { Name = name, Text = text, Location = new System.Drawing.Point(x, y), Width = 100 };
            button.Click += click;
            parent.Controls.Add(button);
        }

        /// <summary>
        /// Both lists, the company's records only; each row's Tag is its record ID.
        /// </summary>
        private void loadLists()
        {
            // Clearing first makes each call a full reload from the repositories rather than an
            // append.
            lvSystems.Items.Clear();
            foreach (DrawingSystem system in repoDrawingSystem.getCompanyRecs())
                lvSystems.Items.Add(new ListViewItem(new[] { system.Name, system.Code }) { Tag = system.ID });
            lvTypes.Items.Clear();
            foreach (DrawingType type in repoDrawingType.getCompanyRecs())
                lvTypes.Items.Add(new ListViewItem(new[] { type.ParentNumber.ToString(), type.ParentName, type.Number.ToString(), type.Name, type.YachtType,
                    type.CE ? "Yes" : "No", type.RINA ? "Yes" : "No", type.BV ? "Yes" : "No" }) { Tag = type.ID });
        }

        private void btnAddSystem_Click(object sender, EventArgs e)
        {
            // Both name and code must be non-empty; the text boxes keep their text after adding.
            if (tbSystemName.Text == "" || tbSystemCode.Text == "")
            {
                csLogger.msgBox("Please enter name and code!");
                return;
            }
            repoDrawingSystem.create(tbSystemName.Text, tbSystemCode.Text);
            loadLists();
        }

        private void btnAddType_Click(object sender, EventArgs e)
        {
            // Number and parent number must parse as integers, and the || chain stops at the first
            // failure; parent name and yacht type may be empty.
            if (tbTypeName.Text == "" || !int.TryParse(tbTypeNumber.Text, out int number) || !int.TryParse(tbTypeParentNumber.Text, out int parentNumber))
            {
                csLogger.msgBox("Please enter name, number and parent number!");
                return;
            }
            repoDrawingType.create(new csDrawingType
            {
                Name = tbTypeName.Text, Number = number, ParentNumber = parentNumber, ParentName = tbTypeParentName.Text,
                YachtType = tbTypeYachtType.Text, CE = chkCE.Checked, RINA = chkRINA.Checked, BV = chkBV.Checked, AddedBy = csDbConfig.CompanyID
            });
            loadLists();
        }

        /// <summary>
        /// Deletes the selected rows of either list after asking; a failed delete (for example one
        /// blocked by rows that still refer to the record) is reported.
        /// </summary>
        private void deleteSelected(ListView list, string what, Func<List<int>, csStatus.Status> delete)
        {
            // A ListView allows several selected rows by default, so every selected row is deleted
            // in one call that receives the list of their IDs.
            if (list.SelectedItems.Count == 0)
            {
                csLogger.msgBox("Please select " + what + " from the list!");
                return;
            }
            if (csLogger.ask("Are you sure to delete selected " + what + "?") != DialogResult.Yes)
                return;
            if (delete(list.SelectedItems.Cast<ListViewItem>().Select(r => (int)r.Tag).ToList()) == csStatus.Status.Failure)
                csLogger.msgBox("Failed to delete selected " + what + "!");
            // The lists are reloaded even after a failure, so they show whatever the database now
            // holds.
            loadLists();
        }
    }
}
