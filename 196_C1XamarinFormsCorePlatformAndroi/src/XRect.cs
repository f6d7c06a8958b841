/*
 * Converts rectangles between Forms and native C1 types by copying position and size.
 */
namespace C1.Xamarin.Forms.Core.Platform.Android
{
	internal static class XRect
	{


		public static global::C1.Android.Core.C1Rect ToNative(this global::Xamarin.Forms.Rectangle rect)
		{

			// Any rectangle that Forms reports as empty maps to C1Rect.Empty and loses its X and
			// Y; FromNative has no such case.
			if (rect.IsEmpty)
			{
				return global::C1.Android.Core.C1Rect.Empty;
			}

			return new global::C1.Android.Core.C1Rect(
								rect.X,
								rect.Y,
								rect.Width,
								rect.Height
							);
		}



		public static global::Xamarin.Forms.Rectangle FromNative(this global::C1.Android.Core.C1Rect rect)
		{
			return new global::Xamarin.Forms.Rectangle(
				rect.X,
				rect.Y,
				rect.Width,
				rect.Height
			);
		}

	}
}
