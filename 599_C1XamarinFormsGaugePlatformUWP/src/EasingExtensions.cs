/*
 * Converts a Xamarin.Forms easing into the UWP easing type by wrapping it in an adapter whose Ease
 * passes each input to the wrapped easing and casts the result to float.
 */
namespace C1.Xamarin.Forms.Gauge.Platform.UWP
{
    static class EasingExtensions
    {
        public static C1.UWP.Core.C1Easing ToNative(this C1.Xamarin.Forms.Core.C1Easing easing)
        {
            // Each call builds a new adapter.
            return new AndroidEasing(easing);
        }

        class AndroidEasing : C1.UWP.Core.C1Easing
        {
            C1.Xamarin.Forms.Core.C1Easing _easing;

            public AndroidEasing(C1.Xamarin.Forms.Core.C1Easing easing)
            {
                _easing = easing;
            }

            public float Ease(float input)
            {
                return (float)_easing.Ease(input);
            }
        }
    }
}
