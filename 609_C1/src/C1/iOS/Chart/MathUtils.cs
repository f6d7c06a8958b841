// The chart's geometry helpers on iOS: their Android form, over _Point, _Size and _Rect.
using System.Collections.Generic;
using System.Linq;

namespace C1.iOS.Chart
{
	internal static class MathUtils
    {
        public const double ToDegrees = 180.0 / System.Math.PI;

        public const double ToRadians = System.Math.PI / 180.0;

        public static double DistanceToSegement(
            double x, double y, double x1, double y1, double x2, double y2)
        {
            return System.Math.Sqrt(DistanceToSegement2(x, y, x1, y1, x2, y2));
        }

        static double Distance2(
            double x1, double y1, double x2, double y2)
        {
            var dx = x1 - x2;
            var dy = y1 - y2;

            return dx * dx + dy * dy;
        }

        static double DistanceToSegement2(
            double x, double y, double x1, double y1, double x2, double y2)
        {
            var l2 = Distance2(x1, y1, x2, y2);
            if (l2 == 0)
                return Distance2(x, y, x1, y1);

            var t = ((x - x1) * (x2 - x1) + (y - y1) * (y2 - y1)) / l2;

            if (t < 0)
                return Distance2(x, y, x1, y1);

            if (t > 1)
                return Distance2(x, y, x2, y2);

            return Distance2(
                x, y,
                x1 + t * (x2 - x1),
                y1 + t * (y2 - y1));
        }

        public static double ClampAngle(
            double angle)
        {
            var angle2 = (angle + 180) % 360 - 180;

            if (angle2 < -180)
                angle2 += 360;

            return angle2;
        }

        public static double Average(
            double x1, double x2)
        {
            return 0.5 * (x1 + x2);
        }

        public static double Average(
            double x1, double x2, double x3)
        {
            return (x1 + x2 + x3) / 3.0;
        }

        public static double Average(
            double x1, double x2, double x3, double x4)
        {
            return 0.25 * (x1 + x2 + x3 + x4);
        }

        public static double Min(double x1, double x2, double x3)
        {
            return System.Math.Min(x1, System.Math.Min(x2, x3));
        }

        public static double Max(double x1, double x2, double x3)
        {
            return System.Math.Max(x1, System.Math.Max(x2, x3));
        }

        public static double Min(double x1, double x2, double x3, double x4)
        {
            return System.Math.Min(x1, System.Math.Min(x2, System.Math.Min(x3, x4)));
        }

        public static int MinLen(double[] x1, double[] x2, double[] x3, double[] x4)
        {
            var a = x1 != null ? x1.Length : 0;
            var b = x2 != null ? x2.Length : 0;
            var c = x3 != null ? x3.Length : 0;
            var d = x4 != null ? x4.Length : 0;

            return (int)Min(a, b, c, d);
        }

        public static double[] AvgTrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
        {
            var trueRng = TrueRng(highs, lows, closes, period);

            var minLen = (int)Min(highs.Length, lows.Length, closes.Length, trueRng.Length);

            var atr = new List<double>();
            if (minLen > period && period > 1)
            {
                for (int ix = 0; ix < minLen; ix++)
                {
                    var i = ix + 1;

                    if (i == period)
                    {
                        atr.Add(trueRng.Take(period).Average());
                    }
                    else if (i > period)
                    {
                        atr.Add(((period - 1) * atr[atr.Count - 1] + trueRng[ix]) / period);
                    }
                }
            }
            return atr.ToArray();
        }

        public static double[] TrueRng(double[] highs, double[] lows, double[] closes, int period = 14)
        {
            var minLen = (int)Min(highs.Length, lows.Length, closes.Length);
            var trueRng = new List<double>();
            for (int i = 0; i < minLen; i++)
            {
                if (i == 0)
                    trueRng.Add(highs[i] - lows[i]);
                else
                    trueRng.Add(Max(highs[i] - lows[i], System.Math.Abs(highs[i] - closes[i - 1]), System.Math.Abs(lows[i] - closes[i - 1])));
            }
            return trueRng.ToArray();
        }

        public static double[] Range(int begin, int end, int step = 1)
        {
            var range = new List<double>();
            for (var i = begin; i <= end; i += step)
            {
                range.Add(i);
            }
            return range.ToArray();
        }
    }
}
