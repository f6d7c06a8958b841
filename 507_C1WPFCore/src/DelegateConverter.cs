
/*
 * Adapts delegates into an IValueConverter, so bindings can use lambdas instead of converter
 * classes. Instances come only from the Create overloads, which decide whether ConvertBack has a
 * function.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.Core
{
    public class DelegateConverter : IValueConverter
    {
        private readonly Func<object, Type, object, CultureInfo, object> _converterFunction;
        private readonly Func<object, Type, object, CultureInfo, object> _converterBackFunction;

        private DelegateConverter(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            _converterFunction = converterFunction;
            _converterBackFunction = converterBackFunction;
        }

        /// <summary>
        /// The same function serves both directions, so it must handle values going either way.
        /// </summary>
        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction)
        {
            return new DelegateConverter(converterFunction, converterFunction);
        }

        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            return new DelegateConverter(converterFunction, converterBackFunction);
        }

        public static IValueConverter Create(Func<object, object> converterFunction)
        {
            // The wrapper passes only the value on, dropping the target type, parameter and
            // culture; no back function is stored, so ConvertBack returns null.
            return new DelegateConverter((value, type, param, culture) => converterFunction(value), null);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing function, for example a null passed to Create, makes the conversion return
            // null instead of throwing.
            return _converterFunction != null ? _converterFunction(value, targetType, parameter, culture) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _converterBackFunction != null ? _converterBackFunction(value, targetType, parameter, culture) : null;
        }
    }
}
