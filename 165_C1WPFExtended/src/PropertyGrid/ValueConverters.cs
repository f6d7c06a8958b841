// Joined into C1.WPF.Extended from C1.WPF.PropertyGrid's copy (619_C1WPFPropertyGrid/src/C1NumericToStringConverter.cs): the
// numeric and string editors convert through them, which no C1.WPF.Extended file holds; its namespace.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.ComponentModel;

namespace C1.WPF.Extended.PropertyGrid
{
    internal class NumericValueConverter : IValueConverter
    {
        public NumericValueConverter()
        {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null going to a double editor becomes NaN, which stands for an empty numeric
            // value.
            if (value == null && targetType.Name == "Double")
            {
                return Double.NaN;
            }
            else
                return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // NaN written back to a nullable property turns into null, so a cleared box stores
            // null; the cast throws if value is not a double.
            if (C1.WPF.Core.TypeEx.IsNullableType(targetType) && Double.IsNaN((double)value))
            {
                return null;
            }
            else
                return value;
        }
    }

    internal class StringValueConverter : IValueConverter
    {
        System.ComponentModel.TypeConverter _typeConverter = null;
        bool _initialized = false;
        private Type _targetType;
        public StringValueConverter(Type targetType)
        {
            _targetType = targetType;
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Numbers are shown through ToString, so the current culture's format applies.
            return value != null ? value.ToString() : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The TypeConverter is looked up only once, for the targetType of the first
            // ConvertBack, and kept for later calls.
            if (!_initialized)
            {
                // converter initialization: 
                // load the TypeConverter used to convert string to targetType as indicated
                // by the definition of TargetType class.
                object[] attrs = targetType.GetCustomAttributes(true);
                foreach (object attr in attrs)
                {
                    System.ComponentModel.TypeConverterAttribute converterAttr = attr as System.ComponentModel.TypeConverterAttribute;
                    if (converterAttr != null)
                    {
                        // Type.GetType needs an assembly-qualified name for types outside this
                        // assembly and core library; otherwise it returns null and ChangeType is
                        // used.
                        Type converterType = System.Type.GetType(converterAttr.ConverterTypeName);
                        if (converterType != null)
                        {
                            _typeConverter = (System.ComponentModel.TypeConverter)Activator.CreateInstance(converterType);
                        }
                        // Only the first TypeConverterAttribute is looked at.
                        break;
                    }
                }
                _initialized = true;
            }
            try
            {
                if (_typeConverter != null)
                {
                    return _typeConverter.ConvertFromString(null, culture, (string)value);
                }
                // ChangeType targets the type given to the constructor, not the targetType passed
                // to this call.
                return System.Convert.ChangeType(value, _targetType, null);
            }
            catch (Exception)
            {
                // On failure the raw string is returned, so the binding shows the error rather
                // than this method throwing.
                return value;
            }
        }
    }
}
