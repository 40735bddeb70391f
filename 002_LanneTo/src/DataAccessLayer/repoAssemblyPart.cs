/*
 * Turns Rhino objects into assembly part records, stores them, and reads, deletes and looks them
 * up again. Create passes plate, stiffener and profile objects through TransformDocObjs, which
 * names each part from its user strings and tags it with an AttributeKey. Create then drops parts
 * this assembly already holds, asks the user before adding parts that other assemblies of the
 * current project already use, and saves the rest. GetAllChildParts walks nested sub-assemblies
 * through the recursive GetChildAssemblies before loading parts. Each method opens and disposes
 * its own draftingEntities context.
 */
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.DocObjects;
using System.Windows.Forms;

namespace LanneTo.DataAccessLayer
{
    class repoAssemblyPart
    {
        internal static void Create(int assemblyID, List<RhinoObject> partObjs, List<RhinoObject> stiffenerObjs, List<RhinoObject> profileObjs)
        {
            //transform to AssemblyParts
            List<csAssemblyPart> newAssemblyParts = TransformDocObjs(partObjs, stiffenerObjs, profileObjs);
            // Splits the new parts by the AttributeKey that TransformDocObjs set, so each kind is
            // checked only against existing records of the same kind.
            List<csAssemblyPart> newPlateParts = newAssemblyParts.Where(r => r.AttributeKey == "PartID").ToList();

            List<csAssemblyPart> newStiffenersPart = newAssemblyParts.Where(r => r.AttributeKey == "NSStiffenerNumber").ToList();
            List<csAssemblyPart> newProfilesPart = newAssemblyParts.Where(r => r.AttributeKey == "NSProfileNumber").ToList();
            List<string> newPartNames = newAssemblyParts.Select(r => r.Name).ToList();
            
            using (draftingEntities entity = new draftingEntities())
            {
                //get existing projects assembly parts
                List<AssemblyPart> existingAssemblyParts = entity.AssemblyPart.Where(r => r.AssemblyID == assemblyID).ToList();
                // Names are compared per kind, so a plate and a stiffener with the same name do
                // not block each other.
                List<AssemblyPart> existingPlateParts = existingAssemblyParts.Where(r => r.AttributeKey == "PartID").ToList();
                List<string> existingPlatePartNames = existingPlateParts.Select(r => r.Name).ToList();
                List<AssemblyPart> existingStiffeners = existingAssemblyParts.Where(r => r.AttributeKey == "NSStiffenerNumber").ToList();
                List<string> existingStiffenerPartNames = existingStiffeners.Select(r => r.Name).ToList();
                List<AssemblyPart> existingProfiles = existingAssemblyParts.Where(r => r.AttributeKey == "NSProfileNumber").ToList();
                List<string> existingProfilePartNames = existingProfiles.Select(r => r.Name).ToList();

                //filter parts, eliminate existing part
                newPlateParts = newPlateParts.Except(newPlateParts.Where(r => existingPlatePartNames.Contains(r.Name))).ToList();
                // These filtered names drive the project-wide query below, so parts already in
                // this assembly never trigger the warning.
                List<string> platePartNames = newPlateParts.Select(r => r.Name).ToList();//filtered part names

                newStiffenersPart = newStiffenersPart.Except(newStiffenersPart.Where(r => existingStiffenerPartNames.Contains(r.Name))).ToList();
                List<string> stiffenerPartNames = newStiffenersPart.Select(r => r.Name).ToList();

                newProfilesPart = newProfilesPart.Except(newProfilesPart.Where(r => existingProfilePartNames.Contains(r.Name))).ToList();
                List<string> profilePartNames = newProfilesPart.Select(r => r.Name).ToList();

                // Rebuilds the combined list from the three filtered lists; only these parts are
                // inserted.
                newAssemblyParts = new List<csAssemblyPart>();
                newAssemblyParts.AddRange(newPlateParts);
                newAssemblyParts.AddRange(newStiffenersPart);
                newAssemblyParts.AddRange(newProfilesPart);

                // Returning here skips the project query, the dialog and SaveChanges, so nothing
                // is written.
                if (newAssemblyParts.Count == 0)
                    return;// no need to go further if it's empty
                
                //get name to check assembly part is located to another assemblies
                newPartNames = newAssemblyParts.Select(r => r.Name).ToList();

                // Matches the same name and kind in any assembly of the project held in
                // Properties.Settings.Default.projectDbID. Names already in this assembly were
                // filtered out, so each hit points to use elsewhere.
                List<AssemblyPart> alreadyLinkedParts = entity.AssemblyPart.Where(r => r.Assembly.ProjectID == Properties.Settings.Default.projectDbID &
                                                                            platePartNames.Contains(r.Name) &
                                                                            r.AttributeKey == "PartID").ToList();

                List<AssemblyPart> alreadyLinkedStiffeners = entity.AssemblyPart.Where(r => r.Assembly.ProjectID == Properties.Settings.Default.projectDbID &
                                                                            stiffenerPartNames.Contains(r.Name) &
                                                                            r.AttributeKey == "NSStiffenerNumber").ToList();

                List<AssemblyPart> alreadyLinkedProfiles = entity.AssemblyPart.Where(r => r.Assembly.ProjectID == Properties.Settings.Default.projectDbID &
                                                                            profilePartNames.Contains(r.Name) &
                                                                            r.AttributeKey == "NSProfileNumber").ToList();

                List<AssemblyPart> tempAll = new List<AssemblyPart>();
                tempAll.AddRange(alreadyLinkedParts);
                tempAll.AddRange(alreadyLinkedStiffeners);
                tempAll.AddRange(alreadyLinkedProfiles);

                if (tempAll.Count != 0)
                {
                    string temp = "";
                    foreach (AssemblyPart part in tempAll)
                    {
                        // Lists one part per line and tags profiles with " - Profile", because
                        // profile names are built like stiffener names.
                        temp += part.Name + (part.AttributeKey == "NSProfileNumber" ? " - Profile" : "") + "\n";
                    }
                    temp += "\n";

                    DialogResult result = csLogger.ask($"{temp}" + "Above part(s) are used in another assemblies! Do you want to continue?");

                    // Any answer other than Yes leaves the database unchanged.
                    if (result != DialogResult.Yes)
                        return;
                }

                // Adds one row per remaining part. The single SaveChanges commits them together.
                entity.AssemblyPart.AddRange(newAssemblyParts.Select(r => new AssemblyPart()
                {
                    Name = r.Name,
                    CustomName = r.CustomName,
                    AssemblyID = assemblyID,
                    AttributeKey = r.AttributeKey, //added to calculate drawing name
                    AttributeValue = r.AttributeValue,
                }));
                entity.SaveChanges();
            }
        }

        /// <summary>
        /// Builds the names that Create compares. A plate is named by its PartID. A stiffener is
        /// NSStiffenerNumber + "_" + NSProfile, e.g. "12" and "L50x5" give "12_L50x5". A profile is
        /// NSProfileNumber + "_" + NSProfileName. AttributeValue keeps the bare number without the
        /// suffix.
        /// </summary>
        private static List<csAssemblyPart> TransformDocObjs(List<RhinoObject> partObjs, List<RhinoObject> stiffenerObjs, List<RhinoObject> profileObjs)
        {
            List<csAssemblyPart> newAssemblyParts = partObjs
                .Select(r => new csAssemblyPart()
                {
                    Name = r.Attributes.GetUserString("PartID"), //because it's written in dictionary, use string value directly, postFix value is being used in (frame & strake) numPositionHandler
                    CustomName = r.Attributes.GetUserString("NSCustomPartName"),
                    AttributeKey = "PartID",
                    AttributeValue = r.Attributes.GetUserString("PartID"),
                }).ToList();

            // CustomName stays null when NSCustomPartName is absent; otherwise it gets the same
            // profile suffix as Name.
            newAssemblyParts.AddRange(stiffenerObjs
                .Select(r => new csAssemblyPart()
                {
                    Name = r.Attributes.GetUserString("NSStiffenerNumber") + "_" + r.Attributes.GetUserString("NSProfile"),
                    CustomName = r.Attributes.GetUserString("NSCustomPartName") == null ? null : r.Attributes.GetUserString("NSCustomPartName") + "_" + r.Attributes.GetUserString("NSProfile"),
                    AttributeKey = "NSStiffenerNumber",
                    AttributeValue = r.Attributes.GetUserString("NSStiffenerNumber"),
                }));

            // Profile parts get no CustomName.
            newAssemblyParts.AddRange(profileObjs.Select(r => new csAssemblyPart()
            {
                Name = r.Attributes.GetUserString("NSProfileNumber") + "_" + r.Attributes.GetUserString("NSProfileName"),
                AttributeKey = "NSProfileNumber",
                AttributeValue = r.Attributes.GetUserString("NSProfileNumber"),
            }));
            return newAssemblyParts;
        }

        internal static List<csAssemblyPart> GetObjects(List<int> assemblyIDs)
        {
            using (draftingEntities entity = new draftingEntities())
            {
                // Loads only parts attached directly to the listed assemblies. RecID carries the
                // row ID that Delete expects.
                return entity.AssemblyPart.Where(r => assemblyIDs.Contains(r.AssemblyID)).Select(r => new csAssemblyPart()
                {
                    RecID = r.ID,
                    Name = r.Name,
                    CustomName = r.CustomName,
                    AttributeKey = r.AttributeKey,
                    AttributeValue = r.AttributeValue
                }).ToList();
            }
        }

        /// <summary>
        /// gets all assembly parts in given assembly list and all assemblies that belong to all other assemblies 
        /// </summary>
        /// <param name="assemblyIDs"></param>
        /// <returns></returns>
        internal static List<csAssemblyPart> GetAllChildParts(List<int> assemblyIDs)
        {
            // Works on a copy, so the caller's list is not extended.
            List<int> allAssemblyIDs = new List<int>(assemblyIDs);
            foreach (int assemblyID in assemblyIDs)
                allAssemblyIDs.AddRange(GetChildAssemblies(assemblyID));
            // Removes IDs reached more than once, e.g. input [1,2] where 2 is also a child of 1
            // gives [1,2,2], then [1,2].
            allAssemblyIDs = allAssemblyIDs.Distinct().ToList();
            using (draftingEntities entity = new draftingEntities())
            {
                return entity.AssemblyPart.Where(r => allAssemblyIDs.Contains(r.AssemblyID)).Select(r => new csAssemblyPart()
                {
                    RecID = r.ID,
                    Name = r.Name,
                    CustomName = r.CustomName,
                    AttributeKey = r.AttributeKey,
                    AttributeValue = r.AttributeValue
                }).ToList();
            }
        }

        /// <summary>
        /// Returns every descendant of assemblyID but not the assembly itself: direct children
        /// first, then each child's descendants. With 1 → {2,3} and 2 → {4}, the call for 1 returns
        /// [2,3,4].
        /// </summary>
        private static List<int> GetChildAssemblies(int assemblyID)
        {
            List<int> childIDs = repoSubAssembly.GetObjs(assemblyID).Select(r => r.ChildID).ToList();
            List<int> grandChildIDs = new List<int>();
            foreach (int childID in childIDs)
                grandChildIDs.AddRange(GetChildAssemblies(childID));
            childIDs.AddRange(grandChildIDs);

            return childIDs;
        }

        internal static void Delete(List<int> assemblyPartIDs)
        {
            using (draftingEntities entity = new draftingEntities())
            {
                // IDs with no matching row are ignored, and an empty list deletes nothing.
                entity.AssemblyPart.RemoveRange(entity.AssemblyPart.Where(r => assemblyPartIDs.Contains(r.ID)));
                entity.SaveChanges();
            }
        }

        /// <summary>
        /// Returns the name of the first assembly in the current project that holds a part named
        /// partName. It returns null if none does, and " " if the query throws.
        /// </summary>
        internal static string GetAssemblyName(string partName)
        {
            try
            {
                int projID = Properties.Settings.Default.projectDbID;
                using (draftingEntities entity = new draftingEntities())
                {
                    AssemblyPart assemblyPart = entity.AssemblyPart.Where(r => r.Name == partName & r.Assembly.ProjectID == projID).FirstOrDefault();
                    return assemblyPart == null ? null : assemblyPart.Assembly.Name;
                }
            }
            catch
            {
                return " ";
            }
        }
    }
}
