/*
 * Reads and rewrites which structure types a project has switched on for one diagram type, using
 * the ndProjectDiagramType link table in the drafting database. getDiagramTypes builds the full
 * checklist a caller can show. updateDiagramTypes stores the ticked structure type IDs back,
 * replacing the whole set for that project and diagram pair.
 */
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoDiagramPartType
    {
        internal static List<csDiagramPartType> getDiagramTypes(int projId, int diagramId)
        {
            using (draftingEntities db = new draftingEntities())
            {
                // Linked types come first, sorted by structure type name; the related name must be
                // read here while the context is still open.
                var projDiagramTypes = db.ndProjectDiagramType.Where(r => r.ProjectID == projId && r.DiagramTypeID == diagramId).OrderBy(r => r.ndStructureType.Name).ToList();
                var _enabledTypes = projDiagramTypes.Select(r => new csDiagramPartType()
                {
                    projId = projId,
                    diagramId = diagramId,
                    structureTypeID = r.StructureTypeID,
                    structureTypeName = r.ndStructureType.Name,
                    isEnabled = true
                }).ToList();
                var existingStructureTypeIds = _enabledTypes.Select(m => m.structureTypeID).ToList();
                // Every structure type not linked to the pair is appended with isEnabled false, so
                // unlinked types still appear; e.g. with types 1, 2 and 3 and only 2 linked, the
                // list is 2 enabled, then 1 and 3 disabled.
                _enabledTypes.AddRange(db.ndStructureType.Where(r => !existingStructureTypeIds.Contains(r.ID)).Select(r => new csDiagramPartType()
                {
                    projId = projId,
                    diagramId = diagramId,
                    structureTypeID = r.ID,
                    structureTypeName = r.Name,
                    isEnabled = false
                }));
                return _enabledTypes;
            }
        }

        internal static void updateDiagramTypes(List<int> enabledTypeIds, int projId, int diagramId)
        {
            using (draftingEntities db = new draftingEntities())
            {
                // The old links are deleted and saved before the new ones are added, so the stored
                // set ends up as exactly enabledTypeIds. An empty list leaves the pair with no
                // types, and a repeated ID adds a repeated row.
                db.ndProjectDiagramType.RemoveRange(db.ndProjectDiagramType.Where(r => r.ProjectID == projId && r.DiagramTypeID == diagramId).ToList());
                db.SaveChanges();
                db.ndProjectDiagramType.AddRange(enabledTypeIds.Select(r => new ndProjectDiagramType()
                {
                    ProjectID = projId,
                    DiagramTypeID = diagramId,
                    StructureTypeID = r
                }));
                db.SaveChanges();
            }
        }
    }
}
