// Written for 008_C1 from its caller VDLExprFuncImpl.VDLLike (it stands in no part): a LIKE pattern
// with its wildcard characters and escapes, matched against a string under a culture and case rule.
namespace C1.C1DataExtender
{
	using System.Collections.Generic;
	using System.Globalization;

	internal class LikeTestOption
	{
		private enum TokenKind { Literal, AnyRun, OneChar }

		private struct Token
		{
			public TokenKind Kind;
			public string Text;
		}

		private readonly List<Token> _tokens = new List<Token>();
		private readonly CompareInfo _compare;
		private readonly CompareOptions _options;
		private readonly bool _matchWhole;

		/// <param name="pattern">The pattern.</param>
		/// <param name="escapes">Escapes: a one-character string makes the next character literal, "[]" makes
		/// what stands between the brackets literal; null for none.</param>
		/// <param name="anyRunChars">The characters that match any run of characters.</param>
		/// <param name="oneCharChars">The characters that match exactly one character.</param>
		/// <param name="culture">The culture characters are compared in.</param>
		/// <param name="ignoreCase">Whether case is ignored.</param>
		/// <param name="matchWhole">Whether the pattern must cover the whole input rather than a prefix of it.</param>
		public LikeTestOption(string pattern, string[] escapes, string anyRunChars, string oneCharChars,
			CultureInfo culture, bool ignoreCase, bool matchWhole)
		{
			_compare = (culture ?? CultureInfo.CurrentCulture).CompareInfo;
			_options = ignoreCase ? CompareOptions.IgnoreCase : CompareOptions.None;
			_matchWhole = matchWhole;

			bool brackets = false;
			string escapeChar = null;
			if (escapes != null)
			{
				foreach (string e in escapes)
				{
					if (e == "[]") brackets = true;
					else if (!string.IsNullOrEmpty(e)) escapeChar = e.Substring(0, 1);
				}
			}

			for (int i = 0; i < pattern.Length; i++)
			{
				string c = pattern.Substring(i, 1);
				if (escapeChar != null && c == escapeChar && i + 1 < pattern.Length)
				{
					Add(TokenKind.Literal, pattern.Substring(++i, 1));
				}
				else if (brackets && c == "[" && pattern.IndexOf(']', i + 1) > i)
				{
					int close = pattern.IndexOf(']', i + 1);
					foreach (char literal in pattern.Substring(i + 1, close - i - 1))
						Add(TokenKind.Literal, literal.ToString());
					i = close;
				}
				else if (anyRunChars != null && anyRunChars.Contains(c))
				{
					Add(TokenKind.AnyRun, c);
				}
				else if (oneCharChars != null && oneCharChars.Contains(c))
				{
					Add(TokenKind.OneChar, c);
				}
				else
				{
					Add(TokenKind.Literal, c);
				}
			}
		}

		private void Add(TokenKind kind, string text)
		{
			Token t;
			t.Kind = kind;
			t.Text = text;
			_tokens.Add(t);
		}

		/// <summary>Whether the input matches the pattern.</summary>
		public bool IsLikable(string input)
		{
			if (input == null)
				return false;
			// match[j]: the first i characters of the input can be matched by the first j tokens
			bool[] match = new bool[_tokens.Count + 1];
			match[0] = true;
			for (int j = 1; j <= _tokens.Count; j++)
				match[j] = match[j - 1] && _tokens[j - 1].Kind == TokenKind.AnyRun;
			bool prefixMatched = match[_tokens.Count];

			for (int i = 1; i <= input.Length; i++)
			{
				bool[] next = new bool[_tokens.Count + 1];
				string ch = input.Substring(i - 1, 1);
				for (int j = 1; j <= _tokens.Count; j++)
				{
					Token t = _tokens[j - 1];
					switch (t.Kind)
					{
						case TokenKind.AnyRun:
							next[j] = next[j - 1] || match[j];
							break;
						case TokenKind.OneChar:
							next[j] = match[j - 1];
							break;
						default:
							next[j] = match[j - 1] && _compare.Compare(ch, t.Text, _options) == 0;
							break;
					}
				}
				match = next;
				if (match[_tokens.Count]) prefixMatched = true;
			}
			return _matchWhole ? match[_tokens.Count] : prefixMatched;
		}
	}
}
