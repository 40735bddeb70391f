/*
 * Keeps the master and child links between assemblies in the SubAssembly table of the drafting
 * database. Create and Delete add or remove links with one save each. GetObjs lists the direct
 * children of an assembly, and GetAllMasterAssemblyIDs follows links upward to gather the masters
 * above it.
 */
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSubAssembly
    {
        internal static void Create(int masterAssemblyID, List<int> childAsmIDs)
        {
            using (draftingEntities db = new draftingEntities())
            {
                // One link is added per child and all are saved together; a repeated child ID
                // gives a repeated link.
                foreach (int childAsmID in childAsmIDs)
                {
                    db.SubAssembly.Add(new SubAssembly()
                    {
                        MasterAssemblyID = masterAssemblyID,
                        ChildAssemblyID = childAsmID
                    });
                }
                db.SaveChanges();
            }
        }

        internal static void Delete(List<int> subassemblyIDs)
        {
            using (draftingEntities db = new draftingEntities())
            {
                // These are SubAssembly link IDs, not assembly IDs; only the links are removed,
                // and the assemblies remain.
                db.SubAssembly.RemoveRange(db.SubAssembly.Where(r => subassemblyIDs.Contains(r.ID)));
                db.SaveChanges();
            }
        }

        internal static List<int> GetAllMasterAssemblyIDs(int assemblyID)
        {
            List<SubAssembly> ownerAsm = new List<SubAssembly>();
            using (draftingEntities db = new draftingEntities())
            {
                // Only the direct masters are loaded here, and the context is closed before
                // recursing, so each level opens its own.
                ownerAsm = db.SubAssembly.Where(r => r.ChildAssemblyID == assemblyID).ToList();
            }

            List<int> m_assemblyIDs = new List<int>();
            foreach (SubAssembly subAsm in ownerAsm)
            {
                m_assemblyIDs.Add(subAsm.MasterAssemblyID);
                // Each master is added, then its own masters, depth first: if 5 sits in 3 and 3
                // sits in 1, asking for 5 gives [3, 1]. A master reached by two paths is listed
                // once per path.
                m_assemblyIDs.AddRange(GetAllMasterAssemblyIDs(subAsm.MasterAssemblyID));
            }

            return m_assemblyIDs;
        }

        internal static List<csSubAssembly> GetObjs(int assemblyID)
        {
            using (draftingEntities db = new draftingEntities())
            {
                // Assembly1 is the child side of the link, and ID is the link's own ID, which is
                // what Delete takes.
                return db.SubAssembly.Where(r => r.MasterAssemblyID == assemblyID).Select(r =>
                    new csSubAssembly()
                    {
                        ID = r.ID,
                        ChildName = r.Assembly1.Name,
                        ChildID = r.Assembly1.ID,
                        Description = r.Assembly1.Description
                    }).ToList();
            }
        }
    }
}
