/*
 * Keeps only the Thickness sides named in the hyphen-separated parameter, scaled by an optional
 * ratio and optionally negated; other sides become 0.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Data;
using System.Globalization;
using System.Linq;
namespace C1.Xaml
{
    public class C1SideThicknessConverter : IValueConverter
    {
        object IValueConverter.Convert(object value, System.Type targetType, object parameter, string language)
        {
            // Casts directly, so the bound value must be a Thickness.
            var thickness = (Thickness)value;

            // Splits only on hyphens, unlike the corner converter, so spaces stay inside tokens.
            var directions = ((string)parameter).ToLower().Split('-').ToList();
            var ratio = 1.0;
            foreach(var item in directions)
            {
                if(item.StartsWith("ratio:"))
                {
                    ratio = double.Parse(item.Substring(6), CultureInfo.InvariantCulture);
                }
            }
            if(directions.Contains("negate"))
            {
                // Negation applies after all ratio tokens are read, so "left-right-negate-ratio:2"
                // on 5 gives (-10, 0, -10, 0).
                ratio = -ratio;
            }

            return new Thickness(
                directions.ContainsAny("left", "all") ? thickness.Left * ratio : 0,
                directions.ContainsAny("top", "all") ? thickness.Top * ratio : 0,
                directions.ContainsAny("right", "all") ? thickness.Right * ratio : 0,
                directions.ContainsAny("bottom", "all") ? thickness.Bottom * ratio : 0
                );
        }

        object IValueConverter.ConvertBack(object value, System.Type targetType, object parameter, string language)
        {
            throw new System.NotSupportedException();
        }
    }
}
