using System;
using System.Globalization;
using System.Windows.Data;
using C1.WPF.Core;

namespace C1.WPF.PropertyGrid
{
    /// <summary>
    /// Provides an editor for <see cref="Uri"/> property types.
    /// </summary>
    public class UriEditor : StringEditor<Uri>
    {
        /// <summary>
        /// Context-dependent conversion (<see cref="string"/> to <see cref="Uri"/> and vice-versa).
        /// </summary>
        protected override IValueConverter Converter
        {
            get;
        } = new UriValueConverter();
    }

    internal class UriValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null Uri is shown as an empty string.
            return value != null ? value.ToString() : "";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Text that is not a string gives null to GetAbsoluteUri.
            return UriEx.GetAbsoluteUri(value as string);
        }
    }
}
