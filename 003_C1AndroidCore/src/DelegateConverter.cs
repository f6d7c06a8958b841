/*
 * Wraps caller-supplied delegates as a value converter, ignoring target type, parameter and
 * language; without a back delegate, ConvertBack returns the value unchanged.
 */
using System;

namespace C1.Android.Core
{
    class DelegateConverter : IValueConverter
    {
        private Func<object, object> _convertFunc;

        private Func<object, object> _convertBackFunc;

        public DelegateConverter(Func<object, object> convertFunc)
        {
            this._convertFunc = convertFunc;
        }

        public DelegateConverter(Func<object, object> convertFunc, Func<object, object> convertBackFunc)
        {
            this._convertFunc = convertFunc;
            this._convertBackFunc = convertBackFunc;
        }

        /// <summary>
        /// The forward delegate is invoked with no null check, so every instance needs one from its
        /// constructor.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            return this._convertFunc(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (this._convertBackFunc != null)
                return this._convertBackFunc(value);
            return value;
        }
    }
}
