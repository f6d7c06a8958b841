using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF
{
    /// <summary>
    /// Provides a type converter to <see cref="System.Windows.Visibility"/>.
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
        /// Gets or sets whether the conversion is reversed.
        /// </summary>
        public bool Opposite
        {
            get;
            set;
        }

        /// <summary>
        /// Modifies the source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">The source data being passed to the target.</param>
        /// <param name="targetType">The <see cref="Type"/> of data expected by the target dependency property. </param>
        /// <param name="parameter">An optional parameter to be used in the converter logic. </param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The value to be passed to the target dependency property. </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The string parameter "not" reverses the mapping, just as Opposite does, and either
            // one is enough.
            var opposite = object.Equals(parameter, "not") || Opposite;
            // Bool maps to Visibility only when the target is exactly Visibility. Otherwise the
            // value passes through untouched.
            if (value is bool && targetType == typeof(Visibility))
            {
                // false maps to Collapsed and never to Hidden. With opposite set, true gives
                // Collapsed.
                return (bool)value != opposite ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (value is Visibility && targetType.GetNonNullableType() == typeof(bool))
            {
                // Hidden and Collapsed both count as false.
                return ((Visibility)value == Visibility.Visible) != opposite;
            }
            return value;
        }

        /// <summary>
        /// Modifies the target data before passing it to the source object.
        /// </summary>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetType">The <see cref="Type"/> of data expected by the source object.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic. </param>
        /// <param name="culture">The culture of the conversion.</param>
        /// <returns>The value to be passed to the source object. </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert works in both directions, so ConvertBack can reuse it with the same "not"
            // handling.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
