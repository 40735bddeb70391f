/*
 * Rhino command that opens the project editing form as a topmost modal dialog and returns Success
 * once the dialog closes, with no access check.
 */
using Rhino;
using Rhino.Commands;
using Rhino.UI;
using System.Windows.Forms;

namespace LanneTo
{
    public class CmdEditProject : Command
    {
        static CmdEditProject _instance;
        public CmdEditProject()
        {
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdEditProject Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndEditProject"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var editProject = new FormEditProject();
            // TopMost is set before ShowDialog so the form stays above other windows while it
            // blocks the command.
            editProject.TopMost = true;
            editProject.BringToFront();
            editProject.ShowDialog();

            return Result.Success;
        }
    }
}
