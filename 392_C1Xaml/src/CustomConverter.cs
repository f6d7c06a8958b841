namespace C1.Xaml
{
    using System;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Data;
    /// <summary>
    /// Wraps caller-supplied lambdas so a binding can convert without a dedicated converter class.
    /// </summary>
    public class CustomConverter : IValueConverter
    {
        private Func<object, Type, object, string, object> _converterFunction;
        private Func<object, Type, object, string, object> _converterBackFunction;

        /// <summary>
        /// Private so instances come only from the Create factories.
        /// </summary>
        private CustomConverter(Func<object, Type, object, string, object> converterFunction, Func<object, Type, object, string, object> converterBackFunction)
        {
            this._converterFunction = converterFunction;
            this._converterBackFunction = converterBackFunction;
        }

        /// <summary>
        /// Creates an IValueConverter object from a Lambda expression.
        /// </summary>
        /// <param name="converterFunction">The convert function to use 
        /// for Convert operations. This function is also used for ConvertBack operations.</param>
        /// <returns>An IValueConverter implementation.</returns>
        public static IValueConverter Create(Func<object, Type, object, string, object> converterFunction)
        {
            // The same function serves both directions, so it must handle values coming from
            // either side of the binding.
            return new CustomConverter(converterFunction, converterFunction);
        }

        /// <summary>
        /// Creates an IValueConverter object from one or two lambda expressions.
        /// </summary>
        /// <param name="converterFunction">The converter function to use.</param>
        /// <param name="converterBackFunction">The converter back function to use.</param>
        /// <returns>An IValueConverter implementation.</returns>
        public static IValueConverter Create(Func<object, Type, object, string, object> converterFunction, Func<object, Type, object, string, object> converterBackFunction)
        {
            return new CustomConverter(converterFunction, converterBackFunction);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="language">The language to use.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // A null function yields null instead of throwing.
            return this._converterFunction == null ? null : this._converterFunction(value, targetType, parameter, language);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the source of the binding.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="language">The language to use.</param>
        /// <returns>A converted value. If the method returns null, the valid null value is used.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            // A null back function yields null, which the binding treats as its null value.
            return this._converterBackFunction == null ? null : this._converterBackFunction(value, targetType, parameter, language);
        }
    }
}
