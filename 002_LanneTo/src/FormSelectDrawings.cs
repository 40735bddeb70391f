using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace LanneTo
{
    /// <summary>
    /// Picks a folder and the .3dm drawings in it to update. Path is the folder with a trailing
    /// directory separator, so the caller joins it with a file name; checkedVals holds the file
    /// names and stays empty unless Update is pressed.
    /// </summary>
    public class FormSelectDrawings : FormBase
    {
        internal static string Path = "";
        internal static List<string> checkedVals = new List<string>();

        private readonly TextBox tbPath = new TextBox { Name = "tbPath", Location = new System.Drawing.Point(12, 14), Width = 260 };
        private readonly Button btnBrowse = new Button { Name = "btnBrowse", Text = "...", Location = new System.Drawing.Point(278, 12), Width = 30 };
        private readonly CheckedListBox clbDrawings = new CheckedListBox { Name = "clbDrawings", CheckOnClick = true, Location = new System.Drawing.Point(12, 44), Size = new System.Drawing.Size(296, 244) };
        private readonly Button btnUpdate = new Button { Name = "btnUpdate", Text = "Update", Location = new System.Drawing.Point(122, 296) };

        public FormSelectDrawings()
        {
            checkedVals = new List<string>();
            Controls.Add(tbPath);
            Controls.Add(btnBrowse);
            Controls.Add(clbDrawings);
            Controls.Add(btnUpdate);
            tbPath.TextChanged += (sender, e) => loadDrawings();
            btnBrowse.Click += btnBrowse_Click;
            btnUpdate.Click += btnUpdate_Click;
            ClientSize = new System.Drawing.Size(320, 332);
            Text = "Select Drawings";
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = tbPath.Text })
                if (dialog.ShowDialog() == DialogResult.OK)
                    tbPath.Text = dialog.SelectedPath;
        }

        /// <summary>
        /// Lists the folder's files ending in .3dm (in any case), sorted by name; Rhino's .3dmbak
        /// backups are left out.
        /// </summary>
        private void loadDrawings()
        {
            clbDrawings.Items.Clear();
            if (!Directory.Exists(tbPath.Text))
                return;
            clbDrawings.Items.AddRange(Directory.GetFiles(tbPath.Text)
                .Where(r => r.EndsWith(".3dm", StringComparison.OrdinalIgnoreCase))
                .Select(r => System.IO.Path.GetFileName(r)).OrderBy(r => r).ToArray());
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (clbDrawings.CheckedItems.Count == 0)
            {
                csLogger.msgBox("Please select drawings!");
                return;
            }
            Path = tbPath.Text.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar;
            checkedVals = clbDrawings.CheckedItems.Cast<string>().ToList();
            Close();
        }
    }
}
