using System.Windows.Forms;

namespace LanneTo
{
    /// <summary>
    /// Base of the plug-in's data-entry forms: centred, with the plug-in's icon.
    /// </summary>
    public class FormBase : Form
    {
        public FormBase()
        {
            Icon = Properties.Resources.valvivellcon;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
