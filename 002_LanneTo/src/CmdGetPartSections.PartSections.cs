/*
 * Builds section data for the part-sections command and sorts planar curves by the world axis they
 * face. getPartSections passes its plane, name, id-list and text tuples straight to
 * CmdGetAllSections.saveCustomSections, together with the scale from settings, and drawingData is
 * filled by reference. appendToPosList finds the world axis closest to a curve's plane normal and
 * records the plane origin's coordinate on that axis.
 */
using MoreLinq;
using LanneTo.Logic.Extensions;
using LanneTo.Logic.Objects;
using LanneTo.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using Rhino.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Channels;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;

namespace LanneTo
{
    [System.Runtime.InteropServices.Guid("51f8af94-bc38-4bd1-a84c-e61028337749")]
    public partial class CmdGetPartSections : Command
    {

        internal static void getPartSections(List<(Plane, string, List<Guid>, string)> planesGuids, RhinoDoc doc, ref csDrawingData drawingData)
        {
            CmdGetAllSections.saveCustomSections(planesGuids, Settings.Default.Scale, ref drawingData);
        }

        private (List<int> xPosList, List<int> yPosList, List<int> zPosList) appendToPosList(Curve bCrv, List<int> xPosList, List<int> yPosList, List<int> zPosList)
        {
            Plane bPlane;
            bCrv.TryGetPlane(out bPlane, 0.1);
            // Each axis is tested in both directions and the smaller angle is kept. A normal of
            // (-1,0,0) therefore scores 0 for X, just as (1,0,0) does, while valueY and valueZ
            // both equal π/2.
            double[] values = { Math.Abs(Vector3d.VectorAngle(bPlane.ZAxis, Vector3d.XAxis)), Math.Abs(Vector3d.VectorAngle(bPlane.ZAxis, -Vector3d.XAxis)) };
            double valueX = values.Min();
            values = new double[] { Math.Abs(Vector3d.VectorAngle(bPlane.ZAxis, Vector3d.YAxis)), Math.Abs(Vector3d.VectorAngle(bPlane.ZAxis, -Vector3d.YAxis)) };
            double valueY = values.Min();
            values = new double[] { Math.Abs(Vector3d.VectorAngle(bPlane.ZAxis, Vector3d.ZAxis)), Math.Abs(Vector3d.VectorAngle(bPlane.ZAxis, -Vector3d.ZAxis)) };
            double valueZ = values.Min();
            double[] valueList = { valueX, valueY, valueZ };

            // On a tie, such as a normal at 45° between X and Y, more than one list receives a
            // value. Convert.ToInt32 rounds halves to even, so 12.5 becomes 12.
            if (valueList.Min() == valueX) xPosList.Add(Convert.ToInt32(bPlane.Origin.X));
            if (valueList.Min() == valueY) yPosList.Add(Convert.ToInt32(bPlane.Origin.Y));
            if (valueList.Min() == valueZ) zPosList.Add(Convert.ToInt32(bPlane.Origin.Z));

            // Add above changes the caller's lists, while the returned lists are new copies
            // without duplicates.
            return (xPosList.Distinct().ToList(), yPosList.Distinct().ToList(), zPosList.Distinct().ToList());
        }
    }
}
