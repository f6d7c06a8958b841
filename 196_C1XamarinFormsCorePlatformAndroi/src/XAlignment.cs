/*
 * Maps Forms layout alignments to native gravity values, with a separate method for each axis. The
 * LayoutOptions overloads keep only the Alignment part and pass it on, so the Expands flag has no
 * effect. Start becomes Top or Left, End becomes Bottom or Right, and Fill becomes Stretch.
 */
using NGravityFlags = Android.Views.GravityFlags;
using NHorizontalAlignmentEx = C1.Android.Core.HorizontalAlignmentEx;
using NVerticalAlignmentEx = C1.Android.Core.VerticalAlignmentEx;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting alignment types from Xamarin.Forms to native Android.
    internal static class XAlignment
    {
        /// <summary>
        /// Only options.Alignment is read; expanding and non-expanding options give the same
        /// gravity.
        /// </summary>
        public static NGravityFlags ToNativeVertical(this global::Xamarin.Forms.LayoutOptions options)
        {
            return options.Alignment.ToNativeVertical();
        }

        public static NGravityFlags ToNativeVertical(this global::Xamarin.Forms.LayoutAlignment alignment)
        {
            switch (alignment)
            {
                case global::Xamarin.Forms.LayoutAlignment.Center:
                    return NVerticalAlignmentEx.Center;
                case global::Xamarin.Forms.LayoutAlignment.End:
                    return NVerticalAlignmentEx.Bottom;
                case global::Xamarin.Forms.LayoutAlignment.Fill:
                    return NVerticalAlignmentEx.Stretch;
                // An unrecognized alignment value falls through to the Start branch and becomes
                // Top.
                default:
                case global::Xamarin.Forms.LayoutAlignment.Start:
                    return NVerticalAlignmentEx.Top;
            }
        }

        public static NGravityFlags ToNativeHorizontal(this global::Xamarin.Forms.LayoutOptions options)
        {
            return options.Alignment.ToNativeHorizontal();
        }

        /// <summary>
        /// End becomes Right on this axis whatever the text direction; nothing here reads layout
        /// direction.
        /// </summary>
        public static NGravityFlags ToNativeHorizontal(this global::Xamarin.Forms.LayoutAlignment alignment)
        {
            switch (alignment)
            {
                case global::Xamarin.Forms.LayoutAlignment.Center:
                    return NHorizontalAlignmentEx.Center;
                case global::Xamarin.Forms.LayoutAlignment.End:
                    return NHorizontalAlignmentEx.Right;
                case global::Xamarin.Forms.LayoutAlignment.Fill:
                    return NHorizontalAlignmentEx.Stretch;
                // As on the vertical axis, an unrecognized value shares Start's branch and becomes
                // Left.
                default:
                case global::Xamarin.Forms.LayoutAlignment.Start:
                    return NHorizontalAlignmentEx.Left;
            }
        }
    }
}
