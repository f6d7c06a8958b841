using System;
using System.Globalization;
using System.Windows.Data;

namespace C1.WPF.Core
{
    /// <summary>
    /// Represents a <see cref="IValueConverter"/> that creates a converter based on a custom delegate method represented by <see cref="Func{T, TResult}"/>.
    /// </summary>
    public class DelegateConverter : IValueConverter
    {
        private Func<object, Type, object, CultureInfo, object> _converterFunction = null;
        private Func<object, Type, object, CultureInfo, object> _converterBackFunction = null;

        private DelegateConverter(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            _converterFunction = converterFunction;
            _converterBackFunction = converterBackFunction;
        }

        /// <summary>
        /// Creates a <see cref="IValueConverter"/> that wraps given 'function'.
        /// </summary>
        /// <param name="converterFunction">The converter function.</param>
        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction)
        {
            // With a single function, the same delegate serves both Convert and ConvertBack.
            return new DelegateConverter(converterFunction, converterFunction);
        }

        /// <summary>
        /// Creates a <see cref="IValueConverter"/> that wraps given 'function'.
        /// </summary>
        /// <param name="converterFunction">The converter function.</param>
        /// <param name="converterBackFunction">The converter back function.</param>
        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            return new DelegateConverter(converterFunction, converterBackFunction);
        }

        /// <summary>
        /// Creates a <see cref="IValueConverter"/> that wraps given 'function'.
        /// </summary>
        /// <param name="converterFunction">The converter function.</param>
        public static IValueConverter Create(Func<object, object> converterFunction)
        {
            // This overload stores no back function, so ConvertBack always returns null. The
            // target type, parameter and culture are dropped before the call.
            return new DelegateConverter((value, type, parameter, culture) => converterFunction(value), null);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing delegate yields null rather than throwing.
            if (_converterFunction != null)
                return _converterFunction(value, targetType, parameter, culture);
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is null for the single-argument Create overload, so ConvertBack returns null
            // there.
            if (_converterBackFunction != null)
                return _converterBackFunction(value, targetType, parameter, culture);
            return null;
        }
    }
}
