using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System;

namespace C1.Silverlight.Olap
{
    /// <summary>
    /// Two-way converter between bool and Visibility. True maps to Visible and false to Collapsed;
    /// in the other direction only Visible yields true.
    /// </summary>
    public class VisibilityConverter : System.Windows.Data.IValueConverter
    {
        #region Implementation of IValueConverter
        /// <summary>
        /// Modifies the source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">The source data being passed to the target.</param>
        /// <param name="targetType">The <see cref="T:System.Type"/> of data expected by the target dependency property.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>
        /// The value to be passed to the target dependency property.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Visible <=> bool
            if (value is bool && targetType == typeof(Visibility))
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            // The target type is unwrapped first so a nullable bool target (bool?) also gets a
            // converted value instead of the raw Visibility.
            if (value is Visibility && TypeEx.GetNonNullableType(targetType) == typeof(bool))
                return (Visibility)value == Visibility.Visible;

            // any other value/type: return without conversion.
            return value;
        }

        /// <summary>
        /// Modifies the target data before passing it to the source object. This method is called only in <see cref="F:System.Windows.Data.BindingMode.TwoWay"/> bindings.
        /// </summary>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetType">The <see cref="T:System.Type"/> of data expected by the source object.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>
        /// The value to be passed to the source object.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Reuses Convert because the mapping works in both directions; the target type given
            // here decides which way the value is converted.
            return Convert(value, targetType, parameter, culture);
        }
        #endregion
    }
}
