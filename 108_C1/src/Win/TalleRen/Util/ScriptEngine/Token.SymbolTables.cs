/*
 * Defines the lexical Token value and the two lookup tables the tokenizer uses to turn source text
 * into tokens. Each Token carries an id, a compiler-oriented type, a literal and an allowed
 * argument-count range. GetSymbolTable maps operator and punctuation characters to tokens.
 * GetKeywordTable maps lowercased words to tokens for logical operators, boolean and null
 * literals, built-in functions with their argument limits, and statement words. Both tables are
 * built on the first call and cached in static fields, so later calls return the same Hashtable.
 */
using System;
using System.Globalization;
using System.Collections;

namespace C1.Win.TalleRen.Util.ScriptEngine
{
	#region Token struct

	/// <summary>
	/// Defines a lexical token (keyword, symbol, operator or function).
	/// </summary>
	internal struct Token
	{
		#region fields
		
		/// <summary>
		/// Shared by every Token and null until GetSymbolTable first runs. Single symbols are keyed
		/// by a boxed char and two-character operators by a string. A lookup with the string "+"
		/// does not find the char '+' entry.
		/// </summary>
		static Hashtable	_symbolTbl;						// table of symbols
		/// <summary>
		/// Keys are keyword names lowercased with the current culture, for example "datediff" for
		/// "DateDiff".
		/// </summary>
		static Hashtable 	_keywordTbl;					// table of reserved words

		internal TKID 		_id;							// token identifier
		internal TKTYPE		_type;							// token type (compiler-oriented)
		internal object 	_literal;						// token literal (value)
		/// <summary>
		/// Both limits stay 0 for tokens made without a count. Built-ins set them through the
		/// counted constructors, for example Rnd gets 0 to 1.
		/// </summary>
		internal int		_parmMin;						// minimum for argument count in builtin functions
		internal int		_parmMax;						// maximum for argument count in builtin functions
		
		#endregion

		#region initialization

		// create token with id, type and a character literal
		internal Token(char lit, TKID id, TKTYPE type)
		{
			// The char literal is boxed as a char, and that boxed char is the key AddToken stores
			// in the symbol table.
			this._id 		= id;
			this._type 		= type;
			this._literal 	= lit;
			this._parmMin	= this._parmMax = 0;
		}

		// create token with id, type and a string literal
		internal Token(string lit, TKID id, TKTYPE type)
		{
			this._id 		= id;
			this._type 		= type;
			this._literal 	= lit;
			this._parmMin	= this._parmMax = 0;
		}

		// create token with id, type, string literal and argument count
		internal Token(string lit, TKID id, TKTYPE type, int paramCnt)
		{
			this._id 		= id;
			this._type 		= type;
			this._literal 	= lit;
			// A single count sets the minimum and maximum to the same value, so Abs with 1 accepts
			// exactly one argument.
			this._parmMin	= this._parmMax = paramCnt;
		}

		// create token with id, type, string literal and argument range
		internal Token(string lit, TKID id, TKTYPE type, int paramMin, int paramMax)
		{
			this._id 		= id;
			this._type 		= type;
			this._literal 	= lit;
			// Gives an inclusive range, for example Replace allows 3 to 6 arguments and DateDiff 3
			// to 5.
			this._parmMin	= paramMin;
			this._parmMax	= paramMax;
		}

		// create LITERAL token with id and literal, no need for a type
		internal Token(object lit, TKID id)
		{
			this._id 		= id;
			// The type is always LIT here. GetKeywordTable uses this constructor for True (-1),
			// False (0) and the null literals.
			this._type 		= TKTYPE.LIT;
			this._literal 	= lit;
			this._parmMin	= this._parmMax = 0;
		}
		
		#endregion

		#region object models

		// represent as string
		public override string ToString()
		{
			// Produces text such as "ADDSUB.ADD". For LIT and USER tokens the literal is appended,
			// so the True token gives "LIT.BOOL (-1)".
			string s = _type.ToString() + "." + _id.ToString();
			if (_type == TKTYPE.LIT || _type == TKTYPE.USER)
				s += " (" + Convert.ToString(_literal) + ")";
			return s;
		}

		#region symbol table
		
		/// <summary>
		/// Returns the cached table when it exists. Otherwise it builds all nineteen symbol entries
		/// first.
		/// </summary>
		static internal Hashtable GetSymbolTable()
		{
			if (_symbolTbl == null)
			{
				// Entries go into a local table that is assigned to _symbolTbl only after every
				// Add succeeds, so the cached field never holds a partly filled table.
				Hashtable tbl = new Hashtable();

				AddToken(tbl, new Token('+', TKID.ADD, TKTYPE.ADDSUB));
				AddToken(tbl, new Token('-', TKID.SUB, TKTYPE.ADDSUB));
				AddToken(tbl, new Token('&', TKID.CONCAT, TKTYPE.ADDSUB));
				AddToken(tbl, new Token('(', TKID.OPEN, TKTYPE.GROUP));
				AddToken(tbl, new Token(')', TKID.CLOSE, TKTYPE.GROUP));
				AddToken(tbl, new Token('*', TKID.MUL, TKTYPE.MULDIV));
				AddToken(tbl, new Token(',', TKID.COMMA, TKTYPE.GROUP));
				AddToken(tbl, new Token('/', TKID.DIV, TKTYPE.MULDIV));
				AddToken(tbl, new Token('\\', TKID.DIVINT, TKTYPE.MULDIV));
				AddToken(tbl, new Token('=', TKID.EQ, TKTYPE.COMPARE));
				AddToken(tbl, new Token('>', TKID.GT, TKTYPE.COMPARE));
				AddToken(tbl, new Token('<', TKID.LT, TKTYPE.COMPARE));
				AddToken(tbl, new Token('^', TKID.POW, TKTYPE.POWER));
				AddToken(tbl, new Token('.', TKID.MEMBER, TKTYPE.MEMBER));
				// Line continuation '_' and statement separator ':' are symbols here, not
				// keywords, so they never reach the keyword table.
				AddToken(tbl, new Token('_', TKID.LINECONT, TKTYPE.STATEMENT));
				AddToken(tbl, new Token(':', TKID.STMTSEP, TKTYPE.STATEMENT));
				
				// These keys are strings, separate from the char keys '<' and '>', so "<>" and '<'
				// can both be present without colliding.
				AddToken(tbl, new Token("<>", TKID.NE, TKTYPE.COMPARE));
				AddToken(tbl, new Token(">=", TKID.GE, TKTYPE.COMPARE));
				AddToken(tbl, new Token("<=", TKID.LE, TKTYPE.COMPARE));

				// done!
				_symbolTbl = tbl;
			}
			return _symbolTbl;
		}

		static void AddToken(Hashtable ht, Token token)
		{
			// Hashtable.Add throws on a duplicate key. A repeated literal would make every call
			// fail, because the exception comes before _symbolTbl is assigned and the field stays
			// null.
			ht.Add(token._literal, token);
		}
		#endregion
		
		#region keyword table
		static internal Hashtable GetKeywordTable()
		{
			if (_keywordTbl == null)
			{
				// Unlike the symbol table, the field is assigned before it is filled, because both
				// AddKeyword overloads write straight into _keywordTbl.
				_keywordTbl = new Hashtable();

				AddKeyword(new Token("And", TKID.AND, TKTYPE.LOGICAL));
				AddKeyword(new Token("Or", TKID.OR, TKTYPE.LOGICAL));
				AddKeyword(new Token("Not", TKID.NOT, TKTYPE.LOGICAL));
				AddKeyword(new Token("Mod", TKID.MOD, TKTYPE.MULDIV));

				// True and False take an explicit key because their literals are ints, which the
				// single-argument AddKeyword cannot cast to string. True stores -1 and False
				// stores 0.
				AddKeyword("True", new Token(-1, TKID.BOOL));
				AddKeyword("False", new Token(0, TKID.BOOL));

				// Both words map to TKID.NULL with a null literal. An explicit key is needed here
				// too, because a null literal cast to string would make key.ToLower throw.
				AddKeyword("Nothing", new Token(null, TKID.NULL));
				AddKeyword("Null", new Token(null, TKID.NULL));

				// Each built-in is keyed by its name and carries its argument limits. A single
				// count means exactly that many arguments.
				AddKeyword(new Token("Abs", TKID.ABS, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Acos", TKID.ACOS, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Asc", TKID.ASC, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Asin", TKID.ASIN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Atn", TKID.ATN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CBool", TKID.CBOOL, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CByte", TKID.CBYTE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CCur", TKID.CCUR, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CDate", TKID.CDATE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CDbl", TKID.CDBL, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Chr", TKID.CHR, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CInt", TKID.CINT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CLng", TKID.CLNG, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Cos", TKID.COS, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CSng", TKID.CSNG, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CStr", TKID.CSTR, TKTYPE.BUILTIN, 1));
				// Date, Now, Pi, Time and Timer take zero arguments, so both limits are 0.
				AddKeyword(new Token("Date", TKID.DATE, TKTYPE.BUILTIN, 0));
				AddKeyword(new Token("DateAdd", TKID.DATEADD, TKTYPE.BUILTIN, 3));
				// DateDiff requires three arguments and accepts up to five.
				AddKeyword(new Token("DateDiff", TKID.DATEDIFF, TKTYPE.BUILTIN, 3, 5));
				AddKeyword(new Token("DatePart", TKID.DATEPART, TKTYPE.BUILTIN, 2, 4));
				AddKeyword(new Token("DateSerial", TKID.DATESERIAL, TKTYPE.BUILTIN, 3));
				AddKeyword(new Token("DateValue", TKID.DATEVALUE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Day", TKID.DAY, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Exp", TKID.EXP, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Fix", TKID.FIX, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Format", TKID.FORMAT, TKTYPE.BUILTIN, 1, 4));
				AddKeyword(new Token("FormatCurrency", TKID.FORMATCURRENCY, TKTYPE.BUILTIN, 1, 5));
				AddKeyword(new Token("FormatDateTime", TKID.FORMATDATETIME, TKTYPE.BUILTIN, 1, 2));
				AddKeyword(new Token("FormatNumber", TKID.FORMATNUMBER, TKTYPE.BUILTIN, 1, 5));
				AddKeyword(new Token("FormatPercent", TKID.FORMATPERCENT, TKTYPE.BUILTIN, 1, 5));
				AddKeyword(new Token("Hex", TKID.HEX, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Hour", TKID.HOUR, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Iif", TKID.IIF, TKTYPE.BUILTIN, 3));
				AddKeyword(new Token("InputBox", TKID.INPUTBOX, TKTYPE.BUILTIN, 1, 5));
				AddKeyword(new Token("InStr", TKID.INSTR, TKTYPE.BUILTIN, 2,4));
				AddKeyword(new Token("InStrRev", TKID.INSTRREV, TKTYPE.BUILTIN, 2, 4));
				AddKeyword(new Token("Int", TKID.INT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("IsDate", TKID.ISDATE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("IsEmpty", TKID.ISEMPTY, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("IsNull", TKID.ISNULL, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("IsNumeric", TKID.ISNUMERIC, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("IsObject", TKID.ISOBJECT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("LCase", TKID.LCASE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Left", TKID.LEFT, TKTYPE.BUILTIN, 2));
				AddKeyword(new Token("Len", TKID.LEN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Log", TKID.LOG, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("LTrim", TKID.LTRIM, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Mid", TKID.MID, TKTYPE.BUILTIN, 2, 3));
				AddKeyword(new Token("Minute", TKID.MINUTE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Month", TKID.MONTH, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("MonthName", TKID.MONTHNAME, TKTYPE.BUILTIN, 1, 2));
				AddKeyword(new Token("MsgBox", TKID.MSGBOX, TKTYPE.BUILTIN, 1, 3));
				AddKeyword(new Token("Now", TKID.NOW, TKTYPE.BUILTIN, 0));
				AddKeyword(new Token("Oct", TKID.OCT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Pi", TKID.PI, TKTYPE.BUILTIN, 0));
				AddKeyword(new Token("Replace", TKID.REPLACE, TKTYPE.BUILTIN, 3, 6));
				AddKeyword(new Token("RGB", TKID.RGB, TKTYPE.BUILTIN, 3));
				AddKeyword(new Token("Right", TKID.RIGHT, TKTYPE.BUILTIN, 2));
				AddKeyword(new Token("Rnd", TKID.RND, TKTYPE.BUILTIN, 0, 1));
				AddKeyword(new Token("Round", TKID.ROUND, TKTYPE.BUILTIN, 1, 2));
				AddKeyword(new Token("RTrim", TKID.RTRIM, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Second", TKID.SECOND, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Sgn", TKID.SGN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Sin", TKID.SIN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Sign", TKID.SIGN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Space", TKID.SPACE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Sqr", TKID.SQR, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("StrComp", TKID.STRCOMP, TKTYPE.BUILTIN, 2, 3));
				AddKeyword(new Token("String", TKID.STRING, TKTYPE.BUILTIN, 2));
				AddKeyword(new Token("Tan", TKID.TAN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Time", TKID.TIME, TKTYPE.BUILTIN, 0));
				AddKeyword(new Token("Timer", TKID.TIMER, TKTYPE.BUILTIN, 0));
				AddKeyword(new Token("TimeSerial", TKID.TIMESERIAL, TKTYPE.BUILTIN, 3));
				AddKeyword(new Token("TimeValue", TKID.TIMEVALUE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Trim", TKID.TRIM, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("TypeName", TKID.TYPENAME, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("UCase", TKID.UCASE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("WeekDay", TKID.WEEKDAY, TKTYPE.BUILTIN, 1, 2));
				AddKeyword(new Token("WeekDayName", TKID.WEEKDAYNAME, TKTYPE.BUILTIN, 1, 3));
				AddKeyword(new Token("Year", TKID.YEAR, TKTYPE.BUILTIN, 1));

				// Statement words are made without counts, so their argument limits stay 0.
				AddKeyword(new Token("If", TKID.IF, TKTYPE.STATEMENT));
				AddKeyword(new Token("Then", TKID.THEN, TKTYPE.STATEMENT));
				AddKeyword(new Token("Else", TKID.ELSE, TKTYPE.STATEMENT));
				AddKeyword(new Token("ElseIf", TKID.ELSEIF, TKTYPE.STATEMENT));
				AddKeyword(new Token("Endif", TKID.ENDIF, TKTYPE.STATEMENT));
				AddKeyword(new Token("For", TKID.FOR, TKTYPE.STATEMENT));
				AddKeyword(new Token("To", TKID.TO, TKTYPE.STATEMENT));
				AddKeyword(new Token("Next", TKID.NEXT, TKTYPE.STATEMENT));
				AddKeyword(new Token("Step", TKID.STEP, TKTYPE.STATEMENT));
				AddKeyword(new Token("While", TKID.WHILE, TKTYPE.STATEMENT));
				AddKeyword(new Token("Wend", TKID.WEND, TKTYPE.STATEMENT));
				AddKeyword(new Token("Const", TKID.CONST, TKTYPE.STATEMENT));
				AddKeyword(new Token("Dim", TKID.DIM, TKTYPE.STATEMENT));
				AddKeyword(new Token("Redim", TKID.REDIM, TKTYPE.STATEMENT));
			}

			return _keywordTbl;
		}

		static void AddKeyword(Token tk)
		{
			// The cast assumes the token was built with a string literal. It is the name itself,
			// such as "Mod", that becomes the key.
			AddKeyword((string)tk._literal, tk);
		}

		static void AddKeyword(string key, Token tk)
		{
			// Lowercasing with the current culture makes lookups case-insensitive, provided
			// callers lowercase the same way. Two names that differ only by case would collide and
			// make Add throw.
			_keywordTbl.Add(key.ToLower(CultureInfo.CurrentCulture), tk);
		}

		#endregion
		#endregion
	}
	#endregion

}
