// Stand-in for the Rhino host API (RhinoCommon): the geometry of a document object is the
// document's; what RhinoObject.Geometry (and CurveGeometry, TextGeometry, ...) gives is a copy to
// edit. Edits to it show in the document only when the object's CommitChanges runs (or the
// geometry is replaced). As Rhino's object references are short-lived, uncommitted edits are
// dropped when the plug-in command that made them ends, and, outside any command (a modeless
// form), when the object is looked up in the document again.
using System.Collections.Generic;
using Rhino.Geometry;

namespace Rhino.DocObjects
{
    public partial class RhinoObject
    {
        private static readonly HashSet<RhinoObject> withEdits = new HashSet<RhinoObject>();
        private GeometryBase documentGeometry, editedGeometry;

        /// <summary>The geometry as the document holds it, without uncommitted edits.</summary>
        internal GeometryBase DocumentGeometry => documentGeometry;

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

        /// <summary>The object as a new lookup in the document gives it: outside any command, without the uncommitted geometry edits of earlier lookups.</summary>
        internal RhinoObject LookedUp()
        {
            if (!Runtime.ScriptEngine.InCommand) editedGeometry = null;
            return this;
        }

        internal static void DropUncommittedEdits()
        {
            foreach (var o in withEdits) o.editedGeometry = null;
            withEdits.Clear();
        }
    }
}
