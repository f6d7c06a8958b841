using System;
using System.Collections.Generic;

namespace C1.Android.Chart
{
    // The chart's axis and label code passes these as RenderUtils' halign and valign (0, 1, 2); no Android file
    // declares them: written from their callers.
    internal enum HorizontalAlignment { Left = 0, Center = 1, Right = 2 }
    internal enum VerticalAlignment { Top = 0, Center = 1, Bottom = 2 }

    /// <summary>
    /// The date axis' helpers (written from ChartAxisRenderer, their caller): the default label format for a
    /// range, a round tick interval near a wanted one, and a date rounded to a multiple of the interval. Dates
    /// are OLE automation dates (days), as DataUtils.ToOADate gives them.
    /// </summary>
    internal static class TimeUtils
    {
        static readonly TimeSpan[] NiceSpans =
        {
            TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(2), TimeSpan.FromSeconds(5), TimeSpan.FromSeconds(10),
            TimeSpan.FromSeconds(15), TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(2),
            TimeSpan.FromMinutes(5), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(15), TimeSpan.FromMinutes(30),
            TimeSpan.FromHours(1), TimeSpan.FromHours(2), TimeSpan.FromHours(3), TimeSpan.FromHours(6),
            TimeSpan.FromHours(12), TimeSpan.FromDays(1), TimeSpan.FromDays(2), TimeSpan.FromDays(7),
            TimeSpan.FromDays(14), TimeSpan.FromDays(30), TimeSpan.FromDays(60), TimeSpan.FromDays(90),
            TimeSpan.FromDays(180), TimeSpan.FromDays(365)
        };

        public static string GetTimeDefaultFormat(double max, double min)
        {
            double range = max - min;
            if (range > 365) return "yyyy";
            if (range > 30) return "MMM yyyy";
            if (range > 1) return "MMM d";
            if (range > 1.0 / 24) return "HH:mm";
            return "HH:mm:ss";
        }

        /// <summary>The first round span at least as long as ts; past a year, whole years.</summary>
        public static TimeSpan NiceTimeSpan(TimeSpan ts, string fmt)
        {
            foreach (var span in NiceSpans)
                if (span >= ts)
                    return span;
            return TimeSpan.FromDays(365 * Math.Ceiling(ts.TotalDays / 365));
        }

        /// <summary>Rounds a date down (or up) to a multiple of the unit; NaN when the unit is no positive number.</summary>
        public static double RoundTime(double value, double unitDays, bool roundUp)
        {
            if (double.IsNaN(unitDays) || unitDays <= 0 || double.IsNaN(value))
                return double.NaN;
            double n = value / unitDays;
            return (roundUp ? Math.Ceiling(n) : Math.Floor(n)) * unitDays;
        }
    }

    /// <summary>
    /// Turns a line's points into a smooth curve for the spline chart types (written from the line and area
    /// plotters, its callers): a natural cubic spline through the points, sampled between each pair. Null when
    /// the points can't make one (fewer than three, or x not strictly rising).
    /// </summary>
    internal static class Spline
    {
        const int Steps = 10;

        internal class SplineResult
        {
            public double[] Xs;
            public double[] Ys;
        }

        public static SplineResult ConvertToSpline(IList<double> xs, IList<double> ys)
        {
            int n = Math.Min(xs.Count, ys.Count);
            if (n < 3)
                return null;
            for (int i = 1; i < n; i++)
                if (!(xs[i] > xs[i - 1]))
                    return null;

            // second derivatives of the natural spline (tridiagonal system)
            var m = new double[n];
            var c = new double[n];
            var d = new double[n];
            for (int i = 1; i < n - 1; i++)
            {
                double h0 = xs[i] - xs[i - 1], h1 = xs[i + 1] - xs[i];
                double a = h0 / 6, b = (h0 + h1) / 3, r = (ys[i + 1] - ys[i]) / h1 - (ys[i] - ys[i - 1]) / h0;
                double den = b - a * c[i - 1];
                c[i] = (h1 / 6) / den;
                d[i] = (r - a * d[i - 1]) / den;
            }
            for (int i = n - 2; i >= 1; i--)
                m[i] = d[i] - c[i] * m[i + 1];

            var rx = new List<double>();
            var ry = new List<double>();
            for (int i = 0; i < n - 1; i++)
            {
                double h = xs[i + 1] - xs[i];
                for (int k = 0; k < Steps; k++)
                {
                    double t = h * k / Steps, u = h - t;
                    rx.Add(xs[i] + t);
                    ry.Add((m[i] * u * u * u + m[i + 1] * t * t * t) / (6 * h)
                        + (ys[i] / h - m[i] * h / 6) * u + (ys[i + 1] / h - m[i + 1] * h / 6) * t);
                }
            }
            rx.Add(xs[n - 1]);
            ry.Add(ys[n - 1]);
            return new SplineResult { Xs = rx.ToArray(), Ys = ry.ToArray() };
        }
    }
}
