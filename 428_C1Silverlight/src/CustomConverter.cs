/*
 * Adapts delegates to IValueConverter so that a converter can be built in code without declaring a
 * class. Because the constructor is private, instances come only from the Create factories.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.Silverlight
{
    public class CustomConverter : IValueConverter
    {
        private Func<object, Type, object, CultureInfo, object> _converterFunction;
        private Func<object, Type, object, CultureInfo, object> _converterBackFunction;

        private CustomConverter(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            _converterFunction = converterFunction;
            _converterBackFunction = converterBackFunction;
        }

        /// <summary>
        /// This overload uses the same function for both directions, so that function must also
        /// handle converting back.
        /// </summary>
        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction)
        {
            return new CustomConverter(converterFunction, converterFunction);
        }

        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            return new CustomConverter(converterFunction, converterBackFunction);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null delegate makes the conversion return null rather than throw.
            if (_converterFunction != null)
            {
                return _converterFunction(value, targetType, parameter, culture);
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // As with Convert, a null back-delegate yields null.
            if (_converterBackFunction != null)
            {
                return _converterBackFunction(value, targetType, parameter, culture);
            }
            return null;
        }
    }
}
