/*
 * Collects the settings for a scaled diagram, hands them to csScaleDiagGenerator and records them
 * for later use. On load, the form runs a standards check on the active Rhino document, rebuilds
 * the diagram list, picks the requested diagram and scale, and then overwrites fields with values
 * from application settings. Clicking Place first stores the inputs in a static per-diagram
 * dictionary, then generates the chosen diagram, writes the inputs back to application settings
 * and closes. The static diagCache and isClosed outlive any single form instance.
 */
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Rhino.Commands;
using Rhino;
using System.Globalization;

namespace LanneTo
{
    public partial class FormGetScaleDiagram : System.Windows.Forms.Form
    {
        /// <summary>
        /// Snapshot of one diagram's inputs, kept as the raw text box text rather than parsed
        /// numbers, plus the frame list parsed when the snapshot was taken.
        /// </summary>
        internal class DiagramCache
        {
            internal string Scale { get; set; }
            internal string Length { get; set; }
            internal string Beam { get; set; }
            internal string Height { get; set; }
            internal string Draught { get; set; }
            internal string RefLine { get; set; }
            internal string Padding { get; set; }
            internal List<csFrame> Frames { get; set; }
            internal bool drawDraught { get; set; }
            internal bool drawRefline { get; set; }
            internal bool drawPadding { get; set; }
            internal bool drawBaseline { get; set; }
        }

        /// <summary>
        /// Keyed by the diagram combo text, such as "Side". Because it is static, entries persist
        /// across every instance of this form.
        /// </summary>
        internal static Dictionary<string, DiagramCache> diagCache = new Dictionary<string, DiagramCache>();

        /// <summary>
        /// Names the diagram and scale to select once the combo boxes are filled in the Load
        /// handler, since loadLbDiagram replaces the diagram items first.
        /// </summary>
        private string toSelectDiagram;
        private string toSelectScale;
        /// <summary>
        /// Reset to true by every constructor and set to false only when Place is clicked, so it
        /// shows whether the latest form generated a diagram.
        /// </summary>
        internal static bool isClosed = true;

        public FormGetScaleDiagram(string _toSelectDiagram = "Frames", string _toSelectScale = "1/25",string sceneName = null)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
            isClosed = true;
            // With a scene name the diagram type is fixed: the name is shown and the diagram combo
            // is disabled, so only the preselected diagram can be placed.
            if (sceneName == null) 
                lblSceneName.Visible = false; 
            else
            {
                lblSceneName.Visible = true;
                lblSceneName.Text = sceneName;
                cbDiagram.Enabled = false;
            }

            
            toSelectDiagram = _toSelectDiagram;
            toSelectScale = _toSelectScale;
        }

        /// <summary>
        /// Compares each item's text with the wanted value; if several match, the last one wins,
        /// and if none match the current selection is kept.
        /// </summary>
        private void selectDefaultItems(string toSelectDiagram, string toSelectScale)
        {
            for (int a = 0; a < cbDiagram.Items.Count; a++)
            {
                if (cbDiagram.Items[a].ToString() == toSelectDiagram)
                    cbDiagram.SelectedIndex = a;
            }

            for (int a = 0; a < cbScale.Items.Count; a++)
            {
                if (cbScale.Items[a].ToString() == toSelectScale)
                    cbScale.SelectedIndex = a;
            }
        }

        /// <summary>
        /// Order matters: items must be loaded before selection, and fillFromCache runs last, so a
        /// saved Scale setting replaces the constructor's scale. For example, a saved "1/50" wins
        /// over the default "1/25".
        /// </summary>
        private void GetScaleDiagramForm_Load(object sender, EventArgs e)
        {
            csScaleDiagGenerator.ControlStandards(Rhino.RhinoDoc.ActiveDoc, "NTL_REFERENCE");
            lblProject.Text = Properties.Settings.Default.projectUiName;
            loadLbDiagram();
            selectDefaultItems(toSelectDiagram, toSelectScale);
            fillFromCache();
        }

        /// <summary>
        /// Restores the scale and text fields from application settings, overwriting the designer's
        /// default texts such as "55000". Numbers are formatted with the invariant culture so the
        /// same culture can parse them later.
        /// </summary>
        private void fillFromCache()
        {
            for (int a = 0; a < cbScale.Items.Count; a++)
            {
                // An empty or unknown saved Scale matches no item, which leaves the selection made
                // by selectDefaultItems.
                if (cbScale.Items[a].ToString() == Properties.Settings.Default.Scale)
                    cbScale.SelectedIndex = a;
            }

            Properties.Settings s = Properties.Settings.Default;

            tbLength.Text = s.Length.ToString(CultureInfo.InvariantCulture);
            tbBeam.Text = s.Beam.ToString(CultureInfo.InvariantCulture);
            tbHeight.Text = s.Height.ToString(CultureInfo.InvariantCulture);
            tbDraught.Text = s.Draught.ToString(CultureInfo.InvariantCulture);
            tbRefLine.Text = s.RefLineHeight.ToString(CultureInfo.InvariantCulture);
            tbPadding.Text = s.Padding.ToString(CultureInfo.InvariantCulture);
            tbFrameSpacing.Text = s.FrameSpacing.ToString(CultureInfo.InvariantCulture);
            cbDraught.Checked = s.drawDraught;
            cbRefLine.Checked = s.drawRefLine;
            cbPadding.Checked = s.drawPadding;

        }

        /// <summary>
        /// Replaces the designer's item list with the same five names in a different order;
        /// selection is by text, so the order does not affect which item is chosen.
        /// </summary>
        private void loadLbDiagram()
        {
            cbDiagram.Items.Clear();
            List<string> diag = new List<string> { "Frames", "Side", "Side Reverse", "Top", "Bottom" };
            foreach (string d in diag)
                cbDiagram.Items.Add(d);
        }

        /// <summary>
        /// Caches the inputs before generating, and writes settings only after the generator call
        /// returns.
        /// </summary>
        private void btnPlace_Click(object sender, EventArgs e)
        {
            updateDiagramCache();

            isClosed = false;
            var frames = csFramePositionHandler.ParseCache();
            var padding = tbPadding.Text;
            // When the padding box is unchecked, "0" is sent in place of the typed value. The
            // typed value is still cached and saved.
            if (!cbPadding.Checked) padding = "0";

            // Only the Side, Side Reverse, Top and Bottom calls receive the parsed frames. Top and
            // Bottom share one generator, told apart by the final flag. Text that matches no case
            // generates nothing, but the settings are still saved and the form still closes.
            switch (cbDiagram.Text)
            {
                case "Frames":
                    csScaleDiagGenerator.GenerateFrames(tbBeam.Text,tbDraught.Text,tbRefLine.Text,tbHeight.Text, 
                        cbScale.Text,cbRefLine.Checked,cbDraught.Checked,padding
                        ,cbDrawBaseline.Checked);
                    break;
                case "Side":
                    csScaleDiagGenerator.GenerateSideDiagram(tbLength.Text, frames, tbRefLine.Text, tbDraught.Text, tbHeight.Text, cbScale.Text, cbRefLine.Checked,cbDraught.Checked
                        , cbDrawBaseline.Checked);
                    break;
                case "Top":
                    csScaleDiagGenerator.GenerateTopDiagram(tbLength.Text, frames, tbBeam.Text, cbScale.Text, padding,false);
                    break;
                case "Bottom":
                    csScaleDiagGenerator.GenerateTopDiagram(tbLength.Text, frames, tbBeam.Text, cbScale.Text, padding,true);
                    break;
                case "Side Reverse":
                    csScaleDiagGenerator.GenerateSideReverseDiagram(tbLength.Text, frames, tbRefLine.Text, tbDraught.Text, 
                        tbHeight.Text, cbScale.Text, cbRefLine.Checked, cbDraught.Checked
                        , cbDrawBaseline.Checked);
                    break;
                default:
                    break;
            }
            // double.Parse throws FormatException on non-numeric text, which would stop here after
            // the diagram has already been generated and leave the form open.
            SaveAsCache();
            Close();
        }

        /// <summary>
        /// Treats any value above 100 as possibly not in meters and asks for confirmation. Because
        /// the checks form an else-if chain, only the first field over 100 prompts. For example,
        /// Length 55000 prompts, and answering Yes returns true without checking Beam 9250.
        /// </summary>
        private bool ControlFields()
        {

            if (double.Parse(tbLength.Text,CultureInfo.InvariantCulture) > 100)
            {
                DialogResult s = MessageBox.Show("Are you sure that 'Length' value is in meter unit?", "LanneTo", MessageBoxButtons.YesNo);
                if (s == DialogResult.No)
                {
                    return false;
                }
            }
            else if (double.Parse(tbBeam.Text, CultureInfo.InvariantCulture) > 100)
            {
                DialogResult s = MessageBox.Show("Are you sure that 'Beam' value is in meter unit?", "LanneTo", MessageBoxButtons.YesNo);
                if (s == DialogResult.No)
                {
                    return false;
                }
            }
            else if (double.Parse(tbHeight.Text, CultureInfo.InvariantCulture) > 100)
            {
                DialogResult s = MessageBox.Show("Are you sure that 'Height' value is in meter unit?", "LanneTo", MessageBoxButtons.YesNo);
                if (s == DialogResult.No)
                {
                    return false;
                }
            }
            else if (double.Parse(tbDraught.Text, CultureInfo.InvariantCulture) > 100)
            {
                DialogResult s = MessageBox.Show("Are you sure that 'Draught' value is in meter unit?", "LanneTo", MessageBoxButtons.YesNo);
                if (s == DialogResult.No)
                {
                    return false;
                }
            }
            else if (double.Parse(tbRefLine.Text, CultureInfo.InvariantCulture) > 100)
            {
                DialogResult s = MessageBox.Show("Are you sure that 'Reference Line' value is in meter unit?", "LanneTo", MessageBoxButtons.YesNo);
                if (s == DialogResult.No)
                {
                    return false;
                }
            }
            else if (double.Parse(tbPadding.Text, CultureInfo.InvariantCulture) > 100)
            {
                DialogResult s = MessageBox.Show("Are you sure that 'Padding' value is in meter unit?", "LanneTo", MessageBoxButtons.YesNo);
                if (s == DialogResult.No)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Persists the inputs through the Settings object; Save writes them to the user's settings
        /// store, so the next Load shows them.
        /// </summary>
        private void SaveAsCache()
        {
            Properties.Settings.Default.Diagram = cbDiagram.Text;
            Properties.Settings.Default.Scale = cbScale.Text;
            Properties.Settings.Default.Length = double.Parse(tbLength.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.Beam = double.Parse(tbBeam.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.Height = double.Parse(tbHeight.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.Draught = double.Parse(tbDraught.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.RefLineHeight = double.Parse(tbRefLine.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.Padding = double.Parse(tbPadding.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.FrameSpacing = double.Parse(tbFrameSpacing.Text, CultureInfo.InvariantCulture);
            Properties.Settings.Default.drawDraught = cbDraught.Checked;
            Properties.Settings.Default.drawRefLine = cbRefLine.Checked;
            Properties.Settings.Default.drawPadding = cbPadding.Checked;
            Properties.Settings.Default.drawBaseline = cbDrawBaseline.Checked;
            Properties.Settings.Default.Save();
        }

        private void label6_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Updates the existing entry in place or adds a new one, so each diagram name has at most
        /// one cached entry. Frames are parsed again here and are not shared with the list used by
        /// btnPlace_Click.
        /// </summary>
        private void updateDiagramCache()
        {
            string name = cbDiagram.Text;
            if (diagCache.Keys.Contains(name))
            {
                diagCache[name].Scale = cbScale.Text;
                diagCache[name].Length = tbLength.Text;
                diagCache[name].Beam = tbBeam.Text;
                diagCache[name].Height = tbHeight.Text;
                diagCache[name].Draught = tbDraught.Text;
                diagCache[name].RefLine = tbRefLine.Text;
                diagCache[name].Padding = tbPadding.Text;
                diagCache[name].Frames = csFramePositionHandler.ParseCache();
                diagCache[name].drawDraught = cbDraught.Checked;
                diagCache[name].drawRefline = cbRefLine.Checked;
                diagCache[name].drawPadding = cbPadding.Checked;
                diagCache[name].drawBaseline = cbDrawBaseline.Checked;
            }
            else
            {
                diagCache.Add(name, new DiagramCache
                {
                    Scale = cbScale.Text,
                    Length = tbLength.Text,
                    Beam = tbBeam.Text,
                    Height = tbHeight.Text,
                    Draught = tbDraught.Text,
                    RefLine = tbRefLine.Text,
                    Padding = tbPadding.Text,
                    Frames = csFramePositionHandler.ParseCache(),
                    drawDraught = cbDraught.Checked,
                    drawRefline = cbRefLine.Checked,
                    drawPadding = cbPadding.Checked,
                    drawBaseline = cbDrawBaseline.Checked,
                });
            }

            csLogger.log("Diagram saved to cache");
        }

        /// <summary>
        /// ShowDialog blocks until the project dialog closes. The Load handler then runs again to
        /// refresh the project label, which also rebuilds the lists and reloads every field from
        /// settings, discarding unsaved edits.
        /// </summary>
        private void btnChangeProj_Click(object sender, EventArgs e)
        {
            FormSelectProject formSelectProject = new FormSelectProject();
            formSelectProject.TopMost = true;
            formSelectProject.BringToFront();
            formSelectProject.ShowDialog();
            GetScaleDiagramForm_Load(null,null);
            // Recomputes the shared file path after the project change, so later uses of
            // CmdMake2dAuto.filePath follow the newly chosen project.
            CmdMake2dAuto.filePath = CmdMake2dAuto.getFilePath();
        }

        /// <summary>
        /// Runs on every activation, keeping the form above other windows each time it regains
        /// focus.
        /// </summary>
        private void GetScaleDiagramForm_Activated(object sender, EventArgs e)
        {
            TopMost = true;
            this.BringToFront();
        }
    }
}
