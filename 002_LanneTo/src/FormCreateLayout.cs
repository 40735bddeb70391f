/*
 * Collects a layout's sheet data on a form preset from the user's last choices. Load reads the
 * company's drawing types once; their distinct parent names fill Category, and choosing a category
 * refills Drawing from that list. Create checks paper and orientation and stores the texts in the
 * static paperData. It then saves the choices as the next defaults and passes the data to
 * CmdCreateLayout.CreateLayout, closing only when that returns true.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;
using LanneTo.Properties;

namespace LanneTo
{
    /// <summary>
    /// Collects the sheet of a new layout: standard, paper, orientation, drawing type of the
    /// company, drawing number and scale; the drawn-by user, project and date come from the
    /// settings. Create builds the layout with CmdCreateLayout.CreateLayout.
    /// </summary>
    public class FormCreateLayout : FormBase
    {
        /// <summary>
        /// The texts of a sheet; orientation is the template key word, YATAY or DİKEY.
        /// </summary>
        public class PaperData
        {
            public string date, drawnBy, paper, standard, drawing, dwgNo, orientation, project, scale;
        }

        internal static PaperData paperData;

        private readonly TextBox tbStandard = new TextBox { Name = "tbStandard" }, tbDwgNo = new TextBox { Name = "tbDwgNo" };
        private readonly ComboBox cbPaper = new ComboBox { Name = "cbPaper", DropDownStyle = ComboBoxStyle.DropDownList },
            cbOrientation = new ComboBox { Name = "cbOrientation", DropDownStyle = ComboBoxStyle.DropDownList },
            cbCategory = new ComboBox { Name = "cbCategory", DropDownStyle = ComboBoxStyle.DropDownList },
            cbDrawing = new ComboBox { Name = "cbDrawing", DropDownStyle = ComboBoxStyle.DropDownList },
            cbScale = new ComboBox { Name = "cbScale", DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button btnCreate = new Button { Name = "btnCreate", Text = "Create" };
        private System.Collections.Generic.List<DrawingType> drawingTypes;

        public FormCreateLayout()
        {
            var labels = new[] { "Standard", "Paper", "Orientation", "Category", "Drawing", "Drawing No", "Scale" };
            var inputs = new Control[] { tbStandard, cbPaper, cbOrientation, cbCategory, cbDrawing, tbDwgNo, cbScale };
            // Rows are 28 pixels apart, and each label sits 3 pixels lower than its input so the
            // texts line up; row 2 puts its label at y 71 and its box at y 68.
            for (int i = 0; i < inputs.Length; i++)
            {
                Controls.Add(new Label { Text = labels[i], Location = new System.Drawing.Point(12, 15 + 28 * i), Width = 80 });
                inputs[i].Location = new System.Drawing.Point(100, 12 + 28 * i);
                inputs[i].Width = 220;
                Controls.Add(inputs[i]);
            }
            btnCreate.Location = new System.Drawing.Point(100, 15 + 28 * inputs.Length);
            btnCreate.Click += btnCreate_Click;
            Controls.Add(btnCreate);
            ClientSize = new System.Drawing.Size(340, 60 + 28 * inputs.Length);
            Text = "Create Layout";
            Load += FormCreateLayout_Load;
            cbCategory.SelectedIndexChanged += (sender, e) => fillDrawings();
        }

        private void FormCreateLayout_Load(object sender, EventArgs e)
        {
            tbStandard.Text = Settings.Default.layoutStandard;
            cbPaper.Items.AddRange(new object[] { "A0", "A1", "A2", "A3", "A4" });
            cbPaper.SelectedItem = Settings.Default.layoutPaper;
            cbOrientation.Items.AddRange(new object[] { "Horizontal", "Vertical" });
            cbOrientation.SelectedItem = Settings.Default.layoutOrientation;
            // Split on '-' and prefixed with 1/, so "10-20-50" gives 1/10, 1/20 and 1/50; the
            // saved Scale is preselected only when it matches one of these texts exactly.
            cbScale.Items.AddRange(Settings.Default.LayoutScaleList.Split('-').Select(r => "1/" + r).ToArray());
            cbScale.SelectedItem = Settings.Default.Scale;

            // Must come before the category is selected, because setting SelectedItem raises
            // SelectedIndexChanged, whose handler calls fillDrawings on this list.
            drawingTypes = repoDrawingType.getCompanyRecs();
            cbCategory.Items.AddRange(drawingTypes.Select(r => r.ParentName).Distinct().ToArray());
            cbCategory.SelectedItem = Settings.Default.layoutCategory;
            // Called again because a saved category that is not in the list selects nothing and
            // raises no change event; when it does match, the drawings are only cleared and
            // refilled.
            fillDrawings();
            // Set only after the drawings are filled, since a saved drawing can match only an item
            // already in the list.
            cbDrawing.SelectedItem = Settings.Default.layoutDrawing;
        }

        private void fillDrawings()
        {
            cbDrawing.Items.Clear();
            cbDrawing.Items.AddRange(drawingTypes.Where(r => r.ParentName == cbCategory.Text).Select(r => r.Name).ToArray());
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Only paper and orientation are required; standard, drawing, drawing number and scale
            // may be empty and are passed on as empty texts.
            if (cbPaper.Text == "" || cbOrientation.Text == "")
            {
                csLogger.msgBox("Please select paper and orientation!");
                return;
            }
            // The date is day.month.four-digit year from the local clock, and "Vertical" maps to
            // DİKEY while any other orientation maps to YATAY.
            paperData = new PaperData
            {
                date = DateTime.Now.ToString("dd.MM.yyyy"),
                drawnBy = Settings.Default.username,
                paper = cbPaper.Text,
                standard = tbStandard.Text,
                drawing = cbDrawing.Text,
                dwgNo = tbDwgNo.Text,
                orientation = cbOrientation.Text == "Vertical" ? "DİKEY" : "YATAY",
                project = Settings.Default.projectUiName,
                scale = cbScale.Text
            };
            // Saved before the layout is built, so these choices stay as defaults even when
            // creation fails.
            Settings.Default.layoutStandard = tbStandard.Text;
            Settings.Default.layoutPaper = cbPaper.Text;
            Settings.Default.layoutOrientation = cbOrientation.Text;
            Settings.Default.layoutCategory = cbCategory.Text;
            Settings.Default.layoutDrawing = cbDrawing.Text;
            Settings.Default.Save();

            // On false the form stays open with its inputs for another try.
            if (CmdCreateLayout.CreateLayout(paperData))
                Close();
        }
    }
}
