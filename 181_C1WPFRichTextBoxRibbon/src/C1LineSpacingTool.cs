using C1.WPF.RichTextBox.Documents;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using RR = C1.WPF.RichTextBox.Ribbon.Resources.Resources;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// This tool allows you to set the line spacing of the text block in the C1RichTextBox.
    /// </summary>
    public class C1LineSpacingTool : RichTextBoxSelectTool<double?>
    {
        /// <summary>
        /// Converts between picker text and line-spacing numbers.
        /// </summary>
        private class SizeConverter : TypeConverter
        {
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                double result;
                // Keeps only digits, '.' and ','; both separators become the current culture's
                // decimal separator. So "1.5x" and "1,5" give 1.5, and "-2" gives "2".
                string s = new string(value.ToString().ToCharArray().Where(e => char.IsDigit(e) || e == '.' || e == ',').ToArray())
                    .Replace(",", ".").Replace(".", CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                // The current culture is tried first, then the invariant culture.
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out result))
                {
                    return result;
                }
                if (double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out result))
                {
                    return result;
                }
                // Input that parses in neither culture, such as text with no digits, gives a new
                // paragraph's default line spacing.
                return ((C1Block)new C1Paragraph()).LineSpacing;
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    if (value != null && value is double)
                    {
                        // Shows the value with its fractional part, so 1.4 shows "1.4" in the
                        // current culture's format.
                        return ((double)value).ToString(CultureInfo.CurrentCulture);
                    }
                    // Null or non-double values show as empty text.
                    return "";
                }
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Constructor for C1LineSpacingTool.
        /// </summary>
        public C1LineSpacingTool()
        {
            this.DefaultStyleKey = typeof(C1LineSpacingTool);
            this.ItemsSource = new ObservableCollection<double>()
            {
                0.7, 0.8, 0.9, 1, 1.1, 1.2, 1.3, 1.4, 1.5, 2
            };
            this.ItemConverter = new SizeConverter();
            this.UpdateLabel();
        }

        /// <summary>
        /// Updates the label of the tool.
        /// </summary>
        public override void UpdateLabel()
        {
            this.Description = RR.LineSpacing;
        }

        /// <summary>
        /// Changes the line spacing to specified value.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <param name="value">Spacing value.</param>
        protected override void SetValue(C1TextRange range, double? value)
        {
            if (value.HasValue)
            {
                // Clamps to the range 0.0034 to 160000. For example, 0 becomes 0.0034 and 200000
                // becomes 160000. Null skips the clamp and is passed on as null.
                value = Math.Max(Math.Min(value.Value, 160000d), 0.0034);
            }
            range.LineSpacing = value;
        }

        /// <summary>
        /// Gets the line spacing of the text in the specified range.
        /// </summary>
        /// <param name="range">Text range.</param>
        /// <returns>A double that contains the spacing of the range.</returns>
        protected override double? GetValue(C1TextRange range)
        {
            return range.LineSpacing;
        }

        /// <summary>
        /// Selects the value.
        /// </summary>
        /// <param name="value">Value to select.</param>
        protected override void SelectValue(double? value)
        {
            // Assigns only when the value differs. Object.Equals compares boxed doubles by value,
            // and two nulls count as equal.
            if (!Object.Equals(value, SelectedItem))
            {
                SelectedItem = value;
            }
        }
    }
}
