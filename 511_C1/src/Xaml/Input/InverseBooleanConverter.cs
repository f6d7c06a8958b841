using Windows.UI.Xaml.Data;

namespace C1.Xaml.Input
{
    /// <summary>
    ///  Provides a data converter from Boolean to negate of Boolean value.
    /// </summary>
    /// <remarks>
    ///  It is intended to be used by binding infrastructure.
    /// </remarks>
    public class InverseBooleanConverter : IValueConverter
    {
        /// <summary>
        /// Converts a negate of Boolean value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        public object Convert(object value, System.Type targetType
            , object parameter, string language)
        {
            // The cast throws when the value is null or not a Boolean, so the binding source must
            // always supply a real bool.
            return !(bool)value;
        }


        /// <summary>
        /// This method is not implemented.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <exception cref="System.NotImplementedException">This method is not implemented.</exception>
        public object ConvertBack(object value, System.Type targetType
            , object parameter, string language)
        {
            // Only one-way bindings can use this converter; a two-way binding that writes back
            // through it throws.
            throw new System.NotImplementedException();
        }
    }
}
