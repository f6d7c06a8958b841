/*
 * Carries a XAML linear gradient into Direct2D in two steps. ConvertFrom copies the XAML brush's
 * start point, end point and stops into a new C1LinearGradientBrush, turning each stop's double
 * offset into a float position. ConvertTo then builds a Direct2D linear gradient brush from such
 * an object for a given device context and target bounds. Both methods read their argument rather
 * than the instance they are called on.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using Windows.Foundation;

namespace C1.Xaml.Maps
{
    internal class C1LinearGradientBrush : C1Brush
    {
        public Point StartPoint;
        public Point EndPoint;
        /// <summary>
        /// Null until ConvertFrom fills it, and ConvertTo reads its Length, so it has to be set
        /// before conversion.
        /// </summary>
        public C1GradientStop[] GradientStops = null;

        public static C1LinearGradientBrush CreateInstance()
        {
            return (new C1LinearGradientBrush());
        }

        public C1Brush ConvertFrom(Windows.UI.Xaml.Media.Brush brush)
        {
            var linearGradient = brush as Windows.UI.Xaml.Media.LinearGradientBrush;

            if (linearGradient == null)
                return null;

            var result = CreateInstance();
            result.StartPoint = linearGradient.StartPoint;
            result.EndPoint = linearGradient.EndPoint;
            result.GradientStops = new C1GradientStop[linearGradient.GradientStops.Count];

            var i = 0;
            foreach (var stop in linearGradient.GradientStops)
            {
                var newStop = new C1GradientStop();
                newStop.Color = stop.Color;
                newStop.Position = (float)stop.Offset;

                result.GradientStops[i] = newStop;

                i++;
            }

            return result;
        }

        public C1.Util.DX.Direct2D.Brush ConvertTo(C1Brush brush, DeviceContext context, RectF bounds)
        {
            var linearGradientBrush = brush as C1LinearGradientBrush;

            if (linearGradientBrush == null)
                return null;

           LinearGradientBrushProperties props;
            props = new LinearGradientBrushProperties();

            // Start and end points are read as fractions of the bounds and mapped into them. With
            // bounds X 10, Y 20, width 100 and height 40, a StartPoint of (0.5, 0) becomes (60,
            // 20) and an EndPoint of (0.5, 1) becomes (60, 60), so the gradient runs down the
            // middle of the shape.
            var startPointX = (float)(linearGradientBrush.StartPoint.X * bounds.Width + bounds.X);
            var endPointX = (float)(linearGradientBrush.EndPoint.X * bounds.Width + bounds.X);

            var startPointY = (float)(linearGradientBrush.StartPoint.Y * bounds.Height + bounds.Y);
            var endPointY = (float)(linearGradientBrush.EndPoint.Y * bounds.Height + bounds.Y);

            props.StartPoint = new Point2F(startPointX, startPointY);
            props.EndPoint = new Point2F(endPointX, endPointY);

            var gradientStops = new GradientStop[linearGradientBrush.GradientStops.Length];
            var i = 0;
            foreach (var stop in linearGradientBrush.GradientStops)
            {
                var newStop = new GradientStop();
                newStop.Position = stop.Position;
                newStop.Color = C1Util.GetColor(stop.Color);

                gradientStops[i] = newStop;
                i++;
            }

            var stops = GradientStopCollection.Create(context, gradientStops);
            var brush2 = LinearGradientBrush.Create(context, props, stops);

            // The stop collection is only needed to create the brush, so its local handle is
            // released here; the returned brush is the caller's to dispose.
            C1.Util.DX.DXUtil.Dispose(ref stops);

            return brush2;
        }
    }

    internal class C1GradientStop
    {
        public float Position;
        public Windows.UI.Color Color;
    }
}
