/*
 * Collects a new project's name, main dimensions and frame table, then saves the project to the
 * drafting database and copies its values into the application settings. Frames are built by
 * chaining sequences: GetFrameSequenceObject validates each new sequence, btnAddFRSeq_Click
 * appends it to lvSequence, and UpdateFrameList regenerates every row of lvFrame from all the
 * sequences. Frames can also be loaded from a record picked in a selection dialog, which fills
 * lvFrame directly and disables the frame group. While any sequence exists, the handlers for first
 * number, first position and both direction options reject changes, because the frames already
 * derived from them would no longer match. btnCreate_Click runs ControlValues before it parses
 * anything, so the unguarded double.Parse calls inside it only see text that has already been
 * validated.
 */
using Microsoft.Win32;
using LanneTo.DataAccessLayer;
using LanneTo.Logic;
using LanneTo.Logic.Extensions;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using LanneTo.View.Forms;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace LanneTo
{
    public partial class FormCreateProject : Form
    {
        public FormCreateProject()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void FormCreateProject_Load(object sender, EventArgs e)
        {
            // Only CompanyID 0 shows and fills the shipyard picker, and btnCreate_Click reads the
            // shipyard from it only in that case. Every other company gets the fixed shipyard ID
            // set there.
            if (csDbConfig.CompanyID == 0)
            {
                label2.Visible = true;
                cbShipyard.Visible = true;
                FillComboboxes();
            }
        }
        private void FillComboboxes()
        {
            // ValueMember "ID" makes SelectedValue the shipyard ID that btnCreate_Click converts
            // to an int.
            cbShipyard.DataSource = repoShipyard.getCompanyShipyards();
            cbShipyard.DisplayMember = "UiName";
            cbShipyard.ValueMember = "ID";
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // This runs before validation, so it runs even when ControlValues rejects the input.
            repoDrawingSystem.ControlDefaults();

            // ControlValues checks the same text boxes parsed below. double.Parse with a format
            // provider uses Float | AllowThousands, which matches the styles TryParse accepts
            // there.
            if (!ControlValues()) return;

            List<csFrame> fr = GetFrameObjects();

            int projectRecID;
            using (var db = new draftingEntities())
            {
                int serverID = -1;
                // Name gets underscores for spaces while UiName keeps the typed text, for example
                // "Hull A" becomes "Hull_A".
                var projectName = tbName.Text.Replace(" ", "_");
                int? blockCount = null;
                int shipyardId = 2008;
                if (csDbConfig.CompanyID == 0)
                    shipyardId = Convert.ToInt32(cbShipyard.SelectedValue);
                // Convert.ToInt32 rounds midship and zMin to the nearest integer, with ties going
                // to even: 12.5 gives 12 and 13.5 gives 14.
                DraftingProject dp = db.DraftingProject.Add(new DraftingProject
                {
                    Name = projectName,
                    ServerID = serverID,
                    UiName = tbName.Text,
                    ShipyardID = shipyardId,
                    Length = double.Parse(tbLength.Text, CultureInfo.InvariantCulture),
                    Beam = double.Parse(tbBeam.Text, CultureInfo.InvariantCulture),
                    Draught = double.Parse(tbDraught.Text, CultureInfo.InvariantCulture),
                    Mastori = Convert.ToInt32(double.Parse(tbMastori.Text, CultureInfo.InvariantCulture)),
                    BlockCount = blockCount,
                    AddedBy = csDbConfig.CompanyID,
                    zMin = Convert.ToInt32(double.Parse(tbZmin.Text, CultureInfo.InvariantCulture))
                });
                
                // SaveChanges fills dp.ID, which is read next and used for every later settings
                // write and repository call.
                db.SaveChanges();

                projectRecID = Convert.ToInt32(dp.ID);

                Settings.Default.projectUiName = tbName.Text;
                Settings.Default.projectDbID = projectRecID;
                Settings.Default.Save();

                // The shipyard is looked up by the same ID stored on the project, whether it came
                // from the picker or the fixed value.
                DraftingShipyard selectedShipyard = db.DraftingShipyard.Where(r => r.ID == shipyardId).FirstOrDefault();

                // Shipyard settings are written only when the picker was shown.
                if (csDbConfig.CompanyID == 0)
                {
                    Settings.Default.shipyardUiName = cbShipyard.Text;
                    Settings.Default.shipyardServerID = selectedShipyard.ServerID;
                    Settings.Default.Save();
                }

                // The project is read back by the new ID. AddedBy was set to the same CompanyID on
                // insert, so the filter matches the record just saved.
                DraftingProject cproject = db.DraftingProject.Where(r => r.ID == projectRecID && r.AddedBy == csDbConfig.CompanyID).FirstOrDefault();

                Settings.Default.projectName = cproject.Name;
                Settings.Default.projectServerID = cproject.ServerID;
                Settings.Default.Save();

                if (csDbConfig.CompanyID == 0)
                {
                    if (selectedShipyard != null)
                    {
                        Settings.Default.shipyardName = selectedShipyard.Name;
                        Settings.Default.Save();
                    }
                    else
                    {
                        Settings.Default.shipyardName = "";
                        Settings.Default.Save();
                    }
                }
                // These nullable columns were all assigned on insert, so .Value reads the values
                // just stored.
                Settings.Default.Length = cproject.Length.Value;
                Settings.Default.Beam = cproject.Beam.Value;
                Settings.Default.Draught = cproject.Draught.Value;
                Settings.Default.framePositions = csFramePositionHandler.getFramePositionsString(fr);
                Settings.Default.zMin = cproject.zMin.Value;
                Settings.Default.Save();
            }
            // These calls run after the context is disposed and use only the saved project ID.
            repoFrame.Create(fr, projectRecID);
            // The same 17 type IDs, 0 through 16, are registered once for each of the last
            // arguments 0 to 3, which gives 68 combinations per project.
            repoDiagramPartType.updateDiagramTypes(new List<int>{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16}, projectRecID, 0);
            repoDiagramPartType.updateDiagramTypes(new List<int>{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16}, projectRecID, 1);
            repoDiagramPartType.updateDiagramTypes(new List<int>{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16}, projectRecID, 2);
            repoDiagramPartType.updateDiagramTypes(new List<int>{0,1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16}, projectRecID, 3);
            csLogger.msgBox("Project created and selected successfully");
            Close();
        }

        /// <summary>
        /// Reads lvFrame back into frame objects. The number column loses its "FR" prefix, so
        /// "FR12" becomes 12, and the position column is taken as is.
        /// </summary>
        private List<csFrame> GetFrameObjects()
        {
            List<csFrame> lst = new List<csFrame>();

            for (int i = 0; i < lvFrame.Items.Count; i++)
            {
                double fNum = lvFrame.Items[i].SubItems[0].Text.Replace("FR", "").ToNum();
                double pos = lvFrame.Items[i].SubItems[1].Text.ToNum();
                lst.Add(new csFrame { NumberV2 = fNum, Position = pos });
            }
            return lst;
        }

        /// <summary>
        /// The checks run in order and stop at the first failure, which shows a message and returns
        /// false. The shipyard is checked only for CompanyID 0. Length, beam and draught use
        /// TryParse, so "1,000.5" is accepted. Midship and zMin are checked by parsing inside try.
        /// The frame list must have at least one row.
        /// </summary>
        private bool ControlValues()
        {
            double parsed;
            if (csDbConfig.CompanyID == 0)
                if (cbShipyard.Text == "" || cbShipyard.SelectedValue == null)
                {
                    csLogger.msgBox("Please select shipyard!");
                    return false;
                }
            if (tbName.Text == "")
            {
                csLogger.msgBox("Please enter name!");
                return false;
            }
            else if (!double.TryParse(tbLength.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
            {
                csLogger.msgBox("Please enter valid length!");
                return false;
            }
            else if (!double.TryParse(tbBeam.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
            {
                csLogger.msgBox("Please enter valid beam!");
                return false;
            }
            else if (!double.TryParse(tbDraught.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out parsed))
            {
                csLogger.msgBox("Please enter valid draught!");
                return false;
            }
            else
            {
                try
                {
                    Double.Parse(tbMastori.Text, CultureInfo.InvariantCulture);
                }
                catch
                {
                    csLogger.msgBox("Please enter valid midship value!");
                    return false;
                }
            }
            if (lvFrame.Items.Count == 0)
            {
                csLogger.msgBox("Please enter frame positions for the project!");
                return false;
            }
            try
            {
                Double.Parse(tbZmin.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.msgBox("Please enter valid zMin value!");
                return false;
            }
            return true;
        }

        private void tbServerID_TextChanged(object sender, EventArgs e)
        { }

        /// <summary>
        /// After a valid add, the next sequence starts at this one's end, so consecutive sequences
        /// share a boundary frame number.
        /// </summary>
        private void btnAddFRSeq_Click(object sender, EventArgs e)
        {
            csFrameSequence frS = GetFrameSequenceObject();
            if (!frS.isValid)
                return;

            lvSequence.Items.Add(new ListViewItem(new string[] { frS.startFrameNumber.ToStr(), frS.endFrameNumber.ToStr(), frS.spacing.ToStr(), frS.Step.ToStr() }));
            UpdateFrameList();
            tbFRSeqStart.Text = tbFRSeqEnd.Text;
            tbFRSeqEnd.Text = "";
            tbFRSeqSpacing.Text = "";
        }

        /// <summary>
        /// Rebuilds lvFrame from the start for every sequence. Example: first position 0 and
        /// sequence 0→10, spacing 700, step 1 give val = 10 and pieces 0..10, which is FR0..FR10 at
        /// 0..7000, and frPoint becomes 7000. A second sequence 10→20 with spacing 600 starts at
        /// piece 1 and FR11, which gives 7600..13000, so the shared FR10 is not listed twice.
        /// </summary>
        private void UpdateFrameList()
        {
            // GetFrameSequenceObject checks this text before any sequence is added, and while
            // sequences exist tbFirstFRPosition_TextChanged reverts edits.
            double frPoint = double.Parse(tbFirstFRPosition.Text, CultureInfo.InvariantCulture);
            lvFrame.Items.Clear();
            for (int i = 0; i < lvSequence.Items.Count; i++)
            {
                double frStart = lvSequence.Items[i].SubItems[0].Text.ToNum();
                double frEnd = lvSequence.Items[i].SubItems[1].Text.ToNum();
                double spacing = double.Parse(lvSequence.Items[i].SubItems[2].Text, CultureInfo.InvariantCulture);
                double frStep = lvSequence.Items[i].SubItems[3].Text.ToNum();

                // The position direction flips the sign of spacing, so frames run toward lower
                // positions. The frame number direction is applied separately below.
                if (rbFrPositionIncNeg.Checked)
                    spacing = -spacing;

                double piece = 0;

                // The span is taken as an absolute value and rounded to the nearest integer. For
                // span 10 and step 3, 3.33 becomes 3, so frames at 0, 3, 6 and 9 are produced and
                // frPoint advances by three spacings.
                int val = Convert.ToInt32(Math.Abs(frEnd - frStart) / frStep);
                double frameNumber = frStart;
                if (i != 0)
                {
                    piece = 1;
                    if (rbFrNumIncPos.Checked)
                        frameNumber = frameNumber + frStep;
                    else
                        frameNumber = frameNumber - frStep;
                }
                while (piece <= val)
                {
                    lvFrame.Items.Add(new ListViewItem(new string[] { "FR" + (frameNumber).ToStr(), (frPoint + spacing * piece).ToStr() }));
                    if (rbFrNumIncPos.Checked)
                        frameNumber = frameNumber + frStep;
                    else
                        frameNumber = frameNumber - frStep;
                    piece++;
                }
                // The next sequence continues from the last generated position of this one.
                frPoint = frPoint + spacing * val;
            }
        }

        /// <summary>
        /// Every failed check shows a message and returns the object built at the top without
        /// setting isValid. Only the object built at the end sets isValid to true.
        /// </summary>
        private csFrameSequence GetFrameSequenceObject()
        {
            csFrameSequence fS = new csFrameSequence();

            double firstPos;
            if (!double.TryParse(tbFirstFRPosition.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out firstPos))
            {
                csLogger.msgBox("Please enter valid first frame position!");
                return fS;
            }

            double frStart;
            try
            {
                // ToNum can signal bad input either by returning NaN or by throwing, and both are
                // treated as invalid.
                frStart = tbFRSeqStart.Text.ToNum();
                if (double.IsNaN(frStart))
                {
                    csLogger.msgBox("Please enter valid frame start number for the sequence!");
                    return fS;
                }
            }
            catch
            {
                csLogger.msgBox("Please enter valid frame start number for the sequence!");
                return fS;
            }

            double frEnd;
            try
            {
                frEnd = tbFRSeqEnd.Text.ToNum();
                if (double.IsNaN(frEnd))
                {
                    csLogger.msgBox("Please enter valid frame end number for the sequence!");
                    return fS;
                }
            }
            catch
            {
                csLogger.msgBox("Please enter valid frame end number for the sequence!");
                return fS;
            }

            double frStep;
            try
            {
                frStep = tbFrameNumberStep.Text.ToNum();
                // A zero step is rejected because UpdateFrameList divides the span by it to count
                // frames.
                if (double.IsNaN(frStep) || frStep == 0)
                {
                    csLogger.msgBox("Please enter valid frame number step for the sequence!");
                    return fS;
                }
            }
            catch
            {
                csLogger.msgBox("Please enter valid frame number step for the sequence!");
                return fS;
            }

            double spacing;
            try
            {
                spacing = Double.Parse(tbFRSeqSpacing.Text, CultureInfo.InvariantCulture);
            }
            catch
            {
                csLogger.msgBox("Please enter valid frame spacing value for the sequence!");
                return fS;
            }
            // The end must lie beyond the start in the chosen number direction. With positive
            // direction, 10→5 is rejected. With negative direction, 10→15 is rejected.
            if (rbFrNumIncPos.Checked)
            {
                if (frEnd <= frStart)
                {
                    csLogger.msgBox("Since positive incrementation selected for the frame numbers, End frame number must be greater than start frame number!");
                    return fS;
                }
            }
            else
                if (frEnd >= frStart)
            {
                csLogger.msgBox("Since negative incrementation selected for the frame numbers, End frame number must be lesser than start frame number!");
                return fS;
            }

            fS = new csFrameSequence { isValid = true, startFrameNumber = frStart, endFrameNumber = frEnd, spacing = spacing, Step = frStep };
            return fS;
        }

        /// <summary>
        /// Resets to an empty table. The next sequence starts again at the first frame number.
        /// </summary>
        private void btnCleanSeqs_Click(object sender, EventArgs e)
        {
            lvFrame.Items.Clear();
            lvSequence.Items.Clear();
            tbFRSeqStart.Text = tbFirstFRNum.Text;
        }

        /// <summary>
        /// While sequences exist, the edit is undone by restoring the first sequence's start. The
        /// handler is detached around the restore so that setting Text does not raise this message
        /// a second time.
        /// </summary>
        private void tbFirstFRNum_TextChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.msgBox("Please clean sequences first!");
                tbFirstFRNum.TextChanged -= tbFirstFRNum_TextChanged;
                tbFirstFRNum.Text = lvSequence.Items[0].SubItems[0].Text;
                tbFirstFRNum.TextChanged += tbFirstFRNum_TextChanged;
            }
            else
            {
                tbFRSeqStart.Text = tbFirstFRNum.Text;
            }
        }

        /// <summary>
        /// Changing the number direction would invalidate frames already generated, so the change
        /// is refused while sequences exist.
        /// </summary>
        private void rbFrNumIncPos_CheckedChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.msgBox("Please clean sequences first!");
                rbFrNumIncPos.CheckedChanged -= rbFrNumIncPos_CheckedChanged;
                // Both buttons are set by hand to undo the user's choice while the handler is
                // detached. This stops the reversal from running the check again.
                rbFrNumIncPos.Checked = !rbFrNumIncPos.Checked;
                rbFrNumIncNeg.Checked = !rbFrNumIncPos.Checked;
                rbFrNumIncPos.CheckedChanged += rbFrNumIncPos_CheckedChanged;
            }
        }

        /// <summary>
        /// Applies the same refusal as the number direction to the position direction. The handler
        /// is detached while both buttons are set back.
        /// </summary>
        private void rbFrPositionIncPos_CheckedChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.msgBox("Please clean sequences first!");
                rbFrPositionIncPos.CheckedChanged -= rbFrPositionIncPos_CheckedChanged;
                rbFrPositionIncPos.Checked = !rbFrPositionIncPos.Checked;
                rbFrPositionIncNeg.Checked = !rbFrPositionIncPos.Checked;
                rbFrPositionIncPos.CheckedChanged += rbFrPositionIncPos_CheckedChanged;
            }
        }

        /// <summary>
        /// Restores the first frame's position from row 0 of lvFrame, with the handler detached so
        /// the restore does not loop back here.
        /// </summary>
        private void tbFirstFRPosition_TextChanged(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count != 0)
            {
                csLogger.msgBox("Please clean sequences first!");
                tbFirstFRPosition.TextChanged -= tbFirstFRPosition_TextChanged;
                tbFirstFRPosition.Text = lvFrame.Items[0].SubItems[1].Text;
                tbFirstFRPosition.TextChanged += tbFirstFRPosition_TextChanged;
            }
        }

        /// <summary>
        /// The dialog reports its choice through the static selRecID, and -1 means nothing was
        /// picked.
        /// </summary>
        private void btnSelFromSteeler_Click(object sender, EventArgs e)
        {
            FormSelectProjectFromValvivelSteeler f = new FormSelectProjectFromValvivelSteeler();
            f.BringToFront();
            f.TopMost = true;
            f.ShowDialog();
            if (FormSelectProjectFromValvivelSteeler.selRecID ==  -1)
                return;
            // The form is disabled while loading and re-enabled in finally. Any exception is
            // swallowed, so the fields filled before it keep their new values.
            try
            {
                {
                    Enabled = false;
                    var p = repoSteelerProject.GetRecord(FormSelectProjectFromValvivelSteeler.selRecID);
                    tbName.Text = p.ProjectName;
                    // Length, beam and draught are multiplied by 1000 before they fill the mm text
                    // boxes. Midship is copied unscaled.
                    tbLength.Text = (p.Lenght * 1000).ToString(CultureInfo.InvariantCulture);
                    tbBeam.Text = (p.Beam * 1000).ToString(CultureInfo.InvariantCulture);
                    tbDraught.Text = (p.Draught * 1000).ToString(CultureInfo.InvariantCulture);
                    tbMastori.Text = p.Mastori.ToString(CultureInfo.InvariantCulture);

                    var frL = repoSteelerFrame.GetRecords(FormSelectProjectFromValvivelSteeler.selRecID);
                    lvFrame.Items.Clear();

                    foreach (var fr in frL)
                    {
                        // NumberV2 is preferred, and Number is used when it is null.
                        double frNum = fr.NumberV2 == null ? fr.Number : fr.NumberV2.Value;

                        lvFrame.Items.Add(new ListViewItem(new string[] { "FR" + frNum.ToStr(), fr.Position.ToString(CultureInfo.InvariantCulture) }));
                    }
                    // Last() throws on an empty frame list, and the empty catch absorbs that.
                    var frend = frL.Last();

                    tbFRSeqStart.Text =  frend.NumberV2 == null ? frend.Number.ToStr() : frend.NumberV2.Value.ToStr();
                    tbFRSeqEnd.Text = "";
                    tbFRSeqSpacing.Text = "";
                    // The frame group is disabled, so loaded frames cannot be mixed with
                    // sequences. lvSequence stays empty in this path.
                    grFrameManagement.Enabled = false;
                }
            }
            catch { }
            finally
            {
                Enabled = true;
            }
        }

        /// <summary>
        /// Removes the newest sequence and regenerates the frames. The next start becomes the end
        /// of the new last sequence, or the first frame number when none remain.
        /// </summary>
        private void btnCleanLast_Click(object sender, EventArgs e)
        {
            if (lvSequence.Items.Count == 0)
                return;
            lvSequence.Items.RemoveAt(lvSequence.Items.Count - 1);
            UpdateFrameList();
            tbFRSeqStart.Text = lvSequence.Items.Count == 0 ? tbFirstFRNum.Text : lvSequence.Items[lvSequence.Items.Count - 1].SubItems[1].Text;
            tbFRSeqEnd.Text = "";
            tbFRSeqSpacing.Text = "";
        }
    }
}
