/*
 * Contract for two-way value conversion with a target type, a parameter and a language.
 */
using System;

namespace C1.Mac.Core
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, string language);

        object ConvertBack(object value, Type targetType, object parameter, string language);
    }
}
