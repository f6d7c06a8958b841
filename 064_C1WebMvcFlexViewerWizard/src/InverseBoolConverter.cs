/*
 * Flips a boolean in both directions for WPF bindings, so a control can bind to the opposite of a
 * flag; a null or non-bool value makes the unboxing cast throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.Web.Mvc.FlexViewerWizard
{
    public class InverseBoolConverter : IValueConverter
    {
        #region IValueConverter members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        #endregion
    }
}
