using System;
using System.Collections;
using System.Globalization;
using System.Windows;
using C1.FenleVel;

namespace C1.TalleRen.Util.ScriptEngine
{
	#region ** Statement, Program and compiled statements
	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// Base statement; executes the next statement in the sequence.
	/// </summary>
	internal class Statement
	{
		/// <summary>
		/// Statements form a singly linked chain; each Execute runs itself and then the rest, so a
		/// long program recurses once per statement.
		/// </summary>
		internal Statement _next;

		internal Statement()
		{
		}

		public virtual void Execute()
		{
			if (this._next != null)
			{
				this._next.Execute();
			}
		}
	}

	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// Object that implements a MSSCRIPT assignment (or expression) statement.
	/// </summary>
	internal class AssignStatement : Statement
	{
		/// <summary>
		/// When this is null the statement is a bare expression evaluated for its side effects,
		/// such as a procedure call.
		/// </summary>
		internal UserExpression _lValue;
		internal Expression _expr;

		public override void Execute()
		{
			// eval expression
			if (_lValue != null)
			{
				object v = _expr.Evaluate();

				// assign to variable
				_lValue.SetObjectValue(v);
			}
			else
			{
				_expr.Evaluate();
			}

			// execute subsequent statements
			base.Execute();
		}
	}

	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// Object that implements a MSSCRIPT IF ^ THEN ^ [ELSE [IF]^] [ENDIF] statement.
	/// </summary>
	internal class IfStatement : Statement
	{
		/// <summary>
		/// _tests[i] guards _blocks[i]; the two lists must stay the same length, and an Else branch
		/// needs a test that is always true.
		/// </summary>
		internal ArrayList _tests;
		internal ArrayList _blocks;

		internal IfStatement()
		{
			this._tests = new ArrayList();
			this._blocks = new ArrayList();
		}

		public override void Execute()
		{
			// find first true predicate and execute statement block
			int cnt = this._tests.Count;
			for (int i = 0; i < cnt; i++)
			{
				// Only the first test that is true runs its block; the rest are not evaluated.
				if (Expression.CDbl(((Expression)_tests[i]).Evaluate()) != 0.0)
				{
					((Statement)_blocks[i]).Execute();
					break;
				}
			}

			// execute subsequent statements
			base.Execute();
		}
	}

	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// Object that implements a MSSCRIPT FOR ^ = ^ TO ^ ... NEXT statement.
	/// </summary>
	internal class ForStatement : Statement
	{
		/// <summary>
		/// The initial assignment; its lvalue is the loop variable, read and written on every pass.
		/// </summary>
		internal AssignStatement _for;
		internal Expression _to;
		internal Expression _step;
		internal Statement _body;

		public override void Execute()
		{
			// set up loop the first time
			_for.Execute();
			
			// get start, end, step
			double step = (_step == null) ? 1 : Expression.CDbl(_step.Evaluate());
			// The end and step are evaluated once, so changing them inside the body does not
			// change the loop.
			double end = Expression.CDbl(_to.Evaluate());

			// check that step is non zero
			if (step == 0) throw new Exception("Infinite loop (STEP value is zero).");

			// run loop
			for (; ; )
			{
				// The variable is read back on every pass, so assignments made in the body affect
				// the count. For 1 To 3 Step 1 the body runs with 1, 2 and 3 and the variable ends
				// at 4.
				double i = Expression.CDbl(_for._lValue.GetObjectValue());
				// The range check comes before the body, so a start already past the end runs the
				// body zero times.
				if ((step > 0 && i > end) || (step < 0 && i < end))
					break;
				this._body.Execute();
				_for._lValue.SetObjectValue(i + step);
			}

			// execute subsequent statements
			base.Execute();
		}
	}

	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// Object that implements a MSSCRIPT WHILE ^ ... WEND statement.
	/// </summary>
	internal class WhileStatement : Statement
	{
		internal Expression _expr;
		internal Statement _body;

		public override void Execute()
		{
			// The condition is tested before every pass, so a condition false at the start runs
			// the body zero times.
			while (Expression.CDbl(_expr.Evaluate()) != 0)
			{
				this._body.Execute();
			}

			// execute subsequent statements
			base.Execute();
		}
	}

	//-----------------------------------------------------------------------------------------
	/// <summary>
	/// Function or procedure
	/// </summary>
	internal class ProcedureStatement : Statement
	{
		internal string Name;
		internal ArrayList Params;
		internal Statement Body;

		/// <summary>
		/// Call procedure with passed parameters
		/// </summary>
		/// <param name="parameters">Procedure parameters (Expression list)</param>
		public void Call(ArrayList parameters)
		{
			// The call arguments are the last ArrayList in the list; with none, the procedure runs
			// with zero arguments.
			ArrayList parList = parameters != null && parameters.Count > 0 && parameters[parameters.Count - 1] is ArrayList
				? parameters[parameters.Count - 1] as ArrayList
				: new ArrayList();

			for (var i = 0; i < parList.Count; i++)
			{
				// Arguments are evaluated and bound to the parameter variables in order, so there
				// must be at least as many Params as arguments.
				var val = (parList[i] as Expression).Evaluate();
				(Params[i] as UserExpression).SetObjectValue(val);
			}

			Body.Execute();

			// Once the body has run, parameters with pass type 0 or 1 are copied back to their
			// arguments, but only for arguments that are assignable user expressions.
			for (var i = 0; i < parList.Count; i++)
			{
				var p = Params[i] as Expression;
				if (parList[i] is UserExpression)
				{
					if (p._argPassType == 0 || p._argPassType == 1)
					{
						var val = p.Evaluate();
						(parList[i] as UserExpression).SetObjectValue(val);
					}
				}
			}
		}
	}

	#endregion

	#region ** Tokenizer

	//-----------------------------------------------------------------------------
	// Enumerations
#if !PRINT_CORE // the token enums the engine calls are TkTypes.cs's (an older TKID/TKTYPE)
	internal enum TKTYPE
	{
		NONE,
		LIT,
		ADDSUB,		// + - &
		MULDIV,		// * / \ Mod
		POWER,		// ^
		COMPARE,	// = < > <> <= >=
		LOGICAL,	// And Or Not
		GROUP,		// ( ) , 
		BUILTIN,	// built-in function (Abs, Cos, Exp, ...)
		USER,		// user function/property
		MEMBER,		// .
		STATEMENT,	// If, Then, Else, For
		UNARY		// sign
	};

	internal enum TKID
	{
		// general
		ELIST,
		ILIST,
		ARRAY,

		// general
		NULL,
		BOOL,
		NUM,		// also +, -
		STR,

		// symbols
		ADD,		// NUM
		SUBTRACT,	// NUM
		CONCAT,		// STR
		UMINUS,		// token used internally to reverse the sign of expressions
		NEGATE,		// special version of UMINUS token that works for real numbers and booleans
		OPEN,
		CLOSE,		// used for error recovery
		MUL,		// NUM
		COMMA,
		DIV,		// NUM
		DIVINT,		// NUM
		MOD,		// NUM
		EQ,			// =
		GT,
		LT,
		NE,
		GE,
		LE,
		POW,		// also ^
		MEMBER,
		LINECONT,	// _
		STMTSEP,	// :
		
		// logical operators
		NOT,
		AND,
		OR,

		// built-in functions
		ABS,
		ACOS,
		ASC,
		ASCW,
		ASIN,
		ATN,
		CBOOL,
		CBYTE,
		CCUR,
		CDATE,
		CDBL,
		CHR,
		CHRW,
		CINT,
		CLNG,
		COS,
		CSNG,
		CSTR,
		DATE,
		DATEADD,
		DATEDIFF,
		DATEPART,
		DATESERIAL,
		DATEVALUE,
		DAY,
		EXP,
		FIX,
		FORMAT,
		FORMATCURRENCY,
		FORMATDATETIME,
		FORMATNUMBER,
		FORMATPERCENT,
		HEX,
		HOUR,
		IIF,
		INPUTBOX,
		INSTR,
		INSTRREV,
		INT,
		ISDATE,
		ISEMPTY,
		ISNULL,
		ISNUMERIC,
		ISOBJECT,
		LCASE,
		LEFT,
		LEN,
		LOG,
		LTRIM,
		MID,
		MINUTE,
		MONTH,
		MONTHNAME,
		MSGBOX,
		NOW,
		OCT,
		PI,
		REPLACE,
		RGB,
		ARGB,
		RIGHT,
		RND,
		ROUND,
		RTRIM,
		SECOND,
		SGN,
		SIN,
		SIGN,
		SPACE,
		SQR,
		STRCOMP,
		STRING,
		TAN,
		TIME,
		TIMER,
		TIMESERIAL,
		TIMEVALUE,
		TRIM,
		TYPENAME,
		UCASE,
		VARTYPE,
		WEEKDAY,
		WEEKDAYNAME,
		YEAR,
		CBOOLINVARIANT,
		CBYTEINVARIANT,
		CCURINVARIANT,
		CDATEINVARIANT,
		CDBLINVARIANT,
		CINTINVARIANT,
		CLNGINVARIANT,
		CSNGINVARIANT,
		CSTRINVARIANT,
		LIKE,
		IN,

		// statement keywords
		ASSIGN,
		IF,
		THEN,
		ELSE,
		ELSEIF,
		ENDIF,
		FOR,
		TO,
		NEXT,
		STEP,
		WHILE,
		WEND,
		CONST,
		DIM,
		REDIM,
		SUB,
		ENDSUB,
		FUNCTION,
		ENDFUNCTION,
		AS,
		CALL,
		BYREF,
		BYVAL
	}
#endif

	//-----------------------------------------------------------------------------
	// helper class used to describe tokens
	internal struct Token
	{
		internal TKID _id;		// identifier
		internal TKTYPE _type;	// token type
		/// <summary>
		/// Symbols store a char and keywords a string, so lookups in the symbol table must use the
		/// same key type.
		/// </summary>
		internal object _literal;// token literal (same as ToString() result)
		/// <summary>
		/// Built-in argument limits: for In a maximum of -1 is used, and tokens made without counts
		/// take none.
		/// </summary>
		internal int _parmMin;	// minimum number of parameters for this token
		internal int _parmMax;	// maximum number of parameters for this token

		// simple constructor
		// used for symbols
		internal Token(char lit, TKID id, TKTYPE type)
		{
			_id = id;
			_type = type;
			_literal = lit;
			_parmMin = _parmMax = 0;
		}
		internal Token(string lit, TKID id, TKTYPE type)
		{
			_id = id;
			_type = type;
			_literal = lit;
			_parmMin = _parmMax = 0;
		}

		// constructor for built-in functions (i.e. MID())
		internal Token(string lit, TKID id, TKTYPE type, int paramCnt)
		{
			_id = id;
			_type = type;
			_literal = lit;
			_parmMin = _parmMax = paramCnt;
		}
		internal Token(string lit, TKID id, TKTYPE type, int paramMin, int paramMax)
		{
			_id = id;
			_type = type;
			_literal = lit;
			_parmMin = paramMin;
			_parmMax = paramMax;
		}

		// constructor for literals (i.e. "abc", 132.45)
		internal Token(object lit, TKID id)
		{
			_id = id;
			_type = TKTYPE.LIT;
			_literal = lit;
			_parmMin = _parmMax = 0;
		}

		// object model
		public override string ToString()
		{
			string s = _type.ToString() + "." + _id.ToString();
			if (_type == TKTYPE.LIT || _type == TKTYPE.USER)
			{
				s += " (" + _literal.ToString() + ")";
			}

			return s;
		}

		//-----------------------------------------------------------------------------
		// reserved words

		// symbol table: contains tokens indexed by symbol
		static Hashtable _symbolTbl;
		/// <summary>
		/// Built on first use and then cached; two-character operators such as "&lt;&gt;" are
		/// string keys while single symbols are char keys.
		/// </summary>
		internal static Hashtable GetSymbolTable()
		{
			// build symbol table if not cached
			if (_symbolTbl == null)
			{
				var symbolTbl = new Hashtable();
				AddToken(symbolTbl, new Token('+', TKID.ADD, TKTYPE.ADDSUB));
				AddToken(symbolTbl, new Token('-', TKID.SUBTRACT, TKTYPE.ADDSUB));
				AddToken(symbolTbl, new Token('&', TKID.CONCAT, TKTYPE.ADDSUB));
				AddToken(symbolTbl, new Token('(', TKID.OPEN, TKTYPE.GROUP));
				AddToken(symbolTbl, new Token(')', TKID.CLOSE, TKTYPE.GROUP));
				AddToken(symbolTbl, new Token('*', TKID.MUL, TKTYPE.MULDIV));
				AddToken(symbolTbl, new Token(',', TKID.COMMA, TKTYPE.GROUP));
				AddToken(symbolTbl, new Token('/', TKID.DIV, TKTYPE.MULDIV));
				AddToken(symbolTbl, new Token('\\', TKID.DIVINT, TKTYPE.MULDIV));
				AddToken(symbolTbl, new Token('=', TKID.EQ, TKTYPE.COMPARE));
				AddToken(symbolTbl, new Token('>', TKID.GT, TKTYPE.COMPARE));
				AddToken(symbolTbl, new Token('<', TKID.LT, TKTYPE.COMPARE));
				AddToken(symbolTbl, new Token('^', TKID.POW, TKTYPE.POWER));
				AddToken(symbolTbl, new Token('.', TKID.MEMBER, TKTYPE.MEMBER));
				AddToken(symbolTbl, new Token('_', TKID.LINECONT, TKTYPE.STATEMENT));
				AddToken(symbolTbl, new Token(':', TKID.STMTSEP, TKTYPE.STATEMENT));
				AddToken(symbolTbl, new Token("<>", TKID.NE, TKTYPE.COMPARE));
				AddToken(symbolTbl, new Token(">=", TKID.GE, TKTYPE.COMPARE));
				AddToken(symbolTbl, new Token("<=", TKID.LE, TKTYPE.COMPARE));
				_symbolTbl = symbolTbl;
			}
			return _symbolTbl;
		}
		static void AddToken(Hashtable ht, Token token)
		{
			// Hashtable.Add throws on a duplicate, so each symbol can appear only once.
			ht.Add(token._literal, token);
		}

		// keyword table: contains tokens indexed by keyword string
		static CultureInfo _cinfo = CultureInfo.InvariantCulture;
		static Hashtable _keywordTbl;
		internal static Hashtable GetKeywordTable()
		{
			// build keyword table if not cached
			if (_keywordTbl == null)
			{
				_keywordTbl = new Hashtable();

				// operators
				AddKeyword(new Token("And", TKID.AND, TKTYPE.LOGICAL));
				AddKeyword(new Token("Or", TKID.OR, TKTYPE.LOGICAL));
				AddKeyword(new Token("Not", TKID.NOT, TKTYPE.LOGICAL));
				AddKeyword(new Token("Mod", TKID.MOD, TKTYPE.MULDIV));

				// built-in literals
				AddKeyword("True", new Token(-1, TKID.BOOL));
				AddKeyword("False", new Token(0, TKID.BOOL));
				AddKeyword("Nothing", new Token(null, TKID.NULL));
				AddKeyword("Null", new Token(null, TKID.NULL));

				// built-in functions: using VB equivalents
				AddKeyword(new Token("Abs", TKID.ABS, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Acos", TKID.ACOS, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Asc", TKID.ASC, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("AscW", TKID.ASCW, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Asin", TKID.ASIN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Atn", TKID.ATN, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CBool", TKID.CBOOL, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CByte", TKID.CBYTE, TKTYPE.BUILTIN, 1));
                AddKeyword(new Token("CCur", TKID.CCUR, TKTYPE.BUILTIN, 1));
                AddKeyword(new Token("CDate", TKID.CDATE, TKTYPE.BUILTIN, 1));
                AddKeyword(new Token("CDbl", TKID.CDBL, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Chr", TKID.CHR, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("ChrW", TKID.CHRW, TKTYPE.BUILTIN, 1));
                AddKeyword(new Token("CInt", TKID.CINT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CLng", TKID.CLNG, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Cos", TKID.COS, TKTYPE.BUILTIN, 1));
                AddKeyword(new Token("CSng", TKID.CSNG, TKTYPE.BUILTIN, 1));
                AddKeyword(new Token("CStr", TKID.CSTR, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Date", TKID.DATE, TKTYPE.BUILTIN));
				AddKeyword(new Token("DateAdd", TKID.DATEADD, TKTYPE.BUILTIN, 3));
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
				AddKeyword(new Token("InStr", TKID.INSTR, TKTYPE.BUILTIN, 2, 4));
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
				AddKeyword(new Token("Now", TKID.NOW, TKTYPE.BUILTIN));
				AddKeyword(new Token("Oct", TKID.OCT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Pi", TKID.PI, TKTYPE.BUILTIN));
				AddKeyword(new Token("Replace", TKID.REPLACE, TKTYPE.BUILTIN, 3, 6));
				AddKeyword(new Token("RGB", TKID.RGB, TKTYPE.BUILTIN, 3));
				AddKeyword(new Token("ARGB", TKID.ARGB, TKTYPE.BUILTIN, 1, 4));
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
				AddKeyword(new Token("Time", TKID.TIME, TKTYPE.BUILTIN));
				AddKeyword(new Token("Timer", TKID.TIMER, TKTYPE.BUILTIN));
				AddKeyword(new Token("TimeSerial", TKID.TIMESERIAL, TKTYPE.BUILTIN, 3));
				AddKeyword(new Token("TimeValue", TKID.TIMEVALUE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("Trim", TKID.TRIM, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("TypeName", TKID.TYPENAME, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("UCase", TKID.UCASE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("VarType", TKID.VARTYPE, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("WeekDay", TKID.WEEKDAY, TKTYPE.BUILTIN, 1, 2));
				AddKeyword(new Token("WeekDayName", TKID.WEEKDAYNAME, TKTYPE.BUILTIN, 1, 3));
				AddKeyword(new Token("Year", TKID.YEAR, TKTYPE.BUILTIN, 1));

				// automation conversions (always use invariant culture)
				AddKeyword(new Token("CBoolInvariant", TKID.CBOOLINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CByteInvariant", TKID.CBYTEINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CCurInvariant", TKID.CCURINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CDateInvariant", TKID.CDATEINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CDblInvariant", TKID.CDBLINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CIntInvariant", TKID.CINTINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CLngInvariant", TKID.CLNGINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CSngInvariant", TKID.CSNGINVARIANT, TKTYPE.BUILTIN, 1));
				AddKeyword(new Token("CStrInvariant", TKID.CSTRINVARIANT, TKTYPE.BUILTIN, 1));

				// custom functions (from VB specs)
				AddKeyword(new Token("Like", TKID.LIKE, TKTYPE.BUILTIN, 2));
                AddKeyword(new Token("In", TKID.IN, TKTYPE.BUILTIN, 2, -1));

				// statement keywords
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
				AddKeyword(new Token("Sub", TKID.SUB, TKTYPE.STATEMENT));
				// Multi-word keys like "End Sub" are matched only if the tokenizer looks them up
				// with the space included.
				AddKeyword(new Token("End Sub", TKID.ENDSUB, TKTYPE.STATEMENT));
				AddKeyword(new Token("Function", TKID.FUNCTION, TKTYPE.STATEMENT));
				AddKeyword(new Token("End Function", TKID.ENDFUNCTION, TKTYPE.STATEMENT));
                AddKeyword(new Token("As", TKID.AS, TKTYPE.STATEMENT));
                AddKeyword(new Token("Call", TKID.CALL, TKTYPE.STATEMENT));
                AddKeyword(new Token("ByRef", TKID.BYREF, TKTYPE.STATEMENT));
                AddKeyword(new Token("ByVal", TKID.BYVAL, TKTYPE.STATEMENT));
            }
			return _keywordTbl;
		}
		static void AddKeyword(Token tk)
		{
			AddKeyword((string)tk._literal, tk);
		}
		static void AddKeyword(string key, Token tk)
		{
			// Keys are lowercased with the invariant culture so lookups ignore case; Add throws on
			// a duplicate keyword.
			_keywordTbl.Add(key.ToLower(_cinfo), tk);
		}
	 }
	#endregion
}
