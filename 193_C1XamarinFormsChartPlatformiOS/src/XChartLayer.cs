/*
 * Converts Xamarin.Forms chart layers and annotations into iOS native chart objects for a
 * FlexChart renderer. A layer is dispatched by its runtime type: an annotation layer is rebuilt by
 * converting each annotation in turn, and a line marker yields a native marker plus a
 * LineMarkerManager stored on the renderer. Each annotation conversion creates the matching native
 * object, then a per-type binding method links its own properties and hands off to ShapeBinding
 * and/or AnnotationBaseBinding for the shared ones. Small ToNative overloads translate enums,
 * point collections and stream images into native values for those bindings.
 */
using System.IO;
using C1.Xamarin.Forms.Chart;
using nAnnotation = C1.iOS.Chart.Annotation;
using nChart = C1.iOS.Chart;
using xAnnotation = C1.Xamarin.Forms.Chart.Annotation;
using xInteraction = C1.Xamarin.Forms.Chart.Interaction;
using CG = CoreGraphics;
using C1.iOS.Core;
using C1.iOS.Chart;
using C1.iOS.Chart.Annotation;
using C1.iOS.Chart.Interaction;
using System.Collections.ObjectModel;
using Foundation;
using UIKit;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Chart.Platform.iOS
{
    /// <summary>
    /// Extension methods used by the iOS renderer to translate Forms-side chart objects; all
    /// conversions return new native objects rather than reusing existing ones.
    /// </summary>
    internal static class XChartLayer
    {
        /// <summary>
        /// Returns null for a null layer and for any layer that is neither an AnnotationLayer nor a
        /// C1LineMarker, so callers must handle a null native layer.
        /// </summary>
        public static nChart.IChartLayer ToNative(this IChartLayer xFLayer, FlexChartRenderer flexChartRenderer, C1.iOS.Chart.FlexChart nChart)
        {
            if (xFLayer == null)
            {
                return null;
            }

            if (xFLayer is Annotation.AnnotationLayer)
            {
                var xAnnotationLayer = xFLayer as Annotation.AnnotationLayer;
                var nAnnotationLayer = new nAnnotation.AnnotationLayer();
                // The native layer is attached to the native chart before annotations are added,
                // and the same chart is handed to each annotation's conversion.
                nAnnotationLayer.Chart = nChart;
                foreach (var xAnnotation in xAnnotationLayer.Annotations)
                {
                    // An annotation of a type not handled by the annotation overload converts to
                    // null, and that null is still added to the native collection.
                    var nAnnotation = xAnnotation.ToNative(nChart);
                    nAnnotationLayer.Annotations.Add(nAnnotation);
                }

                return nAnnotationLayer;
            }
            else if (xFLayer is xInteraction.C1LineMarker)
            {
                var xLinemarker = xFLayer as xInteraction.C1LineMarker;
                var nLineMarker = new nChart.Interaction.C1LineMarker();
                // Both sides of the marker are pointed at their own chart (Forms element and
                // native chart) before the manager is created to link them.
                xLinemarker.ParentChart = flexChartRenderer.Element;
                nLineMarker.ParentChart = nChart;
                // This assignment replaces any manager the renderer already held, so converting a
                // second line marker leaves only the last one managed.
                flexChartRenderer.lineMarkerManager = new LineMarkerManager(nLineMarker, xLinemarker);
                return nLineMarker;
            }

            return null;
        }
        /// <summary>
        /// Tests the Forms annotation against each supported type in order and returns the first
        /// match; the native object is wired by bindings instead of a one-time copy of values.
        /// </summary>
        public static nAnnotation.AnnotationBase ToNative(this xAnnotation.IAnnotationBase xAnnotation, C1.iOS.Chart.FlexChart nChart)
        {
            if (xAnnotation == null)
            {
                return null;
            }

            if (xAnnotation is xAnnotation.Circle)
            {
                var xCircle = xAnnotation as xAnnotation.Circle;
                var nCircle = new nAnnotation.Circle();
                nCircle.CircleBinding(xCircle);
                return nCircle;
            }
            else if (xAnnotation is xAnnotation.Ellipse)
            {
                var nEllipse = new C1.iOS.Chart.Annotation.Ellipse();
                nEllipse.EllipseBinding(xAnnotation as xAnnotation.Ellipse);
                return nEllipse;
            }
            else if (xAnnotation is xAnnotation.Image)
            {
                // Chart is set in the object initializer, so the native image already has its
                // chart when ImageBinding applies the source binding.
                var nImage = new nAnnotation.Image() { Chart = nChart };
                nImage.ImageBinding(xAnnotation as xAnnotation.Image);
                return nImage;
            }
            else if (xAnnotation is xAnnotation.Line)
            {
                var nLine = new nAnnotation.Line();
                nLine.LineBinding(xAnnotation as xAnnotation.Line);
                return nLine;
            }
            else if (xAnnotation is xAnnotation.Polygon)
            {
                var nPolygon = new nAnnotation.Polygon();
                nPolygon.PolygonBinding(xAnnotation as xAnnotation.Polygon);
                return nPolygon;
            }
            else if (xAnnotation is xAnnotation.Rectangle)
            {
                var nRectangle = new nAnnotation.Rectangle();
                nRectangle.RectangleBinding(xAnnotation as xAnnotation.Rectangle);
                return nRectangle;
            }
            else if (xAnnotation is xAnnotation.Square)
            {
                var nSquare = new nAnnotation.Square();
                nSquare.SquareBinding(xAnnotation as xAnnotation.Square);
                return nSquare;
            }
            else if (xAnnotation is xAnnotation.Template)
            {
                var nTemplate = new nAnnotation.Template();
                nTemplate.TemplateBinding(xAnnotation as xAnnotation.Template);
                return nTemplate;
            }
            else if (xAnnotation is xAnnotation.Text)
            {
                var xText = xAnnotation as xAnnotation.Text;
                var nText = new nAnnotation.Text();
                nText.TextBinding(xText);
                return nText;
            }
            else
            {
                // Unsupported annotation types, including any other IAnnotationBase
                // implementation, produce null rather than an exception.
                return null;
            }

        }

        /// <summary>
        /// Template, Text and Image skip ShapeBinding and bind the base properties directly, so
        /// they get no Content/ContentStyle shape bindings.
        /// </summary>
        private static void TemplateBinding(this nAnnotation.Template nTemplate, xAnnotation.Template xTemplate)
        {
            nTemplate.SetBinding(nAnnotation.Template.AnnoTemplateProperty, xTemplate, x => x.AnnoTemplate);
            nTemplate.AnnotationBaseBinding(xTemplate);
        }

        private static void SquareBinding(this nAnnotation.Square nSquare, xAnnotation.Square xSquare)
        {
            nSquare.SetBinding(nAnnotation.Square.LengthProperty, xSquare, x => x.Length);
            nSquare.ShapeBinding(xSquare);
        }
        private static void PolygonBinding(this nAnnotation.Polygon nPolygon, xAnnotation.Polygon xPolygon)
        {
            // The converter builds a fresh native collection from the Forms points each time it
            // runs, so the native polygon holds a converted copy rather than the Forms collection
            // itself.
            nPolygon.SetBinding(
                nAnnotation.Polygon.PointsProperty, 
                xPolygon,
                x => x.Points,
                new DelegateConverter(value => {
                    // The cast assumes Points holds an ObservableCollection of Forms Point; a
                    // different value type would throw InvalidCastException inside the converter.
                    return ((ObservableCollection<Point>)value).ToNative();
                })
            );

            nPolygon.ShapeBinding(xPolygon);
        }
        private static void LineBinding(this nAnnotation.Line nLine, xAnnotation.Line xLine)
        {
            // Start and End are bound separately with identical converters, each casting the bound
            // value to a Forms Point and converting it with XFlexChart.ToNative.
            nLine.SetBinding(
                nAnnotation.Line.StartProperty, 
                xLine, 
                x => x.Start, 
                new DelegateConverter(value => {
                    return XFlexChart.ToNative((Point)value);
                })
            );

            nLine.SetBinding(
                nAnnotation.Line.EndProperty,
                xLine,
                x => x.End,
                new DelegateConverter(value => {
                    return XFlexChart.ToNative((Point)value);
                })
            );
            nLine.ShapeBinding(xLine);
        }
        /// <summary>
        /// Width and Height pass through unconverted; only Source needs a converter because it
        /// changes from a Forms ImageSource to a UIImage.
        /// </summary>
        private static void ImageBinding(this nAnnotation.Image nImage, xAnnotation.Image xImage)
        {
            nImage.SetBinding(nAnnotation.Image.WidthProperty, xImage, x => x.Width);
            nImage.SetBinding(nAnnotation.Image.HeightProperty, xImage, x => x.Height);
            nImage.SetBinding(
                nAnnotation.Image.SourceProperty,
                xImage,
                x => x.Source,
                new DelegateConverter(value => {
                    // Uses the overload below, which yields null for any source that is not a
                    // StreamImageSource.
                    return ((ImageSource)value).ToNative(nImage);
                })
            );

            nImage.AnnotationBaseBinding(xImage);
        }
        /// <summary>
        /// Circle and Square bind one size property (Radius, Length), Ellipse and Rectangle bind
        /// two (Width, Height); all four then share ShapeBinding.
        /// </summary>
        private static void CircleBinding(this nAnnotation.Circle nCircle, xAnnotation.Circle xCircle)
        {
            nCircle.SetBinding(nAnnotation.Circle.RadiusProperty, xCircle, x => x.Radius);
            nCircle.ShapeBinding(xCircle);
        }

        private static void EllipseBinding(this nAnnotation.Ellipse nEllipse, xAnnotation.Ellipse xEllipse)
        {
            nEllipse.SetBinding(nAnnotation.Ellipse.WidthProperty, xEllipse, x => x.Width);
            nEllipse.SetBinding(nAnnotation.Ellipse.HeightProperty, xEllipse, x => x.Height);
            nEllipse.ShapeBinding(xEllipse);
        }

        private static void RectangleBinding(this nAnnotation.Rectangle nRectangle, xAnnotation.Rectangle xRectangle)
        {
            nRectangle.SetBinding(nAnnotation.Rectangle.WidthProperty, xRectangle, x => x.Width);
            nRectangle.SetBinding(nAnnotation.Rectangle.HeightProperty, xRectangle, x => x.Height);
            nRectangle.ShapeBinding(xRectangle);
        }

        private static void TextBinding(this nAnnotation.Text nText, xAnnotation.Text xText)
        {
            nText.SetBinding(nAnnotation.Text.ContentProperty, xText, x => x.Content);
            nText.AnnotationBaseBinding(xText);
        }

        /// <summary>
        /// Every annotation conversion ends here, either directly or through ShapeBinding, so each
        /// native annotation gets these seven base bindings once.
        /// </summary>
        private static void AnnotationBaseBinding(this nAnnotation.AnnotationBase nAnnotationBase, xAnnotation.AnnotationBase xAnnotationBase)
        {
            nAnnotationBase.SetBinding(nAnnotation.AnnotationBase.AttachmentProperty, xAnnotationBase, x => x.Attachment,
                new DelegateConverter(value => {
                    // Enum values are mapped member by member by the ToNative overload below
                    // rather than cast, so the numeric values of the two enums need not agree.
                    return ((xAnnotation.AnnotationAttachment)value).ToNative();
                })
            );

            nAnnotationBase.SetBinding(nAnnotation.AnnotationBase.LocationProperty, xAnnotationBase, x => x.Location,
                new DelegateConverter(value => {
                    // Location is converted point by point, for example a Forms Point (2, 5)
                    // becomes the native point produced by XFlexChart.ToNative for those
                    // coordinates.
                    return XFlexChart.ToNative((Point)value);
                })
            );

            // PointIndex and SeriesIndex need no converter and are passed through as they are.
            nAnnotationBase.SetBinding(nAnnotation.AnnotationBase.PointIndexProperty, xAnnotationBase, x => x.PointIndex);

            nAnnotationBase.SetBinding(nAnnotation.AnnotationBase.PositionProperty, xAnnotationBase, x => x.Position,
                 new DelegateConverter(value => {
                     return ((xAnnotation.AnnotationPosition)value).ToNative();
                 })
            );

            nAnnotationBase.SetBinding(nAnnotation.AnnotationBase.SeriesIndexProperty, xAnnotationBase, x => x.SeriesIndex);

            nAnnotationBase.SetBinding(nAnnotation.AnnotationBase.AnnotationStyleProperty, xAnnotationBase, x => x.AnnotationStyle,
                new DelegateConverter(value => {
                    // AnnotationStyle and, in ShapeBinding, ContentStyle are both converted
                    // through XChartStyle.ToNative.
                    return XChartStyle.ToNative((ChartStyle)value);
                })
            );

            nAnnotationBase.SetBinding(nAnnotation.AnnotationBase.TooltipTextProperty, xAnnotationBase, x => x.TooltipText);
        }

        /// <summary>
        /// Binds the text content and its style, then chains to AnnotationBaseBinding so shape
        /// annotations also get all base bindings.
        /// </summary>
        private static void ShapeBinding(this nAnnotation.Shape nShape, xAnnotation.Shape xShape)
        {
            nShape.SetBinding(nAnnotation.Shape.ContentProperty, xShape, x => x.Content);
            nShape.SetBinding(nAnnotation.Shape.ContentStyleProperty, xShape, x => x.ContentStyle,
                new DelegateConverter(value => {
                    return XChartStyle.ToNative((ChartStyle)value);
                })
            );
            nShape.AnnotationBaseBinding(xShape);
        }

        /// <summary>
        /// An unrecognized attachment value falls through the default branch and keeps the initial
        /// first declared member (DataIndex; neither 191 nor 609 declares Auto), so the method never throws on out-of-range enum values.
        /// </summary>
        static nAnnotation.AnnotationAttachment ToNative(this xAnnotation.AnnotationAttachment xAnnotationAttachment)
        {
            var nAnnotationAttachment = nAnnotation.AnnotationAttachment.DataIndex;

            switch (xAnnotationAttachment)
            {
                case Annotation.AnnotationAttachment.Absolute:
                    nAnnotationAttachment = nAnnotation.AnnotationAttachment.Absolute;
                    break;
                case Annotation.AnnotationAttachment.DataIndex:
                    nAnnotationAttachment = nAnnotation.AnnotationAttachment.DataIndex;
                    break;
                case Annotation.AnnotationAttachment.DataCoordinate:
                    nAnnotationAttachment = nAnnotation.AnnotationAttachment.DataCoordinate;
                    break;
                case Annotation.AnnotationAttachment.Relative:
                    nAnnotationAttachment = nAnnotation.AnnotationAttachment.Relative;
                    break;
                default:
                    break;
            }

            return nAnnotationAttachment;
        }
        /// <summary>
        /// Maps each listed position to the native member of the same name; an unlisted value keeps
        /// the initial Center, for example a value outside the enum returns Center instead of
        /// throwing.
        /// </summary>
        public static nAnnotation.AnnotationPosition ToNative(this xAnnotation.AnnotationPosition xAnnotationPosition)
        {
            var nAnnotationPosition = nAnnotation.AnnotationPosition.Center;
            switch (xAnnotationPosition)
            {
                case Annotation.AnnotationPosition.Bottom:
                    nAnnotationPosition = nAnnotation.AnnotationPosition.Bottom;
                    break;
                case Annotation.AnnotationPosition.Center:
                    nAnnotationPosition = nAnnotation.AnnotationPosition.Center;
                    break;
                case Annotation.AnnotationPosition.Left:
                    nAnnotationPosition = nAnnotation.AnnotationPosition.Left;
                    break;
                case Annotation.AnnotationPosition.Right:
                    nAnnotationPosition = nAnnotation.AnnotationPosition.Right;
                    break;
                case Annotation.AnnotationPosition.Top:
                    nAnnotationPosition = nAnnotation.AnnotationPosition.Top;
                    break;
                default:
                    break;
            }

            return nAnnotationPosition;
        }
        /// <summary>
        /// An empty input gives an empty native collection; a null input throws
        /// NullReferenceException at the foreach.
        /// </summary>
        public static ObservableCollection<CG.CGPoint> ToNative(this ObservableCollection<Point> xPoints)
        {
            var nPoints = new ObservableCollection<CG.CGPoint>();
            // Order is preserved, so the polygon's vertices keep the sequence they have on the
            // Forms side.
            foreach (var point in xPoints)
            {
                var nPoint = XFlexChart.ToNative(point);
                nPoints.Add(nPoint);
            }

            return nPoints;
        }

        /// <summary>
        /// Only StreamImageSource is converted; any other source type, or null, falls through and
        /// returns null.
        /// </summary>
        public static UIImage ToNative(this ImageSource xImageSource, nAnnotation.Image nImageAnnotation)
        {
            if (xImageSource is StreamImageSource)
            {
                // The stream is requested with no cancellation, and reading Result blocks the
                // calling thread until the task finishes.
                var streamTask = (xImageSource as StreamImageSource).Stream(System.Threading.CancellationToken.None);
                // A null stream also falls through to the null return instead of producing an
                // empty image.
                if (streamTask.Result != null)
                {
                    var streamData = NSData.FromStream(streamTask.Result);
                    return new UIImage(streamData);
                }
            }
            
            return null;
        }
    }
}
