/*
 * Static helpers that turn XAML and Windows values into the Direct2D and DirectWrite wrapper types
 * the painter draws with. Font values are translated by numeric casts, and colours and points by
 * construction. Brushes and geometries convert in two steps. ConvertFrom and ConvertGeometryFrom
 * pick a C1 type from the XAML object's runtime type. ConvertTo and ConvertGeometryTo later make
 * Direct2D resources from those C1 objects. An unrecognised type gives null at either step.
 */
using C1.Util.DX;
using C1.Util.DX.Direct2D;
using Windows.Foundation;

namespace C1.Xaml.Maps
{
    internal class C1Util
    {
        /// <summary>
        /// The cast keeps the numeric value, so it relies on the two enums numbering each style
        /// alike.
        /// </summary>
        public static C1.Util.DX.DirectWrite.FontStyle GetFontStyle(Windows.UI.Text.FontStyle fontStyle)
        {
            return (C1.Util.DX.DirectWrite.FontStyle)fontStyle;
        }

        public static C1.Util.DX.DirectWrite.FontStretch GetFontStretch(Windows.UI.Text.FontStretch fontStretch)
        {
            return (C1.Util.DX.DirectWrite.FontStretch)fontStretch;
        }

        /// <summary>
        /// Weight is numeric, for example 700 for bold, and it is cast straight to the DirectWrite
        /// weight with that same number.
        /// </summary>
        public static C1.Util.DX.DirectWrite.FontWeight GetFontWeight(Windows.UI.Text.FontWeight fontWeight)
        {
            return (C1.Util.DX.DirectWrite.FontWeight)((int)(fontWeight.Weight));
        }

        public static ColorF GetColor(Windows.UI.Color color)
        {
            return new ColorF(color);
        }

        public static Point2F GetPoint(Point point)
        {
            return new Point2F((float)point.X, (float)point.Y);
        }

        /// <summary>
        /// A null brush, or any type other than solid colour or linear gradient, gives null. The
        /// painter treats a null brush as nothing to fill or stroke.
        /// </summary>
        public static C1Brush ConvertFrom(Windows.UI.Xaml.Media.Brush brush)
        {
            if (brush is Windows.UI.Xaml.Media.SolidColorBrush)
            {
                return C1SolidColorBrush.CreateInstance().ConvertFrom(brush);
            }

            if (brush is Windows.UI.Xaml.Media.LinearGradientBrush)
            {
                return C1LinearGradientBrush.CreateInstance().ConvertFrom(brush);
            }
          
            return null;
        }

        /// <summary>
        /// A missing brush or context gives null, so callers can pass an optional fill or stroke
        /// straight through. Otherwise the brush is passed to its own ConvertTo, and the ConvertTo
        /// methods shown cast and read that argument.
        /// </summary>
        public static C1.Util.DX.Direct2D.Brush ConvertTo(C1Brush brush, DeviceContext context, RectF bounds)
        {
            if (brush == null)
                return null;

            if (context == null)
                return null;

            return brush.ConvertTo(brush, context, bounds);
        }

        public static C1Geometry ConvertGeometryFrom(Windows.UI.Xaml.Media.Geometry geometry)
        {
            // LineGeometry goes through the same C1RectangleGeometry conversion as
            // RectangleGeometry.
            if (geometry is Windows.UI.Xaml.Media.RectangleGeometry || geometry is Windows.UI.Xaml.Media.LineGeometry)
            {
                C1RectangleGeometry rectangleGeometry;
                rectangleGeometry = new C1RectangleGeometry();
                return rectangleGeometry.ConvertFrom(geometry);
            }

            if (geometry is Windows.UI.Xaml.Media.EllipseGeometry)
            {
                C1EllipseGeometry ellipseGeometry;
                ellipseGeometry = new C1EllipseGeometry();
                return ellipseGeometry.ConvertFrom(geometry);
            }

            if (geometry is Windows.UI.Xaml.Media.PathGeometry)
            {
                C1PathGeometry pathGeometry;
                pathGeometry = new C1PathGeometry();
                return pathGeometry.ConvertFrom(geometry);
            }

            if (geometry is Windows.UI.Xaml.Media.GeometryGroup)
            {
                C1GeometryGroup geometryGroup;
                geometryGroup = new C1GeometryGroup();
                return geometryGroup.ConvertFrom(geometry);
            }

            return null;
        }

        /// <summary>
        /// A null or unrecognised geometry returns null. C1Painter.DrawGeometry calls GetBounds on
        /// the result without a check, so it needs one of these four types.
        /// </summary>
        public static C1.Util.DX.Direct2D.Geometry ConvertGeometryTo(C1.Util.DX.Direct2D.Factory2 factory, C1Geometry geometry, Point position, double offsetX, double offsetY)
        {
            if (geometry is C1RectangleGeometry)
            {
                return (geometry as C1RectangleGeometry).ConvertTo(factory, position, offsetX, offsetY);
            }

            if (geometry is C1EllipseGeometry)
            {
                return (geometry as C1EllipseGeometry).ConvertTo(factory, position, offsetX, offsetY);
            }

            if (geometry is C1PathGeometry)
            {
                return (geometry as C1PathGeometry).ConvertTo(factory, position, offsetX, offsetY);
            }

            if (geometry is C1GeometryGroup)
            {
                return (geometry as C1GeometryGroup).ConvertTo(factory, position, offsetX, offsetY);
            }

            return null;
        }

        /// <summary>
        /// Each cap, join and dash value is cast by number to its Direct2D counterpart, so the
        /// enums must share numbering. Doubles are narrowed to floats. properties must not be null.
        /// </summary>
        public static StrokeStyleProperties ConvertStrokeStyleProperties(C1StrokeStyleProperties properties)
        {
            StrokeStyleProperties properties2;
            properties2 = new StrokeStyleProperties
            {
                DashCap = (CapStyle)((int)(properties.StrokeDashCap)),
                DashOffset = (float)properties.StrokeDashOffset,
                EndCap = (CapStyle)properties.StrokeEndLineCap,
                LineJoin = (LineJoin)(properties.StrokeLineJoin),
                MiterLimit = (float)properties.StrokeMiterLimit,
                StartCap = (CapStyle)(properties.StrokeStartLineCap)
            };

            return properties2;
        }
    }
}
