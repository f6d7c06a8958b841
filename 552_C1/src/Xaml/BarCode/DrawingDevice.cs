/*
 * Renders bar code primitives by adding XAML elements to a Canvas: filled rectangles, outlined
 * rectangles and ellipses, filled polygons and text blocks. Each draw or fill call creates a new
 * Shape or TextBlock and appends it to the canvas children, so the canvas gains one element per
 * call and nothing is removed here. When a canvas is given, its RenderTransform is set to the
 * Transform inherited from DrawingDeviceBase, which the base receives with the direction and
 * bounds. FillRectangle snaps its rectangle to whole pixels through the AdjustSize chain before
 * placing it; the other shapes keep their coordinates as given. Without a canvas every drawing
 * call does nothing, while MeasureString still works.
 */
using C1.BarCode;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.Xaml.BarCode
{
    internal class DrawingDevice : DrawingDeviceBase, IDrawingDevice {
        private Canvas _canvas;
        /// <summary>
        /// This is the fraction threshold for pixel snapping. A fractional part above 0.5 rounds up
        /// to the next integer, and one at or below 0.5 is truncated, so exactly 0.5 rounds down.
        /// </summary>
        private const double ROUNDING_UP_NUMBER = 0.5;
        private C1Font _font = new C1Font();
        /// <summary>
        /// The fill color brushes rectangles and polygons; _foreColor paints text and ellipse
        /// outlines.
        /// </summary>
        private Color _fillColor = Colors.Black;
        private Color _foreColor = Colors.Black;

        /// <summary>
        /// Creates a device with no canvas, the default font and empty bounds; only MeasureString
        /// does anything on it.
        /// </summary>
        public DrawingDevice() :base(BarCodeDirection.LeftToRight, Rect.Empty) {
        }

        /// <summary>
        /// Creates a device with no canvas that measures text in the given font.
        /// </summary>
        public DrawingDevice(C1Font font) :base(BarCodeDirection.LeftToRight, Rect.Empty) {
            _font = font;
        }

        public DrawingDevice(Canvas canvas, BarCodeDirection direction, Rect bounds) :base(direction, bounds) {
            _canvas = canvas;
            // The transform is attached once here, and every child added to the canvas later
            // renders through it.
            if (_canvas != null) {
                _canvas.RenderTransform = this.Transform;
            }
        }

        /// <summary>
        /// Chains to the canvas constructor first, so the render transform is in place before the
        /// font and colors are stored.
        /// </summary>
        public DrawingDevice(Canvas canvas, C1Font font, Color fillColor, Color foreColor, BarCodeDirection direction, Rect bounds) :this(canvas, direction, bounds) {
            _font = font;
            _foreColor = foreColor;
            _fillColor = fillColor;
        }

        /// <summary>
        /// Builds a detached TextBlock with the same font and color that DrawString uses, so the
        /// returned size matches the drawn text. The block is never added to a canvas, so this
        /// works on devices without one.
        /// </summary>
        public Size MeasureString(string text) {
            TextBlock tb = CreateTextBlock(text, _font, _foreColor);
            // Measure and Arrange run the layout pass, and ActualWidth and ActualHeight are read
            // after it.
            tb.Measure(new Size(0, 0));
            tb.Arrange(new Rect(0, 0, 0, 0));
            return new Size(tb.ActualWidth, tb.ActualHeight);
        }

        public void FillRectangle(Rect bounds) {
            if (_canvas != null) {
                Path rectangle_Path = new Path() {
                    Fill = new SolidColorBrush(_fillColor),
                };
                // The stroke uses the same brush at zero thickness, so the outline adds no width
                // beyond the snapped size.
                rectangle_Path.Stroke = rectangle_Path.Fill;
                rectangle_Path.StrokeThickness = 0;

                // Snaps the rectangle to whole pixels. For example, X 2.7 with width 5 becomes X
                // 3, width 5 (edges 3 and 8), and X 2.3 with width 5 becomes X 2, width 5 (edges 2
                // and 7).
                bounds = AdjustSize(bounds);

                // The geometry sits at the origin and holds only the size; the position comes from
                // Canvas.SetLeft and SetTop below.
                RectangleGeometry rectangleGeometry = new RectangleGeometry() {
                    Rect = new Rect(0, 0, bounds.Width, bounds.Height)
                };
                rectangle_Path.UseLayoutRounding = true;
                rectangle_Path.Data = rectangleGeometry;
                _canvas.Children.Add(rectangle_Path);

                Canvas.SetLeft(rectangle_Path, bounds.X);
                Canvas.SetTop(rectangle_Path, bounds.Y);
            }
        }

        /// <summary>
        /// Draws an outline only, in the caller's color and thickness. Unlike FillRectangle, the
        /// bounds are not snapped, and the geometry itself carries the location instead of
        /// Canvas.SetLeft.
        /// </summary>
        public void DrawRectangle(Rect bounds, int strokeThickness, Color stroke) {
            if (_canvas != null) {
                Path rectangle_Path = new Path() {
                    Stroke = new SolidColorBrush(stroke),
                    StrokeThickness = strokeThickness
                };

                RectangleGeometry rectangleGeometry = new RectangleGeometry() {
                    Rect = bounds
                };
                rectangle_Path.UseLayoutRounding = true;
                rectangle_Path.Data = rectangleGeometry;
                _canvas.Children.Add(rectangle_Path);
            }
        }

        /// <summary>
        /// The point is the top-left corner of the text block in canvas coordinates, before the
        /// canvas's render transform is applied.
        /// </summary>
        public void DrawString(string text, Point point) {
            if (_canvas != null) {
                TextBlock textBlock = CreateTextBlock(text, _font, _foreColor);
                _canvas.Children.Add(textBlock);
                Canvas.SetLeft(textBlock, point.X);
                Canvas.SetTop(textBlock, point.Y);
            }
        }

        /// <summary>
        /// Copies the points in order into a Polygon filled with the fill color; the Polygon shape
        /// closes the last point back to the first.
        /// </summary>
        public void FillPolygon(Point[] bounds) {
            if (_canvas != null) {
                PointCollection pointCollection = new PointCollection();
                foreach (Point item in bounds) {
                    pointCollection.Add(item);
                }

                Polygon polygon = new Polygon() {
                    Fill = new SolidColorBrush(_fillColor),
                    Points = pointCollection
                };

                Path polygon_Path = new Path() {
                    Fill = new SolidColorBrush(_fillColor),
                };
                PathGeometry pathGeometry = new PathGeometry();
                PathFigure pathFigure = new PathFigure();
                PolyLineSegment segment1 = new PolyLineSegment() {
                    Points = pointCollection,
                };
                pathFigure.Segments.Add(segment1);
                pathGeometry.Figures.Add(pathFigure);
                polygon_Path.Data = pathGeometry;
                _canvas.Children.Add(polygon);
            }
        }

        /// <summary>
        /// Draws only the outline: rx and ry are the radii around center, width is the stroke
        /// thickness, and the fore color paints it, with no fill.
        /// </summary>
        public void DrawEllipse(Point center, double rx, double ry, double width) {
            if (_canvas != null) {
                Path ellipse = new Path() {
                    StrokeThickness = width,
                    Stroke = new SolidColorBrush(_foreColor),
                };
                EllipseGeometry ellipseGeometry = new EllipseGeometry() {
                    Center = center,
                    RadiusX = rx,
                    RadiusY = ry,
                };
                ellipse.Data = ellipseGeometry;
                _canvas.Children.Add(ellipse);
            }
        }

        /// <summary>
        /// Zero padding keeps the block's size to the text alone, which MeasureString relies on.
        /// </summary>
        private TextBlock CreateTextBlock(string text, C1Font font, Color foreColor) {
            TextBlock tb = new TextBlock {
                Text = text,
                FontSize = font.FontSize,
                FontFamily = new FontFamily(font.FamilyName),
                Foreground = new SolidColorBrush(foreColor),
                Padding = new Thickness(0, 0, 0, 0),
                FontStyle = font.FontStyle,
            };
            return tb;
        }
        /// <summary>
        /// Snaps X and Y first, then the right and bottom edges. The edge steps read the already
        /// snapped X and Y, so this order matters.
        /// </summary>
        private Rect AdjustSize(Rect rectangle) {
            Rect logicRect = rectangle;
            logicRect = AdjustSizeX(logicRect);
            logicRect = AdjustSizeY(logicRect);
            logicRect = AdjustSizeWidth(logicRect);
            logicRect = AdjustSizeHeight(logicRect);
            return logicRect;
        }
        /// <summary>
        /// Rounds the bottom edge (Y + Height) to an integer and recomputes Height from the snapped
        /// Y, so bottom 7.3 becomes 7 and bottom 7.7 becomes 8. After the first branch the bottom
        /// is whole, so the second test then fails.
        /// </summary>
        private Rect AdjustSizeHeight(Rect logicRectangle) {
            Rect logicRect = logicRectangle;
            if (System.Math.Abs(logicRect.Y + logicRect.Height - (int)(logicRect.Y + logicRect.Height)) <= ROUNDING_UP_NUMBER) {
                logicRect.Height = (int)(logicRect.Y + logicRect.Height) - logicRect.Y;
            }
            if (System.Math.Abs(logicRect.Y + logicRect.Height - (int)(logicRect.Y + logicRect.Height)) > ROUNDING_UP_NUMBER) {
                logicRect.Height = (int)(logicRect.Y + logicRect.Height + 1) - logicRect.Y;
            }

            return logicRect;
        }
        /// <summary>
        /// Applies the same rounding as AdjustSizeHeight to the right edge, X + Width.
        /// </summary>
        private Rect AdjustSizeWidth(Rect logicRectangle) {
            Rect logicRect = logicRectangle;
            if (System.Math.Abs(logicRect.X + logicRect.Width - (int)(logicRect.X + logicRect.Width)) <= ROUNDING_UP_NUMBER) {
                logicRect.Width = (int)(logicRect.X + logicRect.Width) - logicRect.X;
            }
            if (System.Math.Abs(logicRect.X + logicRect.Width - (int)(logicRect.X + logicRect.Width)) > ROUNDING_UP_NUMBER) {
                logicRect.Width = (int)(logicRect.X + logicRect.Width + 1) - logicRect.X;
            }

            return logicRect;
        }
        /// <summary>
        /// Moves Y to a whole number while keeping the bottom edge fixed. When rounding down, the
        /// fraction is added to Height; when rounding up, Height shrinks by the distance to the
        /// next integer.
        /// </summary>
        private Rect AdjustSizeY(Rect logicRectangle) {
            Rect logicRect = logicRectangle;
            if (System.Math.Abs(logicRect.Y - (int)(logicRect.Y)) <= ROUNDING_UP_NUMBER) {
                logicRect.Height += logicRect.Y - (int)(logicRect.Y);
                logicRect.Y = (int)(logicRect.Y);
            }

            if (System.Math.Abs(logicRect.Y - (int)(logicRect.Y)) > ROUNDING_UP_NUMBER) {
                // If the rectangle is shorter than the gap to the next integer, for example Y 2.7
                // with Height 0.2, it is returned unchanged instead of getting a negative height.
                if (((logicRect.Height) + ((logicRect.Y) - (int)(logicRect.Y)) - 1) < 0) {
                    return logicRect;
                }
                logicRect.Height += (logicRect.Y) - (int)(logicRect.Y) - 1;
                logicRect.Y = (int)(logicRect.Y) + 1;
            }

            return logicRect;
        }
        /// <summary>
        /// Mirrors AdjustSizeY on the horizontal axis. X 2.3 with width 5 gives X 2, width 5.3, and
        /// X 2.7 with width 5 gives X 3, width 4.7; the right edge stays at 7.3 or 7.7 for
        /// AdjustSizeWidth.
        /// </summary>
        private Rect AdjustSizeX(Rect logicRectangle) {
            Rect logicRect = logicRectangle;
            if (System.Math.Abs(logicRect.X - (int)(logicRect.X)) <= ROUNDING_UP_NUMBER) {
                logicRect.Width += logicRect.X - (int)(logicRect.X);
                logicRect.X = (int)(logicRect.X);
            }
            if (System.Math.Abs(logicRect.X - (int)(logicRect.X)) > ROUNDING_UP_NUMBER) {
                // As in AdjustSizeY, a width narrower than the gap to the next integer leaves the
                // rectangle untouched.
                if (((logicRect.Width) + ((logicRect.X) - (int)(logicRect.X)) - 1) < 0) {
                    return logicRect;
                }
                logicRect.Width += (logicRect.X) - (int)(logicRect.X) - 1;
                logicRect.X = (int)(logicRect.X) + 1;
            }
            return logicRect;
        }
    }
}
