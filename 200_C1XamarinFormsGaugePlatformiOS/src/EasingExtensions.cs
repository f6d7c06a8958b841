/*
 * Wraps a cross-platform C1Easing in the iOS core easing type, so each native Ease call forwards
 * to it.
 */
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Gauge.Platform.iOS
{
  internal static class EasingExtensions
  {
    public static C1.iOS.Core.C1Easing ToNative(this C1Easing easing)
    {
      return new AndroidEasing(easing);
    }

    private class AndroidEasing : C1.iOS.Core.C1Easing
    {
      C1Easing _easing;

      public AndroidEasing(C1.Xamarin.Forms.Core.C1Easing easing)
      {
        _easing = easing;
      }

      public float Ease(float input)
      {
        // Widens the float input to double for the wrapped easing, then narrows its result back to
        // float.
        return (float)_easing.Ease((double)input);
      }
    }
  }
}
