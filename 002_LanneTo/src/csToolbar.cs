/*
 * RunCmd passes a command string to RhinoApp.RunScript with echo turned off.
 */
using Rhino;
using Rhino.UI;

namespace LanneTo
{
    [Rhino.Commands.CommandStyle(Rhino.Commands.Style.ScriptRunner)]
    internal class csToolbar
    {
        internal static void RunCmd(string v)
        {
            RhinoApp.RunScript(v, false);
            return;
        }
    }
}
