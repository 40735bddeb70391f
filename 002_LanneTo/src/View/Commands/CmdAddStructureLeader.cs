/*
 * Adds a structure leader to a curve the user picks. A prompt loop lets the user change scale,
 * text height and several label settings, saving each change at once, until a curve is picked. The
 * pick point becomes the arrow point, shown as a temporary document point that the user may move
 * to another picked point, and an elbow point is then asked for. Label texts come from the curve's
 * user strings according to the saved settings, and csStructureLabelingHandler applies the chosen
 * scale and draws the leader.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Linq;
using LanneTo.DataAccessLayer;
using LanneTo.Logic;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using LanneTo.Properties;

namespace LanneTo.View.Commands
{
    public class CmdAddStructureLeader : Rhino.Commands.Command
    {
        private static CmdAddStructureLeader _instance;
        /// <summary>
        /// The saved setting manualStructureLeaderScaleIndex is an index into this list: it sets
        /// the option list's current entry and picks the string later passed to controlManualScale,
        /// so reordering entries changes what saved indexes mean.
        /// </summary>
        private List<string> scales = new List<string>() { "sc1", "sc2", "sc3", "sc4", "sc5", "sc10", "sc15", "sc20", "sc25", "sc30", "sc35", "sc40", "sc50" , "Auto"};
        public CmdAddStructureLeader()
        {
            _instance = this;
        }

        ///<summary>The only instance of the CmdAddStructureLeader command.</summary>
        public static CmdAddStructureLeader Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndAddStructureLeader"; }
        }

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            // Get user input - select an structural element to created a structural leader
           
            ObjRef structureObjRef;
            // Each option change saves a setting and loops back to prompt again; only an object
            // pick leaves the loop, and any other result (cancel, Enter, error) ends the command
            // with Failure.
            while (true)
            {
                // A fresh GetObject is built on every pass so the option labels show the values
                // just saved.
                GetObject getObject = new GetObject();
                getObject.SetCommandPrompt("Select structure curve");
                getObject.AcceptNothing(false);
                getObject.GeometryFilter = Rhino.DocObjects.ObjectType.Curve;

                getObject.AddOptionList("Scale", scales, Settings.Default.manualStructureLeaderScaleIndex);
                getObject.AddOption("Height", Settings.Default.manualStructureLeaderHeight.ToString());

                getObject.AddOption("AddBlockInfo", Settings.Default.setPartInfoAddBlockInfo);
                getObject.AddOption("SelectArrowPoints", Settings.Default.setPartInfoSelArrPts);
                getObject.AddOption("Orientation", Settings.Default.setPartInfoOrientation);
                getObject.AddOption("LabelInfo", Settings.Default.setPartInfoLabelInfo);

                GetResult getResult = getObject.Get();

                if (getResult == GetResult.Option)
                {
                    // Options are numbered from 1 in the order they were added above: 1 Scale, 2
                    // Height, 3 AddBlockInfo, 4 SelectArrowPoints, 5 Orientation, 6 LabelInfo.
                    switch (getObject.OptionIndex())
                    {
                        case 1:
                            Settings.Default.manualStructureLeaderScaleIndex = getObject.Option().CurrentListOptionIndex;
                            Settings.Default.Save();
                            break;
                        case 2:
                            double height = Settings.Default.manualStructureLeaderHeight;
                            // The height is written back and saved whatever GetNumber returns.
                            RhinoGet.GetNumber("Text Height", true, ref height);
                            Settings.Default.manualStructureLeaderHeight = height;
                            Settings.Default.Save();
                            break;
                        case 3:
                            if (Settings.Default.setPartInfoAddBlockInfo == "Yes")
                                Settings.Default.setPartInfoAddBlockInfo = "No";
                            else
                                Settings.Default.setPartInfoAddBlockInfo = "Yes";
                            Settings.Default.Save();
                            break;
                        case 4:
                            if (Settings.Default.setPartInfoSelArrPts == "Yes")
                                Settings.Default.setPartInfoSelArrPts = "No";
                            else
                                Settings.Default.setPartInfoSelArrPts = "Yes";
                            Settings.Default.Save();
                            break;
                        case 5:
                            if (Settings.Default.setPartInfoOrientation == "Horizontal")
                                Settings.Default.setPartInfoOrientation = "Vertical";
                            else
                                Settings.Default.setPartInfoOrientation = "Horizontal";
                            Settings.Default.Save();
                            break;
                        case 6:
                            // Cycles PartNumber, Material, OnlyThickness, Assembly, then back to
                            // PartNumber; any other stored value restarts at PartNumber.
                            if (Settings.Default.setPartInfoLabelInfo == "PartNumber")
                                Settings.Default.setPartInfoLabelInfo = "Material";
                            else if (Settings.Default.setPartInfoLabelInfo == "Material")
                                Settings.Default.setPartInfoLabelInfo = "OnlyThickness";
                            else if (Settings.Default.setPartInfoLabelInfo == "OnlyThickness")
                                Settings.Default.setPartInfoLabelInfo = "Assembly";
                            else
                                Settings.Default.setPartInfoLabelInfo = "PartNumber";
                            Settings.Default.Save();
                            break;

                    }
                }

                else if(getResult == GetResult.Object)
                {
                    structureObjRef = getObject.Object(0);
                    break;
                }
                else
                {
                    return Rhino.Commands.Result.Failure;
                }
            }


            // The point where the curve was clicked is the default arrow tip.
            Point3d arrowPt = structureObjRef.SelectionPoint();
            Guid tmpArrowPtGuid = Guid.Empty;

            // Add an Arrow Point object
            Guid arrowtmpObj = doc.Objects.AddPoint(arrowPt);
            // The temporary point shows the proposed arrow tip until the label point is known.
            doc.Objects.Select(arrowtmpObj, true, true);
            doc.Views.Redraw();

            // If user selects an arrow point, deselect the arrow points chosen by the system
            if (Settings.Default.setPartInfoSelArrPts == "Yes")
            {
                Result tmpResult = RhinoGet.GetPoint("Select Arrow Point", true, out Point3d tmpArrowPt);
                // Only a Cancel or Nothing result keeps the curve's selection point; otherwise the
                // marker is moved by the offset between the two points.
                if (!(tmpResult == Result.Cancel || tmpResult == Result.Nothing))
                {
                    // The returned id is kept so this marker can be removed after the leader is
                    // drawn.
                    tmpArrowPtGuid = doc.Objects.Transform(arrowtmpObj, Transform.Translation(tmpArrowPt - arrowPt), true);
                    doc.Objects.Select(tmpArrowPtGuid, true, true);
                    doc.Views.Redraw();

                    arrowPt = tmpArrowPt;
                }
            }

            // Get the label point
            Result resultLabelPt = RhinoGet.GetPoint("Elbow point", true, out Point3d labelPt);

            // The temporary marker is removed before returning the same non-success result.
            if (resultLabelPt != Result.Success) // If input is not valid, exit
            {
                doc.Objects.Delete(new ObjRef(arrowtmpObj), true, true);
                return resultLabelPt;
            }

            // Delete tmp object for arrow point
            doc.Objects.Delete(new ObjRef(arrowtmpObj), true, true);

            csMethods.GetLookingToText(labelPt, true, null);

            // Update labeling in the model
            csStructureLabelingHandler.controlManualScale(doc, scales[Settings.Default.manualStructureLeaderScaleIndex]);

            // Set the Elbow position, and label text right position
            bool dbIsToRight = labelPt.X < arrowPt.X;
            // Both flags are true when the label point lies on the lower-coordinate side of the
            // arrow: dbIsToRight when its X is smaller, dbIsAbove when its Y is smaller. They pick
            // the elbow side and are passed on to addStructureLeader.
            bool dbIsAbove = labelPt.Y < arrowPt.Y;
            Point3d leaderElbow;
            // The elbow sits 100 units beyond the label point, away from the arrow: for a
            // horizontal layout with the arrow at X 500 and the label at X 300, dbIsToRight is
            // true and the elbow lands at X 200.
            if (Settings.Default.setPartInfoOrientation == "Horizontal")
                    leaderElbow = dbIsToRight ? labelPt + new Point3d(-100, 0, 0) : labelPt + new Point3d(100, 0, 0);
            else leaderElbow = dbIsAbove ? labelPt + new Point3d(0, -100, 0) : labelPt + new Point3d(0, 100, 0); 
            

            // Get label information
            var label1 = structureObjRef.Object().Attributes.GetUserString("NDLabel1");
            // Either label is null when the curve has no such user string.
            var label2 = structureObjRef.Object().Attributes.GetUserString("NDLabel2");

            // With AddBlockInfo off, only the text after the last dash is kept; for example
            // "B12-P3" becomes "P3".
            if (Settings.Default.setPartInfoAddBlockInfo == "No" && label1 != null)
                label1 = label1.Split('-').Last();

            // Any LabelInfo other than PartNumber replaces the first label. Assembly and
            // OnlyThickness also blank the second label with a single space.
            if (Settings.Default.setPartInfoLabelInfo == "Material")
            {
                label1 = structureObjRef.Object().Attributes.GetUserString("NDLabelMaterial");
            }
            else if (Settings.Default.setPartInfoLabelInfo == "Assembly")
            {
                label1 = structureObjRef.Object().Attributes.GetUserString("NDAssemblyName");
                // When the curve has no assembly name of its own, it is looked up from its part
                // name.
                if (string.IsNullOrWhiteSpace(label1))
                    label1 = repoAssemblyPart.GetAssemblyName(structureObjRef.Object().Attributes.GetUserString("NDPartName"));
                label2 = " ";
            }
            else if (Settings.Default.setPartInfoLabelInfo == "OnlyThickness")
            {
                // The second label becomes the only shown text.
                label1 = label2;
                label2 = " ";
            }
            

            // Create a structure leader
            csStructureLabelingHandler.addStructureLeader(doc, arrowPt, labelPt, leaderElbow, label1, label2, dbIsToRight, dbIsAbove, Settings.Default.setPartInfoLabelInfo);

            // Delete tmp object
            if (tmpArrowPtGuid != Guid.Empty)
                doc.Objects.Delete(new ObjRef(tmpArrowPtGuid), true, true);

            // The moved arrow marker lives until the leader is created and is deleted just above.
            return Rhino.Commands.Result.Success;
        }
    }
}
