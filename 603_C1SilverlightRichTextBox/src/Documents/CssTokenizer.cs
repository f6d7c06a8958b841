/*
 * Turns CSS text into a flat list of typed tokens that ends with a single Eof token. At each
 * position the recognizers are tried in order and the first match wins, and quoted strings are
 * unescaped as they are read. Large input is first cut at top-level closing braces, regrouped into
 * chunks of Capcity pieces, and each chunk is tokenized on a thread-pool worker. The caller waits
 * on one event per chunk and joins the results in source order. A State's result is written by its
 * worker before its event is set, and the caller reads it only after waiting on that event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Globalization;

namespace C1.Silverlight.RichTextBox.Documents {
	/// <summary>
	/// Css tokenizer
	/// </summary>
	internal static class CssTokenizer {
		#region Regular Experssion Definitons
		// Definitions are same as css spec: http://www.w3.org/TR/CSS21/grammar.html#scanner
		const string ident = @"(-?(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z]|[^\0-\177])(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z0-9-]|[^\0-\177])*)";
		const string name = @"((((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z0-9-]|[^\0-\177])+)";
		const string nmstart = @"(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z]|[^\0-\177])";
		const string nonascii = @"[^\0-\177]";
		const string unicode = @"(\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)";
		const string escape = @"((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])";
		const string nmchar = @"(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[_a-zA-Z0-9-]|[^\0-\177])";
		const string num = @"((\+|-)?([0-9]*\.[0-9]+|[0-9]+))";
		const string string_ = "(\"(([^\\n\\r\\f\\\\\"']|\\\\(\\n|\\r\\n|\\r|\\f)|((\\\\[0-9a-fA-F]{1,6}(\\r\\n|[ \\n\\r\\t\\f])?)|\\\\[\\x20-\\x7E\\x80-\\uD7FF\\uE000-\\uFFFD]))|')*\"|'(([^\\n\\r\\f\\\\\"']|\\\\(\\n|\\r\\n|\\r|\\f)|((\\\\[0-9a-fA-F]{1,6}(\\r\\n|[ \\n\\r\\t\\f])?)|\\\\[\\x20-\\x7E\\x80-\\uD7FF\\uE000-\\uFFFD]))|\")*')";
		const string stringchar = "([^\\n\\r\\f\\\\\"']|\\\\(\\n|\\r\\n|\\r|\\f)|((\\\\[0-9a-fA-F]{1,6}(\\r\\n|[ \\n\\r\\t\\f])?)|\\\\[\\x20-\\x7E\\x80-\\uD7FF\\uE000-\\uFFFD]))*";
		const string urlchar = @"(((\\[0-9a-fA-F]{1,6}(\r\n|[ \n\r\t\f])?)|\\[\x20-\x7E\x80-\uD7FF\uE000-\uFFFD])|[\x09\x21\x23-\x26\x27-\x7E]|[^\0-\177])";
		/// <summary>
		/// Whitespace class, reused by the Uri and S recognizers.
		/// </summary>
		const string wc = @"[ \t\r\n\f]";

		// defintions of tokens
		static List<KeyValuePair<CssToken, Regex>> _tokenRecognizers = new List<KeyValuePair<CssToken, Regex>> {
			new KeyValuePair<CssToken, Regex>(CssToken.UnicodeRange, new Regex(@"\GU\+[0-9A-F]{1,6}(-[0-9A-F]{1,6})?")),
			new KeyValuePair<CssToken, Regex>(CssToken.Uri, new Regex(@"\Gurl\(" + wc + "*" + "((" + string_ + ")|" + urlchar + "*)" + wc + @"*\)")),
			new KeyValuePair<CssToken, Regex>(CssToken.Function, new Regex(@"\G" + ident + @"\(")),
			new KeyValuePair<CssToken, Regex>(CssToken.Ident, new Regex(@"\G" + ident)),
			new KeyValuePair<CssToken, Regex>(CssToken.AtKeyword, new Regex(@"\G@" + ident)),
			new KeyValuePair<CssToken, Regex>(CssToken.String, new Regex(@"\G" + string_)),
			new KeyValuePair<CssToken, Regex>(CssToken.Hash, new Regex(@"\G#" + name)),
			new KeyValuePair<CssToken, Regex>(CssToken.Number, new Regex(@"\G" + num)),
			new KeyValuePair<CssToken, Regex>(CssToken.Cdo, new Regex(@"\G<!--")),
			new KeyValuePair<CssToken, Regex>(CssToken.Cdc, new Regex(@"\G-->")),
			new KeyValuePair<CssToken, Regex>(CssToken.S, new Regex(@"\G" + wc + "+")),
			new KeyValuePair<CssToken, Regex>(CssToken.Comment, new Regex(@"\G/\*.*?\*/", RegexOptions.Singleline)),
			new KeyValuePair<CssToken, Regex>(CssToken.Includes, new Regex(@"\G~=")),
			new KeyValuePair<CssToken, Regex>(CssToken.DashMatch, new Regex(@"\G\|=")),
			new KeyValuePair<CssToken, Regex>(CssToken.PrefixMatch, new Regex(@"\G\^=")),
			new KeyValuePair<CssToken, Regex>(CssToken.SuffixMatch, new Regex(@"\G\$=")),
			new KeyValuePair<CssToken, Regex>(CssToken.SubstringMatch, new Regex(@"\G\*=")),
			new KeyValuePair<CssToken, Regex>(CssToken.Char, new Regex("\\G[^'\"]"))
		};

		// regular expressions for decoding string
		static Regex newlineEscape = new Regex(@"\G\\(\n|\r\n|\r)");
		/// <summary>
		/// A six-digit escape stops at the sixth digit, while a shorter one also consumes one
		/// following whitespace character (CRLF counts as one) that is not part of the result. Both
		/// forms capture their digits in the group num.
		/// </summary>
		static Regex hexaEscape = new Regex(@"\G\\((?<num>[0-9a-fA-F]{6})|(?<num>[0-9a-fA-F]{1,5})(\r\n|\n|\r|\t|\f| )?)");
		#endregion Regular Experssion Definitons

		#region Inner Classes
		/// <summary>
		/// Per-chunk work item: parameters holds the chunk text, then the ignoreComments flag, in
		/// the order PerformTokenize reads them.
		/// </summary>
		class State {
			public TokenList result;
			/// <summary>
			/// A ManualResetEvent stays signalled once set, so waiting after the worker has already
			/// finished returns at once.
			/// </summary>
			public EventWaitHandle eventWaitHandle = new ManualResetEvent(false);
			public List<object> parameters = new List<object>();
		}		
		#endregion Inner Classes

		#region Constants
		/// <summary>
		/// Piece count above which Tokenize goes parallel, and also the number of pieces per chunk.
		/// </summary>
		private const int Capcity = 300;
		#endregion Constants

		#region Tokenize methods
		/// <summary>
		/// Null gives a list holding only Eof. Tokenizing stops at the first position no recognizer
		/// matches, such as a lone quote with no closing partner, since Char excludes quotes. The
		/// rest of the text is dropped, but Eof is still appended.
		/// </summary>
		private static TokenList InternalTokenize(string value, bool ignoreComments = false) {
			if (value == null) {
				return new TokenList() { new CssTokenValue(CssToken.Eof, "") };
			}

			var tokens = new TokenList();

			var index = 0;
			while (index < value.Length) {
				var cssToken = Match(value, index);
				if (cssToken == null || cssToken.Value.Length == 0) {
					break;
				}
				// Advance by the raw matched length before a string's value is replaced by its
				// shorter decoded form.
				index += cssToken.Value.Length;
				if (cssToken.Token == CssToken.String) {
					cssToken.Value = DecodeString(cssToken.Value);
				}
				if (!(cssToken.Token == CssToken.Comment && ignoreComments)) {
					tokens.Add(cssToken);
				}

			}
			tokens.Add(new CssTokenValue(CssToken.Eof, ""));
			return tokens;
		}

		/// <summary>
		/// Tokenize css and remove comments 
		/// </summary>
		internal static TokenList Tokenize(string value, bool ignoreComments = false) {
			// With 650 pieces, CombineCss yields chunks of 300, 300 and 50 pieces, so three work
			// items run. With 300 or fewer pieces, the whole text is tokenized on this thread.
			List<StringBuilder> cssList = SplitFromCss(value);
			//For large css, tokenize in parallel.
			if (cssList.Count <= Capcity) {
				return InternalTokenize(value, ignoreComments);
			} else {
				List<StringBuilder> cssSplitList = SplitFromCss(value);
				List<string> cssStringList = CombineCss(cssSplitList);

				TokenList returnCssTokens = new TokenList();
				State[] stateList = new State[cssStringList.Count];
				EventWaitHandle[] eventHandleList = new ManualResetEvent[cssStringList.Count];
				for (int i = 0; i < cssStringList.Count; i++) {
					stateList[i] = new State();
					State state = stateList[i];
					eventHandleList[i] = state.eventWaitHandle;
					state.parameters.Add(cssStringList[i]);
					state.parameters.Add(ignoreComments);
					ThreadPool.QueueUserWorkItem(new WaitCallback(PerformTokenize), state);
				}

				//Waiting for all threadpool task complete.
				foreach (EventWaitHandle handle in eventHandleList) {
					// Every chunk must finish before merging, because state.result is null until
					// its worker has run.
					handle.WaitOne();
				}

				// Merging in stateList order keeps tokens in source order whatever order the
				// threads finish; each chunk's own Eof is left out and one final Eof ends the list.
				foreach (State state in stateList) {
					returnCssTokens.AddRange(state.result.Where(t => t.Token != CssToken.Eof));
				}
				returnCssTokens.Add(new CssTokenValue(CssToken.Eof, ""));

				return returnCssTokens;
			}
		}

		//Working method in parallel.
		private static void PerformTokenize(object stateObject) {
			var state = (stateObject as State);
			if (state != null && stateObject != null) {
				string css = (string)state.parameters[0];
				var ignoreComments = (bool)state.parameters[1];

				state.result = InternalTokenize(css, ignoreComments);

				//Call back and notify compeletion of this threadpool taks.
				state.eventWaitHandle.Set();
			}
		}

		//Split css string to small css.
		private static List<StringBuilder> SplitFromCss(string css) {
			//Collect all of the small css.
			var cssList = new List<StringBuilder>();
			// flag asks for a new builder on the next character. comment and quote track whether a
			// '}' sits inside a comment or string, where it must not end a piece.
			var flag = true;
			var comment = false;
			var quote = '\0';
			StringBuilder currentCss = null;

			// Characters after the last '}' form one last piece, so trailing text without a
			// closing brace is kept in the parallel path.
			for (int i = 0; i < css.Length; i++) {
				if (flag) {
					currentCss = new StringBuilder();
					flag = false;
				}

				currentCss.Append(css[i]);
				
				//A closing brace ends a small css, unless it is inside a comment or a string.
				if (comment) {
					if (css[i] == '*' && i + 1 < css.Length && css[i + 1] == '/') {
						currentCss.Append(css[++i]);
						comment = false;
					}
				} else if (quote != '\0') {
					// A backslash copies the next character too, so an escaped quote does not
					// close the string.
					if (css[i] == '\\' && i + 1 < css.Length) {
						currentCss.Append(css[++i]);
					} else if (css[i] == quote || css[i] == '\n') {
						quote = '\0';
					}
				} else if (css[i] == '/' && i + 1 < css.Length && css[i + 1] == '*') {
					currentCss.Append(css[++i]);
					comment = true;
				} else if (css[i] == '"' || css[i] == '\'') {
					quote = css[i];
				} else if (css[i] == '}') {
					cssList.Add(currentCss);
					flag = true;
				}
			}

			// Text after the last '}' becomes one more piece. "a{}b{c}d" yields "a{}", "b{c}" and
			// "d", and an empty string yields an empty list. The pieces are contiguous, so
			// concatenating them rebuilds the input.
			if (!flag) {
				cssList.Add(currentCss);
			}

			return cssList;
		}

		//Combine small css.
		private static List<string> CombineCss(List<StringBuilder> cssList) {
			//Each small css combine int subCss.
			var returnList = new List<string>();

			//Calculate all the combined css count.
			var cssCount = cssList.Count / Capcity;

			// Builds the full chunks of Capcity pieces each. Pieces are appended in order, so the
			// joined chunks rebuild the original text.
			for (int i = 0; i < cssCount; i++) {
				var subCss = new StringBuilder();
				for (int j = 0; j < Capcity; j++) {
					subCss.Append(cssList[i * Capcity + j]);
				}
				returnList.Add(subCss.ToString());
			}

			// Pieces left over after the full chunks form one last, smaller chunk.
			var count = cssList.Count % Capcity;
			if (count != 0) {
				StringBuilder subCss = new StringBuilder();
				for (int i = 0; i < count; i++) {
					subCss.Append(cssList[(Capcity * cssCount) + i]);
				}

				returnList.Add(subCss.ToString());
			}

			return returnList;
		}

		/// <summary>
		/// Tries recognizers in list order and returns the first that matches exactly at index,
		/// since each pattern starts with \G. Uri is tried before Function and Function before
		/// Ident, so "url(" and "rgb(" each become one token. Char comes last and takes any single
		/// non-quote character. Returns null when nothing matches.
		/// </summary>
		private static CssTokenValue Match(string value, int index) {
			foreach (var tokenRecognizer in _tokenRecognizers) {
				// Skips the String recognizer when no quoted pair appears at or after index. This
				// search is not anchored at index.
				if (tokenRecognizer.Key == CssToken.String && !new Regex("\".*\"|'.*'").Match(value, index).Success)
					continue;

				var m = tokenRecognizer.Value.Match(value, index);
				if (m.Success) {
					var token = new CssTokenValue(tokenRecognizer.Key, m.Value);
					return token;
				}
			}

			return null;
		}

		/// <summary>
		/// Decode string
		/// </summary>
		internal static string DecodeString(string str) {
			// With fewer than two characters there are no enclosing quotes to strip, so the result
			// is empty.
			if (str == null || str.Length < 2) {
				return "";
			}

			// remove ' or " from both side
			str = str.Substring(1, str.Length - 2);

			var sb = new StringBuilder();
			int index = 0;
			while (index < str.Length) {
				// A backslash-newline pair is removed, so a quoted a, backslash, newline, b
				// decodes to "ab".
				var m = newlineEscape.Match(str, index);
				if (m.Success) {
					// newline escape -> ignore
					index += m.Length;
					continue;
				}
				m = hexaEscape.Match(str, index);
				if (m.Success) {
					// append character from unicode representation
					var chNumber = UInt32.Parse(m.Groups["num"].Value, NumberStyles.AllowHexSpecifier | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture);
					// Code points of 0xFFFF and above are skipped rather than appended. For
					// example, "\26 B" gives "&B" because the space after 26 is consumed by the
					// escape.
					if (chNumber < 0xFFFF) {
						sb.Append((char)chNumber);
					}
					index += m.Length;
					continue;
				}
				// Any other backslash is dropped and the following character is kept as is, so
				// "\;" gives ";". A lone trailing backslash is discarded.
				if (str[index] == '\\') {
					if (++index >= str.Length) {
						break;
					}
				}
				sb.Append(str[index]);
				index++;
			}

			return sb.ToString();
		}
		#endregion Tokenize methods
	}

	#region classes
	/// <summary>
	/// A token kind plus its text. Value is writable so the tokenizer can replace a string's raw
	/// text with its decoded form.
	/// </summary>
	internal class CssTokenValue {
		public CssToken Token;
		public string Value;

		public CssTokenValue(CssToken token, string value) {
			this.Token = token;
			this.Value = value;
		}
	}

	
	internal class TokenList : List<CssTokenValue> {}
	#endregion classes
}
