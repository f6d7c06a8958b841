using System;
using System.Windows.Media;
using System.Windows;
using System.Linq;
using System.Globalization;

namespace C1.WPF.Core
{
	/// <summary>
	/// ColorEx allows you to give you advanced control over <see cref="Color"/> objects.
	/// </summary>
	internal static class ColorEx
	{
		/// <summary>
		/// Check if the color is a default color.
		/// </summary>
		public static bool IsDefaultColor(Color? color)
			=> color == null;

		/// <summary>
		/// Return the first color which is not a default color,
		/// or return <see cref="Default"/> if all colors are default color.
		/// </summary>
		/// <param name="colors">
		/// A list of delegates which each of them returns a color.
		/// The earlier delegate will always have higher priority.
		/// </param>
		internal static Color? Cascade(params Func<Color?>[] colors)
		{
			foreach (var color in colors)
			{
				var c = color();
				if (!IsDefaultColor(c))
					return c;
			}
			// Default is default(Color), transparent black, so this returns a value rather than
			// null when every delegate yields null.
			return Default;
		}

		#region static

		internal static Color Transparent = Colors.Transparent;
		/// <summary>
		/// default(Color) is all channels zero, matching Transparent's alpha but not its stored
		/// RGB.
		/// </summary>
		internal static Color Default = default(Color);
		internal static Color LightGray = Colors.LightGray;
		internal static Color DarkGray = Colors.DarkGray;
		internal static Color White = Colors.White;
		internal static Color Black = Colors.Black;

		/// <summary>
		/// Create a color with 4 specific A, R, G, and B channel value
		/// </summary>
		public static Color FromARGB(byte a, byte r, byte g, byte b)
			=> Color.FromArgb(a, r, g, b);

		/// <summary>
		/// Get the value of A, R, G, and B channel of a specific Color
		/// </summary>
		public static void GetARGB(Color color, out byte a, out byte r, out byte g, out byte b)
		{
			a = color.A; r = color.R; g = color.G; b = color.B;
		}

		/// <summary>
		/// Get a copy of this color instance with a different alpha channel setting
		/// </summary>
		public static Color WithAlpha(this Color color, byte a)
		{
			GetARGB(color, out _, out byte r, out byte g, out byte b);
			return FromARGB(a, r, g, b);
		}

		/// <summary>
		/// Get Hex string of this color instance
		/// </summary>
		/// <param name="includeAlpha">Whether include alpha chanel value in the returned string</param>
		public static string ToHexString(this Color color, bool includeAlpha = true)
			=> string.Format(includeAlpha ? "#{0:X2}{1:X2}{2:X2}{3:X2}" : "#{1:X2}{2:X2}{3:X2}", color.A, color.R, color.G, color.B);

		#endregion static

		#region blend

		/// <summary>
		/// Blend current color to another color's background.
		/// </summary>
		public static Color Blend(this Color color, Color backgroundColor, double amount)
		{
			GetARGB(color, out _, out byte r, out byte g, out byte b);
			GetARGB(backgroundColor, out _, out byte r2, out byte g2, out byte b2);
			// Alphas are ignored; amount 1 keeps this color and 0 keeps the background, so amount
			// 0.5 of 200 over 100 gives 150. Amounts outside 0..1 overflow the byte cast.
			byte r3 = (byte)(r * amount + r2 * (1 - amount));
			byte g3 = (byte)(g * amount + g2 * (1 - amount));
			byte b3 = (byte)(b * amount + b2 * (1 - amount));
			// The result is always fully opaque.
			return FromARGB(255, r3, g3, b3);
		}
		public static Color BlendWithAlpha(this Color color, Color? backgroundColor)
		{
			if (!backgroundColor.HasValue)
			{
				return color;
			}

			var bg = backgroundColor.Value;

			// A fully transparent foreground yields the background unchanged, and a transparent
			// background yields the foreground.
			if (color.A == 0)
				return bg;

			if (bg.A == 0)
				return color;

			GetARGB(color, out byte a1, out byte r1, out byte g1, out byte b1);
			GetARGB(backgroundColor.Value, out byte a2, out byte r2, out byte g2, out byte b2);

			var am1 = a1 / 255d;
			var am2 = a2 / 255d;

			// Translucent over opaque: standard "over" compositing. For example alpha 128 red 255
			// over opaque red 0 gives about 128.
			if (am1 < 1 && am2 == 1)
			{
				double r3 = am1 * (r1 - r2) + r2;
				double gg3 = am1 * (g1 - g2) + g2;
				double b3 = am1 * (b1 - b2) + b2;
				return FromARGB(255, (byte)Math.Round(r3), (byte)Math.Round(gg3), (byte)Math.Round(b3));
			}

			if (am1 < 1 && am2 < 1)
			{
				// Translucent over translucent: "over" compositing with a translucent result.
				double alpha = am1 + (1 - am1) * am2;
				double amn = ((1 - am1) * am2);

				double r3 = (am1 * r1 + amn * r2) / alpha;
				double gg3 = (am1 * g1 + amn * g2) / alpha;
				double b3 = (am1 * b1 + amn * b2) / alpha;
				return FromARGB((byte)Math.Round(alpha * 255), (byte)Math.Round(r3), (byte)Math.Round(gg3), (byte)Math.Round(b3));
			}

			return color;
		}

		#endregion blend

		internal static Color FromArgb(this int clr)
		{
			byte[] bytes = BitConverter.GetBytes(clr);
			// GetBytes uses machine byte order; on little-endian hosts byte 3 is the top byte,
			// matching the A<<24 layout used by ToArgb.
			return Color.FromArgb(bytes[3], bytes[2], bytes[1], bytes[0]);
		}


		public static int ToArgb(this Color clr)
		{
			// A is shifted into the sign bit, so any alpha of 128 or more gives a negative int.
			return clr.A << 24 | clr.R << 16 | clr.G << 8 | clr.B;
		}

		private static object? GetResource(string resourceKey)
		{
			return Application.Current.Resources[resourceKey];
		}

		/// <summary>
		/// Converts a Red-Green-Blue color into its Hue-Saturation-Value representation.
		/// </summary>
		/// <param name="r">Red %</param>
		/// <param name="g">Green %</param>
		/// <param name="b">Blue %</param>
		/// <param name="h">Hue</param>
		/// <param name="s">Saturation</param>
		/// <param name="v">Value</param>
		public static void RGBtoHSV(float r, float g, float b, out float h, out float s, out float v)
		{
			// Inputs are 0..1 fractions; h comes out in degrees 0..360, s and v in 0..1. Pure red
			// (1,0,0) gives h=0, s=1, v=1.
			float Min, Max, Delta;
			Min = Math.Min(r, Math.Min(g, b));
			Max = Math.Max(r, Math.Max(g, b));
			v = Max;				// v
			Delta = Max - Min;
			if (Max != 0)
				s = Delta / Max;		// s
			else
			{
				// r = g = b = 0		// s = 0, v is undefined
				s = 0;
				// Black has no hue, so h is set to -1 as a marker instead of a degree value.
				h = -1;
				return;
			}
			// Grey with Max above 0 has Delta 0 and no hue, so h is 0.
			if (Delta == 0)
				h = 0;
			else if (r == Max)
				h = (g - b) / Delta;		// between yellow & magenta
			else if (g == Max)
				h = 2 + (b - r) / Delta;	// between cyan & yellow
			else
				h = 4 + (r - g) / Delta;	// between magenta & cyan
			h = h * 60;				// degrees
			if (h < 0)
				h = h + 360;
		}

		/// <summary>
		/// Converts a Hue-Saturation-Value color into its Red-Green-Blue representation.
		/// </summary>
		/// <param name="r">Red %</param>
		/// <param name="g">Green %</param>
		/// <param name="b">Blue %</param>
		/// <param name="h">Hue</param>
		/// <param name="s">Saturation</param>
		/// <param name="v">Value</param>
		public static void HSVtoRGB(out float r, out float g, out float b, float h, float s, float v)
		{
			int i;
			float f, p, q, t;
			if (s == 0)
			{
				// achromatic (grey)
				r = g = b = v;
				return;
			}
			// h is expected in degrees; dividing by 60 picks one of six sectors, so 90° gives i=1,
			// f=0.5.
			h /= 60;			// hue sector 0 to 5
			i = (int)Math.Floor(h);
			f = h - i;			// fractional part of h
			p = v * (1 - s);
			q = v * (1 - s * f);
			t = v * (1 - s * (1 - f));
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
				// Sector 5, and also any i outside 0..4 such as h of 360 or more, lands here.
				default:		// case 5:
					r = v;
					g = p;
					b = q;
					break;
			}
		}

		/// <summary>
		/// h, s and l are all 0..1 fractions. With l of 0 the result stays black, and with s of 0
		/// it is grey at level l.
		/// </summary>
		public static void FromHSL(double h, double s, double l, out double r, out double g, out double b)
		{
			r = g = b = 0;
			var temp1 = 0d;
			var temp2 = 0d;
			if (l != 0)
			{
				if (s == 0)
				{
					r = g = b = l;
					return;
				}
				else
				{
					if (l < 0.5)
						temp2 = l * (1 + s);
					else
						temp2 = l + s - l * s;
					temp1 = 2 * l - temp2;
					// Red, green and blue sample the hue one third apart; h=0, s=1, l=0.5 gives
					// (1,0,0).
					r = GetColorComponent(temp1, temp2, h + (1d / 3));
					g = GetColorComponent(temp1, temp2, h);
					b = GetColorComponent(temp1, temp2, h - (1d / 3));
				}
			}
		}

		private static double GetColorComponent(double temp1, double temp2, double temp3)
		{
			// A single wrap brings the hue offset into 0..1; offsets off by more than one are not
			// normalised.
			if (temp3 < 0)
				temp3 += 1;
			else if (temp3 > 1)
				temp3 -= 1;
			if (temp3 < 1d / 6)
				return temp1 + (temp2 - temp1) * 6 * temp3;
			else if (temp3 < 0.5d)
				return temp2;
			else if (temp3 < 2 / 3d)
				return temp1 + ((temp2 - temp1) * ((2 / 3d) - temp3) * 6);
			else
				return temp1;
		}

		public static int GetIntColor(object color)
		{
			int intColor = 0;
			// Only boxed ints are read; any other value, including null, gives 0.
			if (color is int i)
			{
				intColor = i;
			}


			return intColor;
		}


		public static Color Parse(string text)
		{
			// A failed parse leaves all channels 0, so Parse returns transparent black instead of
			// throwing.
			TryParse(text, out byte argb_a, out byte argb_r, out byte argb_g, out byte argb_b);
			return FromARGB(argb_a, argb_r, argb_g, argb_b);
		}

		/// <summary>
		/// Parse a string representation of color
		/// into 4 byte-value representation R, G, B, and A.
		/// Supported format: #RGB, #RRGGBB, #AARRGGBB, rgb(255,0,0), rgba(255,0,0,1), hsl(0,100%,50%), and hsla(0, 100%, 50%, 1)
		/// </summary>
		/// <param name="c">Text containing the color</param>
		/// <param name="a">Alpha Channel</param>
		/// <param name="r">RGB Color Channel</param>
		/// <param name="g">RGB Color Channel</param>
		/// <param name="b">RGB Color Channel</param>
		public static bool TryParse(string c, out byte a, out byte r, out byte g, out byte b)
		{
			// Lower-casing lets "RGB(" and "#FFF" match the same branches.
			c = c.ToLower();
			// HEX COLORS
			if (c.IndexOf("#") == 0)
			{
				if (c.Length == 4)
				{
					a = 255;
					// Each short-form digit is doubled, so "#f80" becomes ff, 88, 00.
					r = byte.Parse(c.Substring(1, 1) + c.Substring(1, 1), System.Globalization.NumberStyles.HexNumber);
					g = byte.Parse(c.Substring(2, 1) + c.Substring(2, 1), System.Globalization.NumberStyles.HexNumber);
					b = byte.Parse(c.Substring(3, 1) + c.Substring(3, 1), System.Globalization.NumberStyles.HexNumber);
					return true;
				}
				else if (c.Length == 7)
				{
					a = 255;
					r = byte.Parse(c.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
					g = byte.Parse(c.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
					b = byte.Parse(c.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
					return true;
				}
				else if (c.Length == 9)
				{
					// The 9-character form puts alpha first: #AARRGGBB.
					a = byte.Parse(c.Substring(1, 2), System.Globalization.NumberStyles.HexNumber);
					r = byte.Parse(c.Substring(3, 2), System.Globalization.NumberStyles.HexNumber);
					g = byte.Parse(c.Substring(5, 2), System.Globalization.NumberStyles.HexNumber);
					b = byte.Parse(c.Substring(7, 2), System.Globalization.NumberStyles.HexNumber);
					return true;
				}
				else
				{
					a = r = g = b = 0;
					return false;
				}
			}
			// RGB / RGBA
			if (c.IndexOf("rgb") == 0)
			{
				var start = c.IndexOf('(');
				var end = c.IndexOf(')');
				if (start > -1 && end > -1)
				{
					var sourcec = c.Substring(start + 1, end - start - 1);
					var rgbs = sourcec.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					if (rgbs.Length > 2)
					{
						// Values are cast to byte, so 256 wraps to 0. Invalid numbers make
						// int.Parse throw instead of returning false.
						r = (byte)int.Parse(rgbs[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						g = (byte)int.Parse(rgbs[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						b = (byte)int.Parse(rgbs[2], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
						// RGBA alpha is a 0..1 fraction scaled to 0..255, so 0.5 gives 127 after
						// truncation.
						a = (byte)((rgbs.Length > 3 ? double.Parse(rgbs[3], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 1) * 255d);
						return true;
					}
				}
			}
			// HSL HSLA
			if (c.IndexOf("hsl") == 0)
			{
				var start = c.IndexOf('(');
				var end = c.IndexOf(')');
				if (start > -1 && end > -1)
				{
					var sourcec = c.Substring(start + 1, end - start - 1);
					var hsls = sourcec.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
					if (hsls.Length > 2)
					{
						// Hue degrees become a 0..1 fraction for FromHSL; hue must be an integer.
						double h = int.Parse(hsls[0], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 360d;
						double s = 0;
						if (hsls[1].EndsWith("%"))
							s = int.Parse(hsls[1].TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 100d;
						else
							s = int.Parse(hsls[1], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

						double l = 0;
						if (hsls[2].EndsWith("%"))
							l = int.Parse(hsls[2].TrimEnd('%'), System.Globalization.CultureInfo.InvariantCulture.NumberFormat) / 100d;
						else
							l = int.Parse(hsls[2], System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

						// HSLA alpha is a 0..1 fraction scaled to 0..255, so 0.5 gives 127 after
						// truncation.
						a = (byte)((hsls.Length > 3 ? double.Parse(hsls[3], System.Globalization.CultureInfo.InvariantCulture.NumberFormat) : 1) * 255d);
						double nr, ng, nb;
						FromHSL(h, s, l, out nr, out ng, out nb);
						r = (byte)(nr * 255d);
						g = (byte)(ng * 255d);
						b = (byte)(nb * 255d);
						return true;
					}
				}
			}
			a = r = g = b = 0;
			return false;
		}

		public static Brush ToSolidBrush(this Color color)
			=> new SolidColorBrush(color);

	}
}
