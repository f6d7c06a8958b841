using System;
using System.Collections.Generic;
using System.Linq;

namespace DorviRo.Plotters
{
    /// <summary>
    /// Box-and-whisker series: for each box of the series (IBoxWhisker.GetBoxData) a box from the first to the
    /// third quartile with the median across it, whiskers to the minimum and maximum, and as asked the mean mark,
    /// the inner points and the outliers. The boxes of several series share each X slot side by side
    /// (GroupWidth of the slot, GapWidth between boxes). Written from its callers (ChartRenderer).
    /// </summary>
    internal class BoxWhiskerPlotter : BasePlotter
    {
        public BoxWhiskerPlotter(IChart chart, DataInfo info)
            : base(chart, info)
        {
        }

        public override _Rect AdjustLimits(_Rect plotRect)
        {
            // the slots are centred on their X values: room for half a slot on either side
            double dx = _dataInfo.getDeltaX() > 0 ? _dataInfo.getDeltaX() : 1;
            // the values reach from the lowest whisker or outlier to the highest, beyond the series' medians
            double lo = double.NaN, hi = double.NaN;
            foreach (var s in Chart.Series.OfType<IBoxWhisker>())
                foreach (var b in s.GetBoxData() ?? new List<BoxData>())
                    foreach (var v in new[] { b.Min, b.Max }.Concat(s.ShowOutliers && b.Outliers != null ? b.Outliers : new double[0]))
                    {
                        if (double.IsNaN(lo) || v < lo) lo = v;
                        if (double.IsNaN(hi) || v > hi) hi = v;
                    }
            if (Chart.IsRotated())
            {
                var r = new _Rect(plotRect.Left, plotRect.Top - 0.5 * dx, plotRect.Width, plotRect.Height + dx);
                return double.IsNaN(lo) ? r : new _Rect(Math.Min(lo, r.Left), r.Top, Math.Max(hi, r.Right) - Math.Min(lo, r.Left), r.Height);
            }
            var rc = new _Rect(plotRect.Left - 0.5 * dx, plotRect.Top, plotRect.Width + dx, plotRect.Height);
            return double.IsNaN(lo) ? rc : new _Rect(rc.Left, Math.Min(lo, rc.Top), rc.Width, Math.Max(hi, rc.Bottom) - Math.Min(lo, rc.Top));
        }

        public override void PlotSeries(IRenderEngine engine, ISeries series)
        {
            var bw = series as IBoxWhisker;
            var boxes = bw?.GetBoxData();
            if (boxes == null)
                return;
            var all = Chart.Series.Where(s => s is IBoxWhisker && s.Visibility != SeriesVisibility.Hidden && s.Visibility != SeriesVisibility.Legend).ToList();
            int n = Math.Max(1, all.Count), k = Math.Max(0, all.IndexOf(series));
            int si = Chart.Series.IndexOf(series);
            var ax = GetAxisX(series);
            var ay = GetAxisY(series);
            bool rotated = Chart.IsRotated();
            double dx = _dataInfo.getDeltaX() > 0 ? _dataInfo.getDeltaX() : 1;
            double group = bw.GroupWidth > 0 ? bw.GroupWidth : 0.8;
            double slot = dx * group / n;
            double boxWidth = slot * (1 - Math.Max(0, Math.Min(1, bw.GapWidth)));

            var style = GetStyle(series);
            engine.SetFill(style.Fill);
            engine.SetStroke(style.Stroke);
            engine.SetStrokeThickness(style.StrokeThickness);
            engine.SetStrokePattern(style.StrokePattern);

            for (int i = 0; i < boxes.Count; i++)
            {
                var b = boxes[i];
                double center = b.X - 0.5 * dx * group + (k + 0.5) * slot;
                // along the X axis: the box's sides; along the Y axis: the values
                double c1 = Conv(ax, center - 0.5 * boxWidth), c2 = Conv(ax, center + 0.5 * boxWidth), cc = Conv(ax, center);
                double q1 = Conv(ay, b.FirstQuartile), q3 = Conv(ay, b.ThirdQuartile);
                double med = Conv(ay, b.Median), lo = Conv(ay, b.Min), hi = Conv(ay, b.Max);

                _Rect box = rotated
                    ? new _Rect(Math.Min(q1, q3), Math.Min(c1, c2), Math.Abs(q3 - q1), Math.Abs(c2 - c1))
                    : new _Rect(Math.Min(c1, c2), Math.Min(q1, q3), Math.Abs(c2 - c1), Math.Abs(q3 - q1));
                engine.DrawRect(box.Left, box.Top, box.Width, box.Height);
                Line(engine, rotated, c1, med, c2, med);
                Line(engine, rotated, cc, q1, cc, lo);
                Line(engine, rotated, cc, q3, cc, hi);
                Line(engine, rotated, cc - 0.25 * (c2 - c1), lo, cc + 0.25 * (c2 - c1), lo);
                Line(engine, rotated, cc - 0.25 * (c2 - c1), hi, cc + 0.25 * (c2 - c1), hi);
                if (bw.ShowMeanMarks)
                {
                    double m = Conv(ay, b.Mean), d = 0.15 * Math.Abs(c2 - c1);
                    Line(engine, rotated, cc - d, m - d, cc + d, m + d);
                    Line(engine, rotated, cc - d, m + d, cc + d, m - d);
                }
                if (bw.ShowInnerPoints && b.InnerPoints != null)
                    foreach (var v in b.InnerPoints)
                        Dot(engine, rotated, cc, Conv(ay, v));
                if (bw.ShowOutliers && b.Outliers != null)
                    foreach (var v in b.Outliers)
                        Dot(engine, rotated, cc, Conv(ay, v));

                if (HitTester != null)
                    HitTester.Add(new RectArea(box) { Tag = new DataPoint(si, i, b.X, b.Median) }, si);
                // the mean line joins the means of neighbouring boxes
                if (bw.ShowMeanLine && i > 0)
                {
                    var p = boxes[i - 1];
                    double pc = Conv(ax, p.X - 0.5 * dx * group + (k + 0.5) * slot);
                    Line(engine, rotated, pc, Conv(ay, p.Mean), cc, Conv(ay, b.Mean));
                }
            }
        }

        private static double Conv(IAxis axis, double v)
        {
            return axis.Convert(v);
        }

        // a line between two (along X, along Y) points, turned for a rotated chart
        private static void Line(IRenderEngine engine, bool rotated, double c1, double v1, double c2, double v2)
        {
            if (rotated)
                engine.DrawLine(v1, c1, v2, c2);
            else
                engine.DrawLine(c1, v1, c2, v2);
        }

        private static void Dot(IRenderEngine engine, bool rotated, double c, double v)
        {
            if (rotated)
                engine.DrawEllipse(v, c, 2, 2);
            else
                engine.DrawEllipse(c, v, 2, 2);
        }
    }
}
