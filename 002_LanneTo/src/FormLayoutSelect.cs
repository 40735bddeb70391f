/*
 * Shows the given page names as check boxes, with lists for output type and colour mode. The
 * choice is handed back through static fields, which the constructor resets each time the form is
 * created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LanneTo.Properties;

namespace LanneTo
{
    /// <summary>
    /// Picks the pages to export with the output type (PDF or DWG) and the colour mode. The result
    /// is left in the static fields; selectedItems stays empty unless Export is pressed. Type and
    /// colour mode start from the saved settings and are saved again on Export.
    /// </summary>
    public class FormLayoutSelect : FormBase
    {
        /// <summary>
        /// The initial values come from the settings when the type is first used; the constructor
        /// sets them again, so a choice from an earlier opening never carries over.
        /// </summary>
        internal static List<string> selectedItems = new List<string>();
        internal static string selectedType = Settings.Default.exportLayoutType;
        internal static string selectedColorMode = Settings.Default.exportLayoutColorMode;

        private readonly CheckedListBox clbLayouts = new CheckedListBox { Name = "clbLayouts", CheckOnClick = true, Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(296, 244) };
        private readonly ComboBox cbType = new ComboBox { Name = "cbType", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(90, 265), Width = 120 };
        private readonly ComboBox cbColorMode = new ComboBox { Name = "cbColorMode", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(90, 293), Width = 120 };
        private readonly Button btnExport = new Button { Name = "btnExport", Text = "Export", Location = new System.Drawing.Point(233, 292) };

        public FormLayoutSelect(List<string> pageNames)
        {
            selectedItems = new List<string>();
            selectedType = Settings.Default.exportLayoutType;
            selectedColorMode = Settings.Default.exportLayoutColorMode;

            clbLayouts.Items.AddRange(pageNames.ToArray());
            cbType.Items.AddRange(new object[] { "PDF", "DWG" });
            // A saved value that is not one of the listed items leaves the box unselected, and its
            // Text is then empty.
            cbType.SelectedItem = selectedType;
            cbColorMode.Items.AddRange(new object[] { "Display", "Print", "BlackWhite" });
            cbColorMode.SelectedItem = selectedColorMode;

            Controls.Add(clbLayouts);
            Controls.Add(new Label { Text = "Type", Location = new System.Drawing.Point(12, 268), Width = 75 });
            Controls.Add(cbType);
            Controls.Add(new Label { Text = "Color Mode", Location = new System.Drawing.Point(12, 296), Width = 75 });
            Controls.Add(cbColorMode);
            Controls.Add(btnExport);
            btnExport.Click += btnExport_Click;
            ClientSize = new System.Drawing.Size(320, 328);
            Text = "Select Layouts";
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Type and colour mode are not checked; only an empty page selection is refused.
            if (clbLayouts.CheckedItems.Count == 0)
            {
                csLogger.msgBox("Please select a layout!");
                return;
            }
            // The page names were added as strings, so the cast holds; the order is that of the
            // list, not the order of clicking.
            selectedItems = clbLayouts.CheckedItems.Cast<string>().ToList();
            selectedType = cbType.Text;
            selectedColorMode = cbColorMode.Text;
            // Written only here, so closing the form without exporting keeps the previously saved
            // type and colour mode.
            Settings.Default.exportLayoutType = selectedType;
            Settings.Default.exportLayoutColorMode = selectedColorMode;
            Settings.Default.Save();
            Close();
        }
    }
}
