/*
 * Opens the library manager form as a modeless, topmost window, unless a form of that name is
 * already open.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using LanneTo.DataAccessLayer;
using LanneTo.Logic;
using LanneTo.Logic.Handlers;
using LanneTo.Logic.Objects;
using LanneTo.View.Forms;
using Rhino.DocObjects;

namespace LanneTo.View.Commands
{
    public class CmdLibraryManager : Rhino.Commands.Command
    {
        public CmdLibraryManager() { Instance = this; }
        public static CmdLibraryManager Instance { get; private set; }
        public override string EnglishName => "ndLibraryManager";

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            bool isOpen = false;
            csFormHandler.CheckOpenForm("FormLibraryManager", out isOpen);

            // An already open form counts as success, so repeated runs never open a second window.
            if (isOpen) return Rhino.Commands.Result.Success;

            FormLibraryManager frmLibraryManager = new FormLibraryManager();
            frmLibraryManager.TopMost = true;
            frmLibraryManager.BringToFront();
            frmLibraryManager.Show();

            return Rhino.Commands.Result.Success;
        }
    }
}
