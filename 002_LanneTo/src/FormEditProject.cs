/*
 * Loads the project named by the saved projectDbID into text boxes. On Save it checks the inputs,
 * writes them to that row in a fresh context and copies them to the settings. Without a selected
 * project the form closes as it loads. Numbers are shown and parsed with the invariant culture, so
 * the decimal point is '.' whatever the user's locale.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;
using LanneTo.Properties;

namespace LanneTo
{
    /// <summary>
    /// Edits the selected project's row: name and main dimensions. The settings of the selected
    /// project follow the saved values.
    /// </summary>
    public class FormEditProject : FormBase
    {
        private readonly TextBox tbName = new TextBox { Name = "tbName" }, tbLength = new TextBox { Name = "tbLength" }, tbBeam = new TextBox { Name = "tbBeam" },
            tbDraught = new TextBox { Name = "tbDraught" }, tbMastori = new TextBox { Name = "tbMastori" }, tbZmin = new TextBox { Name = "tbZmin" };
        private readonly Button btnSave = new Button { Name = "btnSave", Text = "Save" };
        private DraftingProject project;

        public FormEditProject()
        {
            var labels = new[] { "Name", "Length (mm)", "Beam (mm)", "Draught (mm)", "Midship", "zMin" };
            var boxes = new[] { tbName, tbLength, tbBeam, tbDraught, tbMastori, tbZmin };
            // Uses the same row grid as the layout form: 28 pixels a row, with labels 3 pixels
            // lower than their boxes.
            for (int i = 0; i < boxes.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new System.Drawing.Point(12, 15 + 28 * i), Width = 90 });
                boxes[i].Location = new System.Drawing.Point(110, 12 + 28 * i);
                boxes[i].Width = 150;
                Controls.Add(boxes[i]);
            }
            btnSave.Location = new System.Drawing.Point(110, 15 + 28 * boxes.Length);
            btnSave.Click += btnSave_Click;
            Controls.Add(btnSave);
            ClientSize = new System.Drawing.Size(280, 60 + 28 * boxes.Length);
            Text = "Edit Project";
            Load += FormEditProject_Load;
        }

        private void FormEditProject_Load(object sender, EventArgs e)
        {
            project = repoProject.getProjectRec(Settings.Default.projectDbID);
            if (project == null)
            {
                csLogger.msgBox("Please select a project with ndSelectProject command!");
                Close();
                return;
            }
            tbName.Text = project.UiName;
            // Invariant formatting matches tryNumber's parsing, so an unedited 24.5 is read back
            // as 24.5.
            tbLength.Text = Convert.ToString(project.Length, CultureInfo.InvariantCulture);
            tbBeam.Text = Convert.ToString(project.Beam, CultureInfo.InvariantCulture);
            tbDraught.Text = Convert.ToString(project.Draught, CultureInfo.InvariantCulture);
            tbMastori.Text = Convert.ToString(project.Mastori, CultureInfo.InvariantCulture);
            tbZmin.Text = Convert.ToString(project.zMin, CultureInfo.InvariantCulture);
        }

        private static bool tryNumber(TextBox box, string name, out double value)
        {
            // NumberStyles.Float accepts surrounding spaces, a sign, a decimal point and an
            // exponent but no group separator, so "1,200" is refused.
            if (double.TryParse(box.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return true;
            csLogger.msgBox("Please enter valid " + name + "!");
            return false;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (tbName.Text == "")
            {
                csLogger.msgBox("Please enter name!");
                return;
            }
            // The || chain stops at the first bad field, so only one message is shown and the
            // later boxes are not checked.
            if (!tryNumber(tbLength, "length", out double length) || !tryNumber(tbBeam, "beam", out double beam) || !tryNumber(tbDraught, "draught", out double draught)
                || !tryNumber(tbMastori, "midship value", out double mastori) || !tryNumber(tbZmin, "zMin value", out double zMin))
                return;
            using (var db = new draftingEntities())
            {
                // The row is fetched by ID in this context so that this context's SaveChanges
                // writes the edits.
                DraftingProject p = db.DraftingProject.Find(project.ID);
                p.UiName = tbName.Text;
                p.Name = tbName.Text.Replace(" ", "_");
                p.Length = length;
                p.Beam = beam;
                p.Draught = draught;
                // Midship and zMin are stored as whole numbers; Convert.ToInt32 rounds to the
                // nearest even integer, so 2.5 becomes 2 and 3.5 becomes 4.
                p.Mastori = Convert.ToInt32(mastori);
                p.zMin = Convert.ToInt32(zMin);
                db.SaveChanges();

                // Reached only after SaveChanges returns, so the settings change only when the row
                // was written; zMin is taken from the rounded stored value.
                Settings.Default.projectUiName = p.UiName;
                Settings.Default.projectName = p.Name;
                Settings.Default.Length = length;
                Settings.Default.Beam = beam;
                Settings.Default.Draught = draught;
                Settings.Default.zMin = p.zMin.Value;
                Settings.Default.Save();
            }
            csLogger.msgBox("Project updated successfully");
            Close();
        }
    }
}
