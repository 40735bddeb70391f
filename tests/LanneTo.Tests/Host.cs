using System.IO;
using Rhino;
using Rhino.Runtime;

namespace LanneTo.Tests
{
    /// <summary>Starts the plug-in once through the host program, as the start command does.</summary>
    public static class Host
    {
        private static bool loaded;

        /// <summary>A new active document holding the model text, with the plug-in loaded.</summary>
        public static RhinoDoc Open(string model)
        {
            if (!loaded)
            {
                RhinoDoc.New();
                RhinoHost.Program.LoadPlugIn(typeof(LanneToPlugIn).Assembly.Location);
                loaded = true;
            }
            var path = Path.GetTempFileName();
            File.WriteAllText(path, model);
            ScriptEngine.RunScript("_-Open \"" + path + "\" _Enter", false);
            return RhinoDoc.ActiveDoc;
        }
    }
}
