using System.Linq;
using System.Windows.Forms;

namespace LanneTo.Logic.Transfers
{
    /// <summary>
    /// Writes the users of the company; every project of the company shares them.
    /// </summary>
    internal static class RWProjectUsers
    {
        private static string field(Form form, string name) => form.Controls.Find(name, true)[0].Text.Trim();

        /// <summary>
        /// Adds the user named on the form, with its abbreviation, for the configured company.
        /// </summary>
        internal static void setUsers2AllProjects(FormAddUser form)
        {
            using (var db = new draftingEntities())
            {
                db.DraftingUser.Add(new DraftingUser
                {
                    Name = field(form, "userName"),
                    FirstLetters = field(form, "abbreviationOfUser"),
                    AddedBy = csDbConfig.CompanyID
                });
                db.SaveChanges();
            }
            csLogger.msgBox("User added to all projects.");
        }

        /// <summary>
        /// Deletes the company's users that have the name on the form.
        /// </summary>
        internal static void deleteInAllProjectUser(FormAddUser form)
        {
            string name = field(form, "userName");
            using (var db = new draftingEntities())
            {
                var users = db.DraftingUser.Where(r => r.Name == name && r.AddedBy == csDbConfig.CompanyID).ToList();
                db.DraftingUser.RemoveRange(users);
                db.SaveChanges();
                csLogger.msgBox(users.Count + " user(s) deleted from all projects.");
            }
        }
    }
}
