/*
 * Resolves the current company and keeps its ID in csDbConfig.CompanyID for the other
 * repositories; getCompanyCode fills that ID from the general database, and getCompanyName reads
 * the company's name from the drafting database using it.
 */
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using LanneTo.Logic.Objects;

namespace LanneTo.DataAccessLayer
{
    class repoCompany
    {
        internal static string getCompanyName()
        {
            using (draftingEntities entity = new draftingEntities())
            {
                // Relies on getCompanyCode having already set CompanyID.
                return entity.DraftingCompany.Where(r => r.ID == csDbConfig.CompanyID).FirstOrDefault().Name;
            }
        }

        internal static void getCompanyCode()
        {
            // -1 means the company is not resolved yet; once it is set, no further lookup is made.
            if (csDbConfig.CompanyID != -1)
                return;

            using (generalEntities entity = new generalEntities())
            {
                // Matches the app's company reference ID, name and type together with this
                // plug-in's name.
                EntityCompanyCode companyCode = entity.EntityCompanyCode.Where(r => r.ReferenceID == csAppConfig.companyRefId &
                                                                          r.ReferenceName == csAppConfig.companyRefName &
                                                                          r.ReferenceType == csAppConfig.companyRefType &
                                                                          r.PlugIn == "LanneTo").FirstOrDefault();

                if (companyCode == null)
                {
                    // CompanyID stays -1 here, so a later call tries the lookup again.
                    csLogger.msgBox("Please contact with software@drafting-vendor.example for floating license activation!");
                    return;
                }
                csDbConfig.CompanyID = companyCode.CompanyID;
            }
        }
    }
}
