/*
 * Evaluates a two-operand node of the script expression tree. Both children are evaluated and,
 * where possible, coerced to numbers. The token kind then selects concatenation, a bitwise
 * operation, a comparison or arithmetic, and the result is returned boxed as object.
 */
namespace C1.Win.TalleRen.Util.ScriptEngine
{
	using System;

	/// <summary>
	/// Binary expression node.
	/// </summary>
	internal class BinaryExpression : ScriptExpression
	{
		#region ** fields

		// left and right sub-expressions
		internal ScriptExpression Left, Right;
		#endregion

		#region ** ctors

		// initializes an instance of the BinaryExpression
		internal BinaryExpression(Token op, 
			ScriptExpression left, 
			ScriptExpression right)
		{
			token = op;
			this.Left = left;
			this.Right = right;
		}
		#endregion

		#region ** object model
		// calculates value
		public override object Evaluate()
		{
			object x = Left.Evaluate();
			object y = this.Right.Evaluate();
			
			// The l kind skips numeric coercion. For every other kind, both values are replaced
			// only when each converts to a double, so a value that does not convert stays as it
			// was and the + case can still concatenate it.
			if (token.kind != ScriptToken.l) // == '&' don't mess with date formatting
			{
				object xt = ExpressionEvaluator.ToNumber(x);
				object yt = ExpressionEvaluator.ToNumber(y);
				if (xt is double && yt is double)
				{
					x = xt;
					y = yt;
				}
			}

			switch (token.kind)
			{
				case ScriptToken.l:	// '&' concatenate
					if (x == null) x = string.Empty;
					if (y == null) y = string.Empty;
					return toString(x) + toString(y);

				case ScriptToken.a:	// bitwise AND
					// Both operands are unboxed as doubles and truncated to int, e.g. 6.9 and 3
					// become 6 & 3 = 2.
					return (int)(double)x & (int)(double)y;

				case ScriptToken.b: // bitwise OR
					return (int)(double)x | (int)(double)y;

				case ScriptToken.d:	// ==
				case ScriptToken.e:	// <>
				case ScriptToken.f:	// >
				case ScriptToken.g:	// >=
				case ScriptToken.h:	// <
				case ScriptToken.i:
					return ExpressionEvaluator.CompareWithOperator(token.kind, x, y);

				case ScriptToken.j:	// +
					if (x is string || y is string)
					{
						if (x == null) x = string.Empty;
						if (y == null) y = string.Empty;
						return toString(x) + toString(y);
					}
					return ScriptExpression.ToDouble(x) + ScriptExpression.ToDouble(y);

				case ScriptToken.k:	// -
					return ScriptExpression.ToDouble(x) - ScriptExpression.ToDouble(y);

				case ScriptToken.m:	// *
					return ScriptExpression.ToDouble(x) * ScriptExpression.ToDouble(y);

				case ScriptToken.n: // /
					return ScriptExpression.ToDouble(x) / ScriptExpression.ToDouble(y);

				case ScriptToken.o: // \ integer division
					// The quotient is truncated toward zero and returned as a double, e.g. 7 and 2
					// give 3.5 then 3, while -7 and 2 give -3.
					return (double)((int)(ScriptExpression.ToDouble(x) / ScriptExpression.ToDouble(y)));

				case ScriptToken.p: // MOD (integer remainder)
					// Example: 7.5 and 2 give a remainder of 1.5, which is truncated to 1.
					return (double)((int)(ScriptExpression.ToDouble(x) % ScriptExpression.ToDouble(y)));

				case ScriptToken.q: // ^
					return Math.Pow(ScriptExpression.ToDouble(x), ScriptExpression.ToDouble(y));
			}
			throw new ArgumentException("Bad expression.");
		}
		/// <summary>
		/// DateTime values are rendered with the "Short Date" format. Callers replace null with an
		/// empty string first, because this method calls o.ToString().
		/// </summary>
		private string toString(object o)
		{
			if (o is DateTime)
				return ExpressionEvaluator.FormatValue(o, "Short Date");			
			return o.ToString();
		}

		// gets expression as a string
		public override string ToString2()
		{
			// Every node adds its own parentheses around left, token.f and right, so nested binary
			// nodes produce nested parentheses.
			return string.Concat("(",
				Left.ToString2(),
				token.f.ToString(),
				this.Right.ToString2(),
				")");
		}		
		#endregion
	}
}
