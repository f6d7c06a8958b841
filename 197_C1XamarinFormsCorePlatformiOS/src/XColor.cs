using System;
using System.Collections.Generic;
using UIKit;
using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the Color and the Fill.
	/// </summary>
	static class XColor
	{
		/// <summary>
		/// Converts a Xamarin.Forms.Color to UIKit.UIColor.
		/// </summary>
		/// <param name="color">A Xamarin.Forms.Color.</param>
		/// <param name="defaultColor">The color <see cref="global::Xamarin.Forms.Color.Default"/> will be converted to.</param>
		/// <returns>A UIKit.UIColor.</returns>
		public static UIColor ToNative(this XForms.Color color, UIColor defaultColor = null)
		{
			// Default is checked first so it never reaches the ARGB conversion; defaultColor may
			// be null, so the result can be null.
			if (color == XForms.Color.Default)
				return defaultColor;
            // Theme sentinel colours are matched by value and become the native theme colours; an
            // ordinary colour equal to a sentinel would be mapped too.
            if (color == ThemeEx.BackgroundColor)
                return C1.iOS.Core.ColorEx.ThemeBackgroundColor;
            if (color == ThemeEx.ForegroundColor)
                return C1.iOS.Core.ColorEx.ThemeForegroundColor;
			if (color == ThemeEx.HeaderBackgroundColor)
				return C1.iOS.Core.ColorEx.ThemeHeaderBackgroundColor;
			if (color == ThemeEx.HeaderForegroundColor)
				return C1.iOS.Core.ColorEx.ThemeHeaderForegroundColor;
			if (color == ThemeEx.EditorBackgroundColor)
				return C1.iOS.Core.ColorEx.ThemeEditorBackgroundColor;
			if (color == ThemeEx.EditorForegroundColor)
				return C1.iOS.Core.ColorEx.ThemeEditorForegroundColor;
			if (color == ThemeEx.AccentBackground)
				return C1.iOS.Core.ColorEx.AccentBackground;
			if (color == ThemeEx.AccentForeground)
				return C1.iOS.Core.ColorEx.AccentForeground;
			if (color == ThemeEx.BorderColor)
				return C1.iOS.Core.ColorEx.ThemeBorderColor;
			// Components in 0..1 become bytes by truncation, e.g. 0.5 * 255 = 127.5 -> 127, so a
			// round trip may lose one step.
			return C1.iOS.Core.ColorEx.FromARGB(DoubleToByte(color.A), DoubleToByte(color.R), DoubleToByte(color.G), DoubleToByte(color.B));
		}

		/// <summary>
		/// Converts a UIKit.UIColor to Xamarin.Forms.Color.
		/// </summary>
		/// <param name="color">An UIKit.UIColor.</param>
		/// <returns>A Xamarin.Forms.Color.</returns>
		public static XForms.Color FromNative(this UIColor color)
		{
			// A null native colour maps back to Default, the inverse of the Default handling in
			// ToNative.
			if (color == null)
				return XForms.Color.Default;
			nfloat r, g, b, a;
			color.GetRGBA(out r, out g, out b, out a);
			return ColorEx.FromARGB(DoubleToByte(a), DoubleToByte(r), DoubleToByte(g), DoubleToByte(b));
		}

		/// <summary>
		/// Converts the list of a Xamarin.Forms.Color to the list of UIKit.UIColor.
		/// </summary>
		/// <param name="colorList">List of a Xamarin.Forms.Color.</param>
		/// <returns>List of a UIKit.UIColor.</returns>
		public static IList<UIColor> ToNative(this IList<XForms.Color> colorList)
		{
			// A null list gives null, an empty list gives an empty list, and Default entries
			// become null elements.
			if (colorList == null)
				return null;
			IList<UIColor> result = new List<UIColor>();
			foreach (var color in colorList)
			{
				var uiColor = color.ToNative();
				result.Add(uiColor);
			}
			return result;
		}

		/// <summary>
		/// Truncates instead of rounding; only 1.0 reaches 255.
		/// </summary>
		static byte DoubleToByte(double component)
		{
			return (byte)(component * byte.MaxValue);
		}
	}
}
