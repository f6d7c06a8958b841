using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.ComponentModel;
using C1.WPF.Gauge.Primitives;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Media;

namespace C1.WPF.Gauge
{
    /// <summary>
    /// Represents a gauge that has a linear pointer.
    /// </summary>
    [LicenseProvider]
    public class C1LinearGauge : C1Gauge
    {
        #region Peer
        AutomationPeer _peer;

        /// <summary>
        /// Returns class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass to be used by the WPF automation infrastructure.
        /// </summary>
        /// <returns>
        /// The class-specific <see cref="T:System.Windows.Automation.Peers.AutomationPeer"/> subclass to return.
        /// </returns>
        protected override AutomationPeer OnCreateAutomationPeer()
        {
            // The peer is created once and cached, so the automation tree keeps one peer object
            // for the life of the control.
            if (_peer == null)
            {
                _peer = AutomationPeerFactory.CreateAutomationPeer(this, typeof(C1LinearGauge));
            }
            // The factory may return no peer for this type; the base peer is used then, and the
            // factory is asked again on the next call because the field stays null.
            if (_peer == null)
            {
                return base.OnCreateAutomationPeer();
            }
            return _peer;
        }
        #endregion

        #region Initialize
        /// <summary>
        /// Initializes a new instance of the <see cref="C1LinearGauge"/> class.
        /// </summary>
        public C1LinearGauge()
        {
            DefaultStyleKey = typeof(C1LinearGauge);
        }
        #endregion
        #region Parts
        /// <summary>
        ///  When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template has just supplied a new pointer, so orientation is pushed to it here; a
            // change made before the template existed could not reach the pointer.
            OnOrientationChanged(this.Orientation);
        }
        #endregion

        #region Dependency properties
        /// <summary>
        /// Gets or sets X-axis location in gauge's actual size unit.
        /// </summary>
        public double XAxisLocation
        {
            get
            {
                return (double)this.GetValue(XAxisLocationProperty);
            }
            set
            {
                this.SetValue(XAxisLocationProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="XAxisLocation"/> dependency property
        /// </summary>
        public static readonly DependencyProperty XAxisLocationProperty =
            DependencyProperty.Register("XAxisLocation", typeof(double), typeof(C1LinearGauge),
                new PropertyMetadata((double)0.0, OnXAxisLocationPropertyChanged));
        private static void OnXAxisLocationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1LinearGauge c = d as C1LinearGauge;
            double oldValue = (double)e.OldValue;
            c.OnXAxisLocationChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets X-axis length in gauge's actual size unit.
        /// </summary>
        public double XAxisLength
        {
            get
            {
                return (double)this.GetValue(XAxisLengthProperty);
            }
            set
            {
                this.SetValue(XAxisLengthProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="XAxisLength"/> dependency property
        /// </summary>
        public static readonly DependencyProperty XAxisLengthProperty =
            DependencyProperty.Register("XAxisLength", typeof(double), typeof(C1LinearGauge),
                new PropertyMetadata((double)1.0, OnXAxisLengthPropertyChanged));
        private static void OnXAxisLengthPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1LinearGauge c = d as C1LinearGauge;
            double oldValue = (double)e.OldValue;
            c.OnXAxisLengthChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets orientation of gauge.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return (Orientation)this.GetValue(OrientationProperty);
            }
            set
            {
                this.SetValue(OrientationProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="Orientation"/> dependency property
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(C1LinearGauge),
                new PropertyMetadata(Orientation.Horizontal, OnOrientationPropertyChanged));
        private static void OnOrientationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1LinearGauge c = d as C1LinearGauge;
            Orientation oldValue = (Orientation)e.OldValue;
            c.OnOrientationChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets the Y-Axis location for the gauge (in gauge's actual size unit).
        /// </summary>
        public double YAxisLocation
        {
            get
            {
                return (double)this.GetValue(YAxisLocationProperty);
            }
            set
            {
                this.SetValue(YAxisLocationProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="YAxisLocation"/> dependency property
        /// </summary>
        public static readonly DependencyProperty YAxisLocationProperty =
            DependencyProperty.Register("YAxisLocation", typeof(double), typeof(C1LinearGauge),
                new PropertyMetadata((double)0.0, OnYAxisLocationPropertyChanged));
        private static void OnYAxisLocationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1LinearGauge c = d as C1LinearGauge;
            double oldValue = (double)e.OldValue;
            c.OnYAxisLocationChanged(oldValue);
        }
        /// <summary>
        /// Gets or sets the relative pointer location used when the gauge is turned off. When value is NaN (Not-A-Number), the pointer is collapsed instead.
        /// </summary>
        public double OffLocation
        {
            get
            {
                return (double)this.GetValue(OffLocationProperty);
            }
            set
            {
                this.SetValue(OffLocationProperty, value);
            }
        }
        /// <summary>
        /// Identified the <see cref="OffLocation"/> dependency property
        /// </summary>
        public static readonly DependencyProperty OffLocationProperty =
            DependencyProperty.Register("OffLocation", typeof(double), typeof(C1LinearGauge),
                new PropertyMetadata((double)1.0));
        private void OnOrientationChanged(Orientation oldValue)
        {
            if (_elementPointer is C1LinearGaugePointer)
            {
                // The test is on the pointer field while the cast is on the Pointer property, so
                // both must refer to the same element for this cast to succeed.
                var linearpointer = (C1LinearGaugePointer)Pointer;
                linearpointer.Orientation = Orientation;
            }

            // Every axis or orientation change falls through to a full layout pass, since marks,
            // labels and ranges all derive their positions from these values.
            OnLayoutChanged();
        }
        private void OnXAxisLengthChanged(double oldValue)
        {
            OnLayoutChanged();
        }
        private void OnXAxisLocationChanged(double oldValue)
        {
            OnLayoutChanged();
        }
        private void OnYAxisLocationChanged(double oldValue)
        {
            OnLayoutChanged();
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Determines the bounds of the logical coordinates (user coordinates) of the all gauge elements.
        /// </summary>
        protected internal override C1GaugeDimension LogicalBounds
        {
            get
            {
                // The linear gauge puts no limit on locations or widths, unlike the radial gauge,
                // which keeps them non-negative.
                return new C1GaugeDimension { MinLocation = double.MinValue, MaxLocation = double.MaxValue, MinWidth = double.MinValue, MaxWidth = Double.MaxValue };
            }
        }
        /// <summary>
        /// Determines the location of the decorators by default.
        /// </summary>
        protected internal override double DefaultDecoratorLocation
        {
            get
            {
                return 0;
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
                // The default footprint swaps with orientation: 200 by 80 horizontally, 80 by 200
                // vertically, keeping the long side on the scale.
                if (Orientation == System.Windows.Controls.Orientation.Horizontal)
                    return new Size(200, 80);
                return new Size(80, 200);
            }
        }
        /// <summary>
        /// Sets the pointer value
        /// </summary>
        internal override void SetPointer(double value)
        {
            // Before loading the screen size is not known, so the pointer is left where it is; the
            // next SetPointer after loading places it.
            if (!_isLoaded)
                return;

            // The scale runs between the screen points at offset 0 along the axis, so for a
            // horizontal gauge 200 wide with XAxisLocation 0.1 and XAxisLength 0.8 the pointer
            // moves from 20 to 180.
            double from = Orientation == Orientation.Horizontal ? MinScreenPoint(0).X : MinScreenPoint(0).Y;
            double to = Orientation == Orientation.Horizontal ? MaxScreenPoint(0).X : MaxScreenPoint(0).Y;

            SetLinearPointer(from, to, value);
        }
        /// <summary>
        /// Converts an offset to a thickness along the axis
        /// </summary>
        /// <param name="offset">The offset value measured from the left or bottom of the linear gauge area,
        /// and scaled from 0 to 1. (left-upper to right-lower corner scaled form 0 to 1 ).</param>
        /// <param name="axis">The location field to be converted (X axis or Y axis).</param>
        /// <returns>The thickness size value in actual size units</returns>
        public override double OffsetToThickness(double offset, C1GaugeAxis axis)
        {
            // The Y axis runs across the scale, so for it the opposite orientation picks which
            // dimension scales the offset; on a horizontal gauge an X offset of 0.5 on a width of
            // 200 gives 100.
            var direction = axis == C1GaugeAxis.Y ? this.Orientation.Opposite() : this.Orientation;
            if (direction == System.Windows.Controls.Orientation.Horizontal)
                return Context.ActualSize.Width * offset;

            return Context.ActualSize.Height * offset;
        }
        /// <summary>
        /// Gets the transform to be applied to the element
        /// </summary>
        public override Transform GetTransform(double value, double yAxisLocation, bool rotate)
        {
            Point point = ValueToPoint(value, yAxisLocation);

            TransformGroup tg2 = new TransformGroup();

            // The rotation is added before the translation so the element turns about its own
            // origin and is then moved to the point; swapping the order would swing it around the
            // gauge corner.
            if (rotate && this.Orientation == Orientation.Vertical)
                tg2.Children.Add(TransformationToVertical);

            tg2.Children.Add(new TranslateTransform { X = point.X, Y = point.Y });
            return tg2;
        }
        /// <summary>
        /// Gets the Geometry to be drawn from start to end points with the specified location on the x-axis and y-axis
        /// </summary>
        public override Geometry GetGeometry(double startValue, double endValue, double yAxisStartLocation, double yAxisEndLocation, double relativeStartWidth, double relativeEndWidth)
        {
            Point start = ValueToPoint(startValue, yAxisStartLocation);
            // The end point carries the end width while the start point does not, so the two
            // points are opposite corners of the band.
            Point end = ValueToPoint(endValue, yAxisEndLocation + relativeEndWidth);

            // With equal widths at both ends the band is a plain rectangle; otherwise the four
            // corners form a trapezoid that widens or narrows along the scale.
            if (relativeStartWidth == relativeEndWidth)
            {
                return new RectangleGeometry { Rect = new Rect(start, end) };
            }

            Point p1 = ValueToPoint(startValue, yAxisStartLocation + relativeStartWidth);
            Point p2 = ValueToPoint(endValue, yAxisEndLocation);
            return GeometryHelper.CreateTrapezoid(start, p2, p1, end);
        }
        /// <summary>
        /// Sets the alignment of the specified element
        /// </summary>
        protected internal override void ApplyAlignment(FrameworkElement fe, C1GaugeAlignment alignment, double alignmentOffset, double value)
        {
            if (fe == null)
                return;

            // Measuring with infinite space yields the element's natural size, which the offsets
            // below are computed from.
            fe.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
            // Despite the name this is the full desired width less the left margin; the cases
            // below halve it where centring is wanted.
            var halfWidth = fe.DesiredSize.Width - fe.Margin.Left;
            var halfHeight = fe.DesiredSize.Height - fe.Margin.Top;

            Size desiredSize = fe.DesiredSize;
            // An element with no size is left with its current margin rather than being shifted by
            // zero-based offsets.
            if (desiredSize.Width == 0 || fe.DesiredSize.Height == 0)
                return;

            switch (alignment)
            {
                // In places the element on the inner side of the axis line: above it when
                // horizontal, left of it when vertical, pushed further by the alignment offset.
                case C1GaugeAlignment.In:
                    if (Orientation == Orientation.Horizontal)
                        fe.Margin = new Thickness(-halfWidth / 2, -halfHeight - alignmentOffset, 0, 0);
                    else
                        fe.Margin = new Thickness(-halfWidth - alignmentOffset, -halfHeight / 2, 0, 0);
                    break;
                // Out places the element just past the axis line on the other side, starting at
                // the offset rather than being pulled back by its own size.
                case C1GaugeAlignment.Out:
                    if (Orientation == Orientation.Horizontal)
                        fe.Margin = new Thickness(-halfWidth / 2, alignmentOffset, 0, 0);
                    else
                        fe.Margin = new Thickness(alignmentOffset, -halfHeight / 2, 0, 0);
                    break;
                case C1GaugeAlignment.Center:
                    if (Orientation == Orientation.Horizontal)
                        fe.Margin = new Thickness(-halfWidth / 2, -halfHeight / 2 + alignmentOffset, 0, 0);
                    else
                        fe.Margin = new Thickness(-halfWidth / 2 + alignmentOffset, -halfHeight / 2, 0, 0);
                    break;
            }
        }

        /// <summary>
        /// Processes actions when the gauge goes OFF.
        /// </summary>
        protected override void GoToOffMode()
        {
            // A NaN off location hides the pointer instead of parking it; any other value is a
            // fraction of the control's length.
            if (double.IsNaN(this.OffLocation))
            {
                if (Pointer != null)
                    Pointer.Visibility = Visibility.Collapsed;
            }
            else
            {
                // Parking uses the control's own width or height from 0, not the scale ends, so an
                // off location of 1.0 on a 200-wide gauge puts the pointer at 200.
                var to = (Orientation == Orientation.Horizontal ? this.ActualWidth : this.ActualHeight);
                SetLinearPointer(0, to, this.OffLocation);
            }
        }
        #endregion

        #region Helpers
        private static RotateTransform TransformationToVertical
        {
            // A new transform is returned on every read, so each element gets its own instance
            // rather than sharing one.
            get { return new RotateTransform { CenterX = 0, CenterY = 0, Angle = 90 }; }
        }
        /// <summary>
        /// Converts value to Point
        /// </summary>
        /// <param name="value">The value to be converted to Point.</param>
        /// <param name="offset">Specifies the location at Y axis.</param>
        /// <returns>Point value representing position within C1LinearGauge</returns>
        protected internal Point ValueToPoint(double value, double offset)
        {
            // A zero-length range has no scale to map onto, so every value lands on the origin
            // point instead of dividing by zero.
            if (Maximum == Minimum)
                return new Point();

            var alpha = ValueToLogical(value);
            var mp = MinScreenPoint(offset);
            var Mp = MaxScreenPoint(offset);
            // Linear interpolation between the scale ends: with ends at x 20 and 180 and a logical
            // position of 0.25 the point is at x 60.
            return new Point { X = mp.X * (1 - alpha) + Mp.X * alpha, Y = mp.Y * (1 - alpha) + Mp.Y * alpha };
        }

        private Point MinScreenPoint(double yOffset)
        {
            // The offset is added to the axis location, so elements placed across the scale are
            // measured from the axis line, not from the control edge.
            double yLocation = YAxisLocation + yOffset;

            if (Orientation == System.Windows.Controls.Orientation.Horizontal)
                return new Point(Context.ActualSize.Width * XAxisLocation, Context.ActualSize.Height * yLocation);

            // In vertical orientation the two locations swap roles: the X axis runs down the
            // height and the Y location spans the width.
            return new Point(Context.ActualSize.Width * yLocation, Context.ActualSize.Height * XAxisLocation);
        }

        private Point MaxScreenPoint(double yOffset)
        {
            double yLocation = YAxisLocation + yOffset;
            double xMax = XAxisLocation + XAxisLength;

            if (Orientation == System.Windows.Controls.Orientation.Horizontal)
                return new Point(Context.ActualSize.Width * xMax, Context.ActualSize.Height * yLocation);

            return new Point(Context.ActualSize.Width * yLocation, Context.ActualSize.Height * xMax);
        }

        private void SetLinearPointer(double fromValue, double toValue, double value)
        {
            if (!_isLoaded)
                return;

            // The fraction is clamped to 0..1 so values outside the range pin the pointer at the
            // nearest end rather than drawing it past the scale.
            value = Math.Max(0, Math.Min(value, 1));

            var moveValue = fromValue + (toValue - fromValue) * value;

            TranslateTransform partMaxPointerTransformValue = new TranslateTransform();
            if (Orientation == Orientation.Horizontal)
                partMaxPointerTransformValue.X = moveValue;
            else
                partMaxPointerTransformValue.Y = moveValue;

            // A fresh transform replaces any earlier one, so the pointer position depends only on
            // the latest call.
            _elementPointer.RenderTransform = partMaxPointerTransformValue;
        }
        #endregion
    }
}
