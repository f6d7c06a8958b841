/*
 * Maps bool to Visibility and Visibility to bool, inverted by the "not" parameter or the Opposite
 * property; other inputs pass through unchanged.
 */
using System;
using Windows.UI.Xaml;

using Windows.UI.Xaml.Data;
namespace C1.Xaml
{
    public class VisibilityConverter : IValueConverter
    {
                public VisibilityConverter()
        {
            Opposite = false;
        }

        public bool Opposite { get; set; }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            bool opposite = Equals(parameter, "not") || Opposite;
            if (value is bool && targetType == typeof(Visibility))
            {
                // With opposite set, true gives Collapsed and false gives Visible.
                return (bool)value != opposite ? Visibility.Visible : Visibility.Collapsed;
            }
            if (value is Visibility && targetType.GetNonNullableType() == typeof(bool))
            {
                return (Visibility)value == Visibility.Visible != opposite;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string culture)
        {
            // The mapping is symmetric, so converting back reuses Convert with the new target
            // type.
            return Convert(value, targetType, parameter, culture);
        }
    }
}
