/*
 * Converts corner radii between Forms and the native C1 type. ToNative scales each corner from
 * dips to pixels, and FromNative scales back, reducing each native corner's horizontal and
 * vertical radii to the larger of the two. The overloads without a Context use
 * Application.Context.
 */
using Android.App;
using Android.Content;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    internal static class XCornerRadius
    {
        public static C1.Android.Core.C1CornerRadius ToNative(this global::Xamarin.Forms.CornerRadius cornerRadius)
        {
            return ToNative(cornerRadius, Application.Context);
        }

        public static C1.Android.Core.C1CornerRadius ToNative(this global::Xamarin.Forms.CornerRadius cornerRadius, Context context)
        {
            // Example: at a display density of 2, a Forms TopLeft of 4 becomes 8 pixels before the
            // cast to C1CornerValue. The native constructor receives the corners in the order
            // top-left, top-right, bottom-right, bottom-left.
            return new C1.Android.Core.C1CornerRadius((C1.Android.Core.C1CornerValue)context.ConvertDipsToPixels((float)cornerRadius.TopLeft),
                                                  (C1.Android.Core.C1CornerValue)context.ConvertDipsToPixels((float)cornerRadius.TopRight),
                                                  (C1.Android.Core.C1CornerValue)context.ConvertDipsToPixels((float)cornerRadius.BottomRight),
                                                  (C1.Android.Core.C1CornerValue)context.ConvertDipsToPixels((float)cornerRadius.BottomLeft));
        }

        public static global::Xamarin.Forms.CornerRadius FromNative(this C1.Android.Core.C1CornerRadius cornerRadius)
        {
            return FromNative(cornerRadius, Application.Context);
        }

        public static global::Xamarin.Forms.CornerRadius FromNative(this C1.Android.Core.C1CornerRadius cornerRadius, Context context)
        {
            // Loses detail for elliptical corners: a corner of 8 pixels horizontally and 6
            // vertically becomes 8 pixels, which is 4 dips at density 2. The arguments follow the
            // Forms order top-left, top-right, bottom-left, bottom-right.
            return new global::Xamarin.Forms.CornerRadius(
                context.ConvertPixelsToDips((float)C1.Android.Core.MathEx.Max(cornerRadius.TopLeft.Horizontal, cornerRadius.TopLeft.Vertical)),
                context.ConvertPixelsToDips((float)C1.Android.Core.MathEx.Max(cornerRadius.TopRight.Horizontal, cornerRadius.TopRight.Vertical)),
                context.ConvertPixelsToDips((float)C1.Android.Core.MathEx.Max(cornerRadius.BottomLeft.Horizontal, cornerRadius.BottomLeft.Vertical)),
                context.ConvertPixelsToDips((float)C1.Android.Core.MathEx.Max(cornerRadius.BottomRight.Horizontal, cornerRadius.BottomRight.Vertical))
            );
        }
    }
}
