/*
 * A canvas overlay above the grid that shows the selection. It draws a marquee border around the
 * selected merged range and, when multiple selection is on, two circular grips at its ends.
 * InitializeUI builds the grips and the marquee and starts them hidden. InvalidateLayer either
 * requests an arrange or hides everything; ArrangeOverride then calls Layout, which converts the
 * range to screen points and places each part. Marquee moves are animated: MoveMarqueLocation
 * hooks OnRendering to C1RenderThread.Rendering, which eases the rectangle toward its target each
 * frame and unhooks once it arrives. Dispose removes the children and unhooks the render handler.
 */
using C1.WPF.Core;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace C1.WPF.Grid
{
    /// <summary>
    /// C1GridControl selection layer.
    /// </summary>
    public class GridSelectionLayer : Canvas, IDisposable
    {
        #region Initialize

        /// <summary>
        /// Each grip is a 40×40 square with a transparent background, so the whole square is
        /// hit-testable. It holds a centered 16-pixel ellipse with a 2-pixel stroke.
        /// </summary>
        internal void InitializeUI(C1GridControl grid)
        {
            Grid = grid;
            var gripSize = 40;
            var gripRadius = 16;
            var borderThickness = 2;

            var topAdorner = new System.Windows.Controls.Grid()
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Width = gripSize,
                Height = gripSize,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
            };
            var bottomAdorner = new System.Windows.Controls.Grid()
            {
                Background = new SolidColorBrush(Colors.Transparent),
                Width = gripSize,
                Height = gripSize,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
            };
            
            topAdorner.Children.Add(new Ellipse
            {
                Width = gripRadius,
                Height = gripRadius,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,                
                StrokeThickness = borderThickness
            });
            bottomAdorner.Children.Add(new Ellipse
            {
                Width = gripRadius,
                Height = gripRadius,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                VerticalAlignment = System.Windows.VerticalAlignment.Center,                
                StrokeThickness = borderThickness
            });

            TopAdorner = topAdorner;
            BottomAdorner = bottomAdorner;

            Marquee = new C1Border
            {
                BorderAlignment = BorderAlignment.Inside,
            };
            // The marquee ignores user input, so clicks reach the cells beneath it.
            ViewEx.SetUserInteractionEnabled(Marquee, false);
            Marquee.BorderThickness = ThicknessEx.Create(borderThickness);
            // Clipping is turned off for the layer so grips placed at its edges can draw past
            // them.
            ViewEx.SetClipToBounds(this, false);

            this.AddChild(Marquee);
            this.AddChild(TopAdorner);
            this.AddChild(BottomAdorner);

            // UpdateSelectionAdornersColors reads Children[0] of each grip, so the ellipses must
            // already be added.
            UpdateSelectionAdornersColors();
            HideMarquee();
            HideAdorners();
        }
        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.RemoveChild(TopAdorner);
                (TopAdorner as IDisposable)?.Dispose();
                this.RemoveChild(BottomAdorner);
                (BottomAdorner as IDisposable)?.Dispose();

                // marquee.
                this.RemoveChild(Marquee);
                Marquee.Dispose();
            }
            // The render handler is unhooked even when disposing is false, so a running marquee
            // animation stops.
            C1RenderThread.Rendering -= OnRendering;
            _desiredMarqueeLocation = null;
            Grid = null;
            TopAdorner = null;
            BottomAdorner = null;
            Marquee = null;
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets a reference to the <see cref="C1GridControl"/> control  
        /// this layer is associated with.
        /// </summary>
        public C1GridControl Grid { get; private set; }

        // adorners.
        internal FrameworkElement TopAdorner { get; set; }
        internal FrameworkElement BottomAdorner { get; set; }
        /// <summary>
        /// Sets the local switch that ActualShowMarquee combines with Grid.ShowMarquee. Unlike
        /// ShowAdorners, it invalidates even when the value is unchanged.
        /// </summary>
        internal void ShowMarquee(bool showMarquee)
        {
            _showMarquee = showMarquee;
            InvalidateLayer();
        }
        private bool _showMarquee = true;
        private bool _showAdorners;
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

        private bool ActualShowMarquee
        {
            get { return _showMarquee && Grid.ShowMarquee; }
        }

        // marquee.
        internal C1Border Marquee { get; private set; }

        #endregion

        /// <summary>
        /// Both grips get the adorner fill and border brushes; the marquee gets only the border
        /// brush. The casts assume each grip is a Grid whose first child is an Ellipse.
        /// </summary>
        internal void UpdateSelectionAdornersColors()
        {
            var topAdornerShape = (((TopAdorner as System.Windows.Controls.Grid))?.Children[0]) as Ellipse;
            var bottomAdornerShape = (((BottomAdorner as System.Windows.Controls.Grid))?.Children[0]) as Ellipse;
            topAdornerShape.Stroke = Grid.SelectionAdornerBorderBrush;
            topAdornerShape.Fill = Grid.SelectionAdornerBrush;
            bottomAdornerShape.Stroke = Grid.SelectionAdornerBorderBrush;
            bottomAdornerShape.Fill = Grid.SelectionAdornerBrush;
            Marquee.BorderBrush = Grid.SelectionAdornerBorderBrush;
        }

        /// <summary>
        /// Forces invalidation of the layer's layout.
        /// </summary>
        internal void InvalidateLayer()
        {
            // When neither grips nor marquee should show, they are hidden at once instead of
            // waiting for an arrange pass.
            if (ShowAdorners || ActualShowMarquee)
            {
                InvalidateArrange();
            }
            else
            {
                HideMarquee();
                HideAdorners();
            }
        }
        #region ** layout

        /// <summary>
        /// Positions the selection adorners and the marquee.
        /// </summary>
        /// <param name="finalSize">The final size available.</param>
        /// <returns>The arranged size.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Layout runs before the base Canvas arrange. That way, the Canvas.Left and Canvas.Top
            // values it sets are used in this same pass.
            Layout(finalSize);
            return base.ArrangeOverride(finalSize);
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
            // Uses Selection when selection is enabled and CursorRange otherwise; either one can
            // be null.
            var selection = Adapter.IsSelectionEnabled ? Selection : CursorRange;

            // get out if nothing to show.
            if (selection == null)
            {
                HideAdorners();
                HideMarquee();
                return;
            }

            // The range is widened to whole merged cells. Bottom and right use the index one past
            // the last row or column, giving the far edge. For example, Row 3 with RowsCount 2
            // takes the offset of row 5.
            var range = Grid.Adapter.GetMergedRange(selection);
            var top = Adapter.GetRowOffset(range.Row);
            var bottom = Adapter.GetRowOffset(range.Row + range.RowsCount);
            var left = Adapter.GetColumnOffset(range.Column);
            var right = Adapter.GetColumnOffset(range.Column + range.ColumnsCount);

            var scrollTopLeft = Grid.ConvertToScreenPoint(new Point(left, top));
            var scrollBottomRight = Grid.ConvertToScreenPoint(new Point(right, bottom));

            // ** cell grips
            if (ShowAdorners && ActiveEditor == null && Adapter.IsMultipleSelection)
            {
                DisplayAdorners();

                if (Adapter.IsCellSelection)
                {
                    // cell selection (show/position grip)
                    SetPositionWithBorderDetection(TopAdorner, scrollTopLeft.X, scrollTopLeft.Y);
                    SetPositionWithBorderDetection(BottomAdorner, scrollBottomRight.X, scrollBottomRight.Y);
                }
                else if (Adapter.IsRowSelection)
                {
                    // row selection, show/position grip at the left
                    var l = Adapter.GetColumnOffset(Adapter.NavigableRange.Column) * ZoomScale;
                    var r = Adapter.GetColumnOffset(Adapter.ColumnsCount) * ZoomScale;
                    var midH = l + (Math.Min(finalSize.Width, r) - l) / 2;
                    SetPositionWithBorderDetection(TopAdorner, midH, scrollTopLeft.Y);
                    SetPositionWithBorderDetection(BottomAdorner, midH, scrollBottomRight.Y);
                }
                else if (Adapter.IsColumnSelection)
                {
                    // column selection, show/position grip at the top
                    var h = Adapter.GetRowOffset(Adapter.NavigableRange.Row) * ZoomScale;
                    var b = Adapter.GetRowOffset(Adapter.RowsCount) * ZoomScale;
                    var midV = h + (Math.Min(finalSize.Height, b) - h) / 2;
                    SetPositionWithBorderDetection(TopAdorner, scrollTopLeft.X, midV);
                    SetPositionWithBorderDetection(BottomAdorner, scrollBottomRight.X, midV);
                }
            }
            else                // single cell selected, do not show the grips
            {
                HideAdorners();
            }

            // ** marquee
            if (!ActualShowMarquee || selection == null)
            {
                HideMarquee();
                return;
            }

            // The marquee rectangle spans the two converted corners. A width or height of zero or
            // less hides it.
            var width = scrollBottomRight.X - scrollTopLeft.X;
            var height = scrollBottomRight.Y - scrollTopLeft.Y;
            var x = scrollTopLeft.X;
            var y = scrollTopLeft.Y;

            if (width <= 0 || height <= 0)
            {
                HideMarquee();
                return;
            }

            // Alpha is restored to 1 here because HideMarquee only sets it to 0.
            ViewEx.SetAlpha(Marquee, 1);
            MoveMarqueLocation(new Rect(x, y, width, height));
        }

        Rect? _currentMarqueeLocation;
        Rect? _desiredMarqueeLocation;
        /// <summary>
        /// On the first call the current rectangle is set to the target, so the marquee appears in
        /// place. The handler is hooked only while no target is pending, which avoids duplicate
        /// subscriptions; later calls just change the target.
        /// </summary>
        private void MoveMarqueLocation(Rect location)
        {
            if (!_currentMarqueeLocation.HasValue)
            {
                _currentMarqueeLocation = location;
            }

            if (!_desiredMarqueeLocation.HasValue)
            {
                C1RenderThread.Rendering += OnRendering;
            }

            _desiredMarqueeLocation = location;
        }

        /// <summary>
        /// Each frame moves halfway to the target; for example, left 0 toward 100 goes 50, then 75,
        /// then 87.5. Once the values are approximately equal, it snaps to the target, unhooks
        /// itself and clears the target.
        /// </summary>
        private void OnRendering(object sender, EventArgs e)
        {
            double FACTOR = 0.5;
            Rect newLocation = new Rect(Interpolate(_currentMarqueeLocation.Value.Left, _desiredMarqueeLocation.Value.Left, FACTOR),
                Interpolate(_currentMarqueeLocation.Value.Top, _desiredMarqueeLocation.Value.Top, FACTOR),
                Interpolate(_currentMarqueeLocation.Value.Width, _desiredMarqueeLocation.Value.Width, FACTOR),
                Interpolate(_currentMarqueeLocation.Value.Height, _desiredMarqueeLocation.Value.Height, FACTOR));

            if (ApproximateEquals(newLocation, _desiredMarqueeLocation.Value))
            {
                newLocation = _desiredMarqueeLocation.Value;
                C1RenderThread.Rendering -= OnRendering;
                _desiredMarqueeLocation = null;
            }

            ViewEx.ArrangeInCanvas(Marquee, newLocation);
            _currentMarqueeLocation = newLocation;
        }

        private bool ApproximateEquals(Rect rect1, Rect rect2)
        {
            return rect1.Left.ApproximateEquals(rect2.Left) && rect1.Top.ApproximateEquals(rect2.Top)
                && rect1.Width.ApproximateEquals(rect2.Width) && rect1.Height.ApproximateEquals(rect2.Height);
        }

        /// <summary>
        /// Linear blend: a coef of 0 returns x, 1 returns y, and 0.5 returns the midpoint.
        /// </summary>
        internal double Interpolate(double x, double y, double coef)
        {
            return x + (y - x) * coef;
        }

        private void HideMarquee()
        {
            ViewEx.SetAlpha(Marquee, 0);
        }

        /// <summary>
        /// Grips are hidden through alpha and also lose user interaction, so invisible grips cannot
        /// be dragged.
        /// </summary>
        private void HideAdorners()
        {
            ViewEx.SetAlpha(TopAdorner, 0);
            ViewEx.SetUserInteractionEnabled(TopAdorner, false);
            ViewEx.SetAlpha(BottomAdorner, 0);
            ViewEx.SetUserInteractionEnabled(BottomAdorner, false);
        }

        private void DisplayAdorners()
        {
            ViewEx.SetAlpha(TopAdorner, 1);
            ViewEx.SetUserInteractionEnabled(TopAdorner, true);
            ViewEx.SetAlpha(BottomAdorner, 1);
            ViewEx.SetUserInteractionEnabled(BottomAdorner, true);
        }

        /// <summary>
        /// Centers the element on the point, then clamps it inside the layer. For example, with
        /// layer width 500 and grip width 40, left 490 becomes min(460, 470) = 460, and left 5
        /// becomes max(0, -15) = 0. The vertical clamp uses TopAdorner's height for both grips.
        /// </summary>
        private void SetPositionWithBorderDetection(FrameworkElement element, double left, double top)
        {
            SetPosition(element, Math.Max(0, Math.Min(ViewEx.GetActualWidth(this) - ViewEx.GetActualWidth(element), left - ViewEx.GetActualWidth(element) / 2)),
                Math.Max(0, Math.Min(ViewEx.GetActualHeight(this) - ViewEx.GetActualHeight(TopAdorner), top - ViewEx.GetActualHeight(TopAdorner) / 2)));
        }

        private void SetSize(FrameworkElement element, double width, double height)
        {
            element.Width = width;
            element.Height = height;
        }

        private void SetPosition(FrameworkElement element, double left, double top)
        {
            Canvas.SetTop(element, top);
            Canvas.SetLeft(element, left);
        }
        #endregion
    }
}
