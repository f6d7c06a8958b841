/*
 * Maps Forms text alignment to Android view text alignment. Start and End become TextStart and
 * TextEnd, which follow the text direction; Center stays Center. Any other value becomes
 * TextStart.
 */
using NTextAlignment = Android.Views.TextAlignment;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    internal static class XTextAlignment
    {
        internal static NTextAlignment ToNative(this global::Xamarin.Forms.TextAlignment textAlignment)
        {
            switch (textAlignment)
            {
                case global::Xamarin.Forms.TextAlignment.Start:
                    return NTextAlignment.TextStart;
                case global::Xamarin.Forms.TextAlignment.Center:
                    return NTextAlignment.Center;
                case global::Xamarin.Forms.TextAlignment.End:
                    return NTextAlignment.TextEnd;
                default:
                    return NTextAlignment.TextStart;
            }
        }
    }
}
