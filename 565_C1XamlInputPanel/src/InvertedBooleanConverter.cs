/*
 * Binding converter that negates a bool in both directions; a null or non-bool value makes the
 * cast throw.
 */
using System;
using Windows.UI.Xaml.Data;

namespace C1.Xaml.InputPanel
{
    internal class InvertedBooleanConverter : BaseConverter
    {
        protected override object Convert(object value, Type targetType, object parameter)
        {
            return !(bool)value;
        }

        protected override object ConvertBack(object value, Type targetType, object parameter)
        {
            return !((bool)value);
        }
    }
}
