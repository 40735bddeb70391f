/*
 * Two labels show the project and the blocks joined with commas. A four-column list shows each
 * part's ID, block, number and thickness, and the title carries the count. The window's position
 * is read from the settings on creation and written back on closing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using LanneTo.Logic.Objects;
using LanneTo.Properties;

namespace LanneTo
{
    /// <summary>
    /// Lists the parts that have no label in the document, under the project and the blocks that
    /// were checked. Opened modelessly; it comes back where it was last closed.
    /// </summary>
    public class FormMissingParts : FormBase
    {
        private readonly Label lblProject = new Label { Name = "lblProject", Location = new System.Drawing.Point(12, 12), AutoSize = true };
        private readonly Label lblBlocks = new Label { Name = "lblBlocks", Location = new System.Drawing.Point(12, 34), AutoSize = true };
        /// <summary>
        /// Anchored on all four sides, so the list grows and shrinks with the window.
        /// </summary>
        private readonly ListView lvParts = new ListView
        {
            Name = "lvParts",
            View = System.Windows.Forms.View.Details,
            FullRowSelect = true,
            Location = new System.Drawing.Point(12, 60),
            Size = new System.Drawing.Size(416, 330),
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right
        };

        public FormMissingParts(List<csPart> missingParts, string projectName, List<string> blocks)
        {
            ClientSize = new System.Drawing.Size(440, 402);
            lblProject.Text = "Project : " + projectName;
            lblBlocks.Text = "Block(s) : " + string.Join(", ", blocks);
            lvParts.Columns.Add("Part ID", 130);
            lvParts.Columns.Add("Block", 80);
            lvParts.Columns.Add("Part Number", 100);
            lvParts.Columns.Add("Thickness", 80);
            foreach (csPart part in missingParts)
                lvParts.Items.Add(new ListViewItem(new[] { part.PartID, part.Block, part.PartNumber, part.Thickness.ToString(CultureInfo.InvariantCulture) }));

            Controls.Add(lblProject);
            Controls.Add(lblBlocks);
            Controls.Add(lvParts);
            Name = "FormMissingParts";
            Text = "Missing Parts (" + missingParts.Count + ")";
            // A manual start position is needed for Location to take effect; FormBase's
            // CenterScreen would otherwise override it.
            StartPosition = FormStartPosition.Manual;
            Location = Settings.Default.lastPositionFormMissingParts;
            // For example, a form closed at (-40, 120) is saved at (0, 120), so it reopens with
            // its left edge on screen.
            FormClosing += (sender, e) =>
            {
                // Negative coordinates are clamped to 0, as in FormAssemblyManager.
                Settings.Default.lastPositionFormMissingParts = new System.Drawing.Point(
                    Location.X > 0 ? Location.X : 0,
                    Location.Y > 0 ? Location.Y : 0);
                Settings.Default.Save();
            };
        }
    }
}
