/*
 * Rhino command that opens the shipyard creation form as a modal dialog. It does so only when
 * csDbConfig.CompanyID is zero; any other value shows a message box and returns Failure without
 * opening the form.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Geometry;
using Rhino.UI;
using LanneTo.Logic;

namespace LanneTo
{
    public class CmdCreateShipyard : Command
    {

        static CmdCreateShipyard _instance;
        public CmdCreateShipyard()
        {
            // Each construction overwrites the static field, so Instance returns the most recently
            // created command object.
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdCreateShipyard Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndCreateShipyard"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            if (csDbConfig.CompanyID != 0)
            {
                csLogger.msgBox("You don't have access to this command!");
                return Result.Failure;
            }
            var createShipyard = new FormCreateShipyard();
            createShipyard.BringToFront();
            createShipyard.ShowDialog();

            return Result.Success;
        }
    }
}
