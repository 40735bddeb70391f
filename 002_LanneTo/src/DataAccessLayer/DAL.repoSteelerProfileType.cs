/*
 * Fetches one ProfileTypes row by exact name from the steeler database, or null if none matches.
 * The connection is opened by hand first when it is not already open.
 */
using System.Data;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSteelerProfileType
    {
        internal static ProfileTypes GetRecordByName(string name)
        {
            using (steelerEntities db = new steelerEntities())
            {
                if (db.Database.Connection.State != ConnectionState.Open)
                    db.Database.Connection.Open();
                return db.ProfileTypes.Where(r => r.Name == name).FirstOrDefault();
            }
        }
    }
}
