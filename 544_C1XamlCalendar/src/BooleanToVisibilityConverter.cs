namespace C1.Xaml.Calendar
{
    using System;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Data;

    /// <summary>
    /// Changes boolean value to the <see cref="Windows.UI.Xaml.Visibility"></see>,
    /// both of which can be inverted passing any non-null converter parameter.
    /// </summary>
    public class BooleanToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Modifies the source data before passing it to the target for display in the UI.
        /// </summary>
        /// <param name="value">The source data being passed to the target.</param>
        /// <param name="targetType">The <see cref="System.Type"/> of data expected by the target dependency property.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="language">The language of the conversion.</param>
        /// <returns>
        /// The value to be passed to the target dependency property.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Anything that is not a bool, null included, shows the element.
            if (!(value is bool))
            {
                return Visibility.Visible;
            }

            // Any non-null parameter inverts the result, even the string "False". With a
            // parameter, true maps to Collapsed.
            if (parameter != null)
            {
                value = !(bool)value;
            }

            if ((bool)value)
            {
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        /// <summary>
        /// Modifies the target data before passing it to the source object.
        /// This method is called only in TwoWay bindings.
        /// </summary>
        /// <param name="value">The target data being passed to the source.</param>
        /// <param name="targetType">
        /// The <see cref="System.Type"/> of data expected by the source object.
        /// BooleanToVisibilityConverter returns a Boolean instead of Visibility.
        /// </param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="language">The language of the conversion.</param>
        /// <returns>The value to be passed to the source object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // Throws InvalidCastException when value is not a Visibility. Visible gives true and
            // Collapsed gives false; any non-null parameter inverts both, mirroring Convert.
            if ((Visibility)value == Visibility.Visible)
            {
                return parameter == null;
            }

            return !(parameter == null);
        }
    }
}
