using System;
using Foundation;
using UIKit;

namespace C1.iOS.Core
{
	public static class ColorEx
	{
		internal static UIColor Transparent = UIColor.Clear;
		/// <summary>
		/// Null stands for "default colour", and IsDefaultColor tests exactly for null.
		/// </summary>
		internal static UIColor Default = null;

		public static bool IsDefaultColor(UIColor color) => color == null;

		/// <summary>
		/// Each theme colour is computed once, on first read, and cached for the lifetime of the
		/// process.
		/// </summary>
		private static Lazy<bool> _isDarkTheme = new Lazy<bool>(GetIsDarkTheme);
		public static bool IsDarkTheme => _isDarkTheme.Value;

		private static Lazy<UIColor> _themeBackgroundColor = new Lazy<UIColor>(GetThemeBackgroundColor);
		public static UIColor ThemeBackgroundColor => _themeBackgroundColor.Value;

		private static Lazy<UIColor> _themeForegroundColor = new Lazy<UIColor>(GetThemeForegroundColor);
		public static UIColor ThemeForegroundColor => _themeForegroundColor.Value;

		private static Lazy<UIColor> _accentBackgroundColor = new Lazy<UIColor>(GetAccentBackgroundColor);
		public static UIColor AccentBackground => _accentBackgroundColor.Value;

		private static Lazy<UIColor> _accentForegroundColor = new Lazy<UIColor>(GetAccentForegroundColor);
		public static UIColor AccentForeground => _accentForegroundColor.Value;

		private static Lazy<UIColor> _themeEditorBackgroundColor = new Lazy<UIColor>(GetThemeEditorBackgroundColor);
		public static UIColor ThemeEditorBackgroundColor => _themeEditorBackgroundColor.Value;

		private static Lazy<UIColor> _themeEditorForegroundColor = new Lazy<UIColor>(GetThemeEditorForegroundColor);
		public static UIColor ThemeEditorForegroundColor => _themeEditorForegroundColor.Value;

		private static Lazy<UIColor> _themeHeaderBackgroundColor = new Lazy<UIColor>(GetThemeHeaderBackgroundColor);
		public static UIColor ThemeHeaderBackgroundColor => _themeHeaderBackgroundColor.Value;

		private static Lazy<UIColor> _themeHeaderForegroundColor = new Lazy<UIColor>(GetThemeHeaderForegroundColor);
		public static UIColor ThemeHeaderForegroundColor => _themeHeaderForegroundColor.Value;

		private static Lazy<UIColor> _themeBorderColor = new Lazy<UIColor>(GetThemeBorderColor);
		public static UIColor ThemeBorderColor => _themeBorderColor.Value;

		/// <summary>
		/// Arguments arrive in ARGB order, but FromRGBA takes alpha last; all components are 0-255.
		/// </summary>
		public static UIColor FromARGB(byte a, byte r, byte g, byte b)
		{
			return UIColor.FromRGBA(r, g, b, a);
		}

		public static UIColor WithAlpha(this UIColor color, byte a)
		{
			nfloat r, g, b, a2;
			color.GetRGBA(out r, out g, out b, out a2);

			// GetRGBA yields 0-1 floats. Scaling by 255 and casting truncates, so 0.5 becomes 127.
			// The original alpha is discarded and replaced by a.
			return FromARGB(a, (byte)(r * 255), (byte)(g * 255), (byte)(b * 255));
		}

		internal static UIColor FromArgb(this int clr) {
			// On a little-endian device the bytes of 0xAARRGGBB come out as B, G, R, A, hence the
			// index order.
			var bytes = BitConverter.GetBytes(clr);
			return UIColor.FromRGBA(bytes[2], bytes[1], bytes[0], bytes[3]);
		}
		internal static int ToArgb(this UIColor clr) {
			nfloat red, green, blue, alpha;
			clr.GetRGBA(out red, out green, out blue, out alpha);
			// Packs the colour as 0xAARRGGBB, the inverse of FromArgb. For example, opaque red
			// gives 0xFFFF0000, which is -65536 as an int.
			return (int)(alpha * 255) << 24 | (int)(red * 255) << 16 | (int)(green * 255) << 8 | (int)(blue * 255);
		}

		private static bool GetIsDarkTheme()
		{
			return false;

		}

		private static UIColor GetThemeBackgroundColor() {
			return UIColor.White;
		}

		private static UIColor GetThemeForegroundColor() {
			return UIColor.Black;
		}

		private static UIColor GetAccentBackgroundColor() {
			// Read once, from the normal-state title colour of a newly created system-type button.
			var c = new UIButton(UIButtonType.System);
			return c.TitleColor(UIControlState.Normal);
		}

		private static UIColor GetAccentForegroundColor() {
			return UIColor.White;
		}

		private static UIColor GetThemeEditorBackgroundColor() {
			return GetThemeBackgroundColor();
		}

		private static UIColor GetThemeEditorForegroundColor() {
			return GetThemeForegroundColor();
		}

		private static UIColor GetThemeHeaderBackgroundColor() {
			// Header and border greys switch to darker values when IsDarkTheme is true.
			return IsDarkTheme ? FromARGB(255, 93, 93, 93) : FromARGB(255, 232, 232, 232);
		}

		private static UIColor GetThemeHeaderForegroundColor() {
			return GetThemeForegroundColor();
		}

		private static UIColor GetThemeBorderColor() {
			return IsDarkTheme ? FromARGB(255, 71, 71, 71) : FromARGB(255, 203, 203, 203);
		}
		/**
		 * Converts an RGB color value to HSV. Conversion formula
		 * adapted from http://en.wikipedia.org/wiki/HSL_and_HSV.
		 * Assumes r, g, and b are contained in the set [0, 1] and
		 * returns h in degrees [0, 360) (or -1 for black),
		 * s and v in the set [0, 1].
		 *
		 * @param   Number  r       The red color value
		 * @param   Number  g       The green color value
		 * @param   Number  b       The blue color value
		 */
		public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
		{
			float min, max, delta;

			min = Math.Min(r, Math.Min(g, b));
			max = Math.Max(r, Math.Max(g, b));
			v = max;

			delta = max - min;

			if (max != 0)
				s = delta / max;
			else
			{
				// r = g = b = 0
				s = 0;
				h = -1;
				return;
			}

			if (delta == 0)
				h = 0;
			else if (r == max)
				h = (g - b) / delta;
			else if (g == max)
				h = 2 + (b - r) / delta;
			else
				h = 4 + (r - g) / delta;

			// The sector offsets 0, 2 and 4 times 60 put red at 0, green at 120 and blue at 240
			// degrees; pure green (0,1,0) gives 120.
			h *= 60;

			// The red sector can go negative and wraps around: r=1, g=0, b=0.5 gives -30, which
			// becomes 330.
			if (h < 0)
				h += 360;
		}

		/**
		 * Converts an HSV color value to RGB. Conversion formula
		 * adapted from http://en.wikipedia.org/wiki/HSL_and_HSV.
		 * Assumes h is in degrees [0, 360), s and v are contained
		 * in the set [0, 1], and returns r, g, and b in the set [0, 1].
		 *
		 * @param   Number  h       The hue
		 * @param   Number  s       The saturation
		 * @param   Number  v       The value
		 */
		public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
		{
			if (s == 0)
			{
				// achromatic (grey)
				r = g = b = v;
				return;
			}


			// For example, h=200 gives 3.33, so i=3 and f=0.33.
			h /= 60;            // sector 0 to 5
			int i = (int)Math.Floor(h);
			float f = h - i;     // fractional part of h
			float p = v * (1 - s);
			float q = v * (1 - s * f);
			float t = v * (1 - s * (1 - f));

			switch (i)
			{
				case 0:
					r = v;
					g = t;
					b = p;
					break;
				case 1:
					r = q;
					g = v;
					b = p;
					break;
				case 2:
					r = p;
					g = v;
					b = t;
					break;
				case 3:
					r = p;
					g = q;
					b = v;
					break;
				case 4:
					r = t;
					g = p;
					b = v;
					break;
				// Covers sector 5 (300 to 360 degrees) and any i outside 0-4, such as 6 for h=360
				// or -1 for a negative h.
				default:
					r = v;
					g = p;
					b = q;
					break;
			}
		}
		/// <summary>
		/// Accepts an int already in ARGB form or a UIColor; anything else, null included, yields
		/// 0.
		/// </summary>
		public static int GetIntColor(object color) {
			int argb = 0;
			if (color is int) {
				argb = (int)color;
			} else if (color is UIColor) {
				argb = (color as UIColor).ToArgb();
			}

			return argb;
		}
	}
}
