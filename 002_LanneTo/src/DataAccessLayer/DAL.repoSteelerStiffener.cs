/*
 * Loads the chosen stiffener rows from the steeler database and maps them to csStiffener, adding
 * the block and material name of each stiffener's part.
 */
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSteelerStiffener
    {
        internal static List<csStiffener> getObjects(List<int> IDs)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // The first ToList runs the ID filter in the database, and the PartList and
                // material names are then read row by row while the context is open. IDs that are
                // not found are skipped, so the result can be shorter than IDs.
                return db.SeparateStiffenerTable.Where(r => IDs.Contains(r.ID)).ToList().Select(r => new csStiffener()
                {
                    ID = r.ID,
                    profile = r.ProfileType,
                    partBlock = r.PartList.BlockNo,
                    partID = r.PartID.ToString(),
                    Number = r.Number,
                    MaterialName = r.PartList.nsMaterial.Name,
                    CustomName = r.CustomName
                }).ToList();
            }
        }
    }
}
