/*
 * Builds the block name list for the project named in the application settings by joining two
 * databases on the company name. The name is read from the drafting database and then used to find
 * the matching company and project in the steeler database.
 */
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSteelerBlock
    {
        internal static List<string> GetBlocks()
        {
            string companyName;

            using (draftingEntities db = new draftingEntities())
            {
                companyName = db.DraftingCompany.Where(r => r.ID == csDbConfig.CompanyID).FirstOrDefault().Name;
            }

            using (steelerEntities db = new steelerEntities())
            {
                var company = db.SteelerCompany.Where(r => r.Name == companyName).FirstOrDefault();
                var project = db.ProjectList.Where(r => r.ProjectName == Properties.Settings.Default.projectName && r.CompanyID == company.ID).FirstOrDefault();
                // A missing project shows a message and returns an empty list, so the caller gets
                // no All entry either.
                if (project == null)
                {
                    csLogger.msgBox("Failed to find project '" + Properties.Settings.Default.projectName + "' in ValvivelSteeler database!");
                    return new List<string>();
                }
                else
                {
                    // All is put first as a pseudo block ahead of the project's real block names.
                    var _blocks = new List<string>() { "All" };
                    _blocks.AddRange(db.nsBlock.Where(r => r.ProjectID == project.ID).Select(r => r.Name));
                    return _blocks;
                }
            }
        }
    }
}
