/*
 * Saves frame positions for a project and turns the stored frames back into a single position
 * string through csFramePositionHandler.
 */
using LanneTo.Logic.Extensions;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoFrame
    {
        internal static void Create(List<csFrame> frameObjs, int projId)
        {
            using (draftingEntities entity = new draftingEntities())
            {
                // Stores both Number, the ToInt result of NumberV2, and NumberV2 itself.
                entity.DraftingFrame.AddRange(frameObjs.Select(r => new DraftingFrame()
                {
                    Number = r.NumberV2.ToInt(),
                    NumberV2 = r.NumberV2,
                    Position = r.Position,
                    ProjectID = projId
                }));
                entity.SaveChanges();
            }
        }

        internal static string GetPositionString(int projectID)
        {
            using (draftingEntities entity = new draftingEntities())
            {
                // Rows without a NumberV2 fall back to their integer Number. Frames are read in
                // database order.
                List<csFrame> frameObjs = entity.DraftingFrame.Where(r => r.ProjectID == projectID).Select(r => new csFrame()
                {
                    NumberV2 = r.NumberV2 == null ? r.Number : r.NumberV2.Value,
                    Position = r.Position
                }).ToList();

                return csFramePositionHandler.getFramePositionsString(frameObjs);
            }
        }
    }
}
