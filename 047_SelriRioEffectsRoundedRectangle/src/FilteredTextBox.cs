using System;
using System.Globalization;
using System.Windows.Forms;

namespace SelriRio.Effects.RoundedRectangle
{
    /// <summary>
    /// A text box that refuses any typed character that would leave its text outside its
    /// FilterType: digits for UINT, a leading minus too for INT, and one decimal separator for
    /// UFLOAT and FLOAT. Control keys such as backspace always pass.
    /// </summary>
    class FilteredTextBox
        : TextBox
    {
        private FilterType filter_type = FilterType.INT;

        public FilterType FilterType
        {
            get
            {
                return filter_type;
            }
            set
            {
                filter_type = value;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar))
            {
                // The text as it would be after the key replaces the current selection.
                string text = Text.Remove(SelectionStart, SelectionLength)
                    .Insert(SelectionStart, e.KeyChar.ToString());
                e.Handled = !Allows(text);
            }
            base.OnKeyPress(e);
        }

        private bool Allows(string text)
        {
            bool signed = filter_type == FilterType.INT || filter_type == FilterType.FLOAT;
            bool real = filter_type == FilterType.FLOAT || filter_type == FilterType.UFLOAT;
            string separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            if (signed && text.StartsWith("-"))
            {
                text = text.Substring(1);
            }
            if (real)
            {
                int at = text.IndexOf(separator);
                if (at >= 0)
                {
                    text = text.Remove(at, separator.Length);
                }
            }
            foreach (char c in text)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }
    }
}
