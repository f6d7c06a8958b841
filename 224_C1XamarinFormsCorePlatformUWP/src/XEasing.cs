/*
 * Wraps the easing function of a Forms C1Easing in a new UWP-core C1Easing.
 */
using C1.UWP.Core;
using XD = Xamarin.Forms;


namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XEasing
  {
    public static C1.UWP.Core.C1Easing ToNative(this C1Easing easing)
    {
      return new C1.UWP.Core.C1Easing(easing.GetEasingFunction());
    }
  }
}
