using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Markup;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Automation.Peers;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Calendar
{
    /// <summary>
    /// Converts from a boolean to a <see cref="Visibility"/> value,
    /// and back again according to the same rules.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Get the visible value based on a boolean true value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Anything that is not a bool, including null, shows as Visible.
            if (!(value is bool))
            {
                return Visibility.Visible;
            }

            // Any non-null parameter inverts the result, whatever its value. For example, true
            // with parameter "x" gives Collapsed.
            if (parameter != null)
            {
                value = !(bool)value;
            }
            return ((bool)value) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Get the boolean value based on the visible visibility.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // This mirrors Convert. Visible maps to true without a parameter and to false with
            // one; any other visibility gives the reverse. value must unbox to a Visibility.
            if ((Visibility)value == Visibility.Visible)
            {
                return parameter == null;
            }
            else
            {
                return parameter != null;
            }
        }

        #endregion

    }
}
