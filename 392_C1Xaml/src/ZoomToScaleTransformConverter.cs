/*
 * Turns a double zoom factor into a uniform ScaleTransform and reads ScaleX back; mismatched types
 * give null.
 */
using System;
using System.Reflection;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    public class ZoomToScaleTransformConverter : IValueConverter
    {
                public object Convert(object value, Type targetType, object parameter, string language)
        {
            // The target may be ScaleTransform or any base type of it; a value of 1.5 gives ScaleX
            // = ScaleY = 1.5.
            if (value is double d && targetType.IsAssignableFrom(typeof(ScaleTransform)))
            {
                return new ScaleTransform { ScaleX = d, ScaleY = d };
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            if (value is ScaleTransform st && targetType.IsAssignableFrom(typeof(double)))
            {
                return st.ScaleX;
            }
            return null;
        }
    }
}
