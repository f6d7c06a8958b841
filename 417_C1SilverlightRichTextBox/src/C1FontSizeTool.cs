/*
 * Font-size combo box whose list is in points while the range stores pixels: SetValue divides the
 * chosen item by 0.75, and SelectValue multiplies a range value by 0.75 to pick the matching item.
 * Items come from a FontSizes binding on the DataContext, and the nested converter turns typed
 * text into numbers and numbers back into whole-number text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using C1.Silverlight.RichTextBox.Documents;

namespace C1.Silverlight.RichTextBox
{
    public class C1FontSizeTool : C1ComboTool<double?>
    {
        /// <summary>
        /// Ratio between list units and range units: item 12 becomes range.FontSize 16, and a range
        /// at 16 selects item 12.
        /// </summary>
        private const double pixelsToPoints = 0.75;

        public C1FontSizeTool()
        {
            DefaultStyleKey = typeof(C1FontSizeTool);
            SetBinding(ItemsSourceProperty, new Binding("FontSizes"));
            ItemConverter = new SizeConverter();
            this.SetToolTip(Resources.C1_Silverlight_RichTextBox_Toolbar.Font_FontSize);
        }

        protected override void SetValue(C1TextRange range, double? value)
        {
            range.FontSize = value / pixelsToPoints;
        }

        protected override double? GetValue(C1TextRange range)
        {
            return range.FontSize;
        }

        protected override void SelectValue(double? value)
        {
            var v = value * pixelsToPoints;
            // Assigns only when the converted value differs, so an unchanged selection is not
            // reassigned; a null value gives a null v.
            if (!Equals(v, SelectedItem))
            {
                SelectedItem = v;
            }
        }

        private class SizeConverter : TypeConverter
        {
            public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
            {
                // Before parsing, every character except digits and current-culture
                // decimal-separator characters is removed. Where '.' is the separator, "10.5 pt"
                // parses as 10.5, and a minus sign is dropped as well.
                double result;

                // If value is String (with or without "pt") then parse the string.
                if (double.TryParse(new string(value.ToString().ToCharArray().Where(c => char.IsDigit(c) ||
                    System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.IndexOf(c) >= 0).ToArray()),
                    System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.CurrentCulture,
                    out result))
                {
                    return result;
                }

                // Text with no parsable digits, such as "pt" alone, falls back to a new run's
                // default FontSize.
                return new C1Run().FontSize;
            }

            public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
                Type destinationType)
            {
                if (destinationType == typeof(string))
                {
                    if (value != null && value is double)
                    {
                        // Math.Round uses its default round-half-to-even rule, so 10.5 shows as 10
                        // and 11.5 as 12. Non-double values give an empty string, and any other
                        // target type throws.
                        return Math.Round((double)value).ToString(CultureInfo.CurrentCulture);
                    }

                    return string.Empty;
                }

                throw new NotSupportedException();
            }
        }
    }
}
