/*
 * Converts the cross-platform chart's layers and annotations into Android chart objects and ties
 * each native property to its cross-platform source with SetBinding. Converters turn points,
 * enums, styles and image sources into native values along the way. A layer goes through the layer
 * ToNative, which either builds an annotation layer or sets up a line marker. An annotation layer
 * sends each of its annotations through the annotation ToNative, which creates the matching native
 * shape, gives it the chart and calls a type-specific binding helper. The helpers chain into
 * ShapeBinding and AnnotationBaseBinding, so shared properties are bound the same way for every
 * type.
 */
#pragma warning disable 1591
using System;
using System.Collections.ObjectModel;

using Android.Content;
using Android.Graphics;
using Android.Provider;
using Android.Views;
using C1.Android.Chart;
using C1.Android.Chart.Annotation;
using C1.Android.Chart.Interaction;
using C1.Android.Core;
using C1.Xamarin.Forms;
using C1.Xamarin.Forms.Chart.Interaction;
using Object = Java.Lang.Object;
using XLine = C1.Xamarin.Forms.Chart.Annotation.Line;
using NLine = C1.Android.Chart.Annotation.Line;
using XImage = C1.Xamarin.Forms.Chart.Annotation.Image;
using NImage = C1.Android.Chart.Annotation.Image;

namespace C1.Xamarin.Forms.Chart.Platform.Android
{
    /// <summary>
    /// Stateless extension methods: all state lives in the renderer, charts and annotations passed
    /// in, so the conversions can be called from anywhere in the Android renderer.
    /// </summary>
    internal static class XChartLayer
    {
        /// <summary>
        /// Handles only annotation layers and line markers; a null layer or any other layer type
        /// yields null, so callers must cope with a null native layer.
        /// </summary>
        public static C1.Android.Chart.IChartLayer ToNative(this IChartLayer xFLayer, FlexChartRenderer flexChartRenderer, C1.Android.Chart.FlexChart nChart)
        {
            if (xFLayer == null)
            {
                return null;
            }

            if (xFLayer is Xamarin.Forms.Chart.Annotation.AnnotationLayer)
            {
                var xAnnotationLayer = xFLayer as Xamarin.Forms.Chart.Annotation.AnnotationLayer;
                // The native layer is created with the native chart's Context and given the chart
                // before any annotation is added, so each annotation can point back to a layer
                // that is already attached.
                var nAnnotationLayer = new C1.Android.Chart.Annotation.AnnotationLayer(nChart.Context);
                nAnnotationLayer.Chart = nChart;

                foreach (var xAnnotation in xAnnotationLayer.Annotations)
                {
                    var nAnnotation = xAnnotation.ToNative(nChart);
                    // IsVisible and IsEnabled are copied once here rather than bound, so this
                    // method only carries their values at conversion time to the native
                    // annotation.
                    nAnnotation.IsVisible = xAnnotation.IsVisible;
                    nAnnotation.IsEnabled = xAnnotation.IsEnabled;
                    nAnnotation.AnnotationLayer = nAnnotationLayer;
                    ((Xamarin.Forms.Chart.Annotation.IAnnotationBase2)xAnnotation).AnnotationLayer = xAnnotationLayer;
                    // Annotations are added in the order of the source collection, so the native
                    // layer keeps the same sequence.
                    nAnnotationLayer.Annotations.Add(nAnnotation);
                }
                return nAnnotationLayer;
            }
            else if(xFLayer is C1.Xamarin.Forms.Chart.Interaction.C1LineMarker)
            {
                var xLineMarker = xFLayer as C1.Xamarin.Forms.Chart.Interaction.C1LineMarker;
                var nLineMarker = new C1.Android.Chart.Interaction.C1LineMarker(nChart.Context);

                // The initial native visibility is set from IsVisible before the binding below is
                // created; Invisible, unlike Gone, keeps the marker's layout space on Android.
                if (xLineMarker.IsVisible)
                {
                    nLineMarker.Visibility = global::Android.Views.ViewStates.Visible;
                }
                else
                {
                    nLineMarker.Visibility = global::Android.Views.ViewStates.Invisible;
                }
                nLineMarker.SetBinding(C1.Android.Chart.Interaction.C1LineMarker.IsVisibleProperty, xLineMarker, x => x.IsVisible, null, true);
                // Each marker is pointed at the chart of its own platform: the cross-platform
                // marker gets the Forms element of the renderer, the native marker gets the native
                // chart.
                xLineMarker.ParentChart = flexChartRenderer.Element;
                nLineMarker.ParentChart = nChart;
                // The new manager replaces whatever the renderer held in lineMarkerManager, so the
                // renderer only tracks the marker from the latest conversion.
                flexChartRenderer.lineMarkerManager = new LineMarkerManager(flexChartRenderer, nLineMarker, xLineMarker);
                return nLineMarker;
            }

            return null;
        }

        /// <summary>
        /// Picks the native type by testing the annotation's concrete type, sets the chart first
        /// and then binds properties; a null annotation or a type not listed here returns null.
        /// </summary>
        public static C1.Android.Chart.Annotation.AnnotationBase ToNative(this Xamarin.Forms.Chart.Annotation.IAnnotationBase xAnnotation, C1.Android.Chart.FlexChart nChart)
        {
            if (xAnnotation == null)
            {
                return null;
            }

            if (xAnnotation is Xamarin.Forms.Chart.Annotation.Circle)
            {
                var xCircle = xAnnotation as Xamarin.Forms.Chart.Annotation.Circle;
                var nCircle = new C1.Android.Chart.Annotation.Circle();
                nCircle.Chart = nChart;

                // Circle, Ellipse, Line, Polygon, Rectangle and Square bind through ShapeBinding;
                // Image, Template and Text skip it and bind only the base properties plus their
                // own.
                nCircle.CircleBinding(xCircle);
                return nCircle;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Ellipse)
            {
                var nEllipse = new C1.Android.Chart.Annotation.Ellipse();
                nEllipse.Chart = nChart;
                nEllipse.EllipseBinding(xAnnotation as Xamarin.Forms.Chart.Annotation.Ellipse);

                return nEllipse;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Image)
            {
                var nImage = new C1.Android.Chart.Annotation.Image();
                // Chart must be set before ImageBinding, because the Source converter reads
                // nImage.Chart.Context to load the bitmap.
                nImage.Chart = nChart;
                nImage.ImageBinding(xAnnotation as Xamarin.Forms.Chart.Annotation.Image);
                return nImage;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Line)
            {
                var nLine = new C1.Android.Chart.Annotation.Line();
                nLine.Chart = nChart;
                nLine.LineBinding(xAnnotation as Xamarin.Forms.Chart.Annotation.Line);

                return nLine;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Polygon)
            {
                var nPolygon = new C1.Android.Chart.Annotation.Polygon();
                nPolygon.Chart = nChart;
                nPolygon.PolygonBinding(xAnnotation as Xamarin.Forms.Chart.Annotation.Polygon);

                return nPolygon;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Rectangle)
            {
                var nRectangle = new C1.Android.Chart.Annotation.Rectangle();
                nRectangle.Chart = nChart;
                nRectangle.RectangleBinding(xAnnotation as Xamarin.Forms.Chart.Annotation.Rectangle);

                return nRectangle;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Square)
            {
                var nSquare = new C1.Android.Chart.Annotation.Square();
                nSquare.Chart = nChart;
                nSquare.SquareBinding(xAnnotation as Xamarin.Forms.Chart.Annotation.Square);

                return nSquare;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Template)
            {
                var nTemplate = new C1.Android.Chart.Annotation.Template();
                nTemplate.Chart = nChart;
                nTemplate.TemplateBinding(xAnnotation as Xamarin.Forms.Chart.Annotation.Template);

                return nTemplate;
            }
            else if (xAnnotation is Xamarin.Forms.Chart.Annotation.Text)
            {
                var xText = xAnnotation as Xamarin.Forms.Chart.Annotation.Text;
                var nText = new C1.Android.Chart.Annotation.Text();
                nText.Chart = nChart;

                nText.TextBinding(xText);

                return nText;
            }

            return null;
        }

        /// <summary>
        /// Binds the template property unchanged and then the base annotation properties; templates
        /// get no shape content or content style.
        /// </summary>
        private static void TemplateBinding(this C1.Android.Chart.Annotation.Template nTemplate, Xamarin.Forms.Chart.Annotation.Template xTemplate)
        {
            nTemplate.SetBinding(C1.Android.Chart.Annotation.Template.AnnoTemplateProperty, xTemplate, x => x.AnnoTemplate, null, true);
            nTemplate.AnnotationBaseBinding(xTemplate);
        }

        private static void SquareBinding(this C1.Android.Chart.Annotation.Square nSquare, Xamarin.Forms.Chart.Annotation.Square xSquare)
        {
            // Length passes through unconverted; the rest comes from the shape and base bindings.
            nSquare.SetBinding(C1.Android.Chart.Annotation.Square.LengthProperty, xSquare, x => x.Length, null, true);
            nSquare.ShapeBinding(xSquare);
        }

        private static void PolygonBinding(this C1.Android.Chart.Annotation.Polygon nPolygon, Xamarin.Forms.Chart.Annotation.Polygon xPolygon)
        {
            // The converter builds a new native point collection from the source collection each
            // time it runs, so the native polygon holds its own collection, not the cross-platform
            // one.
            nPolygon.SetBinding(C1.Android.Chart.Annotation.Polygon.PointsProperty, xPolygon, x => x.Points, new DelegateConverter(value => ToNative((ObservableCollection<global::Xamarin.Forms.Point>)value)), true);
            nPolygon.ShapeBinding(xPolygon);
        }

        private static void LineBinding(this C1.Android.Chart.Annotation.Line nLine, Xamarin.Forms.Chart.Annotation.Line xLine)
        {
            // Start and End are converted point by point through XFlexChart.ToNative, the same
            // conversion used for an annotation's Location.
            nLine.SetBinding(C1.Android.Chart.Annotation.Line.StartProperty, xLine, x => x.Start, new DelegateConverter(value => XFlexChart.ToNative((global::Xamarin.Forms.Point)value)), true);
            nLine.SetBinding(C1.Android.Chart.Annotation.Line.EndProperty, xLine, x => x.End, new DelegateConverter(value => XFlexChart.ToNative((global::Xamarin.Forms.Point)value)), true);
            nLine.ShapeBinding(xLine);
        }

        private static void ImageBinding(this C1.Android.Chart.Annotation.Image nImage, Xamarin.Forms.Chart.Annotation.Image xImage)
        {
            nImage.SetBinding(C1.Android.Chart.Annotation.Image.WidthProperty, xImage, x => x.Width, null, true);
            nImage.SetBinding(C1.Android.Chart.Annotation.Image.HeightProperty, xImage, x => x.Height, null, true);
            // The converter lambda captures nImage so that image loading can reach the native
            // chart's context; Width and Height pass through as they are.
            nImage.SetBinding(C1.Android.Chart.Annotation.Image.SourceProperty, xImage, x => x.Source, new DelegateConverter(value => ToNative((global::Xamarin.Forms.ImageSource)value, nImage)), true);
            nImage.AnnotationBaseBinding(xImage);
        }

        private static void CircleBinding(this C1.Android.Chart.Annotation.Circle nCircle, Xamarin.Forms.Chart.Annotation.Circle xCircle)
        {
            // Radius passes through unconverted; content, style and placement come from
            // ShapeBinding.
            nCircle.SetBinding(C1.Android.Chart.Annotation.Circle.RadiusProperty, xCircle, x => x.Radius, null, true);
            nCircle.ShapeBinding(xCircle);
        }

        private static void EllipseBinding(this C1.Android.Chart.Annotation.Ellipse nEllipse, Xamarin.Forms.Chart.Annotation.Ellipse xEllipse)
        {
            // Width and Height are bound directly; the shape and base bindings add content, style
            // and placement.
            nEllipse.SetBinding(C1.Android.Chart.Annotation.Ellipse.WidthProperty, xEllipse, x => x.Width, null, true);
            nEllipse.SetBinding(C1.Android.Chart.Annotation.Ellipse.HeightProperty, xEllipse, x => x.Height, null, true);
            nEllipse.ShapeBinding(xEllipse);
        }

        private static void RectangleBinding(this C1.Android.Chart.Annotation.Rectangle nRectangle, Xamarin.Forms.Chart.Annotation.Rectangle xRectangle)
        {
            // Same pattern as the ellipse: two size properties, then the shared shape bindings.
            nRectangle.SetBinding(C1.Android.Chart.Annotation.Rectangle.WidthProperty, xRectangle, x => x.Width, null, true);
            nRectangle.SetBinding(C1.Android.Chart.Annotation.Rectangle.HeightProperty, xRectangle, x => x.Height, null, true);
            nRectangle.ShapeBinding(xRectangle);
        }

        private static void TextBinding(this C1.Android.Chart.Annotation.Text nText, Xamarin.Forms.Chart.Annotation.Text xText)
        {
            // Text binds its own Content and then only the base properties, so it has no
            // ContentStyle binding from ShapeBinding.
            nText.SetBinding(C1.Android.Chart.Annotation.Text.ContentProperty, xText, x => x.Content, null, true);
            nText.AnnotationBaseBinding(xText);
        }

        /// <summary>
        /// Binds the placement, style and tooltip properties shared by every annotation type;
        /// Attachment and Position go through the enum mappings below, Location through the point
        /// conversion, AnnotationStyle through XChartStyle, and PointIndex, SeriesIndex and
        /// TooltipText pass through unchanged.
        /// </summary>
        private static void AnnotationBaseBinding(this C1.Android.Chart.Annotation.AnnotationBase nAnnotationBase, Xamarin.Forms.Chart.Annotation.AnnotationBase xAnnotationBase)
        {
            nAnnotationBase.SetBinding(C1.Android.Chart.Annotation.AnnotationBase.AttachmentProperty, xAnnotationBase, x => x.Attachment, new DelegateConverter(value => ToNative((Xamarin.Forms.Chart.Annotation.AnnotationAttachment)value)), true);
            nAnnotationBase.SetBinding(C1.Android.Chart.Annotation.AnnotationBase.LocationProperty, xAnnotationBase, x => x.Location, new DelegateConverter(value => XFlexChart.ToNative((global::Xamarin.Forms.Point)value)), true);
            nAnnotationBase.SetBinding(C1.Android.Chart.Annotation.AnnotationBase.PointIndexProperty, xAnnotationBase, x => x.PointIndex, null, true);
            nAnnotationBase.SetBinding(C1.Android.Chart.Annotation.AnnotationBase.PositionProperty, xAnnotationBase, x => x.Position, new DelegateConverter(value => ToNative((Xamarin.Forms.Chart.Annotation.AnnotationPosition)value)), true);
            nAnnotationBase.SetBinding(C1.Android.Chart.Annotation.AnnotationBase.SeriesIndexProperty, xAnnotationBase, x => x.SeriesIndex, null, true);
            // The style converter casts the value to ChartStyle, so the bound AnnotationStyle must
            // hold a ChartStyle.
            nAnnotationBase.SetBinding(C1.Android.Chart.Annotation.AnnotationBase.AnnotationStyleProperty, xAnnotationBase, x => x.AnnotationStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)), true);
            nAnnotationBase.SetBinding(C1.Android.Chart.Annotation.AnnotationBase.TooltipTextProperty, xAnnotationBase, x => x.TooltipText, null, true);
        }

        private static void ShapeBinding(this C1.Android.Chart.Annotation.Shape nShape, Xamarin.Forms.Chart.Annotation.Shape xShape)
        {
            // Content is bound unconverted while ContentStyle is converted through XChartStyle,
            // just like AnnotationStyle in the base binding.
            nShape.SetBinding(C1.Android.Chart.Annotation.Shape.ContentProperty, xShape, x => x.Content, null, true);
            nShape.SetBinding(C1.Android.Chart.Annotation.Shape.ContentStyleProperty, xShape, x => x.ContentStyle, new DelegateConverter(value => XChartStyle.ToNative((ChartStyle)value)), true);
            // Shape properties are bound first and the base properties last, so every shape also
            // gets attachment, location, position, indices, style and tooltip.
            nShape.AnnotationBaseBinding(xShape);
        }

        /// <summary>
        /// Maps each of the four attachment values by name to its native counterpart.
        /// </summary>
        private static C1.Android.Chart.Annotation.AnnotationAttachment ToNative(this Xamarin.Forms.Chart.Annotation.AnnotationAttachment xAnnotationAttachment)
        {
            // DataIndex is the fallback, so a value outside the four cases, such as an integer
            // cast to the enum, becomes DataIndex instead of throwing.
            var nAnnotationAttachment = C1.Android.Chart.Annotation.AnnotationAttachment.DataIndex;

            switch (xAnnotationAttachment)
            {
                case Xamarin.Forms.Chart.Annotation.AnnotationAttachment.DataIndex:
                    nAnnotationAttachment = C1.Android.Chart.Annotation.AnnotationAttachment.DataIndex;
                    break;

                case Xamarin.Forms.Chart.Annotation.AnnotationAttachment.Relative:
                    nAnnotationAttachment = C1.Android.Chart.Annotation.AnnotationAttachment.Relative;
                    break;

                case Xamarin.Forms.Chart.Annotation.AnnotationAttachment.DataCoordinate:
                    nAnnotationAttachment = C1.Android.Chart.Annotation.AnnotationAttachment.DataCoordinate;
                    break;

                case Xamarin.Forms.Chart.Annotation.AnnotationAttachment.Absolute:
                    nAnnotationAttachment = C1.Android.Chart.Annotation.AnnotationAttachment.Absolute;
                    break;
            }
            return nAnnotationAttachment;
        }

        /// <summary>
        /// Maps the five position values by name; any value without a case keeps the Center default
        /// set below.
        /// </summary>
        public static C1.Android.Chart.Annotation.AnnotationPosition ToNative(this Xamarin.Forms.Chart.Annotation.AnnotationPosition xAnnotationPosition)
        {
            var nAnnotationPosition = C1.Android.Chart.Annotation.AnnotationPosition.Center;

            switch (xAnnotationPosition)
            {
                case Xamarin.Forms.Chart.Annotation.AnnotationPosition.Bottom:
                    nAnnotationPosition = C1.Android.Chart.Annotation.AnnotationPosition.Bottom;
                    break;

                case Xamarin.Forms.Chart.Annotation.AnnotationPosition.Center:
                    nAnnotationPosition = C1.Android.Chart.Annotation.AnnotationPosition.Center;
                    break;

                case Xamarin.Forms.Chart.Annotation.AnnotationPosition.Left:
                    nAnnotationPosition = C1.Android.Chart.Annotation.AnnotationPosition.Left;
                    break;

                case Xamarin.Forms.Chart.Annotation.AnnotationPosition.Right:
                    nAnnotationPosition = C1.Android.Chart.Annotation.AnnotationPosition.Right;
                    break;

                case Xamarin.Forms.Chart.Annotation.AnnotationPosition.Top:
                    nAnnotationPosition = C1.Android.Chart.Annotation.AnnotationPosition.Top;
                    break;
            }

            return nAnnotationPosition;
        }

        /// <summary>
        /// Converts each point with XFlexChart.ToNative in source order; an empty source gives an
        /// empty native collection.
        /// </summary>
        public static ObservableCollection<C1Point> ToNative(this ObservableCollection<global::Xamarin.Forms.Point> xPoints)
        {
            var nPoints = new ObservableCollection<C1Point>();
            foreach (var xp in xPoints)
            {
                var np = XFlexChart.ToNative(xp);
                nPoints.Add(np);
            }

            return nPoints;
        }

        /// <summary>
        /// Loads a bitmap only for URI and stream image sources; any other ImageSource type, or a
        /// stream source that yields a null stream, returns null.
        /// </summary>
        public static Bitmap ToNative(this global::Xamarin.Forms.ImageSource xImageSource, C1.Android.Chart.Annotation.Image nImageAnnotation)
        {
            Bitmap rtnBitmap = null;
            if (xImageSource is global::Xamarin.Forms.UriImageSource)
            {
                var filePath = (xImageSource as global::Xamarin.Forms.UriImageSource).Uri.AbsoluteUri;
                // The absolute URI is parsed as an Android Uri and read through the chart
                // context's content resolver, so the URI needs a scheme that resolver can open.
                rtnBitmap = MediaStore.Images.Media.GetBitmap(nImageAnnotation.Chart.Context.ContentResolver, global::Android.Net.Uri.Parse(filePath));
                return rtnBitmap;
            }
            else if (xImageSource is global::Xamarin.Forms.StreamImageSource)
            {
                var xStreamImageSrc = xImageSource as global::Xamarin.Forms.StreamImageSource;
                // The stream task is started with a token that is never cancelled, and Result
                // blocks the calling thread until the stream is ready; a fault in the task comes
                // out wrapped in an AggregateException.
                var task = xStreamImageSrc.Stream(new System.Threading.CancellationToken());
                var strm = task.Result;
                if (strm != null)
                {
                    // The whole stream is copied to memory, so it need not be seekable, and it is
                    // closed even when reading fails.
                    byte[] final_bytes;
                    using (strm)
                    using (var ms = new System.IO.MemoryStream())
                    {
                        strm.CopyTo(ms);
                        final_bytes = ms.ToArray();
                    }
                    // Decodes the whole byte array from offset 0; on Android, DecodeByteArray
                    // returns null when the bytes are not a supported image format, and that null
                    // is returned to the binding.
                    rtnBitmap = global::Android.Graphics.BitmapFactory.DecodeByteArray(final_bytes, 0, final_bytes.Length);
                    return rtnBitmap;
                }
            }
            return null;
        }
    }
}
