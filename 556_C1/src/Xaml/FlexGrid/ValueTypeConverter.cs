/*
 * Passes values through unchanged toward the target. On the way back, an empty string becomes null
 * when the target type is a Nullable<T>, so clearing the text stores no value.
 */
namespace C1.Xaml.FlexGrid
{
    using System;
    using Windows.UI.Xaml.Data;

    internal class ValueTypeConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, string language)
        {
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if ((targetType != null) && targetType.IsConstructedGenericType && (targetType.GetGenericTypeDefinition() == typeof(Nullable<>)) && (value as string) == string.Empty)
            {
                return null;
            }
            return value;
        }
    }
}
