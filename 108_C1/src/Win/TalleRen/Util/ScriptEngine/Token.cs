/*
 * Defines the script lexer's token and builds two lookup tables on first request, reusing them
 * afterwards. One table holds punctuation and operator symbols keyed by their text; the other
 * holds word keywords keyed by their lowercased name. Each token pairs a ScriptToken kind with a
 * TokenCategory. Its Value is the symbol or name for table entries, or the constant for literals.
 * Built-in functions also carry the range of argument counts they accept.
 */
using System;
using System.Collections;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
	// Token
	internal struct Token
	{
        /// <summary>
        /// Symbol table from GetOperators; it stays null until the first call.
        /// </summary>
        private static Hashtable _symbols;

        /// <summary>
        /// Keyword table from GetFunctions. The AddToHash overloads without a table parameter write
        /// straight into it, so it must exist before they are called.
        /// </summary>
        private static Hashtable _keywords;

        internal ScriptToken kind;
        internal TokenCategory category;
        /// <summary>
        /// Holds a char for single-character symbols, a string for longer symbols and names, or the
        /// literal constant itself, such as -1 for True or null for Nothing.
        /// </summary>
        internal object Value;
        /// <summary>
        /// Inclusive range of argument counts for a built-in function, e.g. 2 to 3 for Mid; both
        /// are zero for operators, keywords and literals.
        /// </summary>
        internal int minArgCount;
        internal int maxArgCount;
		
        /// <summary>
        /// Single-character symbol: Value stays a boxed char, not a string.
        /// </summary>
        internal Token(char tokenType, ScriptToken keywordID, TokenCategory tokenID)
		{
			kind = keywordID;
			category = tokenID;
			Value = tokenType;
            minArgCount = maxArgCount = 0;
		}

		internal Token(string tokenType, ScriptToken keywordID, TokenCategory tokenID)
		{
			kind = keywordID;
			category = tokenID;
			Value = tokenType;
            minArgCount = maxArgCount = 0;
		}

        /// <summary>
        /// Fixed arity: min and max are equal, e.g. Left takes exactly 2.
        /// </summary>
        internal Token(string tokenType, ScriptToken keywordID, TokenCategory tokenID, int argCount)
		{
			kind = keywordID;
			category = tokenID;
			Value = tokenType;
            minArgCount = maxArgCount = argCount;
		}

        internal Token(string tokenType, ScriptToken keywordID, TokenCategory tokenID, int minArgs, int maxArgs)
        {
            kind = keywordID;
            category = tokenID;
            Value = tokenType;
            minArgCount = minArgs;
            maxArgCount = maxArgs;
        }

		/// <summary>
		/// Literal token: the category is always Literal, and Value is the constant, which may be
		/// null.
		/// </summary>
		internal Token(object tokenType, ScriptToken keywordID)
		{
			kind = keywordID;
			category = TokenCategory.Literal;
			Value = tokenType;
            minArgCount = maxArgCount = 0;
		}

		/// <summary>
		/// Gives text such as Literal.Number (-1) for the True keyword. The value in parentheses
		/// appears only for literals and identifiers, and a null value prints as empty.
		/// </summary>
		public override string ToString()
		{
			return category.ToString() + "." + kind.ToString() + (category == TokenCategory.Literal || category == TokenCategory.Identifier ? " (" + Convert.ToString(Value) + ")" : ""); 
		}

		/// <summary>
		/// Keys are the token Values, so single-character operators are keyed by char and the three
		/// two-character ones by string. A lookup must use the matching type, because the char
		/// '&lt;' and the string "&lt;" are different keys. The table goes into the static field
		/// only once it is complete.
		/// </summary>
		internal static Hashtable GetOperators()
		{
			if (_symbols == null)
			{
				Hashtable h = new Hashtable();
				
				// <Symbols>
				AddToHash(h, new Token('+', ScriptToken.Plus, TokenCategory.Add));
				// Categories group operators: + - & share Add; * / \ share Multiply with the
				// keyword Mod; and the six comparisons share Relation.
				AddToHash(h, new Token('-', ScriptToken.Minus, TokenCategory.Add));
				AddToHash(h, new Token('&', ScriptToken.Concat, TokenCategory.Add));
				AddToHash(h, new Token('(', ScriptToken.LeftParen, TokenCategory.Other));
				AddToHash(h, new Token(')', ScriptToken.RightParen, TokenCategory.Other));
				AddToHash(h, new Token('*', ScriptToken.Multiply, TokenCategory.Multiply));
				AddToHash(h, new Token(',', ScriptToken.Comma, TokenCategory.Other));
				AddToHash(h, new Token('/', ScriptToken.Divide, TokenCategory.Multiply));
				AddToHash(h, new Token('\\', ScriptToken.IntDivide, TokenCategory.Multiply));
				AddToHash(h, new Token('=', ScriptToken.EQ, TokenCategory.Relation));
				AddToHash(h, new Token('>', ScriptToken.GT, TokenCategory.Relation));
				AddToHash(h, new Token('<', ScriptToken.LT, TokenCategory.Relation));
				AddToHash(h, new Token('^', ScriptToken.Exponent, TokenCategory.Exponent));
				AddToHash(h, new Token('.', ScriptToken.Dot, TokenCategory.Variable));
				AddToHash(h, new Token('_', ScriptToken.Underscore, TokenCategory.Keyword));
				AddToHash(h, new Token(':', ScriptToken.Colon, TokenCategory.Keyword));
				// The two-character comparisons sit beside their one-character prefixes, which are
				// keyed as chars.
				AddToHash(h, new Token("<>", ScriptToken.NEQ, TokenCategory.Relation));
				AddToHash(h, new Token(">=", ScriptToken.GTEQ, TokenCategory.Relation));
				AddToHash(h, new Token("<=", ScriptToken.LTEQ, TokenCategory.Relation));
				_symbols = h;
            }
			return _symbols;
		}

		/// <summary>
		/// Hashtable.Add throws on a duplicate key, so each symbol may appear only once.
		/// </summary>
		static void AddToHash(Hashtable ht, Token token)
		{
			ht.Add(token.Value, token);
		}
	
		/// <summary>
		/// The field is set before any entry is added, because the key-only AddToHash overloads
		/// write to it directly. Callers must lowercase a word before lookup: "DATEADD" and
		/// "DateAdd" both find the "dateadd" entry.
		/// </summary>
		internal static Hashtable GetFunctions()
		{
			if (_keywords == null)
			{
				_keywords = new Hashtable();
	
				//	<OperatorKeywords>
				AddToHash(new Token("And", ScriptToken.And, TokenCategory.Logical));
				AddToHash(new Token("Or", ScriptToken.Or, TokenCategory.Logical));
				AddToHash(new Token("Not", ScriptToken.Not, TokenCategory.Logical));
				// Mod is a word, but it is grouped with the multiplicative operators.
				AddToHash(new Token("Mod", ScriptToken.Mod, TokenCategory.Multiply));
				
				// True and False are numeric literals holding the ints -1 and 0, not booleans.
				// They need an explicit key because their Value is not their name.
				AddToHash("True", new Token(-1, ScriptToken.Number));
				AddToHash("False", new Token(0, ScriptToken.Number));
				// Nothing and Null are two spellings of the same null literal.
				AddToHash("Nothing", new Token(null, ScriptToken.Nothing));
				AddToHash("Null", new Token(null, ScriptToken.Nothing));

				//<FuncKeywords>
				AddToHash(new Token("Abs", ScriptToken.Abs, TokenCategory.Misc, 1));
				AddToHash(new Token("Acos", ScriptToken.Acos, TokenCategory.Misc, 1));
				AddToHash(new Token("Asc", ScriptToken.Asc, TokenCategory.Misc, 1));
				AddToHash(new Token("Asin", ScriptToken.Asin, TokenCategory.Misc, 1));
				AddToHash(new Token("Atn", ScriptToken.Atn, TokenCategory.Misc, 1));
				AddToHash(new Token("CBool", ScriptToken.CBool, TokenCategory.Misc, 1));
				AddToHash(new Token("CByte", ScriptToken.CByte, TokenCategory.Misc, 1));
				AddToHash(new Token("CCur", ScriptToken.CCur, TokenCategory.Misc, 1));
				AddToHash(new Token("CDate", ScriptToken.CDate, TokenCategory.Misc, 1));
				AddToHash(new Token("CDbl", ScriptToken.CDbl, TokenCategory.Misc, 1));
				AddToHash(new Token("Chr", ScriptToken.Chr, TokenCategory.Misc, 1));
				AddToHash(new Token("CInt", ScriptToken.CInt, TokenCategory.Misc, 1));
				AddToHash(new Token("CLng", ScriptToken.CLng, TokenCategory.Misc, 1));
				AddToHash(new Token("Cos", ScriptToken.Cos, TokenCategory.Misc, 1));
				AddToHash(new Token("CSng", ScriptToken.CSng, TokenCategory.Misc, 1));
				AddToHash(new Token("CStr", ScriptToken.CStr, TokenCategory.Misc, 1));
				// A range of 0 to 0 marks a function that takes no arguments, as with Date, Now,
				// Pi, Time and Timer.
				AddToHash(new Token("Date", ScriptToken.FDate, TokenCategory.Misc, 0));
				AddToHash(new Token("DateAdd", ScriptToken.DateAdd, TokenCategory.Misc, 3));
				// Optional trailing arguments widen the range; DateDiff accepts 3, 4 or 5.
				AddToHash(new Token("DateDiff", ScriptToken.DateDiff, TokenCategory.Misc, 3, 5));
				AddToHash(new Token("DatePart", ScriptToken.DatePart, TokenCategory.Misc, 2, 4));
				AddToHash(new Token("DateSerial", ScriptToken.DateSerial, TokenCategory.Misc, 3));
				AddToHash(new Token("DateValue", ScriptToken.DateValue, TokenCategory.Misc, 1));
				AddToHash(new Token("Day", ScriptToken.Day, TokenCategory.Misc, 1));
				AddToHash(new Token("Exp", ScriptToken.Exp, TokenCategory.Misc, 1));
				AddToHash(new Token("Fix", ScriptToken.Fix, TokenCategory.Misc, 1));
				AddToHash(new Token("Format", ScriptToken.Format, TokenCategory.Misc, 1, 4));
				AddToHash(new Token("FormatCurrency", ScriptToken.FormatCurrency, TokenCategory.Misc, 1, 5));
				AddToHash(new Token("FormatDateTime", ScriptToken.FormatDateTime, TokenCategory.Misc, 1, 2));
				AddToHash(new Token("FormatNumber", ScriptToken.FormatNumber, TokenCategory.Misc, 1, 5));
				AddToHash(new Token("FormatPercent", ScriptToken.FormatPercent, TokenCategory.Misc, 1, 5));
				AddToHash(new Token("Hex", ScriptToken.Hex, TokenCategory.Misc, 1));
				AddToHash(new Token("Hour", ScriptToken.Hour, TokenCategory.Misc, 1));
				AddToHash(new Token("Iif", ScriptToken.Iif, TokenCategory.Misc, 3));
				AddToHash(new Token("InputBox", ScriptToken.InputBox, TokenCategory.Misc, 1, 5));
				AddToHash(new Token("InStr", ScriptToken.InStr, TokenCategory.Misc, 2, 4));
				AddToHash(new Token("InStrRev", ScriptToken.InStrRev, TokenCategory.Misc, 2, 4));
				AddToHash(new Token("Int", ScriptToken.Int, TokenCategory.Misc, 1));
				AddToHash(new Token("IsDate", ScriptToken.IsDate, TokenCategory.Misc, 1));
				AddToHash(new Token("IsEmpty", ScriptToken.IsEmpty, TokenCategory.Misc, 1));
				AddToHash(new Token("IsNull", ScriptToken.IsNull, TokenCategory.Misc, 1));
				AddToHash(new Token("IsNumeric", ScriptToken.IsNumeric, TokenCategory.Misc, 1));
				AddToHash(new Token("IsObject", ScriptToken.IsObject, TokenCategory.Misc, 1));
				AddToHash(new Token("LCase", ScriptToken.LCase, TokenCategory.Misc, 1));
				AddToHash(new Token("Left", ScriptToken.Left, TokenCategory.Misc, 2));
				AddToHash(new Token("Len", ScriptToken.Len, TokenCategory.Misc, 1));
				AddToHash(new Token("Log", ScriptToken.Log, TokenCategory.Misc, 1));
				AddToHash(new Token("LTrim", ScriptToken.LTrim, TokenCategory.Misc, 1));
				AddToHash(new Token("Mid", ScriptToken.Mid, TokenCategory.Misc, 2, 3));
				AddToHash(new Token("Minute", ScriptToken.Minute, TokenCategory.Misc, 1));
				AddToHash(new Token("Month", ScriptToken.Month, TokenCategory.Misc, 1));
				AddToHash(new Token("MonthName", ScriptToken.MonthName, TokenCategory.Misc, 1, 2));
				AddToHash(new Token("MsgBox", ScriptToken.MsgBox, TokenCategory.Misc, 1, 3));
				AddToHash(new Token("Now", ScriptToken.Now, TokenCategory.Misc, 0));
				AddToHash(new Token("Oct", ScriptToken.Oct, TokenCategory.Misc, 1));
				AddToHash(new Token("Pi", ScriptToken.Pi, TokenCategory.Misc, 0));
				AddToHash(new Token("Replace", ScriptToken.Replace, TokenCategory.Misc, 3, 6));
				AddToHash(new Token("RGB", ScriptToken.RGB, TokenCategory.Misc, 3));
				AddToHash(new Token("Right", ScriptToken.Right, TokenCategory.Misc, 2));
				// Rnd is the only function here whose argument may be left out entirely, with a
				// range of 0 to 1.
				AddToHash(new Token("Rnd", ScriptToken.Rnd, TokenCategory.Misc, 0, 1));
				AddToHash(new Token("Round", ScriptToken.Round, TokenCategory.Misc, 1, 2));
				AddToHash(new Token("RTrim", ScriptToken.RTrim, TokenCategory.Misc, 1));
				AddToHash(new Token("Second", ScriptToken.Second, TokenCategory.Misc, 1));
				AddToHash(new Token("Sgn", ScriptToken.Sgn, TokenCategory.Misc, 1));
				AddToHash(new Token("Sin", ScriptToken.Sin, TokenCategory.Misc, 1));
				AddToHash(new Token("Sign", ScriptToken.Sign, TokenCategory.Misc, 1));
				AddToHash(new Token("Space", ScriptToken.Space, TokenCategory.Misc, 1));
				AddToHash(new Token("Sqr", ScriptToken.Sqr, TokenCategory.Misc, 1));
				AddToHash(new Token("StrComp", ScriptToken.StrComp, TokenCategory.Misc, 2, 3));
				AddToHash(new Token("String", ScriptToken.String, TokenCategory.Misc, 2));
				AddToHash(new Token("Tan", ScriptToken.Tan, TokenCategory.Misc, 1));
				AddToHash(new Token("Time", ScriptToken.Time, TokenCategory.Misc, 0));
				AddToHash(new Token("Timer", ScriptToken.Timer, TokenCategory.Misc, 0));
				AddToHash(new Token("TimeSerial", ScriptToken.TimeSerial, TokenCategory.Misc, 3));
				AddToHash(new Token("TimeValue", ScriptToken.TimeValue, TokenCategory.Misc, 1));
				AddToHash(new Token("Trim", ScriptToken.Trim, TokenCategory.Misc, 1));
				AddToHash(new Token("TypeName", ScriptToken.TypeName, TokenCategory.Misc, 1));
				AddToHash(new Token("UCase", ScriptToken.UCase, TokenCategory.Misc, 1));
				AddToHash(new Token("VarType", ScriptToken.VarType, TokenCategory.Misc, 1));
				AddToHash(new Token("WeekDay", ScriptToken.WeekDay, TokenCategory.Misc, 1, 2));
				AddToHash(new Token("WeekDayName", ScriptToken.WeekDayName, TokenCategory.Misc, 1, 3));
				AddToHash(new Token("Year", ScriptToken.Year, TokenCategory.Misc, 1));

   				//<Reserved>
				AddToHash(new Token("If", ScriptToken.If, TokenCategory.Keyword));
				// Statement keywords carry the Keyword category and no argument counts.
				AddToHash(new Token("Then", ScriptToken.Then, TokenCategory.Keyword));
				AddToHash(new Token("Else", ScriptToken.Else, TokenCategory.Keyword));
				AddToHash(new Token("ElseIf", ScriptToken.ElseIf, TokenCategory.Keyword));
				AddToHash(new Token("Endif", ScriptToken.Endif, TokenCategory.Keyword));
				AddToHash(new Token("For", ScriptToken.For, TokenCategory.Keyword));
				AddToHash(new Token("To", ScriptToken.To, TokenCategory.Keyword));
				AddToHash(new Token("Next", ScriptToken.Next, TokenCategory.Keyword));
				AddToHash(new Token("Step", ScriptToken.Step, TokenCategory.Keyword));
				AddToHash(new Token("While", ScriptToken.While, TokenCategory.Keyword));
				AddToHash(new Token("Wend", ScriptToken.Wend, TokenCategory.Keyword));
				AddToHash(new Token("Const", ScriptToken.Const, TokenCategory.Keyword));
				AddToHash(new Token("Dim", ScriptToken.Dim, TokenCategory.Keyword));
				AddToHash(new Token("Redim", ScriptToken.Redim, TokenCategory.Keyword));
			}
			return _keywords;
		}

		/// <summary>
		/// Invariant culture keeps the lowercased keys the same under any current culture.
		/// </summary>
		static System.Globalization.CultureInfo KeywordCulture = System.Globalization.CultureInfo.InvariantCulture;
		
        /// <summary>
        /// Uses the token's own Value as its key, so it serves only tokens whose Value is their
        /// string name; literals use the overload that takes a key.
        /// </summary>
        static void AddToHash(Token token)
		{
			AddToHash((string)token.Value, token);
		}

		/// <summary>
		/// Because keys are lowercased before insertion, names differing only in case collide and
		/// make Hashtable.Add throw.
		/// </summary>
		static void AddToHash(string key, Token token)
		{
			// NOTE: Keywords must be lower cased before comparison
			_keywords.Add(((string)key).ToLower(KeywordCulture), token);
		}
	}

}
