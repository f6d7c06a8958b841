/*
 * Binding converter that turns a value into a member of an enum type by parsing the value's text,
 * doing the same in both directions.
 */
using System;
using Windows.UI.Xaml.Data;
using System.Reflection;

namespace C1.Xaml.InputPanel
{
    internal class EnumConverter : BaseConverter
    {
        private Type _enumType;

        public EnumConverter(Type enumType)
        {
            _enumType = enumType;
        }

        protected override object Convert(object value, Type targetType, object parameter)
        {
            if (value != null)
            {
                if (_enumType == null)
                {
                    // With no type given, the first non-null value's type is kept for all later
                    // calls.
                    _enumType = value.GetType();
                }
                try
                {
                    // A non-enum type passes the value through unchanged.
                    if (!_enumType.GetTypeInfo().IsEnum)
                    {
                        return value;
                    }
                    // Enum.Parse also accepts numeric text, so 2 becomes the member whose value is
                    // 2; parse failures and null input give null.
                    return Enum.Parse(_enumType, value.ToString());
                }
                catch
                {
                }
            }
            return null;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter)
        {
            if (value != null)
            {
                if (_enumType == null)
                {
                    _enumType = value.GetType();
                }
                try
                {
                    if (!_enumType.GetTypeInfo().IsEnum)
                    {
                        return value;
                    }
                    return Enum.Parse(_enumType, value.ToString());
                }
                catch
                {
                }
            }
            return null;
        }
    }
}
