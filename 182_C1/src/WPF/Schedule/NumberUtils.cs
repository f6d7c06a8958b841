/*
 * NaN marks a double as not specified; NaN and both infinities count as unspecified.
 */
namespace C1.WPF.Schedule
{
    internal static class NumberUtils
    {
        public const double NotSpecifiedDouble = double.NaN;

        public static bool IsSpecifiedDouble(double d)
        {
            return !double.IsNaN(d) && !double.IsInfinity(d);
        }
    }
}
