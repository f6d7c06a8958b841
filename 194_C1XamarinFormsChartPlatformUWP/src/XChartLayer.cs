/*
 * Turns Xamarin.Forms chart layers into UWP FlexChart layers. Annotation layers are rebuilt by
 * converting each annotation in turn, and a line marker becomes a native marker paired with its
 * forms marker in a LineMarkerManager kept on the renderer. Each annotation converter creates the
 * native annotation and binds its properties to the forms object with SetBinding. Type-specific
 * bindings are set first, then the shared Shape bindings where they apply, then the AnnotationBase
 * bindings. Enum, point, style and image values pass through DelegateConverter lambdas, and stream
 * images are decoded asynchronously and assigned to the annotation from there.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using C1.UWP.Core;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using ANM = C1.UWP.Chart.Annotation;
using UNM = Windows.UI.Xaml.Media;
using XANM = C1.Xamarin.Forms.Chart.Annotation;
using XInteraction = C1.Xamarin.Forms.Chart.Interaction;

namespace C1.Xamarin.Forms.Chart.Platform.UWP
{
    /// <summary>
    /// Holds only extension methods, so conversions read as calls on the forms objects themselves.
    /// </summary>
    internal static class XChartLayer
    {
        /// <summary>
        /// Returns null for a null layer and for any layer that is neither an AnnotationLayer nor a
        /// C1LineMarker, so callers must accept a null result.
        /// </summary>
        public static C1.UWP.Chart.IChartLayer ToNative(this IChartLayer xFLayer, FlexChartRenderer flexChartRenderer, C1.UWP.Chart.FlexChart nChart)
        {
            if (xFLayer == null)
            {
                return null;
            }

            if (xFLayer is XANM.AnnotationLayer)
            {
                var xAnnnotation = xFLayer as XANM.AnnotationLayer;
                var nAnnotationlayer = new ANM.AnnotationLayer();
                // The layer is attached to the same native chart that is passed on to each
                // annotation conversion below.
                nAnnotationlayer.Chart = nChart;

                foreach (var xAnno in xAnnnotation.Annotations)
                {
                    // Annotations are converted and added in collection order, so native order
                    // matches forms order.
                    var nAnnotation = xAnno.ToNative(nChart);
                    nAnnotationlayer.Annotations.Add(nAnnotation);
                }

                return nAnnotationlayer;
            }

            if (xFLayer is XInteraction.C1LineMarker)
            {
                var xLineMarker = xFLayer as XInteraction.C1LineMarker;
                var nLineMarker = new C1.UWP.Chart.Interaction.C1LineMarker();
                // The forms marker is pointed at the forms chart the renderer wraps, reached
                // through its VisualElementRenderer base. The native marker gets the native chart,
                // and the manager links the two. Each conversion replaces whatever manager the
                // renderer held before.
                xLineMarker.ParentChart = ((VisualElementRenderer<FlexChart, C1.UWP.Chart.FlexChart>)flexChartRenderer).Element;
                nLineMarker.ParentChart = nChart;
                flexChartRenderer.lineMarkerManager = new LineMarkerManager(nLineMarker, xLineMarker);

                return nLineMarker;
            }

            return null;
        }

        /// <summary>
        /// Type checks run top to bottom and the first match wins. Any annotation type not listed
        /// here yields null. Only the Image branch receives the chart.
        /// </summary>
        public static ANM.AnnotationBase ToNative(this XANM.IAnnotationBase xAnnotation, C1.UWP.Chart.FlexChart nChart)
        {
            if (xAnnotation == null)
            {
                return null;
            }

            if (xAnnotation is XANM.Circle)
            {
                var xCircle = xAnnotation as XANM.Circle;
                var nCircle = new ANM.Circle();
                nCircle.CircleBinding(xCircle);

                return nCircle;
            }
            else if (xAnnotation is XANM.Ellipse)
            {
                var nEllipse = new ANM.Ellipse();
                nEllipse.EllipseBinding(xAnnotation as XANM.Ellipse);

                return nEllipse;
            }
            else if (xAnnotation is XANM.Image)
            {
                var nImage = new ANM.Image();
                // The chart is set before the bindings, so it is already present when the Source
                // converter runs against this annotation.
                nImage.Chart = nChart;
                nImage.ImageBinding(xAnnotation as XANM.Image);

                return nImage;
            }
            else if (xAnnotation is XANM.Line)
            {
                var nLine = new ANM.Line();
                nLine.LineBinding(xAnnotation as XANM.Line);

                return nLine;
            }
            else if (xAnnotation is XANM.Polygon)
            {
                var nPolygon = new ANM.Polygon();
                nPolygon.PolygonBinding(xAnnotation as XANM.Polygon);

                return nPolygon;
            }
            else if (xAnnotation is XANM.Rectangle)
            {
                var nRectangle = new ANM.Rectangle();
                nRectangle.RectangleBinding(xAnnotation as XANM.Rectangle);

                return nRectangle;
            }
            else if (xAnnotation is XANM.Square)
            {
                var nSquare = new ANM.Square();
                nSquare.SquareBinding(xAnnotation as XANM.Square);

                return nSquare;
            }
            else if (xAnnotation is XANM.Template)
            {
                var nTemplate = new ANM.Template();
                nTemplate.TemplateBinding(xAnnotation as XANM.Template);

                return nTemplate;
            }
            else if (xAnnotation is XANM.Text)
            {
                var xText = xAnnotation as XANM.Text;
                var nText = new ANM.Text();
                nText.TextBinding(xText);

                return nText;
            }

            return null;
        }

        /// <summary>
        /// Template binds only its template property, with the extra SetBinding arguments used
        /// nowhere else here, and then goes straight to the base bindings, skipping the Shape
        /// content bindings.
        /// </summary>
        private static void TemplateBinding(this ANM.Template nTemplate, XANM.Template xTemplate)
        {
            nTemplate.SetBinding(ANM.Template.AnnoTemplateProperty, xTemplate, x => x.AnnoTemplate, null, true);

            nTemplate.AnnotationBaseBinding(xTemplate);
        }

        /// <summary>
        /// The Shape step chains into AnnotationBaseBinding, so a square ends up with one own
        /// binding, two shape bindings and seven base bindings.
        /// </summary>
        private static void SquareBinding(this ANM.Square nSquare, XANM.Square xSquare)
        {
            nSquare.SetBinding(ANM.Square.LengthProperty, xSquare, x => x.Length);

            nSquare.ShapeBinding(xSquare);
        }

        private static void PolygonBinding(this ANM.Polygon nPolygon, XANM.Polygon xPolygon)
        {
            // The converter casts the bound value, so it must be an ObservableCollection of forms
            // Points; it is mapped to a new native collection.
            nPolygon.SetBinding(ANM.Polygon.PointsProperty, xPolygon, x => x.Points, new DelegateConverter(value => ((ObservableCollection<Point>)value).ToNative()));

            nPolygon.ShapeBinding(xPolygon);
        }

        private static void LineBinding(this ANM.Line nLine, XANM.Line xLine)
        {
            // Start and End use separate converters of the same point mapping, so each end updates
            // on its own.
            nLine.SetBinding(ANM.Line.StartProperty, xLine, x => x.Start, new DelegateConverter(value => ((Point)value).ToNative()));
            nLine.SetBinding(ANM.Line.EndProperty, xLine, x => x.End, new DelegateConverter(value => ((Point)value).ToNative()));

            nLine.ShapeBinding(xLine);
        }

        private static void ImageBinding(this ANM.Image nImage, XANM.Image xImage)
        {
            nImage.SetBinding(ANM.Image.WidthProperty, xImage, x => x.Width);
            nImage.SetBinding(ANM.Image.HeightProperty, xImage, x => x.Height);
            // The converter is handed nImage because image conversion can set Source on the
            // annotation directly, including after the converter has returned.
            nImage.SetBinding(ANM.Image.SourceProperty, xImage, x => x.Source, new DelegateConverter(value => ((ImageSource)value).ToNative(nImage)));

            nImage.AnnotationBaseBinding(xImage);
        }

        private static void CircleBinding(this ANM.Circle nCircle, XANM.Circle xCircle)
        {
            nCircle.SetBinding(ANM.Circle.RadiusProperty, xCircle, x => x.Radius);

            nCircle.ShapeBinding(xCircle);
        }

        private static void EllipseBinding(this ANM.Ellipse nEllipse, XANM.Ellipse xEllipse)
        {
            nEllipse.SetBinding(ANM.Ellipse.WidthProperty, xEllipse, x => x.Width);
            nEllipse.SetBinding(ANM.Ellipse.HeightProperty, xEllipse, x => x.Height);

            nEllipse.ShapeBinding(xEllipse);
        }

        private static void RectangleBinding(this ANM.Rectangle nRectangle, XANM.Rectangle xRectangle)
        {
            nRectangle.SetBinding(ANM.Rectangle.WidthProperty, xRectangle, x => x.Width);
            nRectangle.SetBinding(ANM.Rectangle.HeightProperty, xRectangle, x => x.Height);

            nRectangle.ShapeBinding(xRectangle);
        }

        private static void TextBinding(this ANM.Text nText, XANM.Text xText)
        {
            // Text content is bound without conversion, and Text skips the Shape bindings just as
            // Image and Template do.
            nText.SetBinding(ANM.Text.ContentProperty, xText, x => x.Content);

            nText.AnnotationBaseBinding(xText);
        }

        private static void AnnotationBaseBinding(this ANM.AnnotationBase nAnnotationBase, XANM.AnnotationBase xAnnotationBase)
        {
            // Every annotation type converted here reaches this method, either directly or through
            // ShapeBinding, so these seven bindings are common to all of them.
            nAnnotationBase.SetBinding(ANM.AnnotationBase.AttachmentProperty, xAnnotationBase, x => x.Attachment, new DelegateConverter(value => ((XANM.AnnotationAttachment)value).ToNative()));
            nAnnotationBase.SetBinding(ANM.AnnotationBase.LocationProperty, xAnnotationBase, x => x.Location, new DelegateConverter(value => ((Point)value).ToNative()));
            nAnnotationBase.SetBinding(ANM.AnnotationBase.PointIndexProperty, xAnnotationBase, x => x.PointIndex);
            nAnnotationBase.SetBinding(ANM.AnnotationBase.PositionProperty, xAnnotationBase, x => x.Position, new DelegateConverter(value => ((XANM.AnnotationPosition)value).ToNative()));
            nAnnotationBase.SetBinding(ANM.AnnotationBase.SeriesIndexProperty, xAnnotationBase, x => x.SeriesIndex);
            nAnnotationBase.SetBinding(ANM.AnnotationBase.AnnotationStyleProperty, xAnnotationBase, x => x.AnnotationStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()));
            nAnnotationBase.SetBinding(ANM.AnnotationBase.TooltipTextProperty, xAnnotationBase, x => x.TooltipText);
        }

        private static void ShapeBinding(this ANM.Shape nShape, XANM.Shape xShape)
        {
            nShape.SetBinding(ANM.Shape.ContentProperty, xShape, x => x.Content);
            // ContentStyle passes through the same ChartStyle conversion as AnnotationStyle in the
            // base bindings.
            nShape.SetBinding(ANM.Shape.ContentStyleProperty, xShape, x => x.ContentStyle, new DelegateConverter(value => ((ChartStyle)value).ToNative()));

            nShape.AnnotationBaseBinding(xShape);
        }

        /// <summary>
        /// Maps each forms attachment value to the native value of the same name.
        /// </summary>
        private static ANM.AnnotationAttachment ToNative(this XANM.AnnotationAttachment xAnnotationAttachment)
        {
            // Starting at Absolute means any value without a case below is returned as Absolute.
            var nAnnotationAttachment = ANM.AnnotationAttachment.Absolute;

            switch (xAnnotationAttachment)
            {
                case XANM.AnnotationAttachment.Absolute:
                    nAnnotationAttachment = ANM.AnnotationAttachment.Absolute;
                    break;

                case XANM.AnnotationAttachment.DataCoordinate:
                    nAnnotationAttachment = ANM.AnnotationAttachment.DataCoordinate;
                    break;

                case XANM.AnnotationAttachment.DataIndex:
                    nAnnotationAttachment = ANM.AnnotationAttachment.DataIndex;
                    break;

                case XANM.AnnotationAttachment.Relative:
                    nAnnotationAttachment = ANM.AnnotationAttachment.Relative;
                    break;
            }

            return nAnnotationAttachment;
        }

        /// <summary>
        /// Same name-for-name mapping as the attachment conversion, with a different fallback.
        /// </summary>
        public static ANM.AnnotationPosition ToNative(this XANM.AnnotationPosition xAnnotationPosition)
        {
            // Any value without a case below comes back as Center.
            var nAnnotationPosition = ANM.AnnotationPosition.Center;

            switch (xAnnotationPosition)
            {
                case XANM.AnnotationPosition.Bottom:
                    nAnnotationPosition = ANM.AnnotationPosition.Bottom;
                    break;

                case XANM.AnnotationPosition.Center:
                    nAnnotationPosition = ANM.AnnotationPosition.Center;
                    break;

                case XANM.AnnotationPosition.Left:
                    nAnnotationPosition = ANM.AnnotationPosition.Left;
                    break;

                case XANM.AnnotationPosition.Right:
                    nAnnotationPosition = ANM.AnnotationPosition.Right;
                    break;

                case XANM.AnnotationPosition.Top:
                    nAnnotationPosition = ANM.AnnotationPosition.Top;
                    break;
            }

            return nAnnotationPosition;
        }

        /// <summary>
        /// Builds a new native collection, one converted point per forms point, in the same order.
        /// An empty input gives an empty collection.
        /// </summary>
        public static ObservableCollection<Windows.Foundation.Point> ToNative(this ObservableCollection<Point> xPoints)
        {
            var collection = new ObservableCollection<Windows.Foundation.Point>();

            foreach (var xPoint in xPoints)
            {
                var nPoint = xPoint.ToNative();
                collection.Add(nPoint);
            }

            return collection;
        }

        /// <summary>
        /// A UriImageSource is loaded as a BitmapImage, set on the annotation and returned. For a
        /// StreamImageSource the stream delegate is invoked and its result waited on; if it yields
        /// a stream, renderUWPBitmap sets Source itself once decoding completes, and null is
        /// returned here. Any other source kind also returns null.
        /// </summary>
        public static UNM.ImageSource ToNative(this ImageSource xImageSource, ANM.Image nImageAnnotation)
        {
            if (xImageSource is UriImageSource)
            {
                var uriSource = xImageSource as UriImageSource;
                var nUriSource = new UNM.Imaging.BitmapImage(uriSource.Uri);
                // Setting Source here as well as returning it keeps the Uri path consistent with
                // the stream path, which only assigns directly.
                nImageAnnotation.Source = nUriSource;

                return nUriSource;
            }
            else if (xImageSource is StreamImageSource)
            {
                var streamSource = xImageSource as StreamImageSource;
                var stream = streamSource.Stream.Invoke(CancellationToken.None).Result;
                if (stream != null)
                {
                    renderUWPBitmap(streamSource, nImageAnnotation);
                }
            }

            return null;
        }

        /// <summary>
        /// The Task result is always null, so callers must not wait for a bitmap from it. The
        /// decoded image reaches the annotation only through the Source assignment.
        /// </summary>
        private static async Task<C1BitmapSource> renderUWPBitmap(StreamImageSource streamSource, ANM.Image nImageAnnotation)
        {
            using (Stream s = await GetStreamFromImageSourceAsync(streamSource))
            {
                var bitmapSource = new C1BitmapSource();
                // The memory stream stays outside the using block because bitmapSource keeps it as
                // BitmapStream after the source stream s is disposed.
                var ms = new MemoryStream();
                await s.CopyToAsync(ms);
                // CopyToAsync leaves the position at the end, so it is reset to 0 before the
                // stream is stored and decoded.
                ms.Position = 0;
                bitmapSource.BitmapStream = ms;
                // The decoder reads from the same memory stream through a random-access wrapper.
                // Its pixel size gives the bitmap's Width and Height; for example, a 200 by 100
                // pixel image yields Width 200 and Height 100.
                var uwpBitmap = await BitmapDecoder.CreateAsync(ms.AsRandomAccessStream());
                bitmapSource.Width = uwpBitmap.PixelWidth;
                bitmapSource.Height = uwpBitmap.PixelHeight;
                // Source is assigned only after width and height are set, so the annotation never
                // sees a bitmap without its size.
                nImageAnnotation.Source = bitmapSource;
            }
            return null;
        }

        /// <summary>
        /// Returns null when the image source has no Stream delegate. Otherwise it awaits the
        /// delegate with the given token, which defaults to one that never cancels.
        /// </summary>
        private static async Task<Stream> GetStreamFromImageSourceAsync(StreamImageSource imageSource, CancellationToken cancellationToken = default(CancellationToken))
        {
            if (imageSource.Stream != null)
            {
                return await imageSource.Stream(cancellationToken);
            }
            return null;
        }
    }
}
