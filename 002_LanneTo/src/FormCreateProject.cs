/*
 * Sets up the create-project form. It fills the project list used to copy tolerances from, and
 * mirrors the cached producibility choice into two radio buttons. OK hands the whole form to
 * RWProjects.saveExcelProject, and the edit button toggles a cached flag and shows its state by
 * text colour.
 */
using System;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;

namespace LanneTo
{
    public partial class FormCreateProject : FormBase
    {
        public FormCreateProject()
        {
            InitializeComponent();
            this.Text = "Create Project";

            this.allProjectList.Items.Clear();
            // The placeholder entry stays only when no projects exist; otherwise Clear removes it
            // and the list holds project names alone, so index 0 is then a real project.
            this.allProjectList.Items.Add("NO PROJECT TO COPY TOLERANCES");

            var allProjects = repoLayoutBlock.getAllProjects();

            if (allProjects.Count > 0)
            {
                this.allProjectList.Items.Clear();
                foreach (var project in allProjects)
                {
                    this.allProjectList.Items.Add(project.Name);
                }
            }

            this.allProjectList.SelectedIndex = 0;

            if (NDCache.DraftingProjectCreate_BypassProducibility == true)
            {
                this.rbBypassProducibility.Checked = true;
                this.rbCheckProducibility.Checked = false;
            }
            else
            {
                this.rbBypassProducibility.Checked = false;
                this.rbCheckProducibility.Checked = true;
            }
        }

        private void btProjectOk_Click(object sender, EventArgs e)
        {
            Logic.Transfers.RWProjects.saveExcelProject(this);
        }

        private void btProjectEdit_Click(object sender, EventArgs e)
        {
            // White text means the flag is now on, black means off.
            if (NDCache.DraftingProjectCreate_OpenEditProjectFormAfterCreate == true)
            {
                NDCache.DraftingProjectCreate_OpenEditProjectFormAfterCreate = false;
                this.btProjectEdit.ForeColor = System.Drawing.Color.Black;
            }
            else
            {
                NDCache.DraftingProjectCreate_OpenEditProjectFormAfterCreate = true;
                this.btProjectEdit.ForeColor = System.Drawing.Color.White;
            }
        }
    }
}
