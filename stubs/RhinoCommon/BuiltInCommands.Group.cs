// Part of the stand-in for the Rhino host: Rhino's _Group as the plug-in scripts it (after -_Make2D):
// the selected objects become one new group.
using System.Linq;

namespace Rhino
{
    internal static partial class BuiltInCommands
    {
        private static void Group(RhinoDoc doc)
        {
            var ids = doc.Objects.GetSelectedObjects(false, false).Select(o => o.Id).ToList();
            if (ids.Count == 0) { RhinoApp.WriteLine("group: nothing selected"); return; }
            int index = doc.Groups.Add(ids);
            RhinoApp.WriteLine("group: " + ids.Count + " objects in " + doc.Groups.FindIndex(index).Name);
        }
    }
}
