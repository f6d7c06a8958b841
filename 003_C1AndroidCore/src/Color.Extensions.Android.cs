using System;
using Android.Runtime;
using Java.Lang;

namespace C1.Android.Core
{
    internal static class ColorEx
    {
		internal static global::Android.Graphics.Color Transparent = global::Android.Graphics.Color.Transparent;
		/// <summary>
		/// Default is represented by null; IsDefaultColor and Cascade rely on this.
		/// </summary>
		internal static global::Android.Graphics.Color? Default = null;
		internal static global::Android.Graphics.Color LightGray = global::Android.Graphics.Color.LightGray;
		internal static global::Android.Graphics.Color DarkGray = global::Android.Graphics.Color.DarkGray;
		internal static global::Android.Graphics.Color White = global::Android.Graphics.Color.White;
		internal static global::Android.Graphics.Color Black = global::Android.Graphics.Color.Black;

		/// <summary>
		/// Return true if the color is Default.
		/// </summary>
		/// <returns>Whether the color is Default.</returns>
		/// <param name="color">Color.</param>
		public static bool IsDefaultColor(this global::Android.Graphics.Color? color)
		{
			return (color == null);
		}

        /// <summary>
        /// Get a cascaded color from the color getters. 
        /// Return the first non-Default color or return the Default color.
        /// </summary>
        /// <param name="colors">Color getters.</param>
        /// <returns>Cascaded color.</returns>
        internal static global::Android.Graphics.Color? Cascade(params Func<global::Android.Graphics.Color?>[] colors)
        {
            // Getters run in order, and the ones after the first non-null result are never called.
            foreach (var color in colors)
            {
                var value = color();
                if (!IsDefaultColor(value))
                {
                    return value;
                }
            }
            // If the list is empty or every getter returns null, the result is null.
            return Default;
        }

        /// <summary>
        /// Convert the ARGB set into a color.
        /// </summary>
        /// <param name="a">Alpha.</param>
        /// <param name="r">Red.</param>
        /// <param name="g">Green.</param>
        /// <param name="b">Blue.</param>
        public static global::Android.Graphics.Color FromARGB(byte a, byte r, byte g, byte b)
        {
            return global::Android.Graphics.Color.Argb(a, r, g, b);
		}

		/// <summary>
		/// Get ARGB components from the color.
		/// </summary>
		/// <param name="color">Color.</param>
		/// <param name="a">Alpha.</param>
		/// <param name="r">Red.</param>
		/// <param name="g">Green.</param>
		/// <param name="b">Blue.</param>
		public static void GetARGB(global::Android.Graphics.Color color, out byte a, out byte r, out byte g, out byte b)
		{
			a = color.A;
			r = color.R;
			g = color.G;
			b = color.B;
		}
  
		/// <summary>
		/// Replace color's alpha.
		/// </summary>
		/// <param name="color">Color.</param>
		/// <param name="a">Alpha.</param>
		/// <returns>A new color whose Alpha has been changed.</returns>
		public static global::Android.Graphics.Color WithAlpha(this global::Android.Graphics.Color? color, byte a)
		{
            // Precondition: color must not be Default (null); Value throws
            // InvalidOperationException otherwise.
            return color.Value.WithAlpha(a);
		}

		/// <summary>
		/// Replace color's alpha.
		/// </summary>
		/// <param name="color">Color.</param>
		/// <param name="a">Alpha.</param>
		/// <returns>A new color whose Alpha has been changed.</returns>
		public static global::Android.Graphics.Color WithAlpha(this global::Android.Graphics.Color color, byte a)
		{
			byte oldA, r, g, b;
			GetARGB(color, out oldA, out r, out g, out b);
			return FromARGB(a, r, g, b);
		}

		/// <summary>
		/// Convert the color into a 32-bit hexadecimal string.
		/// </summary>
		/// <returns>The hexadecimal string.</returns>
		/// <param name="color">Color.</param>
		/// <param name="includeAlpha">If true, it represents alpha channel in the string.</param>
		public static string ToHexString(this global::Android.Graphics.Color? color, bool includeAlpha = true)
		{
            // Precondition: color must not be Default (null).
            return color.Value.ToHexString(includeAlpha);
        }

        /// <summary>
        /// Convert the color into a 32-bit hexadecimal string.
        /// </summary>
        /// <returns>The hexadecimal string.</returns>
        /// <param name="color">Color.</param>
        /// <param name="includeAlpha">If true, it represents alpha channel in the string.</param>
        public static string ToHexString(this global::Android.Graphics.Color color, bool includeAlpha = true)
        {
            byte a, r, g, b;
            GetARGB(color, out a, out r, out g, out b);
            // Without alpha, argument 0 is skipped. For opaque red this gives "#FF0000" instead of
            // "#FFFF0000".
            return string.Format(
				includeAlpha ? "#{0:X2}{1:X2}{2:X2}{3:X2}" : "#{1:X2}{2:X2}{3:X2}",
				a, r, g, b);
        }

        /// <summary>
        /// Blend the color and the background color.
        /// </summary>
        /// <param name="color">Color.</param>
        /// <param name="backgroundColor">Background color.</param>
        /// <param name="amount">Amount of color.</param>
        /// <returns>Result color.</returns>
        public static global::Android.Graphics.Color Blend(this global::Android.Graphics.Color color, global::Android.Graphics.Color backgroundColor, double amount)
		{
			// Linear mix per channel, where amount 1 gives color and 0 gives background. E.g.
			// r1=200, r2=100, amount 0.25 gives 125. The fraction is truncated, both input alphas
			// are ignored, and the result is opaque. Keep amount within 0 to 1 so channels stay in
			// byte range.
			byte r1, g1, b1, a1, r2, g2, b2, a2;
			GetARGB(color, out a1, out r1, out g1, out b1);
			GetARGB(backgroundColor, out a2, out r2, out g2, out b2);
			var r = (byte)(r1 * amount + r2 * (1 - amount));
			var g = (byte)(g1 * amount + g2 * (1 - amount));
			var b = (byte)(b1 * amount + b2 * (1 - amount));
			return FromARGB(255, r, g, b);
		}

		internal static global::Android.Graphics.Color FromArgb(this int clr)
        {
            // Assumes little-endian byte order, as on Android's ABIs, so bytes[3] is the high
            // alpha byte. E.g. 0x80FF0000 gives A=0x80, R=0xFF, G=0, B=0.
            var bytes = System.BitConverter.GetBytes(clr);
            return FromARGB(bytes[3], bytes[2], bytes[1], bytes[0]);
        }

		internal static int ToArgb(this global::Android.Graphics.Color clr)
		{
			return clr.ToArgb();
		}

		/// <summary>
		/// Converts RGB to HSV
		/// </summary>
		public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
		{
			// v keeps the input scale, s lies within 0 to 1, and h is in degrees from 0 to 360.
			// E.g. (1, 0.5, 0) gives h=30, s=1, v=1. Black returns s=0 and h=-1 for an undefined
			// hue.
			float min = System.Math.Min(r, System.Math.Min(g, b));
			float max = System.Math.Max(r, System.Math.Max(g, b));
			v = max;

			float delta = max - min;
			if (max != 0)
				s = delta / max;
			else
			{
				s = 0;
				h = -1;
				return;
			}

			// The sector offset depends on which channel is largest: red 0, green 2, blue 4, each
			// sector being 60 degrees.
			if (delta == 0)
				h = 0;
			else if (r == max)
				h = (g - b) / delta;
			else if (g == max)
				h = 2 + (b - r) / delta;
			else
				h = 4 + (r - g) / delta;

			h *= 60;
			if (h < 0)
				h += 360;
		}

		/// <summary>
		/// Converts HSV to RGB
		/// </summary>
		public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
		{
			// Zero saturation is grey, so hue is ignored and -1 from RGBtoHSV is accepted.
			if (s == 0)
			{
				r = v;
				g = v;
				b = v;
				return;
			}

			// h is expected from 0 up to but not including 360. index picks the 60 degree sector
			// and fpart the position inside it. E.g. h=30, s=1, v=1 gives index 0, fpart 0.5,
			// t=0.5, p=0, so (1, 0.5, 0).
			h /= 60;
			int index = (int)System.Math.Floor(h);

			float fpart = h - index;
			float p = v * (1 - s);
			float q = v * (1 - s * fpart);
			float t = v * (1 - s * (1 - fpart));

			switch (index)
			{
				case 0: r = v; g = t; b = p; break;
				case 1: r = q; g = v; b = p; break;
				case 2: r = p; g = v; b = t; break;
				case 3: r = p; g = q; b = v; break;
				case 4: r = t; g = p; b = v; break;
				default: r = v; g = p; b = q; break;
			}
		}

		/// <summary>
		/// Convert HSL to RGB color
		/// </summary>
		/// <param name="h">Gets the hue-angle of this Color in HSL</param>
		/// <param name="s">Gets the saturation percentage of this Color in HSL</param>
		/// <param name="l">Gets the luminance percentage of this Color in HSL</param>
		/// <param name="r">Red</param>
		/// <param name="g">Green</param>
		/// <param name="b">Blue</param>
		public static void FromHSL(double h, double s, double l, out double r, out double g, out double b)
		{
			// Hue is taken as a fraction of a full turn, as the one-third offsets show, and s and
			// l lie within 0 to 1. A lightness of 0 leaves black.
			r = g = b = 0.0f;

			if (l != 0)
			{
				if (s == 0)
				{
					r = g = b = l;
				}
				else
				{
					double temp2;

					// E.g. h=0, s=1, l=0.5 gives temp2=1 and temp1=0, which yields pure red (1, 0,
					// 0).
					if (l < 0.5)
						temp2 = l * (1d + s);
					else
						temp2 = l + s - l * s;

					double temp1 = 2d * l - temp2;

					r = GetColorComponent(temp1, temp2, h + 1d / 3d);
					g = GetColorComponent(temp1, temp2, h);
					b = GetColorComponent(temp1, temp2, h - 1d / 3d);
				}
			}
		}

        private static double GetColorComponent(double temp1, double temp2, double temp3)
        {

            // Wraps only once, which is enough because h lies within 0 to 1 and the offsets are at
            // most one third.
            if (temp3 < 0d)
            {
                temp3 += 1d;
            }
            else if (temp3 > 1d)
            {
                temp3 -= 1d;
            }

            if (temp3 < 1d / 6d)
            {
                return temp1 + (temp2 - temp1) * 6d * temp3;
            }
            else if (temp3 < 0.5d)
            {
                return temp2;
            }
            else if (temp3 < 2d / 3d)
            {
                return temp1 + ((temp2 - temp1) * ((2d / 3d) - temp3) * 6d);
            }

            return temp1;
        }

		/// <summary>
		/// Only a boxed int or a Color is recognised; anything else, including null, yields 0,
		/// which is transparent black.
		/// </summary>
		public static int GetIntColor(object color)
		{
			int c = 0;
			if (color is int)
			{
				c = (int)color;
			}
			else if (color is global::Android.Graphics.Color)
			{
				c = ((global::Android.Graphics.Color)color).ToArgb();
			}
			return c;
		}
	}
}
