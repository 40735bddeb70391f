/*
 * Output helpers. log writes a line with a [LanneTo] prefix to the Rhino command line, but only
 * while printDevLogs is true. msgBox and ask show message boxes owned by a new topmost, centered
 * form; ask returns the Yes or No result.
 */
using System.Windows.Forms;

namespace LanneTo
{
    internal class csLogger
    {
        internal static bool printDevLogs = true;
        internal static bool printAppLogs = true;
        internal static void msgBox(string msg)
        {
            MessageBox.Show(
new Form { TopMost = true, StartPosition = FormStartPosition.CenterScreen },
                msg, "LanneTo");
        }

        internal static void log(string log)
        {
            if (printDevLogs)
                Rhino.RhinoApp.WriteLine("[LanneTo] " + log);
        }

        internal static System.Windows.Forms.DialogResult ask(string msg)
        {
            return MessageBox.Show(
                new Form { TopMost = true, StartPosition = FormStartPosition.CenterScreen },
msg, "LanneTo", MessageBoxButtons.YesNo);
        }
    }
}
