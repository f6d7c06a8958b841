using C1.WPF.RichTextBox.Documents;
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Converts C1LengthUnitType to String.
    /// </summary>
    public class LengthUnitConverter : IValueConverter
    {
        /// <summary>
        /// Converts <see cref="C1LengthUnitType"/> to <see cref="string"/>
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and any value that is not a C1LengthUnitType skip the switch and fall through
            // to the default result.
            if (value is C1LengthUnitType)
            {
                switch ((C1LengthUnitType)value)
                {
                    case C1LengthUnitType.Auto:
                        return "Auto";
                    case C1LengthUnitType.Pixel:
                        return "px";
                    case C1LengthUnitType.Percent:
                        return "%";
                }
            }

            // Returned for every unmatched case, including C1LengthUnitType members not listed
            // above. The result is a single space, not an empty string.
            return " ";
        }

        /// <summary>
        /// Cannot perform convertion.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A converted value.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a TwoWay binding throws here as soon as the target value is pushed
            // back.
            throw new NotSupportedException();
        }
    }
}
