// Written from its callers (ThemeBrush.cs, ThemedObject.cs): the text form of a theme brush, a list of
// tokens separated by ';' that WriteTo appends and ReadFrom reads back in the same order, and the
// conversions of the token values (colors, flags, blends, integer arrays).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;

namespace C1.Win.C1Themes.Shared.Utils
{
	/// <summary>
	/// Builds or reads the token list of a serialized theme brush. An empty token is kept, it stands for
	/// a missing (null) value.
	/// </summary>
	internal class ThemeReaderWriter
	{
		private const char Separator = ';';

		private readonly List<string> _tokens = new List<string>();
		private int _index = -1;

		public ThemeReaderWriter()
		{
		}

		public ThemeReaderWriter(string text)
		{
			if (!string.IsNullOrEmpty(text))
				_tokens.AddRange(text.Split(Separator));
		}

		public void Append(string token)
		{
			_tokens.Add(token ?? string.Empty);
		}

		public void Write(int[] values)
		{
			Append(ThemeValueHelper.ToText(values));
		}

		public string GetResult()
		{
			return string.Join(Separator.ToString(), _tokens.ToArray());
		}

		public bool MoveNext()
		{
			if (_index + 1 >= _tokens.Count)
				return false;
			_index++;
			return true;
		}

		public string Current()
		{
			return _tokens[_index];
		}

		public bool TryRead()
		{
			return MoveNext();
		}

		/// <summary>
		/// The current token as integers; null when it is not a list of integers.
		/// </summary>
		public int[] Read()
		{
			return ThemeValueHelper.ParseInt32Array(Current());
		}
	}

	/// <summary>
	/// Text and integer forms of the values a theme brush holds.
	/// </summary>
	internal static class ThemeValueHelper
	{
		#region text

		public static string ToText(bool value)
		{
			return value ? "True" : "False";
		}

		public static bool TryParse(string text, out bool value)
		{
			return bool.TryParse(text, out value);
		}

		public static string ToText(Color color)
		{
			if (color.IsNamedColor)
				return color.Name;
			return "#" + color.ToArgb().ToString("X8", CultureInfo.InvariantCulture);
		}

		public static bool TryParse(string text, out Color color)
		{
			color = Color.Empty;
			if (string.IsNullOrEmpty(text))
				return false;
			if (text[0] == '#')
			{
				int argb;
				string hex = text.Substring(1);
				if (!int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
					return false;
				// #RRGGBB is opaque
				if (hex.Length == 6)
					argb |= unchecked((int)0xFF000000);
				color = Color.FromArgb(argb);
				return true;
			}
			color = Color.FromName(text);
			return color.IsKnownColor;
		}

		public static string ToText(Blend blend)
		{
			if (blend == null)
				return string.Empty;
			return JoinFloats(blend.Factors) + "|" + JoinFloats(blend.Positions);
		}

		public static bool TryParse(string text, out Blend blend)
		{
			blend = null;
			if (string.IsNullOrEmpty(text))
				return true;
			string[] parts = text.Split('|');
			float[] factors, positions;
			if (parts.Length != 2 || !TrySplitFloats(parts[0], out factors) || !TrySplitFloats(parts[1], out positions)
				|| factors.Length != positions.Length)
				return false;
			blend = new Blend(factors.Length);
			blend.Factors = factors;
			blend.Positions = positions;
			return true;
		}

		public static string ToText(ColorBlend blend)
		{
			if (blend == null)
				return string.Empty;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < blend.Colors.Length; i++)
			{
				if (i > 0)
					sb.Append('|');
				sb.Append(ToText(blend.Colors[i])).Append(',').Append(blend.Positions[i].ToString(CultureInfo.InvariantCulture));
			}
			return sb.ToString();
		}

		public static bool TryParse(string text, out ColorBlend blend)
		{
			blend = null;
			if (string.IsNullOrEmpty(text))
				return true;
			string[] stops = text.Split('|');
			Color[] colors = new Color[stops.Length];
			float[] positions = new float[stops.Length];
			for (int i = 0; i < stops.Length; i++)
			{
				string[] pair = stops[i].Split(',');
				if (pair.Length != 2 || !TryParse(pair[0], out colors[i])
					|| !float.TryParse(pair[1], NumberStyles.Any, CultureInfo.InvariantCulture, out positions[i]))
					return false;
			}
			blend = new ColorBlend(stops.Length);
			blend.Colors = colors;
			blend.Positions = positions;
			return true;
		}

		public static string ToText(int[] values)
		{
			if (values == null)
				return string.Empty;
			string[] items = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				items[i] = values[i].ToString(CultureInfo.InvariantCulture);
			return string.Join(",", items);
		}

		public static int[] ParseInt32Array(string text)
		{
			if (string.IsNullOrEmpty(text))
				return new int[0];
			string[] items = text.Split(',');
			int[] values = new int[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				if (!int.TryParse(items[i], NumberStyles.Integer, CultureInfo.InvariantCulture, out values[i]))
					return null;
			}
			return values;
		}

		static string JoinFloats(float[] values)
		{
			string[] items = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
				items[i] = values[i].ToString("R", CultureInfo.InvariantCulture);
			return string.Join(",", items);
		}

		static bool TrySplitFloats(string text, out float[] values)
		{
			string[] items = text.Split(',');
			values = new float[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				if (!float.TryParse(items[i], NumberStyles.Any, CultureInfo.InvariantCulture, out values[i]))
					return false;
			}
			return true;
		}

		#endregion

		#region comparison and mapping

		public static bool AreEqual(Blend first, Blend second)
		{
			if (first == null || second == null)
				return first == second;
			return AreEqual(first.Factors, second.Factors) && AreEqual(first.Positions, second.Positions);
		}

		public static bool AreEqual(ColorBlend first, ColorBlend second)
		{
			if (first == null || second == null)
				return first == second;
			if (!AreEqual(first.Positions, second.Positions) || first.Colors.Length != second.Colors.Length)
				return false;
			for (int i = 0; i < first.Colors.Length; i++)
			{
				if (first.Colors[i].ToArgb() != second.Colors[i].ToArgb())
					return false;
			}
			return true;
		}

		static bool AreEqual(float[] first, float[] second)
		{
			if (first.Length != second.Length)
				return false;
			for (int i = 0; i < first.Length; i++)
			{
				if (first[i] != second[i])
					return false;
			}
			return true;
		}

		/// <summary>
		/// The linear gradient mode of C1.Framework.GradientMode nearest to a gradient angle in degrees:
		/// 0 Horizontal (1), 45 DiagonalDown (3), 90 Vertical (2), 135 DiagonalUp (4); the angle is taken
		/// modulo 180, a gradient and its reverse sharing one direction.
		/// </summary>
		public static byte AngleToGradientMode(float angle)
		{
			float a = angle % 180f;
			if (a < 0)
				a += 180f;
			int sector = (int)Math.Round(a / 45f) % 4;
			switch (sector)
			{
				case 1: return 3;
				case 2: return 2;
				case 3: return 4;
				default: return 1;
			}
		}

		/// <summary>
		/// The gradient angle in degrees of a linear gradient mode, the reverse of AngleToGradientMode.
		/// </summary>
		public static float ToAngle(C1.Framework.GradientMode mode)
		{
			switch (mode)
			{
				case C1.Framework.GradientMode.Vertical: return 90f;
				case C1.Framework.GradientMode.DiagonalDown: return 45f;
				case C1.Framework.GradientMode.DiagonalUp: return 135f;
				default: return 0f;
			}
		}

		#endregion

		#region integer arrays

		public static int[] ToInt32Array(Point point)
		{
			return new int[] { point.X, point.Y };
		}

		public static int[] ToInt32Array(Color color)
		{
			return new int[] { color.ToArgb() };
		}

		public static int[] ToInt32Array(Blend blend)
		{
			if (blend == null)
				return new int[0];
			int n = blend.Factors.Length;
			int[] values = new int[n * 2];
			for (int i = 0; i < n; i++)
			{
				values[i] = FloatBits(blend.Factors[i]);
				values[n + i] = FloatBits(blend.Positions[i]);
			}
			return values;
		}

		public static int[] ToInt32Array(ColorBlend blend)
		{
			if (blend == null)
				return new int[0];
			int n = blend.Colors.Length;
			int[] values = new int[n * 2];
			for (int i = 0; i < n; i++)
			{
				values[i * 2] = blend.Colors[i].ToArgb();
				values[i * 2 + 1] = FloatBits(blend.Positions[i]);
			}
			return values;
		}

		public static bool FromInt32Array(int[] values, out Point point)
		{
			point = Point.Empty;
			if (values == null || values.Length != 2)
				return false;
			point = new Point(values[0], values[1]);
			return true;
		}

		public static bool FromInt32Array(int[] values, out Color color)
		{
			color = Color.Empty;
			if (values == null || values.Length != 1)
				return false;
			color = Color.FromArgb(values[0]);
			return true;
		}

		public static bool FromInt32Array(int[] values, out Blend blend)
		{
			blend = null;
			if (values == null || values.Length % 2 != 0)
				return false;
			if (values.Length == 0)
				return true;
			int n = values.Length / 2;
			blend = new Blend(n);
			for (int i = 0; i < n; i++)
			{
				blend.Factors[i] = BitsFloat(values[i]);
				blend.Positions[i] = BitsFloat(values[n + i]);
			}
			return true;
		}

		public static bool FromInt32Array(int[] values, out ColorBlend blend)
		{
			blend = null;
			if (values == null || values.Length % 2 != 0)
				return false;
			if (values.Length == 0)
				return true;
			int n = values.Length / 2;
			blend = new ColorBlend(n);
			for (int i = 0; i < n; i++)
			{
				blend.Colors[i] = Color.FromArgb(values[i * 2]);
				blend.Positions[i] = BitsFloat(values[i * 2 + 1]);
			}
			return true;
		}

		static int FloatBits(float value)
		{
			return BitConverter.ToInt32(BitConverter.GetBytes(value), 0);
		}

		static float BitsFloat(int bits)
		{
			return BitConverter.ToSingle(BitConverter.GetBytes(bits), 0);
		}

		#endregion
	}
}
