// Stand-in for the Rhino host API (RhinoCommon): the geometry of a document object is the
// document's; what RhinoObject.Geometry (and CurveGeometry, TextGeometry, ...) gives is a copy to
// edit. Edits to it show in the document only when the object's CommitChanges runs (or the
// geometry is replaced); uncommitted edits are dropped when the plug-in command that made them
// ends, as the short-lived object references of a command are.
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public partial class RhinoObject
    {
        private static readonly HashSet<RhinoObject> withEdits = new HashSet<RhinoObject>();
        private GeometryBase documentGeometry, editedGeometry;

        private GeometryBase EditableGeometry()
        {
            if (Document == null || documentGeometry == null) return documentGeometry;
            if (editedGeometry == null)
            {
                editedGeometry = documentGeometry.Duplicate();
                withEdits.Add(this);
            }
            return editedGeometry;
        }

        private void SetGeometry(GeometryBase geometry)
        {
            documentGeometry = geometry;
            editedGeometry = null;
        }

        private void CommitGeometry()
        {
            if (editedGeometry != null) documentGeometry = editedGeometry;
            editedGeometry = null;
        }

        internal static void DropUncommittedEdits()
        {
            foreach (var o in withEdits) o.editedGeometry = null;
            withEdits.Clear();
        }
    }
}
