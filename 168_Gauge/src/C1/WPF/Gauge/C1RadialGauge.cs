using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF.Gauge.Primitives;
using System.ComponentModel;

namespace C1.WPF.Gauge
{
    /// <summary>
    /// Represents a gauge that has a radial pointer.
    /// </summary>
    [StyleTypedPropertyAttribute(Property = "PointerCapStyle", StyleTargetType = typeof(C1RadialGaugePointerCap))]
    [TemplatePart(Name = PointerCapElementName, Type = typeof(FrameworkElement))]
    [LicenseProvider]
    public class C1RadialGauge : C1Gauge
    {
        #region Members

        /// <summary>
        /// Identified the control part used to define the radial gauge cap.
        /// </summary>
        internal const string PointerCapElementName = "PointerCap";
        /// <summary>
        /// Holds the template part named PointerCap; it is null until the template is applied.
        /// </summary>
        internal FrameworkElement _elementPointerCap;

        /// <summary>
        /// The fixed zero offset in degrees.
        /// </summary>
        protected const double ZeroOffset = 270;
        /// <summary>
        /// Arc outlines use at least this many points, with that many more for each whole 45
        /// degrees of sweep.
        /// </summary>
        private const int InterpMinPoints = 9;
        private const int InterpJump = 5;
        private const double steps = 2;
        #endregion

        #region Initialize

        /// <summary>
        /// Initializes a new instance of the <see cref="C1RadialGauge"/> class.
        /// </summary>
        public C1RadialGauge()
        {
            DefaultStyleKey = typeof(C1RadialGauge);
        }
        #endregion
        #region Parts

        /// <summary>
        /// Gets the element used as the pointer cap.
        /// </summary>
        public UIElement PointerCap
        {
            get { return _elementPointerCap; }
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            string errors = string.Empty;
            // The base template is applied first so its parts exist before the cap part is looked
            // up.
            base.OnApplyTemplate();
            _elementPointerCap = GetTemplateChild<FrameworkElement>(PointerCapElementName, true, ref errors);


            if (!string.IsNullOrEmpty(errors))
            {
                // A missing required part is tolerated when there is no template or in the
                // designer; at run time with a template it raises an error listing every missing
                // part.
                if (Template == null)
                    return;
                if (PlatformIndependent.IsInDesignMode(this))
                    return;
                throw new InvalidOperationException(
                    string.Format(CultureInfo.InvariantCulture, "Template cannot be applied to {0}.\nDetails: {1}", "C1RadialGauge", errors));
            }
            // Brush bindings run only after template parts were found, so a failing template never
            // reaches them.
            OnAfterApplyTemplate();
        }

        private void OnAfterApplyTemplate()
        {
            var backBrush = GetTemplateChild("backBrush") as C1BrushBuilder;
            var borderBrush = GetTemplateChild("borderBrush") as C1BrushBuilder;
            C1Ellipse bgEllipse = GetTemplateChild("BgEllipse") as C1Ellipse;
            // Without the background ellipse there is nothing to bind, so the brush builders are
            // ignored.
            if (bgEllipse == null)
                return;

            if (backBrush != null)
            {
                Binding bb = new Binding()
                {
                    Path = new PropertyPath("Output"),
                    Source = backBrush
                };
                // Binding to the builder's Output keeps the fill in step whenever the builder
                // produces a new brush.
                bgEllipse.SetBinding(C1Ellipse.FillProperty, bb);
            }

            if (borderBrush != null)
            {
                Binding bb = new Binding()
                {
                    Path = new PropertyPath("Output"),
                    Source = borderBrush
                };
                bgEllipse.SetBinding(C1Ellipse.StrokeProperty, bb);
            }
        }

        private T GetTemplateChild<T>(string childName, bool required, ref string errors) where T : class
        {
            DependencyObject child = GetTemplateChild(childName);
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "template part", childName, child, required, ref errors);
            return child as T;
        }

        private static T GetTemplateChildResource<T>(FrameworkElement root, string resourceName, bool required, ref string errors) where T : class
        {
            object resource = root.Resources[resourceName];
            ApplyTemplateHelper.VerifyTemplateChild(typeof(T), "resource", resourceName, resource, required, ref errors);
            return resource as T;
        }

        private static Storyboard GetTemplateChildResource(FrameworkElement root, string resourceName, bool required, ref string errors)
        {
            return GetTemplateChildResource<Storyboard>(root, resourceName, required, ref errors);
        }
        #endregion

        #region Dependency properties
        /// <summary>
        /// Get or set a value to denote the aspect ratio of this gauge
        /// </summary>
        public double AspectRatio
        {
            get { return (double)GetValue(AspectRatioProperty); }
            set { SetValue(AspectRatioProperty, value); }
        }
        /// <summary>
        /// Identified the <see cref="AspectRatio"/> dependency property
        /// </summary>
        public static readonly DependencyProperty AspectRatioProperty =
            DependencyProperty.Register("AspectRatio", typeof(double), typeof(C1RadialGauge),
                new PropertyMetadata(1.0, (s, e) =>
                {

                    var radialGauge = (C1RadialGauge)s;
                    // Aspect ratio only changes the size the gauge asks for, so a new measure pass
                    // is enough.
                    radialGauge.InvalidateMeasure();
                }));
        /// <summary>
        /// Gets or sets the start angle for this gauge.
        /// </summary>
        public double StartAngle
        {
            get
            {
                return (double)this.GetValue(StartAngleProperty);
            }
            set
            {
                this.SetValue(StartAngleProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="StartAngle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty =
            DependencyProperty.Register("StartAngle", typeof(double), typeof(C1RadialGauge),
                new PropertyMetadata((double)-140.0, OnStartAnglePropertyChanged));
        private static void OnStartAnglePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialGauge c = d as C1RadialGauge;
            double oldValue = (double)e.OldValue;
            c.OnStartAngleChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets the sweep angle for this gauge.
        /// </summary>
        public double SweepAngle
        {
            get
            {
                return (double)this.GetValue(SweepAngleProperty);
            }
            set
            {
                this.SetValue(SweepAngleProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="SweepAngle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty SweepAngleProperty =
            DependencyProperty.Register("SweepAngle", typeof(double), typeof(C1RadialGauge),
                new PropertyMetadata((double)280.0, OnSweepAnglePropertyChanged));
        private static void OnSweepAnglePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialGauge c = d as C1RadialGauge;
            double oldValue = (double)e.OldValue;
            c.OnSweepAngleChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets the radius for this gauge
        /// </summary>
        public double Radius
        {
            get
            {
                return (double)this.GetValue(RadiusProperty);
            }
            set
            {
                this.SetValue(RadiusProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="Radius"/> dependency property
        /// </summary>
        public static readonly DependencyProperty RadiusProperty =
            DependencyProperty.Register("Radius", typeof(double), typeof(C1RadialGauge),
                new PropertyMetadata((double)0.82, OnRadiusPropertyChanged));
        private static void OnRadiusPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialGauge c = d as C1RadialGauge;
            double oldValue = (double)e.OldValue;
            c.OnRadiusChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets the origin of the pointer (as Percentages).
        /// </summary>
        public Point PointerOrigin
        {
            get
            {
                return (Point)this.GetValue(PointerOriginProperty);
            }
            set
            {
                this.SetValue(PointerOriginProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="PointerOrigin"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PointerOriginProperty =
            DependencyProperty.Register("PointerOrigin", typeof(Point), typeof(C1RadialGauge),
                new PropertyMetadata(new Point(0.5, 0.5), OnPointerOriginPropertyChanged));
        private static void OnPointerOriginPropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialGauge c = d as C1RadialGauge;
            Point oldValue = (Point)e.OldValue;
            c.OnPointerOriginChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets the pointer angle used when the gauge is turned off. When value is NaN (Not-A-Number), the pointer is collapsed instead.
        /// </summary>
        public double OffAngle
        {
            get
            {
                return (double)this.GetValue(OffAngleProperty);
            }
            set
            {
                this.SetValue(OffAngleProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="OffAngle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty OffAngleProperty =
            DependencyProperty.Register("OffAngle", typeof(double), typeof(C1RadialGauge),
                new PropertyMetadata((double)0.0, OnOffAnglePropertyChanged));
        private static void OnOffAnglePropertyChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1RadialGauge c = d as C1RadialGauge;
            double oldValue = (double)e.OldValue;
            c.OnOffAngleChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets the pointer cap style.
        /// </summary>
        public Style PointerCapStyle
        {
            get { return (Style)GetValue(PointerCapStyleProperty); }
            set { SetValue(PointerCapStyleProperty, value); }
        }

        /// <summary>
        /// Identified the <see cref="PointerCapStyle"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PointerCapStyleProperty =
            DependencyProperty.Register("PointerCapStyle", typeof(Style), typeof(C1RadialGauge), null);

        /// <summary>
        /// Gets or sets the pointer cap size.
        /// </summary>
        public Size PointerCapSize
        {
            get { return (Size)GetValue(PointerCapSizeProperty); }
            set { SetValue(PointerCapSizeProperty, value); }
        }
        /// <summary>
        /// Identified the <see cref="PointerCapSize"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PointerCapSizeProperty =
            DependencyProperty.Register("PointerCapSize", typeof(Size), typeof(C1RadialGauge), null);

        /// <summary>
        /// Gets or sets the pointer cap fill brush.
        /// </summary>
        public Brush PointerCapFill
        {
            get { return (Brush)GetValue(PointerCapFillProperty); }
            set { SetValue(PointerCapFillProperty, value); }
        }

        /// <summary>
        /// Identified the <see cref="PointerCapFill"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PointerCapFillProperty =
            DependencyProperty.Register("PointerCapFill", typeof(Brush), typeof(C1RadialGauge), null);

        /// <summary>
        /// Gets or sets the brush to draw the stroke of a point cap.
        /// </summary>
        public Brush PointerCapStroke
        {
            get { return (Brush)GetValue(PointerCapStrokeProperty); }
            set { SetValue(PointerCapStrokeProperty, value); }
        }
        /// <summary>
        /// Identified the <see cref="PointerCapStroke"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PointerCapStrokeProperty =
            DependencyProperty.Register("PointerCapStroke", typeof(Brush), typeof(C1RadialGauge), null);

        /// <summary>
        /// Gets or sets the stroke Thickness of a point cap.
        /// </summary>
        public double PointerCapStrokeThickness
        {
            get { return (double)GetValue(PointerCapStrokeThicknessProperty); }
            set { SetValue(PointerCapStrokeThicknessProperty, value); }
        }
        /// <summary>
        /// Identified the <see cref="PointerCapStrokeThickness"/> dependency property
        /// </summary>
        public static readonly DependencyProperty PointerCapStrokeThicknessProperty =
            DependencyProperty.Register("PointerCapStrokeThickness", typeof(double), typeof(C1RadialGauge), null);
        private void OnStartAngleChanged(double oldValue)
        {
            OnLayoutChanged();
        }
        private void OnRadiusChanged(double oldValue)
        {
            // Negative radii are forced to 0; the property change raised by this write runs the
            // handler again, which then finds a valid value.
            if (Radius < 0)
                Radius = 0;
            OnLayoutChanged();
        }
        private void OnPointerOriginChanged(Point oldValue)
        {
            OnLayoutChanged();
        }
        private void OnSweepAngleChanged(double oldValue)
        {
            // Sweep is clamped to one full turn either way, since more than 360 degrees would make
            // the arc overlap itself.
            if (SweepAngle > 360)
                SweepAngle = 360;

            if (SweepAngle < -360)
                SweepAngle = -360;

            OnLayoutChanged();
        }
        private void OnOffAngleChanged(double oldValue)
        {
            OnLayoutChanged();
        }
        #endregion

        #region Override Method
        private Size MinimumSize(Size original)
        {
            // Keeps the requested aspect ratio inside the available box: for 300 by 200 with ratio
            // 1 the width/height of 1.5 is not below 1, so the size becomes 200 by 200.
            if ((original.Width / original.Height) < AspectRatio)
                return new Size(original.Width, original.Width / AspectRatio);
            else
                return new Size(original.Height * AspectRatio, original.Height);
        }
        protected override Size MeasureOverride(Size availableSize)
        {
            // When both dimensions are unbounded no box limits the gauge, so the default 200 by
            // 200 is used instead of an infinite size.
            if (double.IsPositiveInfinity(availableSize.Width) && double.IsPositiveInfinity(availableSize.Height))
                return base.MeasureOverride(DefaultSize);
            return base.MeasureOverride(MinimumSize(availableSize));
        }
        protected override Size ArrangeOverride(Size finalSize)
        {
            if (double.IsPositiveInfinity(finalSize.Width) && double.IsPositiveInfinity(finalSize.Height))
                return base.ArrangeOverride(DefaultSize);
            return base.ArrangeOverride(MinimumSize(finalSize));
        }

        /// <summary>
        /// Determines the bounds of the logical coordinates (user coordinates) of the all gauge elements.
        /// </summary>
        protected internal override C1GaugeDimension LogicalBounds
        {
            get
            {
                // Radial locations and widths are distances from the centre, so they never go
                // below 0.
                return new C1GaugeDimension { MinLocation = 0, MaxLocation = double.MaxValue, MinWidth = 0, MaxWidth = double.MaxValue };
            }
        }
        /// <summary>
        /// Determines the location of the decorators by default.
        /// </summary>
        protected internal override double DefaultDecoratorLocation
        {
            get
            {
                // Decorators sit at relative radius 1, the gauge rim, by default.
                return 1;
            }
        }
        /// <summary>
        /// Provides the behavior for a visual parent element to measure the desired size of its child elements prior to a layout pass.
        /// </summary>
        /// <returns>
        /// The minimum size of the gauge, as a <see cref="Size"/>.
        /// </returns>
        public override Size DefaultSize
        {
            get
            {
                return new Size(200, 200);
            }
        }
        /// <summary>
        /// Sets the pointer value.
        /// </summary>
        internal override void SetPointer(double value)
        {
            // Unlike the linear gauge, the loaded check here is left to SetRadialPointer.
            SetRadialPointer(StartAngle, SweepAngle, value);
        }
        /// <summary>
        /// Gets the transform to be applied to the element.
        /// </summary>
        public override Transform GetTransform(double value, double yAxisLocation, bool rotate)
        {
            Point point = ValueToPoint(Context, value, yAxisLocation);

            TransformGroup tg2 = new TransformGroup();
            tg2.Children.Add(new TranslateTransform { X = point.X, Y = point.Y });

            if (rotate)
            {
                // The extra 90 degrees turns the element so its vertical axis points along the
                // radius, toward the value's angle.
                double angle = MathHelper.Mod360(90 + ValueToAngleIncludeOffset(value));
                // Rotating about the translated point spins the element in place after it has been
                // moved onto the arc.
                tg2.Children.Add(new RotateTransform { CenterX = point.X, CenterY = point.Y, Angle = angle });
            }
            return tg2;
        }

        /// <summary>
        /// Converts an offset to a thickness from center
        /// </summary>
        /// <param name="offset">The offset value (0~1) from center</param>
        /// <param name="axis">The location field to be converted (X axis or Y axis).</param>
        /// <returns>The thickness size from center</returns>
        public override double OffsetToThickness(double offset, C1GaugeAxis axis)
        {
            return RadiusScreen(this.Context, offset);
        }
        /// <summary>
        /// Gets the Geometry to be drawn from start to end points with the specified location on the x-axis and y-axis.
        /// </summary>
        public override Geometry GetGeometry(double startValue, double endValue, double yAxisStartLocation, double yAxisEndLocation, double relativeStartWidth,
            double relativeEndWidth)
        {
            double startAngle = ValueToAngle(startValue);
            double endAngle = ValueToAngle(endValue);
            // The outer and inner edges of the ring are sampled along the same angles so they pair
            // up into one closed band.
            var p1 = GeneratePoints(startAngle, endAngle, yAxisStartLocation + relativeStartWidth, yAxisEndLocation + relativeEndWidth);
            var p2 = GeneratePoints(startAngle, endAngle, yAxisStartLocation, yAxisEndLocation);

            return GeometryHelper.CreatePartialRing(p2, p1);
        }
        /// <summary>
        /// Sets the alignment of the specified element.
        /// </summary>
        protected internal override void ApplyAlignment(FrameworkElement fe, C1GaugeAlignment alignment, double alignmentOffset, double value)
        {
            if (fe == null)
                return;

            // Alignment uses the angle without the zero offset, so 0 degrees points up and the
            // sine and cosine below give the outward direction on screen.
            double angleInRad = ValueToAngle(value) * Math.PI / 180;

            fe.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            var halfWidth = fe.DesiredSize.Width / 2;
            var halfHeight = fe.DesiredSize.Height / 2;
            var x = -halfWidth;
            var y = -halfHeight;
            switch (alignment)
            {
                case C1GaugeAlignment.In:
                    // In moves the element toward the centre by its half size plus the offset; Out
                    // moves it away by the same amount.
                    x -= (halfWidth + alignmentOffset) * Math.Sin(angleInRad);
                    y += (halfHeight + alignmentOffset) * Math.Cos(angleInRad);
                    break;
                case C1GaugeAlignment.Out:
                    x += (halfWidth + alignmentOffset) * Math.Sin(angleInRad);
                    y -= (halfHeight + alignmentOffset) * Math.Cos(angleInRad);
                    break;
            }
            // Opposite margins on the far side keep the element's layout size, shifting it rather
            // than shrinking it.
            fe.Margin = new Thickness(x, y, -x, -y);
        }

        /// <summary>
        /// Processes actions when the gauge goes OFF.
        /// </summary>
        protected override void GoToOffMode()
        {
            // A NaN off angle hides the pointer; otherwise the angle is passed as a fraction of a
            // full turn, so 90 degrees becomes 0.25 and rotates back to 90.
            if (double.IsNaN(this.OffAngle))
            {
                if (Pointer != null)
                    Pointer.Visibility = Visibility.Collapsed;
            }
            else
                SetRadialPointer(0, 360, MathHelper.Mod360(this.OffAngle) / 360);
        }
        #endregion

        #region Utility

        #region Angle-Value Conversion
        /// <summary>
        /// Converts the given angle adding the fixed zero offset.
        /// </summary>
        protected internal double ValueToAngleIncludeOffset(double value)
        {
            // The zero offset of 270 moves angle 0 from the screen's positive X axis to straight
            // up, matching the pointer's rest direction.
            return MathHelper.Mod360(ValueToAngle(value) + C1RadialGauge.ZeroOffset);
        }
        /// <summary>
        /// Converts a C1RadialGauge value into an angle (in degrees)
        /// </summary>
        protected internal double ValueToAngle(double value)
        {
            double alpha = ValueToLogical(value);
            return LogicalToAngle(alpha);
        }
        /// <summary>
        /// Converts an angle (in degrees) into a C1RadialGauge value
        /// </summary>
        protected internal double AngleToValue(double angle)
        {
            double alpha = AngleToLogical(angle);
            return LogicalToValue(alpha);
        }

        protected internal double LogicalToAngle(double alpha)
        {
            // Interpolates across the arc: with start -140 and sweep 280, a logical position of
            // 0.5 gives 0 degrees, straight up.
            return StartAngle * (1 - alpha) + (StartAngle + SweepAngle) * alpha;
        }

        protected internal double AngleToLogical(double angle)
        {
            // The angle is measured from the start and reduced to one turn, so angles given in any
            // turn map to the same place on the arc.
            var a = MathHelper.Mod360(angle - StartAngle);
            double sweep = SweepAngle;
            if (sweep == 0 || a == 0)
                return 0;

            // A negative sweep runs the other way round, so the distance and sweep are mirrored to
            // reuse the positive case.
            if (sweep < 0)
            {
                a = 360 - a;
                sweep = -sweep;
            }

            var diff = a - sweep;
            // An angle in the gap beyond the arc snaps to whichever end is nearer: for sweep 280
            // an angle of 300 is 20 past the end and 60 short of the start, giving 1.
            if (diff > 0)
            {
                var diffR = 360 - a;
                return (diff < diffR) ? 1 : 0;
            }
            return (a / sweep);
        }
        #endregion

        /// <summary>
        /// Convert value to point for radial.
        /// </summary>
        protected internal Point ValueToPoint(GaugeDrawingContext context, double value, double offset)
        {
            double phi = ValueToAngleIncludeOffset(value) * Math.PI / 180;
            Point center = PointerOriginScreen(context);
            double length = RadiusScreen(context, offset);
            return new Point { X = center.X + length * Math.Cos(phi), Y = center.Y + length * Math.Sin(phi) };
        }
        protected internal double PointToValue(GaugeDrawingContext context, Point point)
        {
            Point center = PointerOriginScreen(context);
            // Atan2 is given the X difference first and the upward Y difference second, so angles
            // are measured clockwise from straight up, matching ValueToAngle without the zero
            // offset.
            double angle = MathHelper.Mod360(Math.Atan2(point.X - center.X, center.Y - point.Y) * 180 / Math.PI);
            return AngleToValue(angle);
        }
        protected double RadiusScreen(GaugeDrawingContext context, double offset)
        {
            double minDim;
            Size size = context.ActualSize;
            // Radius is relative to half the smaller side, so a 300 by 200 gauge with Radius 0.82
            // and offset 1 gives 82.
            minDim = Math.Min(size.Height, context.ActualSize.Width) / 2;
            // Negative offsets are clamped to 0 so no element is drawn through the centre onto the
            // opposite side.
            return Math.Max(Radius * offset * minDim, 0);
        }

        protected Point PointerOriginScreen(GaugeDrawingContext context)
        {
            Point poc = this.PointerOrigin;
            // The origin is a fraction of the actual size, so the default 0.5, 0.5 is the centre
            // of the gauge.
            return new Point(poc.X * context.ActualSize.Width, this.PointerOrigin.Y * context.ActualSize.Height);
        }
        private PointCollection GeneratePoints(double fromAngle, double toAnlge, double fromLength, double toLength)
        {
            // For a 280-degree arc the integer division gives 6, so 9 + 54 = 63 points; short arcs
            // still get 9, which keeps the divisor below non-zero.
            int numSteps = InterpMinPoints + InterpMinPoints * ((int)Math.Abs(toAnlge - fromAngle) / 45);

            var result = new PointCollection();
            for (double i = 0; i < numSteps; i++)
            {
                double step = (double)i / (numSteps - 1);
                double relativeOffset = fromLength + (toLength - fromLength) * step;
                double currentAngle = fromAngle + (toAnlge - fromAngle) * step;
                // Each angle goes back through value conversion so points follow the same mapping,
                // including snapping of out-of-arc angles, as ValueToPoint.
                double value = AngleToValue(currentAngle);
                result.Add(ValueToPoint(this.Context, value, relativeOffset));
            }

            return result;
        }
        private void SetRadialPointer(double start, double sweep, double value)
        {
            if (!_isLoaded)
                return;

            // The fraction is clamped to 0..1 so the needle never turns past either end of the
            // sweep.
            value = Math.Max(0, Math.Min(value, 1));

            // The pointer rotates around the pointer origin, matching the centre used for marks
            // and labels, so the needle stays on the scale.
            _elementPointer.RenderTransformOrigin = PointerOrigin;
            _elementPointer.RenderTransform = new RotateTransform { Angle = start + value * sweep };
        }
        #endregion
    }
}
