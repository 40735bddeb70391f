/*
 * Lets the user choose a section system by name and stores it in the application settings. The
 * ndSelectSectionSystem command and other callers use selectSectionSystem, which reads the names
 * from the database, shows them in a combo box form and saves only when the form returns OK.
 */
using System.Linq;
using Rhino;
using Rhino.Commands;
using System.Windows.Forms;

namespace LanneTo
{
    public class CmdSelectSectionSystem : Command
    {
        static CmdSelectSectionSystem _instance;
        public CmdSelectSectionSystem()
        {
            _instance = this;
        }

        public static CmdSelectSectionSystem Instance => _instance;

        public override string EnglishName => "ndSelectSectionSystem";

        protected override Result RunCommand(RhinoDoc doc, RunMode mode)
        {
            selectSectionSystem();

            return Result.Success;
        }

        internal static void selectSectionSystem()
        {

            using (draftingEntities db = new draftingEntities())
            {
                // Only systems whose AddedBy equals the configured company id are offered; ToList
                // runs the query before the context is disposed at the end of the using block.
                var sectionSystems = db.DrawingSystem.Where(r => r.AddedBy == csDbConfig.CompanyID).Select(s => s.Name).ToList();
                FormCombobox cbxForm = new FormCombobox(sectionSystems);
                cbxForm.TopMost = true;
                cbxForm.Text = "Section System";
                if (cbxForm.ShowDialog() != DialogResult.OK)
                    return;

                // selectedText is a static value on the form and may hold the value left from
                // an earlier pick, so it is only stored when the picker returns OK.
                LanneTo.Properties.Settings.Default.sectionSystem = FormCombobox.selectedText;
                LanneTo.Properties.Settings.Default.Save();
                csLogger.log(FormCombobox.selectedText + " selected as Section system.");
            }
        }
    }
}
