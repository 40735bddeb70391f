/*
 * Registers the ndSelectProject command, which opens the project selection form as a modal dialog
 * and returns success whatever the user picks or cancels.
 */
using Rhino;
using Rhino.Commands;
using System.Windows.Forms;
using System.Linq.Expressions;

namespace LanneTo
{
    public class CmdSelectProject : Command
    {
        static CmdSelectProject _instance;
        public CmdSelectProject()
        {
            _instance = this;
        }

        public static CmdSelectProject Instance => _instance;

        public override string EnglishName => "ndSelectProject";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            
            var select = new FormSelectProject();
            select.BringToFront();
            // ShowDialog blocks until the form closes; its result is ignored.
            select.ShowDialog();

            return Result.Success;
        }
    }
}
