/*
 * Parses CSS length values and inline style text, and writes property tables back out as style
 * text. TryParseCssLength finds a small integer with a unit anywhere in a string and returns the
 * number and the lowercased unit. ParseStyle splits "name:value" declarations on semicolons into a
 * Hashtable keyed by lowercased name. FormatStyle turns such a table back into "name:value;" text.
 * The methods share no state.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Globalization;

internal static class CssHelper
{
	/// <summary>
	/// Accepts an optional '-', one to three digits and a unit, matched anywhere in the text.
	/// Longer numbers and decimals do not match, so "1.5em" yields no length.
	/// </summary>
	private static readonly Regex CssLengthRegex = new Regex("(?<css_length>(?<![\\d.])(?<number>[-]?\\d{1,3})(?<unit_identifier>em|ex|px|in|cm|mm|pt|pc|%))", RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

	public static bool TryParseCssLength(string text, out int value, out string unit)
	{
		if (text == null)
		{
			throw new ArgumentNullException("text");
		}

		value = 0;
		unit = null;
		bool result = false;
		Match match = CssLengthRegex.Match(text);
		// Success needs exactly one captured length. For "width: 12PX" the number group is "12"
		// and the unit group is "PX", so value becomes 12 and unit becomes "px". With no match,
		// value stays 0, unit stays null and the result is false.
		if (match != null && match.Success == true && match.Groups["css_length"].Success == true && match.Groups["number"].Success && match.Groups["unit_identifier"].Success && match.Groups["css_length"].Captures.Count == 1)
		{
			unit = match.Groups["unit_identifier"].Value.Trim().ToLowerInvariant();
			result = System.Int32.TryParse(match.Groups["number"].Value.Trim(), NumberStyles.AllowLeadingSign, null, out value);
		}
		return result;
	}

	public static Hashtable ParseStyle(string style)
	{
		// Hashtable <propertyName, value>
		Hashtable properties = new Hashtable();
		if (style != null)
		{
			char[] separators = new char[] { ';' };
			string[] parts = style.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
			foreach (string part in parts)
			{
				try
				{
					string declaration = part.Trim();
					if (declaration != string.Empty)
					{
						int length = declaration.Length;
						// Only the first colon splits, so "background:url(a:b)" keeps "url(a:b)"
						// as its value. A declaration with no colon, or with an empty name or
						// value, is dropped.
						int colon = declaration.IndexOf(':');
						if (colon >= 0)
						{
							string name = declaration.Substring(0, colon).Trim().ToLowerInvariant();
							string value = declaration.Substring(colon + 1, length - colon - 1).TrimStart();
							if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
							{
								// A later duplicate overwrites an earlier one:
								// "Color:red;color:blue" yields color = blue.
								properties[name] = value;
							}
						}
					}
				}
				catch
				{
				}
			}
		}
		return properties;
	}

	public static string FormatStyle(Hashtable properties)
	{
		if (properties == null)
			return "";

		StringBuilder builder = new StringBuilder();
		// Output follows Hashtable enumeration order, not insertion order. Every key and non-null
		// value must be a string, or the casts throw InvalidCastException.
		foreach (DictionaryEntry entry in properties)
		{
			string name = ((string)entry.Key).Trim().ToLowerInvariant();
			if (entry.Value != null)
			{
				string value = ((string)entry.Value).Trim();
				if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(value))
				{
					builder.AppendFormat("{0}:{1};", name, entry.Value);
				}
			}
		}
		return builder.ToString();
	}
}
