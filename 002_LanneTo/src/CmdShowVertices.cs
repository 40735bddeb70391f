using System;
using System.Linq;
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace LanneTo
{
    public class CmdShowVertices : Command
    {
        /// <summary>The only instance of this command.</summary>
        private static CmdShowVertices _instance;

        public CmdShowVertices()
        {
            // Rhino only creates one instance of each command class defined in a
            // plug-in, so it is safe to store a refence in a static property.
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdShowVertices Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndShowVertices"; }
        }

        /// <summary>
        /// Reads the scene record ID from the layout text, then imports that scene's points with
        /// the flag set to true.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            long sceneRecID = GetLookingToText();
            csMethods.ImportPtsOfScene(sceneRecID, true);
            doc.Views.Redraw();
            return Result.Success;
        }

        /// <summary>
        /// Returns the "sceneRecID" of the last object named "SECTION" on the first layer whose
        /// name contains "NTL_TEXTS"; returns 0 when none is found.
        /// </summary>
        internal static long GetLookingToText()
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;
            var layer = doc.Layers.Where(l => l.Name != null).Where(l => l.Name.Contains("NTL_TEXTS")).FirstOrDefault();
            if (layer == null)
                return 0;
            var infoTxtLayer = doc.Objects.FindByLayer(layer);
            long sceneRecID = 0;
            foreach (var item in infoTxtLayer)
            {
                // When several SECTION texts exist, later ones overwrite earlier ones, so only the
                // last one counts.
                if (item.Name == "SECTION")
                {
                    //text info was taken from here when this tool has been imported.
                    TextEntity te = item.Geometry as TextEntity;
                    //assigning the New item as TextEntity Geometry
                    sceneRecID = Convert.ToInt64(item.Attributes.GetUserString("sceneRecID"));
                }
            }
            return sceneRecID;
        }
    }
}
