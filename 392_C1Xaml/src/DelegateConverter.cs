/*
 * Wraps one or two single-argument functions as a value converter, ignoring target type, parameter
 * and language.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
namespace C1.Xaml
{
    internal class DelegateConverter : IValueConverter
    {
                private Func<object, object> _convertFunc;
        private Func<object, object> _convertBackFunc;
        /// <summary>
        /// Leaves the back function null, so ConvertBack returns the value unchanged.
        /// </summary>
        public DelegateConverter(Func<object, object> convertFunc)
        {
            _convertFunc = convertFunc;
        }
        public DelegateConverter(Func<object, object> convertFunc, Func<object, object> convertBackFunc)
        {
            _convertFunc = convertFunc;
            _convertBackFunc = convertBackFunc;
        }

        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Called without a null check, so the convert function must not be null.
            return _convertFunc(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            return _convertBackFunc != null ? _convertBackFunc(value) : value;
        }
    }
}
