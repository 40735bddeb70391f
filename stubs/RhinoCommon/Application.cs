// Part of the stand-in for the Rhino host API (RhinoCommon): application settings, plug-in information and document members about the application.
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Rhino
{
    public partial class RhinoDoc
    {
        /// <summary>Files open synchronously here, so no document is ever still opening when the plug-in asks.</summary>
        public bool IsOpening => false;
        public UnitSystem PageUnitSystem { get; set; } = UnitSystem.Millimeters;
    }
}

namespace Rhino.ApplicationSettings
{
    public static partial class FileSettings
    {
        public static bool AutoSaveEnabled { get; set; } = true;
    }
}

namespace Rhino.PlugIns
{
    public partial class PlugInInfo
    {
        internal PlugInInfo() { }
        public bool IsLoaded => true;
    }

    public abstract partial class PlugIn
    {
        /// <summary>The plug-ins known here are those whose assembly is loaded; the id is the assembly's Guid attribute. Null for others.</summary>
        public static PlugInInfo GetPlugInInfo(Guid pluginId)
        {
            bool loaded = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => Guid.TryParse(a.GetCustomAttributes(typeof(GuidAttribute), false).OfType<GuidAttribute>().FirstOrDefault()?.Value, out var id) && id == pluginId)
                .SelectMany(a => a.GetTypes())
                .Any(t => typeof(PlugIn).IsAssignableFrom(t) && !t.IsAbstract);
            return loaded ? new PlugInInfo() : null;
        }
    }
}
