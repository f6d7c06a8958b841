using System;
using System.Text;

namespace C1.Win.TouchToolKit
{
	internal static class AlternativeContentFormatKeyword 
	{
		/// <summary>
		/// Each keyword holds only its opening brace. Callers add "}" before comparing or
		/// formatting.
		/// </summary>
		public static readonly string ZOOMFACTOR = "{ZoomFactor";
		public static readonly string PERCENTAGE = "{Percentage";
	}

	internal static class AlternativeContentFormatStringHelper 
	{
		/// <summary>
		/// Null or empty input gives an empty string. Throws FormatException for an unpaired brace
		/// or an unknown keyword.
		/// </summary>
		public static String BuildFormatString(string formatString, float zoomFactor)
		{
			if ((formatString == null) || (String.IsNullOrEmpty(formatString)))
				return String.Empty;

			// "{{" and "}}" are printed as single braces.
			// "{ZoomFactor}" and "{Percentage}" are replaced by the zoom factor value.
			// Caution: Keyword is case insensitive.

			StringBuilder strBuilder = new StringBuilder();
			int i = 0;
			char item = '\0';
			while (i < formatString.Length)
			{
				// i already points past the current character, so formatString[i] is the
				// look-ahead.
				item = formatString[i++];
				// deal with character '}', those were printed directly when prior to '}' is one '}'
				if (item == '}')
				{
					// A lone "}" outside a keyword is an error. Only "}}" is allowed, and it
					// prints one brace.
					if (i < formatString.Length && formatString[i] == '}')
					{
						strBuilder.Append(item);
						i++;
					}
					else
					{
						throw new FormatException(SR<Resources.Resource>.GetString("fe:notpaired", new string[] { "}" }));
					}
				}
				else if (item == '{')
				{
					if (i < formatString.Length && formatString[i] == '{')
					{
						strBuilder.Append(item);
						i++;
					}
					else
					{
						// The substring starts at the "{" (i - 1), so the returned length covers
						// the whole keyword including both braces.
						int index = FindMatchBracketPosition(formatString.Substring(i - 1));
						strBuilder.Append(
							PraseFormatString(
							formatString.Substring(i - 1, index),
							zoomFactor)
							);
						// Moves past the keyword. The opening brace was already consumed, hence
						// the -1. Example: "{Percentage}" has length 12, so i advances by 11.
						i += index - 1;
					}
				}
				else
				{
					strBuilder.Append(item);
				}
			}
			return strBuilder.ToString();
		}

		// The text starts at the opening '{'; returns the length up to the matching '}'.
		internal static int FindMatchBracketPosition(string text)
		{
			if (String.IsNullOrEmpty(text))
			{
				throw new FormatException(SR<Resources.Resource>.GetString("fe:FormatException"));
			}
			int result = 0;
			while (true)
			{
				// A "}}" pair is skipped and the search goes on, so the keyword ends at the first
				// single "}".
				result = text.IndexOf('}', result);
				if (result == -1)
				{
					throw new FormatException(SR<Resources.Resource>.GetString("fe:notpaired", new string[] { "{" }));
				}
				result += 1;
				if (result >= text.Length)
				{
					// A "}" that is the last character closes the keyword.
					if (result == text.Length)
						result -= 1;
					else
						throw new FormatException(SR<Resources.Resource>.GetString("fe:FormatException"));
					break;
				}
				if (text[result] != '}')
				{
					result -= 1; // position of '}' 
					//end match
					break;
				}
				result += 1;
			}
			// Turns the index of the closing brace into a length. Example: "{ZoomFactor}" ends at
			// index 11, giving 12.
			return result + 1; // real length
		}

		// Replaces a keyword with the zoom factor value; an unknown keyword throws FormatException.
		internal static string PraseFormatString(string formatString, float zoomFactor)
		{
			if ((formatString == null) || (String.IsNullOrEmpty(formatString)))
				return String.Empty;

			// Upper-casing both sides makes keyword matching case-insensitive.
			formatString = formatString.ToUpper();
			if (formatString.CompareTo(AlternativeContentFormatKeyword.PERCENTAGE.ToUpper() + "}") == 0)
			{
				// Rounded to a whole number. Example: 1.256 becomes "126".
				zoomFactor *= 100;
				return zoomFactor.ToString("0");
			}
			if (formatString.CompareTo(AlternativeContentFormatKeyword.ZOOMFACTOR.ToUpper() + "}") == 0)
			{
				// Two decimals. Example: 0.5 becomes "0.50".
				return zoomFactor.ToString("0.00");
			}
			throw new FormatException(SR<Resources.Resource>.GetString("fe:errorKeyword",
				new string[] {
					AlternativeContentFormatKeyword.PERCENTAGE.Substring(1),
					AlternativeContentFormatKeyword.ZOOMFACTOR.Substring(1),
					"{","}"}
				));
		}
	}
}
