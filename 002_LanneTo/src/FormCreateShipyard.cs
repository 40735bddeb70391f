/*
 * Adds one shipyard row for the configured company after checking that a name was typed, then
 * confirms and closes.
 */
using System;
using System.Windows.Forms;

namespace LanneTo
{
    /// <summary>
    /// Adds a shipyard for the configured company. As with projects, the stored Name swaps
    /// spaces for underscores while UiName keeps the text as typed.
    /// </summary>
    public class FormCreateShipyard : FormBase
    {
        private readonly TextBox tbName = new TextBox { Name = "tbName", Location = new System.Drawing.Point(60, 17), Width = 200 };
        private readonly Button btnCreate = new Button { Name = "btnCreate", Text = "Create", Location = new System.Drawing.Point(100, 55) };

        public FormCreateShipyard()
        {
            Controls.Add(new Label { Text = "Name", Location = new System.Drawing.Point(12, 20), Width = 45 });
            Controls.Add(tbName);
            Controls.Add(btnCreate);
            btnCreate.Click += btnCreate_Click;
            ClientSize = new System.Drawing.Size(280, 95);
            Text = "Create Shipyard";
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Only an empty box is rejected; a name made only of spaces passes and is stored as
            // underscores.
            if (tbName.Text == "")
            {
                csLogger.msgBox("Please enter name!");
                return;
            }
            using (var db = new draftingEntities())
            {
                // For "Blue Sea" the stored Name becomes Blue_Sea; ServerID is set to -1 and
                // AddedBy to the company ID.
                db.DraftingShipyard.Add(new DraftingShipyard
                {
                    Name = tbName.Text.Replace(" ", "_"),
                    UiName = tbName.Text,
                    ServerID = -1,
                    AddedBy = csDbConfig.CompanyID
                });
                // The row is written at once in its own context; if saving throws, no message is
                // shown and the form stays open.
                db.SaveChanges();
            }
            csLogger.msgBox("Shipyard created successfully");
            Close();
        }
    }
}
