// Stand-in for the Rhino host: Rhino's own commands that the plug-in scripts, in their plainest
// working form. Files are the stand-in's own model format (FileIO/ModelFile.cs). Commands that
// change nothing the plug-in reads print that they ran.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rhino.Commands;
using Rhino.FileIO;
using Rhino.Runtime;

namespace Rhino
{
    internal static partial class BuiltInCommands
    {
        private static string FileArgument(List<string> args, out Dictionary<string, string> options)
        {
            options = args.Where(a => a.Contains('=')).ToDictionary(a => a.Substring(0, a.IndexOf('=')).TrimStart('_'), a => a.Substring(a.IndexOf('=') + 1), StringComparer.OrdinalIgnoreCase);
            var path = args.FirstOrDefault(a => !a.Contains('=') && a.Length > 1);
            // Trailing spaces of the file name are dropped, as Windows drops them.
            return path?.TrimEnd(' ');
        }

        internal static bool TryRun(string name, RhinoDoc doc, out Result result)
        {
            result = Result.Success;
            switch (name.ToLowerInvariant())
            {
                case "enter":
                    return true;
                case "selnone":
                    doc.Objects.UnselectAll();
                    return true;
                case "selall":
                    doc.Objects.Select(doc.Objects.Select(o => o.Id).ToList());
                    return true;
                case "open":
                case "new":
                {
                    var path = FileArgument(ScriptEngine.RestOfLine(), out _);
                    // A path given to new is only printed and no template is read, whereas Rhino's
                    // _New starts the document from the template file it is given.
                    var newDoc = RhinoDoc.New();
                    if (name.Equals("open", StringComparison.OrdinalIgnoreCase))
                    {
                        if (path == null || !File.Exists(path)) { RhinoApp.WriteLine("File not found: " + path); result = Result.Failure; return true; }
                        ModelFile.Read(newDoc, path);
                        newDoc.Path = path;
                    }
                    RhinoApp.WriteLine(name + ": " + (path ?? "new document"));
                    return true;
                }
                case "import":
                {
                    var path = FileArgument(ScriptEngine.RestOfLine(), out _);
                    if (path == null || !File.Exists(path)) { RhinoApp.WriteLine("File not found: " + path); result = Result.Failure; return true; }
                    ModelFile.Read(doc, path);
                    RhinoApp.WriteLine("Imported " + path);
                    return true;
                }
                case "save":
                case "saveas":
                case "export":
                {
                    var path = FileArgument(ScriptEngine.RestOfLine(), out var options) ?? doc.Path;
                    // When neither an argument nor the document's path gives a file name, the
                    // command fails here, whereas Rhino asks for a name.
                    if (path == null) { RhinoApp.WriteLine(name + ": no file name"); result = Result.Failure; return true; }
                    var export = name.Equals("export", StringComparison.OrdinalIgnoreCase);
                    var objects = export ? doc.Objects.GetSelectedObjects(false, false).ToList() : null;
                    options.TryGetValue("SaveNotes", out var notes);
                    ModelFile.Write(doc, path, objects, !export || string.Equals(notes, "Yes", StringComparison.OrdinalIgnoreCase));
                    if (!export) doc.Path = path;
                    RhinoApp.WriteLine((export ? "Exported " + objects.Count + " objects to " : "Saved ") + path);
                    return true;
                }
                case "dim":
                    result = Dim(doc);
                    return true;
                case "setview":
                    result = SetView(doc);
                    return true;
                case "setactiveview":
                    result = SetActiveView(doc);
                    return true;
                case "isometric":
                    result = Isometric(doc);
                    return true;
                case "make2d":
                    Make2d(doc, ScriptEngine.RestOfLine());
                    return true;
                case "group":
                    Group(doc);
                    return true;
                case "historypurge":
                case "disableosnap":
                case "zoom":
                {
                    var args = ScriptEngine.RestOfLine();
                    RhinoApp.WriteLine(name + " " + string.Join(" ", args) + ": ran (changes nothing here)");
                    return true;
                }
            }
            return false;
        }
    }
}
