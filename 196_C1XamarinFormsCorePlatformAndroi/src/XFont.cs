/*
 * Converts fonts in both directions. Rather than passing values, it passes getter lambdas that
 * read size, family, bold and italic from the source font whenever they are called.
 */
using NFont = C1.Android.Core.C1Font;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting font types from Xamarin.Forms to native Android.
    internal static class XFont
    {
        public static NFont ToNative(this C1Font font)
        {
            return NFont.Create(() => { return font.FontSize; }, () => { return font.FontFamily; }, () => { return font.IsBold; }, () => { return font.IsItalic; });
        }

        public static C1Font FromNative(this NFont font)
        {
            return C1Font.Create(() => { return font.FontSize; }, () => { return font.FontFamily; }, () => { return font.IsBold; }, () => { return font.IsItalic; });
        }
    }
}
