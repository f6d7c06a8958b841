/*
 * Keeps only the corners named in the string parameter, scaling each by an optional ratio and
 * zeroing the rest; conversion is one-way.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using System.Globalization;
using System.Linq;
namespace C1.Xaml
{
    public class C1SideRadiusConverter : IValueConverter
    {
                object IValueConverter.Convert(object value, System.Type targetType, object parameter, string language)
        {
            // Any other value type leaves this zero radius, so every corner comes out 0.
            var radius = default(CornerRadius);
            if(value is CornerRadius)
            {
                radius = (CornerRadius)value;
            }
            else if (value is double)
            {
                radius = new CornerRadius((double)value);
            }

            // Example: "topleft-topright ratio:0.5" on radius 8 gives (4, 4, 0, 0).
            var directions = ((string)parameter).ToLower().Split(new char[] { '-' ,' '}).ToList();
            var ratio = 1.0;
            foreach (var item in directions)
            {
                if(item.StartsWith("ratio:"))
                {
                    // Skips the six characters of "ratio:" and parses with a "." decimal point;
                    // the last ratio token wins.
                    ratio = double.Parse(item.Substring(6), CultureInfo.InvariantCulture);
                }
            }

            return new CornerRadius(
                directions.Contains("topleft") ? radius.TopLeft * ratio : 0,
                directions.Contains("topright") ? radius.TopRight * ratio : 0,
                directions.Contains("bottomright") ? radius.BottomRight * ratio : 0,
                directions.Contains("bottomleft") ? radius.BottomLeft * ratio : 0
                );
        }

        object IValueConverter.ConvertBack(object value, System.Type targetType, object parameter, string language)
        {
            throw new System.NotSupportedException();
        }
    }
}
