using System;
using System.Collections;
using System.Globalization;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
	/// <summary>
	/// Represents an exception that is thrown when a syntax error occurs during the
	/// evaluation of an expression.
	/// </summary>
	internal class ScriptException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptException"/> class with a specified error message.
		/// </summary>
		/// <param name="msg">The message that describes the error.</param>
		public ScriptException(string msg) : base(msg)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptException"/> class with a specified error message.
		/// </summary>
		/// <param name="fmt">A composite format string.</param>
		/// <param name="args">An object array that contains zero or more objects to format.</param>
		public ScriptException(string fmt, params object[] args)
			: this(string.Format(fmt, args))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ScriptException"/> class with a specified error message
		/// and a reference to the specified token.
		/// </summary>
		/// <param name="msg">First part of error message.</param>
		public ScriptException(string msg, string token, int line, int column)
			: this(token.Length > 0 ? string.Format(Strings.ScriptEngineNearErrorPos, token, line, column) : string.Format(Strings.ScriptEngineErrorPos, line, column))
		{
		}
	}

	// represents a syntax tree node
	internal class Expression
	{
		protected ScriptEngine m_Script;
		protected Token m_Token;

		internal int _argPassType; 
		private string _text;

		// initialize node
		internal Expression(ScriptEngine script)
		{
			m_Script = script;
		}

		// initialize node
		internal Expression(ScriptEngine script, Token tk)
		{
			m_Script = script;
			m_Token = tk;
		}

		/// <summary>
		/// Some expression calculations may cache some data after checking if the expression are invariant.
		/// This causes invalid result for expressions that are variant.
		/// This function is used to let the Expression convert to a new Expression with all variant caching removed.
		/// </summary>
		public virtual void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
		{
			// Subclasses must prepare their children before calling this, so the whole tree is
			// rebound to the second-pass engine.
			m_Script = secondPassEngine;
		}

		// evaluate node
		public virtual object Evaluate()
		{
			// Base nodes are literals only; any other token type reaching this point is a
			// malformed tree.
			if (m_Token._type != TKTYPE.LIT)
				throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
			return m_Token._literal;
		}

		// to string
		public override string ToString()
		{
			return m_Token._literal.ToString();
		}

		public CultureInfo Culture
		{
			get { return m_Script.Culture; }
		}

		public string Text
		{
			get { return _text; }
			set { _text = value; }
		}
	}

	// represents a unary expression:
	//  - + ~ !
	internal class UnaryExpression : Expression
	{
		internal Expression _expr;

		// constructor
		internal UnaryExpression(ScriptEngine script, Token tk, Expression expr) : base(script, tk)
		{
			_expr = expr;
		}

		public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
		{
			_expr.PrepareForSecondPass(firstPassData, secondPassEngine);
			base.PrepareForSecondPass(firstPassData, secondPassEngine);
		}

		// evaluate node value
		public override object Evaluate()
		{
			object v = _expr.Evaluate();
			switch (m_Token._id)
			{
				case TKID.ADD:
					return m_Script.ToDbl(v);
				case TKID.SUBTRACT:
					return -m_Script.ToDbl(v);
				case TKID.NOT:
					// Booleans get logical negation; anything else is converted to int and
					// bit-inverted, so -1 (true) becomes 0 and 0 becomes -1.
					if (v is Boolean)
						return !(bool)v;
					return ~(int)m_Script.ToDbl(v);
			}
			throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
		}
	}

	// counts -1 for all records
	internal class CountAllExpression : Expression
	{
		// constructor
		internal CountAllExpression(ScriptEngine script) : base(script)
		{
		}

		// evaluate expression
		public override object Evaluate()
		{
			// A node that always yields -1, used in place of a real record count.
			return -1;
		}
	}

	// represents a binary expression:
	//  + - * / mod pow
	//  == != > >= < <=
	//  & |
	internal class BinaryExpression : Expression
	{
		internal Expression _left;
		internal Expression _right;

		// constructor
		internal BinaryExpression(ScriptEngine script, Token tk, Expression exprLeft, Expression exprRight) : base(script, tk)
		{
			_left = exprLeft;
			_right = exprRight;
		}


		string ConcatString(object o)
		{
			// Null and DBNull join as empty text so a missing field does not break concatenation.
			if (o == null || o == System.DBNull.Value)
				return string.Empty;

			// Dates joined into text use the short date form of the script culture, not the full
			// ToString output.
			if (o is DateTime)
			{
#if WINFORMS
				return C1.Win.FlexReport.Utils.FormatValueTalleRen("Short Date", Culture, o);
#else
				return C1.Xaml.FlexReport.Utils.FormatValueTalleRen("Short Date", Culture, o);
#endif
			}
			else
			{
				return m_Script.ValueToString(o);
			}
		}

		/// <summary>
		/// Comparisons produce VB-style integers, -1 for true and 0 for false, not bool, so they
		/// combine with And/Or bitwise and can feed IIf via ToInt.
		/// </summary>
		int Compare(TKID id, int cmp)
		{
			switch (id)
			{
				case TKID.GT:
					return cmp > 0 ? -1 : 0;
				case TKID.LT:
					return cmp < 0 ? -1 : 0;
				case TKID.GE:
					return cmp >= 0 ? -1 : 0;
				case TKID.LE:
					return cmp <= 0 ? -1 : 0;
				case TKID.EQ:
					return cmp == 0 ? -1 : 0;
				case TKID.NE:
					return cmp != 0 ? -1 : 0;
			}
			throw new Exception(Strings.ScriptEngineExceptionBadToken);
		}

		public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
		{
			_left.PrepareForSecondPass(firstPassData, secondPassEngine);
			_right.PrepareForSecondPass(firstPassData, secondPassEngine);
			base.PrepareForSecondPass(firstPassData, secondPassEngine);
		}

		// evaluate node value
		public override object Evaluate()
		{
			object lft = _left.Evaluate();
			object rgt = _right.Evaluate();
			switch (m_Token._id)
			{
				// logical
				case TKID.AND:
					// And/Or are bitwise on integers; with the -1/0 truth values this acts as
					// logical and/or, but 1 And 2 gives 0.
					return m_Script.ToInt(lft) & m_Script.ToInt(rgt);
				case TKID.OR:
					return m_Script.ToInt(lft) | m_Script.ToInt(rgt);

				// comparisons
				case TKID.GT:
				case TKID.LT:
				case TKID.GE:
				case TKID.LE:
				case TKID.EQ:
				case TKID.NE:
					double dblLeft, dblRight;
					// Both operands are tried as numbers first, so 2.0 = 2 is true even though the
					// boxed types differ; string comparison is used only when either side fails
					// numeric conversion.
					if (m_Script.TryToDbl(lft, false, out dblLeft) && m_Script.TryToDbl(rgt, false, out dblRight))
					{// case of Dbl (2.0) and int (2) comparison
						// Sign of the difference is passed on, so only its direction matters: 3.5
						// vs 2 gives 1, and GT then yields -1.
						return Compare(m_Token._id, Math.Sign(dblLeft - dblRight));
					}

					return Compare(m_Token._id, m_Script.Compare(lft, rgt));

				// numeric/string
				case TKID.ADD:
					// With this report option set, + concatenates whenever either side is a
					// string, even a numeric string: "2" + 3 gives "23". Otherwise both sides are
					// converted to double.
					if (m_Script.Context != null && m_Script.Context.AddOperatorAsInTalleRen)
					{
						if (lft is string || rgt is string)
						{
							// Only one side is a string here; null is replaced so the other side
							// still joins, e.g. null + "a" gives "a".
							if (lft == null) lft = string.Empty;
							if (rgt == null) rgt = string.Empty;
							return ConcatString(lft) + ConcatString(rgt);
						}
						else
						{
							return m_Script.ToDbl(lft) + m_Script.ToDbl(rgt);
						}
					}

					// Default behaviour: numeric addition when both sides convert, so "2" + 3
					// gives 5; the fallback is concatenation, so "a" + 3 gives "a3".
					double dblLeftTemp, dblRightTemp;
					if (m_Script.TryToDbl(lft, false, out dblLeftTemp) && m_Script.TryToDbl(rgt, false, out dblRightTemp))
					{
						return dblLeftTemp + dblRightTemp;
					}

					return ConcatString(lft) + ConcatString(rgt);

				case TKID.SUBTRACT:
					return m_Script.ToDbl(lft) - m_Script.ToDbl(rgt);
				case TKID.CONCAT:
					return ConcatString(lft) + ConcatString(rgt);
				case TKID.MUL:
					return m_Script.ToDbl(lft) * m_Script.ToDbl(rgt);
				case TKID.DIV:
					return m_Script.ToDbl(lft) / m_Script.ToDbl(rgt);
				case TKID.DIVINT:
					// Integer division truncates toward zero after a floating divide: 7 \ 2 gives
					// 3, -7 \ 2 gives -3. The int cast makes results outside the int range
					// undefined.
					return (double)(int)(m_Script.ToDbl(lft) / m_Script.ToDbl(rgt));
				case TKID.MOD:
					// Remainder keeps the sign of the left operand and drops any fraction: 7.5 Mod
					// 2 gives 1.
					return (double)(int)(m_Script.ToDbl(lft) % m_Script.ToDbl(rgt));
				case TKID.POW:
					return Math.Pow(m_Script.ToDbl(lft), m_Script.ToDbl(rgt));
			}
			throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
		}

		// to string
		public override string ToString()
		{
			return "(" + _left.ToString() + m_Token._literal.ToString() + _right.ToString() + ")";
		}
	}

	// represents a function call.
	internal class ParmExpression : Expression
	{
		internal ArrayList _parms;

		// constructor
		internal ParmExpression(ScriptEngine script, Token tk, ArrayList parms) : base(script, tk)
		{
			_parms = parms;
		}
		internal ParmExpression(ScriptEngine script) : base(script)
		{
		}

		// get/set parms
		public int ParmCnt
		{
			get { return _parms != null ? _parms.Count : 0; }
		}
		/// <summary>
		/// Each call re-evaluates the argument, so a function that reads the same parameter twice
		/// evaluates its expression twice.
		/// </summary>
		public object Parm(int i)
		{
			object v = _parms[i];
			Expression node = v as Expression; // Expressions may be assigned directly to the parms; should be evaluated before use
			if (node != null)
				return node.Evaluate();
			return v;
		}
		public string ParmStr(int i)
		{
			return m_Script.ValueToString(Parm(i));
		}
		public DateTime ParmDate(int i)
		{
			return m_Script.ToDateTime(Parm(i));
		}
		public double ParmDbl(int i)
		{
			return m_Script.ToDbl(Parm(i));
		}
		/// <summary>
		/// Returns a double when the value converts (with the lenient flag true) and otherwise the
		/// original value, so formatting functions can still receive non-numeric input.
		/// </summary>
		public object ParmTryDbl(int i)
		{
			object v = Parm(i);
			double d;
			if (m_Script.TryToDbl(v, true, out d))
				return d;
			return v;
		}
		public int ParmInt(int i)
		{
			object iObj = Parm(i);
			return m_Script.ToInt(iObj);
		}

		/// <summary>
		/// Arguments may be raw values rather than nodes; only Expression entries are rebound.
		/// </summary>
		public override void PrepareForSecondPass(object firstPassData, ScriptEngine secondPassEngine)
		{
			if (this._parms != null)
			{
				for (int i = 0; i < _parms.Count; i++)
				{
					Expression expr = _parms[i] as Expression;
					if (expr != null)
						expr.PrepareForSecondPass(firstPassData, secondPassEngine);
				}
			}
			base.PrepareForSecondPass(firstPassData, secondPassEngine);
		}

		// evaluate function
		public override object Evaluate()
		{
			switch (m_Token._id)
			{

				case TKID.ABS:
					return Math.Abs(ParmDbl(0));
				case TKID.ACOS:
					return Math.Acos(ParmDbl(0));
				case TKID.ASC:
					var asc = ParmStr(0);
					if (string.IsNullOrEmpty(asc)) {
						throw new ArgumentException(Strings.ScriptEngineExceptionNonEmptyStringExpected);
					}
					// Only the first character is used; an empty or null string is rejected
					// because there is nothing to index.
					return VBStrings.Asc(asc[0]);
				case TKID.ASIN:
					return Math.Asin(ParmDbl(0));
				case TKID.ATN:
					return Math.Atan(ParmDbl(0));

				case TKID.CBOOL:
					// Yields VB truth values: 0 stays 0, every other number, including 0.5,
					// becomes -1.
					return ParmDbl(0) == 0 ? 0 : -1;
				case TKID.CBYTE:
					return (byte)ParmDbl(0);
				case TKID.CCUR:
					return ParmDbl(0);
				case TKID.CDATE:
					return ParmDate(0);
				case TKID.CDBL:
					return ParmDbl(0);
				case TKID.CINT:
					return ParmInt(0);
				case TKID.CLNG:
					return (long)ParmDbl(0);
				case TKID.CSNG:
					return ParmDbl(0);
				case TKID.CSTR:
					return ParmStr(0);

				case TKID.COS:
					return Math.Cos(ParmDbl(0));

				case TKID.CHR:
					return VBStrings.Chr(ParmInt(0));

				case TKID.DATE:
					return DateTime.Now.Date;
				case TKID.DATEADD:
					return VBDateAndTime.DateAdd(ParmStr(0), ParmDbl(1), Parm(2), Culture);
				case TKID.DATEDIFF:
					// Optional trailing arguments are chosen by argument count; a count not listed
					// breaks out to the final BadExpression exception.
					switch (ParmCnt)
					{
						case 3:
							return VBDateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), Culture);
						case 4:
							return VBDateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(3));
						case 5:
							return VBDateAndTime.DateDiff(ParmStr(0), Parm(1), Parm(2), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(3), (VBDateAndTime.FirstWeekOfYear)ParmInt(4));
					}
					break;
				case TKID.DATEPART:
					switch (ParmCnt)
					{
						case 2:
							return VBDateAndTime.DatePart(ParmStr(0), Parm(1), Culture);
						case 3:
							return VBDateAndTime.DatePart(ParmStr(0), Parm(1), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(2));
						case 4:
							return VBDateAndTime.DatePart(ParmStr(0), Parm(1), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(2), (VBDateAndTime.FirstWeekOfYear)ParmInt(3));
					}
					break;
				case TKID.DATESERIAL:
					return new DateTime(ParmInt(0), ParmInt(1), ParmInt(2));
				case TKID.DATEFROMTICKS:
					return new DateTime((long)ParmDbl(0));
				case TKID.DATEVALUE:
					return ParmDate(0);
				case TKID.DAY:
					return ParmDate(0).Day;

				case TKID.EXP:
					return Math.Exp(ParmDbl(0));

				case TKID.FIX:
					return Conversion.Fix(ParmDbl(0));
				case TKID.FORMAT:
					// Only the first two arguments are used; a third or fourth is accepted but
					// ignored.
					switch (ParmCnt)
					{
						case 1:
#if WINFORMS
							return C1.Win.FlexReport.Utils.FormatValueTalleRen(string.Empty, m_Script.Culture, Parm(0));
#else
							return C1.Xaml.FlexReport.Utils.FormatValueTalleRen(string.Empty, m_Script.Culture, Parm(0));
#endif
						case 2:
#if WINFORMS
							return C1.Win.FlexReport.Utils.FormatValueTalleRen(ParmStr(1), m_Script.Culture, Parm(0));
#else
							return C1.Xaml.FlexReport.Utils.FormatValueTalleRen(ParmStr(1), m_Script.Culture, Parm(0));
#endif
						case 3:
#if WINFORMS
							return C1.Win.FlexReport.Utils.FormatValueTalleRen(ParmStr(1), m_Script.Culture, Parm(0));
#else
							return C1.Xaml.FlexReport.Utils.FormatValueTalleRen(ParmStr(1), m_Script.Culture, Parm(0));
#endif
						case 4:
#if WINFORMS
							return C1.Win.FlexReport.Utils.FormatValueTalleRen(ParmStr(1), m_Script.Culture, Parm(0));
#else
							return C1.Xaml.FlexReport.Utils.FormatValueTalleRen(ParmStr(1), m_Script.Culture, Parm(0));
#endif
					}
					break;
				case TKID.FORMATCURRENCY:
					switch (ParmCnt)
					{
						case 1:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture);
						case 2:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1));
						case 3:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2));
						case 4:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3));
						case 5:
							return VBStrings.FormatCurrency(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), (VBStrings.TriState)ParmInt(4));
					}
					break;
				case TKID.FORMATDATETIME:
					switch (ParmCnt)
					{
						case 1:
							return VBStrings.FormatDateTime(ParmDate(0), Culture);
						case 2:
							return VBStrings.FormatDateTime(ParmDate(0), Culture, (VBStrings.DateFormat)ParmInt(1));
					}
					break;
				case TKID.FORMATNUMBER:
					switch (ParmCnt)
					{
						case 1:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture);
						case 2:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1));
						case 3:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2));
						case 4:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3));
						case 5:
							return VBStrings.FormatNumber(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), (VBStrings.TriState)ParmInt(4));
					}
					break;
				case TKID.FORMATPERCENT:
					switch (ParmCnt)
					{
						case 1:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture);
						case 2:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1));
						case 3:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2));
						case 4:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3));
						case 5:
							return VBStrings.FormatPercent(ParmTryDbl(0), Culture, ParmInt(1), (VBStrings.TriState)ParmInt(2), (VBStrings.TriState)ParmInt(3), (VBStrings.TriState)ParmInt(4));
					}
					break;

				case TKID.HEX:
					// The cast truncates the value; a non-numeric argument left as an object makes
					// this cast throw.
					return ((ulong)(double)ParmTryDbl(0)).ToString("X");
				case TKID.HOUR:
					return ParmDate(0).Hour;

				case TKID.IIF:
					// Parm is evaluated only for the chosen branch, so the other branch's side
					// effects and errors never happen. Any non-zero condition selects the second
					// argument.
					return ParmInt(0) == 0 ? Parm(2) : Parm(1);
				case TKID.INPUTBOX:
					throw new NotSupportedException();
				case TKID.INSTR:
					switch (ParmCnt)
					{
						case 2:
							return VBStrings.InStr(ParmStr(0), ParmStr(1), Culture);
						case 3:
							return VBStrings.InStr(ParmInt(0), ParmStr(1), ParmStr(2), Culture);
						case 4:
							return VBStrings.InStr(ParmInt(0), ParmStr(1), ParmStr(2), Culture, (VBStrings.CompareMethod)ParmInt(3));
					}
					break;
				case TKID.INSTRREV:
					switch (ParmCnt)
					{
						case 2:
							return VBStrings.InStrRev(ParmStr(0), ParmStr(1), Culture);
						case 3:
							return VBStrings.InStrRev(ParmStr(0), ParmStr(1), Culture, ParmInt(2));
						case 4:
							return VBStrings.InStrRev(ParmStr(0), ParmStr(1), Culture, ParmInt(2), (VBStrings.CompareMethod)ParmInt(3));
					}
					break;
				case TKID.INT:
					return Math.Floor(ParmDbl(0));
				case TKID.ISDATE:
					DateTime dtEmpty;
					// Returns -1/0 rather than bool to match the other VB-style predicates.
					return m_Script.TryToDateTime(Parm(0), out dtEmpty) ? -1 : 0;
				case TKID.ISEMPTY:
#if WINFORMS
					return (C1.Win.BeldaTor.Utils.IsNull(Parm(0))) ? -1 : 0;
#else
					return (Document.Utils.IsNull(Parm(0))) ? -1 : 0;
#endif
				case TKID.ISNULL:
#if WINFORMS
					return C1.Win.BeldaTor.Utils.IsNull(Parm(0)) ? -1 : 0;
#else
					return Document.Utils.IsNull(Parm(0)) ? -1 : 0;
#endif
				case TKID.ISNUMERIC:
					double dTmp;
					return m_Script.TryToDbl(Parm(0), false, out dTmp) ? -1 : 0;
				case TKID.ISOBJECT:
					// Value types such as numbers and dates report 0; strings, arrays, other
					// reference types and null report -1.
					return Parm(0) is ValueType ? 0 : -1;


				case TKID.LCASE:
					return ParmStr(0).ToLower(m_Script.Culture);
				case TKID.LEFT:
					return VBStrings.Left(ParmStr(0), ParmInt(1));
				case TKID.LEN:
					return ParmStr(0).Length;
				case TKID.LOG:
					return Math.Log(ParmDbl(0));
				case TKID.LTRIM:
					return ParmStr(0).TrimStart();

				case TKID.MID:
					switch (ParmCnt)
					{
						case 2:
							return VBStrings.Mid(ParmStr(0), ParmInt(1));
						case 3:
							return VBStrings.Mid(ParmStr(0), ParmInt(1), ParmInt(2));
					}
					break;
				case TKID.MINUTE:
					return ParmDate(0).Minute;
				case TKID.MONTH:
					return ParmDate(0).Month;
				case TKID.MONTHNAME:
					switch (ParmCnt)
					{
						case 1:
							// The month is 1-based; GetMonthName rejects values outside 1 to 13.
							return Culture.DateTimeFormat.GetMonthName(ParmInt(0));
						case 2:
							// 0 means no abbreviation, any other value means abbreviation
							if (ParmDbl(1) != 0)
								return Culture.DateTimeFormat.GetAbbreviatedMonthName(ParmInt(0));
							else
								return Culture.DateTimeFormat.GetMonthName(ParmInt(0));
					}
					break;
				case TKID.MSGBOX:
					throw new NotSupportedException();

				case TKID.NOW:
					return DateTime.Now;

				case TKID.OCT:
					return Conversion.Oct((ulong)ParmDbl(0));

				case TKID.PI:
					return Math.PI;

				case TKID.REPLACE:
					switch (ParmCnt)
					{
						case 3:
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture);
						case 4:
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture, ParmInt(3));
						case 5:
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture, ParmInt(3), ParmInt(4));
						case 6:
							return VBStrings.Replace(ParmStr(0), ParmStr(1), ParmStr(2), Culture, ParmInt(3), ParmInt(4), (VBStrings.CompareMethod)ParmInt(5));
					}
					break;

				case TKID.RGB:
					// Each component is truncated to a byte, so 256 wraps to 0.
					return C1Colors.ToOle((byte)ParmInt(0), (byte)ParmInt(1), (byte)ParmInt(2));
				case TKID.ARGB:
					switch (ParmCnt)
					{
						// One argument is taken as an already packed colour and returned
						// unchanged.
						case 1:
							return ParmInt(0);
						case 3:
							return C1Colors.ToOle((byte)ParmInt(0), (byte)ParmInt(1), (byte)ParmInt(2));
						case 4:
							return C1Colors.FromArgb((byte)ParmInt(0), (byte)ParmInt(1), (byte)ParmInt(2), (byte)ParmInt(3));
					}
					break;
				case TKID.RIGHT:
					return VBStrings.Right(ParmStr(0), ParmInt(1));
				case TKID.RND:
					switch (ParmCnt)
					{
						case 0:
							return VBMath.Rnd();
						case 1:
							return VBMath.Rnd((float)ParmDbl(0));
					}
					break;
				case TKID.ROUND:
					switch (ParmCnt)
					{
						case 1:
							return Math.Round(ParmDbl(0));
						case 2:
							return Math.Round(ParmDbl(0), ParmInt(1));
					}
					break;
				case TKID.RTRIM:
					return ParmStr(0).TrimEnd();

				case TKID.SECOND:
					return ParmDate(0).Second;
				case TKID.SGN:
				case TKID.SIGN:
					return Math.Sign(ParmDbl(0));
				case TKID.SIN:
					return Math.Sin(ParmDbl(0));
				case TKID.SPACE:
					return new string(' ', ParmInt(0));
				case TKID.SQR:
					return Math.Sqrt(ParmDbl(0));

				case TKID.STRCOMP:
					switch (ParmCnt)
					{
						case 2:
							// Two arguments, or a third of 0, compare ordinally by char code; any
							// other third value uses culture-aware comparison.
							return String.Compare(ParmStr(0), ParmStr(1), StringComparison.Ordinal);
						case 3:
							return ParmInt(2) == 0
								? String.Compare(ParmStr(0), ParmStr(1), StringComparison.Ordinal)
								: Culture.CompareInfo.Compare(ParmStr(0), ParmStr(1));
					}
					break;
				case TKID.STRING:
					// Only the first character of the second argument is repeated; the count comes
					// first, as in String(3, "ab") giving "aaa".
					return new string(ParmStr(1)[0], ParmInt(0));

				case TKID.TAN:
					return Math.Tan(ParmDbl(0));
				case TKID.TIME:
					return DateTime.Now.TimeOfDay;
				case TKID.TIMER:
					// Seconds since midnight: ticks modulo one day (864,000,000,000 ticks),
					// divided by 10,000,000 ticks per second.
					return ((DateTime.Now.Ticks % (24 * 60 * 60 * 10000000L)) / 10000000.0);
				case TKID.TIMESERIAL:
					return VBDateAndTime.TimeSerial(ParmInt(0), ParmInt(1), ParmInt(2));
				case TKID.TIMEVALUE:
					return VBDateAndTime.TimeValue(ParmStr(0), Culture);
				case TKID.TRIM:
					return ParmStr(0).Trim();
				case TKID.TYPENAME:
					// A null argument throws here instead of returning a type name.
					return Parm(0).GetType().ToString();
				case TKID.UCASE:
					return ParmStr(0).ToUpper(m_Script.Culture);
				case TKID.VARTYPE:
					// Codes follow VB VarType numbering; null and any value type not listed fall
					// through to 1.
					object o = Parm(0);
					if (o != null)
					{
						if (o is int || o is short || o is uint || o is ushort)
							return 2; // Integer
						if (o is long || o is ulong)
							return 3; // Long
						if (o is bool)
							return 11; // Boolean
						if (o is sbyte || o is byte)
							return 17; // Byte
						if (o is char || o is string)
							return 8; // String
						if (o is DateTime)
							return 7; // Date
						if (o is decimal)
							return 6; // Currency
						if (o is double)
							return 5; // Double
						if (o is float)
							return 4; // Single
						if (!(o is ValueType))
							return 9; // Object
					}
					return 1; // Null

				case TKID.WEEKDAY:
					switch (ParmCnt)
					{
						case 1:
							return VBDateAndTime.Weekday(ParmDate(0), Culture);
						case 2:
							return VBDateAndTime.Weekday(ParmDate(0), Culture, (VBDateAndTime.FirstDayOfWeek)ParmInt(1));
					}
					break;
				case TKID.WEEKDAYNAME:
					switch (ParmCnt)
					{
						case 1:
							return VBDateAndTime.WeekdayName(ParmInt(0), Culture);
						case 2:
							return VBDateAndTime.WeekdayName(ParmInt(0), Culture, ParmDbl(1) != 0.0);
						case 3:
							return VBDateAndTime.WeekdayName(ParmInt(0), Culture, ParmDbl(1) != 0.0, (VBDateAndTime.FirstDayOfWeek)ParmInt(2));
					}
					break;

				case TKID.YEAR:
					return ParmDate(0).Year;

				// invariant conversion functions
				case TKID.CBOOLINVARIANT:
					{
						object parm = Parm(0);
						double d;
						// Parsing uses the invariant culture, so "1.5" is read the same regardless
						// of the report culture; a failure throws instead of converting to 0.
						if (!ScriptEngine.TryToDbl(parm, CultureInfo.InvariantCulture, true, out d))
						{
							throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotBool, ScriptEngine.FormatValue(parm)));
						}
						return d == 0 ? 0 : -1;
					}
				case TKID.CBYTEINVARIANT:
				case TKID.CCURINVARIANT:
				case TKID.CDBLINVARIANT:
				case TKID.CINTINVARIANT:
				case TKID.CLNGINVARIANT:
				case TKID.CSNGINVARIANT:
					{
						object parm = Parm(0);
						double d;
						if (!ScriptEngine.TryToDbl(parm, CultureInfo.InvariantCulture, true, out d))
						{
							throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotNumber, ScriptEngine.FormatValue(parm)));
						}
						switch (m_Token._id)
						{
							case TKID.CBYTEINVARIANT:
								// Fractions are truncated toward zero, e.g. 2.9 gives 2; CCur and
								// CSng return the double unchanged.
								return (byte)d;
							case TKID.CINTINVARIANT:
								return (int)d;
							case TKID.CLNGINVARIANT:
								return (long)d;
							default:
								return d;
						}
					}
				case TKID.CDATEINVARIANT:
					{
						object parm = Parm(0);
						DateTime dt;
						if (!ScriptEngineContext.TryToDateTime(parm, CultureInfo.InvariantCulture, out dt))
						{
							throw new Exception(string.Format(Strings.ScriptEngineInvalidValueNotDateTime, ScriptEngine.FormatValue(parm)));
						}
						return dt;
					}
				case TKID.CSTRINVARIANT:
					return ScriptEngineContext.ValueToString(Parm(0), CultureInfo.InvariantCulture);
				// Only a leading and/or trailing % is a wildcard; a % in the middle is matched
				// literally, and matching is case-sensitive. "%" on its own becomes an empty
				// pattern and matches every string.
				case TKID.LIKE:
					{
						string str = ParmStr(0);
						string expr = ParmStr(1);

						// Both ends are stripped before the tests, so "%ab%" looks for "ab"
						// anywhere.
						bool starts = expr.StartsWith("%");
						if (starts)
						{
							expr = expr.Remove(0, 1);
						}

						bool ends = expr.EndsWith("%");
						if (ends)
						{
							expr = expr.Remove(expr.Length - 1, 1);
						}

						if (starts && ends)
						{
							return str.Contains(expr);
						}
						if (starts)
						{
							return str.EndsWith(expr);
						}
						if (ends)
						{
							return str.StartsWith(expr);
						}
						return expr == str;
					}
				// Each argument after the first may be a single value or an array whose first
				// dimension is searched; the first match returns true.
				case TKID.IN:
					{
						var first = Parm(0);
						for (int i = 1; i < ParmCnt; i++)
						{
							var item = Parm(i);
							var arr = item as Array;
							if (arr != null)
							{
								var length = arr.GetLength(0);
								for (int j = 0; j < length; j++)
								{
									if (m_Script.Compare(first, arr.GetValue(j)) == 0)
									{
										return true;
									}
								}
							}
							else
							{
								if (m_Script.Compare(first, item) == 0)
								{
									return true;
								}
							}
						}

						return false;
					}
				default:
					throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
			}

			throw new ArgumentException(Strings.ScriptEngineExceptionBadExpression);
		}
		// to string
		public override string ToString()
		{
			string s = m_Token._literal.ToString();
			for (int i = 0; i < ParmCnt; i++)
			{
				// Arguments are written in square brackets, e.g. Left[x, 2]; a call with no
				// arguments prints only its name.
				s += i == 0 ? "[" : ", ";
				s += _parms[i].ToString();
			}
			if (ParmCnt > 0)
			{
				s += "]";
			}
			return s;
		}
	}
}
