/*
 * Turns a stored drawing-settings string into a csDrawingData object and then regenerates the
 * drawing from it. ConvertToObj reads values by position in the split text, so the order of fields
 * in the string matters. UpdateDrawing writes some of those fields into the saved settings,
 * unlocks the Make2D layer, and gathers the Brep objects whose user strings match the stored IDs.
 * It then hands them to CmdGetPartSections for scene or section output. Along the way it changes
 * the settings, the active Rhino document, and static fields on FormSceneMonitor and
 * CmdMake2dAuto.
 */
using Rhino;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using System.Linq;
using System.Collections.Generic;
using LanneTo.Logic.Extensions;
using System;
using System.Windows.Forms;
using Rhino.DocObjects;
using Rhino.Geometry;
using System.Globalization;

namespace LanneTo.Logic.Handlers
{
    class csDrawingDataHandler
    {
        internal static csDrawingData ConvertToObj(string text)
        {
            // The text is split on every '~' or '#' character, with empty pieces dropped. Each
            // piece is kept only if it has exactly one '='; anything else becomes an empty string.
            // Keys are ignored and values are read by position: "a=5~#~b=Scene" gives ids[0]="5"
            // and ids[1]="Scene". With fewer than 13 pieces, the indexing below throws.
            string[] ids = text.Split("~#~".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Select(r => r.Split('=').Count() != 2 ? "" : r.Split('=')[1]).ToArray();
            csDrawingData doc = new csDrawingData();
            // Convert.ToInt32 throws on a non-numeric value, so the padding field must hold a
            // number.
            doc.Padding = Convert.ToInt32(ids[0]);
            doc.Type = ids[1];
            doc.SectionType = ids[2];
            doc.AddPartProjections = ids[3];
            doc.StiffenerNameFormat = ids[4];
            doc.Scale = ids[5];
            doc.RefLineState = ids[6];
            doc.PlanarRefPartID = ids[7];
            // A blank ID field becomes an empty list rather than a list holding one empty string;
            // the same holds for the four lists below.
            doc.PartIDs = string.IsNullOrWhiteSpace(ids[8]) ? new List<string>() : ids[8].Split(',').ToList();
            doc.StiffenerIDs = string.IsNullOrWhiteSpace(ids[9]) ? new List<string>() : ids[9].Split(',').ToList();
            doc.ProfileIDs = string.IsNullOrWhiteSpace(ids[10]) ? new List<string>() : ids[10].Split(',').ToList();
            doc.AdditionalPartIDs = string.IsNullOrWhiteSpace(ids[11]) ? new List<string>() : ids[11].Split(',').ToList();
            doc.AdditionalStiffenerIDs = string.IsNullOrWhiteSpace(ids[12]) ? new List<string>() : ids[12].Split(',').ToList();
            // Fields 13 and 14 are optional. A missing index, a bad byte, a failed number parse or
            // a result that is not a Curve all land in the catch.
            try
            {
                // Support for manual section
                doc.SectionManualCurve = csMethods.DeserializeFromBytes(
                    ids[13].Split(',').Select(r => Byte.Parse(r)).ToArray()
                ) as Curve;
                // The width direction is three comma-separated numbers parsed with the invariant
                // culture, so '.' is the decimal mark; "0,1,0" gives the vector (0,1,0).
                var curveDir = ids[14].Split(',');
                doc.SectionManualCurveWidthDirection = new Vector3d(
                    Double.Parse(curveDir[0], CultureInfo.InvariantCulture),
                    Double.Parse(curveDir[1], CultureInfo.InvariantCulture),
                    Double.Parse(curveDir[2], CultureInfo.InvariantCulture)
                );
            }
            catch
            {
                // A null curve and an unset vector mark that no manual section was read.
                doc.SectionManualCurve = null;
                doc.SectionManualCurveWidthDirection = Vector3d.Unset;
            }
            return doc;
        }

        /// <summary>
        /// The four drawing settings are saved before any export call runs; sectionSystem is then
        /// forced to "Structure" with a second save.
        /// </summary>
        internal static void UpdateDrawing(csDrawingData data)
        {
            // Update Locked Settings
            Settings.Default.getPartSectionsType = data.Type;
            Settings.Default.getPartSectionsStiffenerNameFormat = data.StiffenerNameFormat;
            Settings.Default.Scale = data.Scale;
            Settings.Default.getPartSectionsRefLine = data.RefLineState;
            Settings.Default.Save();
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            // isLocked is true only when the Make2D layer exists and was locked; it is kept so the
            // layer can be locked again at the end.
            bool isLocked = csLayerHandler.UnlockMake2DLayer(doc);
            Settings.Default.sectionSystem = "Structure";
            Settings.Default.Save();
            FormSceneMonitor.selectedSystemName = "Structure";
            CmdMake2dAuto.filePath = CmdMake2dAuto.getFilePath();

            // Gather Objects
            List<RhinoObject> rhinoObjs = doc.Objects.FindByObjectType(ObjectType.Brep)
                .Where(r => data.PartIDs.Contains(r.Attributes.GetUserString("PartID"))).ToList();
            // Parts, stiffeners and profiles are matched on separate user-string keys, and an
            // object matching more than one list is added once per match.
            rhinoObjs.AddRange(doc.Objects.FindByObjectType(ObjectType.Brep)
                .Where(r => data.StiffenerIDs.Contains(r.Attributes.GetUserString("StiffenerID"))).ToList());
            rhinoObjs.AddRange(doc.Objects.FindByObjectType(ObjectType.Brep)
                .Where(r => data.ProfileIDs.Contains(r.Attributes.GetUserString("NSProfileID"))).ToList());
            // Only the first Brep whose PartID equals PlanarRefPartID is used.
            RhinoObject planarRefPart = doc.Objects.FindByObjectType(ObjectType.Brep)
                .Where(r => r.Attributes.GetUserString("PartID") == data.PlanarRefPartID).FirstOrDefault();
            ObjRef[] rhinoObjRefs = rhinoObjs.Select(r => new ObjRef(r.Id)).ToArray();
            // planarRef is null when no reference ID is stored or no object matches; it is passed
            // unchanged to both export paths.
            ObjRef[] planarRef = string.IsNullOrWhiteSpace(data.PlanarRefPartID) || planarRefPart == null ? null : new ObjRef[] { new ObjRef(planarRefPart.Id) };

            // Save Images
            CmdGetPartSections.setStiffenerNames(ref rhinoObjRefs, doc, ref data);
            // Type picks the export path. Any value other than "Scene" or "Section" only shows a
            // message, and the objects are still reset below.
            if (data.Type == "Scene")
                CmdGetPartSections.saveScenes(rhinoObjRefs, planarRef, data.Padding, ref data);
            else if (data.Type == "Section")
                CmdGetPartSections.saveSections(rhinoObjRefs, planarRef, data.Padding, doc, ref data);
            else
                csLogger.msgBox("Update Drawings command only supports 'Scene' and 'Section' types!");
            // After export, each gathered object is set back to Normal mode and committed.
            foreach (ObjRef obj in rhinoObjRefs)
            {
                RhinoObject r = obj.Object();
                r.Attributes.Mode = ObjectMode.Normal;
                r.CommitChanges();
            }

            // Lock Make2d layer
            if (isLocked) csLayerHandler.LockMake2DLayer(doc);
            csLogger.log("Done.");
        }
    }
}
