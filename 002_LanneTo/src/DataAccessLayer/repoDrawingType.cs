/*
 * Stores, deletes and lists drawing type records, with getCompanyRecs filtered to the current
 * company and sorted by ParentName.
 */
using LanneTo.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoDrawingType
    {
        /// <summary>
        /// AddedBy comes from the caller's object, not from csDbConfig.CompanyID. getCompanyRecs
        /// only shows the record if the caller set AddedBy to the current company.
        /// </summary>
        internal static void create(csDrawingType csDrawingType)
        {
            using (draftingEntities entity = new draftingEntities())
            {
                entity.DrawingType.Add(new DrawingType()
                {
                    Name = csDrawingType.Name,
                    Number = csDrawingType.Number,
                    AddedBy = csDrawingType.AddedBy,
                    ParentNumber = csDrawingType.ParentNumber,
                    YachtType = csDrawingType.YachtType,
                    ParentName = csDrawingType.ParentName,
                    CE = csDrawingType.CE,
                    RINA = csDrawingType.RINA,
                    BV = csDrawingType.BV,
                });
                entity.SaveChanges();
            }
        }

        /// <summary>
        /// Any exception during removal or saving returns Failure instead of throwing.
        /// </summary>
        internal static csStatus.Status delete(List<int> dwgTypeIDs)
        {
            try
            {
                using (draftingEntities entity = new draftingEntities())
                {
                    entity.DrawingType.RemoveRange(entity.DrawingType.Where(r => dwgTypeIDs.Contains(r.ID)));
                    entity.SaveChanges();
                }
                return csStatus.Status.Success;
            }
            catch
            {
                return csStatus.Status.Failure;
            }
        }

        internal static List<DrawingType> getCompanyRecs()
        {
            using (draftingEntities entity = new draftingEntities())
            {
                // Sorts by ParentName, so types sharing a parent come out next to each other.
                return entity.DrawingType.Where(r => r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.ParentName).ToList();
            }
        }
    }
}
