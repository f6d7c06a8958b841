/*
 * Implements IValueConverter by forwarding both directions, without the language argument, to
 * protected virtual overloads that a subclass can override.
 */
using System;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.InputPanel
{
    internal class BaseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return Convert(value, targetType, parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return ConvertBack(value, targetType, parameter);
        }

        /// <summary>
        /// Unless overridden, either direction returns its input unchanged, null included.
        /// </summary>
        protected virtual object Convert(object value, Type targetType, object parameter)
        {
            return value;
        }

        protected virtual object ConvertBack(object value, Type targetType, object parameter)
        {
            return value;
        }
    }
}
