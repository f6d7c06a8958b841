/*
 * Draws an arc-shaped gauge centred in the control. Angles are given in degrees through StartAngle
 * and SweepAngle, and converted to radians with DefaultSweepAngle (180) as the divisor. GetPoint
 * places points on the circle, and GetRadialCenter, GetRadialOuter and GetRadialInner give the
 * ring geometry shared by drawing, labels and hit-testing. When AutoScale is on, DrawGauge first
 * calls DoAutoScale, which fits the arc and its texts to the control and stores a scale and pan.
 * The render engine then applies these, and GetValueFromPoint inverts them when mapping a pointer
 * position back to a value.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.UWP.Core;
using MathEx = System.Math;
using C1.UWP.Gauge.Primitives;

namespace C1.UWP.Gauge
{
    /// <summary>
    /// Radial gauge.
    /// </summary>
    [C1LicensedControl]
    public class C1RadialGauge : C1Gauge
    {
        /// <summary>
        /// Default value for AutoScale property
        /// </summary>
        public const bool DefaultAutoScale = false;
        /// <summary>
        /// Name passed to OnPropertyChanged with the old and new values whenever AutoScale changes.
        /// </summary>
        public const string AutoScalePropertyName = "AutoScale";
        /// <summary>
        /// AutoScale property.
        /// Gets or sets a value indicating whether to scale and pan the gauge so it fits the control bounds.
        /// </summary>
        public static readonly DependencyProperty AutoScaleProperty = DependencyPropertyEx.Register<C1RadialGauge, bool>(p => p.AutoScale,
                                DefaultAutoScale,
                                null,
                                (g, o, n) =>
                                {
                                       g.OnPropertyChanged(AutoScalePropertyName, o, n, true);
                                });
        /// <summary>
        /// Gets or sets a value indicating whether to scale and pan the gauge so it fits the control bounds.
        /// </summary>
        public bool AutoScale
        {
            get { return (bool)GetValue(AutoScaleProperty); }
            set { SetValue(AutoScaleProperty, value); }
        }

        /// <summary>
        /// These start as the identity (scale 1, no pan) and change only in DoAutoScale;
        /// GetValueFromPoint uses them to undo the transform applied to drawing.
        /// </summary>
        double _scaleFactor = 1;
        double _panX, _panY;

        public C1RadialGauge()
        {
            Initialize();
        }

        private void Initialize()
        {
            DefaultStyleKey = typeof(C1RadialGauge);
        }
        /// <summary>
        /// Default value for StartAngle property
        /// </summary>
        public const double DefaultStartAngle = 0;
        public const string StartAnglePropertyName = "StartAngle";
        /// <summary>
        /// StartAngle property.
        /// </summary>
        public static readonly DependencyProperty StartAngleProperty = DependencyPropertyEx.Register<C1RadialGauge, double>(p => p.StartAngle,
                                DefaultStartAngle,
                                null,
                                (g, o, n) =>
                                {
                                       g.OnPropertyChanged(StartAnglePropertyName, o, n, true);
                                });
        /// <summary>
        /// In GetPoint and the hit-test math, 0 degrees lies left of centre, 90 at the top and 180
        /// to the right.
        /// </summary>
        public double StartAngle
        {
            get { return (double)GetValue(StartAngleProperty); }
            set { SetValue(StartAngleProperty, value); }
        }
        /// <summary>
        /// Default value for SweepAngle property
        /// </summary>
        public const double DefaultSweepAngle = 180;
        public const string SweepAnglePropertyName = "SweepAngle";
        /// <summary>
        /// SweepAngle property.
        /// </summary>
        public static readonly DependencyProperty SweepAngleProperty = DependencyPropertyEx.Register<C1RadialGauge, double>(p => p.SweepAngle,
                                DefaultSweepAngle,
                                null,
                                (g, o, n) =>
                                {
                                       g.OnPropertyChanged(SweepAnglePropertyName, o, n, true);
                                });
        /// <summary>
        /// May be negative; the default of 180 from StartAngle 0 spans the upper half of the circle
        /// from left to right.
        /// </summary>
        public double SweepAngle
        {
            get { return (double)GetValue(SweepAngleProperty); }
            set { SetValue(SweepAngleProperty, value); }
        }

        /// <summary>
        /// Computes a scale and pan so that the drawn arc, the value text and the min/max labels
        /// fill the control. It first finds their combined bounding box in unscaled coordinates.
        /// </summary>
        private void DoAutoScale()
        {
            // find rectangle around gauge
            var ptCenter = GetRadialCenter();
            var outer = GetRadialOuter();
            // The minimums start at the control size and the maximums at 0, so the first sampled
            // point replaces them.
            var minEx = this.GetActualWidth();
            var minEy = this.GetActualHeight();
            var maxEx = 0d;
            var maxEy = 0d;

            // Angles are truncated to whole degrees and ordered, and the loop samples every degree
            // of the outer circle, so the box follows the arc and not the full circle.
            var start = (int)StartAngle;
            var end = (int)(StartAngle + SweepAngle);
            if (start > end)
            {
                var tmp = end;
                end = start;
                start = tmp;
            }
            for (var a = start; a <= end; a++)
            {
                var radians = a * MathEx.PI / DefaultSweepAngle;
                var pt = GetPoint(ptCenter, radians, outer);
                if (pt.X < minEx) minEx = pt.X;
                if (pt.X > maxEx) maxEx = pt.X;
                if (pt.Y < minEy) minEy = pt.Y;
                if (pt.Y > maxEy) maxEy = pt.Y;
            }

            var bounds = new Rect(minEx, minEy, maxEx - minEx, maxEy - minEy);

            // integrate rectangle around value text
            if (ShowText.ShowValue())
            {
                RenderEngine.SetFont(ValueFont);
                var szValue = RenderEngine.MeasureString(FormatDecimal(Value));
                bounds = bounds.Union(new Rect(ptCenter.X - szValue.Width / 2, ptCenter.Y - szValue.Height / 2, szValue.Width, szValue.Height));
            }

            // integrate min/max texts
            if (ShowText.ShowMinMax())
            {
                var innerRadius = outer * (1 - Thickness);
                var startAngle = StartAngle * MathEx.PI / DefaultSweepAngle;
                var sweepAngle = SweepAngle * MathEx.PI / DefaultSweepAngle;
                // The labels sit 10 degrees beyond each end of the arc at mid-ring radius, the
                // same placement CalculateMinMaxRect uses for positive sweeps.
                var offset = MathEx.PI / 18; // 10 degrees

                RenderEngine.SetFont(MinFont);
                RenderEngine.SetFill(MinTextColor);
                {
                    var str = FormatDecimal(Min);
                    var sz = RenderEngine.MeasureString(str);
                    var pt = GetPoint(ptCenter, startAngle - offset, (outer + innerRadius) / 2);
                    bounds = bounds.Union(new Rect(pt.X - sz.Width / 2, pt.Y - sz.Height / 2, sz.Width, sz.Height));
                }

                RenderEngine.SetFont(MaxFont);
                RenderEngine.SetFill(MaxTextColor);
                {
                    var str = FormatDecimal(Max);
                    var sz = RenderEngine.MeasureString(str);
                    var pt = GetPoint(ptCenter, (startAngle + sweepAngle + offset), (outer + innerRadius) / 2);
                    bounds = bounds.Union(new Rect(pt.X - sz.Width / 2, pt.Y - sz.Height / 2, sz.Width, sz.Height));
                }
            }

            // calculate scale factor and pan offset
            _scaleFactor = MathEx.Min(this.GetActualWidth() / bounds.Width, this.GetActualHeight() / bounds.Height);
            // For example, a 200x200 control with a 0 to 180 arc gives bounds (0, 0, 200, 100), a
            // scale of min(1, 2) = 1 and a centre of (100, 50). That makes _panX 0 and _panY -50,
            // so SetPan(0, 50) moves the half disc down to centre it.
            var bx = bounds.Left + bounds.Width / 2;
            var by = bounds.Top + bounds.Height / 2;
            _panX = bx * _scaleFactor - ptCenter.X;
            _panY = by * _scaleFactor - ptCenter.Y;
        }
        /// <summary>
        /// Maps a pointer position to a value. It returns NaN outside the ring or away from the
        /// arc, and snaps to Min or Max near the ends.
        /// </summary>
        protected override double GetValueFromPoint(Point point)
        {
            // adjust for our scale and pan settings
            point = new Point((point.X + _panX) / _scaleFactor, (point.Y + _panY) / _scaleFactor);

            // find distance from center
            Point ptCenter = GetRadialCenter();
            var outer = GetRadialOuter();
            var inner = GetRadialInner();
            var dx = point.X - ptCenter.X;
            var dy = point.Y - ptCenter.Y;
            // Squared distances are compared with squared radii, so no square root is needed.
            var dist = dx * dx + dy * dy;
            if (dist > outer * outer || dist < inner * inner)
            {
                return double.NaN;
            }
            // Converts to degrees on the GetPoint convention: the top gives 90, a point to the
            // right gives 180, and the result lies in 0 to 360.
            var ang = ((MathEx.PI - MathEx.Atan2(-dy, dx)) * DefaultSweepAngle) / MathEx.PI;
            // start and end are ordered whatever the sign of SweepAngle.
            var start = (SweepAngle > 0 ? StartAngle : StartAngle + SweepAngle) % 720; //  normalize
            var end = (SweepAngle > 0 ? StartAngle + SweepAngle : StartAngle) % 720; //  normalize

            if (ang < start)
            {
                ang += 360;
                if (ang < start)
                {
                    // Outside the arc, the result snaps to an end only when the current Value is
                    // already within 10% of that end; otherwise it is NaN. For example, with Min
                    // 0, Max 100 and Value 95, a point past the end returns 100.
                    if (Value <= Min + (Max - Min) * 0.1) return Min;
                    if (Value <= Min + (Max - Min) * 0.1) return Min;
                    return double.NaN;
                }
            }
            if (ang > end)
            {
                if (Value >= Max - (Max - Min) * 0.1) return Max;
                if (Value <= Min + (Max - Min) * 0.1) return Min;
                return double.NaN;
            }

            // convert angle to value
            double percent = (ang - start) / (end - start);
            // For example, with StartAngle 0, SweepAngle 180, Min 0 and Max 100, a point straight
            // above the centre gives ang 90, a percent of 0.5 and the value 50.
            double val = Min + percent * (Max - Min);
            return C1.UWP.Core.MathEx.Between(Min, Max, val, true); // should never need clipping
        }
        protected Point GetRadialCenter()
        {
            return new Point(this.GetActualWidth() / 2, this.GetActualHeight() / 2);
        }
        protected float GetRadialOuter()
        {
            // The outer radius is half the smaller side, so the ring always fits the unscaled
            // control.
            return (float)MathEx.Min(this.GetActualWidth(), this.GetActualHeight()) / 2;
        }

        protected float GetRadialInner()
        {
            // Rounded to whole pixels and never negative, even if Thickness exceeds 1.
            return (float)MathEx.Max(0, MathEx.Round(GetRadialOuter() * (1 - Thickness)));
        }

        /// <summary>
        /// Places the min and max labels at mid-ring radius, 10 degrees outside the start and end
        /// of the arc. The offset's sign follows SweepAngle, so the labels stay outside the arc for
        /// negative sweeps too.
        /// </summary>
        private void CalculateMinMaxRect()
        {
            Point ptCenter = GetRadialCenter();
            var outer = GetRadialOuter();
            var inner = GetRadialInner();
            var startAngle = StartAngle * MathEx.PI / DefaultSweepAngle;
            var sweepAngle = SweepAngle * MathEx.PI / DefaultSweepAngle;
            var offset = (SweepAngle < 0 ? -10 : 10) * MathEx.PI / DefaultSweepAngle;

            // set min/max text rect
            RenderEngine.SetFont(MinFont);
            _textMin = FormatDecimal(Min);
            var szMin = RenderEngine.MeasureString(_textMin);
            var ptMin = GetPoint(ptCenter, startAngle - offset, (outer + inner) / 2);
            ptMin.X -= szMin.Width / 2;
            ptMin.Y -= szMin.Height / 2;
            _textMinRect = new Rect?(new Rect(ptMin.X, ptMin.Y, szMin.Width, szMin.Height));

            RenderEngine.SetFont(MaxFont);
            _textMax = FormatDecimal(Max);
            var szMax = RenderEngine.MeasureString(_textMax);
            var ptMax = GetPoint(ptCenter, startAngle + sweepAngle + offset, (outer + inner) / 2);
            ptMax.X -= szMax.Width / 2;
            ptMax.Y -= szMax.Height / 2;
            _textMaxRect = new Rect?(new Rect(ptMax.X, ptMax.Y, szMax.Width, szMax.Height));
        }

        /// <summary>
        /// Labels are drawn when ShowMinMax is set or when the sweep exceeds 300 degrees (5π/3) in
        /// either direction.
        /// </summary>
        protected override void DrawMinMaxText()
        {
            var sweepAngle = SweepAngle * MathEx.PI / DefaultSweepAngle;
            var deltaAngleThreshold = MathEx.PI * 5 / 3;
            if (ShowText.ShowMinMax() || MathEx.Abs(sweepAngle) > deltaAngleThreshold)
            {
                CalculateMinMaxRect();

                // The current fill is saved and restored, so the label colours do not carry over
                // into later drawing.
                var fillObj = RenderEngine.GetFill();
                RenderEngine.SetFont(MinFont);
                RenderEngine.SetFill(MinTextColor);
                RenderEngine.DrawString(_textMin, new Point(_textMinRect.Value.Left, _textMinRect.Value.Top));

                RenderEngine.SetFont(MaxFont);
                RenderEngine.SetFill(MaxTextColor);
                RenderEngine.DrawString(_textMax, new Point(_textMaxRect.Value.Left, _textMaxRect.Value.Top));
                RenderEngine.SetFill(fillObj);
            }
        }

        /// <summary>
        /// A positive angle moves the point up, because sin is subtracted from Y, and angle 0 lies
        /// left of centre; for example, π/2 with radius 100 gives (cx, cy - 100).
        /// </summary>
        private Point GetPoint(Point center, double angle, double radius)
        {
            return new Point(center.X - radius * MathEx.Cos(angle),
                center.Y - radius * MathEx.Sin(angle));
        }

        protected override void DrawValueText(double value)
        {
            CalculateValueRect(value);

            RenderEngine.SetFont(ValueFont);
            RenderEngine.SetFill(ValueTextColor);
            RenderEngine.DrawString(_textValue, new Point(_textValueRect.Value.X, _textValueRect.Value.Y));
        }

        private void CalculateValueRect()
        {
            CalculateValueRect(Value);
        }

        /// <summary>
        /// The value text is always centred on the control's centre, whatever the value; r - x and
        /// b - y reduce to the text's width and height.
        /// </summary>
        private void CalculateValueRect(double value)
        {
            _textValue = FormatDecimal(value);
            RenderEngine.SetFont(ValueFont);
            var fsz = RenderEngine.MeasureString(_textValue);

            var x = this.GetActualWidth() / 2 - fsz.Width / 2;
            var y = this.GetActualHeight() / 2 - fsz.Height / 2;
            var r = this.GetActualWidth() / 2  + fsz.Width / 2;
            var b = this.GetActualHeight() / 2 + fsz.Height / 2;
            _textValueRect = new Rect?(new Rect(x, y, r - x, b - y));
        }

        /// <summary>
        /// With AutoScale on, the fit is recomputed on every draw, before the base drawing runs, so
        /// the transform follows size and text changes.
        /// </summary>
        protected internal override void DrawGauge()
        {
            // initialize render engine to draw gauge
            if (AutoScale)
            {
                DoAutoScale();
                RenderEngine.SetPan(-_panX, -_panY);
                RenderEngine.SetScale(_scaleFactor, _scaleFactor);
            }
            base.DrawGauge();
        }

        /// <summary>
        /// Draws a range as a band centred inside the face ring, with its thickness capped at the
        /// face thickness. For example, outer 100, Thickness 0.4 and range.Thickness 0.5 give a 40
        /// ring and a 20 band, with radii 90 and 70.
        /// </summary>
        protected override void UpdateRangeElement(GaugeRange range, double value)
        {
            // initialize values
            var ptCenter = GetRadialCenter();
            var outer = GetRadialOuter();
            var thickness = outer * Thickness;
            var gaugeThickness = thickness * (range.Thickness > Face.Thickness ? Face.Thickness : range.Thickness);
            var innerRadius = outer - (thickness - gaugeThickness) / 2;
            var outerRadius = innerRadius - gaugeThickness;
            var startAngle = StartAngle;
            var sweepAngle = SweepAngle;
            var percent0 = GetPercent(range.Min);
            var percent1 = GetPercent(value);
            // The range's arc starts at the percent of range.Min along the sweep and spans up to
            // the percent of value; the difference may be negative.
            var startAngleValue = startAngle + sweepAngle * percent0;
            var sweepAngleValue = sweepAngle * (percent1 - percent0);

            UpdateSegment(range, ptCenter, innerRadius, outerRadius, startAngleValue, sweepAngleValue, value);

            if (range == Pointer && ShowText.ShowValue())
            {
                DrawValueText(value);
            }
        }
        /// <summary>
        /// Normalises the arc and draws one donut segment for the range.
        /// </summary>
        private void UpdateSegment(GaugeRange range, Point center, double outer, double inner, double start, double sweep, double value)
        {
            // The sweep is kept just under a full turn in either direction. A negative sweep is
            // turned positive by moving its start back by the same amount.
            sweep = C1.UWP.Core.MathEx.Between(-359.99, 359.99, sweep, true);
            if (sweep < 0)
            {
                start += sweep;
                sweep *= -1;
            }
            // Half a turn is added to the start before converting to radians; GetPoint and
            // DrawDonutSegment then work in radians.
            start = (start + C1RadialGauge.DefaultSweepAngle) * MathEx.PI / C1RadialGauge.DefaultSweepAngle;
            sweep = sweep * MathEx.PI / C1RadialGauge.DefaultSweepAngle;

            var startPoint = GetPoint(center, start, outer);

            RenderEngine.SetStrokeThickness(range.BorderWidth);
            RenderEngine.SetStroke(range.BorderColor);
            RenderEngine.SetStrokePattern(range.BorderDashes);
            RenderEngine.SetFill(range == Pointer ? GetPointerColor(value) : range.Color);

            // The segment is drawn only when the gauge's SweepAngle property is positive.
            if (SweepAngle > 0)
            {
                RenderEngine.DrawDonutSegment(center.X, center.Y, outer, inner, start, sweep);
            }
        }
    }
}
