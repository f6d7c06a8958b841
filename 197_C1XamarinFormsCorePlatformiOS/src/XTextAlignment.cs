using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the TextAlignment.
	/// </summary>
	static class XTextAlignment
	{
		/// <summary>
		/// Converts a Xamarin.Forms.TextAlignment to UIKit.UITextAlignment.
		/// </summary>
		/// <param name="textAlignment">A Xamarin.Forms.TextAlignment.</param>
		/// <returns>A UIKit.UITextAlignment.</returns>
		internal static UIKit.UITextAlignment ToNative(this XForms.TextAlignment textAlignment)
		{
			// Start and End map to fixed Left and Right, regardless of layout direction.
			switch (textAlignment)
			{
				case XForms.TextAlignment.Start:
					return UIKit.UITextAlignment.Left;
				case XForms.TextAlignment.Center:
					return UIKit.UITextAlignment.Center;
				case XForms.TextAlignment.End:
					return UIKit.UITextAlignment.Right;
				default:
					return UIKit.UITextAlignment.Left;
			}
		}
	}
}
