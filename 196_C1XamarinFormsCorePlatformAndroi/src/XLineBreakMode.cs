using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting line break types from Xamarin.Forms to native Android.
    internal static class XLineBreakMode
    {
        /// <summary>
        /// Character and word wrap both become plain Wrap, and all three truncation modes become a
        /// single Ellipsize, so where the text is cut is lost.
        /// </summary>
        public static LineBreakModeEx ToNative(this global::Xamarin.Forms.LineBreakMode lineBreakMode)
        {
            switch (lineBreakMode)
            {
                case global::Xamarin.Forms.LineBreakMode.NoWrap:
                    return LineBreakModeEx.NoWrap;
                case global::Xamarin.Forms.LineBreakMode.CharacterWrap:
                case global::Xamarin.Forms.LineBreakMode.WordWrap:
                    return LineBreakModeEx.Wrap;
                case global::Xamarin.Forms.LineBreakMode.HeadTruncation:
                case global::Xamarin.Forms.LineBreakMode.MiddleTruncation:
                case global::Xamarin.Forms.LineBreakMode.TailTruncation:
                    return LineBreakModeEx.Ellipsize;
                // Values not listed above are treated as no wrap.
                default:
                    return LineBreakModeEx.NoWrap;
            }
        }
    }
}
