/*
 * Draws a selection overlay on a canvas above the grid: a marquee border around the current cell
 * or selection, and two round handles for range selections. InitializeUI builds these elements and
 * must run first. InvalidateLayer either hides everything or requests an arrange, and
 * ArrangeOverride then calls Layout, which maps the merged range's corners from grid offsets into
 * layer coordinates. The handles are placed immediately. The marquee glides toward its target
 * rectangle on each C1RenderThread.Rendering tick, and the handler detaches itself once the
 * marquee arrives.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.WPF.Core;
using C1.WPF.Utilities;

namespace C1.WPF.Grid
{
    public class GridSelectionLayer : Canvas, IDisposable
    {
        private bool _showMarquee = true;
        private bool _showAdorners = false;

        public C1GridControl Grid { get; private set; }

        internal FrameworkElement TopAdorner { get; set; }
        internal FrameworkElement BottomAdorner { get; set; }


        /// <summary>
        /// Triggers a new layout only when the value actually changes.
        /// </summary>
        internal bool ShowAdorners
        {
            get { return _showAdorners; }
            set
            {
                if (_showAdorners != value)
                {
                    _showAdorners = value;
                    InvalidateLayer();
                }
            }
        }

        /// <summary>
        /// The marquee shows only when both this layer's flag, set through ShowMarquee, and the
        /// grid's setting are on.
        /// </summary>
        private bool ActualShowMarquee
        {
            get { return _showMarquee && Grid.ShowMarquee; }
        }

        internal void ShowMarquee(bool showMarquee)
        {
            _showMarquee = showMarquee;
            InvalidateLayer();
        }

        internal C1Border Marquee { get; private set; }

        /// <summary>
        /// Each handle is a 40-by-40 grid with a transparent background around a centered 16-unit
        /// ellipse. UpdateSelectionAdornersColors expects that ellipse to be the grid's first
        /// child.
        /// </summary>
        internal void InitializeUI(C1GridControl grid)
        {
            Grid = grid;

            const int adornerSize = 40;
            const int ellipseSize = 16;
            const int selectionStroke = 2;

            var topAdorner = new System.Windows.Controls.Grid {
                Background = new SolidColorBrush(Colors.Transparent), Width = adornerSize, Height = adornerSize,
                HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top
            };
            var bottomAdorner = new System.Windows.Controls.Grid {
                Background = new SolidColorBrush(Colors.Transparent), Width = adornerSize, Height = adornerSize,
                HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top
            };

            topAdorner.Children.Add(new Ellipse {
                Width = ellipseSize, Height = ellipseSize, HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center, StrokeThickness = selectionStroke
            });

            bottomAdorner.Children.Add(new Ellipse {
                Width = ellipseSize, Height = ellipseSize, HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center, StrokeThickness = selectionStroke
            });

            TopAdorner = topAdorner;
            BottomAdorner = bottomAdorner;

            Marquee = new C1Border {
                BorderAlignment = BorderAlignment.Center
            };
            Marquee.SetUserInteractionEnabled(false);
            Marquee.BorderThickness = ThicknessEx.Create(selectionStroke);

            // Clipping is turned off, so the handles and marquee can extend past the layer bounds.
            this.SetClipToBounds(false);
            this.AddChild(Marquee);
            this.AddChild(TopAdorner);
            this.AddChild(BottomAdorner);

            // Starts with brushes applied and all elements hidden until the first Layout.
            UpdateSelectionAdornersColors();
            HideMarquee();
            HideAdorners();
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The Rendering handler is detached whether or not disposing is set, so a marquee glide in
        /// progress stops running.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.RemoveChild(TopAdorner);
                (TopAdorner as IDisposable)?.Dispose();

                this.RemoveChild(BottomAdorner);
                (BottomAdorner as IDisposable)?.Dispose();

                this.RemoveChild(Marquee);
                Marquee.Dispose();
        }

            C1RenderThread.Rendering -= OnRendering;
            _desiredMarqueeLocation = null;
            Grid = null;
            TopAdorner = null;
            BottomAdorner = null;
            Marquee = null;
      }

        internal void UpdateSelectionAdornersColors()
        {
            // These casts assume the handles built by InitializeUI.
            var topAdornerEllipse = ((System.Windows.Controls.Grid)TopAdorner).Children[0] as Ellipse;
            var bottomAdornerEllipse = ((System.Windows.Controls.Grid)BottomAdorner).Children[0] as Ellipse;
            topAdornerEllipse.Stroke = Grid.SelectionAdornerBorderBrush;
            topAdornerEllipse.Fill = Grid.SelectionAdornerBrush;
            bottomAdornerEllipse.Stroke = Grid.SelectionAdornerBorderBrush;
            bottomAdornerEllipse.Fill = Grid.SelectionAdornerBrush;
            Marquee.BorderBrush = Grid.SelectionAdornerBorderBrush;
        }

        internal void InvalidateLayer()
        {
            // When neither handles nor marquee are enabled, everything is hidden directly, without
            // an arrange pass.
            if (!ShowAdorners && !ActualShowMarquee)
            {
                HideMarquee();
                HideAdorners();
            }
            else
            {
                InvalidateArrange();
            }
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            Layout(finalSize);
            return base.ArrangeOverride(finalSize);
        }

        private GridSelectionMode SelectionMode
        {
            get { return Grid.SelectionMode; }
        }

        private GridControlAdapter Adapter
        {
            get { return Grid.Adapter; }
        }

        private GridControlRange Selection
        {
            get { return Grid.Selection; }
        }

        private GridControlRange CursorRange
        {
            get { return Grid.CursorRange; }
        }

        private FrameworkElement ActiveEditor
        {
            get { return Grid.ActiveEditor; }
        }

        private double GridLinesWidth
        {
            get { return Grid.GridLinesWidth; }
        }

        private double ZoomScale
        {
            get { return Grid.ZoomScale; }
        }

        private void Layout(Size finalSize)
        {
            // Cell mode outlines the cursor range, and every other mode outlines the selection;
            // with no range, everything is hidden.
            GridControlRange range = (SelectionMode == GridSelectionMode.Cell) ? CursorRange : Selection;
            if (range == null)
            {
                HideAdorners();
                HideMarquee();
                return;
            }

            // Expanding to merged cells makes the outline cover whole merged blocks. The end
            // offsets are read at Row+RowsCount and Column+ColumnsCount, which is one past the
            // last row and column.
            GridControlRange mergedRange = Grid.Adapter.GetMergedRange(range);
            double top = Adapter.GetRowOffset(mergedRange.Row);
            double bottom = Adapter.GetRowOffset(mergedRange.Row + mergedRange.RowsCount);
            double left = Adapter.GetColumnOffset(mergedRange.Column);
            double right = Adapter.GetColumnOffset(mergedRange.Column + mergedRange.ColumnsCount);

            Point cellLeftTopPoint = ConvertToAdornerLayerPoint(new Point(left, top));
            Point cellRightBottomPoint = ConvertToAdornerLayerPoint(new Point(right, bottom));

            // Handles appear only in the three range modes, and never while an editor is active.
            if (ShowAdorners && ActiveEditor == null)
            {
                if (SelectionMode == GridSelectionMode.CellRange ||
                    SelectionMode == GridSelectionMode.RowRange ||
                    SelectionMode == GridSelectionMode.ColumnRange
                  )
                {
                    DisplayAdorners();

                    switch (SelectionMode)
                    {
                        case GridSelectionMode.CellRange:
                            SetPositionWithBorderDetection(TopAdorner, cellLeftTopPoint.X, cellLeftTopPoint.Y);
                            SetPositionWithBorderDetection(BottomAdorner, cellRightBottomPoint.X, cellRightBottomPoint.Y);
                            break;
                        case GridSelectionMode.RowRange:
                            // In row ranges, both handles share one x: halfway between the first
                            // navigable column and the end of the last column, limited to the
                            // layer width, all scaled by zoom. For example, start 50, end 1000 and
                            // width 600 give 50 + (600 - 50)/2 = 325. Column ranges do the same
                            // along y.
                            var firstColumnStart = Adapter.GetColumnOffset(Adapter.NavigableRange.Column)*ZoomScale;
                            var lastColumnEnd = Adapter.GetColumnOffset(Adapter.ColumnsCount)*ZoomScale;
                            var x = firstColumnStart + (Math.Min(finalSize.Width, lastColumnEnd) - firstColumnStart)/2;
                            SetPositionWithBorderDetection(TopAdorner, x, cellLeftTopPoint.Y);
                            SetPositionWithBorderDetection(BottomAdorner, x, cellRightBottomPoint.Y);
                            break;
                        case GridSelectionMode.ColumnRange:
                            var firstRowStart = Adapter.GetRowOffset(Adapter.NavigableRange.Row)*ZoomScale;
                            var lastRowEnd = Adapter.GetRowOffset(Adapter.RowsCount)*ZoomScale;
                            var y = firstRowStart + (Math.Min(finalSize.Height, lastRowEnd) - firstRowStart)/2;
                            SetPositionWithBorderDetection(TopAdorner, cellLeftTopPoint.X, y);
                            SetPositionWithBorderDetection(BottomAdorner, cellRightBottomPoint.X, y);
                            break;
                    }
                }
                else
                {
                    HideAdorners();
                }
            }
            else
            {
                HideAdorners();
            }

            if (!ActualShowMarquee || range == null)
            {
                HideMarquee();
            }
            else
            {
                double width = cellRightBottomPoint.X - cellLeftTopPoint.X;
                double height = cellRightBottomPoint.Y - cellLeftTopPoint.Y;
                double marqueeLeft = cellLeftTopPoint.X;
                double marqueeTop = cellLeftTopPoint.Y;

                // Clamping in ConvertToAdornerLayerPoint can collapse a range scrolled out of view
                // to zero width or height, and in that case the marquee is hidden.
                if (width <= 0 || height <= 0)
                {
                    HideMarquee();
                    return;
                }

                Marquee.SetAlpha(1);
                MoveMarqueLocation(new Rect(marqueeLeft, marqueeTop, width, height));
            }
        }

        /// <summary>
        /// _currentMarqueeLocation is where the marquee was last arranged. _desiredMarqueeLocation
        /// is the target, and it is non-null only while the Rendering handler is attached.
        /// </summary>
        private Rect? _currentMarqueeLocation;
        private Rect? _desiredMarqueeLocation;

        private void MoveMarqueLocation(Rect location)
        {
            // On first use the marquee starts at the target, so it lands there on the next tick
            // with no glide.
            if (_currentMarqueeLocation == null)
            {
                _currentMarqueeLocation = location;
            }

            // Subscribes only when no glide is running, so the handler is attached once; a new
            // target arriving during a glide simply redirects it.
            if (_desiredMarqueeLocation == null)
            {
                C1RenderThread.Rendering += OnRendering;
            }

            _desiredMarqueeLocation = location;
        }

        private void OnRendering(object sender, EventArgs e)
        {
            // Each tick covers half the remaining distance in position and size. Going from left 0
            // to 100, the ticks give 50, 75, 87.5 and so on until ApproximateEquals holds; the
            // marquee then snaps to the target and unsubscribes.
            const double coef = 0.5;
            var newLocation = new Rect(
                Interpolate(_currentMarqueeLocation.Value.Left, _desiredMarqueeLocation.Value.Left, coef),
                Interpolate(_currentMarqueeLocation.Value.Top, _desiredMarqueeLocation.Value.Top, coef),
                Interpolate(_currentMarqueeLocation.Value.Width, _desiredMarqueeLocation.Value.Width, coef),
                Interpolate(_currentMarqueeLocation.Value.Height, _desiredMarqueeLocation.Value.Height, coef));
            if (ApproximateEquals(newLocation, _desiredMarqueeLocation.Value))
            {
                newLocation = _desiredMarqueeLocation.Value;
                C1RenderThread.Rendering -= OnRendering;
                _desiredMarqueeLocation = null;
            }

            // Runs on every tick, including the final snapped one.
            Marquee.ArrangeInCanvas(newLocation);
            _currentMarqueeLocation = newLocation;
        }

        private bool ApproximateEquals(Rect rect1, Rect rect2)
        {
            return rect1.Left.ApproximateEquals(rect2.Left) && rect1.Top.ApproximateEquals(rect2.Top) &&
                   rect1.Width.ApproximateEquals(rect2.Width) && rect1.Height.ApproximateEquals(rect2.Height);
        }

        public double Interpolate(double x, double y, double coef)
        {
            return x + (y - x)*coef;
        }

        /// <summary>
        /// Hiding only sets opacity to zero. The marquee keeps its last location, and the next
        /// glide starts from there.
        /// </summary>
        private void HideMarquee()
        {
            Marquee.SetAlpha(0);
        }

        private void HideAdorners()
        {
            TopAdorner.SetAlpha(0);
            TopAdorner.SetUserInteractionEnabled(false);
            BottomAdorner.SetAlpha(0);
            BottomAdorner.SetUserInteractionEnabled(false);
        }

        private void DisplayAdorners()
        {
            TopAdorner.SetAlpha(1);
            TopAdorner.SetUserInteractionEnabled(true);
            BottomAdorner.SetAlpha(1);
            BottomAdorner.SetUserInteractionEnabled(true);
        }

        /// <summary>
        /// Centers the element on the point and clamps it inside the layer. With layer width 300,
        /// element width 40 and left 290, the value 290 - 20 = 270 is clamped to 260; a layer
        /// narrower than the element puts it at 0. The vertical clamp uses TopAdorner's height for
        /// either handle, since both are built at the same size.
        /// </summary>
        private void SetPositionWithBorderDetection(FrameworkElement element, double left, double top)
        {
            SetPosition(element,
              Math.Max(0, Math.Min(this.GetActualWidth() - element.GetActualWidth(),
                left - element.GetActualWidth()/2)),
              Math.Max(0, Math.Min(this.GetActualHeight() - TopAdorner.GetActualHeight(),
                top - TopAdorner.GetActualHeight()/2)));
        }

        private void SetSize(FrameworkElement element, double width, double height)
        {
            element.Width = width;
            element.Height = height;
        }

        private void SetPosition(FrameworkElement element, double left, double top)
        {
            SetTop(element, top);
            SetLeft(element, left);
        }

        /// <summary>
        /// Points inside the frozen top-left extent are only scaled. Points beyond it are scaled,
        /// shifted by the scroll offset, and clamped between the scaled frozen edge and the
        /// viewport size. For example, frozen width 100, scale 1, X 500, HorizontalOffset 300 and
        /// viewport 800 give 200; with offset 450 the raw 50 is clamped to 100, so a selection
        /// scrolled under the frozen columns pins to their edge.
        /// </summary>
        internal Point ConvertToAdornerLayerPoint(Point point)
        {
            double scale = ZoomScale;
            var stretchSize = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
            double x = point.X > stretchSize.Width
              ? Math.Max(stretchSize.Width*scale, Math.Min(Grid.ViewportWidth, point.X*scale - Grid.HorizontalOffset))
              : point.X*scale;
            double y = point.Y > stretchSize.Height
              ? Math.Max(stretchSize.Height*scale,
                Math.Min(Grid.ViewportHeight, point.Y*scale - Grid.VerticalOffset))
              : point.Y*scale;
            return new Point(x, y);
        }

        /// <summary>
        /// Uses the same mapping as Layout, but on the range as given, without expanding merged
        /// cells.
        /// </summary>
        internal Rect GetRangePositionRect(GridControlRange range)
        {
            double top = Adapter.GetRowOffset(range.Row);
            double bottom = Adapter.GetRowOffset(range.Row + range.RowsCount);
            double left = Adapter.GetColumnOffset(range.Column);
            double right = Adapter.GetColumnOffset(range.Column + range.ColumnsCount);

            var topLeftPoint = ConvertToAdornerLayerPoint(new Point(left, top));
            var bottomRightPoint = ConvertToAdornerLayerPoint(new Point(right, bottom));

            return new Rect(topLeftPoint.X, topLeftPoint.Y, bottomRightPoint.X - topLeftPoint.X,
              bottomRightPoint.Y - topLeftPoint.Y);
        }

        /// <summary>
        /// Reverses ConvertToAdornerLayerPoint for layer points, testing against the scaled frozen
        /// extent and applying no clamp. For example, 200 with offset 300 at scale 1 maps back to
        /// 500.
        /// </summary>
        internal Point ConvertFromAdornerLayerPoint(Point point)
        {
            double scale = ZoomScale;
            var stretchSize = Adapter.GetExtentSize(Grid.TopLeftPanel.DisplayRange);
            double x = point.X > stretchSize.Width*scale
              ? (point.X + Grid.HorizontalOffset)/scale
              : point.X/scale;
            double y = point.Y > stretchSize.Height*scale
              ? (point.Y + Grid.VerticalOffset)/scale
              : point.Y/scale;
            return new Point(x, y);
        }
    }
}
