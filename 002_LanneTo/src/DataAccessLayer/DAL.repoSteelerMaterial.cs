/*
 * Returns every material row from the steeler database sorted by name, loaded in full before the
 * context is disposed.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSteelerMaterial
    {
        internal static List<nsMaterial> getAll()
        {
            using (steelerEntities db = new steelerEntities())
            {
                return db.nsMaterial.OrderBy(r => r.Name).ToList();
            }
        }
    }
}
