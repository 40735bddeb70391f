/*
 * Shows the steeler projects in a list and returns the picked project's ID through the static
 * selRecID, which the caller reads after the form closes. Each Load resets it to -1 and rebinds
 * the list, so a reopened or reused form never returns an earlier pick.
 */
using System;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;

namespace LanneTo
{
    /// <summary>
    /// Picks one of the company's projects in the steeler database; selRecID is its ID, or -1
    /// when the form closes without a pick.
    /// </summary>
    public class FormSelectProjectFromValvivelSteeler : FormBase
    {
        internal static int selRecID = -1;
        private readonly ListBox lbProjects = new ListBox { Name = "lbProjects", Location = new System.Drawing.Point(12, 12), Size = new System.Drawing.Size(256, 160) };
        private readonly Button btnSelect = new Button { Name = "btnSelect", Text = "Select", Location = new System.Drawing.Point(100, 180) };

        public FormSelectProjectFromValvivelSteeler()
        {
            Controls.Add(lbProjects);
            Controls.Add(btnSelect);
            btnSelect.Click += btnSelect_Click;
            ClientSize = new System.Drawing.Size(280, 215);
            Text = "Select Project From ValvivelSteeler";
            Load += (sender, e) =>
            {
                selRecID = -1;
                lbProjects.DataSource = repoSteelerProject.GetRecords();
                lbProjects.DisplayMember = "ProjectName";
                lbProjects.ValueMember = "ID";
            };
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Closing the form without a selection, or with the window's own close box, leaves
            // selRecID at the -1 set on Load.
            if (lbProjects.SelectedItem is ProjectList p)
                selRecID = p.ID;
            Close();
        }
    }
}
