using NEasing = C1.Android.Core.C1Easing;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
    // Extensions for converting easing types from Xamarin.Forms to native Android.
    internal static class XEasing
    {
        /// <summary>
        /// Wraps the shared easing's function in the native easing type.
        /// </summary>
        public static NEasing ToNative(this C1Easing easing)
        {
            return new NEasing(easing.GetEasingFunction());
        }
    }
}
