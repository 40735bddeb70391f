/*
 * Applies translations to selected label objects, once for each target point the user picks, each
 * measured from a common start point. The selection is first narrowed by
 * csStructureLabelingHandler.filterLabelObjs. While picking goes on, a numbered orange text dot
 * marks each target, and the dots are deleted when picking ends. transformLabels is then called
 * once per target.
 */
using LanneTo.Logic.Handlers;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace LanneTo.View.Commands
{
    public class CmdCopyMoveStructureLabels : Command
    {
        public CmdCopyMoveStructureLabels()
        {
            Instance = this;
        }

        public static CmdCopyMoveStructureLabels Instance { get; private set; }

        public override string EnglishName
        {
            get { return "ndCopyMoveStructureLabels"; }
        }




        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            Result res;
            res = RhinoGet.GetMultipleObjects("Select labels to copy and move", false, Rhino.DocObjects.ObjectType.AnyObject, out Rhino.DocObjects.ObjRef[] objRefAll);
            if (res != Result.Success) return res;
            var objRefsActual = csStructureLabelingHandler.filterLabelObjs(objRefAll);
            // An empty filtered list means none of the selected objects counted as labels, so the
            // command fails before asking for any points.
            if (objRefsActual.Count == 0)
            {
                csLogger.msgBox("Please select label objects");
                return Result.Failure;
            }


            res = RhinoGet.GetPoint("Select start point for movement", true, out Point3d startPoint);
            if (res != Result.Success) return res;
            List<Point3d> movementPoints = new List<Point3d>();
            List<Guid> movementTextIds = new List<Guid>();

            // Picking ends on any non-success result, including space or Escape. The marker dots
            // are deleted at that point, and the targets already picked are still used.
            while (true)
            {
                res = RhinoGet.GetPoint("Select movement point(s) and Press space to complete selection..", false, out Point3d movePoint);
                if (res != Result.Success)
                {
                    foreach (var guid in movementTextIds)
                        doc.Objects.Delete(new Rhino.DocObjects.ObjRef(guid), true, true);

                    break;
                }
                movementPoints.Add(movePoint);

                // The dot text is the running pick count, so the third target shows 3.
                Guid id = doc.Objects.AddTextDot(movementPoints.Count.ToString() , movePoint, new Rhino.DocObjects.ObjectAttributes() { ColorSource = Rhino.DocObjects.ObjectColorSource.ColorFromObject, ObjectColor = System.Drawing.Color.Orange });
                movementTextIds.Add(id);
            }


            // Each offset is measured from startPoint, not from the previous target. For example,
            // a start of (0,0,0) with targets (10,0,0) and (20,0,0) gives offsets of 10 and 20. If
            // no target was picked, nothing is transformed but Success is still returned.
            foreach (var movePoint in movementPoints)
                csStructureLabelingHandler.transformLabels(doc, objRefsActual, Transform.Translation(movePoint - startPoint));

            doc.Views.Redraw();
            return Result.Success;
        }
    }
}
