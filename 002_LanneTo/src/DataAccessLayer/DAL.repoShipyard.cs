/*
 * Reads shipyard rows from the drafting database: those added by the current company, ordered by
 * name, or a single row by ID, which is null when no row has that ID.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoShipyard
    {
        internal static List<DraftingShipyard> getCompanyShipyards()
        {
            using (draftingEntities db = new draftingEntities())
            {
                return db.DraftingShipyard.Where(r => r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.Name).ToList();
            }
        }

        internal static DraftingShipyard getShipyard(int recID)
        {
            using (draftingEntities db = new draftingEntities())
            {
                return db.DraftingShipyard.FirstOrDefault(r => r.ID == recID);
            }
        }
    }
}
