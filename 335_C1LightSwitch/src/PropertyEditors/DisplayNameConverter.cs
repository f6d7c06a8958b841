/*
 * Formats a value as a label with a trailing colon, for one-way bindings.
 */
using System;
using System.Windows.Data;

namespace C1.LightSwitch.PropertyEditors
{
    public class DisplayNameConverter 
        : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, "Margin" becomes "Margin:", and null yields an empty string rather than
            // a lone colon.
            return value == null 
              ? string.Empty
              : string.Format(System.Globalization.CultureInfo.CurrentCulture,
                    "{0}:", value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Converting back is not supported, so a two-way binding through this converter throws
            // when it writes.
            throw new NotSupportedException();
        }

        #endregion
    }
}
