/*
 * Runs the ndGetScaleDiagram command, which opens a FormGetScaleDiagram window built with the
 * fixed arguments "Frames" and "1/25".
 */
using Rhino;
using Rhino.Commands;

namespace LanneTo
{
    public class CmdGetScaleDiagram : Command
    {
        private static CmdGetScaleDiagram _instance;

        public CmdGetScaleDiagram()
        {
            _instance = this;
        }

        public static CmdGetScaleDiagram Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndGetScaleDiagram"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var formGetScaleDiagram = new FormGetScaleDiagram("Frames", "1/25", null);
            formGetScaleDiagram.BringToFront();
            // Show opens the form without blocking, so the command reports Success at once without
            // waiting for the window to close.
            formGetScaleDiagram.Show();
            return Result.Success;
        }
    }
}
