using System;
using System.Windows.Data;
using System.Globalization;

namespace C1.WPF
{
    /// <summary>
    /// Represents a custom value converter class that uses a given callback method.
    /// </summary>
    public class CustomConverter : IValueConverter
    {
        /// <summary>
        /// Either function may be null. The matching direction then returns null.
        /// </summary>
        private Func<object, Type, object, CultureInfo, object> _converterFunction = null,
            _converterBackFunction = null;

        private CustomConverter(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            _converterFunction = converterFunction;
            _converterBackFunction = converterBackFunction;
        }

        /// <summary>
        /// Creates a value converter with a given callback method.
        /// </summary>
        /// <param name="converterFunction">A func that computes target value from source value.</param>
        /// <returns>A converter.</returns>
        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction)
        {
            // The same function serves both directions, so it has to handle the reverse case
            // itself.
            return new CustomConverter(converterFunction, converterFunction);
        }

        /// <summary>
        /// Creates a value converter with a given callback methods for both forward and backward conversion.
        /// </summary>
        /// <param name="converterFunction">A func that computes target value from source value.</param>
        /// <param name="converterBackFunction">A func that computes source value from target value.</param>
        /// <returns>A converter.</returns>
        public static IValueConverter Create(Func<object, Type, object, CultureInfo, object> converterFunction, Func<object, Type, object, CultureInfo, object> converterBackFunction)
        {
            return new CustomConverter(converterFunction, converterBackFunction);
        }
        #region IValueConverter Members

        /// <summary>
        /// Does the custom conversion.
        /// </summary>
        /// <param name="value">value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The result of conversion.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // With no forward function the binding gets null rather than the original value.
            if (this._converterFunction != null)
            {
                return this._converterFunction(value, targetType, parameter, culture);
            }

            return null;
        }
        /// <summary>
        /// Does the custom convert back.
        /// </summary>
        /// <param name="value">value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>The result of custom convert back.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (this._converterBackFunction != null)
            {
                return this._converterBackFunction(value, targetType, parameter, culture);
            }

            return null;
        }

        #endregion
    }
}
