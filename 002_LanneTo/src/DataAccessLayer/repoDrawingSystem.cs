/*
 * Manages drawing system records owned by the current company, which is marked by AddedBy =
 * csDbConfig.CompanyID: ControlDefaults seeds a default, and create, delete and getCompanyRecs
 * add, remove and list records.
 */
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoDrawingSystem
    {
        /// <summary>
        /// Idempotent: it adds the "Structure"/"STR" system only when the company has none with
        /// that name, so repeated calls add at most one.
        /// </summary>
        internal static void ControlDefaults()
        {
            using (draftingEntities entity = new draftingEntities())
            {
                DrawingSystem structureSystem = entity.DrawingSystem.Where(r => r.Name == "Structure" &
                                                                                r.AddedBy == csDbConfig.CompanyID).FirstOrDefault();
                if (structureSystem != null)
                    return;

                entity.DrawingSystem.Add(new DrawingSystem()
                {
                    Name = "Structure",
                    Code = "STR",
                    AddedBy = csDbConfig.CompanyID,
                });
                entity.SaveChanges();
            }
        }

        /// <summary>
        /// Has no try block: it returns Success, and any save error reaches the caller as an
        /// exception.
        /// </summary>
        internal static csStatus.Status create(string name, string code)
        {
            using (draftingEntities entity = new draftingEntities())
            {
                entity.DrawingSystem.Add(new DrawingSystem()
                {
                    Name = name,
                    Code = code,
                    AddedBy = csDbConfig.CompanyID,
                });
                entity.SaveChanges();

                return csStatus.Status.Success;
            }
        }

        /// <summary>
        /// One SaveChanges covers all IDs. Any exception is turned into Failure rather than thrown.
        /// </summary>
        internal static csStatus.Status delete(List<int> dwgSysIDs)
        {
            try
            {
                using (draftingEntities entity = new draftingEntities())
                {
                    entity.DrawingSystem.RemoveRange(entity.DrawingSystem.Where(r => dwgSysIDs.Contains(r.ID)));
                    entity.SaveChanges();

                    return csStatus.Status.Success;
                }
            }
            catch
            {
                return csStatus.Status.Failure;
            }
        }

        internal static List<DrawingSystem> getCompanyRecs()
        {
            using (draftingEntities entity = new draftingEntities())
            {
                // Calls ToList before the context is disposed, and sorts the result by Name.
                return entity.DrawingSystem.Where(r => r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.Name).ToList();
            }
        }
    }
}
