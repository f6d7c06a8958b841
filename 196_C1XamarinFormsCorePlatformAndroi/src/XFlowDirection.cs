/*
 * Maps flow direction between Forms and the native C1 enum; the two explicit directions map one to
 * one, and any other value falls back to a default.
 */
namespace C1.Xamarin.Forms.Core.Platform.Android
{
    internal static class XFlowDirection
    {
        internal static C1.Android.Core.FlowDirection ToNative(this global::Xamarin.Forms.FlowDirection flowDirection, global::Android.Content.Context context)
        {
            switch (flowDirection)
            {
                case global::Xamarin.Forms.FlowDirection.LeftToRight:
                    return global::C1.Android.Core.FlowDirection.LeftToRight;
                case global::Xamarin.Forms.FlowDirection.RightToLeft:
                    return global::C1.Android.Core.FlowDirection.RightToLeft;
                // Any other Forms value, such as MatchParent, is resolved from the context's
                // layout direction: Rtl gives RightToLeft, and anything else gives LeftToRight.
                default:
                    return context.Resources.Configuration.LayoutDirection != global::Android.Views.LayoutDirection.Rtl ?
                        global::C1.Android.Core.FlowDirection.LeftToRight :
                        global::C1.Android.Core.FlowDirection.RightToLeft;
            }
        }


        public static global::Xamarin.Forms.FlowDirection FromNative(this C1.Android.Core.FlowDirection flowDirection)
        {
            switch (flowDirection)
            {
                case global::C1.Android.Core.FlowDirection.LeftToRight:
                    return global::Xamarin.Forms.FlowDirection.LeftToRight;
                case global::C1.Android.Core.FlowDirection.RightToLeft:
                    return global::Xamarin.Forms.FlowDirection.RightToLeft;
                // Native values other than the two directions become MatchParent. A ToNative then
                // FromNative round trip of MatchParent therefore returns an explicit direction,
                // not MatchParent.
                default:
                    return global::Xamarin.Forms.FlowDirection.MatchParent;
            }
        }
    }
}
