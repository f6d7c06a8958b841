/*
 * Builds a vertically centred Polygon, with 4 units of left and right margin, from alternating x
 * and y values.
 */
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.UWP.Core
{
    internal static class ShapeEx
    {
        public static Polygon CreatePolygon(params double[] values)
        {
            var result = new Polygon
            {
                VerticalAlignment = VerticalAlignment.Center,
                Margin = ThicknessEx.Create(4, 0),
                Points = new PointCollection()
            };

            // Values are read in pairs, so an odd trailing value is ignored: (0, 0, 8, 4, 1)
            // yields two points.
            for (var i = 0; i < values.Length - 1; i += 2)
            {
                result.Points.Add(new Point(values[i], values[i + 1]));
            }

            return result;
        }
    }
}
