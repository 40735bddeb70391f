/*
 * Looks up steeler parts in two ways: it finds which project holds any of a set of part IDs, and
 * it loads the parts of chosen blocks as csPart objects.
 */
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoSteelerPartList
    {
        internal static ProjectList getProject(string companyName, List<string> partIds)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // IDs are tried in order, and the first one that appears as a substring of any
                // PartID of the company decides the project.
                foreach (var partId in partIds)
                {
                    var _part = db.PartList.Where(r => r.ProjectList.SteelerCompany.Name == companyName && r.PartID.Contains(partId)).FirstOrDefault();
                    if (_part != null)
                        return _part.ProjectList;
                }

                // This is reached only when no ID matched or partIds was empty.
                throw new Exception();
            }
        }

        internal static List<csPart> getPartObjectsOfBlocks(int ProjectID, List<string> blocks)
        {
            using (steelerEntities db = new steelerEntities())
            {
                // The query returns joined strings because LINQ to Entities cannot run Split, so
                // the split happens in memory after ToArray. E.g. "B12-034&8&B12" gives PartID
                // B12-034, Thickness 8, Block B12 and PartNumber 034. A PartID without a hyphen
                // throws here.
                return db.PartList.Where(r => r.ProjectID == ProjectID && blocks.Contains(r.BlockNo)).Select(r => r.PartID + "&" + r.Thickness.ToString() + "&" + r.BlockNo).ToArray().Select(r => new csPart()
                {
                    PartID = r.Split('&')[0],
                    Thickness = Convert.ToInt32(r.Split('&')[1]),
                    Block = r.Split('&')[2],
                    PartNumber = r.Split('&')[0].Split('-')[1]
                }).ToList();
            }
        }
    }
}
