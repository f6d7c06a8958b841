using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    using LineBreakModeEx = global::C1.Android.Core.LineBreakModeEx;

    // Extensions for converting line break types from Xamarin.Forms to native Android.
    internal static class XLineBreakMode
    {
        /// <summary>
        /// Character and word wrap both become WordWrap, and all three truncation modes become a
        /// single TailTruncation, so where the text is cut is lost.
        /// </summary>
        public static LineBreakModeEx ToNative(this global::Xamarin.Forms.LineBreakMode lineBreakMode)
        {
            switch (lineBreakMode)
            {
                case global::Xamarin.Forms.LineBreakMode.NoWrap:
                    return LineBreakModeEx.NoWrap;
                case global::Xamarin.Forms.LineBreakMode.CharacterWrap:
                case global::Xamarin.Forms.LineBreakMode.WordWrap:
                    return LineBreakModeEx.WordWrap;
                case global::Xamarin.Forms.LineBreakMode.HeadTruncation:
                case global::Xamarin.Forms.LineBreakMode.MiddleTruncation:
                case global::Xamarin.Forms.LineBreakMode.TailTruncation:
                    return LineBreakModeEx.TailTruncation;
                // Values not listed above are treated as no wrap.
                default:
                    return LineBreakModeEx.NoWrap;
            }
        }
    }
}
