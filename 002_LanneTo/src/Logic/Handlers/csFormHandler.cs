/*
 * Windows Forms helpers. CheckOpenForm finds a form that is already open, centres it on the screen
 * under the cursor, brings it forward and reports this through doReturn. ScrollToLastItem is a
 * ListView extension that scrolls to, focuses and selects the last item.
 */
using System.Windows.Forms;

namespace LanneTo.Logic.Handlers
{
    static class csFormHandler
    {
        internal static void CheckOpenForm(string formName, out bool doReturn)
        {
            // doReturn stays false when no open form has that name.
            doReturn = false;
            if (Application.OpenForms[formName] != null)
            {
                // Find current screen for cursor, getting screen boundings
                // Setting the screen location form to center of current screen
                Screen selectedScreen = Screen.PrimaryScreen;
                // The cursor is treated as a 10x10 rectangle and the first screen it touches is
                // used; if none does, the primary screen is kept.
                foreach (Screen s in Screen.AllScreens)
                    if (s.Bounds.IntersectsWith(new System.Drawing.Rectangle(Cursor.Position, new System.Drawing.Size(10, 10))))
                    {
                        selectedScreen = s;
                        break;
                    }
                // Centring uses the form's PreferredSize: a screen at X=1920 with width 1920 and a
                // preferred width of 800 gives x = 1920 + 560 = 2480.
                var x = selectedScreen.Bounds.X + (selectedScreen.Bounds.Width - Application.OpenForms[formName].PreferredSize.Width) / 2;
                var y = selectedScreen.Bounds.Y + (selectedScreen.Bounds.Height - Application.OpenForms[formName].PreferredSize.Height) / 2;
                Application.OpenForms[formName].Location = new System.Drawing.Point(x, y);
                Application.OpenForms[formName].WindowState = FormWindowState.Normal;
                Application.OpenForms[formName].BringToFront();
                // TopMost remains true after this method returns.
                Application.OpenForms[formName].TopMost = true;
                Application.OpenForms[formName].Focus();
                doReturn = true;
            }
        }

    internal static void ScrollToLastItem(this ListView listView, bool focus = true, bool select = true)
    {
        // An empty list is left untouched.
        if (listView.Items.Count==0) return;
        int lastIndex = listView.Items.Count - 1;
        ListViewItem item = listView.Items[lastIndex];
        item.EnsureVisible();
        if (focus)
        {
            listView.Focus();
        }
        if (select)
        {
            // Clearing first leaves the last item as the only selected item.
            listView.SelectedItems.Clear();
            item.Selected = true;
        }
    }
  }
}
