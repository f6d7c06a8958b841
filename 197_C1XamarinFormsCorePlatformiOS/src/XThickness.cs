/*
 * Converts between a Xamarin.Forms Thickness and UIKit edge insets. Both directions pass the sides
 * in left, top, right, bottom order, and the native value is built through
 * C1.iOS.Core.ThicknessEx.
 */
using C1.iOS.Core;
using UIKit;

using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the Thickness.
	/// </summary>
	static class XThickness
	{
		public static UIEdgeInsets ToNative(this XForms.Thickness thickness)
		{
			return C1.iOS.Core.ThicknessEx.Create(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}

		public static XForms.Thickness FromNative(this UIEdgeInsets thickness)
		{
			return new XForms.Thickness(thickness.Left, thickness.Top, thickness.Right, thickness.Bottom);
		}
	}
}
