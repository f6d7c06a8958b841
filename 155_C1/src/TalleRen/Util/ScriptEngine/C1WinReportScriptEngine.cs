/*
 * Runtime objects for a small script interpreter: a named variable holder that tracks assignment
 * and constness, a wrapper that runs a procedure statement and returns its result, an exception
 * that appends error positions, and an expression tree evaluated recursively. Literal nodes return
 * their token's literal. Unary nodes evaluate one child and apply +, - or NOT. Binary nodes
 * evaluate left then right, try to normalize both operands to doubles through the engine, and
 * dispatch on the token id. Values travel as untyped objects, and booleans count as -1 and 0 when
 * used as numbers.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

namespace C1.TalleRen.Util.ScriptEngine
{
	#region CScriptValueWrapper

	// script variable object
	internal class ScriptValueWrapper
	{
		// ** fields
		string _name;
		object _value;
		bool _const;
		/// <summary>
		/// Separates a variable that was never assigned from one that holds null.
		/// </summary>
		bool _hasValue;

		// ** object model
		internal ScriptValueWrapper(string name)
		{
			_name = name;
			_value = null;
			_const = false;
			_hasValue = false;
		}
		internal ScriptValueWrapper(string name, object value)
		{
			_name = name;
			_value = value;
			_const = false;
			_hasValue = true;
		}
		public object Value
		{
			get 
			{
				// The name-only constructor leaves the variable unreadable until its first set,
				// while the two-argument constructor counts as assigned even when the value is
				// null.
				if (!_hasValue)
				{
					throw new ScriptException(C1.FenleVel.Localization.Strings.TalleRenScript.VariableNotInitialized, _name);
				}
				return _value;
			}
			set 
			{
				// A constant takes exactly one assignment: the first set passes because _hasValue
				// is still false, and later sets throw. Setting IsConstant after a value exists
				// blocks any further set.
				if (_const && _hasValue)
				{
					throw new ScriptException(C1.FenleVel.Localization.Strings.TalleRenScript.CannotAssignNewValueToConstant, _name);
				}
				_value = value;
				_hasValue = true;
			}
		}
		public bool IsConstant
		{
			get { return _const; }
			set	{ _const = value; }
		}
		public override string ToString()
		{
			return _name;
		}
	}

	#endregion

	#region CScriptFunctionWrapper

	// function or sub object
	internal class ProcedureWrapper
	{
		public ProcedureStatement Statement;
		public bool CanReturnValue;
		public object ReturnValue;
		public ProcedureWrapper(ProcedureStatement functionStatement, bool canReturnValue)
		{
			this.Statement = functionStatement;
			CanReturnValue = canReturnValue;
		}

		public object Call(ArrayList parameters)
		{
			// ReturnValue is cleared first so a value from an earlier call cannot carry over. The
			// result is whatever ReturnValue holds after Statement.Call, and a wrapper with
			// CanReturnValue false always yields null.
			this.ReturnValue = null;
			this.Statement.Call(parameters);
			return CanReturnValue ? ReturnValue : null;
		}
		// for debugging
		public override string ToString()
		{
			return this.Statement.Name;
		}
	}

	#endregion

	#region CScriptException

	// script exception class
	internal class ScriptException : Exception
	{
		string _message;
		public ScriptException(string msg)
		{
			_message = msg;
		}
		public ScriptException(string fmt, string item)
		{
			this._message = string.Format(fmt, item);
		}
		public ScriptException(string msg, string token, int line, int column)
		{
			// With a token the message names it plus line and column; with an empty token only the
			// position is appended.
			if (token.Length > 0)
			{
				msg += string.Format(C1.FenleVel.Localization.Strings.TalleRenScript.NearErrorPos, token, line, column);
			}
			else
			{
				msg += string.Format(C1.FenleVel.Localization.Strings.TalleRenScript.ErrorPos, line, column);
			}
			_message = msg;
		}
		public override string Message
		{
			get { return _message; }
		}
	}
	#endregion

	#region Expression

	// ** expression (base, literal, name)
	internal class Expression
	{
		// ** fields
		internal static CultureInfo _cinfo = CultureInfo.InvariantCulture;
		internal ScriptEngine _script;
		internal Token _token;
		internal int _argPassType;

		// ** ctors
		internal Expression(ScriptEngine script)
		{
			_script = script;
		}
		internal Expression(ScriptEngine script, Token tk)
		{
			_script = script;
			_token = tk;
		}

		// ** object model
		public virtual object Evaluate()
		{
			// The base class evaluates only literal tokens; subclasses override this for
			// operators.
			if (_token._type != TKTYPE.LIT)
			{
				throw new System.ArgumentException("Bad expression.");
			}
			return _token._literal;
		}
		public override string ToString()
		{
			return _token._literal.ToString();
		}
		// convert value to double
		internal static double CDbl(object o)
		{
			// Conversion order: the strings "true" and "false" in any case become -1 and 0, then
			// double, int and bool (true becomes -1), null and DBNull become 0. Anything else is
			// parsed with NumberStyles.Any in the invariant culture, so "1,234.5" gives 1234.5,
			// and a non-numeric string throws FormatException.
			if(o is string)
			{
				string oStr = (string)o;
				if(string.Compare(oStr, "true", true, _cinfo) == 0)
				{
					return -1;
				}
				else if(string.Compare(oStr, "false", true, _cinfo) == 0)
				{
					return 0;
				}
			}
			if (o is double)
			{
				return (double)o;
			}
			if (o is int)
			{
				return (int)o;
			}
			if (o is bool)
			{
				return (((bool)o == false) ? 0 : -1);
			}
			if (o == null || o == System.DBNull.Value)
			{
				return 0;
			}
			return double.Parse(o.ToString(), NumberStyles.Any, _cinfo);
		}
	}

	#endregion

	#region UnaryExpression

	// ** unary expression (-, !)
	internal class UnaryExpression : Expression
	{
		// elements
		internal Expression _expr;

		// ** object model
		internal UnaryExpression(ScriptEngine script, Token tk, Expression expr)
			: base(script, tk)
		{
			this._expr = expr;
		}
		public override object Evaluate()
		{
			object o = this._expr.Evaluate();
			switch (this._token._id)
			{
				case TKID.ADD:
					// applying '+' to anything returns a number
					return (double)Convert.ToDouble(o);
				case TKID.SUBTRACT:
					return -(double)Convert.ToDouble(o);
				// NOT is logical for a bool and a bitwise complement otherwise, returning an int:
				// 5 gives ~5 = -6.
				case TKID.NOT:
					if (o is bool)
					{
						return !(bool)o;
					}
					else
					{
						return ~Convert.ToInt32(o);
					}
			}
			throw new System.ArgumentException("Bad expression.");
		}
	}

	#endregion

	#region BinaryExpression

	// ** binary expression (+, -, *, /, &, |, =, <>, <=, >=, %, \)
	internal class BinaryExpression : Expression
	{
		// elements
		internal Expression _left;
		internal Expression _right;

		// ** object mode
		internal BinaryExpression(ScriptEngine script, Token tk, Expression exprLeft, Expression exprRight)
			: base(script, tk)
		{
			this._left = exprLeft;
			this._right = exprRight;
		}
		public override object Evaluate()
		{
			object o1 = this._left.Evaluate();
			object o2 = this._right.Evaluate();
			// normalize operand types
			if (this._token._id != TKID.CONCAT)
			{
				object temp1 = ScriptEngine.CastNumber(o1);
				object temp2 = ScriptEngine.CastNumber(o2);
				if (temp1 is double && temp2 is double)
				{
					o1 = temp1;
					o2 = temp2;
				}
			}

			switch (this._token._id)
			{
				// bitwise
				case TKID.AND:
					// The bitwise forms also act as logical ones on script booleans, since true is
					// -1 with all bits set: -1 AND 0 gives 0.
					return (int)(double)o1 & (int)(double)o2;
				case TKID.OR:
					return (int)(double)o1 | (int)(double)o2;
				// logical
				case TKID.GT:
				case TKID.LT:
				case TKID.GE:
				case TKID.LE:
				case TKID.EQ:
				case TKID.NE:
					return ScriptEngine.Compare(this._token._id, o1, o2);
				// arithmetic
				case TKID.ADD:
					// If either side is a string, + concatenates, with null treated as empty: "a"
					// + 1 gives "a1". Otherwise both sides go through CDbl.
					if (o1 is string || o2 is string)
					{
						if (o1 == null)
						{
							o1 = String.Empty;
						}
						if (o2 == null)
						{
							o2 = String.Empty;
						}
						return ConcatString(o1) + ConcatString(o2);
					}
					else
					{
						return Expression.CDbl(o1) + Expression.CDbl(o2);
					}
				case TKID.SUBTRACT:
					return Expression.CDbl(o1) - Expression.CDbl(o2);
				// unique string operation (C# doesn't have this)
				case TKID.CONCAT:
					if (o1 == null)
					{
						o1 = String.Empty;
					}
					if (o2 == null)
					{
						o2 = String.Empty;
					}
					return ConcatString(o1) + ConcatString(o2);
				// more arithmetic
				case TKID.MUL:
					return Expression.CDbl(o1) * Expression.CDbl(o2);
				case TKID.DIV:
					return Expression.CDbl(o1) / Expression.CDbl(o2);
				case TKID.DIVINT:
					// Integer division truncates toward zero: 7 \ 2 gives 3, and -7 \ 2 gives -3.
					return (double)((int)(Expression.CDbl(o1) / Expression.CDbl(o2)));
				case TKID.MOD:
					// The remainder is taken on doubles and then truncated, so 7.5 % 2 gives 1.5,
					// which becomes 1.
					return (double)((int)(Expression.CDbl(o1) % Expression.CDbl(o2)));
				case TKID.POW:
					return System.Math.Pow((double)Expression.CDbl(o1), (double)Expression.CDbl(o2));
			}
			throw new System.ArgumentException("Bad expression.");
		}
		/// <summary>
		/// Converts a datetime to a string using the "Short Date" format. 
		/// For all other values the standard string converter method is called.
		/// </summary>
		/// <param name="o">The object that should be converted to the string.</param>
		/// <returns></returns>
		private string ConcatString(object o)
		{
			// Dates go through the engine's formatter with "Short Date" rather than
			// DateTime.ToString.
			if (o is DateTime)
			{
				return ScriptEngine.Format(o, "Short Date");
			}
			else
			{
				return o.ToString();
			}
		}
		public override string ToString()
		{
			// Each node is parenthesized, so nested expressions show their grouping.
			return "(" + this._left.ToString() + this._token._literal.ToString() + this._right.ToString() + ")";
		}
	}
#endregion
}
