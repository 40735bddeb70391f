/*
 * Sort comparers for ListView items. ImageTextComparer orders items by ImageIndex and then by
 * trimmed text. CheckboxTextComparer puts checked items first, then applies the same
 * image-then-text order. Both hand the text comparison to NumberCaseInsensitiveComparer. It
 * compares two numeric-looking strings by decimal value and falls back to case-insensitive
 * comparison otherwise.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace LanneTo.Logic.Handlers
{
    public class ImageTextComparer : IComparer
    {
        /// <summary>
        /// The field is typed as the derived class, so its own Compare is called rather than the
        /// base class method it hides.
        /// </summary>
        private NumberCaseInsensitiveComparer ObjectCompare;

        public ImageTextComparer()
        {
            ObjectCompare = new NumberCaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            int imageIndex1, imageIndex2;

            // The casts throw if the sorted objects are not ListViewItems.
            ListViewItem t1 = (ListViewItem)x;
            imageIndex1 = t1.ImageIndex;

            ListViewItem t2 = (ListViewItem)y;
            imageIndex2 = t2.ImageIndex;

            // A lower image index sorts first: indexes 0 and 2 return -1 without looking at the
            // text.
            if (imageIndex1 < imageIndex2)
            {
                return -1;
            }
            else if (imageIndex1 == imageIndex2)
            {
                return ObjectCompare.Compare(t1.Text.Trim(), t2.Text.Trim());
            }
            else
            {
                return 1;
            }
        }
    }

    public class CheckboxTextComparer : IComparer
    {
        private NumberCaseInsensitiveComparer ObjectCompare;

        public CheckboxTextComparer()
        {
            ObjectCompare = new NumberCaseInsensitiveComparer();
        }

        public int Compare(object x, object y)
        {
            ListViewItem t1 = (ListViewItem)x;
            ListViewItem t2 = (ListViewItem)y;

            // Checked items come before unchecked ones; when both items share a checked state,
            // image index and then text decide.
            if (t1.Checked && !t2.Checked)
            {
                return -1;
            }
            else if (t1.Checked.Equals(t2.Checked))
            {
                if (t1.ImageIndex < t2.ImageIndex)
                {
                    return -1;
                }
                else if (t1.ImageIndex == t2.ImageIndex)
                {
                    return ObjectCompare.Compare(t1.Text.Trim(), t2.Text.Trim());
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }
        }
    }

    public class NumberCaseInsensitiveComparer : CaseInsensitiveComparer
    {
        public NumberCaseInsensitiveComparer()
            : base()
        {
        }

        public int Compare(object x, object y)
        {
            // Nulls sort before any non-null value, and two nulls are equal.
            if (null == x && null == y)
            {
                return 0;
            }
            else if (null == x && null != y)
            {
                return -1;
            }
            else if (null != x && null == y)
            {
                return 1;
            }
            else if (x is string && IsDecimalNumber((string)x) && y is string && IsDecimalNumber((string)y))
            {
                try
                {
                    decimal value1 = decimal.Parse(((string)x).Trim());
                    decimal value2 = decimal.Parse(((string)y).Trim());
                    return base.Compare(value1, value2);
                }
                catch
                {
                    return -1;
                }
            }
            else
            {
                // Every other case, including a number against text, uses the case-insensitive
                // comparison of the base class.
                return base.Compare(x, y);
            }
        }

        private string GetNumberDecimalSeparator()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        private bool IsDecimalNumber(string strNumber)
        {
            // The pattern accepts an optional minus sign and a whole part. The whole part is plain
            // digits, or 1–3 digits followed by groups of three after ',' or '.'. An optional
            // fraction after ',' or '.' may follow. "1,234.5" and "-12" match, while "1e5" does
            // not.
            string strRegex = @"^-?(\d+|(\d{1,3}((,|\.)\d{3})*))((,|\.)\d+)?$";
            Regex objNotNaturalPattern = new Regex(strRegex);
            return objNotNaturalPattern.IsMatch(strNumber);
        }
    }
}
