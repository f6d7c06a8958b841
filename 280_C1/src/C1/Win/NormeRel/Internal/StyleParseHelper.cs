/*
 * Reads and writes inline CSS style text. ParseStyleString turns "name:value;" text into a
 * Hashtable keyed by lower-case property names, GetStyleString writes such a table back as style
 * text, and ParseCssLength pulls one signed integer length and its unit out of a value. The only
 * shared state is one compiled regular expression.
 */
using System;
using System.Text;
using System.Collections;
using System.Text.RegularExpressions;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	internal static class StyleParseHelper
	{
		/// <summary>
		/// The lookbehind keeps a match from starting inside a longer run of digits, so "1234px"
		/// gives no match at all, while "12px" matches.
		/// </summary>
		private static readonly Regex _cssLengthExpression = new Regex(
			@"(?<css_length>(?<!\d)(?<number>[-]?\d{1,3})(?<unit_identifier>em|ex|px|in|cm|mm|pt|pc|%))",
			RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant
			);

		public static bool ParseCssLength(string text, out int number, out string unitIdentifier)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			number = 0;
			unitIdentifier = null;

			bool result = false;

			Match match = _cssLengthExpression.Match(text);

			// Only the first match in the text is examined; for "-12PX" the result is number -12
			// and unit "px".
			if (
				match != null && match.Success &&
				match.Groups["css_length"].Success &&
				match.Groups["number"].Success &&
				match.Groups["unit_identifier"].Success &&
				match.Groups["css_length"].Captures.Count == 1
				)
			{
				unitIdentifier = match.Groups["unit_identifier"].Value.Trim().ToLowerInvariant();
				string strNumber = match.Groups["number"].Value.Trim();
				result = Int32.TryParse(strNumber, System.Globalization.NumberStyles.AllowLeadingSign, null, out number);
			}
			return result;
		}

		public static Hashtable ParseStyleString(string styleString)
		{
			Hashtable properties = new Hashtable();

			if(styleString != null)
			{
				char[] delimiter = new char[] { ';' };

				// Empty segments such as the one after a final ";" are dropped, and a later
				// duplicate property overwrites an earlier one.
				string[] definitions = styleString.Split(delimiter, StringSplitOptions.RemoveEmptyEntries);

				foreach(string definition in definitions)
				{
					try
					{
						string trimmedDefinition = definition.Trim();

						if(trimmedDefinition != String.Empty)
						{
							int definitionLength = trimmedDefinition.Length;
							// Splitting at the first colon keeps colons inside the value, so
							// "background:url(a:b)" yields the value "url(a:b)".
							int indexOfColon = trimmedDefinition.IndexOf(':');

							if(indexOfColon >= 0)
							{
								string propertyName = trimmedDefinition.Substring(0, indexOfColon).Trim().ToLowerInvariant();
								// Only leading whitespace is removed from the value; trailing
								// whitespace is kept.
								string propertyValue = trimmedDefinition.Substring(indexOfColon + 1, definitionLength - indexOfColon - 1).TrimStart(new char[0]);

								if(!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
								{
									properties[propertyName] = propertyValue;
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

		public static string GetStyleString(Hashtable properties)
		{
			if (properties == null)
			{
				return "";
			}

			StringBuilder sb = new StringBuilder();

			// Hashtable order is not defined, so the order of properties in the output can differ
			// from the input.
			foreach (DictionaryEntry dictionaryEntry in properties)
			{
				string propertyName = ((string)dictionaryEntry.Key).Trim().ToLowerInvariant();
				if (dictionaryEntry.Value != null)
				{
					string propertyValue = ((string)dictionaryEntry.Value).Trim();

					if (!String.IsNullOrEmpty(propertyName) && !String.IsNullOrEmpty(propertyValue))
					{
						sb.AppendFormat("{0}:{1};", propertyName, dictionaryEntry.Value);
					}
				}
			}

			return sb.ToString();
		}
	}
}
