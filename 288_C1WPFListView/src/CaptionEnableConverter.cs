using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using C1.WPF.Core;

namespace C1.WPF.ListView
{
    /// <summary>
    /// Converters for allow C1ListBoxItem showing caption on the C1ListView.
    /// </summary>
    public class CaptionEnableConverter : IValueConverter
    {
        /// <summary>
        /// Convert the data type passed.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="targetType">The type value to convert to.</param>
        /// <param name="parameter">Any parameter to pass.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns>
        /// Converted data.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed C1SelectionMode; anything else fails the cast.
            C1SelectionMode mode = (C1SelectionMode)value;
            // Captions are enabled for every selection mode except Single, so the result is false
            // only for Single.
            return !(mode == C1SelectionMode.Single);
        }

        /// <summary>
        /// This parameter is not supported.
        /// </summary>
        /// <param name="value">The object to convert.</param>
        /// <param name="targetType">The type value to convert to.</param>
        /// <param name="parameter">Any parameter to pass.</param>
        /// <param name="culture">The culture information.</param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way; binding back always throws.
            throw new NotSupportedException();
        }
    }
}
