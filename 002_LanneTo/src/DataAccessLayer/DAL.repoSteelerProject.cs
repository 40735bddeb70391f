/*
 * Reads steeler ProjectList rows: one by ID, which is null if absent, or every project of the
 * current company sorted by project name.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSteelerProject
    {
        internal static ProjectList GetRecord(int selRecID)
        {
            using (steelerEntities db = new steelerEntities())
            {
                return db.ProjectList.Where(r => r.ID == selRecID).FirstOrDefault();
            }
        }

        internal static List<ProjectList> GetRecords()
        {
            // The company name comes from the drafting side through repoCompany and is matched
            // against SteelerCompany.Name, which links the two databases by name rather than by
            // ID.
            string companyName = repoCompany.getCompanyName();
            using (steelerEntities db = new steelerEntities())
            {
                return db.ProjectList.Where(r => r.SteelerCompany.Name == companyName).OrderBy(r => r.ProjectName).ToList();
            }
        }
    }
}
