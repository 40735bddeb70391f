/*
 * Mirrors structure labels across a line the user draws: the picked objects are filtered down to
 * label objects, and the handler applies one mirror transform to all of them.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using LanneTo.DataAccessLayer;
using LanneTo.Logic.Handlers;
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanneTo.View.Commands
{
    public class CmdMirrorStructureLabels : Rhino.Commands.Command
    {
        public CmdMirrorStructureLabels() { Instance = this; }
        public static CmdMirrorStructureLabels Instance { get; private set; }
        public override string EnglishName => "ndMirrorStructureLabels";

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Ask user to select entities
            ObjRef[] objRefs;
            Result rc = RhinoGet.GetMultipleObjects("Select labels to mirror", false, ObjectType.AnyObject, out objRefs);
            // A cancelled or failed pick ends the command with that result.
            if (rc != Rhino.Commands.Result.Success) return rc;

            List<ObjRef> labelObjs = csStructureLabelingHandler.filterLabelObjs(objRefs);

            // Exit command, if no structure label is there
            if (labelObjs.Count == 0)
            {
                csLogger.msgBox("Please select label objects");
                return Rhino.Commands.Result.Failure;
            }

            Line line;
            Result lineResult = RhinoGet.GetLine(out line);
            if (lineResult != Rhino.Commands.Result.Success) return lineResult;
            // The plane runs through the line's start, with its X axis along the line and its Y
            // axis along world Z, so it is vertical. For example, a line along world X gives the
            // XZ plane, and mirroring flips the labels' Y coordinates about the line.
            Plane plane = new Plane(line.From, line.To - line.From, Vector3d.ZAxis);

            csStructureLabelingHandler.transformLabels(doc, labelObjs, Transform.Mirror(plane));


            // Redraw viewport
            doc.Views.Redraw();

            return Rhino.Commands.Result.Success;
        }
    }
}
