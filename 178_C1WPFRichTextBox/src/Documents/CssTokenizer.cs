/*
 * Turns CSS text into a flat list of typed tokens that ends in an Eof token. Tokenize first cuts
 * the text into rule-set pieces with SplitFromCss. Up to 300 pieces are tokenized in one pass;
 * more are grouped into chunks of 300 by CombineCss, each chunk is tokenized on a thread-pool
 * worker through PerformTokenize, and the caller blocks on every worker's handle before joining
 * the results in chunk order. InternalTokenize walks the text, taking at each position the first
 * recognizer regex that matches, and string tokens are unquoted and unescaped by DecodeString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace C1.WPF.RichTextBox.Documents
{
	// For CSS tokenizer
	// Reference: http://www.w3.org/TR/css3-syntax/#tokenization
	internal static class CssTokenizer
	{
		#region Regular Expression Pieces

		// macros (see http://www.w3.org/TR/css3-syntax/#tokenizer-definitions)
		// "(-?(({escape})|{nmstart}))({escape}|{nmchar})*";
		const string ident = @"(-?(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z]|[^\0-\177])(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z0-9-]|[^\0-\177])*)";
		// "({escape}|{nmchar})+";
		const string name = @"((((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z0-9-]|[^\0-\177])+)";

		// "({escape}|[_a-zA-Z]|{nonascii})";
		const string nmstart = @"(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z]|[^\0-\177])";

		// @"[^\0-\0177]";
		const string nonascii = @"[^\0-\177]";

		// @"(\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)";
		const string unicode = @"(\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)";

		// @"({unicode}|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])";
		const string escape = @"((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])";

		// @"({escape}|[_a-zA-Z0-9-]|{nonascii})";
		const string nmchar = @"(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z0-9-]|[^\0-\177])";

		// @"(\+|-)?([0-9]*\.[0-9]+|[0-9]+)";
		const string num = @"((\+|-)?([0-9]*\.[0-9]+|[0-9]+))";

		// @"(\""({stringchar}|\')*\""|\'({stringchar}|\"")*\')";
		const string string_ = @"(""(([^\n\r\f\\""']|\\(\n|\r\n|\r|\f)|((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD]))|')*""|'(([^\n\r\f\\""']|\\(\n|\r\n|\r|\f)|((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD]))|"")*')";

		// @"({escape}|\\{nl}|\""|\'|[^\n\r\f\\\""\'])*";
		const string stringchar = @"([^\n\r\f\\""']|\\(\n|\r\n|\r|\f)|((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD]))*";

		// @"({escape}|{nonascii}|[\x09\x21\x23-\x26\x27-\x7E])";
		const string urlchar = @"(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[\x09\x21\x23-\x26\x27-\x7E]|[^\0-\177])";
		/// <summary>
		/// Whitespace class allowed between "url(" and its contents and before the closing
		/// parenthesis.
		/// </summary>
		const string wc = "[ \\t\\r\\n\\f]";

		#endregion

		/// <summary>
		/// Carries one chunk to a worker, with parameters holding the text then the ignoreComments
		/// flag in that order, and carries its token list back; the handle is set once result is
		/// written.
		/// </summary>
		private class State
		{
			public TokenList result = null;
			public EventWaitHandle eventWaitHandle = new ManualResetEvent(false);
			public List<object> parameters = new List<object>();
		}

		/// <summary>
		/// Order decides the token: Match takes the first regex that matches at the position (each
		/// is anchored there by \G), so Uri must precede Function and Function must precede Ident,
		/// or "rgb(" would come out as Ident "rgb". There is no dimension token, so "12px" yields
		/// Number "12" then Ident "px". Char is last and takes any single character except a quote.
		/// </summary>
		static List<KeyValuePair<CssToken, Regex>> _tokenRecognizers = new List<KeyValuePair<CssToken, Regex>>
			{
				new KeyValuePair<CssToken, Regex>(CssToken.UnicodeRange, new Regex(@"\GU\+[0-9A-F]{1,6}(-[0-9A-F]{1,6})?")),

				new KeyValuePair<CssToken, Regex>(CssToken.Uri, new Regex("\\Gurl\\(" + wc + "*((" + string_ + "|" + urlchar + ")*)" + wc + "*\\)")),
				new KeyValuePair<CssToken, Regex>(CssToken.Function, new Regex(@"\G" + ident + @"\(")),

				new KeyValuePair<CssToken, Regex>(CssToken.Ident, new Regex(@"\G" + ident)),
				new KeyValuePair<CssToken, Regex>(CssToken.AtKeyword, new Regex(@"\G@" + ident)),
				new KeyValuePair<CssToken, Regex>(CssToken.String, new Regex("\\G" + string_)),
				new KeyValuePair<CssToken, Regex>(CssToken.Hash, new Regex(@"\G#(" + name + @")")),
				new KeyValuePair<CssToken, Regex>(CssToken.Number, new Regex(@"\G" + num)),
				new KeyValuePair<CssToken, Regex>(CssToken.Cdo, new Regex(@"\G<!--")),
				new KeyValuePair<CssToken, Regex>(CssToken.Cdc, new Regex(@"\G-->")),
				new KeyValuePair<CssToken, Regex>(CssToken.S, new Regex("\\G[ \\t\\r\\n\\f]+")),
				new KeyValuePair<CssToken, Regex>(CssToken.Comment, new Regex(@"\G/\*.*?\*/", RegexOptions.Singleline)),
				new KeyValuePair<CssToken, Regex>(CssToken.Includes, new Regex("\\G~=")),

				new KeyValuePair<CssToken, Regex>(CssToken.DashMatch, new Regex(@"\G\|=")),
				new KeyValuePair<CssToken, Regex>(CssToken.PrefixMatch, new Regex(@"\G\^=")),
				new KeyValuePair<CssToken, Regex>(CssToken.SuffixMatch, new Regex(@"\G\$=")),
				new KeyValuePair<CssToken, Regex>(CssToken.SubstringMatch, new Regex(@"\G\*=")),
				new KeyValuePair<CssToken, Regex>(CssToken.Char, new Regex(@"\G[^'""]")),
			};

		/// <summary>
		/// A backslash followed by a newline is a line continuation; DecodeString drops both
		/// characters.
		/// </summary>
		private static Regex newlineEscape = new Regex(@"\G\\(\n|\r\n|\r)");
		/// <summary>
		/// Both alternatives capture into "num"; one to five hex digits may be followed by one
		/// whitespace character, which is consumed, so "\41 B" decodes to "AB".
		/// </summary>
		private static Regex hexaEscape = new Regex(@"\G\\((?<num>[0-9a-fA-F]{6})|(?<num>[0-9a-fA-F]{1,5})(\r\n|\n|\r|\t|\f| )?)");

		/// <summary>
		/// Most rule-set pieces tokenized in a single pass, and the number of pieces per chunk on
		/// the threaded path.
		/// </summary>
		private const int Capcity = 300;

		private static TokenList InternalTokenize(string value, bool ignoreComments = false)
		{
			if (value == null)
			{
				return new TokenList { new CssTokenValue(CssToken.Eof, "") };
			}
			
			TokenList result = new TokenList();
			int position = 0;

			while (position < value.Length)
			{
				var match = Match(value, position);
				// Null comes back when no recognizer matches, e.g. at a quote that opens no
				// complete string; tokenizing stops there, the rest of the text is dropped, and
				// Eof is still appended.
				if (match == null || match.Value.Length == 0)
				{
					break;
				}

				// The position advances by the raw matched length before a string's Value is
				// replaced by its shorter decoded form.
				position += match.Value.Length;

				if (match.Token == CssToken.String)
				{
					match.Value = DecodeString(match.Value);
				}

				if (match.Token != CssToken.Comment || !ignoreComments)
				{
					result.Add(match);
				}
			}

			// Every returned list ends with exactly one Eof token, which callers can use as the
			// end marker.
			result.Add(new CssTokenValue(CssToken.Eof, ""));
			return result;
		}

		internal static TokenList Tokenize(string value, bool ignoreComments = false)
		{
			// Example: 650 pieces exceed 300, so CombineCss makes chunks of 300, 300 and 50
			// pieces, tokenized on three workers.
			if (SplitFromCss(value).Count <= Capcity)
			{
				return InternalTokenize(value, ignoreComments);
			}
			else
			{
				List<string> cssList = CombineCss(SplitFromCss(value));

				TokenList result = new TokenList();

				// One State and one handle per chunk; the handles are gathered so the caller can
				// wait on all of them.
				State[] states = new State[cssList.Count];
				EventWaitHandle[] eventWaitHandles = new ManualResetEvent[cssList.Count];

				for (int i = 0; i < cssList.Count; i++)
				{
					states[i] = new State();
					State state = states[i];

					eventWaitHandles[i] = state.eventWaitHandle;
					state.parameters.Add(cssList[i]);
					state.parameters.Add(ignoreComments);
					// Workers may finish in any order, but results are read back by array index,
					// so token order follows chunk order.
					ThreadPool.QueueUserWorkItem(new WaitCallback(PerformTokenize), state);
				}
				// Waiting on every handle guarantees each state.result is set before it is read.
				foreach (EventWaitHandle handle in eventWaitHandles)
				{
					handle.WaitOne();
				}

				// Each chunk list ends with its own Eof; those are left out of the joined list,
				// which ends with one final Eof.
				foreach (State state in states)
				{
					result.AddRange(state.result.Where(t => t.Token != CssToken.Eof));
				}
				result.Add(new CssTokenValue(CssToken.Eof, ""));

				return result;
			}
		}

		static void PerformTokenize(object stateObject)
		{
			State state = stateObject as State;
			if (state != null)
			{
				string cssStyle = (string)state.parameters[0];
				bool ignoreComments = (bool)state.parameters[1];

				state.result = InternalTokenize(cssStyle, ignoreComments);
				// The handle is set only after result is assigned, so the waiting thread never
				// sees a null result.
				state.eventWaitHandle.Set();
			}
		}

		/// <summary>
		/// Splits the CSS string by RuleSet
		/// </summary>
		/// <param name="css"></param>
		/// <returns></returns>
		private static List<StringBuilder> SplitFromCss(string css)
		{
			// Cuts after each '}' that lies outside a comment or a string; every character is
			// kept, so joining the pieces gives back the input. Example: "a{x:1}b{y:'}'}" yields
			// "a{x:1}" and "b{y:'}'}".
			List<StringBuilder> result = new List<StringBuilder>();
			bool create = true;
			bool comment = false;
			// '\0' means not inside a string; otherwise it holds the opening quote, and a newline
			// also ends the string.
			char quote = '\0';
			StringBuilder sb = null;
			for (int i = 0; i < css.Length; i++)
			{
				if (create)
				{
					sb = new StringBuilder();
					create = false;
				}
				sb.Append(css[i]);

				// A '}' inside a comment or a string ends no piece.
				if (comment)
				{
					if (css[i] == '*' && i + 1 < css.Length && css[i + 1] == '/')
					{
						// The '/' is consumed so it is not examined again as a possible comment
						// opener.
						sb.Append(css[++i]);
						comment = false;
					}
				}
				else if (quote != '\0')
				{
					if (css[i] == '\\' && i + 1 < css.Length)
					{
						// The escaped character is consumed, so \" does not end the string.
						sb.Append(css[++i]);
					}
					else if (css[i] == quote || css[i] == '\n')
					{
						quote = '\0';
					}
				}
				else if (css[i] == '/' && i + 1 < css.Length && css[i + 1] == '*')
				{
					sb.Append(css[++i]);
					comment = true;
				}
				else if (css[i] == '"' || css[i] == '\'')
				{
					quote = css[i];
				}
				else if (css[i] == '}')
				{
					result.Add(sb);
					create = true;
				}
			}
			// Text after the last '}' becomes a final piece; empty input gives an empty list.
			if (!create)
			{
				result.Add(sb);
			}
			return result;
		}
		private static List<string> CombineCss(List<StringBuilder> cssList)
		{
			List<string> result = new List<string>();
			// Whole groups of Capcity consecutive pieces come first, then one shorter group for
			// any remainder.
			int quotient = cssList.Count / Capcity;

			for (int i = 0; i < quotient; i++)
			{
				StringBuilder sb = new StringBuilder();
				for (int k = 0; k < Capcity; k++)
				{
					sb.Append(cssList[i * Capcity + k]);
				}
				result.Add(sb.ToString());
			}

			int remainder = cssList.Count % Capcity;
			if (remainder != 0)
			{
				StringBuilder sb2 = new StringBuilder();
				for (int i = 0; i < remainder; i++)
				{
					sb2.Append(cssList[quotient * Capcity + i]);
				}
				result.Add(sb2.ToString());
			}

			return result;
		}

		private static CssTokenValue Match(string value, int index)
		{
			foreach (var pair in _tokenRecognizers)
			{
				// Cheap pre-check, not anchored to index: the String regex is skipped when no
				// quoted run appears anywhere from index on.
				if (pair.Key == CssToken.String && !new Regex(@""".*""|'.*'").Match(value, index).Success)
				{
					continue;
				}
				var match = pair.Value.Match(value, index);
				if (match.Success)
				{
					return new CssTokenValue(pair.Key, match.Value);
				}
			}
			return null;
		}

		internal static string DecodeString(string str)
		{
			// Strings too short to hold two quotes decode to empty.
			if (str == null || str.Length < 2)
			{
				return "";
			}
			// Removes the first and last characters, the surrounding quotes of a String token.
			str = str.Substring(1, str.Length - 2);

			var result = new StringBuilder();
			int index = 0;

			while (index < str.Length)
			{
				Match match = newlineEscape.Match(str, index);
				if (match.Success)
				{
					index += match.Length;
					continue;
				}

				match = hexaEscape.Match(str, index);
				if (match.Success)
				{
					uint ucs = uint.Parse(match.Groups["num"].Value, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
					// Only values below 0xFFFF are appended as one char; larger ones, 0xFFFF
					// included, are dropped.
					if (ucs < 65535)
					{
						result.Append((char)ucs);
					}
					index += match.Length;
					continue;
				}

				// Any other escape keeps the next character literally, e.g. \' gives '; a trailing
				// lone backslash is dropped.
				if (str[index] == '\\' && ++index >= str.Length)
				{
					break;
				}
				result.Append(str[index]);
				index++;
			}

			return result.ToString();
		}

	}

	// Reference: http://www.w3.org/TR/css3-syntax/#tokenization
	internal class CssTokenValue
	{
		/// <summary>
		/// Value holds the raw matched text, or the decoded contents for String tokens.
		/// </summary>
		public CssToken Token;
		public string Value;

		public CssTokenValue(CssToken token, string value)
		{
			this.Token = token;
			this.Value = value;
		}
	}

	internal class TokenList : List<CssTokenValue>
	{
	}
}
