// The colour helpers that the UWP chart's palette helper (038_C1UWPChart/src/PaletteHelper.cs, linked here) names in
// the UWP core's namespace; they hand on to the Xamarin.Forms core's ColorEx.
namespace C1.UWP.Core
{
    internal static class ColorEx
    {
        public static int GetIntColor(object color) => C1.Xamarin.Forms.Core.ColorEx.GetIntColor(color);

        public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v) =>
            C1.Xamarin.Forms.Core.ColorEx.RGBtoHSV(r, g, b, out h, out s, out v);

        public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v) =>
            C1.Xamarin.Forms.Core.ColorEx.HSVtoRGB(out r, out g, out b, h, s, v);
    }
}
