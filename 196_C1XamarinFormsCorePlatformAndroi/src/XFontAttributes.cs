/*
 * Maps Forms font attributes to an Android typeface style.
 */
using NTypefaceStyle = Android.Graphics.TypefaceStyle;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting font attribute types from Xamarin.Forms to native Android.
    internal static class XFontAttributes
    {
        public static NTypefaceStyle ToNative(this global::Xamarin.Forms.FontAttributes fontAttributes)
        {
            switch (fontAttributes)
            {
                // Any value that no case matches shares the None branch and becomes Normal.
                default:
                case global::Xamarin.Forms.FontAttributes.None:
                    return NTypefaceStyle.Normal;
                case global::Xamarin.Forms.FontAttributes.Bold:
                    return NTypefaceStyle.Bold;
                case global::Xamarin.Forms.FontAttributes.Italic:
                    return NTypefaceStyle.Italic;
            }
        }
    }
}
