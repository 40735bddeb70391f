using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace LanneTo
{
    /// <summary>
    /// Orders ListView items by the text of the SortColumn sub-item: by value when both texts are
    /// numbers (invariant culture, so "9" comes before "10"), otherwise case-insensitively, with
    /// numbers before other texts. It starts ascending on column 0 (the assembly manager's record
    /// IDs, so new rows come last): with Order None every pair is equal, and Mono's sort does not
    /// keep equal items in their places.
    /// </summary>
    public class ListViewColumnSorter : IComparer
    {
        public int SortColumn { get; set; }
        public SortOrder Order { get; set; } = SortOrder.Ascending;

        public int Compare(object x, object y)
        {
            string textX = ((ListViewItem)x).SubItems[SortColumn].Text;
            string textY = ((ListViewItem)y).SubItems[SortColumn].Text;

            bool isNumberX = decimal.TryParse(textX, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal numberX);
            bool isNumberY = decimal.TryParse(textY, NumberStyles.Float, CultureInfo.InvariantCulture, out decimal numberY);
            int result;
            if (isNumberX && isNumberY)
                result = numberX.CompareTo(numberY);
            else if (isNumberX != isNumberY)
                result = isNumberX ? -1 : 1;
            else
                result = string.Compare(textX, textY, StringComparison.CurrentCultureIgnoreCase);

            if (Order == SortOrder.Ascending)
                return result;
            if (Order == SortOrder.Descending)
                return -result;
            return 0;
        }
    }
}
