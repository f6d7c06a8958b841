/*
 * Tells whether a linear gauge direction runs horizontally, meaning Left or Right.
 */
namespace C1.UWP.Gauge
{
    internal static class LinearGaugeDirectionEx
    {
        public static bool IsHorizontal(this LinearGaugeDirection direction)
        {
            return direction == LinearGaugeDirection.Left || direction == LinearGaugeDirection.Right;
        }
    }
}
