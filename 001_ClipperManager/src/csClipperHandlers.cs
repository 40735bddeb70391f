using System;
using Rhino;
using Rhino.DocObjects;

namespace ClipperManager
{
    /// <summary>
    /// Document event handlers of the clipping planes. csCPManager detaches onAttrModify around its
    /// own moves of the planes and attaches it again after them.
    /// </summary>
    public static class csClipperHandlers
    {
        /// <summary>
        /// Keeps a clipping plane tagged with the "CP" user string on its layer and in its mode:
        /// a change made while the handler is attached is set back.
        /// </summary>
        public static void onAttrModify(object sender, RhinoModifyObjectAttributesEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(e.OldAttributes.GetUserString("CP")))
                return;
            if (e.NewAttributes.LayerIndex == e.OldAttributes.LayerIndex && e.NewAttributes.Mode == e.OldAttributes.Mode)
                return;
            ObjectAttributes restored = e.NewAttributes.Duplicate();
            restored.LayerIndex = e.OldAttributes.LayerIndex;
            restored.Mode = e.OldAttributes.Mode;
            // Detached while restoring, so the restore itself is not set back.
            RhinoDoc.ModifyObjectAttributes -= onAttrModify;
            e.Document.Objects.ModifyAttributes(e.RhinoObject, restored, true);
            RhinoDoc.ModifyObjectAttributes += onAttrModify;
        }
    }
}
