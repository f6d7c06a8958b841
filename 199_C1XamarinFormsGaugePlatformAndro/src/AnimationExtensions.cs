/*
 * Converts a Forms animation into a native Android animation and keeps it in step afterward.
 * ToNative creates a blank native animation and fills it by calling AnimationPropertyChanged with
 * a null name, which copies every property. Later calls with one property name copy just that
 * property.
 */
using AXF = C1.Android.Core;
using XF = C1.Xamarin.Forms.Core;
using XF_Native = C1.Xamarin.Forms.Core.Platform.Android;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
    internal static class AnimationExtensions
    {
        public static AXF.C1Animation ToNative(this XF.C1Animation animation)
        {
            var result = new AXF.C1Animation();
            AnimationPropertyChanged(result, animation, null);
            return result;
        }

        /// <summary>
        /// Property names other than the three checked here leave the native animation unchanged.
        /// </summary>
        public static void AnimationPropertyChanged(this AXF.C1Animation nativeAnimation, XF.C1Animation animation, string propertyName)
        {
            if (propertyName == null || propertyName == "StartDelay")
            {
                nativeAnimation.StartDelay = animation.StartDelay;
            }
            if (propertyName == null || propertyName == "Duration")
            {
                nativeAnimation.Duration = animation.Duration;
            }
            if (propertyName == null || propertyName == "Easing")
            {
                nativeAnimation.Easing = XF_Native.XEasing.ToNative(animation.Easing);
            }
        }
    }
}
