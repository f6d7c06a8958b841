/*
 * Maps the Forms linear gauge direction to the native enum, one case per member. The bullet graph
 * renderer uses it when binding its Direction property.
 */
using AX = C1.Android.Gauge;
using XF = C1.Xamarin.Forms.Gauge;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    internal static class C1LinearGaugeDirectionExtensions
    {
        public static AX.LinearGaugeDirection ToNative(this XF.LinearGaugeDirection direction)
        {
            // Values with no matching case map to Left, not Right.
            AX.LinearGaugeDirection result = AX.LinearGaugeDirection.Left;
            // Each of the four cases copies the native member of the same name, so a direction
            // added to the Forms enum needs its own case here or it falls back to Left.
            switch (direction)
            {
                case XF.LinearGaugeDirection.Right:
                    result = AX.LinearGaugeDirection.Right;
                    break;
                case XF.LinearGaugeDirection.Up:
                    result = AX.LinearGaugeDirection.Up;
                    break;
                case XF.LinearGaugeDirection.Left:
                    result = AX.LinearGaugeDirection.Left;
                    break;
                case XF.LinearGaugeDirection.Down:
                    result = AX.LinearGaugeDirection.Down;
                    break;
            }
            return result;
        }
    }
}
