/*
 * Registers a Rhino command that opens a modal layout dialog, and provides a static routine that
 * builds a page layout from a paper record stored in the database. CreateLayout looks up a
 * Serialized row by a paper-and-orientation key plus standard. It adds a page view of that paper's
 * size and makes it active, then fills it with deserialized paper objects, paper texts and
 * details. It logs each stage and returns false when no record matches or any step throws,
 * otherwise true.
 */
using Rhino;
using Rhino.Commands;
using Rhino.DocObjects.Tables;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Linq;
using System.Windows.Forms;

namespace LanneTo
{
    public class CmdCreateLayout : Command
    {
        /// <summary>
        /// Rhino creates the command object; storing it here is what lets Instance return it.
        /// </summary>
        public CmdCreateLayout()
        {
            _instance = this;
        }


        private static CmdCreateLayout _instance;
        ///<summary>The only instance of this command.</summary>
        public static CmdCreateLayout Instance
        {
            get { return _instance; }
        }


        public override string EnglishName
        {
            // Name typed at the Rhino command line to run this command.
            get { return "ndCreateLayout"; }
        }

        /// <summary>
        /// ShowDialog blocks until the form closes, and Success is returned whatever the user did
        /// in the dialog.
        /// </summary>
        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {

            FormCreateLayout form = new FormCreateLayout();
            form.BringToFront();
            form.ShowDialog();

            return Result.Success;
        }



        /// <summary>
        /// The lookup key joins paper and orientation with a dash, so paper "A3" and orientation
        /// "YATAY" give "A3-YATAY", which must match both Name and Standard.
        /// </summary>
        internal static bool CreateLayout(FormCreateLayout.PaperData paperData)
        {
            RhinoDoc doc = RhinoDoc.ActiveDoc;

            Serialized serialized;

            string paperWithOrient = paperData.paper + "-" + paperData.orientation;

            LanneTo.csLogger.log("Connecting to drafting entities");

            using (draftingEntities de = new draftingEntities())
            {
                try
                {
                    LanneTo.csLogger.log("Getting serialized paper record");
                    serialized = de.Serialized.Where(r => r.Name == paperWithOrient & r.Standard == paperData.standard).FirstOrDefault();

                    // FirstOrDefault yields null when no row has both the key and the standard.
                    if (serialized == null)
                    {

                        LanneTo.csLogger.msgBox("There is no paper in database with selected features!");
                        return false;
                    }
                    var paperSer = serialized.Data;

                    (double width, double height) paperDim = csMethods.GetPaperSize(paperWithOrient);
                    double width = paperDim.width;
                    double height = paperDim.height;

                    // The page name is the key with YATAY and DİKEY replaced, so "A3-YATAY"
                    // becomes "A3-Horizontal"; the size comes from the unreplaced key.
                    var v = doc.Views.AddPageView(paperWithOrient.Replace("YATAY", "Horizontal")
                                                                               .Replace("DİKEY", "Vertical"), width, height);

                    doc.Views.ActiveView = v;

                    LanneTo.csScaleDiagGenerator.ControlStandards(doc, "NTL_REFERENCE");

                    LanneTo.csLogger.log("Deserializing paper objects");
                    LanneTo.csMethods.GetPaperObjsToDoc(doc, paperSer, paperData.standard);

                    LanneTo.csLogger.log("Placing paper texts");

                    LanneTo.csMethods.SetPaperTexts(FormCreateLayout.paperData);


                    LanneTo.csLayout.AddDetails(v);

                    LanneTo.csLogger.log("Paper created successfully");

                }
                catch (Exception)
                {
                    LanneTo.csLogger.log("Failed to create layout");

                    return false;
                }
            }
            return true;
        }






    }
}
