/*
 * Lets gauge code convert a Forms C1Font to the native Android font by delegating to the core
 * XFont converter.
 */
using XF = C1.Xamarin.Forms.Core;
using DroidCore = C1.Android.Core;
using XFCorePlatformAndroid = C1.Xamarin.Forms.Core.Platform.Android;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    internal static class C1FontExtensions
    {
        public static DroidCore.C1Font ToPlatform(this XF.C1Font font)
        {
            return XFCorePlatformAndroid.XFont.ToNative(font);
        }
    }
}
