/*
 * Picks a UIKit system font at the standard label size to match a Xamarin.Forms font attribute
 * value.
 */
using UIKit;
using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the FontAttributes.
	/// </summary>
	static class XFontAttributes
	{
		public static UIFont ToNative(this XForms.FontAttributes fontAttributes)
		{
			// Only the exact Bold or Italic values match, so None and the combined Bold|Italic
			// flag both get the regular font.
			switch (fontAttributes)
			{
				case XForms.FontAttributes.Bold:
					return UIFont.BoldSystemFontOfSize(UIFont.LabelFontSize);
				case XForms.FontAttributes.Italic:
					return UIFont.ItalicSystemFontOfSize(UIFont.LabelFontSize);
				default:
					return UIFont.SystemFontOfSize(UIFont.LabelFontSize);
			}
		}

	}
}
