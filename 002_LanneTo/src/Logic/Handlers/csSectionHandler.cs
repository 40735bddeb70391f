/*
 * Cuts structural parts with a single section plane and adds the resulting curves to the document
 * so they are projected with the rest of the scene. controlAndAppendSection picks the plane from
 * the scene's diagram through getSectionPlane, intersects each part whose layer path contains
 * STRUCTURE, and appends every new curve's id to the caller's list.
 */
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;

namespace LanneTo.Logic.Handlers
{
    internal class csSectionHandler
    {
        internal static void controlAndAppendSection(CmdMake2dAuto.sceneScaleInfo sceneInfo,
            List<long> bBoxVals, ref List<Guid> toProjectGuids, ObjRef[] sectionPartRefs)
        {
            // A setting of No turns sectioning off entirely and leaves toProjectGuids unchanged.
            if (Properties.Settings.Default.getPartSectionsSceneProjectAddSection == "No")
                return;
            Plane sectionPlane = getSectionPlane(sceneInfo.diagram, bBoxVals);
            ObjRef[] structuralParts = sectionPartRefs.Where(r => RhinoDoc.ActiveDoc.Layers[r.Object().Attributes.LayerIndex].FullPath.Contains("STRUCTURE")).ToArray();
            foreach (ObjRef partRef in structuralParts)
            {
                Curve[] intCurves;
                Point3d[] points;
                Rhino.Geometry.Intersect.Intersection.BrepPlane(partRef.Brep(), sectionPlane, 0.1, out intCurves, out points);
                // A null curve array means this part has no section, so it is skipped.
                if (intCurves == null)
                { continue; }
                foreach (Curve curve in intCurves)
                {

                    Guid guid = RhinoDoc.ActiveDoc.Objects.AddCurve(curve);
                    RhinoObject crv = new ObjRef(guid).Object();
                    // Each section curve takes its part's layer, and the change is committed
                    // before its id is recorded.
                    crv.Attributes.LayerIndex = partRef.Object().Attributes.LayerIndex;
                    crv.CommitChanges();
                    toProjectGuids.Add(crv.Id);

                }

            }
        }

        static Plane getSectionPlane(string diagram, List<long> bBoxVals)
        {
            // bBoxVals is read in pairs for X (0, 1), Y (2, 3) and Z (4, 5). The midpoint uses
            // long division, so 3 and 8 give 5.
            switch (diagram)
            {
                case "Frames":
                    return new Plane(new Point3d((bBoxVals[0] + bBoxVals[1]) / 2, 0, 0), Vector3d.YAxis, Vector3d.ZAxis);
                case "Top":
                    return new Plane(new Point3d(0, 0, (bBoxVals[4] + bBoxVals[5]) / 2), Vector3d.XAxis, Vector3d.YAxis);
                case "Bottom":
                    return new Plane(new Point3d(0, 0, (bBoxVals[4] + bBoxVals[5]) / 2), Vector3d.XAxis, -Vector3d.YAxis);
                case "Side":
                    return new Plane(new Point3d(0, (bBoxVals[2] + bBoxVals[3]) / 2, 0), Vector3d.XAxis, Vector3d.ZAxis);
                case "Side Reverse":
                    return new Plane(new Point3d(0, (bBoxVals[2] + bBoxVals[3]) / 2, 0), Vector3d.XAxis, Vector3d.ZAxis);
                default:
                    // Any other diagram name yields Plane.Unset.
                    return Plane.Unset;

            }
        }
    }
}
