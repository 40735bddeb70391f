/*
 * Rhino command ndAddUser: opens the add-user form as a modal, topmost dialog and returns Success
 * however the dialog closes.
 */
using Rhino;
using Rhino.Commands;

namespace LanneTo
{
    public class CmdAddUser : Command
    {
        /// <summary>
        /// Set by the constructor; Instance returns the most recently constructed command.
        /// </summary>
        static CmdAddUser _instance;
        public CmdAddUser()
        {
            _instance = this;
        }

        public static CmdAddUser Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndAddUser"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormAddUser form = new FormAddUser();
            form.TopMost = true;
            form.BringToFront();
            form.ShowDialog();
            return Result.Success;
        }
    }
}
