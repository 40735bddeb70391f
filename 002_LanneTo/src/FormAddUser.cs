/*
 * Both buttons hand the whole form to RWProjectUsers: Add calls setUsers2AllProjects and Delete
 * calls deleteInAllProjectUser.
 */
using System;
using System.Windows.Forms;
using LanneTo.DataAccessLayer;

namespace LanneTo
{
    public partial class FormAddUser : FormBase
    {
        public FormAddUser()
        {
            InitializeComponent();

            this.Text = "Add User";
        }

        /// <summary>
        /// Wired to the Add button in the designer code despite its name.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Logic.Transfers.RWProjectUsers.setUsers2AllProjects(this);
        }

        private void btDelete_Click(object sender, EventArgs e)
        {
            Logic.Transfers.RWProjectUsers.deleteInAllProjectUser(this);
        }
    }
}
