// Joined into C1.WPF.Extended from C1.WPF.PropertyGrid's copy (619_C1WPFPropertyGrid/src/ThicknessConverter.cs): the string
// editor edits a Thickness as text through it; in the editors' namespace, where it stands before WPF's own.
using System;
using System.Windows.Data;

namespace C1.WPF.Extended.PropertyGrid
{
    /// <summary>
    /// Thickness convertor
    /// </summary>
    public class ThicknessConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is System.Windows.Thickness)
            {
                // Shown as the comma-separated text, e.g. "1,2,3,4".
                return ((System.Windows.Thickness)value).ToString();
            }
            return value;
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is string)
            {
                try
                {
                    var tc = new System.Windows.ThicknessConverter();
                    // Accepts one, two or four values; "5" gives 5 on all sides and "1,2" gives
                    // 1,2,1,2.
                    return tc.ConvertFromString(value.ToString());
                }
                catch
                { }
            }
            // Text that cannot be parsed is returned as is, so the binding reports the failure.
            return value;
        }
    }
}
