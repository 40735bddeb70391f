/*
 * Rhino command that renames the selected stiffener and profile objects. It keeps only objects
 * that carry a StiffenerID or NSProfileID user string. Each name is built from the object's layer
 * name and that id. setStiffenerNames does the renaming and is internal static, so other code can
 * call it with a list it has already filtered. Layer names starting with FB or HP are rewritten
 * into a largest-by-smallest form. Each result is written to both the object name and the
 * NDPartName user string, and each object is committed on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects;
using Rhino.Input;

namespace LanneTo
{
    public class CmdSetStiffenerNames : Command
    {
        /// <summary>The only instance of this command.</summary>
        private static CmdSetStiffenerNames _instance;

        public CmdSetStiffenerNames()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdSetStiffenerNames Instance
        {
            get { return _instance; }
        }

        /// <returns>The command name as it appears on the Rhino command line.</returns>
        public override string EnglishName
        {
            get { return "ndSetStiffenerNames"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            // Any object type can be picked; if the user cancels, the non-success result goes
            // straight back to Rhino.
            var res = RhinoGet.GetMultipleObjects("Select stiffener(s) and profile(s)", false, ObjectType.AnyObject, out ObjRef[] objrefs);
            if (res != Result.Success) return res;

            // Only null counts as missing here, so an object whose user string is empty still
            // passes this filter.
            var cleanedRefs = objrefs.Where(r => r.Object().Attributes.GetUserString("StiffenerID") != null | r.Object().Attributes.GetUserString("NSProfileID") != null).ToList();
            // If nothing matches, the user sees a message box and gets Failure, and no object is
            // renamed.
            if (cleanedRefs.Count == 0)
            {
                csLogger.msgBox("PLEASE SELECT STIFFENERS WITH 'StiffenerID' ATTRIBUTE TEXT!");
                return Result.Failure;
            }

            setStiffenerNames(cleanedRefs, doc);

            csLogger.log("Done.");
            return Result.Success;
        }

        internal static void setStiffenerNames(List<ObjRef> cleanedRefs, RhinoDoc doc)
        {
            foreach (var objref in cleanedRefs)
            {
                var rhObj = objref.Object();
                // The layer is found through the object's layer index and read as a ModelComponent
                // to get its Name.
                var layerName = ((ModelComponent)doc.Layers[rhObj.Attributes.LayerIndex]).Name;
                if (layerName.StartsWith("FB") || layerName.StartsWith("HP"))
                {
                    var lStart = layerName.Substring(0, 2);
                    // Example: layer "FB_10x100" gives lStart "FB" and, after skipping the
                    // character at index 2, the parts "10" and "100".
                    var lNumbers = layerName.Substring(3).Split('x');
                    try
                    {
                        // Parts are parsed with the invariant culture and sorted, so "FB_10x100"
                        // and "FB_100x10" both become "FB-100x10".
                        var largestNumStr = Convert.ToString(lNumbers.Select(r => double.Parse(r, System.Globalization.CultureInfo.InvariantCulture)).OrderByDescending(r => r).FirstOrDefault());
                        var smallestNumStr = Convert.ToString(lNumbers.Select(r => double.Parse(r, System.Globalization.CultureInfo.InvariantCulture)).OrderBy(r => r).FirstOrDefault());
                        layerName = lStart + "-" + largestNumStr + "x" + smallestNumStr;
                    }
                    catch
                    {
                        // A part that will not parse shows the layer name and then throws, which
                        // ends the loop; objects handled earlier keep their committed names.
                        csLogger.msgBox("LAYER NAME '" + layerName + "' IS NOT VALID!");
                        throw new Exception();
                    }
                }

                var stiffenerId = rhObj.Attributes.GetUserString("StiffenerID");
                // If StiffenerID is missing or blank, NSProfileID is used instead.
                if (string.IsNullOrWhiteSpace(stiffenerId)) stiffenerId = rhObj.Attributes.GetUserString("NSProfileID");

                // Example: layer "FB-100x10" and id "7" give "FB-100x10_7".
                var stiffenerName = layerName + "_" + stiffenerId;
                // With the JustProfile format setting, the id is dropped and only the layer-based
                // name is used.
                if (Properties.Settings.Default.getPartSectionsStiffenerNameFormat == "JustProfile")
                    stiffenerName = layerName;

                rhObj.Attributes.Name = stiffenerName;
                rhObj.Attributes.SetUserString("NDPartName", stiffenerName);
                // Writes the changed attributes back to the document object before the next object
                // is handled.
                rhObj.CommitChanges();
            }
        }
    }
}
