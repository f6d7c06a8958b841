/*
 * Converts points between Xamarin.Forms and CoreGraphics in both directions, copying X and Y
 * unchanged with no scaling.
 */
using CoreGraphics;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the Point.
	/// </summary>
	static class XPoint
	{
		public static CGPoint ToNative(this global::Xamarin.Forms.Point point)
		{
			return new CGPoint(point.X, point.Y);
		}

		public static global::Xamarin.Forms.Point FromNative(this CGPoint point)
		{
			return new global::Xamarin.Forms.Point(point.X, point.Y);
		}
	}
}
