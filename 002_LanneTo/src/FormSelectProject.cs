/*
 * Binds the company's projects to a drop-down that shows UiName. On Select it copies the chosen
 * project, its shipyard, its main dimensions and its frame positions into the settings, saves
 * them, logs the choice and closes.
 */
using System;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;
using LanneTo.Properties;

namespace LanneTo
{
    /// <summary>
    /// Lists the company's projects; the picked project is stored in the same settings that
    /// FormCreateProject writes for a new project.
    /// </summary>
    public class FormSelectProject : FormBase
    {
        private ComboBox cbProject;
        private Button btnSelect;

        public FormSelectProject()
        {
            cbProject = new ComboBox { Name = "cbProject", DropDownStyle = ComboBoxStyle.DropDownList, Location = new System.Drawing.Point(20, 20), Width = 240 };
            btnSelect = new Button { Name = "btnSelect", Text = "Select", Location = new System.Drawing.Point(100, 60) };
            btnSelect.Click += btnSelect_Click;
            Controls.Add(cbProject);
            Controls.Add(btnSelect);
            ClientSize = new System.Drawing.Size(280, 100);
            Text = "Select Project";
            Load += FormSelectProject_Load;
        }

        private void FormSelectProject_Load(object sender, EventArgs e)
        {
            // With DataSource set, each item is the DraftingProject object itself, which
            // btnSelect_Click reads through SelectedItem.
            cbProject.DataSource = repoProject.getCompanyProjects();
            cbProject.DisplayMember = "UiName";
            cbProject.ValueMember = "ID";
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // The pattern check also catches a null SelectedItem, as when the company has no
            // projects.
            if (!(cbProject.SelectedItem is DraftingProject p))
            {
                csLogger.msgBox("Please select a project!");
                return;
            }
            // projectDbID is the key FormEditProject uses to load its row.
            Settings.Default.projectUiName = p.UiName;
            Settings.Default.projectDbID = p.ID;
            Settings.Default.projectName = p.Name;
            Settings.Default.projectServerID = p.ServerID;
            DraftingShipyard shipyard = repoShipyard.getShipyard(p.ShipyardID);
            // When no shipyard is found, the shipyard settings keep their earlier values.
            if (shipyard != null)
            {
                Settings.Default.shipyardUiName = shipyard.UiName;
                Settings.Default.shipyardServerID = shipyard.ServerID;
                Settings.Default.shipyardName = shipyard.Name;
            }
            Settings.Default.Length = p.Length.Value;
            Settings.Default.Beam = p.Beam.Value;
            Settings.Default.Draught = p.Draught.Value;
            // Frame positions are stored as one string that repoFrame builds from the project's
            // ID.
            Settings.Default.framePositions = repoFrame.GetPositionString(p.ID);
            Settings.Default.zMin = p.zMin.Value;
            Settings.Default.Save();
            csLogger.log(p.UiName + " selected as project.");
            Close();
        }
    }
}
