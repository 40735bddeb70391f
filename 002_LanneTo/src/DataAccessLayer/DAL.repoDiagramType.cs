/*
 * Lists the diagram types in the drafting database and maps a free text label to a fixed diagram
 * type by substring tests.
 */
using LanneTo.Logic.Objects;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LanneTo.DataAccessLayer
{
    class repoDiagramType
    {
        internal static List<ndDiagramType> getAll()
        {
            using (draftingEntities db = new draftingEntities())
            {
                return db.ndDiagramType.OrderBy(r => r.Name).ToList();
            }
        }

        internal static csDiagramType GetObject(string text)
        {
            // Tests are case sensitive and run in order, so the first match wins: "STB TOP" gives
            // Side (ID 0) because Side is tested before Top, and "FRZ" gives Frame, not Top. Text
            // matching no key yields ID -1, Unknown. These IDs are set here, not read from
            // ndDiagramType, and a null text throws.
            if (text.Contains("STB") || text.Contains("POR") || text.Contains("CL") || text.Contains("side"))
                return new csDiagramType()
                {
                    ID = 0,
                    Name = "Side"
                };
            else if (text.Contains("FR") || text.Contains("BAC") || text.Contains("frame"))
                return new csDiagramType()
                {
                    ID = 1,
                    Name = "Frame"
                };
            else if (text.Contains("TOP") || text.Contains("BOTTOM") || text.Contains("Z") || text.Contains("top") || text.Contains("bottom"))
                return new csDiagramType()
                {
                    ID = 2,
                    Name = "Top"
                };
            else if (text.Contains("ISO"))
                return new csDiagramType()
                {
                    ID = 3,
                    Name = "Isometric"
                };
            else
                return new csDiagramType()
                {
                    ID = -1,
                    Name = "Unknown"
                };
        }
    }
}
