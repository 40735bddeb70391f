// Part of the stand-in for the Rhino host API (RhinoCommon): reading a model file (the stand-in's own format, see ModelFile.cs) without opening it.
using System.IO;

namespace Rhino.FileIO
{
    public partial class File3dm
    {
        private File3dm() { }
        public File3dmNotes Notes { get; private set; }

        /// <summary>Reads the file into a document of its own, not the active one; null when the file is missing.</summary>
        public static File3dm Read(string path)
        {
            if (!File.Exists(path)) return null;
            var doc = new RhinoDoc();
            ModelFile.Read(doc, path);
            return new File3dm { Notes = new File3dmNotes { Notes = doc.Notes } };
        }
    }

    public partial class File3dmNotes
    {
        public string Notes { get; set; } = "";
    }
}
