/*
 * Float equality within an absolute tolerance of 1e-6.
 */
using System;

namespace C1.iOS.Core
{
    internal static class FloatEx
    {
        const float Epsilon = 1e-06f;
        internal static bool ApproximateEquals(this float src, float dest)
        {
            return Math.Abs(src - dest) <= Epsilon;
        }
    }
}
