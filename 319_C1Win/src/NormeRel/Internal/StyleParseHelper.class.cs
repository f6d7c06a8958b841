using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace C1.Win.NormeRel.Internal
{
	internal static class StyleParseHelper
	{
		#region css length parser

		static readonly Regex CssLengthFormatRegex = new Regex(
			@"(?<css_length>(?<![\d.])(?<number>[-]?\d+)(?<unit_identifier>em|ex|px|in|cm|mm|pt|pc|%))", 
			  RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

		/// <returns>true if a length with a number and a unit identifier was parsed.</returns>
		public static bool ParseCssLength(string text, out int number, out string unitIdentifier)
		{
			if (text == null)
				throw new ArgumentNullException("text");

            // The out values are reset first so a failed parse always leaves 0 and null.
            number = 0;
			unitIdentifier = null;

			bool ret = false;
			// Match finds the first length anywhere in the text, so "width:12px" also parses.
			// A number with a fractional part, or one too large for an int, is not parsed.
			Match match = CssLengthFormatRegex.Match(text);
			if (match != null && match.Success && match.Groups["css_length"].Success &&
				match.Groups["number"].Success && match.Groups["unit_identifier"].Success && 
				match.Groups["css_length"].Captures.Count == 1)
			{
				unitIdentifier = match.Groups["unit_identifier"].Value.Trim().ToLowerInvariant();
				// AllowLeadingSign accepts the optional '-' the regex captures, e.g. "-12em" gives
				// number -12 and unit "em".
				ret = int.TryParse(match.Groups["number"].Value.Trim(), System.Globalization.NumberStyles.AllowLeadingSign, null, out number);
			
			}
			return ret;
		}


		#endregion

		/// <summary>
		/// Properties string is string as css declaration.CSS STYLE PROPERTIES, that is separated chars ";"
		/// <example>Example: "width:30px;height:20px;".</example>
		/// </summary>
		/// <param name="styleString"> Properties string as css declaration.</param>
		/// <returns>Collection of properties,information from "styleString".</returns>
		public static Hashtable ParseStyleString(string styleString)
		{
			Hashtable styleParams = new Hashtable();
			if (styleString != null)
			{
				char[] splitter = new char[] { ';' };
				// Empty segments from ";;" or a trailing ';' are dropped; each remaining segment
				// is one "name:value" pair.
				string[] css = styleString.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
				foreach (string s in css)
				{						
					try
					{ 
						string cssValue = s.Trim();
						if (cssValue != String.Empty)
						{
							// get css identifier
							int valueLength = cssValue.Length;
							// Only the first ':' splits name from value, so values that contain
							// ':' (such as URLs) stay whole.
							int idx = cssValue.IndexOf(':');
							if (idx >= 0)
							{
								string property = cssValue.Substring(0, idx).Trim().ToLowerInvariant();
								string val = cssValue.Substring(idx + 1, valueLength - idx - 1).TrimStart();
								if (!string.IsNullOrEmpty(property) && !string.IsNullOrEmpty(val))
								{ 
									// The property name is lower-cased, so a later duplicate
									// overwrites an earlier one whatever its case.
									styleParams[property] = val; 
								}
							}
						}
					}
					catch { }
				}
			}
			return styleParams;
		}

		public static string GetStyleString(Hashtable properties)
		{
			if (properties == null)
				return ""; 
			StringBuilder builder = new StringBuilder();
			foreach (DictionaryEntry en in properties)
			{
				string key = ((string)en.Key).Trim().ToLowerInvariant();
				if (en.Value != null)
				{
					string val = ((string)en.Value).Trim();
					if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(val))
					{
                        // The key is trimmed and lower-cased, but the value is written as stored,
                        // untrimmed. Hashtable order is not defined, so the output order may
                        // differ from the input order.
                        builder.AppendFormat("{0}:{1};", key, en.Value);
					}
				}
			} 
			return builder.ToString(); 
		}
	}
}
