/*
 * Registers the ndImportStandards Rhino command. It hands the active document and the
 * NTL_REFERENCE layer name to csScaleDiagGenerator.ControlStandards and returns Success once that
 * call returns.
 */
using Rhino;
using Rhino.Commands;

namespace LanneTo
{
    [System.Runtime.InteropServices.Guid("f7fef9d7-fe9c-4e8f-a349-80ae33eb7b09")]
    public class CmdImportStandards : Command
    {
        /// <summary>
        /// The constructor sets this field, so Instance returns the most recently constructed
        /// command object.
        /// </summary>
        private static CmdImportStandards _instance;
        public CmdImportStandards()
        {
            _instance = this;
        }

        ///<summary>The only instance of this command.</summary>
        public static CmdImportStandards Instance
        {
            get { return _instance; }
        }

        public override string EnglishName
        {
            get { return "ndImportStandards"; }
        }

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            csScaleDiagGenerator.ControlStandards(doc, "NTL_REFERENCE");

            return Result.Success;
        }


    }
}
