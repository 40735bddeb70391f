/*
 * Compares the locally stored fixedVersion setting with the FixedVersion parameter held in the
 * database. When the two differ and the user has not hidden that server version, the server value
 * and its unescaped info text are stored on LanneToPlugIn. The company fields and setConnStr have
 * no logic here.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LanneTo
{
    internal class csAppConfig
    {
        public static string companyRefId = "";
        public static string companyRefName = "";
        public static string companyRefType = "";

        public static void ControlVersion()
        {
            var fixedVersion = Properties.Settings.Default.fixedVersion;
            using (var db = new draftingEntities())
            {
                // Any exception, such as a failed connection, is logged, and the check ends
                // without changing anything.
                try // if error occured, internet may not be connected...
                {
                    var versionInfo = db.DraftingParameter
                                        .Where(r => r.Name == "FixedVersion")
                                        .FirstOrDefault();
                    // If there is no FixedVersion row, the check returns without any message.
                    if (versionInfo == null) return;

                    if (versionInfo.Value == fixedVersion)
                    {
                        csLogger.log("LanneTo is up to date.");
                        return;
                    }

                    // If dontShowVersion equals the server value, this version is skipped.
                    if (Properties.Settings.Default.dontShowVersion == versionInfo.Value)
                        return;

                    // Regex.Unescape turns escape sequences stored in the text, such as \n, into
                    // real characters.
                    var info = Regex.Unescape(versionInfo.Info);
                    LanneToPlugIn.version = versionInfo.Value;
                    LanneToPlugIn.versionInfo = info;
                }
                catch (Exception)
                {
                    csLogger.log("Failed to connect to server");
                    return;
                }
            }
        }

        internal static void setConnStr()
        {
        }
    }

}
