/*
 * Loads one saved scene by record ID into a csSaveScene, copying its name, systems and the x1–z2
 * values.
 */
using System.Data.Entity;
using System.Linq;
using Rhino;
using LanneTo.Logic.Objects;

namespace LanneTo.DataAccessLayer
{
    class repoSaveScene
    {
        internal static csSaveScene GetObject(int recID)
        {
            // -1 means no scene, and returns null without opening the database.
            if (recID == -1)
                return null;

            using (draftingEntities entity = new draftingEntities())
            {
                SaveScene saveScene = entity.SaveScene.Where(r => r.ID == recID).FirstOrDefault();
                // An unknown ID also yields null, so callers must handle null in both cases.
                if (saveScene == null)
                    return null;

                return new csSaveScene()
                {
                    Name = saveScene.Name,
                    System = saveScene.Systems,
                    x1 = saveScene.x1,
                    x2 = saveScene.x2,
                    y1 = saveScene.y1,
                    y2 = saveScene.y2,
                    z1 = saveScene.z1,
                    z2 = saveScene.z2
                };
            }
        }
    }
}
