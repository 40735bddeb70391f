/*
 * Picker for a drawing system from the current company's list. Select or a double click stores the
 * chosen Code in the static selectedSystemValue and closes the form, so callers read the result
 * afterwards. Being static, the value lasts across instances until the next pick overwrites it.
 */
using LanneTo.Properties;
using Rhino;
using Rhino.Geometry;
using System;
using System.Linq;
using System.Windows.Forms;


namespace LanneTo
{
    public partial class FormSystems : Form
    {
        internal static string selectedSystemText = "";
        internal static string selectedSystemValue = "";

        public FormSystems()
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;
        }

        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void systemsForm_Load(object sender, EventArgs e)
        {
            lbSystem.Items.Clear();
            using (var entity = new draftingEntities())
            {
                // Unlike FormSaveScene, the list is not sorted. ToList materializes it before the
                // context is disposed.
                lbSystem.DataSource = entity.DrawingSystem.Where(r=>r.AddedBy == csDbConfig.CompanyID).ToList();
                lbSystem.DisplayMember = "Name";
                lbSystem.ValueMember = "Code";
            }
        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Leaves the value empty when nothing is selected, because SelectedValue is then null;
            // selectedSystemText is never set here.
            selectedSystemValue = Convert.ToString(lbSystem.SelectedValue);
            Close();
        }

        private void systemsForm_Activated(object sender, EventArgs e)
        {
            TopMost = true;
            BringToFront();
        }

        private void lbSystem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // A double click behaves the same as the Select button.
            selectedSystemValue = Convert.ToString(lbSystem.SelectedValue);
            Close();
        }
    }
}
