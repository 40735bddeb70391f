using System;
using LanneTo.Logic.Objects;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    internal class repoAssembly
    {
        #region Repository Methods

        /// <summary>
        /// The name is chosen before the insert, so two Create calls running at the same time for
        /// the same project and block can both pick the same name.
        /// </summary>
        internal static int Create(string blockName)
        {
            using (var cont = new draftingEntities())
            {
                // Get the existing assembly names for this project and block.
                var asmNames = cont.Assembly
                    .Where(r => r.ProjectID == LanneTo.Properties.Settings.Default.projectDbID &&
                                r.BlockName == blockName)
                    .Select(r => r.Name).ToList();

                // Get the new name.
                var newName = getNewName(asmNames);

                // Add the new assembly.
                Assembly newRec = cont.Assembly.Add(new Assembly
                {
                    Name = newName,
                    ProjectID = LanneTo.Properties.Settings.Default.projectDbID,
                    BlockName = blockName
                });

                // Save the changes.
                cont.SaveChanges();

                // Return the new record ID.
                return newRec.ID;
            }
        }

        /// <summary>
        /// Returns a new name for an assembly. Tries to fill in the gaps as much as possible.
        /// NOTE: format is: AS123, where 123 uses 1 as the base.
        /// </summary>
        /// <param name="asmNames"></param>
        /// <returns>Returns a new name for an assembly. Tries to fill in the gaps as much as possible.
        /// NOTE: format is: AS123, where 123 uses 1 as the base.</returns>
        private static string getNewName(List<string> asmNames)
        {
            // An empty name marks that no gap has been found yet, and the checks below rely on it.
            string newName = string.Empty;

            // Filter out any names that don't follow the naming convention.
            asmNames = asmNames.Where(r => r.StartsWith("AS"))
                .Where(r => r.Replace("AS", "").All(char.IsDigit)).ToList();

            // If no assembly names found, name is AS101.
            if (asmNames.Count == 0) newName = "AS101";

            // Get a list of the "index" of each assembyl, 
            // based on the supplied naming convention: AS123, where 123 uses 1 as the base.
            var asmIndexes = asmNames.Select(r => Convert.ToInt32(r.Replace("AS", ""))).OrderBy(r => r).ToList();

            // Find the lowest unused index going up from 101.
            for (int i = 0; i < asmIndexes.Count; i++)
            {
                // The sorted indexes should run 101, 102, 103… The first position that breaks the
                // run is the lowest free slot. For example, {101, 102, 104} stops at i = 2 and
                // gives AS103.
                if (((asmIndexes[i]) - 100) != i + 1)
                {
                    // This also catches indexes below 101. For example, {99} gives AS101 at i = 0.
                    newName = $"AS{100 + i + 1}";
                    break;
                }
            }

            // When there is no gap, the next name follows the highest. For example, {101, 102}
            // gives AS103.
            if (newName == string.Empty)
                newName = $"AS{100 + asmIndexes.Count + 1}";

            return newName;
        }

        /// <summary>
        /// With IDs given, blockName and the project filter are ignored. Otherwise the value "All"
        /// returns every assembly in the current project.
        /// </summary>
        internal static List<csAssembly> GetObjects(string blockName, List<int> IDs = null)
        {
            using (var cont = new draftingEntities())
            {
                List<Assembly> asmRecs = new List<Assembly>();
                if (IDs != null)
                    asmRecs = cont.Assembly.Where(r => IDs.Contains(r.ID)).ToList();
                else
                {
                    if (blockName == "All")
                        asmRecs = cont.Assembly.Where(r => r.ProjectID == LanneTo.Properties.Settings.Default.projectDbID).ToList();
                    else
                        asmRecs = cont.Assembly.Where(r => r.ProjectID == LanneTo.Properties.Settings.Default.projectDbID && r.BlockName == blockName).ToList();
                }                

                // Get the main assembly IDs.
                var assemblyIDs = asmRecs.Select(r => r.ID).ToList();

                // Get the parts for all of the main assemblies.
                var partRecs = cont.AssemblyPart.Where(r => assemblyIDs.Contains(r.AssemblyID)).ToList();

                // Prepare list to hold the returned recs.
                List<csAssembly> recs = new List<csAssembly>();

                // Loop through each rec.
                foreach (var mainAssembly in asmRecs)
                {
                    // Get subassembly IDs.
                    var subAssemblyRecs = cont.SubAssembly.Where(r => mainAssembly.ID == r.MasterAssemblyID).ToList();
                    
                    // Only one level of nesting is loaded. Sub-assemblies of sub-assemblies are
                    // not included.
                    var subAssemblyIDs = subAssemblyRecs.Select(r => r.ChildAssemblyID).ToList();

                    // Get subassembly recs.
                    var subRecs = cont.Assembly.Where(r => subAssemblyIDs.Contains(r.ID)).ToList();

                    // Get the parts for all of the subassemblies.
                    var subAsmPartRecs = cont.AssemblyPart.Where(r => subAssemblyIDs.Contains(r.AssemblyID)).ToList();

                    // Get the parts.
                    var partsObjs = partRecs.Where(p => p.AssemblyID == mainAssembly.ID)
                        .Select(p => new csAssemblyPart
                        {
                            RecID = p.ID,
                            Name = p.Name,
                            CustomName = p.CustomName,
                            AttributeKey = p.AttributeKey,
                            AttributeValue = p.AttributeValue
                        }).ToList();

                    // For each child, SubAssemblyRecID holds the ID of the link row, not the child
                    // assembly, so the caller can remove that single link.
                    recs.Add(new csAssembly
                    {
                        RecID = mainAssembly.ID,
                        Name = mainAssembly.Name,
                        BlockName = mainAssembly.BlockName,
                        Description = mainAssembly.Description,
                        Parts = partsObjs,
                        SubAssemblies = subRecs.Select(s => new csAssembly
                        {
                            RecID = s.ID,
                            SubAssemblyRecID = subAssemblyRecs.Where(r => r.MasterAssemblyID == mainAssembly.ID && r.ChildAssemblyID == s.ID).FirstOrDefault().ID,
                            Name = s.Name,
                            BlockName = s.BlockName,
                            Description = s.Description,
                            Parts = subAsmPartRecs.Where(p => p.AssemblyID == s.ID).Select(p => new csAssemblyPart
                            {
                                RecID = p.ID,
                                Name = p.Name,
                                CustomName = p.CustomName,
                                AttributeKey = p.AttributeKey,
                                AttributeValue = p.AttributeValue
                            }).ToList()
                        }).ToList()
                    });
                }

                return recs;
            }
        }

        /// <summary>
        /// Rows are removed children first: parts, then sub-assembly links in either direction,
        /// then the assemblies. This keeps the foreign keys satisfied at each SaveChanges.
        /// </summary>
        internal static void Delete(List<int> assemblyIDs)
        {
            using (var cont = new draftingEntities())
            {
                cont.AssemblyPart.RemoveRange(cont.AssemblyPart
                    .Where(r => assemblyIDs.Contains(r.AssemblyID)));

                cont.SaveChanges();

                cont.SubAssembly.RemoveRange(cont.SubAssembly
                    .Where(r => assemblyIDs.Contains(r.MasterAssemblyID) || assemblyIDs.Contains(r.ChildAssemblyID)));

                cont.SaveChanges();

                cont.Assembly.RemoveRange(cont.Assembly
                    .Where(r => assemblyIDs.Contains(r.ID)));

                cont.SaveChanges();
            }
        }

        internal static csEnum.DatabaseUpdateRecordResult Update(int assemblyID, string newName, string description)
        {
            using (var cont = new draftingEntities())
            {
                // First throws InvalidOperationException if no assembly has this ID.
                var rec = cont.Assembly.Where(r => r.ID == assemblyID).First();

                // Names only have to be unique within the same project and block, and the record
                // being renamed is excluded from the check.
                var checkForDups = cont.Assembly.Where(r => r.ProjectID == rec.ProjectID && r.BlockName == rec.BlockName && r.Name == newName && r.ID != rec.ID).FirstOrDefault();

                if (checkForDups != null)
                    return csEnum.DatabaseUpdateRecordResult.MatchesWithExisting;

                rec.Name = newName;
                rec.Description = description;

                cont.SaveChanges();

                return csEnum.DatabaseUpdateRecordResult.Success;
            }
        }

        /// <summary>
        /// Candidates come from the same project and block. Any assembly that is already a child
        /// somewhere, the assembly itself, and every master above it are left out. This keeps each
        /// assembly under one master and prevents cycles.
        /// </summary>
        internal static List<csAssembly> GetPotentialSubAssemblies(int assemblyID)
        {
            // Get all the master assembly IDs of the current assembly.
            var curAssemblyMasterIDs = repoSubAssembly.GetAllMasterAssemblyIDs(assemblyID);
            using (var cont = new draftingEntities())
            {
                // If the ID does not exist, rec is null and the query below throws.
                var rec = cont.Assembly.Where(r => r.ID == assemblyID).FirstOrDefault();
                // Get the existing sub-assemblies.
                var childIDs = cont.SubAssembly
                    .Where(r => r.Assembly1.DraftingProject.ID == rec.ProjectID && r.Assembly1.BlockName == rec.BlockName)
                    .Select(r => r.ChildAssemblyID)
                    .ToList();

                // Add the current assembly ID to the list. No assembly can have itself as a sub-assembly.
                childIDs.Add(assemblyID);

                // Add in all the master assemblys for the current assembly.
                childIDs.AddRange(curAssemblyMasterIDs);

                // Filter out the results.
                return cont.Assembly
                    .Where(r => !childIDs.Contains(r.ID) && r.ProjectID == rec.ProjectID && r.BlockName == rec.BlockName)
                    .Select(r => new csAssembly
                    {
                        RecID = r.ID,
                        Name = r.Name
                    }).ToList();
            }
        }

        #endregion Repository Methods
    }
}
