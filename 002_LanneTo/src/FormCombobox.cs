/*
 * Lets the user pick or type a string from a list in a small dialog, then stores the choice in a
 * static field that is read once the dialog closes with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace LanneTo
{
    public partial class FormCombobox : Form
    {
        /// <summary>
        /// Static, so it keeps the last selection across instances; it starts empty until Select is
        /// clicked.
        /// </summary>
        internal static string selectedText = "";
        List<string> strList = new List<string>();

        public FormCombobox(List<string> _strList)
        {
            InitializeComponent();
            Icon = Properties.Resources.valvivellcon;

            strList = _strList;
        }

        private void button_Click(object sender, System.EventArgs e)
        {
            // This is the combo box's text, so a typed value not in the list is also accepted.
            selectedText = comboBox.Text;
            DialogResult = DialogResult.OK;
            this.Close();
        }

        private void FormCombobox_Load(object sender, System.EventArgs e)
        {
            // The list given to the constructor fills the combo box only when the form loads.
            foreach (var item in strList)
            {
                comboBox.Items.Add(item);
            }
        }
    }
}
