using System;
using System.Collections.Generic;
using System.Linq;
using SmartAssembly.Attributes;

namespace DorviRo
{
    [DoNotObfuscateType]
    static class MathUtils
    {
        public const double ToDegrees = 180 / Math.PI;
        public const double ToRadians = Math.PI / 180;

        public static double DistanceToSegement(double x, double y, double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt(DistanceToSegement2(x, y, x1, y1, x2, y2));
        }

        private static double Distance2(double x1, double y1, double x2, double y2)
        {
            double dx = x1 - x2;
            double dy = y1 - y2;
            return dx * dx + dy * dy;
        }

        private static double DistanceToSegement2(double x, double y, double x1, double y1, double x2, double y2)
        {
            double l2 = Distance2(x1, y1, x2, y2);
            // A zero-length segment is a point, so the distance to its start is used.
            if (l2 == 0)
                return Distance2(x, y, x1, y1);
            // t is where the point projects onto the segment as a fraction from start to end;
            // outside 0..1 the nearest end point is used.
            var t = ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1)) / l2;
            if (t < 0)
                return Distance2(x, y, x1, y1);
            else if (t > 1)
                return Distance2(x, y, x2, y2);
            return Distance2(x, y, (x1 + t * (x2 - x1)),
                (y1 + t * (y2 - y1)));
        }

        //Clamps an angle so that it stays in range -180..180
        public static double ClampAngle(double angle)
        {
            // C# % keeps the sign of the dividend, so negative inputs can give less than -180 and
            // need one more wrap; for example -190 gives -370 % 360 - 180 = -190, then 170.
            var a = (angle + 180) % 360 - 180;
            if (a < -180)
                a += 360;
            return a;
        }


        /// <summary>
        /// Calculates average value of two dabouble numbers
        /// </summary>
        /// <param name="x1">First number</param>
        /// <param name="x2">Second number</param>
        /// <returns>(x1 + x2) / 2"/></returns>
        public static double Average(double x1, double x2)
        {
            return 0.5 * (x1 + x2);
        }

        /// <summary>
        /// Calculates average value of three dabouble numbers
        /// </summary>
        /// <param name="x1">First number</param>
        /// <param name="x2">Second number</param>
        /// <param name="x3">Third number</param>
        /// <returns>(x1 + x2 + x3) / 3"/></returns>
        public static double Average(double x1, double x2, double x3)
        {
            return (x1 + x2 + x3) / 3;
        }

        /// <summary>
        /// Calculates average value of four dabouble numbers
        /// </summary>
        /// <param name="x1">First number</param>
        /// <param name="x2">Second number</param>
        /// <param name="x3">Third number</param>
        /// <param name="x4">Fourth number</param>
        /// <returns>(x1 + x2 + x3 + x4) / 4"/></returns>
        public static double Average(double x1, double x2, double x3, double x4)
        {
            return 0.25 * (x1 + x2 + x3 + x4);
        }

        /// <summary>
        /// Calculates the smallest of three double values
        /// </summary>
        /// <param name="x1">First number</param>
        /// <param name="x2">Second number</param>
        /// <param name="x3">Third number</param>
        /// <returns>The smallest of input numbers</returns>
        public static double Min(double x1, double x2, double x3)
        {
            return Math.Min(x1, Math.Min(x2, x3));
        }

        /// <summary>
        /// Calculates the greatest of three double values
        /// </summary>
        /// <param name="x1">First number</param>
        /// <param name="x2">Second number</param>
        /// <param name="x3">Third number</param>
        /// <returns>The greatest of input numbers</returns>
        public static double Max(double x1, double x2, double x3)
        {
            return Math.Max(x1, Math.Max(x2, x3));
        }

        /// <summary>
        /// Calculates the smallest of four double values
        /// </summary>
        /// <param name="x1">First number</param>
        /// <param name="x2">Second number</param>
        /// <param name="x3">Third number</param>
        /// <param name="x4">Fourth number</param>
        /// <returns>The smallest of input numbers</returns>
        public static double Min(double x1, double x2, double x3, double x4)
        {
            return Math.Min(x1, Math.Min(x2, Math.Min(x3, x4)));
        }

        /// <summary>
        /// Finds min length of arrays.
        /// </summary>
        /// <param name="x1">First array</param>
        /// <param name="x2">Second array</param>
        /// <param name="x3">Third array</param>
        /// <param name="x4">Fourth array</param>
        /// <returns>The min array length.</returns>
        public static int MinLen(double[] x1, double[] x2, double[] x3, double[] x4)
        {
            var l1 = x1 != null ? x1.Length : 0;
            var l2 = x2 != null ? x2.Length : 0;
            var l3 = x3 != null ? x3.Length : 0;
            var l4 = x4 != null ? x4.Length : 0;
            // A null array counts as length 0, so any null array makes the result 0.
            return (int)Min(l1, l2, l3, l4);
        }

        /// <summary>
        /// Calculates average true range.  It's an alternate form of standard ATR calculation.
        /// </summary>
        /// <param name="highs">List of high values.</param>
        /// <param name="lows">List of low values.</param>
        /// <param name="closes">List of close values.</param>
        /// <param name="period">ATR edge (paeriod of calculation).</param>
        /// <returns>List of ave true range values.</returns>
        public static double[] AvgTrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
        {
            var trueRng = TrueRng(highs, lows, closes, period);
            // Wilder smoothing: the first value is the plain mean of the first period true ranges,
            // then each next is ((period-1)*previous + current)/period; with period 3 and previous
            // 2, a range of 5 gives (2*2+5)/3 = 3.
            var minLen = (int) Min(highs.Length, lows.Length, closes.Length, trueRng.Length);

            var res = new List<double>();
            // Needs more points than the period and a period above 1, otherwise the result is
            // empty.
            if (minLen > period && period > 1)
            {
                for (var i = 0; i < minLen; i++)
                {
                    if (i + 1 == period)
                        res.Add(trueRng.Take(period).Average());
                    else if (i + 1 > period)
                        res.Add(((period - 1) * res[res.Count - 1] + trueRng[i]) / period);
                }
            }

            return res.ToArray();
        }

        /// <summary>
        /// Calculates true range.
        /// </summary>
        /// <param name="highs">List of high values.</param>
        /// <param name="lows">List of low values.</param>
        /// <param name="closes">List of close values.</param>
        /// <param name="period">Calculation period (to define length of returned list).</param>
        /// <returns>List of calculated true range values.</returns>
        public static double[] TrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
        {
            var minLen = (int)Min(highs.Length, lows.Length, closes.Length);
            var res = new List<double>();
            for (var i = 0; i < minLen; i++)
            {
                // The first bar has no previous close, so only its high-low range is used.
                if (i == 0)
                    res.Add(highs[i] - lows[i]);
                else
                {
                    res.Add(Max(highs[i] - lows[i],
                        Math.Abs(highs[i] - closes[i - 1]),
                        Math.Abs(lows[i] - closes[i - 1])));
                }
            }

            return res.ToArray();
        }

        public static double[] Range(int begin, int end, int step = 1)
        {
            var res = new List<double>();
            // Both ends are included, so Range(1, 3) gives 1, 2, 3.
            for (var i = begin; i <= end; i += step)
                res.Add(i);
            return res.ToArray();
        }

        public static double[] Ema(double[] vals, int period)
        {
            var res = new List<double>();

            // Weight of the newest value; period 9 gives k = 0.2.
            var k = 2d / (period + 1);
            var sma = Sma(vals, period);
            // The EMA starts at the first point with a full SMA window, so its length matches the
            // SMA result.
            var valsXs = vals.Skip(period - 1).ToList();
            for (var i = 0; i < valsXs.Count; i++)
            {
                if (i == 0)
                    res.Add(sma[0]);
                else
                    res.Add((valsXs[i] - res[i - 1]) * k + res[i - 1]);
            }

            return res.ToArray();
        }

        public static double[] Sma(double[] vals, int period)
        {
            var res = new List<double>();

            if (period > 0)
            {
                // One mean per full window, giving vals.Length - period + 1 values, or none when
                // the array is shorter than period.
                for (var i = period; i <= vals.Length; i++)
                    res.Add(vals.Skip(i - period).Take(period).Average());
            }

            return res.ToArray();
        }

        public static double Variance(double[] values)
        {
            var mean = values.Average();
            // Population variance: divides by the count, not count - 1.
            return values.Select(value => Math.Pow(value - mean, 2)).Average();
        }

        public static double StdDeviation(double[] values)
        {
            return Math.Sqrt(Variance(values));
        }
   }
}
