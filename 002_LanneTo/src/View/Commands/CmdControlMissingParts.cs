/*
 * Lets the user toggle two string settings, SearchWithBlock and ControlType, and then looks up
 * missing parts with csStructureLabelingHandler.getMissingParts. The option loop runs before the
 * lookup and exits on any result other than an option click. The first tuple item is the list of
 * missing parts. The second and third items go either to FormMissingParts or, when nothing is
 * missing, into a message showing the project and the comma-joined block names.
 */
using LanneTo.Logic.Handlers;
using LanneTo.View.Forms;
using Rhino;
using Rhino.Commands;
using Rhino.Input;
using Rhino.Input.Custom;

namespace LanneTo.View.Commands
{
    public class CmdControlMissingParts : Command
    {
        private static CmdControlMissingParts _instance;
        public CmdControlMissingParts()
        {
            _instance = this;
        }

        public static CmdControlMissingParts Instance
        {
            get { return _instance; }
        }


        public override string EnglishName
        {
            get { return "ndControlMissingParts"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            GetOption go;
            // A fresh GetOption is built on each pass so the option labels show the values just
            // toggled. A click flips one setting, saves it and prompts again. Any other result,
            // such as space, Enter or Escape, breaks out and the lookup still runs.
            do
            {
                go = new GetOption();
                go.SetCommandPrompt("Press any space to continue..");
                go.AddOption("SearchWithBlock", Properties.Settings.Default.controlMissingPartsWithBlock);
                go.AddOption("ControlType", Properties.Settings.Default.controlMissingPartsControlType);
                var res = go.Get();
                if (res == GetResult.Option)
                {
                    // Options are told apart by their English name, and any option that is not
                    // ControlType is treated as SearchWithBlock.
                    if (go.Option().EnglishName == "ControlType")
                    {
                        // Switches between AllParts and OnlyDrawingParts; any stored value other
                        // than AllParts becomes AllParts.
                        if (Properties.Settings.Default.controlMissingPartsControlType == "AllParts")
                            Properties.Settings.Default.controlMissingPartsControlType = "OnlyDrawingParts";
                        else
                            Properties.Settings.Default.controlMissingPartsControlType = "AllParts";
                        Properties.Settings.Default.Save();

                    }
                    else
                    {
                        // Switches between Yes and No; any stored value other than Yes becomes
                        // Yes.
                        if (Properties.Settings.Default.controlMissingPartsWithBlock == "Yes")
                            Properties.Settings.Default.controlMissingPartsWithBlock = "No";
                        else
                            Properties.Settings.Default.controlMissingPartsWithBlock = "Yes";
                        Properties.Settings.Default.Save();
                    }
                    continue;
                }
                break;
            }
            while (true);



            var missingParts = csStructureLabelingHandler.getMissingParts(doc);
            // A non-empty Item1 opens FormMissingParts as a non-modal window. Otherwise a message
            // box reports the project and the blocks that were checked.
            if (missingParts.Item1.Count > 0)
            {
                FormMissingParts formMissingParts = new FormMissingParts(missingParts.Item1, missingParts.Item2, missingParts.Item3);
                formMissingParts.BringToFront();
                formMissingParts.Show();
            }
            else
            {
                csLogger.msgBox(string.Format("Project : {0}\n\nBlock(s) : {1}\n\nAll parts are labeled in the document!", missingParts.Item2, string.Join(", ", missingParts.Item3)));
            }

            return Result.Success;
        }


    }
}
