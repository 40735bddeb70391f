/*
 * Rhino command ndCreateProject: shows the create-project form modally and returns Success
 * whatever happens in the form.
 */
using Rhino;
using Rhino.Commands;

namespace LanneTo
{
    public class CmdCreateProject : Command
    {
        static CmdCreateProject _instance;
        public CmdCreateProject()
        {
            _instance = this;
        }

        public static CmdCreateProject Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndCreateProject"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormCreateProject form = new FormCreateProject();
            form.BringToFront();
            // ShowDialog blocks until the form closes, so the command finishes only after the user
            // is done.
            form.ShowDialog();
            return Result.Success;
        }
    }
}
