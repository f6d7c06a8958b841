/*
 * Builds four lexicons once, in the static constructor, and exposes them through read-only
 * properties. FormatParser reads MainLexicon to split a format into tokens and QuantifierLexicon
 * to read repeat counts. The nested pattern classes implement IPattern.Match, which returns the
 * matched length with 0 meaning no match, and ITextFilter.Filter, which turns matched text into
 * its replacement. Tokens are identified by the distinct object instances in LexiconTokens.
 */
using System;
using System.Globalization;
using C1.Win.GaldaZo;
using C1.Framework.Text.Lexicons;

internal abstract class LexiconRegistry
{
	/// <summary>
	/// Assigned only in Define, so after type initialization these never change.
	/// </summary>
	private static Lexicon s_mainLexicon;
	private static Lexicon s_keywordLexicon;
	private static Lexicon s_quantifierLexicon;
	private static Lexicon s_literalLexicon;

	/// <summary>
	/// Runs before the first access to any static member, so every property already returns a built
	/// lexicon.
	/// </summary>
	static LexiconRegistry()
	{
		Define();
	}

	protected LexiconRegistry()
	{
	}

	// Lexical
	public static Lexicon MainLexicon
	{
		get{ return s_mainLexicon; }
	}

	public static Lexicon KeywordLexicon
	{
		get{ return s_keywordLexicon; }
	}

	public static Lexicon QuantifierLexicon
	{
		get{ return s_quantifierLexicon; }
	}

	public static Lexicon LiteralLexicon
	{
		get{ return s_literalLexicon; }
	}

	private static void Define()
	{
		// Keywords.
		string[] keywords = new string[]
			{
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperA.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperA.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.LowerA.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthLowerA.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperD.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperD.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperB.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperB.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperX.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperX.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperW.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperW.ToString()
			};
		// Paired with keywords by index: \A with A-Z, \a with a-z, \D with 0-9, \B with 0-1, \X
		// with 0-9A-Fa-f and \W with a-zA-Z_0-9. Each full-width keyword pairs with the same range
		// built from full-width characters. Both arrays must keep the same length and order, or
		// KeywordPattern throws or maps a keyword to the wrong range.
		string[] translates = new string[]
			{
				 "" + LexiconTokens.UpperA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.UpperZ.ToString(),
				 "" + LexiconTokens.FullWidthUpperA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthUpperZ.ToString(),
				 "" + LexiconTokens.LowerA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.LowerZ.ToString(),
				 "" + LexiconTokens.FullWidthLowerA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthLowerZ.ToString(),
				 "" + LexiconTokens.Digit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.Digit9.ToString(),
				 "" + LexiconTokens.FullWidthDigit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthDigit9.ToString(),
				 "" + LexiconTokens.Digit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.Digit1.ToString(),
				 "" + LexiconTokens.FullWidthDigit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthDigit1.ToString(),
				 "" + LexiconTokens.Digit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.Digit9.ToString() + LexiconTokens.UpperA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.UpperF.ToString() + LexiconTokens.LowerA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.LowerF.ToString(),
				 "" + LexiconTokens.FullWidthDigit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthDigit9.ToString() + LexiconTokens.FullWidthUpperA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthUpperF.ToString() + LexiconTokens.FullWidthLowerA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthLowerF.ToString(),
				 "" + LexiconTokens.LowerA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.LowerZ.ToString() + LexiconTokens.UpperA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.UpperZ.ToString() + LexiconTokens.Underscore.ToString() + LexiconTokens.Digit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.Digit9.ToString(),
				 "" + LexiconTokens.FullWidthLowerA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthLowerZ.ToString() + LexiconTokens.FullWidthUpperA.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthUpperZ.ToString() + LexiconTokens.FullWidthUnderscore.ToString() + LexiconTokens.FullWidthDigit0.ToString() + LexiconTokens.Hyphen.ToString() + LexiconTokens.FullWidthDigit9.ToString()
			};
		// Group escapes whose letters are mostly full-width forms, plus the ASCII K, H and N.
		string[] wideKeywords = new string[]
			{
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperK.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperK.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperJ.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperZ.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperH.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.UpperN.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperN.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperG.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperT.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperM.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperI.ToString(),
				 "" + LexiconTokens.Backslash.ToString() + LexiconTokens.FullWidthUpperV.ToString()
			};
		// Each entry is the letter after the backslash in the matching wideKeywords entry, so
		// Filter("\K") returns "K".
		string[] wideTranslates = new string[]
			{
				 "" + LexiconTokens.UpperK.ToString(),
				 "" + LexiconTokens.FullWidthUpperK.ToString(),
				 "" + LexiconTokens.FullWidthUpperJ.ToString(),
				 "" + LexiconTokens.FullWidthUpperZ.ToString(),
				 "" + LexiconTokens.UpperH.ToString(),
				 "" + LexiconTokens.UpperN.ToString(),
				 "" + LexiconTokens.FullWidthUpperN.ToString(),
				 "" + LexiconTokens.FullWidthUpperG.ToString(),
				 "" + LexiconTokens.FullWidthUpperT.ToString(),
				 "" + LexiconTokens.FullWidthUpperM.ToString(),
				 "" + LexiconTokens.FullWidthUpperI.ToString(),
				 "" + LexiconTokens.FullWidthUpperV.ToString()
			};

		// Lexicons.
		s_mainLexicon = new Lexicon(LexiconTokens.Backslash, LexiconTokens.TextToken);
		// Hex and octal escapes come out as TextToken, so ParseTokens folds them into the
		// surrounding label text.
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new HexAsciiPattern(), MatchingSwitches.Priority));
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new HexUnicodePattern(), MatchingSwitches.Priority));
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new OctalPattern(), MatchingSwitches.Priority));
		// Keywords are passed as their own translations, so a filter on these matches returns the
		// keyword unchanged.
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.GroupOpenToken, new KeywordPattern(keywords, keywords), MatchingSwitches.Priority));
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.OptionalGroupToken, new KeywordPattern(wideKeywords, wideKeywords), MatchingSwitches.Priority));
		// Brace quotations become quantifiers and bracket quotations become groups. Parenthesized
		// quotations get ParenOpenToken, which ParseTokens does not accept.
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.QuantifierToken, new CharacterQuotationPattern(LexiconTokens.Backslash, '{', '}', false, true)));
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.GroupOpenToken, new CharacterQuotationPattern(LexiconTokens.Backslash, '[', ']', false, true)));
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.ParenOpenToken, new CharacterQuotationPattern(LexiconTokens.Backslash, '(', ')', false, true)));
		// The shorthand quantifiers translate to quantifier text that GetQuantifier reads as *:
		// 0..64, +: 1..64 and ?: 0..1.
		s_mainLexicon.Add(new LexiconItem(LexiconTokens.QuantifierToken, new KeywordPattern(new string[]{"*", "+", "?"}, new string[]{"0,", "1,", "0,1"}), MatchingSwitches.Priority));
		// keywordLexicon.
		s_keywordLexicon = new Lexicon(LexiconTokens.Backslash, LexiconTokens.TextToken);
		s_keywordLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new HexAsciiPattern(), MatchingSwitches.Priority));
		s_keywordLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new HexUnicodePattern(), MatchingSwitches.Priority));
		s_keywordLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new OctalPattern(), MatchingSwitches.Priority));
		s_keywordLexicon.Add(new LexiconItem(LexiconTokens.GroupOpenToken, new KeywordPattern(keywords, translates), MatchingSwitches.Priority));
		s_keywordLexicon.Add(new LexiconItem(LexiconTokens.OptionalGroupToken, new KeywordPattern(wideKeywords, wideTranslates), MatchingSwitches.Priority));
		s_keywordLexicon.Add(new LexiconItem(LexiconTokens.RangeSeparatorToken, new StringPattern(LexiconTokens.Hyphen.ToString())));
		s_keywordLexicon.Add(new LexiconItem(LexiconTokens.UnboundedToken, new StringPattern(LexiconTokens.Caret.ToString())));
		// quantifierLexicon.
		s_quantifierLexicon = new Lexicon(LexiconTokens.Backslash, LexiconTokens.TextToken);
		s_quantifierLexicon.Add(new LexiconItem(LexiconTokens.UnboundedToken, new StringPattern(LexiconTokens.Comma.ToString()), MatchingSwitches.Priority));
		s_quantifierLexicon.Add(new LexiconItem(LexiconTokens.ExcludeToken, new ExcludeStringsPattern(new string[]{ LexiconTokens.Backslash.ToString() }, @"Not supports '\' in the quantifier"), MatchingSwitches.Priority));
		// literalLexicon.
		s_literalLexicon = new Lexicon(LexiconTokens.Backslash, LexiconTokens.TextToken);
		s_literalLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new HexAsciiPattern(), MatchingSwitches.Priority));
		s_literalLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new HexUnicodePattern(), MatchingSwitches.Priority));
		s_literalLexicon.Add(new LexiconItem(LexiconTokens.TextToken, new OctalPattern(), MatchingSwitches.Priority));
		s_literalLexicon.Add(new LexiconItem(LexiconTokens.UnboundedToken, new StringPattern(LexiconTokens.Pipe.ToString())));
	}

	/// <summary>
	/// Maps each keyword to the translation at the same index. Null arrays count as empty, and
	/// arrays of different length are refused at construction.
	/// </summary>
	internal class KeywordPattern : IPattern, ITextFilter
	{
		#region Fields
		private string[] _keywords;
		private string[] _translateChars;
		#endregion Fields

		public KeywordPattern(string[] keywords, string[] translates)
		{
			if (keywords == null)
				keywords = new string[0];
			if (translates == null)
				translates = new string[0];

			if (keywords.Length != translates.Length)
				throw new System.ArgumentException("keywords is invalid.");

			this._keywords = keywords;
			this._translateChars = translates;
		}
		
		#region IPattern Members

		/// <summary>
		/// Returns the length of the first keyword, in array order, found at startIndex using a
		/// case-sensitive invariant-culture comparison, or 0 if none matches. The first listed
		/// entry wins, not the longest one.
		/// </summary>
		public int Match(string value, int startIndex)
		{
			for(int i = 0; i < this._keywords.Length; i++)
			{
				// The length check means a keyword longer than the remaining text is never tried.
				if(this._keywords[i].Length <= value.Length - startIndex && string.Compare(value,
					startIndex, this._keywords[i], 0, this._keywords[i].Length, false, CultureInfo.InvariantCulture) == 0)
				{					
					return this._keywords[i].Length;					
				}
			}			

			return 0;
		}

		#endregion

		#region ITextFilter Members

		/// <summary>
		/// Exact equality lookup: with duplicate keywords, the first translation wins. Text that is
		/// not a keyword gives an empty string.
		/// </summary>
		public string Filter(string value)
		{
			for(int i = 0; i < _keywords.Length; i++)
			{
				if(_keywords[i] == value)
					return _translateChars[i];
			}

			return string.Empty;			
		}

		#endregion
	}

	/// <summary>
	/// Matches a backslash, a lowercase x and two hex digits. An uppercase \X is a group keyword
	/// instead.
	/// </summary>
	internal class HexAsciiPattern : IPattern, ITextFilter
	{		
		#region IPattern Members

		public int Match(string value, int startIndex)
		{
			if(value == null)
				return 0;
			// Four characters must remain from startIndex, so a truncated escape at the end of the
			// text is not matched.
			if(value.Length < startIndex + 4)
				return 0;
			if(value[startIndex] != '\\' || value[startIndex + 1] != 'x')
				return 0;
			if(!IsHexDigit(value[startIndex + 2]) || !IsHexDigit(value[startIndex + 3]))	
				return 0;

			return 4; // Matched length.
		}

		#endregion

		#region ITextFilter Members

		public string Filter(string value)
		{
			try
			{
                // Skips the backslash and the x. For example, \x41 parses 41 as hex to 65 and
                // returns "A"; two hex digits always fit in Int16.
                char c =(char)(Convert.ToInt16(value.Substring(2), 16));
				return c.ToString();
			}
			catch
			{
				throw new System.ArgumentException("HexAscIIPattern");
			}
		}

		#endregion

		internal bool IsHexDigit(char c)
		{
			if(c >= '0' && c <= '9')
				return true;
			if(c >= 'a' && c <= 'f')
				return true;
			if(c >= 'A' && c <= 'F')
				return true;

			return false;
		}
	}

	/// <summary>
	/// Matches a backslash, a lowercase u and four hex digits, 6 characters in all.
	/// </summary>
	internal class HexUnicodePattern : IPattern, ITextFilter
	{		
		#region IPattern Members

		public int Match(string value, int startIndex)
		{
			if(value == null)
				return 0;
			if(value.Length < startIndex + 6)
				return 0;
			if(value[startIndex] != '\\' || value[startIndex + 1] != 'u')
				return 0;
			if(!IsHexDigit(value[startIndex + 2]) || !IsHexDigit(value[startIndex + 3]) ||
				!IsHexDigit(value[startIndex + 4]) || !IsHexDigit(value[startIndex + 5]))	
				return 0;

			return 6; // Matched length.
		}

		#endregion

		#region ITextFilter Members

		public string Filter(string value)
		{
			try
			{
                char c =(char)(Convert.ToInt16(value.Substring(2), 16));
				return c.ToString();
			}
			catch
			{
				throw new System.ArgumentException("HexUnicodePattern");
			}
		}

		#endregion

		internal bool IsHexDigit(char c)
		{
			if(c >= '0' && c <= '9')
				return true;
			if(c >= 'a' && c <= 'f')
				return true;
			if(c >= 'A' && c <= 'F')
				return true;

			return false;
		}
	}

	/// <summary>
	/// Matches a backslash and three octal digits whose first digit is 0 to 3, so the largest value
	/// is \377, which is 255.
	/// </summary>
	internal class OctalPattern : IPattern, ITextFilter
	{		
		#region IPattern Members

		public int Match(string value, int startIndex)
		{
			if(value == null)
				return 0;
			if(value.Length < startIndex + 4)
				return 0;
			if(value[startIndex] != '\\')
				return 0;
			if(!IsOctalDigit(value[startIndex + 1]) || !IsOctalDigit(value[startIndex + 2]) || !IsOctalDigit(value[startIndex + 3]))	
				return 0;
			// A first digit of 4 or more would give a value over 255, so such text is left
			// unmatched.
			if(value[startIndex + 1] >= '4')
				return 0;

			return 4; // Matched length.
		}

		#endregion

		#region ITextFilter Members

		public string Filter(string value)
		{
			try
			{
                // Skips the backslash and parses base 8; for example, \101 gives 65, "A".
                char c =(char)(Convert.ToInt16(value.Substring(1), 8));
				return c.ToString();
			}
			catch
			{
				throw new System.FormatException(string.Format("Format is not valid. {0}", value));
			}
		}

		#endregion

		internal bool IsOctalDigit(char c)
		{
			return c >= '0' && c <= '7';
		}
	}

	/// <summary>
	/// Character constants used to build the keyword tables, plus token identity objects.
	/// </summary>
	public sealed class LexiconTokens
	{
		public LexiconTokens()
		{
		}

		public static readonly char Backslash = '\\';
		public static readonly char Hyphen = '-';
		public static readonly char Pipe = '|';
		public static readonly char Comma = ',';
		public static readonly char Caret = '^';
		public static readonly char UpperA = 'A';
		public static readonly char LowerA = 'a';
		public static readonly char UpperB = 'B';
		public static readonly char UpperD = 'D';
		public static readonly char UpperJ = 'J';
		public static readonly char UpperK = 'K';
		public static readonly char UpperW = 'W';
		public static readonly char UpperX = 'X';
		public static readonly char UpperZ = 'Z';
		public static readonly char UpperN = 'N';
		public static readonly char UpperG = 'G';
		public static readonly char LowerZ = 'z';
		public static readonly char Digit0 = '0';
		public static readonly char Digit1 = '1';
		public static readonly char Digit9 = '9';
		public static readonly char UpperF = 'F';
		public static readonly char LowerF = 'f';
		public static readonly char Underscore = '_';
		public static readonly char UpperH = 'H';
		public static readonly char FullWidthUpperA = CharHelper.ToFullWidth('A');
		public static readonly char FullWidthLowerA = CharHelper.ToFullWidth('a');
		public static readonly char FullWidthUpperB = CharHelper.ToFullWidth('B');
		public static readonly char FullWidthUpperD = CharHelper.ToFullWidth('D');
		public static readonly char FullWidthUpperJ = CharHelper.ToFullWidth('J');
		public static readonly char FullWidthUpperK = CharHelper.ToFullWidth('K');
		public static readonly char FullWidthUpperW = CharHelper.ToFullWidth('W');
		public static readonly char FullWidthUpperX = CharHelper.ToFullWidth('X');
		public static readonly char FullWidthUpperZ = CharHelper.ToFullWidth('Z');
		public static readonly char FullWidthUpperT = CharHelper.ToFullWidth('T');
		public static readonly char FullWidthUpperN = CharHelper.ToFullWidth('N');
		public static readonly char FullWidthUpperG = CharHelper.ToFullWidth('G');
		public static readonly char FullWidthUpperM = CharHelper.ToFullWidth('M');
		public static readonly char FullWidthUpperI = CharHelper.ToFullWidth('I');
		public static readonly char FullWidthUpperV = CharHelper.ToFullWidth('V');
		public static readonly char FullWidthLowerZ = CharHelper.ToFullWidth('z');
		public static readonly char FullWidthDigit0 = CharHelper.ToFullWidth('0');
		public static readonly char FullWidthDigit1 = CharHelper.ToFullWidth('1');
		public static readonly char FullWidthDigit9 = CharHelper.ToFullWidth('9');
		public static readonly char FullWidthUpperF = CharHelper.ToFullWidth('F');
		public static readonly char FullWidthLowerF = CharHelper.ToFullWidth('f');
		public static readonly char FullWidthUnderscore = CharHelper.ToFullWidth('_');
		/// <summary>
		/// Each token is a separate object with no data. Comparisons such as those in FormatParser
		/// use reference equality, so only these exact instances identify a token kind.
		/// </summary>
		public static readonly object TextToken = new object();
		public static readonly object UnboundedToken = new object();
		public static readonly object RangeSeparatorToken = new object();
		public static readonly object GroupOpenToken = new object();
		public static readonly object QuantifierToken = new object();
		public static readonly object ParenOpenToken = new object();
		public static readonly object OptionalGroupToken = new object();
		public static readonly object ExcludeToken = new object();
	}
}
