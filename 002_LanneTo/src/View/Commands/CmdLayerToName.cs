/*
 * Renames every object in the document to the name of the layer it sits on, logging before and
 * after.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;

namespace LanneTo.View.Commands
{
    public class CmdLayerToName : Rhino.Commands.Command
    {
        public CmdLayerToName() { Instance = this; }
        public static CmdLayerToName Instance { get; private set; }
        public override string EnglishName => "ndLayerToName";

        protected override Rhino.Commands.Result RunCommand(RhinoDoc doc, Rhino.Commands.RunMode mode)
        {
            csLogger.log("Setting object names from layers");

            RhinoObject[] objs = doc.Objects.FindByObjectType(ObjectType.AnyObject);
            foreach (RhinoObject o in objs)
            {
                // The attribute change is only written back to the document by CommitChanges.
                o.Name = doc.Layers[o.Attributes.LayerIndex].Name;
                o.CommitChanges();
            }

            csLogger.log("Done.");

            return Rhino.Commands.Result.Success;
        }
    }
}
