/*
 * Maps the Forms gauge show-text setting to the native enum member with the same name.
 */
using AX = C1.Android.Gauge;
using XF = C1.Xamarin.Forms.Gauge;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    internal static class C1GaugeShowTextExtensions
    {
        public static AX.GaugeShowText ToNative(this XF.GaugeShowText showText)
        {
            // Starting from None means any value no case matches, such as an undefined integer
            // cast to the enum, shows no text.
            AX.GaugeShowText result = AX.GaugeShowText.None;
            switch (showText)
            {
                case XF.GaugeShowText.All:
                    result = AX.GaugeShowText.All;
                    break;
                case XF.GaugeShowText.None:
                    result = AX.GaugeShowText.None;
                    break;
                case XF.GaugeShowText.Value:
                    result = AX.GaugeShowText.Value;
                    break;
                case XF.GaugeShowText.MinMax:
                    result = AX.GaugeShowText.MinMax;
                    break;
            }
            return result;
        }
    }
}
