/*
 * Shared string helpers for the output writers: identifier encoding, invariant number and colour
 * text, and dash arrays for line styles.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using C1.FenleVel;

internal static class RenderUtils
{
	public const int Dpi = 96;

	/// <summary>
	/// Matches, in this order of preference, a surrogate pair, a first character that is not a
	/// letter, letter number or underscore, or any later character outside letters, marks, digits
	/// and underscore.
	/// </summary>
	private static Regex InvalidNameChars = new Regex("([\\uD800-\\uDBFF][\\uDC00-\\uDFFF])|(^[^_\\p{Lu}\\p{Ll}\\p{Lo}\\p{Lt}\\p{Nl}])|([^_\\p{Lu}\\p{Ll}\\p{Lo}\\p{Lt}\\p{Nl}\\p{Mn}\\p{Mc}\\p{Nd}])", RegexOptions.Compiled | RegexOptions.Singleline);

	/// <summary>
	/// Solid and Custom map to null, and the other styles give fixed on-off lengths.
	/// </summary>
	private static readonly Dictionary<DashStyle, string> DashPatterns = new Dictionary<DashStyle, string>
	{
		{
			DashStyle.Solid,
			null
		},
		{
			DashStyle.Dash,
			"10 10"
		},
		{
			DashStyle.Dot,
			"1 1"
		},
		{
			DashStyle.DashDot,
			"10 5 1 5"
		},
		{
			DashStyle.DashDotDot,
			"10 5 1 5 1 5"
		},
		{
			DashStyle.Custom,
			null
		}
	};

	/// <summary>
	/// Replaces each match with "__", its code point and "_", and keeps the other text, so "1a b"
	/// becomes "__49_a__32_b". A surrogate pair becomes a single code point, and a null or empty
	/// name gives "_".
	/// </summary>
	public static string EncodeName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return "_";
		}
		MatchCollection matchCollection = InvalidNameChars.Matches(name);
		if (matchCollection.Count == 0)
		{
			return name;
		}
		StringBuilder stringBuilder = new StringBuilder();
		int start = 0;
		int length = matchCollection[0].Index;
		for (int i = 0; i < matchCollection.Count; i++)
		{
			Match match = matchCollection[i];
			stringBuilder.Append(name.Substring(start, length));
			stringBuilder.AppendFormat("__{0}_", char.ConvertToUtf32(match.Value, 0));
			start = match.Index + match.Length;
			if (i < matchCollection.Count - 1)
			{
				length = matchCollection[i + 1].Index - start;
			}
		}
		stringBuilder.Append(name.Substring(start));
		return stringBuilder.ToString();
	}

	public static string FormatFixed(double value)
	{
		// The invariant "F" format gives two decimals and a period, so 3.14159 becomes "3.14" in
		// any locale.
		return value.ToString("F", CultureInfo.InvariantCulture);
	}

	public static string ColorToHex(System.Drawing.Color color)
	{
		if (color.IsEmpty)
		{
			throw new Exception("tbd");
		}
		// Alpha comes first, so opaque red becomes "#FFFF0000".
		return "#" + color.ToArgb().ToString("X8");
	}

	public static string DashPatternString(LineDef lineDef)
	{
		// A custom pattern is written value by value with a trailing space, so {2, 0.5} gives "2
		// 0.5 ". A custom style without a pattern falls through to the table and yields null.
		if (lineDef.DashStyle == DashStyle.Custom && lineDef.DashPattern != null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			float[] dashPattern = lineDef.DashPattern;
			foreach (float value in dashPattern)
			{
				stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0} ", value);
			}
			return stringBuilder.ToString();
		}
		return DashPatterns[lineDef.DashStyle];
	}
}
