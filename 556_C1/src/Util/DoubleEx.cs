/*
 * Compares two doubles as equal when they differ by at most 1E-12, an absolute tolerance.
 */
using System;

namespace C1.Util
{
    static class DoubleEx
    {
        const double Epsilon = 1E-12;
        public static bool ApproximateEquals(this double src, double dest)
        {
            return Math.Abs(src - dest) <= Epsilon;
        }
    }
}
