/*
 * Token identifiers and token categories for a script language: TKID names each operator, bracket,
 * separator, literal kind, built-in function, statement keyword and user identifier, and TKTYPE
 * sorts them into a few broader classes.
 */
namespace C1.TalleRen.Util.ScriptEngine
{
	/// <summary>
	/// No member has an explicit value, so each integer comes from declaration order starting at 0,
	/// and inserting a member shifts every later one.
	/// </summary>
	internal enum TKID
	{
		AND, OR, NOT,
		GT, LT, GE, LE, EQ, NE,
		ADD, SUBTRACT, CONCAT,
		MUL, DIV, DIVINT, MOD, POW,

		MEMBER,

		OPEN, CLOSE,

		END, COMMA,

		NUMBER, STRING, DATE, BOOL, NULL, 

		ABS, ASC, ASCW, ATN,
		ASIN, ACOS, CBOOL, CBYTE, CCUR, CDATE, CDBL, CHR, CHRW, CINT, CLNG,
		COS, CSNG, CSTR, DATEADD, DATEDIFF, DATEPART, DATESERIAL, DATEVALUE, DAY,
		EXP, FIX, FORMAT, FORMATCURRENCY, FORMATDATETIME, FORMATNUMBER,
		FORMATPERCENT, HEX, HOUR, IIF, INPUTBOX, INSTR, INSTRREV, INT, ISDATE,
		ISEMPTY, ISNULL, ISNUMERIC,  ISOBJECT, LCASE, LEFT, LEN, LOG, LTRIM,
		MID, MINUTE, MONTH, MONTHNAME, MSGBOX, NOW, OCT, PI, REPLACE, RGB, ARGB,
		RIGHT, RND, ROUND, RTRIM, SECOND, SGN, SIN, SIGN, SPACE, SQR, STRCOMP,
		TAN, TIME, TIMER, TIMESERIAL, TIMEVALUE, TRIM, TYPENAME, UCASE, VARTYPE,
		WEEKDAY, WEEKDAYNAME, YEAR,

		CBOOLINVARIANT, CBYTEINVARIANT, CCURINVARIANT, CDATEINVARIANT, CDBLINVARIANT, CINTINVARIANT, CLNGINVARIANT, CSTRINVARIANT, CSNGINVARIANT, 

		LIKE, IN,

		IF, THEN, ELSE, ELSEIF, ENDIF,
		FOR, TO, STEP, NEXT, WHILE, WEND,
		DIM, REDIM, CONST,

		LINECONT, STMTSEP,

		SUB, ENDSUB, FUNCTION, ENDFUNCTION, AS, CALL, BYREF, BYVAL,

		USER,
	}

	internal enum TKTYPE
	{
		LOGICAL, COMPARE, ADDSUB, MULDIV, POWER, MEMBER,
		GROUP, LIT, BUILTIN, STATEMENT, USER
	}
}
