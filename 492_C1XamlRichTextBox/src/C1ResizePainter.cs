/*
 * Shows a resize overlay, built from a template, over a text element and turns drags on its
 * handles into new element sizes. Paint creates the overlay once from ResizeTemplate, attaches a
 * drag helper to it, and sizes and places it over the element's view on each paint. A pointer
 * press records the element that was hit. Drag start walks up from that element to find a
 * Direction and sets a matching cursor, and drag deltas grow or shrink the overlay. Drag
 * completion writes the overlay size back into the element and rescales table columns and cells,
 * or an image's size values, to match.
 */
using System;
using System.Linq;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.Foundation;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.RichTextBox
{
    /// <summary>
    /// A resize painter.
    /// </summary>
    public class C1ResizePainter : IRichTextPainter
    {
        /// <summary>
        /// Overlay created from ResizeTemplate on the first paint that passes the early returns,
        /// then reused; while it is null every drag handler returns at once.
        /// </summary>
        private FrameworkElement _resize;
        /// <summary>
        /// Unclamped size that sums every drag delta, so after the overlay is held at the minimum
        /// the pointer must travel back past that point before the overlay grows again.
        /// </summary>
        private double _virtualWidth;
        private double _virtualHeight;
        /// <summary>
        /// Smallest width and height the overlay may take while dragging.
        /// </summary>
        private const double minWidth = 4.0;
        private const double minHeight = 4.0;
        /// <summary>
        /// Sign per axis for the active handle: -1 moves the left or top edge, 1 the right or
        /// bottom, 0 leaves that axis fixed; the zero point means no handle was found.
        /// </summary>
        private Point _resizeDir;
        /// <summary>
        /// Element the pointer went down on, recorded before the drag starts.
        /// </summary>
        private DependencyObject _target;

        /// <summary>
        /// True from drag start until drag completion, while this painter has replaced the window
        /// cursor.
        /// </summary>
        internal bool HasSettedCursor { get; set; }
        internal FrameworkElement Resize { get { return _resize; } }

        /// <summary>
        /// Gets or sets the resize template.
        /// </summary>
        public DataTemplate ResizeTemplate { get; set; }

        /// <summary>
        /// Gets or sets the element.
        /// </summary>
        public C1TextElement Element { get; set; }

        /// <summary>
        /// Identifies the Direction attached dependency property.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty =
            DependencyProperty.RegisterAttached("Direction", typeof(Windows.Foundation.Point), typeof(C1ResizePainter), new PropertyMetadata(default(Windows.Foundation.Point)));

        /// <summary>
        /// Gets the value of the Direction attached dependency property for the specified element.
        /// </summary>
        public static Point GetDirection(DependencyObject obj)
        {
            return (Windows.Foundation.Point)obj.GetValue(DirectionProperty);
        }

        /// <summary>
        /// Sets the Direction attached dependency property value for the specified element.
        /// </summary>
        public static void SetDirection(DependencyObject obj, Windows.Foundation.Point value)
        {
            obj.SetValue(DirectionProperty, value);
        }
        /// <summary>
        /// Paint the content of painter in context.
        /// </summary>
        /// <param name="context">The painting context.</param>
        public void Paint(C1PaintingContext context)
        {
            // Nothing is drawn until both an element and a template are set.
            if (Element == null || ResizeTemplate == null)
            {
                return;
            }

            var view = context.ViewManager.GetView(Element);
            if (view == null)
            {
                return;
            }

            var origin = view.Origin;
            // An element whose view begins above the presenter's top edge gets no overlay.
            if (origin.Y < context.Presenter.Top)
            {
                return;
            }

            // The overlay and its drag helper are built once, so the handlers are attached a
            // single time; later paints only size and place it.
            if (_resize == null)
            {
                _resize = (FrameworkElement)ResizeTemplate.LoadContent();
                C1DragHelper helper = new C1DragHelper(_resize, C1DragHelperMode.DirectManipulation);
                _resize.PointerPressed += new PointerEventHandler(OnDragButtonDown);
                _resize.ManipulationMode = ManipulationModes.TranslateY | ManipulationModes.TranslateX;

                helper.DragStarted += OnDragStarted;
                helper.DragDelta += OnDragDelta;
                helper.DragCompleted += OnDragCompleted;
            }
            // Size follows the element's view on every paint, so the overlay matches any layout
            // change since the last paint.
            _resize.Width = view.DesiredSize.Width;
            _resize.Height = view.DesiredSize.Height;

            context.Paint(origin.X, origin.Y, false, _resize);
        }
        void OnDragButtonDown(object sender, PointerRoutedEventArgs e)
        {
            // Marking the press handled keeps ordinary PointerPressed handlers further up the tree
            // from receiving it; OriginalSource is the innermost element hit.
            e.Handled = true;
            _target = (DependencyObject)e.OriginalSource;
        }

        void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (_resize == null)
                return;

            // Walks from the pressed element up the visual tree and keeps the first non-zero
            // Direction, so a press on a child of a handle still finds that handle.
            DependencyObject target = _target;
            _resizeDir = new Point();
            while (target != null && _resizeDir == new Point())
            {
                _resizeDir = GetDirection(target);
                target = VisualTreeHelper.GetParent(target);
            }
            // The virtual size starts from the current overlay size.
            _virtualWidth = _resize.Width;
            _virtualHeight = _resize.Height;

            // Equal signs on both axes (top-left or bottom-right corner) give the
            // northwest-southeast cursor, opposite signs the northeast-southwest one; one moving
            // axis gives the matching edge cursor, and no direction gives the arrow.
            if (_resizeDir.X == -1.0 && _resizeDir.Y == -1.0
                || _resizeDir.X == 1.0 && _resizeDir.Y == 1.0)
            {
                SetCursor(Windows.UI.Core.CoreCursorType.SizeNorthwestSoutheast);
            }
            else if (_resizeDir.X == -1.0 && _resizeDir.Y == 1.0
                || _resizeDir.X == 1.0 && _resizeDir.Y == -1.0)
            {
                SetCursor(Windows.UI.Core.CoreCursorType.SizeNortheastSouthwest);
            }
            else if (_resizeDir.X != 0)
            {
                SetCursor(Windows.UI.Core.CoreCursorType.SizeWestEast);
            }
            else if (_resizeDir.Y != 0)
            {
                SetCursor(Windows.UI.Core.CoreCursorType.SizeNorthSouth);
            }
            else
            {
                SetCursor(Windows.UI.Core.CoreCursorType.Arrow);
            }
            HasSettedCursor = true;
        }

        void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            // A drag that began outside any handle has a zero direction and changes nothing.
            if (_resize == null || _resizeDir == new Point())
                return;

            // Multiplying by the direction turns pointer motion into growth: dragging a left edge
            // leftward gives a negative X translation, and -1 times it enlarges the width.
            var delta = new Point(_resizeDir.X * e.DeltaTranslation.X, _resizeDir.Y * e.DeltaTranslation.Y);

            _virtualWidth += delta.X;
            _virtualHeight += delta.Y;

            // realDelta is the change actually applied after clamping. Example with direction X =
            // 1: width 10 and a drag of -8 give virtual 2 and realDelta -6, leaving width 4; a
            // further drag of +3 gives virtual 5 and realDelta 1, so width 5.
            Point realDelta = new Point(Math.Max(minWidth, _virtualWidth) - _resize.Width, Math.Max(minHeight, _virtualHeight) - _resize.Height);

            // The ratio is taken before this step's change, so a corner drag keeps the shape the
            // overlay had when the step began.
            var ratio = _resize.Width / _resize.Height;
            _resize.Width += realDelta.X;
            _resize.Height += realDelta.Y;

            // Corner drags restore the ratio by enlarging the side that fell short. Example: 200
            // by 100 (ratio 2) dragged to 220 by 150 gives 220 < 300, so width becomes 300 and
            // realDelta.X grows by 80.
            if (_resizeDir.X != 0 && _resizeDir.Y != 0)
            {
                if (_resize.Width < _resize.Height * ratio)
                {
                    var w = _resize.Height * ratio;
                    realDelta.X += w - _resize.Width;
                    _resize.Width = w;
                }
                else
                {
                    var h = _resize.Width / ratio;
                    realDelta.Y += h - _resize.Height;
                    _resize.Height = h;
                }
            }

            // For left and top handles the overlay's canvas position moves back by the applied
            // change, so the opposite edge stays in place.
            if (_resizeDir.X < 0)
            {
                Canvas.SetLeft(_resize, Canvas.GetLeft(_resize) - realDelta.X);
            }

            if (_resizeDir.Y < 0)
            {
                Canvas.SetTop(_resize, Canvas.GetTop(_resize) - realDelta.Y);
            }
        }

        void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (_resize == null || Element == null)
                return;

            // For a table, each column's share of the width and each first-group row's share of
            // the height are computed before the new size is written, so both can be rescaled
            // afterwards.
            C1Table table = Element as C1Table;
            if (table != null)
            {
                double totalWidth = 0;
                foreach (var column in table.Columns)
                {
                    if (column.Width.IsAbsolute)
                        totalWidth += column.Width.Value;
                }
                // Percent columns keep their percentage, absolute ones take their share of the
                // summed absolute widths, and auto ones an equal share of the column count.
                // Example: absolute columns of 100 and 300 get 0.25 and 0.75, and a new width of
                // 800 makes them 200 and 600.
                foreach (var column in table.Columns)
                {
                    if (column.Width.IsPercent)
                        column.Rate = column.Width.Value / 100;
                    else if (column.Width.IsAbsolute)
                        column.Rate = column.Width.Value / totalWidth;
                    else if (column.Width.IsAuto)
                        column.Rate = 1.0 / table.Columns.Count;
                }
                double totalHeight = 0;
                foreach (var row in table.RowGroups[0].Rows)
                {
                    row.Rate = GetRowHeight(row);
                    totalHeight += row.Rate;
                }
                foreach (var row in table.RowGroups[0].Rows)
                {
                    row.Rate = row.Rate / totalHeight;
                }
            }
            // The overlay size becomes the element's size; if the stored pixel length differs from
            // the value given, the overlay takes the stored value so both agree.
            Element.Width = new C1Length(_resize.Width);
            Element.Height = new C1Length(_resize.Height);
            if (Element.Height.Value != _resize.Height && Element.Height.UnitType == C1LengthUnitType.Pixel)
            {
                _resize.Height = Element.Height.Value;
            }
            if (Element.Width.Value != _resize.Width && Element.Width.UnitType == C1LengthUnitType.Pixel)
            {
                _resize.Width = Element.Width.Value;
            }
            // When the element is an inline or block container whose content is a BitmapImage,
            // that image gets the new size through ImageAttach; the block check runs second and
            // replaces the inline result.
            var image = Element as C1InlineUIContainer != null ? (Element as C1InlineUIContainer).Content as BitmapImage : null;
            image = Element as C1BlockUIContainer != null ? (Element as C1BlockUIContainer).Content as BitmapImage : image;

            if (image != null)
            {
                image.SetValue(ImageAttach.HeightProperty, Element.Height.Value);
                image.SetValue(ImageAttach.WidthProperty, Element.Width.Value);
            }

            // Every column and every cell of each first-group row is rescaled from the rates
            // computed above.
            if (table != null)
            {
                foreach (var column in table.Columns)
                {
                    column.Width = new C1Length(Element.Width.Value * column.Rate);
                }
                var rows = table.RowGroups[0].Rows;
                foreach (var row in rows)
                {
                    foreach (var cell in row.Cells)
                    {
                        cell.Height = new C1Length(Element.Height.Value * row.Rate);
                    }
                }
            }
            // The pointer event behind the drag end is marked handled when there is one.
            var e2 = (e as GaldaZoEventArgs).OriginalEventArgs as PointerRoutedEventArgs;
            if (e2 != null)
            {
                e2.Handled = true;
            }
            HasSettedCursor = false;
        }
        /// <summary>
        /// Paint the inline content of painter in context.
        /// </summary>
        /// <param name="context">The painting context.</param>
        /// <param name="line">The line to be painted.</param>
        public void PaintInline(C1PaintingContext context, C1Line line)
        { }

        /// <summary>
        /// Replaces the pointer cursor of the calling thread's CoreWindow with a built-in cursor of
        /// the given type and resource id 0.
        /// </summary>
        void SetCursor(Windows.UI.Core.CoreCursorType c)
        {
            Windows.UI.Core.CoreWindow coreWindow = Windows.UI.Core.CoreWindow.GetForCurrentThread();
            coreWindow.PointerCursor = new Windows.UI.Core.CoreCursor(c, 0);
        }

        /// <summary>
        /// Returns the largest absolute cell height in the row, with auto-height cells counting
        /// their number of children; other units are ignored, and a row with no cells gives 0.
        /// </summary>
        double GetRowHeight(C1.Xaml.RichTextBox.Documents.C1TableRow row)
        {
            double height = 0.0;
            foreach (var cell in row.Cells)
            {
                if (cell.Height.IsAbsolute)
                {
                    height = Math.Max(height, cell.Height.Value);
                }
                else
                if (cell.Height.IsAuto)
                {
                    height = Math.Max(height, cell.Children.Count);
                }
            }
            return height;
        }

        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;
    }
}
