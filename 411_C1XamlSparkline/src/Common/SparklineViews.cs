// The sparkline's views and their view infos, which C1Sparkline creates (CreateSparkline), hosts in its Root border and
// updates (SynSparklineView, UpdateSparkline, MeasureOverride, ArrangeOverride). They stand in no part: written from
// those callers and from the control's settings they read. The view info computes the values, the scale and the
// positions; the view draws them as shapes on a canvas.
using System;
using System.Collections;
using System.Collections.Generic;
using C1.Xaml.Sparkline;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Shapes;

namespace C1.UWP.Sparkline.Common
{
    /// <summary>
    /// The geometry of a sparkline: its values, the limits of its value axis and the positions of its points.
    /// </summary>
    internal abstract class SparklineViewInfo
    {
        protected SparklineViewInfo(C1Sparkline sparkline)
        {
            Sparkline = sparkline;
        }

        internal C1Sparkline Sparkline { get; }

        internal abstract SparklineType SparklineType { get; }

        /// <summary>
        /// The data as numbers. Only doubles count (as in C1Sparkline.GetMaxMinValues); any other entry is an empty
        /// value: zero when empty values are shown as zero, else null.
        /// </summary>
        internal static double?[] GetValues(IList data, EmptyValueStyle emptyStyle)
        {
            if (data == null)
            {
                return new double?[0];
            }
            var values = new double?[data.Count];
            for (int i = 0; i < values.Length; i++)
            {
                if (data[i] is double)
                {
                    values[i] = (double)data[i];
                }
                else if (emptyStyle == EmptyValueStyle.Zero)
                {
                    values[i] = 0;
                }
            }
            return values;
        }

        /// <summary>
        /// One limit of the value axis: the group's limit, the manual one, or the sparkline's own extreme value.
        /// </summary>
        internal static double GetLimit(SparklineAxisMinMax axisType, bool max, double?[] values, double groupValue, double manualValue)
        {
            if (axisType == SparklineAxisMinMax.Group)
            {
                return groupValue;
            }
            if (axisType == SparklineAxisMinMax.Custom)
            {
                return manualValue;
            }
            double limit = max ? double.MinValue : double.MaxValue;
            foreach (var v in values)
            {
                if (v.HasValue)
                {
                    limit = max ? Math.Max(limit, v.Value) : Math.Min(limit, v.Value);
                }
            }
            return limit;
        }

        /// <summary>
        /// The point's place along the sparkline, from 0 (first) to 1 (last): by its date when a date axis is shown
        /// and each point has a date, else by its index.
        /// </summary>
        internal static double[] GetPlaces(int count, IList dates)
        {
            var places = new double[count];
            bool byDate = dates != null && dates.Count >= count && count > 1;
            for (int i = 0; byDate && i < count; i++)
            {
                byDate = dates[i] is DateTime;
            }
            if (byDate)
            {
                DateTime first = DateTime.MaxValue, last = DateTime.MinValue;
                for (int i = 0; i < count; i++)
                {
                    var d = (DateTime)dates[i];
                    first = d < first ? d : first;
                    last = d > last ? d : last;
                }
                double span = (last - first).TotalMilliseconds;
                for (int i = 0; i < count; i++)
                {
                    places[i] = span > 0 ? ((DateTime)dates[i] - first).TotalMilliseconds / span : 0.5;
                }
                return places;
            }
            for (int i = 0; i < count; i++)
            {
                places[i] = count > 1 ? (double)i / (count - 1) : 0.5;
            }
            return places;
        }

        /// <summary>
        /// The vertical position of a value in a height, the maximum at the top; a flat range puts it in the middle.
        /// </summary>
        internal static double GetY(double value, double min, double max, double height)
        {
            if (!(max > min))
            {
                return height / 2;
            }
            return height - (value - min) / (max - min) * height;
        }

        /// <summary>
        /// The index of the first highest (or lowest) value, -1 when there is none.
        /// </summary>
        internal static int IndexOfExtreme(double?[] values, bool high)
        {
            int index = -1;
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i].HasValue && (index < 0 || (high ? values[i] > values[index] : values[i] < values[index])))
                {
                    index = i;
                }
            }
            return index;
        }

        internal double?[] Values
        {
            get { return GetValues(Sparkline.Data, Sparkline.DisplayEmptyCellsAs); }
        }

        internal double Min(double?[] values)
        {
            return GetLimit(Sparkline.MinAxisType, false, values, Sparkline.GroupMinValue, Sparkline.ManualMin);
        }

        internal double Max(double?[] values)
        {
            return GetLimit(Sparkline.MaxAxisType, true, values, Sparkline.GroupMaxValue, Sparkline.ManualMax);
        }

        /// <summary>
        /// The horizontal positions of the points in a width, mirrored right to left when asked.
        /// </summary>
        internal double[] GetXs(int count, double left, double width)
        {
            var places = GetPlaces(count, Sparkline.DisplayDateAxis ? Sparkline.DateAxisData : null);
            var xs = new double[count];
            for (int i = 0; i < count; i++)
            {
                double place = Sparkline.RightToLeft ? 1 - places[i] : places[i];
                xs[i] = left + place * width;
            }
            return xs;
        }

        /// <summary>
        /// The colour that marks a point (first, last, high, low, negative, in that order), or null when none does.
        /// </summary>
        internal Color? GetMarkColor(double?[] values, int i)
        {
            var s = Sparkline;
            if (s.ShowFirst && i == FirstIndex(values))
                return s.FirstMarkerColor;
            if (s.ShowLast && i == LastIndex(values))
                return s.LastMarkerColor;
            if (s.ShowHigh && i == IndexOfExtreme(values, true))
                return s.HighMarkerColor;
            if (s.ShowLow && i == IndexOfExtreme(values, false))
                return s.LowMarkerColor;
            if (s.ShowNegative && values[i] < 0)
                return s.NegativeColor;
            return null;
        }

        private static int FirstIndex(double?[] values)
        {
            return Array.FindIndex(values, v => v.HasValue);
        }

        private static int LastIndex(double?[] values)
        {
            return Array.FindLastIndex(values, v => v.HasValue);
        }
    }

    internal class LineSparklineViewInfo : SparklineViewInfo
    {
        internal LineSparklineViewInfo(C1Sparkline sparkline) : base(sparkline) { }

        internal override SparklineType SparklineType
        {
            get { return SparklineType.Line; }
        }

        /// <summary>
        /// The line's runs of points: an empty value breaks the line when empty values are gaps, and is passed over
        /// when they are connected.
        /// </summary>
        internal List<List<Point>> GetRuns(double?[] values, Size size, double inset)
        {
            var runs = new List<List<Point>>();
            var xs = GetXs(values.Length, inset, size.Width - 2 * inset);
            double min = Min(values), max = Max(values);
            List<Point> run = null;
            for (int i = 0; i < values.Length; i++)
            {
                if (!values[i].HasValue)
                {
                    if (Sparkline.DisplayEmptyCellsAs == EmptyValueStyle.Gaps)
                    {
                        run = null;
                    }
                    continue;
                }
                if (run == null)
                {
                    run = new List<Point>();
                    runs.Add(run);
                }
                run.Add(new Point(xs[i], inset + GetY(values[i].Value, min, max, size.Height - 2 * inset)));
            }
            return runs;
        }
    }

    internal class ColumnSparklineViewInfo : SparklineViewInfo
    {
        internal ColumnSparklineViewInfo(C1Sparkline sparkline) : base(sparkline) { }

        internal override SparklineType SparklineType
        {
            get { return SparklineType.Column; }
        }

        /// <summary>
        /// The baseline the columns stand on: zero, kept inside the axis limits.
        /// </summary>
        internal virtual double GetBaseline(double min, double max, double height)
        {
            double zero = Math.Min(Math.Max(0, min), max);
            return GetY(zero, min, max, height);
        }

        /// <summary>
        /// The bar of each value (Rect.Empty for an empty one), each in its slot of the width.
        /// </summary>
        internal Rect[] GetBars(double?[] values, Size size)
        {
            var bars = new Rect[values.Length];
            if (values.Length == 0)
            {
                return bars;
            }
            double slot = size.Width / values.Length;
            var xs = GetXs(values.Length, slot / 2, size.Width - slot);
            double min = Min(values), max = Max(values);
            double baseline = GetBaseline(min, max, size.Height);
            double barWidth = Math.Max(1, slot * 0.8);
            for (int i = 0; i < values.Length; i++)
            {
                if (!values[i].HasValue || !HasBar(values[i].Value))
                {
                    bars[i] = Rect.Empty;
                    continue;
                }
                double y = GetBarTop(values[i].Value, min, max, size.Height);
                bars[i] = new Rect(xs[i] - barWidth / 2, Math.Min(y, baseline), barWidth, Math.Abs(y - baseline));
            }
            return bars;
        }

        protected virtual bool HasBar(double value)
        {
            return true;
        }

        protected virtual double GetBarTop(double value, double min, double max, double height)
        {
            return GetY(Math.Min(Math.Max(value, min), max), min, max, height);
        }
    }

    internal class WinLossSparklineViewInfo : ColumnSparklineViewInfo
    {
        internal WinLossSparklineViewInfo(C1Sparkline sparkline) : base(sparkline) { }

        internal override SparklineType SparklineType
        {
            get { return SparklineType.Winloss; }
        }

        /// <summary>
        /// A win fills the upper half, a loss the lower half, a zero nothing: only the sign counts.
        /// </summary>
        internal override double GetBaseline(double min, double max, double height)
        {
            return height / 2;
        }

        protected override bool HasBar(double value)
        {
            return value != 0;
        }

        protected override double GetBarTop(double value, double min, double max, double height)
        {
            return value > 0 ? 0 : height;
        }
    }

    /// <summary>
    /// A sparkline drawn on a canvas from its view info; it is drawn again when updated and when its size changes.
    /// </summary>
    internal abstract class BaseSparklineView : Canvas
    {
        private Size _drawnSize;
        private double _scale = 1;

        protected BaseSparklineView(SparklineViewInfo info)
        {
            Info = info;
        }

        internal SparklineViewInfo Info { get; }

        internal SparklineType SparklineType
        {
            get { return Info.SparklineType; }
        }

        /// <summary>
        /// Draws the sparkline again in a size (its arranged size while the given one is empty), its lines scaled.
        /// </summary>
        internal void Update(Size size, double scale)
        {
            _scale = scale;
            Draw(size.Width > 0 && size.Height > 0 ? size : _drawnSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (finalSize != _drawnSize)
            {
                Draw(finalSize);
            }
            return base.ArrangeOverride(finalSize);
        }

        private void Draw(Size size)
        {
            _drawnSize = size;
            Children.Clear();
            if (size.Width > 0 && size.Height > 0)
            {
                Render(Info.Values, size, _scale);
            }
        }

        protected abstract void Render(double?[] values, Size size, double scale);

        /// <summary>
        /// The horizontal axis at a height, when it is shown.
        /// </summary>
        protected void RenderXAxis(double y, Size size, double scale)
        {
            var s = Info.Sparkline;
            if (s.DisplayXAxis)
            {
                Children.Add(new Line { X1 = 0, Y1 = y, X2 = size.Width, Y2 = y, StrokeThickness = scale, Stroke = new SolidColorBrush(s.AxisColor) });
            }
        }
    }

    internal class LineSparklineView : BaseSparklineView
    {
        internal LineSparklineView(LineSparklineViewInfo info) : base(info) { }

        protected override void Render(double?[] values, Size size, double scale)
        {
            var info = (LineSparklineViewInfo)Info;
            var s = info.Sparkline;
            double weight = s.LineWeight * scale;
            double markerSize = Math.Max(4, weight * 3);
            double inset = markerSize / 2;
            var xs = info.GetXs(values.Length, inset, size.Width - 2 * inset);
            double min = info.Min(values), max = info.Max(values);
            // The axis is at zero, drawn when zero lies within the axis limits.
            if (min <= 0 && max >= 0)
            {
                RenderXAxis(inset + SparklineViewInfo.GetY(0, min, max, size.Height - 2 * inset), size, scale);
            }
            foreach (var run in info.GetRuns(values, size, inset))
            {
                var line = new Polyline { Stroke = new SolidColorBrush(s.SeriesColor), StrokeThickness = weight };
                foreach (var p in run)
                {
                    line.Points.Add(p);
                }
                Children.Add(line);
            }
            // The markers: every point's when markers are shown, the marked points' (first, last, high...) over them.
            for (int i = 0; i < values.Length; i++)
            {
                if (!values[i].HasValue)
                    continue;
                var color = info.GetMarkColor(values, i) ?? (s.ShowMarkers ? s.MarkersColor : (Color?)null);
                if (color == null)
                    continue;
                double y = inset + SparklineViewInfo.GetY(values[i].Value, min, max, size.Height - 2 * inset);
                var marker = new Ellipse { Width = markerSize, Height = markerSize, Fill = new SolidColorBrush(color.Value) };
                SetLeft(marker, xs[i] - markerSize / 2);
                SetTop(marker, y - markerSize / 2);
                Children.Add(marker);
            }
        }
    }

    internal class ColumnSparklineView : BaseSparklineView
    {
        internal ColumnSparklineView(ColumnSparklineViewInfo info) : base(info) { }

        protected override void Render(double?[] values, Size size, double scale)
        {
            var info = (ColumnSparklineViewInfo)Info;
            var s = info.Sparkline;
            var bars = info.GetBars(values, size);
            for (int i = 0; i < bars.Length; i++)
            {
                if (bars[i].IsEmpty)
                    continue;
                var bar = new Rectangle
                {
                    Width = bars[i].Width,
                    // A zero (or a value at the baseline) still shows as a thin bar.
                    Height = Math.Max(bars[i].Height, scale),
                    Fill = new SolidColorBrush(info.GetMarkColor(values, i) ?? s.SeriesColor),
                };
                SetLeft(bar, bars[i].X);
                SetTop(bar, bars[i].Y);
                Children.Add(bar);
            }
            // The axis is the baseline: zero within the axis limits, the middle for wins and losses.
            double min = info.Min(values), max = info.Max(values);
            if (info.SparklineType == SparklineType.Winloss || (min <= 0 && max >= 0))
            {
                RenderXAxis(info.GetBaseline(min, max, size.Height), size, scale);
            }
        }
    }

    internal class WinLossSparklineView : ColumnSparklineView
    {
        internal WinLossSparklineView(WinLossSparklineViewInfo info) : base(info) { }
    }
}
