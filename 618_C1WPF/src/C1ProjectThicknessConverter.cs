/*
 * A binding converter that picks one side of a Thickness and returns it as a double. The side
 * comes from a dash-separated parameter such as "left-ratio:0.5-negate", which may also scale the
 * value. ConvertBack is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF
{
    /// <summary>
    /// This is a utility class. Gets the one of the four thickness parameters.
    /// </summary>
    public class C1ProjectThicknessConverter : IValueConverter
    {
        #region IValueConverter Members

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Thickness margin = (Thickness)value;
            // The value must be a Thickness and the parameter a string, or the casts throw. Tokens
            // are lowercased, so they ignore case. A negative ratio has to come from the "negate"
            // token, because a minus sign would split the number off.
            var parameters = new List<string>(((string)parameter).ToLower().Split('-'));

            double ratio = 1.0;
            foreach (var p in parameters)
            {
                if (p.StartsWith("ratio:"))
                    ratio = double.Parse(p.Substring(6), CultureInfo.InvariantCulture);
            }
            if (parameters.Contains("negate"))
                ratio = -ratio;

            // The sides are tested in the order left, top, right, bottom, and the first match
            // wins. With no side token an ArgumentException is thrown. Example: Left 10 with
            // "left-ratio:0.5-negate" gives -5.
            if (parameters.Contains("left"))
                return margin.Left * ratio;
            else if (parameters.Contains("top"))
                return margin.Top * ratio;
            else if (parameters.Contains("right"))
                return margin.Right * ratio;
            else if (parameters.Contains("bottom"))
                return margin.Bottom * ratio;
            else
                throw new ArgumentException();
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
