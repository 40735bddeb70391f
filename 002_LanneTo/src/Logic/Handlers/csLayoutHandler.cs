/*
 * Maps configuration values to fixed lookups. csDbConfig.CompanyID maps to a standard name, and a
 * paper size string from "A0" to "A4" maps to page dimensions and two corner points. Unknown
 * inputs fall back to defaults: the name for ID 0 for the company lookup, and A2 for both size
 * lookups.
 */
using Rhino.Geometry;

namespace LanneTo.Logic.Handlers
{
    class csLayoutHandler
    {
        
        internal static string GetCompanyStandardName()
        {
            // Any CompanyID not listed returns the same name as ID 0.
            switch (csDbConfig.CompanyID)
            {
                case 0:
                    return "Valvivel";
                case 21:
                    return "Client Alpha Marine";
                case 25:
                    return "Client Bravo Boats";
                case 43:
                    return "Client Charlie Yard";
                case 44:
                    return "Client Delta Craft";
                case 65:
                    return "Client Echo Vessels";
                case 94:
                    return "Client Foxtrot Works";
                case 58:
                    return "Client Golf Studio";
            }
            return "Valvivel";

        }
        /// <summary>
        /// The first point sits 6 in from the left and 6 below the top edge. For A3 (page height
        /// 297) that gives (6, 291); the second point is always at y = 6.
        /// </summary>
        internal static (Point2d, Point2d) getCornerPts(string assemblyLayoutSize)
        {
            switch (assemblyLayoutSize)
            {
                case "A0":
                    return (new Point2d(6, 835),
                        new Point2d(990, 6));
                case "A1":
                    return (new Point2d(6, 588),
                        new Point2d(640, 6));
                case "A2":
                    return (new Point2d(6, 414),
                       new Point2d(406, 6));
                case "A3":
                    return (new Point2d(6, 291),
                        new Point2d(322, 6));
                case "A4":
                    return (new Point2d(6, 204),
                        new Point2d(199, 6));
            }
            return (new Point2d(6, 414),
                       new Point2d(406, 6)); //A2
        }
        /// <summary>
        /// Returns (width, height) in landscape order, so A3 gives (420, 297).
        /// </summary>
        internal static (int, int) getPageSize(string assemblyLayoutSize)
        {
            switch (assemblyLayoutSize)
            {
                case "A0":
                    return (1190, 841);
                case "A1":
                    return (841, 594);
                case "A2":
                    return (594, 420);
                case "A3":
                    return (420, 297);
                case "A4":
                    return (297, 210);
            }
            // An unknown or null size falls back to A2, matching getCornerPts.
            return (594, 420); //A2
        }
    }
}
