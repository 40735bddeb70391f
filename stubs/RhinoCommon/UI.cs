// Stand-in for the Rhino host API (RhinoCommon): user-interface helpers as plain Windows Forms.
using System.Windows.Forms;

namespace Rhino.UI
{
    public static partial class Dialogs
    {
        public static DialogResult ShowMessage(string message, string title) => MessageBox.Show(message, title);
    }
}
