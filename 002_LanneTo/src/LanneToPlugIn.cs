using LanneTo.DataAccessLayer;
using Rhino.PlugIns;
using System.Windows.Forms;

namespace LanneTo
{
    /// <summary>
    /// The plug-in that Rhino creates when it loads LanneTo. Holds the version and licence details
    /// that the settings dialog shows.
    /// </summary>
    public class LanneToPlugIn : PlugIn
    {
        public LanneToPlugIn()
        {
            Instance = this;
        }

        public static LanneToPlugIn Instance { get; private set; }

        /// <summary>
        /// Newer version and its notes, written by csAppConfig.ControlVersion.
        /// </summary>
        public static string version = "";
        public static string versionInfo = "";

        public static string remainingDays = "";
        public static string licenseType = "";

        /// <summary>
        /// Start-up work: checks for a newer version and resolves the company of this installation,
        /// then shows the newer version found; the user may decline that version for good.
        /// </summary>
        protected override LoadReturnCode OnLoad(ref string errorMessage)
        {
            csAppConfig.ControlVersion();
            repoCompany.getCompanyCode();
            if (version != "" && MessageBox.Show("LanneTo " + version + " is available.\n\n" + versionInfo + "\n\nShow this version again at the next start?",
                    "LanneTo", MessageBoxButtons.YesNo) == DialogResult.No)
            {
                Properties.Settings.Default.dontShowVersion = version;
                Properties.Settings.Default.Save();
            }
            return LoadReturnCode.Success;
        }
    }
}
