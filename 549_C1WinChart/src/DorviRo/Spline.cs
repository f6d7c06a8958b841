using System;
using System.Collections.Generic;

namespace DorviRo
{
    /// <summary>
    /// A smooth curve through points (screen coordinates) for spline and spline area series: a cardinal
    /// (Catmull-Rom) spline with a few segments between each pair of points, passing through every point.
    /// Written from its callers (LinePlotter, AreaPlotter).
    /// </summary>
    internal class Spline
    {
        private const int Segments = 12;
        private readonly double[] _xs, _ys;

        public Spline(double[] xs, double[] ys)
        {
            _xs = xs;
            _ys = ys;
        }

        public class Result
        {
            public double[] Xs { get; set; }

            public double[] Ys { get; set; }
        }

        public static Result ConvertToSpline(List<double> xs, List<double> ys)
        {
            return new Spline(xs.ToArray(), ys.ToArray()).Calculate();
        }

        public Result Calculate()
        {
            int n = Math.Min(_xs.Length, _ys.Length);
            if (n < 3)
                return new Result { Xs = (double[])_xs.Clone(), Ys = (double[])_ys.Clone() };
            var rx = new List<double>(n * Segments);
            var ry = new List<double>(n * Segments);
            for (int i = 0; i < n - 1; i++)
            {
                int i0 = Math.Max(0, i - 1), i3 = Math.Min(n - 1, i + 2);
                for (int s = 0; s < Segments; s++)
                {
                    double t = (double)s / Segments;
                    rx.Add(Point(_xs[i0], _xs[i], _xs[i + 1], _xs[i3], t));
                    ry.Add(Point(_ys[i0], _ys[i], _ys[i + 1], _ys[i3], t));
                }
            }
            rx.Add(_xs[n - 1]);
            ry.Add(_ys[n - 1]);
            return new Result { Xs = rx.ToArray(), Ys = ry.ToArray() };
        }

        private static double Point(double p0, double p1, double p2, double p3, double t)
        {
            double t2 = t * t, t3 = t2 * t;
            return 0.5 * (2 * p1 + (p2 - p0) * t + (2 * p0 - 5 * p1 + 4 * p2 - p3) * t2 + (3 * p1 - p0 - 3 * p2 + p3) * t3);
        }
    }

    /// <summary>
    /// The sizes of the columns (widths) and rows (heights) of a chart's plot areas: a plot area in that column
    /// or row gives its Width or Height, in pixels or as a share ("star") of what the fixed ones leave; an
    /// auto or missing one takes one share. Written from its callers (ChartRenderer's layout).
    /// </summary>
    internal static class PlotAreaHelper
    {
        public static double[] CalculateWidths(double total, int count, IList<IPlotArea> areas)
        {
            return Calculate(total, count, areas, a => a.Column, a => a.Width);
        }

        public static double[] CalculateHeights(double total, int count, IList<IPlotArea> areas)
        {
            return Calculate(total, count, areas, a => a.Row, a => a.Height);
        }

        private static double[] Calculate(double total, int count, IList<IPlotArea> areas,
            Func<IPlotArea, int> index, Func<IPlotArea, Windows.UI.Xaml.GridLength> length)
        {
            var result = new double[count];
            var stars = new double[count];
            double fixedSum = 0, starSum = 0;
            for (int i = 0; i < count; i++)
            {
                IPlotArea area = null;
                if (areas != null)
                    foreach (var a in areas)
                        if (index(a) == i)
                        {
                            area = a;
                            break;
                        }
                var gl = area != null ? length(area) : default(Windows.UI.Xaml.GridLength);
                if (area != null && gl.GridUnitType == Windows.UI.Xaml.GridUnitType.Pixel)
                {
                    result[i] = gl.Value;
                    fixedSum += gl.Value;
                }
                else
                {
                    stars[i] = area != null && gl.GridUnitType == Windows.UI.Xaml.GridUnitType.Star && gl.Value > 0 ? gl.Value : 1;
                    starSum += stars[i];
                }
            }
            double rest = Math.Max(0, total - fixedSum);
            for (int i = 0; i < count; i++)
                if (stars[i] > 0)
                    result[i] = rest * stars[i] / starSum;
            return result;
        }
    }
}
