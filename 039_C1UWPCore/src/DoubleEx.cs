// Joined from the WPF core's DoubleEx (507_C1WPFCore): the member the UWP core calls.
using System;

namespace C1.UWP.Core
{
    internal static class DoubleEx
    {
        internal static bool IsFinite(this double value)
        {
            return !Double.IsNaN(value) && !Double.IsInfinity(value);
        }
    }
}
