/*
 * Finds or creates layers in the active Rhino document under a top-level "STRUCTURE" layer, and
 * toggles the lock on a "Make2D" layer. getLayerIndex is the entry point used by
 * setLayerForLegendObjs. It creates the parent and child through createChildLayer when they are
 * missing. UnlockMake2DLayer and LockMake2DLayer form a pair placed around work that needs the
 * Make2D layer editable.
 */
using Rhino.DocObjects;
using System.Collections.Generic;

namespace LanneTo.Logic.Handlers
{
    class csLayerHandler
    {
        /// <summary>
        /// Change Layer for schema objects
        /// </summary>
        /// <param name="legendGuids"></param>
        internal static void setLayerForLegendObjs(List<System.Guid> legendGuids)
        {
            // Every legend object is moved onto STRUCTURE::SchemaObjects and committed one at a
            // time.
            int layerIndex = csLayerHandler.getLayerIndex("SchemaObjects");
            foreach (var guid in legendGuids)
            {
                var legendObj = new Rhino.DocObjects.ObjRef(guid).Object();
                legendObj.Attributes.LayerIndex = layerIndex;
                legendObj.CommitChanges();
            }
        }

        internal static int getLayerIndex(string layerName)
        {
            Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
            // -2 is passed as the not-found result, so every comparison with -2 below means the
            // layer is missing. "SchemaObjects" looks up "STRUCTURE::SchemaObjects".
            int layerIndex = doc.Layers.FindByFullPath("STRUCTURE::" + layerName, -2);
            int parent = doc.Layers.FindByFullPath("STRUCTURE", -2);
            if (layerIndex != -2) { } //layers exists proceed
            else if (parent != -2)
            {
                layerIndex = csLayerHandler.createChildLayer(layerName, parent);
            } //parent exists, create child
            else
            {
                int parentIndex = doc.Layers.Add("STRUCTURE", System.Drawing.Color.Black);
                layerIndex = csLayerHandler.createChildLayer(layerName, parentIndex);
            } //create parent and create child
            // Visibility and lock are reset on every call, whether the layer was found or just
            // created: FrameRuler is locked and every other layer is unlocked.
            doc.Layers[layerIndex].IsVisible = true;
            if (layerName == "FrameRuler") doc.Layers[layerIndex].IsLocked = true;
            else doc.Layers[layerIndex].IsLocked = false;
            return layerIndex;
        }

        /// <summary>
        /// The parent is linked by its layer Id, looked up from the given index; the value returned
        /// is the new index from Layers.Add.
        /// </summary>
        internal static int createChildLayer(string layerName, int parentIndex)
        {
            Layer layer = new Layer();
            layer.Name = layerName;
            layer.ParentLayerId = Rhino.RhinoDoc.ActiveDoc.Layers[parentIndex].Id;
            if (layerName.StartsWith("FB"))
            {
                if (Rhino.RhinoDoc.ActiveDoc.Layers[parentIndex].Name.Contains("Flatbar"))
                    layer.Color = System.Drawing.Color.Black;
                else
                    layer.Color = System.Drawing.Color.Black;
            }
            // Names starting with FB, HP, TB or AB are coloured black; other names keep the
            // default colour of a new Layer.
            if (layerName.StartsWith("HP") || layerName.StartsWith("TB") || layerName.StartsWith("AB"))
            {
                layer.Color = System.Drawing.Color.Black;
            }
            return Rhino.RhinoDoc.ActiveDoc.Layers.Add(layer);
        }

        internal static bool UnlockMake2DLayer(Rhino.RhinoDoc doc)
        {
            // Unlocks layer however if it returns true i.e. it was locked
            int layerIndex = doc.Layers.FindByFullPath("Make2D", -2);
            // A missing layer reports false, so the caller will not try to lock it later.
            if (layerIndex == -2) return false;
            bool isLocked = doc.Layers[layerIndex].IsLocked;
            doc.Layers[layerIndex].IsLocked = false;
            return isLocked;
        }

        internal static void LockMake2DLayer(Rhino.RhinoDoc doc)
        {
            // Locks layer
            int layerIndex = doc.Layers.FindByFullPath("Make2D", -2);
            // This expects the layer to exist; UpdateDrawing calls it only after UnlockMake2DLayer
            // returned true, which means the layer was found.
            doc.Layers[layerIndex].IsLocked = true;
        }
    }
}
