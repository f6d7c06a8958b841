/*
 * Draws a bar-shaped gauge whose Min end sits at one of four sides, chosen by Direction.
 * GetRangeRect is the core of the layout. It starts from the whole control, reserves room at each
 * end for the min/max labels and the value bubble, and narrows the bar to the Thickness fraction.
 * It then cuts out the span between a range's Min and a given value. UpdateRangeElement,
 * CalculateMinMaxRect and CalculateValueRect all build on that rectangle, and GetValueFromPoint
 * runs the same mapping backwards for hit-testing. The Calculate methods fill the text and rect
 * fields that the Draw methods read right after, and each text measurement is preceded by SetFont
 * because RenderEngine keeps the current font as state.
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
    /// Linear gauge.
    /// </summary>
    [C1LicensedControl]
    public class C1LinearGauge : C1Gauge
    {
        /// <summary>
        /// Name passed to OnPropertyChanged, together with the old and new values, whenever
        /// Direction changes; the property defaults to Right.
        /// </summary>
        public const string DirectionPropertyName = "Direction";
        /// <summary>
        /// Direction property.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty = DependencyPropertyEx.Register<C1LinearGauge, LinearGaugeDirection>(p => p.Direction,
                                LinearGaugeDirection.Right,
                                null,
                                (g, o, n) =>
                                {
                                    g.OnPropertyChanged(DirectionPropertyName, o, n, true);
                                });

        public C1LinearGauge()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Linear gauges start with no text, so GetRangeRect reserves no label space until
            // ShowText is changed.
            ShowText = GaugeShowText.None;
            DefaultStyleKey = typeof(C1LinearGauge);
        }
        /// <summary>
        /// Right puts Min at the left edge and grows rightwards, Left puts Min at the right edge,
        /// Up puts Min at the bottom and Down puts Min at the top.
        /// </summary>
        public LinearGaugeDirection Direction
        {
            get { return (LinearGaugeDirection) GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }
        protected override double GetValueFromPoint(Point point)
        {
            // find axis position
            Rect rcAxis = GetRangeRect(Face, Face.Max);
            // Clamping the point into the full face rectangle makes a drag past either end map to
            // Min or Max instead of going out of range.
            point = new Point(C1.UWP.Core.MathEx.Between(rcAxis.Left, rcAxis.Right, point.X, true), C1.UWP.Core.MathEx.Between(rcAxis.Top, rcAxis.Bottom, point.Y, true));

            // get pecentage
            double percent = 0;
            // Left and Up measure from the far edge because Min sits there; for example, with
            // Right, an axis at Left 20 and Width 160, x = 100 gives 0.5, which is 25 for Min 0
            // and Max 50.
            switch (Direction)
            {
                case LinearGaugeDirection.Left:
                    percent = (rcAxis.Right - point.X) / rcAxis.Width;
                    break;
                case LinearGaugeDirection.Up:
                    percent = (rcAxis.Bottom - point.Y) / rcAxis.Height;
                    break;
                case LinearGaugeDirection.Right:
                    percent = (point.X - rcAxis.Left) / rcAxis.Width;
                    break;
                case LinearGaugeDirection.Down:
                    percent = (point.Y - rcAxis.Top) / rcAxis.Height;
                    break;
            }

            // convert percent to min/max range
            double value = Min + percent * (Max - Min);
            return C1.UWP.Core.MathEx.Between(Min, Max, value, true); // should never need clipping
        }
        /// <summary>
        /// Returns the rectangle that range covers from range.Min to value, inside the bar area
        /// that remains after label space is reserved.
        /// </summary>
        protected virtual Rect GetRangeRect(GaugeRange range, double value)
        {
            var minFontSize = new Size();
            var maxFontSize = new Size();

            var rcAxis = new Rect(0, 0, this.GetActualWidth(), this.GetActualHeight());

            // calculate min/max font sizes
            if (ShowText.ShowMinMax())
            {
                RenderEngine.SetFont(MinFont);
                minFontSize = RenderEngine.MeasureString(FormatDecimal(Min));

                RenderEngine.SetFont(MaxFont);
                maxFontSize = RenderEngine.MeasureString(FormatDecimal(Max));
            }

            // calculate value font size
            if (ShowText.ShowValue())
            {
                RenderEngine.SetFont(ValueFont);
                var valueFontSizeMin = RenderEngine.MeasureString(FormatDecimal(Min));
                // The value bubble is sized as half the text's diagonal and used for both width
                // and height; for example, a 30x40 text gives sqrt(225 + 400) = 25.
                var diag = MathEx.Sqrt(valueFontSizeMin.Width * valueFontSizeMin.Width / 4 + valueFontSizeMin.Height * valueFontSizeMin.Height / 4);
                valueFontSizeMin.Width = valueFontSizeMin.Height = (float)diag;

                var valueFontSizeMax = RenderEngine.MeasureString(FormatDecimal(Max));
                diag = MathEx.Sqrt(valueFontSizeMax.Width * valueFontSizeMax.Width / 4 + valueFontSizeMax.Height * valueFontSizeMax.Height / 4);
                valueFontSizeMax.Width = valueFontSizeMax.Height = (float)diag;

                // The bubble size is added to the label size at each end, so the space reserved
                // covers both the label and a pointer bubble resting at that end.
                maxFontSize.Width += valueFontSizeMax.Width;
                minFontSize.Width += valueFontSizeMin.Width;

                maxFontSize.Height += valueFontSizeMax.Height;
                minFontSize.Height += valueFontSizeMin.Height;
            }

            // The 4-pixel gap is added only when something is drawn at that end; another 4 per
            // side is always taken below, which is why 8 is subtracted in total.
            if (!FloatEx.ApproximateEquals((float)minFontSize.Width, 0))
            {
                minFontSize.Width += 4;
            }
            if (!FloatEx.ApproximateEquals((float)maxFontSize.Width, 0))
            {
                maxFontSize.Width += 4;
            }

            // calculate result
            try
            {
                switch (Direction)
                {
                    case LinearGaugeDirection.Right:
                        rcAxis.X += minFontSize.Width + 4;
                        rcAxis.Width -= minFontSize.Width + maxFontSize.Width + 8;
                        // Keeps the fraction Thickness * range.Thickness of the cross size,
                        // centred; for example, height 100 with Thickness 0.5 and range.Thickness
                        // 1 keeps 50 and insets 25 on each side.
                        rcAxis.Inflate(0, -rcAxis.Height * (1 - Thickness * range.Thickness) / 2);
                        break;
                    case LinearGaugeDirection.Left:
                        rcAxis.X += maxFontSize.Width + 4;
                        rcAxis.Width -= minFontSize.Width + maxFontSize.Width + 8;
                        rcAxis.Inflate(0, -rcAxis.Height * (1 - Thickness * range.Thickness) / 2);
                        break;
                    case LinearGaugeDirection.Up:
                        rcAxis.Y += maxFontSize.Height + 4;
                        rcAxis.Height -= minFontSize.Height + maxFontSize.Height + 8;
                        rcAxis.Inflate(-rcAxis.Width * (1 - Thickness * range.Thickness) / 2, 0);
                        break;
                    case LinearGaugeDirection.Down:
                        rcAxis.Y += minFontSize.Height + 4;
                        rcAxis.Height -= minFontSize.Height + maxFontSize.Height + 8;
                        rcAxis.Inflate(-rcAxis.Width * (1 - Thickness * range.Thickness) / 2, 0);
                        break;
                }

                var percent0 = (float)GetPercent(range.Min);
                var percent1 = (float)GetPercent(value);
                // The percents are ordered so that a value below range.Min still gives a
                // non-negative width or height.
                if (percent1 < percent0)
                {
                    var tmp = percent0;
                    percent0 = percent1;
                    percent1 = tmp;
                }

                switch (Direction)
                {
                    case LinearGaugeDirection.Right:
                        rcAxis.X += rcAxis.Width * percent0;
                        rcAxis.Width *= (percent1 - percent0);
                        break;
                    case LinearGaugeDirection.Left:
                        // Left and Up measure from the far edge; for example, axis X 0, Width 200,
                        // percents 0.25 and 0.75 give X = 200 - 150 = 50 and Width 100.
                        rcAxis.X = rcAxis.Right - rcAxis.Width * percent1;
                        rcAxis.Width *= (percent1 - percent0);
                        break;
                    case LinearGaugeDirection.Up:
                        rcAxis.Y = rcAxis.Bottom - rcAxis.Height * percent1;
                        rcAxis.Height *= (percent1 - percent0);
                        break;
                    case LinearGaugeDirection.Down:
                        rcAxis.Y += rcAxis.Height * percent0;
                        rcAxis.Height *= (percent1 - percent0);
                        break;
                }
            }
            catch (ArgumentException) // value out of [Min..Max] range
            {
                // Any ArgumentException raised in the try block yields an empty rectangle at the
                // origin instead of propagating.
                return default(Rect);
            }

            return rcAxis;
        }

        /// <summary>
        /// The label positions are recomputed on every draw, so they follow changes of size,
        /// direction or fonts.
        /// </summary>
        protected override void DrawMinMaxText()
        {
            if (!ShowText.ShowMinMax())
            {
                return;
            }

            CalculateMinMaxRect();

            RenderEngine.SetFont(MinFont);
            RenderEngine.SetFill(MinTextColor);
            RenderEngine.DrawString(_textMin, new Point(_textMinRect.Value.Left, _textMinRect.Value.Top));

            RenderEngine.SetFont(MaxFont);
            RenderEngine.SetFill(MaxTextColor);
            RenderEngine.DrawString(_textMax, new Point(_textMaxRect.Value.Left, _textMaxRect.Value.Top));
        }

        /// <summary>
        /// Places the min and max labels just beyond the ends of the full face bar, centred across
        /// it. Each label is pushed 2 pixels plus the value-bubble size further out, matching the
        /// space GetRangeRect reserved.
        /// </summary>
        private void CalculateMinMaxRect()
        {
            Rect rcAxis = GetRangeRect(Face, Face.Max);

            // calculate min/max text rects
            var minX = 0d;
            var minY = 0d;
            var maxX = 0d;
            var maxY = 0d;
            _textMin = FormatDecimal(Min);
            _textMax = FormatDecimal(Max);

            RenderEngine.SetFont(MinFont);
            var minFontSize = RenderEngine.MeasureString(_textMin);
            RenderEngine.SetFont(MaxFont);
            var maxFontSize = RenderEngine.MeasureString(_textMax);

            var valueFontSizeMin = new Size();
            var valueFontSizeMax = new Size();
            if (ShowText.ShowValue())
            {
                RenderEngine.SetFont(ValueFont);
                valueFontSizeMin = RenderEngine.MeasureString(FormatDecimal(Min));
                var diag = MathEx.Sqrt(valueFontSizeMin.Width * valueFontSizeMin.Width / 4 + valueFontSizeMin.Height * valueFontSizeMin.Height / 4);
                valueFontSizeMin.Width = valueFontSizeMin.Height = (float)diag;

                valueFontSizeMax = RenderEngine.MeasureString(FormatDecimal(Max));
                diag = MathEx.Sqrt(valueFontSizeMax.Width * valueFontSizeMax.Width / 4 + valueFontSizeMax.Height * valueFontSizeMax.Height / 4);
                valueFontSizeMax.Width = valueFontSizeMax.Height = (float)diag;
            }

            switch (Direction)
            {
                case LinearGaugeDirection.Right:
                    // For Right the min label sits left of the bar and the max label right of it;
                    // Left mirrors this, Up puts min below and max above, and Down puts min above
                    // and max below.
                    minX = rcAxis.Left - minFontSize.Width - 2 - valueFontSizeMin.Width;
                    minY = rcAxis.Top + rcAxis.Height / 2 - minFontSize.Height / 2;

                    maxX = rcAxis.Right + 2 + valueFontSizeMax.Width;
                    maxY = rcAxis.Top + rcAxis.Height / 2 - maxFontSize.Height / 2;
                    break;
                case LinearGaugeDirection.Left:
                    minX = rcAxis.Right + 2 + valueFontSizeMin.Width;
                    minY = rcAxis.Top + rcAxis.Height / 2 - minFontSize.Height / 2;

                    maxX = rcAxis.Left - maxFontSize.Width - 2 - valueFontSizeMax.Width;
                    maxY = rcAxis.Top + rcAxis.Height / 2 - maxFontSize.Height / 2;
                    break;
                case LinearGaugeDirection.Up:
                    minX = rcAxis.Left + rcAxis.Width / 2 - minFontSize.Width / 2;
                    minY = rcAxis.Bottom + 2 + valueFontSizeMin.Height;

                    maxX = rcAxis.Left + rcAxis.Width / 2 - maxFontSize.Width / 2;
                    maxY = rcAxis.Top - maxFontSize.Height - 2 - valueFontSizeMax.Height;
                    break;
                case LinearGaugeDirection.Down:
                    minX = rcAxis.Left + rcAxis.Width / 2 - minFontSize.Width / 2;
                    minY = rcAxis.Top - minFontSize.Height - 2 - valueFontSizeMin.Height;

                    maxX = rcAxis.Left + rcAxis.Width / 2 - maxFontSize.Width / 2;
                    maxY = rcAxis.Bottom + 2 + valueFontSizeMax.Height;
                    break;
            }

            _textMinRect = new Rect?(new Rect(minX, minY, minFontSize.Width, minFontSize.Height));
            _textMaxRect = new Rect?(new Rect(maxX, maxY, maxFontSize.Width, maxFontSize.Height));
        }

        /// <summary>
        /// A NaN value draws nothing. Otherwise a circle in the pointer colour is drawn, sized by
        /// half the diagonal of the text, and the value text is drawn over it.
        /// </summary>
        protected override void DrawValueText(double value)
        {
            if (double.IsNaN(value))
            {
                return;
            }

            CalculateValueRect(value);

            var valueRect = _textValueRect.Value;
            var diag = MathEx.Sqrt(valueRect.Width * valueRect.Width / 4 + valueRect.Height * valueRect.Height / 4);

            // Stroke thickness 0 gives the bubble no border; the text is drawn after the bubble so
            // that it stays on top.
            RenderEngine.SetStrokeThickness(0);
            RenderEngine.SetFill(GetPointerColor(value));
            RenderEngine.DrawEllipse(valueRect.X + valueRect.Width / 2, valueRect.Y + valueRect.Height / 2, diag, diag);

            RenderEngine.SetFont(ValueFont);
            RenderEngine.SetFill(ValueTextColor);
            RenderEngine.DrawString(_textValue, new Point(valueRect.X, valueRect.Y));
        }

        private void CalculateValueRect()
        {
            CalculateValueRect(Value);
        }
        /// <summary>
        /// Finds the pointer's tip and centres the value text on it. The tip starts at the centre
        /// of the pointer rect, then moves to its end in the growth direction when value exceeds
        /// Pointer.Min, and to the other end when it does not.
        /// </summary>
        private void CalculateValueRect(double value)
        {
            Rect rngValueRc = GetRangeRect(Pointer, value);
            var x = rngValueRc.Left + rngValueRc.Width / 2;
            var y = rngValueRc.Top + rngValueRc.Height / 2;

            switch (Direction)
            {
                case LinearGaugeDirection.Left:
                    x = value > Pointer.Min ? rngValueRc.Left : rngValueRc.Right;
                    break;
                case LinearGaugeDirection.Up:
                    y = value > Pointer.Min ? rngValueRc.Top : rngValueRc.Bottom;
                    break;
                case LinearGaugeDirection.Right:
                    // For example, with Right and a pointer spanning 0 to 30, value 30 is greater
                    // than Pointer.Min, so the text centres on the rect's right edge.
                    x = value > Pointer.Min ? rngValueRc.Right : rngValueRc.Left;
                    break;
                case LinearGaugeDirection.Down:
                    y = value > Pointer.Min ? rngValueRc.Bottom : rngValueRc.Top;
                    break;
            }

            _textValue = FormatDecimal(value);
            RenderEngine.SetFont(ValueFont);
            var fsz = RenderEngine.MeasureString(_textValue);
            _textValueRect = new Rect?(new Rect(x - fsz.Width / 2, y - fsz.Height / 2, fsz.Width, fsz.Height));
        }

        /// <summary>
        /// Draws one range as a filled rectangle with its border and dash pattern. The Pointer
        /// range is coloured by GetPointerColor for the current value and also gets its value text.
        /// </summary>
        protected override void UpdateRangeElement(GaugeRange range, double value)
        {
            // initialize boundary rect
            Rect rc = GetRangeRect(range, value);

            Brush fill = range == Pointer ? GetPointerColor(value) : range.Color;

            // The stroke is set to twice BorderWidth.
            RenderEngine.SetStrokeThickness(range.BorderWidth * 2);
            RenderEngine.SetStroke(range.BorderColor);
            RenderEngine.SetStrokePattern(range.BorderDashes);
            RenderEngine.SetFill(fill);
            RenderEngine.DrawRect(rc.Left, rc.Top, rc.Width, rc.Height);

            if (range == Pointer && ShowText.ShowValue())
            {
                DrawValueText(value);
            }
        }

        /// <summary>
        /// Returns the rectangle covering the whole range, from range.Min to range.Max.
        /// </summary>
        public Rect GetRangeRect(GaugeRange rng)
        {
            return GetRangeRect(rng, rng.Max);
        }
    }
}
