/*
 * Adapts one or two Func delegates to IValueConverter. Only the value is passed on; target type,
 * parameter and culture are ignored.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF
{
    internal class DelegateConverter : IValueConverter
    {
        private Func<object, object> _convertFunc;
        private Func<object, object> _convertBackFunc;

        public DelegateConverter(Func<object, object> convertFunc)
        {
            _convertFunc = convertFunc;
        }

        public DelegateConverter(Func<object, object> convertFunc, Func<object, object> convertBackFunc)
        {
            _convertFunc = convertFunc;
            _convertBackFunc = convertBackFunc;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _convertFunc(value);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The one-argument constructor leaves this null. In that case the value passes back
            // unchanged, so a two-way binding still round-trips it.
            if (_convertBackFunc != null)
                return _convertBackFunc(value);
            return value;
        }
    }

}
