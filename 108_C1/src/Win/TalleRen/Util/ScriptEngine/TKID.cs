namespace C1.Win.TalleRen.Util.ScriptEngine
{
	/// <summary>
	/// Token identifiers.
	/// </summary>
	internal enum TKID
	{
		// Token category 'logical'.
		AND = 0,
		/// <summary>
		/// Each category is a contiguous run here, and the runs follow the TKTYPE order, so a range
		/// check maps an id to its category.
		/// </summary>
		OR,
		NOT,

		// Token category 'compare'.
		GT,
		LT,
		GE,
		LE,
		EQ,
		NE,

		// Token category 'addsub'.
		ADD,
		SUB,
		CONCAT,

		// Token category 'muldiv'.
		MUL,
		DIV,
		DIVINT,
		MOD,

		// Token category 'power'.
		POW,

		// Token category 'member'.
		MEMBER,
		OPEN,
		CLOSE,
		END,
		COMMA,

		// Token category 'literal'.
		NUMBER,
		STRING,
		DATE,
		BOOL,
		NULL,

		// Token category 'builtin'.
		ABS,
		ASC,
		ATN,
		ASIN,
		ACOS,
 		CBOOL,
 		CBYTE,
 		CCUR,
 		CDATE,
 		CDBL,
 		CHR,
 		CINT,
 		CLNG,
 		COS,
 		CSNG,
 		CSTR,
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
 		TAN,
 		TIME,
 		TIMER,
 		TIMESERIAL,
 		TIMEVALUE,
 		TRIM,
 		TYPENAME,
 		UCASE,
 		WEEKDAY,
 		WEEKDAYNAME,
 		YEAR,

		// Token category 'statement'.
		IF,
		THEN,
		ELSE,
		ELSEIF,
		ENDIF,
		FOR,
		TO,
		STEP,
		NEXT,
		WHILE,
		WEND,
		DIM,
		REDIM,
		CONST,
		LINECONT,
		STMTSEP,

		/// <summary>
		/// Last value, after every built-in category.
		/// </summary>
		USER,
	} // TKID
}
