/*
 * Rebuilds selected leaders at a chosen scale. RunCommand loops on a GetObject prompt: its two
 * options update and save the scale index and text height in Settings.Default, choosing objects or
 * pressing Enter ends the loop, and any other result aborts. rescaleLeaders then calls
 * controlManualScale, deletes tagged bounding curves and second-line texts, and replaces each
 * selected leader with the objects returned by addStructureLeader.
 */
using LanneTo.Logic.Handlers;
using LanneTo.Properties;
using Rhino;
using Rhino.Commands;

using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System.Collections.Generic;
using System.Linq;
using Command = Rhino.Commands.Command;

namespace LanneTo.View.Commands
{
    /// <summary>
    /// Rescales leaders of stiffeners.
    /// </summary>
    public class CmdRescaleLeaders : Command
    {
        static CmdRescaleLeaders _instance;
        public CmdRescaleLeaders()
        {
            _instance = this;
        }

        public static CmdRescaleLeaders Instance => _instance;

        public override string EnglishName => "ndRescaleLeaders";

        /// <summary>
        /// The thirteen entries of the NewScale list. Settings.Default.rescaleIndex indexes this
        /// list, so the stored index must stay between 0 and 12.
        /// </summary>
        List<string> scales = new List<string>() {"sc1","sc2","sc3","sc4","sc5","sc10","sc15","sc20","sc25","sc30","sc35","sc40","sc50"};

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            ObjRef[] selObjRefs=new ObjRef[0];
            while (true)
            {
                // The prompt is rebuilt on each pass, so the option list and the text height show
                // the values just saved.
                GetObject go = new GetObject();
                go.SetCommandPrompt("Select objects and new scale.. Press enter to rescale leaders");
                go.AcceptNothing(true);
                go.AddOptionList("NewScale", scales, Settings.Default.rescaleIndex);
                go.AddOption("TextHeight", Settings.Default.manualStructureLeaderHeight.ToString());

                // At least one object is required, with no upper limit; AcceptNothing lets Enter
                // through as well.
                GetResult getResult = go.GetMultiple(1, 0);

                if (getResult == GetResult.Object) // Objects
                {
                    selObjRefs = go.Objects();
                    break;
                }
                
                else if (getResult == GetResult.Option) // Options
                {
                    // Option indices start at 1 in the order the options were added: 1 is NewScale
                    // and 2 is TextHeight.
                    switch (go.OptionIndex())
                    {
                        case 1:
                            Settings.Default.rescaleIndex = go.Option().CurrentListOptionIndex;
                            Settings.Default.Save();
                            break;
                            
                        case 2:
                            var value = Settings.Default.manualStructureLeaderHeight;
                            RhinoGet.GetNumber("Enter new height",true, ref value);
                            Settings.Default.manualStructureLeaderHeight=value;
                            Settings.Default.Save();
                            break;
                    }
                }
                else if(getResult == GetResult.Nothing) // finish
                {       
                    // Enter with no selection leaves selObjRefs empty. rescaleLeaders still calls
                    // controlManualScale with the chosen scale, but no leader is rebuilt.
                    break;
                }
                else
                {
                    return Result.Failure;
                }
            }
            rescaleLeaders(selObjRefs, scales[Settings.Default.rescaleIndex], doc);
            doc.Views.Redraw(); 
            return Result.Success;
        }

        /// <summary>
        /// Returns the IDs of all objects added by addStructureLeader. Only objects inside
        /// selObjRefs are touched, so a second-line text or bounding curve left out of the
        /// selection stays in the document.
        /// </summary>
        internal static List<System.Guid> rescaleLeaders(ObjRef[] selObjRefs,string scale, RhinoDoc doc)
        {
            csStructureLabelingHandler.controlManualScale(doc, scale);
            var boundingCrvObjRefs = selObjRefs.Where(r => r.Object().Attributes.GetUserString("NDLeaderBoundingCurve") == "true").ToList();
            foreach (var item in boundingCrvObjRefs)
            {
                doc.Objects.Delete(item, true, true);
            }

            var mainLabelObjects = selObjRefs.Select(rr => rr.Object()).Where(r => r is LeaderObject).ToList();
            var addedGuids = new List<System.Guid>();
            foreach (var labelObject in mainLabelObjects)
            {
                var leaderObject = labelObject as LeaderObject;
                var leaderGeom = leaderObject.LeaderGeometry;
                // Only the first two leader points are read, so each leader must have at least
                // two.
                Point3d startPt = leaderGeom.Points3D[0];
                Point3d endPt = leaderGeom.Points3D[1];
                bool textGoesLeft= endPt.X < startPt.X;
                bool textGoesDown = endPt.Y < startPt.Y;

                // The new third point lies 100 units past endPt, along X when
                // setPartInfoOrientation is "Horizontal" and along Y otherwise, on the side the
                // text already went. For example, a start of (0,0,0) and an end of (-50,20,0)
                // under Horizontal give textGoesLeft and a third point of (-150,20,0).
                Point3d secondLeaderPointEndReal;
                if (Settings.Default.setPartInfoOrientation == "Horizontal")
                {
                    secondLeaderPointEndReal = textGoesLeft ? endPt + new Point3d(-100, 0, 0) : endPt + new Point3d(100, 0, 0);
                }
                else
                {
                    secondLeaderPointEndReal = textGoesDown ? endPt + new Point3d(0, -100, 0) : endPt + new Point3d(0, 100, 0);
                }

                string lineOneText = leaderGeom.Text;
                // This pairs the leader with a selected object whose NDLabel2Of user string equals
                // this leader's Id. That object must be a TextObject; it is deleted because its
                // text becomes line two of the new leader.
                var label2ObjRef = selObjRefs.Where(r => r.Object() != null).Where(r => r.Object().Attributes.GetUserString("NDLabel2Of") == (leaderObject.Id).ToString()).FirstOrDefault();
                string lineTwoText = "";
                if (label2ObjRef != null)
                {
                    lineTwoText = ((label2ObjRef.Object() as TextObject).TextGeometry).Text;
                    doc.Objects.Delete(label2ObjRef, true, true);
                }



                addedGuids.AddRange(csStructureLabelingHandler.addStructureLeader(doc, startPt, endPt, secondLeaderPointEndReal, lineOneText, lineTwoText, textGoesLeft, textGoesDown, labelObject.Attributes.GetUserString("NDLabelInfoType")));

            }

            // The old leaders are deleted only after the loop, once every replacement has been
            // built from their geometry and attributes.
            foreach (var item in mainLabelObjects)//remove old leaders!
            {
                doc.Objects.Delete(new ObjRef(item.Id), true, true);
            }

            return addedGuids;
        }
    }

}
