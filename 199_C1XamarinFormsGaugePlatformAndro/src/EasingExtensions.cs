/*
 * Wraps a Forms easing in an Android easing, so each Android Ease call forwards its input to the
 * wrapped easing.
 */
using C1.Xamarin.Forms.Core;

namespace C1.Xamarin.Forms.Gauge.Platform.Android
{
	internal static class EasingExtensions
	{
		public static C1.Android.Core.C1Easing ToNative(this C1.Xamarin.Forms.Core.C1Easing easing)
		{
			return new AndroidEasing(easing);
		}

		class AndroidEasing : C1.Android.Core.C1Easing
		{
			private Core.C1Easing _easing;

			public AndroidEasing(Core.C1Easing easing)
			{
				_easing = easing;
			}

			public float Ease(float input)
			{
				// The cast converts the wrapped result to float.
				return (float)_easing.Ease(input);
			}
		}
	}
}
