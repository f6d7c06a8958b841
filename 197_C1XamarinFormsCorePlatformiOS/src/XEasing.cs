using C1.iOS.Core;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
    /// <summary>
    /// Extended methods for the easing.
    /// </summary>
    static class XEasing
    {
		/// <summary>
		/// Converts a Xamarin.Forms.Core.Easing to C1.iOS.Core.Easing.
		/// </summary>
		/// <param name="easing">A Xamarin.Forms.Core.Easing.</param>
		/// <returns>A C1.iOS.Core.Easing.</returns>
		public static C1.iOS.Core.C1Easing ToNative(this C1Easing easing)
		{
			// Wraps the shared easing function itself, so the native easing calls the same
			// delegate instead of a copy of its values.
			return new C1.iOS.Core.C1Easing(easing.GetEasingFunction());
		}
	}
}
