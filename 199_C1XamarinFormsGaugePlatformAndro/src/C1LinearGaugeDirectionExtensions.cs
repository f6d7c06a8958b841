using AX = C1.Android.Gauge;
using XF = C1.Xamarin.Forms.Gauge;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    internal static class C1LinearGaugeDirectionExtensions
    {
        public static AX.LinearGaugeDirection ToNative(this XF.LinearGaugeDirection direction)
        {
            // Values with no matching case map to RightToLeft, not LeftToRight.
            AX.LinearGaugeDirection result = AX.LinearGaugeDirection.RightToLeft;
            switch (direction)
            {
                case XF.LinearGaugeDirection.LeftToRight:
                    result = AX.LinearGaugeDirection.LeftToRight;
                    break;
                case XF.LinearGaugeDirection.BottomToTop:
                    result = AX.LinearGaugeDirection.BottomToTop;
                    break;
                case XF.LinearGaugeDirection.RightToLeft:
                    result = AX.LinearGaugeDirection.RightToLeft;
                    break;
                case XF.LinearGaugeDirection.TopToBottom:
                    result = AX.LinearGaugeDirection.TopToBottom;
                    break;
            }
            return result;
        }
    }
}
