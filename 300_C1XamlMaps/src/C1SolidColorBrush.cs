/*
 * Holds one XAML colour for later use as a Direct2D solid brush. ConvertFrom copies a XAML
 * SolidColorBrush's colour into a new instance, or returns null for any other brush. ConvertTo
 * makes the Direct2D brush from that colour.
 */
using C1.Util.DX.Direct2D;

namespace C1.Xaml.Maps
{
    internal class C1SolidColorBrush : C1Brush
    {
        public Windows.UI.Color Color;

        public static C1SolidColorBrush CreateInstance()
        {
            return (new C1SolidColorBrush());
        }

        public C1Brush ConvertFrom(Windows.UI.Xaml.Media.Brush brush)
        {
            var slidBush = brush as Windows.UI.Xaml.Media.SolidColorBrush;

            if (slidBush == null)
                return null;

            var result = CreateInstance();
            result.Color = slidBush.Color;

            return result;
        }

        /// <summary>
        /// The bounds are not read, and the caller disposes the returned brush.
        /// </summary>
        public C1.Util.DX.Direct2D.Brush ConvertTo(C1Brush brush, DeviceContext context, C1.Util.DX.RectF bounds)
        {
            var solidColorBrush = brush as C1SolidColorBrush;

            if (solidColorBrush == null)
                return null;

            var color = C1Util.GetColor(solidColorBrush.Color);
            return SolidColorBrush.Create(context, color);
        }
    }
}
