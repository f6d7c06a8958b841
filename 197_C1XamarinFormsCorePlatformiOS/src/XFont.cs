using UIKit;
using C1.iOS.Core;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the font.
	/// </summary>
	static class XFont
	{
		/// <summary>
		/// Passes getters rather than values, so the native font reflects later changes to the
		/// shared font.
		/// </summary>
		public static C1.iOS.Core.C1Font ToNative(this C1Font font)
		{
			return C1.iOS.Core.C1Font.Create(() => font.FontSize, () => font.FontFamily, () => font.IsBold, () => font.IsItalic);
		}
	}
}
