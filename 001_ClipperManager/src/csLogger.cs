/*
 * Writes prefixed messages to the Rhino command line and shows modal message boxes.
 */
using Rhino;
using Rhino.Commands;
using Rhino.Geometry;
using System.Windows.Forms;

namespace ClipperManager
{
    internal class csLogger
    {
        /// <summary>
        /// When false, devLog prints nothing; it is on by default.
        /// </summary>
        public static bool printDevLogs = true;
        public static void devLog(string log)
        {
            if (printDevLogs)
            {
                RhinoApp.WriteLine("[ValvivelClipper] " + log);
            }
        }
        public static void showMB(string msg)
        {
            // A new topmost, centered form is created as the owner so the box appears above other
            // windows; ask returns the Yes or No the user picks.
            IWin32Window iwin = new Form() { TopMost = true, StartPosition = FormStartPosition.CenterScreen };
            MessageBox.Show(iwin, msg, "ValvivelClipper");
        }
        internal static DialogResult ask(string question)
        {
            IWin32Window iwin = new Form() { TopMost = true, StartPosition = FormStartPosition.CenterScreen };
            DialogResult dlgResult = MessageBox.Show(iwin, question, "ValvivelSteeler", MessageBoxButtons.YesNo);
            return dlgResult;
        }
    }
}
