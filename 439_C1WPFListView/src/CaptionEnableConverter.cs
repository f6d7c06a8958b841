/*
 * Turns a C1SelectionMode into a bool for binding: true for every mode except ListBox, false for
 * ListBox; converting back is not supported.
 */
using System;
using System.Globalization;

namespace C1.WPF.ListView
{
    /// <summary>
    /// CaptionEnableConveter in automatically private class convert within C1ListView
    /// </summary>
    public class CaptionEnableConverter : System.Windows.Data.IValueConverter
    {
        #region Implementation IValueConverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast fails if value is null or is not a C1SelectionMode.
            return ((Core.C1SelectionMode)value) != Core.C1SelectionMode.ListBox;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion Implementation IValueConverter
    }
}
