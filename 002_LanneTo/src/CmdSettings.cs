using Rhino;
using Rhino.Commands;

namespace LanneTo
{
    public class CmdSettings : Command
    {
        /// <summary>The only instance of this command.</summary>
        private static CmdSettings _instance;

        public CmdSettings()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdSettings Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndSettings"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            var frm = new FormSettings();
            // TopMost keeps the modal settings dialog above the Rhino window while it blocks.
            frm.TopMost = true;
            frm.ShowDialog();
            return Result.Success;
        }
    }
}
