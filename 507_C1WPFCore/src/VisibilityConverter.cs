using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace C1.WPF.Core
{
    /// <summary>
    /// Defines a <see cref="System.Windows.Data.IValueConverter"/> that converts a Boolean (bool) to System.Windows.Visibility value.
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VisibilityConverter"/> class.
        /// </summary>
        public VisibilityConverter()
        {
            Opposite = false;
        }

        /// <summary>
        /// Gets or sets whether the bool is 'opposite'
        /// </summary>
        /// <example>
        /// Opposite = true 
        /// bool = false => Visibility = Visible.
        /// Opposite = false
        /// bool = false => Visibility = Collapsed.
        /// </example>
        public bool Opposite { get; set; }

        /// <summary>
        /// Converts between a System.Boolean (bool) value and a System.Windows.Visibility value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>It will convert to its opposite value. Boolean to Visibility, Visibility to Boolean.</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The "not" parameter and Opposite each invert the result. They are combined with OR,
            // so setting both still inverts only once.
            bool opp = object.Equals(parameter, "not") || Opposite;

            if ((value is Boolean) && (targetType == typeof(Visibility)))
            {
                // Applies only when the target is exactly Visibility. With no inversion, true
                // gives Visible and false gives Collapsed; Hidden is never produced.
                return ((bool)value == opp) ? Visibility.Collapsed : Visibility.Visible;
            }

            // Nullable bool targets are accepted. Visible maps to true, while Hidden and Collapsed
            // both map to false; the result is inverted when opp is set.
            if ((value is Visibility) && (TypeEx.GetNonNullableType(targetType) == typeof(Boolean)))
                return (((Visibility)value == Visibility.Visible) == opp) ? false : true;
            // Any other pairing of value and target type passes through unchanged.
            return value;
        }
        /// <summary>
        /// Converts between a System.Visibility (Visibility) value and a System.Boolean value.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>It will convert to its opposite value. Visibility to Boolean, Boolean to Visibility.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The direction is chosen from the value and target types, so the same inversion
            // applies both ways.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
