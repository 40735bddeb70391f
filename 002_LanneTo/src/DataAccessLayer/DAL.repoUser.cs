/*
 * Lists the drafting users added by the current company, as set in csDbConfig.CompanyID, sorted by
 * name.
 */
using LanneTo.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoUser
    {
        internal static List<DraftingUser> GetUsers()
        {
            using (draftingEntities db = new draftingEntities())
            {
                return db.DraftingUser.Where(r => r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.Name).ToList();
            }
        }
    }
}
