/*
 * Converts rectangles between Xamarin.Forms and CoreGraphics in either direction, copying X, Y,
 * width and height as they are, with no unit conversion.
 */
using CoreGraphics;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the Rectangle.
	/// </summary>
	static class XRect
	{
		public static CGRect ToNative(this global::Xamarin.Forms.Rectangle rect)
		{
			return new CGRect(rect.X, rect.Y, rect.Width, rect.Height);
		}

		public static global::Xamarin.Forms.Rectangle FromNative(this CGRect rect)
		{
			return new global::Xamarin.Forms.Rectangle(rect.X, rect.Y, rect.Width, rect.Height);
		}
	}
}
