/*
 * Opens the assembly manager window as a non-modal, topmost form. It first asks csFormHandler, by
 * the form's type name, whether one is already open. If the flag it returns is set, the command
 * reports success without creating a second window.
 */
using LanneTo.Logic.Handlers;
using LanneTo.View.Forms;
using Rhino;
using Rhino.Commands;

namespace LanneTo.View.Commands
{
    [CommandStyle(Style.ScriptRunner)]
    public class CmdAssemblyManager : Command
    {
        public CmdAssemblyManager()
        {
            // The constructor stores the new object in the static Instance property, so other code
            // can reach the command through it.
            Instance = this;
        }

        public static CmdAssemblyManager Instance { get; private set; }

        public override string EnglishName
        {
            get { return "ndAssemblyManager"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            bool isOpen;
            csFormHandler.CheckOpenForm(nameof(FormAssemblyManager), out isOpen);

            if(isOpen)
            {
                return Result.Success;
            }
            FormAssemblyManager formAssembly = new FormAssemblyManager();
            formAssembly.TopMost = true;
            formAssembly.BringToFront();
            formAssembly.Show();
            return Result.Success;
        }
    }
}
