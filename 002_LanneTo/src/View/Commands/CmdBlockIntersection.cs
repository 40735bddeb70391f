/*
 * Collects four picked points in two pairs and hands them to csStructureLabelingHandler: the first
 * pair goes to addBlockExtensionInfo and the second to addBlockSeamIcon. Every pick goes through
 * getPtInput, which also lets the user edit the extension value and scale index held in the
 * application settings. Ending any of the four prompts without a point returns Cancel. If that
 * happens at a seam prompt, the extension info has already been added.
 */
using LanneTo.Logic.Handlers;
using LanneTo.Properties;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;

namespace LanneTo.View.Commands
{
    public class CmdBlockIntersection : Command
    {
        static CmdBlockIntersection _instance;
        public CmdBlockIntersection()
        {
            _instance = this;
        }

        public static CmdBlockIntersection Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndBlockIntersection"; }
        }


        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // One GetPoint is reused for all four prompts and only its prompt text changes;
            // AcceptNothing(false) keeps an empty Enter from coming back as a Nothing result.
            GetPoint getPt = new GetPoint();            
            getPt.AcceptNothing(false);

            getPt.SetCommandPrompt("Select start point for extension");
            Point3d startPoint = getPtInput(getPt);
            if (startPoint == Point3d.Unset) return Result.Cancel;

            getPt.SetCommandPrompt("Select end point for extension");
            Point3d endPoint = getPtInput(getPt);
            if (endPoint == Point3d.Unset) return Result.Cancel;

            csStructureLabelingHandler.addBlockExtensionInfo(startPoint, endPoint);

            getPt.SetCommandPrompt("Select start point for seam icon");
            Point3d seamStartPoint = getPtInput(getPt);
            if (seamStartPoint == Point3d.Unset) return Result.Cancel;

            getPt.SetCommandPrompt("Select end point for seam icon");
            Point3d seamEndPoint = getPtInput(getPt);
            if (seamEndPoint == Point3d.Unset) return Result.Cancel;

            csStructureLabelingHandler.addBlockSeamIcon(seamStartPoint, seamEndPoint);


            return Result.Success;
        }

        /// <summary>
        /// Loops until a point is picked or the get ends some other way. The options are rebuilt on
        /// every pass so their labels show the current saved values. Picking an option updates and
        /// saves that setting, then prompts again. Any result other than Option or Point yields
        /// Point3d.Unset, which the caller treats as cancel.
        /// </summary>
        Point3d getPtInput(GetPoint getPt)
        {
            while (true)
            {
                getPt.ClearCommandOptions();
                getPt.AddOption("ExtensionValue", Settings.Default.blockIntExtValue.ToString());
                getPt.AddOptionList("Scale", csStructureLabelingHandler.scales, Settings.Default.blockIntScaleIndex);            

                var res = getPt.Get();
                if (res == GetResult.Option)
                {
                    // Rhino option indexes start at 1 in the order the options were added, so 1 is
                    // ExtensionValue and any other index is taken to be the Scale list.
                    if (getPt.OptionIndex() == 1)
                    {
                        double val = Settings.Default.blockIntExtValue;
                        // The result of GetNumber is not checked, so whatever val holds afterwards
                        // is written back and saved.
                        RhinoGet.GetNumber("ExtensionValue", true, ref val);
                        Settings.Default.blockIntExtValue = val;
                        Settings.Default.Save();                    
                    }
                    else
                    {
                        // The zero-based position chosen in the scales list becomes the default
                        // index shown when the options are rebuilt on the next pass.
                        int val = getPt.Option().CurrentListOptionIndex;
                        Settings.Default.blockIntScaleIndex = val;
                        Settings.Default.Save();
                    }
                    continue;
                }
                if (res == GetResult.Point)
                {
                    return getPt.Point();
                }
                return Point3d.Unset;
            }


        }
    }
}
