// Joined into C1.WPF from 452_C1/src/C1/WPF/Menu/C1CircularGradientBrushBuilder.cs (namespace C1.WPF.Menu): no C1.WPF part holds it.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using C1.WPF.Core;

namespace C1.WPF
{
    /// <summary>
    /// Builds a ring-shaped gradient. The panel holds one solid rectangle per step from Color1 to
    /// Color2, and Output is a VisualBrush that paints that panel.
    /// </summary>
    class C1CircularGradientBrushBuilder : UserControl
    {
        /// <summary>
        /// Output Property.
        /// </summary>
        public static readonly DependencyProperty OutputProperty =
            DependencyProperty.Register(nameof(Output), typeof(Brush), typeof(C1CircularGradientBrushBuilder), new PropertyMetadata(null));
        /// <summary>
        /// Color1 ColorProperty.
        /// </summary>
        public static readonly DependencyProperty Color1Property =
            DependencyProperty.Register("Color1", typeof(Color), typeof(C1CircularGradientBrushBuilder), new PropertyMetadata(System.Windows.Media.Colors.Transparent, OnColorChanged));

        /// <summary>
        /// Color2ColorProperty.
        /// </summary>
        public static readonly DependencyProperty Color2Property =
            DependencyProperty.Register("Color2", typeof(Color), typeof(C1CircularGradientBrushBuilder), new PropertyMetadata(System.Windows.Media.Colors.Transparent, OnColorChanged));
        /// <summary>
        /// AngleProperty.
        /// </summary>
        public static readonly DependencyProperty AngleProperty =
            DependencyProperty.Register("Angle", typeof(double), typeof(C1CircularGradientBrushBuilder), new PropertyMetadata(0.0, OnAngleChanged));

        private C1RadialPanel _radialPanel;
        private bool _isLoadedOk = false;
        public EventHandler OutputChanged;

        GradientStopCollection gradientStops = new GradientStopCollection();
        int count = 100;
        double adjustableAngle = 1.3;

        public C1CircularGradientBrushBuilder()
        {
            // The control itself stays invisible; the panel is meant to be seen through the Output
            // brush.
            Opacity = 0;
            CreateElements();

            SizeChanged += OnSizeChanged;
            // Before the first layout, ActualWidth and ActualHeight are zero, so the call below
            // does nothing. This handler retries on every layout pass until one build succeeds.
            LayoutUpdated += C1CircularGradientBrushBuilder_LayoutUpdated;
            OnOutputChanged();
        }

        private void C1CircularGradientBrushBuilder_LayoutUpdated(object sender, object e)
        {
            if (!_isLoadedOk)
                OnOutputChanged();
        }

        private void CreateElements()
        {
            _radialPanel = new C1RadialPanel();
            Content = _radialPanel;
        }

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

        private static void OnColorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as C1CircularGradientBrushBuilder).OnColorChanged();
        }

        private void OnColorChanged()
        {
            // GetColorFromGradientStops reads this shared collection, so it must hold the current
            // two colors before the slices are built.
            gradientStops.Clear();
            gradientStops.Add(new GradientStop() { Offset = 0, Color = Color1 });
            gradientStops.Add(new GradientStop() { Offset = 1, Color = Color2 });

            _radialPanel.Children.Clear();

            // One slice per 1/count step from 0 up to at most 1. For count 100 this gives about
            // count + 1 rectangles.
            double gradient = 0;
            while (gradient <= 1)
            {
                Color color = GetColorFromGradientStops(gradient);
                _radialPanel.Children.Add(new Rectangle() { Fill = new SolidColorBrush(color) });
                gradient += 1d / count;
            }

            OnOutputChanged();
        }

        public double Angle
        {
            get { return (double)GetValue(AngleProperty); }
            set { SetValue(AngleProperty, value); }
        }
        private static void OnAngleChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            (obj as C1CircularGradientBrushBuilder).OnAngleChanged();
        }
        private void OnAngleChanged()
        {
            // Both ends move by the same offset, so the ring always spans 360 degrees; Angle 90
            // gives 91.3 to 451.3.
            _radialPanel.StartAngle = Angle + adjustableAngle;
            _radialPanel.EndAngle = 360 + Angle + adjustableAngle;

            OnOutputChanged();
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs args)
        {
            if (ActualHeight > 0 && ActualWidth > 0)
            {
                // The panel is kept square using the shorter side: a 200 x 120 control gives a 120
                // x 120 panel.
                var min = Math.Min(ActualHeight, ActualWidth);
                _radialPanel.Width = _radialPanel.Height = min;
                OnOutputChanged();
            }
        }

        /// <summary>
        /// Builds nothing while either size is zero. The flag is cleared first so that a throw
        /// leaves it false and LayoutUpdated retries. In design mode the brush is skipped but the
        /// flag is still set, which stops the retries.
        /// </summary>
        public void OnOutputChanged()
        {
            if (ActualHeight > 0 && ActualWidth > 0)
            {
                try
                {
                    _isLoadedOk = false;
                    // To avoid Exception in the Visual Studio designer.
                    if (!PlatformIndependent.IsInDesignMode(this))
                    {
                        // Stretch.None paints the panel at its own size instead of scaling it to
                        // the target area.
                        VisualBrush brush = new VisualBrush
                        {
                            Stretch = Stretch.None,
                            Visual = _radialPanel
                        };

                        // A new brush object each time, so listeners on Output see a change even
                        // when only the colors or the angle moved.
                        Output = brush;

                        if (OutputChanged != null)
                            OutputChanged(this, null);
                    }
                    _isLoadedOk = true;
                }
                catch
                {
                    // The build is retried on the next layout pass.
                    _isLoadedOk = false;
                }
            }
        }

        /// <summary>
        /// Linear interpolation between the nearest stop at or below offset and the nearest stop at
        /// or above it. Offsets outside the stops take the end stop's color. No stops gives
        /// transparent black, and one stop gives its own color.
        /// </summary>
        private Color GetColorFromGradientStops(double offset)
        {
            if (gradientStops == null || gradientStops.Count == 0)
            {
                return System.Windows.Media.Color.FromArgb(0, 0, 0, 0);
            }
            if (gradientStops.Count == 1)
            {
                return gradientStops[0].Color;
            }

            double
                min = double.MinValue,
                max = double.MaxValue;

            int
                previousIndex = -1, nextIndex = -1;

            // Get the previous and next offsets.
            for (int i = 0; i < gradientStops.Count; i++)
            {
                var gs = gradientStops[i];
                // Both tests include equality, so a stop exactly at offset becomes both
                // neighbours. The check below returns it and keeps d from being zero.
                if (min < gs.Offset && gs.Offset <= offset)
                {
                    min = gs.Offset;
                    previousIndex = i;
                }
                if (max > gs.Offset && gs.Offset >= offset)
                {
                    max = gs.Offset;
                    nextIndex = i;
                }
            }
            if (previousIndex == -1)
            {
                return gradientStops[nextIndex].Color;
            }
            if (nextIndex == -1)
            {
                return gradientStops[previousIndex].Color;
            }
            if (previousIndex == nextIndex)
            {
                return gradientStops[previousIndex].Color;
            }

            // Get previous and next colors.
            Color
                previousColor = gradientStops[previousIndex].Color,
                nextColor = gradientStops[nextIndex].Color;

            // Calc color.
            var d = max - min;
            // The weights sum to 1. With stops at 0 and 1 and offset 0.25, p1 is 0.75 and p2 is
            // 0.25, so red going from 200 to 0 gives 150. The byte casts truncate.
            float p1 = (float)((max - offset) / d);  // Color p
            float p2 = (float)((offset - min) / d);  // Color n

            return Color.FromArgb(
                (byte)(p1 * previousColor.A + p2 * nextColor.A),
                (byte)(p1 * previousColor.R + p2 * nextColor.R),
                (byte)(p1 * previousColor.G + p2 * nextColor.G),
                (byte)(p1 * previousColor.B + p2 * nextColor.B));
        }
    }
}
