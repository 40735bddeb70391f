/*
 * Loads every SteelerFrame row of the given steeler project ID, in database order; an unknown ID
 * gives an empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSteelerFrame
    {
        internal static List<SteelerFrame> GetRecords(int selRecID)
        {
            using (steelerEntities db = new steelerEntities())
            {
                return db.SteelerFrame.Where(r => r.ProjectID == selRecID).ToList();
            }
        }
    }
}
