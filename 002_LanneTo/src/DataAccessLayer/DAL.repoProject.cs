/*
 * Reads DraftingProject rows from the drafting database, either as raw entities or flattened into
 * a csProject that can be used after the context is gone. The company list is filtered by
 * csDbConfig.CompanyID.
 */
using LanneTo.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoProject
    {
        internal static List<DraftingProject> getCompanyProjects()
        {
            using (draftingEntities db = new draftingEntities())
            {
                return db.DraftingProject.Where(r => r.AddedBy == csDbConfig.CompanyID).OrderBy(r => r.Name).ToList();
            }
        }

        internal static DraftingProject getProjectRec(int recID)
        {
            using (draftingEntities db = new draftingEntities())
            {
                // Returns null when no project has that ID.
                return db.DraftingProject.FirstOrDefault(r => r.ID == recID);
            }
        }


        internal static csProject getProject(int recID)
        {
            using (draftingEntities db = new draftingEntities())
            {
                // The shipyard and the nullable dimensions are read while the context is open. A
                // missing ID, or a null zMin, Mastori, Length, Beam or Draught, makes this throw
                // instead of returning a partial object.
                DraftingProject p = db.DraftingProject.FirstOrDefault(r => r.ID == recID);

                return new csProject()
                {
                    Name = p.Name,
                    ShipyardName = p.DraftingShipyard.Name,
                    ServerID = p.ServerID,
                    xMin = p.xMin,
                    zMin = p.zMin.Value,
                    mastori = p.Mastori.Value,
                    FrameSpacing = p.FrameSpacing,
                    Length = p.Length.Value,
                    Beam = p.Beam.Value,
                    Draught = p.Draught.Value
                };
            }
        }
    }
}
