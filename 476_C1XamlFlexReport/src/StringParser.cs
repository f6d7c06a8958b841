using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;


#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Hidden from editor completion. These methods scan expression text and treat everything
	/// between matching quote characters as literal text that is never searched or rewritten.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public static class StringParser
	{
		#region Generic methods

		/// <summary>
		/// Specifies whether the specified character can be the first character of the identifier.
		/// </summary>
		/// <param name="c">Character value to check.</param>
		/// <returns>True if the specified character can be the first character of the identificator, False otherwise.</returns>
		public static bool IsIdentStartChar(char c)
		{
			return (c == '_' || Char.IsLetter(c));
		}

		/// <summary>
		/// Specifies whether the specified character can be used in the identifier.
		/// </summary>
		/// <param name="c">Character value to check.</param>
		/// <returns>True if the specified character can be used in the identificator, False otherwise.</returns>
		public static bool IsIdentChar(char c)
		{
			return (c == '_' || Char.IsLetterOrDigit(c));
		}
		/// <summary>
		/// Checks whether the specified string contains the specified identifier as a separate string.
		/// </summary>
		/// <param name="s">Source string.</param>
		/// <param name="ident">The identificator to be found in the source string.</param>
		/// <returns>True if the identificator is found, false - otherwise.</returns>
		public static bool ContainsIdent(string s, string ident)
		{
			// Uses the case-insensitive defaults, so "price" is found in "Price * 2".
			return IndexOfIndent(s, ident, Params.DefaultIgnoreCase) >= 0;
		}

		/// <summary>
		/// Returns the first position of the specified identificator in the specified string.
		/// </summary>
		/// <param name="s">String in which to search for an identificator.</param>
		/// <param name="ident">The identificator to search in the source string.</param>
		/// <param name="prms">Serch parameters.</param>
		/// <returns>The position of the identificator or -1 if not found.</returns>
		public static int IndexOfIndent(string s, string ident, Params prms)
		{
			if (string.IsNullOrEmpty(s))
				return -1;
			// Three kinds of token are recognised: quoted text, bracketed names and bare
			// identifiers. Any other character is stepped over one at a time.
			for (int i = 0; i < s.Length; i++)
			{
				if (prms.IsQuotes(s[i]))
				{
					char ch = s[i];
					// An unclosed quote consumes the rest of the string, so nothing after it can
					// match.
					i++;
					while (i < s.Length && s[i] != ch) //skip quoted strings
						i++;
				}
				else if (s[i] == prms.IdentOpenBracket)
				{
					int i1 = i;
					while (i < s.Length && s[i] != prms.IdentCloseBracket) // search till close bracket
						i++;
					// An unclosed bracket ends the search with -1. A bracketed name matches only
					// when its whole content equals the identifier, and the returned position is
					// the one just after the '['.
					if (i >= s.Length)
						return -1;
#if WINFORMS
					else if (i - i1 - 1 == ident.Length && C1.Win.BeldaTor.Utils.Compare(s, i1 + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#else
					else if (i - i1 - 1 == ident.Length && C1.Xaml.Document.Utils.Compare(s, i1 + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#endif
						return i1 + 1;
				}
				else if (IsIdentStartChar(s[i]))
				{
					int i1 = i;
					while (i < s.Length && IsIdentChar(s[i]))
						i++;
					// Whole-word match only: with ident "Qty", "Qty2" is not matched because the
					// full run of identifier characters is taken first.
#if WINFORMS
					if (i - i1 == ident.Length && C1.Win.BeldaTor.Utils.Compare(s, i1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#else
					if (i - i1 == ident.Length && C1.Xaml.Document.Utils.Compare(s, i1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#endif
						return i1;
				}
			}
			return -1;
		}

		/// <summary>
		/// Replaces the specified identifier with the specified value.
		/// </summary>
		/// <param name="s">Source string.</param>
		/// <param name="ident">The identificator to search.</param>
		/// <param name="newStr">New string value that will replace identifier.</param>
		/// <param name="prms">Search parameters.</param>
		/// <returns>New string with identifier replaced with new value.</returns>
		public static string ReplaceIdent(string s, string ident, string newStr, Params prms)
		{
			// Null or empty input is returned unchanged.
			if (string.IsNullOrEmpty(s))
				return s;
			int i = 0;
			StringBuilder res = new StringBuilder(s.Length);
			while (i < s.Length)
			{
				if (prms.IsQuotes(s[i]))
				{
					char ch = s[i];
					res.Append(ch);
					i++;
					while (i < s.Length && s[i] != ch)
					{
						res.Append(s[i]);
						i++;
					}
					// An unclosed quote is copied as it is, without adding a closing quote.
					if (i < s.Length)
						res.Append(ch);
				}
				else if (s[i] == prms.IdentOpenBracket)
				{
					int i1 = i;
					while (i < s.Length && s[i] != prms.IdentCloseBracket)
					{
						i++;
					}
					// An unclosed bracket is copied verbatim to the end and ends the scan.
					if (i >= s.Length)
					{
						res.Append(s.Substring(i1));
						break;
					}
#if WINFORMS
					else if (i - i1 - 1 == ident.Length && C1.Win.BeldaTor.Utils.Compare(s, i1 + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#else
					else if (i - i1 - 1 == ident.Length && C1.Xaml.Document.Utils.Compare(s, i1 + 1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#endif
					{
						// The brackets are replaced together with the name, so "[Old Name]"
						// becomes newStr alone. newStr must carry its own brackets if it needs
						// them.
						res.Append(newStr);
					}
					else
					{
						// A bracketed name that does not match is copied with both brackets.
						res.Append(s, i1, i - i1 + 1);
					}
				}
				else if (IsIdentStartChar(s[i]))
				{
					int i1 = i;
					while (i < s.Length && IsIdentChar(s[i]))
						i++;
#if WINFORMS
					if (i - i1 == ident.Length && C1.Win.BeldaTor.Utils.Compare(s, i1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#else
					if (i - i1 == ident.Length && C1.Xaml.Document.Utils.Compare(s, i1, ident, 0, ident.Length, prms.IgnoreCase) == 0)
#endif
						res.Append(newStr);
					else
						res.Append(s, i1, i - i1);
					// The scan stopped on the character after the identifier. It is copied here
					// because the shared increment below steps past it.
					if (i < s.Length)
						res.Append(s[i]);
				}
				else
				{
					res.Append(s[i]);
				}
				i++;
			}
			return res.ToString();
		}

		/// <summary>
		/// Replaces one string value to other (according to the specified identifiers).
		/// </summary>
		/// <param name="s">Source string.</param>
		/// <param name="oldStr">String to be replaced.</param>
		/// <param name="newStr">New string. Replaces the specified string value.</param>
		/// <param name="prms">Search parameters.</param>
		/// <returns>New string with string value replaced with new value.</returns>
		public static string Replace(string s, string oldStr, string newStr, Params prms)
		{
			// Unlike ReplaceIdent, this matches raw substrings and ignores brackets: replacing
			// "id" with "n" in "idx + id" gives "nx + n". Null or empty input is returned
			// unchanged.
			if (string.IsNullOrEmpty(s))
				return s;

			var res = new StringBuilder();
			char? quote = null;
			int i = 0;
			while (i < s.Length)
			{
				if (quote != null) // skip quoted strings
				{
					if (s[i] == quote.Value)
						quote = null;
				}
				else if(prms.IsQuotes(s[i]))
				{
					quote = s[i];
				}
#if WINFORMS
				else if (C1.Win.BeldaTor.Utils.Compare(s, i, oldStr, 0, oldStr.Length, prms.IgnoreCase) == 0)
#else
				else if (C1.Xaml.Document.Utils.Compare(s, i, oldStr, 0, oldStr.Length, prms.IgnoreCase) == 0)
#endif
				{
					res.Append(newStr);
					i += oldStr.Length;
					continue;
				}
				// Quote characters and quoted text are copied unchanged.
				res.Append(s[i]);
				i++;
			}
			return res.ToString();
		}


		/// <summary>
		/// Searches the string for the specified substring.
		/// </summary>
		/// <param name="s">String that will be searched for the substring.</param>
		/// <param name="str">The substring the search for.</param>
		/// <param name="prms">Search parameters.</param>
		/// <remarks>Returns the position of the first substring found or -1 in case of absence.</remarks>
		public static int IndexOf(string s, string str, Params prms)
		{
			// Same raw substring search as Replace. Only quoted text is skipped, so text inside
			// brackets can match.
			if (string.IsNullOrEmpty(s))
				return -1;
			char? quote = null;
			for (int i = 0; i < s.Length; i++)
			{
				if (quote != null) // skip quoted strings
				{
					if (s[i] == quote.Value)
						quote = null;
				}
				else if (prms.IsQuotes(s[i]))
				{
					quote = s[i];
				}
#if WINFORMS
				else if (C1.Win.BeldaTor.Utils.Compare(s, i, str, 0, str.Length, prms.IgnoreCase) == 0)
#else
				else if (C1.Xaml.Document.Utils.Compare(s, i, str, 0, str.Length, prms.IgnoreCase) == 0)
#endif
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Escapes string to be used as an identifier.
		/// </summary>
		/// <param name="s">String to be escaped.</param>
		public static string Bracket(string s)
		{
			if (string.IsNullOrEmpty(s))
				return s;
			// Only names containing a space, '.', '-', '$' or '#' get brackets: "Order Date"
			// becomes "[Order Date]", and "Amount" stays as it is.
			if (s.IndexOfAny(s_NeedBrackets) < 0)
				return s;
			// Text holding brackets, parentheses, operators or commas is returned as is, so
			// expressions and already bracketed names are never wrapped again.
			if (s.IndexOfAny(s_NoBrackets) > -1)
			{
				return s;
			}
			else
			{
				return '[' + s + ']';
			}
		}

		/// <summary>
		/// Specifies whether string has begin and end brackets or not.
		/// </summary>
		/// <param name="s">Source string</param>
		/// <returns>True if string has begin and end brackets, false otherwise.</returns>
		public static bool IsBracket(string s)
		{
			return s != null && s.StartsWith("[") && s.EndsWith("]"); 
		}

		/// <summary>
		/// Unescapes string from beign-end brackets.
		/// </summary>
		/// <param name="s">String to unescape.</param>
		/// <returns>Unescaped string.</returns>
		public static string Unbracket(string s)
		{
			// Passing both checks implies at least two characters, so "[]" yields an empty string.
			return IsBracket(s) ? s.Substring(1, s.Length - 2) : s;
		}

		/// <summary>
		/// Escapes SQL object name to be used as an identifier.
		/// </summary>
		/// <param name="s">String to be escaped.</param>
		public static string BracketSqlObject(string s)
		{
			// Each dot-separated part is bracketed on its own, so the dots never force brackets:
			// "dbo.Order Details" gives "dbo.[Order Details]". A null argument throws here.
			string[] parts = s.Split('.');
			var res = new StringBuilder();
			foreach (string t in parts)
			{
				res.Append(Bracket(t.Trim()));
				res.Append('.');
			}
			// Split always yields at least one part, so there is always a trailing dot to remove.
			res.Remove(res.Length - 1, 1);
			return res.ToString();
		}
		#endregion

		#region private data
		/// <summary>
		/// Characters that make a name need brackets.
		/// </summary>
		static char[] s_NeedBrackets = new char[] {' ', '.', '-', '$', '#'};
		/// <summary>
		/// Characters that mark the text as something other than a plain name, so Bracket leaves it
		/// unchanged.
		/// </summary>
		static char[] s_NoBrackets = new char[] {'[', ']', '(', ')', '+', '*', '/', ','};
		#endregion

		#region Searching parameters
		/// <summary>
		/// Used by the methods in <see cref="StringParser"/> to specify searching parameters.
		/// </summary>
		public struct Params
		{
			/// <summary>
			/// Default parameters (case-insensitive search).
			/// </summary>
			public static readonly Params DefaultIgnoreCase = new Params()
			{
				IgnoreCase = true,
				QuotesChar = new char[] { QUOTES_CHAR, Apostrophe },
				IdentOpenBracket = BEGIN_IDENT_CHAR,
				IdentCloseBracket = END_IDENT_CHAR
			};

			/// <summary>
			/// Default parameters (case-sensitive search)
			/// </summary>
			public static readonly Params Default = new Params()
			{
				IgnoreCase = false,
				QuotesChar = new char[] { QUOTES_CHAR, Apostrophe },
				IdentOpenBracket = BEGIN_IDENT_CHAR,
				IdentCloseBracket = END_IDENT_CHAR
			};

			/// <summary>
			/// Case-insensitive search.
			/// </summary>
			public bool IgnoreCase;
			/// <summary>
			/// Characters considered as a string quotes.
			/// </summary>
			public char[] QuotesChar;
			/// <summary>
			/// Identifier open bracket character.
			/// </summary>
			public char IdentOpenBracket;
			/// <summary>
			/// Identifier close bracket character.
			/// </summary>
			public char IdentCloseBracket;

			/// <summary>
			/// Specifies whether the specified character is a string quotes character.
			/// </summary>
			/// <param name="c">Character to check if it's a quotes character.</param>
			/// <returns>True if the specified character is a string quotes character;False otherwise.</returns>
			public bool IsQuotes(char c)
			{
				// default(Params) has no quote characters, so nothing is treated as quoted text,
				// and both bracket characters are '\0'.
				if (QuotesChar == null)
					return false;
				return QuotesChar.Contains(c);
			}
		}
		#endregion

		#region Strings comparison
		/// <summary>
		/// Compares the specified substring according to the brackets.
		/// </summary>
		/// <remarks>
		/// If one of the strings isn't bracketed, then it's compared by wrapping into brackets.
		/// </remarks>
		/// <param name="s1">The first string to compare.</param>
		/// <param name="s2">The second string to compare.</param>
		/// <returns>
		/// True if the strings are equal (case-insensitive), false otherwise.
		/// </returns>
		internal static bool BracketEqual(string s1, string s2)
		{
			// Only the first character decides whether a side counts as bracketed.
			bool br1 = s1 != null && s1.Length > 0 && s1[0] == '[';
			bool br2 = s2 != null && s2.Length > 0 && s2[0] == '[';
			// Brackets are added only when exactly one side has them. Bracket adds none to a plain
			// name, so "[Name]" and "Name" compare unequal, while "[Order Date]" and "Order Date"
			// compare equal.
			if (br1 != br2)
			{
				if (!br1)
				{
					s1 = Bracket(s1);
				}
				if (!br2)
				{
					s2 = Bracket(s2);
				}
			}
			return String.Compare(s1, s2, StringComparison.OrdinalIgnoreCase)==0;
		}

		#endregion

		#region Bounds
		/// <summary>
		/// QUOTES_CHAR holds the single quote and Apostrophe the double quote. The default
		/// parameters treat both as string delimiters.
		/// </summary>
		const char QUOTES_CHAR = '\'';
		const char Apostrophe = '"';
		const char BEGIN_IDENT_CHAR = '[';
		const char END_IDENT_CHAR = ']';
		#endregion
	}
}
