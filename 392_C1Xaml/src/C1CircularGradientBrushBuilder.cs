/*
 * Builds a brush that shows a gradient swept around a center point. A square is split into four
 * triangles, and each triangle is filled with a linear gradient that covers one quarter of the
 * Color1-to-Color2 range. The square is then drawn into a bitmap, which is exposed as an
 * ImageBrush through Output. A change to Color1 or Color2 updates the gradient stops, and a change
 * to Angle updates the rotation; a size change rebuilds the taper projections for the new square
 * side. Each of these then renders the square again, and LayoutUpdated keeps retrying the render
 * until one attempt completes.
 */
using System;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;
using Windows.UI.Xaml.Media.Media3D;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml
{
    internal class C1CircularGradientBrushBuilder : UserControl
    {
        public C1CircularGradientBrushBuilder()
        {
            CreateElements();
            SizeChanged += OnSizeChanged;
            LayoutUpdated += C1CircularGradientBrushBuilder_LayoutUpdated;
        }

        /// <summary>
        /// After CreateElements this holds the unrotated wrapper grid, not the rotated 2x2 grid, so
        /// sizing and rendering apply to the wrapper.
        /// </summary>
        private Grid _grid;
        private RotateTransform _rotateTransform;

        private LinearGradientBrush _brushTop;
        private LinearGradientBrush _brushBottom;
        private LinearGradientBrush _brushRight;
        private LinearGradientBrush _brushLeft;

        /// <summary>
        /// Each projection turns its rectangle into a triangle whose point sits at the center of
        /// the square.
        /// </summary>
        private Matrix3DProjection _projectionTop;
        private Matrix3DProjection _projectionBottom;
        private Matrix3DProjection _projectionLeft;
        private Matrix3DProjection _projectionRight;

        /// <summary>
        /// Only this class sets Output; it is replaced by a new ImageBrush after each successful
        /// render.
        /// </summary>
        public static readonly DependencyProperty OutputProperty = DependencyProperty.Register(
            "Output", typeof(Brush), typeof(C1CircularGradientBrushBuilder), new PropertyMetadata(null));

        public static readonly DependencyProperty Color1Property = DependencyProperty.Register(
            "Color1", typeof(Color), typeof(C1CircularGradientBrushBuilder),
            new PropertyMetadata(Colors.Transparent, OnColorChanged));

        public static readonly DependencyProperty Color2Property = DependencyProperty.Register(
            "Color2", typeof(Color), typeof(C1CircularGradientBrushBuilder),
            new PropertyMetadata(Colors.Transparent, OnColorChanged));

        /// <summary>
        /// Angle is added to a base rotation of 135 degrees.
        /// </summary>
        public static readonly DependencyProperty AngleProperty = DependencyProperty.Register(
            "Angle", typeof(double), typeof(C1CircularGradientBrushBuilder),
            new PropertyMetadata(0.0, OnAngleChanged));

        public Brush Output
        {
            get { return (Brush)GetValue(OutputProperty); }
            private set { SetValue(OutputProperty, value); }
        }

        public Color Color1
        {
            get { return (Color)GetValue(Color1Property); }
            set { SetValue(Color1Property, value); }
        }

        public Color Color2
        {
            get { return (Color)GetValue(Color2Property); }
            set { SetValue(Color2Property, value); }
        }

        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }

        /// <summary>
        /// This is a public delegate field rather than an event, and it is invoked with null event
        /// args.
        /// </summary>
        public EventHandler OutputChanged;

        /// <summary>
        /// The flag is true once a render attempt has finished without error; until then every
        /// layout pass retries.
        /// </summary>
        private bool _isLoadedOk;

        private void CreateElements()
        {
            _grid = new Grid();
            _grid.RowDefinitions.Add(new RowDefinition());
            _grid.RowDefinitions.Add(new RowDefinition());
            _grid.ColumnDefinitions.Add(new ColumnDefinition());
            _grid.ColumnDefinitions.Add(new ColumnDefinition());

            var r1 = new Rectangle();
            _brushTop = new LinearGradientBrush();
            _brushTop.StartPoint = new Point(0, 0);
            _brushTop.EndPoint = new Point(1, 0);
            // Stops at 0 and 4 make this rectangle show only the first quarter of the blend. The
            // other brushes shift the same range by -1, -2 and -3, so each side picks up where the
            // previous one stopped, running clockwise around the square.
            _brushTop.GradientStops.Add(new GradientStop() { Offset = 0, Color = Colors.Transparent });
            _brushTop.GradientStops.Add(new GradientStop() { Offset = 4, Color = Colors.Transparent });
            r1.Fill = _brushTop;
            r1.SetValue(Grid.RowProperty, 0);
            r1.SetValue(Grid.ColumnProperty, 0);
            r1.SetValue(Grid.ColumnSpanProperty, 2);
            _projectionTop = new Matrix3DProjection();
            r1.Projection = _projectionTop;
            _grid.Children.Add(r1);

            var r2 = new Rectangle();
            _brushRight = new LinearGradientBrush();
            _brushRight.StartPoint = new Point(0, 0);
            _brushRight.EndPoint = new Point(0, 1);
            _brushRight.GradientStops.Add(new GradientStop() { Offset = -1, Color = Colors.Transparent });
            _brushRight.GradientStops.Add(new GradientStop() { Offset = 3, Color = Colors.Transparent });
            r2.Fill = _brushRight;
            r2.SetValue(Grid.RowProperty, 0);
            r2.SetValue(Grid.ColumnProperty, 1);
            r2.SetValue(Grid.RowSpanProperty, 2);
            _projectionRight = new Matrix3DProjection();
            r2.Projection = _projectionRight;
            _grid.Children.Add(r2);

            var r3 = new Rectangle();
            _brushBottom = new LinearGradientBrush();
            _brushBottom.StartPoint = new Point(1, 0);
            _brushBottom.EndPoint = new Point(0, 0);
            _brushBottom.GradientStops.Add(new GradientStop() { Offset = -2, Color = Colors.Transparent });
            _brushBottom.GradientStops.Add(new GradientStop() { Offset = 2, Color = Colors.Transparent });
            r3.Fill = _brushBottom;
            r3.SetValue(Grid.RowProperty, 1);
            r3.SetValue(Grid.ColumnProperty, 0);
            r3.SetValue(Grid.ColumnSpanProperty, 2);
            _projectionBottom = new Matrix3DProjection();
            r3.Projection = _projectionBottom;
            _grid.Children.Add(r3);

            var r4 = new Rectangle();
            _brushLeft = new LinearGradientBrush();
            _brushLeft.StartPoint = new Point(0, 1);
            _brushLeft.EndPoint = new Point(0, 0);
            _brushLeft.GradientStops.Add(new GradientStop() { Offset = -3, Color = Colors.Transparent });
            _brushLeft.GradientStops.Add(new GradientStop() { Offset = 1, Color = Colors.Transparent });
            r4.Fill = _brushLeft;
            r4.SetValue(Grid.RowProperty, 0);
            r4.SetValue(Grid.ColumnProperty, 0);
            r4.SetValue(Grid.RowSpanProperty, 2);
            _projectionLeft = new Matrix3DProjection();
            r4.Projection = _projectionLeft;
            _grid.Children.Add(r4);

            // The rotation turns about the center so the triangles stay in place; the extra grid
            // gives the render an unrotated container.
            _grid.RenderTransformOrigin = new Point(.5, .5);
            _rotateTransform = new RotateTransform() { Angle = 135 };
            _grid.RenderTransform = _rotateTransform;
            var grid = new Grid();
            grid.Children.Add(_grid);
            _grid = grid;

            Content = grid;
        }

        private static void OnColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as C1CircularGradientBrushBuilder).OnColorChanged();
        }

        private void OnColorChanged()
        {
            // Stop index 0 always takes Color1 and index 1 always takes Color2, matching the order
            // in which CreateElements added the stops.
            _brushTop.GradientStops[0].Color = Color1;
            _brushRight.GradientStops[0].Color = Color1;
            _brushBottom.GradientStops[0].Color = Color1;
            _brushLeft.GradientStops[0].Color = Color1;

            _brushTop.GradientStops[1].Color = Color2;
            _brushRight.GradientStops[1].Color = Color2;
            _brushBottom.GradientStops[1].Color = Color2;
            _brushLeft.GradientStops[1].Color = Color2;

            OnOutputChanged();
        }

        private static void OnAngleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as C1CircularGradientBrushBuilder).OnAngleChanged();
        }

        private void OnAngleChanged()
        {
            // For example, Angle 45 gives a rotation of 180 degrees.
            _rotateTransform.Angle = 135 + Angle;
            OnOutputChanged();
        }

        private void C1CircularGradientBrushBuilder_LayoutUpdated(object sender, object e)
        {
            // This retries the render after an earlier attempt failed or ran before the control
            // had a size.
            if (!_isLoadedOk)
            {
                OnOutputChanged();
            }
        }

        private async void OnOutputChanged()
        {
            // With no size there is nothing to render; a later SizeChanged or LayoutUpdated calls
            // this method again.
            if (ActualHeight <= 0 || ActualWidth <= 0)
            {
                return;
            }

            var rtb = new RenderTargetBitmap();

            try
            {
                _isLoadedOk = false;

                // In design mode no bitmap is produced, but the flag is still set to true, so the
                // retries stop.
                if (!PlatformIndependent.IsInDesignMode(this))
                {
                    await rtb.RenderAsync(_grid);

                    // Stretch.None draws the bitmap at its rendered size instead of scaling it to
                    // the target.
                    Output = new ImageBrush() { Stretch = Stretch.None, ImageSource = rtb };

                    if (OutputChanged != null)
                    {
                        OutputChanged(this, null);
                    }
                }

                _isLoadedOk = true;
            }
            catch
            {
                // Any failure is swallowed, and because the flag stays false, the next layout pass
                // tries again.
                _isLoadedOk = false;
            }

            rtb = null;
        }

        /// <summary>
        /// Names the edge that collapses toward a point in GetTaperMatrix.
        /// </summary>
        enum TaperSide
        {
            Left,
            Right,
            Top,
            Bottom
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs args)
        {
            if (ActualHeight > 0 && ActualWidth > 0)
            {
                // The square side is the smaller dimension. For example, 200x120 gives 120, so the
                // top and bottom rectangles are 120x60 and the left and right ones are 60x120,
                // matching the grid halves.
                var size = Math.Min(ActualHeight, ActualWidth);

                _grid.Width = size;
                _grid.Height = size;

                // Each rectangle is tapered on the edge that touches the center, so the four
                // triangles meet in the middle.
                _projectionTop.ProjectionMatrix = GetTaperMatrix(TaperSide.Bottom, size, size * .5);
                _projectionRight.ProjectionMatrix = GetTaperMatrix(TaperSide.Left, size * .5, size);
                _projectionBottom.ProjectionMatrix = GetTaperMatrix(TaperSide.Top, size, size * .5);
                _projectionLeft.ProjectionMatrix = GetTaperMatrix(TaperSide.Right, size * .5, size);

                OnOutputChanged();
            }
        }

        private static Matrix3D GetTaperMatrix(TaperSide side, double width, double height)
        {
            // The collapsed edge keeps this fraction of its length. It cannot be zero, because the
            // Right and Bottom cases divide by it.
            var taperValue = 0.001;
            // The default matrix starts as all zeros, so M33 and M44 are set here, and each case
            // fills its own diagonal entries.
            var result = new Matrix3D();
            result.M33 = 1;
            result.M44 = 1;

            if (PlatformIndependent.IsWindowsPhoneDevice)
            {
                taperValue = 0.01;
            }

            switch (side)
            {
                // With t = 0.001 and height 100, x = 0 gives w = 1 and y' between 49.95 and 50.05,
                // which squeezes that edge to the middle. At x = width, w = t, and x' and y' both
                // divide back to their inputs, so the far edge is unchanged.
                case TaperSide.Left:
                    result.M11 = taperValue;
                    result.M22 = taperValue;
                    result.M14 = (taperValue - 1) / width;
                    result.M12 = height * .5 * result.M14;
                    result.OffsetY = height * (1 - taperValue) * .5;
                    break;

                // This is the vertical counterpart of Left: the edge at y = 0 shrinks around the
                // horizontal middle, and the edge at y = height stays as it is.
                case TaperSide.Top:
                    result.M11 = taperValue;
                    result.M22 = taperValue;
                    result.M24 = (taperValue - 1) / height;
                    result.M21 = width * .5 * result.M24;
                    result.OffsetX = width * (1 - taperValue) * .5;
                    break;

                // At x = 0, w = 1 and the points are unchanged. At x = width, w = 1/t, so x'
                // returns to width and y' becomes height*(1-t)/2 + t*y, which collapses the right
                // edge.
                case TaperSide.Right:
                    result.M11 = 1 / taperValue;
                    result.M22 = 1;
                    result.M14 = (1 - taperValue) / (width * taperValue);
                    result.M12 = height * .5 * result.M14;
                    break;

                // This is the vertical counterpart of Right: the edge at y = 0 stays, and the edge
                // at y = height is squeezed around the horizontal middle.
                case TaperSide.Bottom:
                    result.M11 = 1;
                    result.M22 = 1 / taperValue;
                    result.M24 = (1 - taperValue) / (height * taperValue);
                    result.M21 = width * .5 * result.M24;
                    break;
            }

            return result;
        }
    }
}
