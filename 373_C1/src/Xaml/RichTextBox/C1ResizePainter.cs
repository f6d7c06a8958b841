/*
 * Draws a resize overlay on top of a rich-text element and lets the user drag it either to resize
 * the element or, for UI containers, to move it. Paint loads the overlay from ResizeTemplate once,
 * sizes it to the element's view and places it at the view origin. Paint also caches the view
 * manager and RichTextBox that the drag handlers use. A pointer press records which part of the
 * overlay was hit, and drag start looks up that part's Direction to pick the cursor and the edges
 * that move. Drag deltas grow the overlay, and corner drags keep its aspect ratio. Drag completion
 * writes the size back to the element (and to table columns and cells), or moves the selection to
 * the drop point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.UI.Core;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Input;
using C1.Xaml.RichTextBox.Documents;
using Windows.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Windows.UI.Xaml.Media;
using Windows.UI.Popups;
using Windows.ApplicationModel.DataTransfer;

namespace C1.Xaml.RichTextBox
{
    public class C1ResizePainter : IRichTextPainter
    {
        /// <summary>
        /// Smallest size in pixels that OnDragDelta lets the overlay shrink to, so it never falls
        /// below 4 by 4.
        /// </summary>
        private const double minWidth = 4;
        private const double minHeight = 4;

        #region Property
        /// <summary>
        /// Attached Point read from the pressed element or its nearest ancestor. OnDragStarted and
        /// OnDragDelta treat each component as -1, 0 or 1, where X -1 is the left edge and 1 the
        /// right, and Y -1 is the top and 1 the bottom. The default (0,0) means no resize, which
        /// OnDragDelta treats as a move drag.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.RegisterAttached(
            "Direction", typeof(Point), typeof(C1ResizePainter), new PropertyMetadata(new Point()));

        public static Point GetDirection(DependencyObject obj) { return (Point)obj.GetValue(DirectionProperty); }

        public static void SetDirection(DependencyObject obj, Point value) { obj.SetValue(DirectionProperty, value); }
        #endregion

        #region Resize Title
        private FrameworkElement _resize;
        /// <summary>
        /// Unclamped size summed from drag deltas. Because it is kept apart from _resize, dragging
        /// below the minimum and back holds the overlay at the minimum until the virtual size
        /// passes it again.
        /// </summary>
        private double _virtualWidth = 0;
        private double _virtualHeight = 0;
        /// <summary>
        /// Direction found at drag start; (0,0) selects a move instead of a resize.
        /// </summary>
        private Point _resizeDir;
        /// <summary>
        /// Set once drag start has changed the pointer cursor and cleared in OnDragCompleted.
        /// </summary>
        internal bool HasSettedCursor { get; set; }

        internal FrameworkElement Resize
        {
            get { return _resize; }
        }
        #endregion

        #region DragDrop
        /// <summary>
        /// Caret placeholder shown while moving a UI container; created at drag start and removed
        /// at completion.
        /// </summary>
        private PlaceholderPainter _dragTargetPainter;
        #endregion

        #region manage Resize

        private C1RichTextViewManager _viewManager;
        private C1RichTextBox _rtb;


        /// <summary>
        /// The resize template.
        /// </summary>
        public DataTemplate ResizeTemplate { get; set; }

        /// <summary>
        /// Gets or sets the Element.
        /// </summary>
        public C1TextElement Element { get; set; }

        public void Paint(C1PaintingContext context)
        {
            // Without an element or a template there is nothing to draw.
            if (Element == null || ResizeTemplate == null)
            {
                return;
            }

            var view = context.ViewManager.GetView(Element);
            if (view == null)
            {
                return;
            }

            // For a table, the first child view supplies the origin and size.
            if (view != null && Element is C1Table)
                view = view.Children.FirstOrDefault();
            if (view == null)
                return;

            var point = view.Origin;

            // Skips drawing when the view's top lies outside the presenter's visible range [Top,
            // Top + Height).
            if (point.Y < context.Presenter.Top || point.Y >= context.Presenter.Top + context.Presenter.AvailableSize.Height)
            {
                return;
            }

            // The overlay is built once and reused, so the drag helper and handlers are attached
            // only once.
            if (_resize == null)
            {
                _resize = (FrameworkElement)ResizeTemplate.LoadContent();
                var h = new C1DragHelper(_resize,
                    C1DragHelperMode.TranslateXY, 1, true, false, false, false);
                _resize.PointerPressed += OnDragButtonDown;
                _resize.ManipulationMode = ManipulationModes.TranslateY | ManipulationModes.TranslateX;
                h.DragStarted += OnDragStarted;
                h.DragDelta += OnDragDelta;
                h.DragCompleted += OnDragCompleted;
            }
            // The overlay size is reset to the view's desired size on every paint.
            _resize.Width = view.DesiredSize.Width;
            _resize.Height = view.DesiredSize.Height;

            context.Paint(point.X, point.Y, false, _resize);


            // Cached for the drag handlers, which need Paint to have run first.
            _viewManager = context.ViewManager;
            _rtb = _viewManager.Document.RichTextBox;
        }
        DependencyObject _target;

        void OnDragButtonDown(object sender, PointerRoutedEventArgs e)
        {
            // The press source is kept so OnDragStarted can find which handle was hit.
            e.Handled = true;
            _target = (DependencyObject)e.OriginalSource;
        }

        void OnDragStarted(object sender, C1DragStartedEventArgs e)
        {
            if (_resize == null)
            {
                return;
            }

            var v = _target;
            _resizeDir = new Point();
            // Climbs the visual tree until a non-zero Direction is found or the root is passed.
            // For example, pressing a child of a handle marked (1,1) still yields (1,1).
            while (v != null && _resizeDir == new Point())
            {
                _resizeDir = GetDirection(v);
                v = VisualTreeHelper.GetParent(v);
            }

            _virtualWidth = _resize.Width;
            _virtualHeight = _resize.Height;

            // Diagonals share cursors: (-1,-1) and (1,1) map to one cursor, and (-1,1) and (1,-1)
            // map to the other.
            if ((_resizeDir.X == -1 && _resizeDir.Y == -1) ||
                (_resizeDir.X == 1 && _resizeDir.Y == 1))
            {
                SetCursor(CoreCursorType.SizeNorthwestSoutheast);
            }
            else if ((_resizeDir.X == -1 && _resizeDir.Y == 1) ||
                (_resizeDir.X == 1 && _resizeDir.Y == -1))
            {
                SetCursor(CoreCursorType.SizeNortheastSouthwest);
            }
            else if (_resizeDir.X != 0)
            {
                SetCursor(CoreCursorType.SizeWestEast);
            }
            else if (_resizeDir.Y != 0)
            {
                SetCursor(CoreCursorType.SizeNorthSouth);
            }
            else
            {
                SetCursor(CoreCursorType.Arrow);
            }
            HasSettedCursor = true;


            // A placeholder is prepared for every drag, but only a zero-direction drag shows it.
            if (_dragTargetPainter == null)
            {
                _dragTargetPainter = new PlaceholderPainter();
            }
        }

        void OnDragDelta(object sender, C1DragDeltaEventArgs e)
        {
            if (_resize == null)
            {
                return;
            }

            Point d;
            // A zero direction means a move. For UI containers the placeholder is added to the
            // painters and set to the caret closest to the pointer, and that happens on every
            // delta.
            if (_resizeDir == new Point())
            {
                if (Element is C1InlineUIContainer || Element is C1BlockUIContainer)
                {
                    _rtb.Painters.Add(_dragTargetPainter);
                    var p = _viewManager.GetPointFromRelativePoint(_rtb, e.GetPosition(_rtb));
                    _dragTargetPainter.Position = this._viewManager.GetPositionFromPoint(p).ClosestCaret;
                }
                return;
            }

            // Multiplying by the direction makes outward drags on left or top handles grow the
            // size. For example, with X = -1 and a pointer delta of -10, d.X is +10.
            d = new Point(
                _resizeDir.X * e.DeltaTranslation.X,
                _resizeDir.Y * e.DeltaTranslation.Y);

            _virtualWidth += d.X;
            _virtualHeight += d.Y;

            // The change applied to the overlay is the clamped virtual size minus the current
            // size. For example, with width 50 and virtual width 2, the change is max(4,2) - 50 =
            // -46, leaving width 4.
            var dlt = new Point(
                Math.Max(minWidth, _virtualWidth) - _resize.Width,
                Math.Max(minHeight, _virtualHeight) - _resize.Height);

            // The ratio is taken before the size changes so corner drags can restore it.
            var rate = _resize.Width / _resize.Height;
            _resize.Width += dlt.X;
            _resize.Height += dlt.Y;

            // Corner drags keep the ratio by enlarging the short side. For example, with rate 2, a
            // result of 80x50 becomes 100x50 (dlt.X += 20), while 120x50 becomes 120x60 (dlt.Y +=
            // 10).
            if (_resizeDir.X != 0 
                && _resizeDir.Y != 0)
            {
                // Compare result
                if (_resize.Width < _resize.Height * rate)
                {
                    var width = _resize.Height * rate;
                    dlt.X += width - _resize.Width;
                    _resize.Width = width;
                }
                else
                {
                    var height = _resize.Width / rate;
                    dlt.Y += height - _resize.Height;
                    _resize.Height = height;
                }
            }

            // For left or top handles the canvas position shifts by the size change, so the
            // opposite edge stays fixed.
            if (_resizeDir.X < 0)
            {
                Canvas.SetLeft(_resize, Canvas.GetLeft(_resize) - dlt.X);
            }
            if (_resizeDir.Y < 0)
            {
                Canvas.SetTop(_resize, Canvas.GetTop(_resize) - dlt.Y);
            }
        }

        void OnDragCompleted(object sender, C1DragCompletedEventArgs e)
        {
            if (_resize == null || Element == null)
            {
                return;
            }

            // Change columns rate if dragging table
            var table = Element as C1Table;
            // Each column gets a Rate fraction to share the new width. Percent widths give
            // value/100 (50% gives 0.5), absolute widths give a share of the absolute total (100
            // and 300 give 0.25 and 0.75), and auto widths give 1/count. Only the first row group
            // is used for rows.
            if (table != null)
            {
                double absTotal = 0;
                foreach (var col in table.Columns)
                {
                    if (col.Width.IsAbsolute)
                    {
                        absTotal += col.Width.Value;
                    }
                }

                foreach (var col in table.Columns)
                {
                    if (col.Width.IsPercent)
                    {
                        col.Rate = col.Width.Value / 100;
                    }
                    else if (col.Width.IsAbsolute)
                    {
                        col.Rate = col.Width.Value / absTotal;
                    }
                    else if (col.Width.IsAuto)
                    {
                        col.Rate = 1d / table.Columns.Count;
                    }
                }

                // Row rates are scaled to sum to 1. For example, heights 20 and 60 give 0.25 and
                // 0.75.
                double total = 0;
                foreach (var row in table.RowGroups[0].Rows)
                {
                    row.Rate = GetRowHeight(row);
                    total += row.Rate;
                }

                foreach (var row in table.RowGroups[0].Rows)
                {
                    row.Rate = row.Rate / total;
                }
            }

            // If the stored length differs from what was assigned while in pixel units, the
            // overlay takes the stored value so the two agree.
            Element.Width = new C1Length(_resize.Width);
            Element.Height = new C1Length(_resize.Height);

            if (Element.Height.Value != _resize.Height
                && Element.Height.UnitType == C1LengthUnitType.Pixel)
            {
                _resize.Height = Element.Height.Value;
            }
            if (Element.Width.Value != _resize.Width
                && Element.Width.UnitType == C1LengthUnitType.Pixel)
            {
                _resize.Width = Element.Width.Value;
            }

            // For containers holding a BitmapImage, the size is also written to the ImageAttach
            // attached properties.
            BitmapImage image = null;
            if (Element is C1InlineUIContainer)
            {
                image = ((C1InlineUIContainer)Element).Content as BitmapImage;
            }
            else if (Element is C1BlockUIContainer)
            {
                image = ((C1BlockUIContainer)Element).Content as BitmapImage;
            }
            if (image != null)
            {
                image.SetValue(ImageAttach.HeightProperty, Element.Height.Value);
                image.SetValue(ImageAttach.WidthProperty, Element.Width.Value);
            }


            // Columns get width times rate, and every cell of each first-group row gets height
            // times rate. For example, width 400 with rate 0.25 gives 100.
            if (table != null)
            {
                foreach (var col in table.Columns)
                {
                    col.Width = new C1Length(Element.Width.Value * col.Rate);
                }
                foreach (var row in table.RowGroups[0].Rows)
                {
                    foreach (C1TableCell cell in row.Cells)
                    {
                        cell.Height = new C1Length(Element.Height.Value * row.Rate);
                    }
                }
            }

            var dp = e.OriginalEventArgs as PointerRoutedEventArgs;
            if (dp != null)
            {
                dp.Handled = true;
            }

            this.HasSettedCursor = false;

            // A move drag that showed the placeholder for a UI container deletes the selection and
            // re-selects its fragment at the drop position, inside one DocumentHistoryGroup.
            if (_dragTargetPainter != null)
            {
                if (_rtb.Painters.Contains(_dragTargetPainter)
                    && (Element is C1InlineUIContainer || Element is C1BlockUIContainer))
                {
                    var p = _viewManager.GetPointFromRelativePoint(_rtb, e.GetPosition(_rtb));
                    var pos = _viewManager.GetPositionFromPoint(p);

                    using (new DocumentHistoryGroup(_rtb.DocumentHistory))
                    {
                        // The fragment is read before Delete so it can be set on the new range.
                        var fragment = _rtb.Selection.Fragment;
                        _rtb.Selection.Delete(true, false);
                        _rtb.Selection = new C1TextRange(pos) { Fragment = fragment };
                    }
                }

                // The placeholder is cleared and removed in every case, and the next drag start
                // creates a new one.
                _dragTargetPainter.Position = null;
                _rtb.Painters.Remove(_dragTargetPainter);
                _dragTargetPainter = null;
            }
        }
        #endregion
        #region IRichTextPainter

        public event EventHandler<RichTextPainterChangeEventArgs> PainterChanged;

        /// <summary>
        /// Nothing is drawn per line; all drawing happens in Paint.
        /// </summary>
        public void PaintInline(C1PaintingContext context, C1Line line)
        {
        }

        #endregion
        #region private function

        /// <summary>
        /// Replaces the current thread's CoreWindow cursor with a system cursor of the given type.
        /// </summary>
        private void SetCursor(CoreCursorType c)
        {
            CoreWindow.GetForCurrentThread().PointerCursor = new CoreCursor(c, 0);
        }

        /// <summary>
        /// A row's weight is its largest absolute cell height, with auto cells weighing their child
        /// count. For example, an absolute 30 cell and an auto cell with 2 children give 30. Cells
        /// in other units are ignored, and a row with none gives 0.
        /// </summary>
        private double GetRowHeight(C1TableRow row)
        {
            var height = .0;
            foreach (var cell in row.Cells)
            {
                if (cell.Height.IsAbsolute)
                {
                    height = Math.Max(height, cell.Height.Value);
                }
                else if (cell.Height.IsAuto)
                {
                    height = Math.Max(height, cell.Children.Count);
                }
            }
            return height;
        }
        #endregion
    }
}
