/*
 * Adapts one or two lambdas to IValueConverter; only the value reaches them, while targetType,
 * parameter and culture are ignored.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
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
            // _convertFunc is called without a null check, so both constructors need a non-null
            // convert function.
            return _convertFunc(value);
        }

        /// <summary>
        /// Without a back function, as after the one-argument constructor, ConvertBack returns the
        /// value unchanged.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (_convertBackFunc != null)
            {
                return _convertBackFunc(value);
            }
            return value;
        }
    }
}
