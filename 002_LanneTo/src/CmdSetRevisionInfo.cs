using System.Windows.Forms;
using Rhino;
using Rhino.Commands;

namespace LanneTo
{
    /// <summary>
    /// Opens the revision form modelessly, so the command returns while the form stays open and
    /// Rhino remains usable.
    /// </summary>
    public class CmdSetRevisionInfo : Command
    {
        /// <summary>The only instance of this command.</summary>
        private static CmdSetRevisionInfo _instance;

        public CmdSetRevisionInfo()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdSetRevisionInfo Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndSetRevisionInfo"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            FormSetRevisionInfo form1 = new FormSetRevisionInfo();
            form1.BringToFront();
            // Show rather than ShowDialog: the command reports success as soon as the form
            // appears, not when it closes.
            form1.Show();
            return Result.Success;
        }


    }
}
